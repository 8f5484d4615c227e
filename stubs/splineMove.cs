// Stand-in for the Simple Waypoint System package's splineMove: whether the mover is moving, and
// Resume to set it moving again. It follows no path.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool moving;

        public void Resume() => moving = true;
    }
}
