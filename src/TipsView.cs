/*
 * Shows a tip panel that hides itself. Each time it is enabled it fades its CanvasGroup in over
 * FadeTime seconds, holds for ShowTime, fades out at the same rate and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipsView : MonoBehaviour {

    public float FadeTime;
    public float ShowTime;
    CanvasGroup _group;
    CanvasGroup group
    {
        get
        {
            if (_group == null)
            {
                _group = GetComponent<CanvasGroup>();
            }
            return _group;
        }
    }
    float fadeSpeed;
    private void OnEnable()
    {
        group.alpha = 0;
        // A FadeTime of 0.5 gives 2 alpha per second, so each fade takes half a second.
        fadeSpeed = 1 / FadeTime;
        // Re-enabling mid-fade stops the earlier run so two fades never fight over alpha.
        StopAllCoroutines();
        StartCoroutine(Life());
    }
    IEnumerator Life()
    {
        while (group.alpha < 1)
        {
            group.alpha += fadeSpeed * Time.deltaTime;
            yield return null;
        }
        group.alpha = 1;
        yield return new WaitForSeconds(ShowTime);
        while (group.alpha > 0)
        {
            group.alpha -= fadeSpeed * Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
