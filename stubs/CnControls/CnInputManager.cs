// Stand-in for the CnControls package: its input manager. Its on-screen joystick follows the finger: while a
// finger is down, each axis is the finger's offset from where it went down over a movement range of 150 px,
// clamped to [-1, 1]; with no finger, the axes are the engine's.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            if (!Input.GetMouseButton(0) || (axisName != "Horizontal" && axisName != "Vertical"))
            {
                return Input.GetAxis(axisName);
            }
            Vector2 offset = (Vector2)Input.mousePosition - Input.pressPosition;
            return Mathf.Clamp((axisName == "Horizontal" ? offset.x : offset.y) / 150f, -1f, 1f);
        }
    }
}
