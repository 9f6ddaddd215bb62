/*
 * Flips the sprite horizontally so it faces the x direction of the AIPath agent's desired
 * velocity.
 */
using Pathfinding;
using UnityEngine;

public class EnemyPath : MonoBehaviour
{
    public AIPath aiPath;

    private void Start()
    {
        aiPath = GetComponent<AIPath>();
    }

    private void Update()
    {
        // The ±0.01 dead zone keeps the last facing when motion is nearly vertical or stopped.
        if (aiPath.desiredVelocity.x >= 0.01f) transform.localScale = new Vector3(1, 1, 1);
        else if (aiPath.desiredVelocity.x <= -0.01f) transform.localScale = new Vector3(-1, 1, 1);
    }
}
