using UnityEngine;

using ControlFreak2;

public class ControlsTutorial : MonoBehaviour {

    private bool showMsg;       //invoker flag
    private string message = string.Empty;      //message to pop out
    private int w = 550;    //text width
    private int h = 100;    //text height
    private Rect textArea;      //representation of the text area
    private GUIStyle style;     //styling for the text on the gui
    private Color textColor;        //color to be changed to make the text gui fade

	// Use this for initialization
	void Awake () {
        style = new GUIStyle();     //instantiating a style object
        style.alignment = TextAnchor.MiddleCenter;  //making a middle aligned text
        style.fontSize = 36;        //set text font size
        style.wordWrap = true;      //pproper word wrap
        textColor = Color.white;        //clear text color
        // The text starts fully transparent, so nothing shows until a hint turns showMsg on.
        textColor.a = 0;        //alpha representation of the textColor
        // Computed once with integer division. A 1920-pixel-wide screen gives x = 685, and later
        // resolution changes don't move it.
        textArea = new Rect((Screen.width - w) / 2, 0, w, h);       //calculating text legible position of the text on the screen [ in the center each time on different resolutions ]
	}
	
	// Update is called once per frame
	void Update () {
        if (CF2Input.GetMouseButtonDown(0) || CF2Input.GetMouseButtonDown(1))        //locking the cursor to be invisible on game focus
        {
            CFCursor.lockState = CursorLockMode.Locked;
            CFCursor.visible = false;
        }
        // Escape frees the cursor and makes it visible. The next mouse click locks and hides it
        // again.
        if (CF2Input.GetKeyDown(KeyCode.Escape))      //on pressing the escape key
        {
            CFCursor.lockState = CursorLockMode.None;
            CFCursor.visible = true;
        }
	}

    /// <summary>
    /// OnGUI can run more than once per frame, for layout and repaint events, and each call
    /// advances the fade.
    /// </summary>
    void OnGUI()        //changing the color of text on each frame for fadeful transition in and out
    {
        if (showMsg == true)        //if should be shown
        {
            // At 0.5 alpha per second, a full fade in or out takes about two seconds.
            if (textColor.a <= 1)       //if not visible
                textColor.a += 0.5f * Time.deltaTime;   //update the color for the fadeful transition per frames
        }
        else if (textColor.a >0)        //else if visible
            textColor.a -= 0.5f * Time.deltaTime;       //update the color for the fadeful transition per frames
        style.normal.textColor = textColor;     //set the styling color for the style object to show text fadeful
        GUI.Label(textArea, message, style);    //showing the text on gui
    }

    //Getters and Setters functions
    public void setShowMsg(bool show)
    {
        showMsg = show;
    }

    public void setMessage(string msg)
    {
        message = msg;
    }

}
