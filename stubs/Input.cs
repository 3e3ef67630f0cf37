// Stand-in for Unity's input, cursor and camera: the host presses and releases keys and sets the mouse;
// Input.Press and Input.Release exist only here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, E, Q, R, Space, Escape, LeftShift, F1, F2, F3, F4, F5, F6, F7, Mouse0, Mouse1 }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Buttons map onto KeyCode.Mouse0 and Mouse1 only; Unity's middle button, 2, has no named
        /// key here.
        /// </summary>
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
                up.Add(key);
        }

        internal static void ClearEdges()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Screen points are offsets from the camera; nothing is drawn.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(transform.position.x + position.x, transform.position.y + position.y, position.z);
    }
}
