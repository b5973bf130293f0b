// Stand-in of the Easy Touch Controls plug-in: ETCJoystick, the walk stick (only looked up by the game).
using UnityEngine;

public class ETCJoystick : MonoBehaviour
{
}
