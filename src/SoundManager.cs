/*
 * Plays looping background music on one AudioSource and one-shot effects on another. Effect clips
 * come from the inspector list, keyed by type in Start, so PlayerSND works only for types listed
 * there; the weapon clip is loaded by path through Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using boltFrame;
using DataDefine;

public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
    public enum EffectSoundType
    {
        landing = 0,
        blockdestroy = 1,
        combo = 2,
        gamefail = 3,
        gamesuccess = 4
    }

    [Serializable]
    public class SoundInfo
    {
        public EffectSoundType type;
        public AudioClip clip;

    }


    [SerializeField]
    private AudioClip BGSound;
    private AudioClip WeaponEffectSound;
    [SerializeField]
    private AudioSource BGPlayer;
    [SerializeField]
    private AudioSource EffectPlayer;
    [SerializeField]
    private SoundInfo[] soundList;
    private Dictionary<EffectSoundType, AudioClip> soundListDic = new Dictionary<EffectSoundType, AudioClip>();

    private int HitSoundCount;
    private int WeaponSoundCount;
    
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < soundList.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each type may appear only once in
            // soundList.
            soundListDic.Add(soundList[i].type, soundList[i].clip);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayBGSND()
    {
        BGPlayer.clip = BGSound;
        BGPlayer.loop = true;
        BGPlayer.Play();
    }

    public void PlayerSND(EffectSoundType type)
    {
        // A type missing from soundList makes the indexer throw KeyNotFoundException.
        EffectPlayer.PlayOneShot(soundListDic[type]);
    }

    public void SetWeaponSound(string sound)
    {
        WeaponEffectSound = Resources.Load<AudioClip>(sound);
    }

    public void PlayerWeaponSND()
    {
        EffectPlayer.PlayOneShot(WeaponEffectSound);
    }
}
