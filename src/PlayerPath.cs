using UnityEngine;

using ControlFreak2;

public class PlayerPath : MonoBehaviour {

    private const string soundPrefs = "soprefs";    //srpefe identifier for the sounds playing or not based on setting state
    public float speed;     //speed of the player runningto move forward
    public bool smoothRotation;     //shall the player rotate smoothly or not
    public float smoothnessOfRotation;      //how smooth shall be the player roation along with the other var upper
    public bool waitOnPoints;       //shall the player wait upon cross points or not

    public GameObject cameraGameObject;     //the player current camera gameobject
    public GameObject gamePlayPanel, demoPanel;     //gameplay panel and the demo panel in the scene
    private GameObject demoGameObject;      //demo gameobject itself
    private GameObject levelPath;       //the level path for the current point that the player is currently in is
    public GameObject pathGameObject;       //text game object for the symbol [#]
    public Transform[] points;      //all the points in the current level path to be availabe for the player to cross throid
    public Transform nextPoint;     //next point that we are currently walking to

    private bool isMoving;      //if playing is currently running [ conjunction with the waitOnPoints boolean var for waiting
    private float distance;     //the calculated distance to the next point
    private int i;      //the iterator of the index of the next point from the points array

	void Start () {
        levelPath = GameObject.FindGameObjectWithTag("playerPathDemo");     //find the level path for the demo
        // GetComponentsInChildren includes the path object's own transform, so points[0] is the
        // path root and the waypoints start at index 1.
        points = levelPath.transform.gameObject.GetComponentsInChildren<Transform>();      //find all the points inside it
        transform.position = points[0].transform.position;      //locating the player to be on the first point
        nextPoint = points[0].transform;        //set the next point to be the first onw (indexed [0])
        // This overrides any speed set in the inspector.
        speed = 2f;     //running speed
	}
	
	void Update () {
        if (isMoving == true)       //if player is currently moving
        {
            moveForward(); //run forward
        }
        distance = calculateDistance(); //calculating the next point
        // Because nextPoint starts at the start position, the first frame already passes this
        // check. Points closer than 1 unit apart are passed in consecutive frames.
        if (distance < 1)       //if in range
        {
            changingNextPoint();    //change to be the next point to walking to
        }
    }

    void moveForward()      //running forward
    {
        // The character moves along its own forward axis, so it reaches a point only by turning
        // toward it. A low smoothnessOfRotation bends the path.
        transform.Translate(Vector3.forward * Time.deltaTime * speed);      //move forwrd based on the running speed currently

        if (smoothRotation == true)     //if shall rotate smoothly
        {
            Quaternion target = Quaternion.LookRotation(nextPoint.transform.position - transform.position);     //look at nextpoint -> to that after smoothly rotate
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * smoothnessOfRotation);       //smoothly rotating towards the target rotation
        }else
        {
            transform.LookAt(nextPoint.position);       //else direct
        }
        
    }

    float calculateDistance()       //calculating the distance from the player to the next point in the path
    {
        return Vector3.Distance(transform.position, nextPoint.position);      //using playing in conjunction with the next point to get the distance
    }

    void changingNextPoint()        //changing the next point being walking into the index of the new next point else evulating the state of playing waiting
    {
        if (i < points.Length)      //if the next point index is not out of range
        {
            // Stopping movement keeps the character standing still during the two-second wait.
            isMoving = false;       //player is now currently waiting

            nextPoint = points[i].transform;        //the next point to be the coming one
            i++;    //increasing the point index number
            if (waitOnPoints == true)       //waiting based on the var state
            {
                // Invoke looks the method up by name, so renaming movingStart breaks this call.
                Invoke("movingStart", 2.0f);
            }
            else
            {
                movingStart();
            }
        }else       //perialization
        {
            isMoving = false;       //waiting
            // Restarting at 1 skips the path root. nextPoint still holds the last point, so the
            // next frame heads for points[1].
            i = 1;      //returning to be starting from the first point
            if (waitOnPoints == true)       //waiting based on the var state
            {
                Invoke("movingStart", 2.0f);
            }
            else
            {
                movingStart();
            }
        }
    }

    void movingStart()      //activing moving
    {
        isMoving = true;
    }

}
