/*
 * Spins its object about Z by RoSpeed degrees per second.
 */
using UnityEngine;

public class script1 : MonoBehaviour {

    public float RoSpeed;

    void Update() {
        transform.Rotate(new Vector3(0,0,RoSpeed * Time.deltaTime));
    }
}
