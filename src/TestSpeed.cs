/*
 * Moves the object back and forth along x and reverses direction after each second of game time.
 */
using UnityEngine;

public class TestSpeed : MonoBehaviour {
    public float Speed;
    float time_count;
    int factor = 1;
    void Update () {

        time_count += Time.deltaTime;
        if (time_count >= 1f)
        {
            // Resetting to zero drops any overshoot past one second.
            time_count = 0;
            factor *= -1;
        }
        transform.position += new Vector3(Speed * Time.deltaTime * factor, 0, 0);
	}
}
