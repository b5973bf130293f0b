// Stand-in of the ParagonAI plug-in: BaseScript, the enemy AI, with the idle behaviour the game sets by message.
using UnityEngine;

namespace ParagonAI
{
    public class BaseScript : MonoBehaviour
    {
        public enum IdleBehaviour { Wander, Patrol, Stand }

        public IdleBehaviour idleBehaviour = IdleBehaviour.Stand;

        public void SetIdleBehavioueType(IdleBehaviour behaviour)
        {
            idleBehaviour = behaviour;
        }
    }
}
