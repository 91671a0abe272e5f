/*
 * Plays one-shot sound effects through a single AudioSource and sets the overall listener volume.
 * Awake finds or adds that AudioSource and applies the saved game volume as either 0 or -80 dB.
 * Each Play method hands its clip to PlayEffect, which drops it when effects are turned off or no
 * clip is assigned. Awake has to run before any Play call, because source is unset until then.
 */
using UnityEngine;

/// <summary>
/// Sound effects and the master volume. Effects are silent while SaveData.EffectVolume is -1;
/// the saved music setting is applied on start.
/// </summary>
public class AudioController : Singleton<AudioController>
{
    /// <summary>
    /// Returns the same object as Instance under a second name.
    /// </summary>
    public static AudioController instance => Instance;

    [SerializeField] AudioClip gem;
    [SerializeField] AudioClip dead;
    [SerializeField] AudioClip damage;
    [SerializeField] AudioClip coin;
    [SerializeField] AudioClip applyWeapon;
    [SerializeField] AudioClip checkWeaponInfo;
    [SerializeField] AudioClip rampage;
    [SerializeField] AudioClip shoot;
    [SerializeField] AudioClip boom;
    [SerializeField] AudioClip revive;
    [SerializeField] AudioClip push;

    private AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        // A saved GameVolume of -1 maps to -80 dB, which gives a listener volume of 0; any other
        // value maps to 0 dB, which gives full volume 1.
        SetMasterVolume(SaveData.GameVolume == -1 ? -80 : 0);
    }

    public void PlayGem()
    {
        PlayEffect(gem);
    }

    public void PlayDead()
    {
        PlayEffect(dead);
    }

    public void PlayDamage()
    {
        PlayEffect(damage);
    }

    public void PlayCoin()
    {
        PlayEffect(coin);
    }

    public void PlayApplyWeapon()
    {
        PlayEffect(applyWeapon);
    }

    public void PlayCheckWeaponInfo()
    {
        PlayEffect(checkWeaponInfo);
    }

    public void PlayRampage()
    {
        PlayEffect(rampage);
    }

    public void PlayShoot()
    {
        PlayEffect(shoot);
    }

    public void PlayBoom()
    {
        PlayEffect(boom);
    }

    public void PlayRevive()
    {
        PlayEffect(revive);
    }

    public void PlayPush()
    {
        PlayEffect(push);
    }

    /// <summary>
    /// In decibels as a mixer takes them: 0 is full volume, -80 is silent.
    /// </summary>
    public void SetMasterVolume(float _db)
    {
        // Converts decibels to linear gain as 10^(dB/20): 0 gives 1, -20 gives 0.1 and -6 gives
        // about 0.5. Values at or below -80 give exactly 0.
        AudioListener.volume = _db <= -80 ? 0 : Mathf.Pow(10, _db / 20);
    }

    private void PlayEffect(AudioClip _clip)
    {
        // An unassigned clip is skipped without an error.
        if (SaveData.EffectVolume == -1 || _clip == null)
        {
            return;
        }
        // PlayOneShot lets effects overlap on the one source without cutting each other off.
        source.PlayOneShot(_clip);
    }
}
