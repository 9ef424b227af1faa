/*
 * Plays the chosen sound effect whenever the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    public Eu_SoundEff Sound;

    void Awake()
    {
        GetComponent<Button>().onClick .AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        SoundManager.Instance.PlayClip(Sound);
    }
}
