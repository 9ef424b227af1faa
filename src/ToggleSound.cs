/*
 * Plays the configured sound effect whenever the MyToggle on the same object reports a click.
 */
using UnityEngine;

public class ToggleSound : MonoBehaviour {
    public Eu_SoundEff Sound;
    void Awake()
    {
        GetComponent<MyToggle>().OnClick = OnClick;
    }
    void OnClick()
    {
        SoundManager.Instance.PlayClip(Sound);
    }
}
