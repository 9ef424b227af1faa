/*
 * Moves the object along x at Speed and reverses whenever it passes x = 8 or -8, driven by a
 * coroutine that runs once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestPause : MonoBehaviour
{
    public float Speed;
    void Start()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while (true)
        {
            yield return null;
            // The direction flips once the object is already past a bound, so it can overshoot by
            // one frame's movement.
            if (transform.position.x > 8 || transform.position.x < -8)
            {
                Speed *= -1;
            }
            transform.position += Vector3.right * Time.deltaTime * Speed;
        }
    }
}
