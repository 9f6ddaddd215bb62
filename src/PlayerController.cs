/*
 * Handles the player in a fixed order each frame: it reads the raw axes, scales diagonals and sets
 * velocity through Movement, runs the invulnerability blink, then clamps life. Trigger contacts
 * cost life, add a sound charge through SoundHability, or start a scene change. Running out of
 * life sends the player back through CheckPntDtc.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Movement cmp_mov;

    public float speed;

    public float moveLimiter;

    public float horizontal;
    public float vertical;

    public int life;
    public int mxlife;

    public bool inmune;
    public float inmuneTimer;
    public float inmuneMxTimer;
    public float blinkTime;
    public SpriteRenderer spRenderer;

    public CheckPntDtc CheckPt;
    public Animator anim;

    public SoundHability SA;
    public SceneChange scn;
    public string SceneName;
    private void Start()
    {
        cmp_mov = GetComponent<Movement>();
        SA = GetComponent<SoundHability> ();

        inmune = false;
        life = mxlife;
        CheckPt = GetComponent<CheckPntDtc>();
        scn = GetComponent<SceneChange>();
    }

    private void Update()
    {
        Inputs();

        Movement();

        Inmunity();

        LifeCheck();
    }
    private void Inputs ()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        vertical = Input.GetAxisRaw("Vertical");
    }

    private void Movement()
    {
        //Mov del player
        if (horizontal != 0 && vertical != 0)
        {
            // Raw axes are -1, 0 or 1, so a diagonal would be faster than straight movement. With
            // moveLimiter 0.7, input (1,1) becomes (0.7,0.7), a length of about 0.99.
            horizontal *= moveLimiter;
            vertical *= moveLimiter;
        }
        if (horizontal == 0 & vertical == 0)
        {
            anim.SetBool("Walk", false);
        }
        else
        {
            anim.SetBool("Walk", true);
        }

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

        cmp_mov.TopDownMov2D(speed, horizontal, vertical);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The inmune flag blocks repeat hits until Inmunity clears it after inmuneMxTimer seconds.
        if (collision.gameObject.CompareTag("EnemyVis") && !inmune)
        {
            anim.SetBool("Bonk", true);
            life -= 1;
            inmune = true;
        }
        if (collision.gameObject.CompareTag("Batt"))
        {
            SA.AddCharge();
        }
        if (collision.gameObject.CompareTag("ChangeStage"))
        {
            scn.Change(SceneName);
        }
    }

    private void Inmunity()
    {
        if (inmune)
        {
            inmuneTimer += Time.deltaTime;
            blinkTime += Time.deltaTime;

            // Toggles sprite visibility every 0.2 seconds while inmune to make it blink. The end
            // branch re-enables the sprite, so the player is not left hidden.
            if (blinkTime >= 0.2f)
            {
                spRenderer.enabled = !spRenderer.enabled;
                blinkTime = 0;
            }

            if (inmuneTimer >= inmuneMxTimer)
            {
                spRenderer.enabled = true;
                blinkTime = 0;
                inmuneTimer = 0;
                anim.SetBool("Bonk", false);
                inmune = false;
            }
        }
    }

    private void LifeCheck()
    {
        // Life is capped at 2 whatever mxlife holds. At 0 or below it refills to 2 and the player
        // is moved to the last checkpoint.
        if (life > 2)
        {
            life = 2;
        }
        if (life < 1)
        {
            life = 2;
            CheckPt.ReturnToCheckpoint();
        }
    }
}
