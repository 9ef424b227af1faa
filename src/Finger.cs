/*
 * Drives a tutorial pointer. MoveBetweenPoint places it, switches off its Animator and starts a
 * looping coroutine that slides the Icon in to the pointer and then on toward V2. OnClick is
 * ignored until the first pass of that loop finishes. After that, a click destroys the pointer,
 * hides the top bar mask, re-enables input and calls StopAllEnemy(false).
 */
using UnityEngine;

public class Finger : MonoBehaviour {

    public Transform Icon;

    Vector3 V2;

    /// <summary>
    /// Set true by MoveBetweenPoint and cleared at the end of the first loop pass; the loop never
    /// sets it back, so later passes do not block clicks.
    /// </summary>
    bool AniNotDone;

    public void OnClick()
    {
        if (AniNotDone)
            return;
        Destroy(gameObject);
        TopBar.Instance.ShowMask(false);
        InputManager.Instance.Disable = false;
        EnemyManager.StopAllEnemy(false);
    }

    public void MoveBetweenPoint(Vector3 v1,Vector3 v2)
    {
        AniNotDone = true;
        V2 = v2;
        transform.position = v1;
        GetComponent<Animator>().enabled = false;
        StartCoroutine(MoveIcon());
    }

    System.Collections.IEnumerator MoveIcon()
    {
        while (true)
        {
            // Each pass starts the Icon at local offset (40, 50) and moves it toward the local
            // origin at 100 units per second until it is within 2.
            Icon.localPosition = new Vector3(40, 50, 0);
            while (Vector3.Distance(Icon.localPosition, Vector3.zero) > 2)
            {
                Icon.localPosition += (Vector3.zero - Icon.localPosition).normalized * Time.deltaTime * 100;
                yield return null;
            }

            yield return new WaitForSeconds(0.3f);

            // It then moves in world space toward V2 at 6 units per second until it is within 0.1.
            while (Vector3.Distance(Icon.position, V2) > 0.1f)
            {
                Icon.position += (V2 - Icon.position).normalized * Time.deltaTime * 6;
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);
            AniNotDone = false;
        }
    }
}
