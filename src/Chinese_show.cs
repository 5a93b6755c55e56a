/*
 * Shows its object only when LanguageManager.getLanguageType() returns 1 for chinese_show, or any
 * other value for english_show, rechecking on Start and every enable.
 */
using UnityEngine;

public class Chinese_show:MonoBehaviour
{

    public enum showType
    {
        chinese_show,
        english_show
    }
    public showType chinaShow;

    void Start()
    {
        showorhide();
    }

    private void OnEnable()
    {
        showorhide();
    }

    /// <summary>
    /// Each showType value has its own check, and the two checks set opposite visibility for the
    /// same language.
    /// </summary>
    public void showorhide()
    {
        if(chinaShow == showType.chinese_show)
        {
            if(LanguageManager.getLanguageType() == 1)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        if (chinaShow == showType.english_show)
        {
            if (LanguageManager.getLanguageType() == 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }
}
