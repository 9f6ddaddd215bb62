using UnityEngine;

/// <summary>
/// Chases the last "Sound" trigger it touched, sliding along one axis at a time around blocked
/// sides.
/// </summary>
public class Enemy2 : MonoBehaviour
{
    private Movement cmp_mov;
    private RayCastDetector cmp_ry_dtcr;

    public float speed;
    private float spd;

    public float horizontal;
    public float vertical;

    public float timer;
    public float mxtimer;

    public GameObject player;
    public Transform actualSnd;

    public bool startMov;

    public float horDir;
    public float verDir;

    public bool hor;
    public bool ver;

    public Vector2 direction;
    public bool actualAxe;

    private void Start()
    {
        cmp_mov = GetComponent<Movement>();
        cmp_ry_dtcr = GetComponent<RayCastDetector>();
        // Starting with direction (1, 0) means the first move is along x; ChangeAxe swaps it
        // between (1, 0) and (0, 1).
        horizontal = 1;
        vertical = 0;
        direction = new Vector2(horizontal, vertical);
    }

    private void FixedUpdate()
    {
        // Movement only runs once a sound has been heard; before that actualSnd is null.
        if (actualSnd != null)
        {
            MoveSet(actualSnd);
            Movement(actualSnd);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (startMov)
        {
            // spd is what actually moves the enemy, so clearing startMov stops it even while
            // actualSnd is still set.
            spd = speed;
        }
        else
        {
            spd = 0;
        }
    }
    /// <summary>
    /// horDir and verDir hold the sign toward the target, sampled when the sound is touched and
    /// again each physics step.
    /// </summary>
    private void MoveSet (Transform target)
    {
        Vector3 scl = transform.localScale;
        // Within one step of the target on an axis counts as aligned, so it is not overshot.
        float step = spd * Time.deltaTime;

        //HORIZONTAL
        //MOVERSE HACIA LA DERECHA
        if (target.transform.position.x > transform.position.x + step)
        {
            horDir = 1;
            hor = cmp_ry_dtcr.rightDetect;
            scl.x = 1;
            this.transform.localScale = scl;
        }
        //MOVERSE HACIA LA Izquierda
        else if (target.transform.position.x < transform.position.x - step)
        {
            horDir = -1;
            hor = cmp_ry_dtcr.leftDetect;
            scl.x = -1;
            this.transform.localScale = scl;
        }
        else
        {
            horDir = 0;
            // When aligned on an axis, that axis counts as blocked so the swap logic will leave
            // it.
            hor = true;
        }

        //VERTICAL
        //MOVERSE HACIA ARRIBA
        if (target.transform.position.y > transform.position.y + step)
        {
            verDir = 1;
            ver = cmp_ry_dtcr.upDetect;
        }
        //MOVERSE HACIA ABAJO
        else if (target.transform.position.y < transform.position.y - step)
        {
            verDir = -1;
            ver = cmp_ry_dtcr.downDetect;
        }
        else
        {
            verDir = 0;
            ver = true;
        }
    }

    private void Movement (Transform target)
    {
        //Mov del enemy
        if (Vector2.Distance(target.position, transform.position) < 1f)
        {
            startMov = false;
        }
        else if (target.position.x - transform.position.x == 1 && ver && hor) vertical = cmp_mov.ChangeDir(vertical);

        // Picks which side's hit flag to test from the travel axis, then swaps the travel axis
        // while that side is hit.
        if (direction.x != 0) actualAxe = hor;
        else actualAxe = ver;

        if (actualAxe) direction = cmp_mov.ChangeAxe(direction);

        // One component of direction is always zero, so the enemy never moves diagonally.
        cmp_mov.TopDownMov2D(spd, direction.x * horDir, direction.y * verDir);
    }

    private void ChangingDir ()
    {
        timer += Time.deltaTime;

        if (timer >= mxtimer)
        {
            horizontal = cmp_mov.ChangeDir(horizontal);
            timer = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == player)
        {
            player.SetActive(false);
        }

        if (collision.gameObject.CompareTag("Sound"))
        {
            startMov = true;
            actualSnd = collision.gameObject.transform;
            MoveSet (collision.gameObject.transform);
        }
    }
}
