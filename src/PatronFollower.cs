/*
 * Moves a marker through a list of points, one step each time the assigned enemy enters its
 * trigger, so an enemy that follows the marker patrols those points. With loop set it wraps from
 * the last point to the first. Otherwise it ping-pongs, with toBack holding the direction and
 * showBack copying it each frame.
 */
using UnityEngine;

public class PatronFollower : MonoBehaviour
{
    public bool loop;
    private bool toBack;
    public bool showBack;
    public Vector2[] arrayPositions;
    public int indexPoint;
    public GameObject selfEnemy;
    public Vector2 actualPos;
    private void Start()
    {
        indexPoint = 0;
        toBack = false;
        // arrayPositions needs at least one point, or this index is out of range.
        actualPos = arrayPositions[indexPoint];
    }

    private void Update()
    {
        MovePoint();

        showBack = toBack;
    }

    private void MovePoint ()
    {
        // Snaps the marker to the current point every frame, so a change to indexPoint shows on
        // the next Update.
        transform.position = arrayPositions[indexPoint];
    }

    private void ChangePos ()
    {
        if (loop)
        {
            // Loop example with 3 points: 0, 1, 2, then back to 0.
            if (indexPoint < arrayPositions.Length - 1)
            {
                indexPoint ++;
            }
            else
            {
                indexPoint = 0;
            }
        }

        // A single point has nowhere to ping-pong to, so the marker stays on it.
        else if (arrayPositions.Length > 1)
        {
            if (toBack)
            {
                if (indexPoint > 0)
                {
                    indexPoint --;
                }
                else
                {
                    toBack = false;
                    // Reversing at an end steps one point inward.
                    indexPoint++;
                    MovePoint();
                }
            }
            else
            {
                if (indexPoint < arrayPositions.Length - 1)
                {
                    indexPoint++;
                }
                else
                {
                    // Ping-pong example with 3 points: 0, 1, 2, 1, 0, 1. The end step flips toBack
                    // and moves inward in the same call.
                    toBack = true;
                    indexPoint--;
                    MovePoint();
                }
            }
        }

        actualPos = arrayPositions[indexPoint];
    }

    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == selfEnemy)
        {        
            ChangePos ();
        }
    }
}
