/*
 * Wraps a Rigidbody2D in small helpers used by the player and enemies: velocity setters for
 * side-view and top-down motion, a jump impulse, a horizontal-only approach, and helpers that
 * negate a direction or swap its axes.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public Rigidbody2D cmp_rb2d;

    private void Start()
    {
        cmp_rb2d = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        
    }

    public void LateralMov2D(float speed, int direction)
    {
        // Keeps the current vertical velocity, so gravity and jumps are untouched.
        cmp_rb2d.velocity = new Vector2(speed * direction, cmp_rb2d.velocity.y);
    }

    public void TopDownMov2D(float speed, float horizontal, float vertical)
    {
        cmp_rb2d.velocity = new Vector2(speed * horizontal, speed * vertical);
    }

    public void Jump (float jumpForce)
    {
        cmp_rb2d.AddForce(new Vector2(0, jumpForce));
    }

    public void Move_Towards  (Transform target, float distance)
    {
        // Moves only along x toward the target at distance units per second; the target's y is
        // ignored.
        transform.position = Vector2.MoveTowards(gameObject.transform.position, new Vector2(target.position.x, transform.position.y), distance * Time.deltaTime);
    }

    public float ChangeDir (float dir)
    {
        dir *= -1;
        return dir;
    }

    public Vector2 ChangeAxe (Vector2 direction)
    {
        // Swapping (1,0) gives (0,1), turning horizontal travel into vertical.
        return new Vector2(direction.y, direction.x);
    }
}
