// Stand-in for Unity Standard Assets' CrossPlatformInputManager: buttons read through the stand-in Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}
