/*
 * Counts enables of every InertEnable in a shared static counter and, once it exceeds ADManager's
 * startAdtime, asks for an interstitial, optionally 0.01 seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InertEnable : MonoBehaviour
{
    static int enableCount = 0;
    private void OnEnable()
    {
        enableCount++;
        if (isdelay)
        {
            Invoke("checkInsert", 0.01f);
        }
        else
        {
            checkInsert();

        }
        
    }
    public bool isdelay = false;
    private void checkInsert()
    {
        print(gameObject.name + "==onenable" + enableCount);
        if (enableCount > ADManager._instance.startAdtime)
        {
            ADManager._instance.showInsert();
        }
        
    }
}
