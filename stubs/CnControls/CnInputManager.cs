// Stand-in for the CnControls package: its input manager. No scene here holds an on-screen joystick, so its axes are the engine's.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }
    }
}
