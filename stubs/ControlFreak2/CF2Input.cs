// A small replacement for the ControlFreak2 input asset's CF2Input and CFCursor: with no touch
// controls here, they read the engine stand-in's Input and Cursor.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetButton(string name) => Input.GetButton(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
        public static bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
        public static float GetAxis(string name) => Input.GetAxis(name);
    }

    public static class CFCursor
    {
        public static CursorLockMode lockState { get => Cursor.lockState; set => Cursor.lockState = value; }
        public static bool visible { get => Cursor.visible; set => Cursor.visible = value; }
    }
}
