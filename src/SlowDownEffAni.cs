/*
 * Animates the slow field visuals. Once Delate seconds have passed after enabling, it grows from
 * zero to full scale and keeps spinning about z. Each Words child is held at zero world rotation
 * so the text stays upright.
 */
using UnityEngine;

public class SlowDownEffAni : MonoBehaviour {
    public Transform[] Words;
    public float ScaleSpeed;
    public float RotaSpeed;
    float Angle;
    public float Delate;
    float DelateCount;

    private void OnEnable()
    {
        DelateCount = 0;
        transform.localScale = Vector3.zero;
    }

    void Update () {
        if (DelateCount < Delate)
        {
            DelateCount += Time.deltaTime;
            return;
        }
        if (transform.localScale.x < 1)
        {
            // Growth is added per frame, not per second: ScaleSpeed 0.05 reaches full scale in 20
            // frames.
            transform.localScale += Vector3.one * ScaleSpeed;
            if (transform.localScale.x >= 1)
            {
                transform.localScale = Vector3.one;
            }
                
        }
        Angle += RotaSpeed * Time.deltaTime;
        transform.localEulerAngles = new Vector3(0,0, Angle);
        foreach(Transform t in Words)
        {
            t.eulerAngles = Vector3.zero;
        }
	}
}
