/*
 * Deactivates its object two seconds after Start, which runs only once per component.
 */
using UnityEngine;

public class loadingEnable : MonoBehaviour {

    private void Start()
    {
        Invoke("dispear", 2);
    }
    void dispear()
    {
        this.gameObject.SetActive(false);
    }
}
