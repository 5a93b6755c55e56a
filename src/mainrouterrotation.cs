using UnityEngine;

public class mainrouterrotation : MonoBehaviour {
	// Use this for initialization
	public GameObject mainRouter;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Spins 500 degrees per second around Z, independent of frame rate.
		mainRouter.transform.Rotate( 0, 0, Time.deltaTime * 500);
	}
}
