/*
 * A singleton that animates the orthographic camera size between 5.7 and 6.3 over a given time. It
 * zooms out for non-negative values and in for negative ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{

    Camera camera;
    public static CameraManager Instance;

    private float TargetSize;
    private float CurrentSize;
    private float Speed;

    float zoom_distance=0.6f;
    void Awake()
    {
        Instance = this;
        camera = GetComponent<Camera>();
    }

    public void Zoom(int value, float time){
        // Speed covers the 0.6 gap in the given time; for example, a time of 0.3 gives 2 units per
        // second, negated when shrinking.
        Speed = zoom_distance / time;
        if (value < 0)
        {
            Speed *= -1;
            CurrentSize = 6.3f;
            TargetSize = 5.7f;
        }
        else {
            CurrentSize = 5.7f;
            TargetSize = 6.3f;
        }

        // If the camera is not already at the target, the zoom first jumps to the opposite end,
        // because DoZoom starts from CurrentSize.
        if (camera.orthographicSize == TargetSize)
        {
            return;
        }

        StartCoroutine(DoZoom());
	}
    IEnumerator DoZoom() {
        camera.orthographicSize = CurrentSize;
        while (true) {
            camera.orthographicSize+= Speed * Time.deltaTime;
            if (Speed > 0)
            {
                if (camera.orthographicSize >= TargetSize)
                {
                    break;
                }
            }
            else {
                if (camera.orthographicSize <= TargetSize) {
                    break;
                }
            }
            yield return null;
        }
        camera.orthographicSize = TargetSize;
    }
}
