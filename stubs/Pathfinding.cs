// Stand-in for the A* Pathfinding Project's AIPath: no part of the game and no path search. It
// walks its object straight toward target, which the host sets, at maxSpeed.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public Transform target;
        public float maxSpeed;

        /// <summary>
        /// The velocity of the last step; zero once at the target.
        /// </summary>
        public Vector3 desiredVelocity;

        private void Update()
        {
            Vector2 position = transform.position;
            Vector2 next = Vector2.MoveTowards(position, target.position, maxSpeed * Time.deltaTime);
            desiredVelocity = (next - position) * (1 / Time.deltaTime);
            transform.position = next;
        }
    }
}
