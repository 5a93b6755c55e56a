using UnityEngine;

public class Arrow : MonoBehaviour {


    public bool movingUp;       //indeficator for moving up or down the pivotes as an index of the arrows movement among those two pivotes
    public Transform upArrow;       //up pivot
    public Transform downArrow;     //down pivote

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.up * Time.deltaTime * 100);        //almost 360 free spin

        if (movingUp)       //lerp the arrow to be up or down in a curve path
        {
            // Moving 10% of the remaining distance each frame eases the arrow into the pivot, at a
            // rate tied to the frame rate.
            transform.position = Vector3.Lerp(transform.position, upArrow.transform.position, 0.1f);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, downArrow.transform.position, 0.1f);
        }
	}

    void OnTriggerEnter(Collider C)     //on entering the trigger collider
    {
        // Objects named exactly "Up" and "Down" turn the arrow around. Reaching the Up zone sends
        // it down.
        if(C.gameObject.name == "Up"){      //enter the up trigger zone
            movingUp = false;
        }

        if(C.gameObject.name == "Down"){        //enter the down trigger zone
            movingUp = true;
        }
    }

}
