/*
 * While the left mouse button is held, turns this object in the 2D plane so that its x axis faces
 * the cursor's world position.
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
            v33 -= transform.position;
            // Only the z rotation is set: the object's x axis points at the cursor.
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(v33.y, v33.x) * Mathf.Rad2Deg);
        }
    }
}
