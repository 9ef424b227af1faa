/*
 * A singleton that plays background music on this object's AudioSource and fades it in or out,
 * switching the object's active state to start and stop playback. Fades are coroutines stepped by
 * real time, so they keep running while Time.timeScale is 0. The fadeing flag blocks outside
 * volume changes during a fade-in, and stopMark keeps a playback position for a later fade-in to
 * resume from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    public static BGMManager Instance;
    AudioSource audioSource{
        get {
            if (_audioSource == null) {
                _audioSource = GetComponent<AudioSource>();
            }
            return _audioSource;
        }
    }
    AudioSource _audioSource;

    private bool fadeing;
    private float stopMark;

    public float FadeSpeed;

    void Awake()
    {
        // The object starts inactive; music begins only when a Start method activates it.
        Instance = this;
        gameObject.SetActive(false);
    }

    public void StopPlayFade(bool Mark=false)
    {
        StopAllCoroutines();
        fadeing = false;
        // An inactive object is not playing, so there is nothing to fade or mark.
        if (!gameObject.activeSelf) {
            return;
        }
        if (Mark)
        {
            stopMark = audioSource.time;
        }
        StartCoroutine(ReduceVolume());
    }
    public void StartPlayFade(float time = -1)
    {
        StopAllCoroutines();
        // A value of -1 means resume from the position saved by StopPlayFade(true), which is 0 if
        // nothing was saved yet.
        if (time == -1)
        {
            audioSource.time = stopMark;
        }
        else {
            audioSource.time = time;
        }
        audioSource.volume = 0;
        // Activation must come before StartCoroutine, because Unity cannot start coroutines on an
        // inactive object.
        gameObject.SetActive(true);
        StartCoroutine(AddVolume());
    }
    public void StartPlay()
    {
        StopAllCoroutines();
        fadeing = false;
        audioSource.time = 0;
        audioSource.volume = PlayerData.Instance.GetPlayerData(Eu_PlayerData.MusicVolume) / 100f;
        gameObject.SetActive(true);
    }
    public void VolumeChange(float volume) {
        if (!fadeing)
        {
            audioSource.volume = volume;
        }
    }
    IEnumerator ReduceVolume()
    {
        float _timeAtCurrentFrame = 0;
        float deltaTime = 0;
        float _timeAtLastFrame = Time.realtimeSinceStartup;

        while (audioSource.volume>0)
        {
            _timeAtCurrentFrame = Time.realtimeSinceStartup;
            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;

            audioSource.volume -= FadeSpeed * deltaTime;

            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }

    IEnumerator AddVolume()
    {
        fadeing = true;
        float target = PlayerData.Instance.GetPlayerData(Eu_PlayerData.MusicVolume) / 100f;

        float _timeAtCurrentFrame = 0;
        float deltaTime = 0;
        float _timeAtLastFrame = Time.realtimeSinceStartup;
        while (audioSource.volume < target)
        {
            _timeAtCurrentFrame = Time.realtimeSinceStartup;
            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;

            audioSource.volume += FadeSpeed * deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the target because the last step usually overshoots it.
        audioSource.volume = target;
        fadeing = false;
    }
}
