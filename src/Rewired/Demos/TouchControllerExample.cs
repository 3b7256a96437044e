using UnityEngine;
using Rewired;

namespace Rewired.Demos {
    // The following line prevents this object from being visible when you use the Rewired Window > Object Creation Tool:
    [AddComponentMenu("")]
    public class TouchControllerExample : MonoBehaviour {

        // set which joysticks are used here

        public TouchJoystickExample[] joysticks;
        public TouchButtonExample[] buttons;

    }

}
