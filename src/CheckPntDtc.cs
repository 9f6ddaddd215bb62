/*
 * Tracks where the object respawns: its start position, then each Checkpoint-tagged trigger it
 * enters, which is disabled so it counts once; ReturnToCheckpoint teleports it there.
 */
using UnityEngine;

public class CheckPntDtc : MonoBehaviour
{
    public Vector2 lastCheck;

    private void Start()
    {
        lastCheck = transform.position;
    }

    private void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Checkpoint"))
        {
            lastCheck = collision.transform.position;
            collision.gameObject.SetActive(false);
        }
    }

    public void ReturnToCheckpoint ()
    {
        transform.position = lastCheck;
    }
}
