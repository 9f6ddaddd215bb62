/*
 * Records the object's position when it starts; its other handlers do nothing.
 */
using Pathfinding;
using UnityEngine;

public class Enemy2Path : MonoBehaviour
{
    public Vector2 startPos;

    public GameObject player;

    private void Start()
    {
        startPos = transform.position;
    }

    private void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
