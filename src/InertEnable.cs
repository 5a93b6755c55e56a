using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InertEnable : MonoBehaviour
{
    /// <summary>
    /// Static count of enables across every instance and scene, never reset.
    /// </summary>
    static int intime = 0;
    private void OnEnable()
    {
        intime++;
        if (isdelay)
        {
            Invoke("iv", 0.01f);
        }
        else
        {
            iv();

        }
        
    }
    public bool isdelay = false;
    private void iv()
    {
        print(gameObject.name + "==onenable" + intime);
        // The interstitial is requested only after more than startAdtime enables.
        if (intime > ADManager._instance.startAdtime)
        {
            ADManager._instance.showInsert();
        }
        
    }
}
