/*
 * Probes all four sides of the object each frame by sweeping a box the size of its collider from
 * its position. Each flag is true when that sweep hits a collider on detectLayer within
 * detectDistance. Enemy2 reads these flags to choose its axis.
 */
using UnityEngine;

public class RayCastDetector : MonoBehaviour
{
    public LayerMask detectLayer;

    public BoxCollider2D boxCollider2d;

    public GameObject center;
    public float detectDistance;

    public bool upDetect;
    public bool downDetect;
    public bool leftDetect;
    public bool rightDetect;

    private void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        Detect();
    }

    private void Detect ()
    {

        // BoxCast returns a hit result that converts to true only when a collider was hit. Angle 0
        // keeps the box axis-aligned.
        downDetect = Physics2D.BoxCast(transform.position, boxCollider2d.size, 0f, Vector2.down, detectDistance, detectLayer);

        upDetect = Physics2D.BoxCast(transform.position, boxCollider2d.size, 0f, Vector2.up, detectDistance, detectLayer);

        leftDetect = Physics2D.BoxCast(transform.position, boxCollider2d.size, 0f, Vector2.left, detectDistance, detectLayer);

        rightDetect = Physics2D.BoxCast(transform.position, boxCollider2d.size, 0f, Vector2.right, detectDistance, detectLayer);
    }
}
