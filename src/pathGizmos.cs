using UnityEngine;

public class pathGizmos : MonoBehaviour {

	public GameObject[] points;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}


	/// <summary>
	/// Draws a closed loop through the points in array order; the last point links back to
	/// points[0]. Every entry must be assigned.
	/// </summary>
	void OnDrawGizmos(){
		for (int i = 0; i < points.Length; i++) {
			if (i < points.Length - 1) {
				Gizmos.DrawLine (points [i].transform.position, points [i + 1].transform.position);
			}
			if (i == points.Length - 1) {
				Gizmos.DrawLine (points [i].transform.position, points [0].transform.position);
			}
		}
	}
}
