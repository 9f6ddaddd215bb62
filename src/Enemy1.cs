/*
 * Drives a wandering enemy through its Movement component. Each frame it sets velocity from speed
 * times the horizontal and vertical fields, then counts time. Every mxtimer seconds it negates
 * both fields, so the enemy reverses along the same line.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour
{
    private Movement cmp_mov;
    public float speed;
    public float horizontal;
    public float vertical;
    public float timer;
    public float mxtimer;
    public GameObject player;

    private void Start()
    {
        // Movement must be on the same object, because Update calls it every frame.
        cmp_mov = GetComponent<Movement>();
    }

    private void Update()
    {
        Movement();
        ChangingDir();
    }

    private void Movement()
    {
        //Mov del enemy
        cmp_mov.TopDownMov2D(speed, horizontal, vertical);

        Vector3 scl = transform.localScale;

        //HORIZONTAL
        //MOVERSE HACIA LA DERECHA
        if (horizontal > 0)
        {
            scl.x = 1;
            this.transform.localScale = scl;
        }
        else if (horizontal < 0)
        {
            scl.x = -1;
            this.transform.localScale = scl;
        }

        //VERTICAL
        //MOVERSE HACIA ARRIBA
        if (vertical > 0)
        {
            scl.x = 1;
            this.transform.localScale = scl;
        }
        else if (vertical < 0)
        {
            scl.x = -1;
            this.transform.localScale = scl;
        }
    }

    private void ChangingDir ()
    {
        // Timer counts seconds; with mxtimer 2 and horizontal 1, the enemy moves right for about 2
        // seconds, then left for the next 2.
        timer += Time.deltaTime;

        if (timer >= mxtimer)
        {
            horizontal = cmp_mov.ChangeDir(horizontal);
            vertical = cmp_mov.ChangeDir(vertical);

            timer = 0;
        }
    }
}
