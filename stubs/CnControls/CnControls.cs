// Stand-in for the touch-control asset's Touchpad and CnInputManager: while the touchpad is
// dragged it sets the virtual axes "Mouse X" and "Mouse Y" to the pointer's movement since the
// last frame, along the axes its ControlMoveAxis allows, and back to 0 when it is released.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public class Touchpad : MonoBehaviour
    {
        public ControlMovementDirection ControlMoveAxis = ControlMovementDirection.Both;
        Vector3 last;

        void OnMouseDown()
        {
            last = Input.mousePosition;
        }

        void OnMouseDrag()
        {
            var move = Input.mousePosition - last;
            last = Input.mousePosition;
            CnInputManager.axes["Mouse X"] = (ControlMoveAxis & ControlMovementDirection.Horizontal) != 0 ? move.x : 0;
            CnInputManager.axes["Mouse Y"] = (ControlMoveAxis & ControlMovementDirection.Vertical) != 0 ? move.y : 0;
        }

        void OnMouseUp()
        {
            CnInputManager.axes["Mouse X"] = CnInputManager.axes["Mouse Y"] = 0;
        }
    }

    public static class CnInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
    }
}
