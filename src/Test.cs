/*
 * Plays the inspector-chosen sound when A is pressed, looking it up in a serialized list of
 * sound-to-clip pairs.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    [System.Serializable]
    struct EAPair
    {
        public Eu_SoundEff Key;
        public AudioClip Value;
    }

    [HideInInspector]
    [SerializeField]
    EAPair[] EAPairList;

    public Eu_SoundEff SoundEff;

    public void PlayClip(Eu_SoundEff eu, float volume = 1f)
    {
        // Linear search: the first matching pair plays, and a missing key logs an error.
        foreach (EAPair ea in EAPairList)
        {
            if (ea.Key == eu)
            {
                GetComponent<AudioSource>().PlayOneShot(ea.Value, volume);
                return;
            }
        }
        Debug.LogError("播放" + eu + "失败");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayClip(SoundEff);
        }
    }
}
