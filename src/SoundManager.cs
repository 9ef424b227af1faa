/*
 * Plays sound effects. A singleton set in Awake wraps one AudioSource whose volume follows the
 * player's SoundEffVolume setting and updates when that setting changes. Clips are found by a
 * linear search of EAPairList. PlayClip throttles three frequent sounds with separate countdowns
 * ticked in Update, then hands off to PlayClipNoCollDown. CheckEnum rebuilds the list so it holds
 * one entry per sound value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Pairs a sound enum value with its clip and the volume scale passed to PlayOneShot.
/// </summary>
[Serializable]
public struct EAPair
{
    public Eu_SoundEff Key;
    public AudioClip Value;
    public float Volume;
}

public class SoundManager : MonoBehaviour
{

    public static SoundManager Instance;
    AudioSource audioSource;

    /// <summary>
    /// Minimum seconds between HitArrow plays; the blade and tracker pairs below work the same way.
    /// </summary>
    public float HitCoolDownTime;
    float hitCoolDownTimeCount;
    public float BladeCoolDownTime;
    float bladeCoolDownTimeCount;
    public float TrackerCoolDownTime;
    float tarckerCoolDownTimeCount;
    [HideInInspector]
    public List<EAPair> EAPairList = new List<EAPair>();
    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }
    void Start()
    {
        // The stored setting is a percentage, so 50 becomes volume 0.5.
        audioSource.volume = PlayerData.Instance.GetPlayerData(Eu_PlayerData.SoundEffVolume) / 100f;
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.SoundEffVolume, VolumeChange);
    }
    void Update()
    {
        // Counters only tick while positive, so they stop at or just below zero, which PlayClip
        // treats as ready.
        if(hitCoolDownTimeCount>0)
        hitCoolDownTimeCount -= Time.deltaTime;
        if (bladeCoolDownTimeCount > 0)
            bladeCoolDownTimeCount -= Time.deltaTime;
        if (tarckerCoolDownTimeCount > 0)
            tarckerCoolDownTimeCount -= Time.deltaTime;
    }
    public void VolumeChange()
    {
        audioSource.volume = PlayerData.Instance.GetPlayerData(Eu_PlayerData.SoundEffVolume) / 100f;
    }
    public void PlayClipNoCollDown(Eu_SoundEff eu)
    {
        // The first entry with a matching key wins; any later duplicates never play.
        foreach (EAPair e in EAPairList)
        {
            if (e.Key == eu)
            {
                audioSource.PlayOneShot(e.Value,e.Volume);
                return;
            }
        }
        Debug.LogError("播放" + eu + "失败");
        return;
    }
    public void PlayClip(Eu_SoundEff eu)
    {
        // With HitCooldownTime 0.1, a hit at time 0 plays and sets the counter to 0.1; hits in the
        // next 0.1 seconds are dropped, not queued.
        if(eu == Eu_SoundEff.HitArrow)
        {
            if (hitCoolDownTimeCount <= 0)
            {
                hitCoolDownTimeCount = HitCoolDownTime;
            }
            else
            {
                return;
            }
        }
        else if(eu == Eu_SoundEff.ShootBladeStome)
        {
            if (bladeCoolDownTimeCount <= 0)
            {
                bladeCoolDownTimeCount = BladeCoolDownTime;
            }
            else
            {
                return;
            }
        }
        else if(eu == Eu_SoundEff.ShootTracker)
        {
            if (tarckerCoolDownTimeCount <= 0)
            {
                tarckerCoolDownTimeCount = TrackerCoolDownTime;
            }
            else
            {
                return;
            }
        }
        // Every other sound plays without throttling.
        PlayClipNoCollDown(eu);
    }

    public void StopPlay()
    {
        audioSource.Stop();
    }
    public void CheckEnum()
    {
        // Keeps a snapshot of the old entries so clips and volumes already assigned survive the
        // rebuild.
        EAPair[] EAP = EAPairList.ToArray();
        EAPairList = new List<EAPair>();
        // Starts at 1 and stops before max, so the min and max sentinels get no entry and the list
        // follows enum order.
        for (int i = 1; i < (int)Eu_SoundEff.max; i++)
        {
            EAPair AP = new EAPair();
            AP.Key = (Eu_SoundEff)i;

            foreach(EAPair eap in EAP)
            {
                if(eap.Key == AP.Key)
                {
                    AP.Value = eap.Value;
                    AP.Volume = eap.Volume;
                    // A volume of 0 is treated as unset and becomes 1. A key with no old entry
                    // keeps volume 0 and no clip.
                    if (AP.Volume == 0)
                        AP.Volume = 1;
                }
            }
            EAPairList.Add(AP);
        }
    }
}
