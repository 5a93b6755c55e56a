/*
 * Hides this object shortly after each enable whenever the shared ADManager reports ad strategy 0,
 * meaning no ads.
 */
using UnityEngine;

public class ADGGType : MonoBehaviour
{
    private void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        Invoke("checkGGType", 0.01f);
    }

    private void checkGGType()
    {
        if (ADManager._instance.ggtype == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
