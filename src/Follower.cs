/*
 * Jumps the object to a Sound-tagged trigger it touches, then returns it to its starting position
 * after mxtimer seconds.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
    public Vector2 strPos;
    public float timer;
    public float mxtimer;
    public bool otherSide;

    private void Start()
    {
        strPos = transform.position;
    }

    private void Update()
    {
        OtherSideTimer();
    }

    private void OtherSideTimer ()
    {
        if (otherSide)
        {
            timer += Time.deltaTime;

            if (timer >= mxtimer)
            {
                transform.position = strPos;
                timer = 0;
                otherSide = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Sound"))
        {
            transform.position = collision.gameObject.transform.position;
            // A new sound while it is already away moves it again but does not reset the timer.
            otherSide = true;
        }
    }
}
