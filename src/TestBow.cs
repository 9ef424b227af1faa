/*
 * While the left mouse button is held, turns this object in the 2D plane to face the cursor's
 * world position.
 */
using UnityEngine;

public class TestBow : MonoBehaviour {
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 v3 = Input.mousePosition;
            v3.z = 0;
            Vector3 v33 = Camera.main.ScreenToWorldPoint(v3);
            v33.z = 0;
            transform.LookAt(v33);
            // Only the z rotation is kept, which drops the x and y tilt from LookAt.
            transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
        }
    }
}
