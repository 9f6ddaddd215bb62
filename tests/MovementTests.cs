/*
 * Drives Movement's helpers on a bare body, stepping Engine by hand with the fixed 0.02 s frame.
 * Each assertion checks a velocity or position left by one helper call.
 */
using UnityEngine;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MovementTests
{
    [Fact]
    public void HelpersSetVelocityAndPosition()
    {
        GameObject body = new GameObject("Body");
        Rigidbody2D rigidbody = body.AddComponent<Rigidbody2D>();
        Movement movement = body.AddComponent<Movement>();
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(-5, 7, 0);
        // This first step runs Awake and Start, so the helpers below act on an initialised
        // component.
        Engine.Step();

        movement.TopDownMov2D(2, 1, -1);
        Engine.Step();
        Assert.Equal((2f, -2f), (rigidbody.velocity.x, rigidbody.velocity.y));
        // A velocity of (2, -2) over one 0.02 s physics step moves y from 0 to -0.04.
        Assert.Equal(-0.04f, body.transform.position.y, 4);

        movement.LateralMov2D(3, -1);
        Assert.Equal((-3f, -2f), (rigidbody.velocity.x, rigidbody.velocity.y));
        movement.Jump(50);
        Assert.Equal(-1f, rigidbody.velocity.y, 4);

        body.transform.position = new Vector3(0, 1, 0);
        movement.Move_Towards(target, 10);
        // The expected x is 10 × 0.02 = 0.2 toward the target, while y stays at 1.
        Assert.Equal(-0.2f, body.transform.position.x, 4);
        Assert.Equal(1f, body.transform.position.y);

        Assert.Equal(-2f, movement.ChangeDir(2));
        Vector2 swapped = movement.ChangeAxe(new Vector2(1, 0));
        Assert.Equal((0f, 1f), (swapped.x, swapped.y));
    }
}
