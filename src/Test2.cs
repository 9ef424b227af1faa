/*
 * Plays a random clip from List on the attached AudioSource every Interval seconds, forever, from
 * a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test2 : MonoBehaviour {
    public AudioClip[] List;
    AudioSource source;
    public float Interval;

    void Start()
    {
        source = GetComponent<AudioSource>();
        StartCoroutine(PlayeSound());
    }
    IEnumerator PlayeSound()
    {
        while(true)
        {
            // The integer upper bound is exclusive, so the index stays valid.
            source.PlayOneShot(List[Random.Range(0, List.Length)]);
            yield return new WaitForSeconds(Interval);
        }
    }
	
}
