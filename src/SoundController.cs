/*
 * Audio player that survives scene loads: the first instance to wake keeps itself with
 * DontDestroyOnLoad and becomes the shared instance, while later copies destroy their GameObject.
 * Music and most one-shot effects go through the AudioSource already on the object. Awake adds
 * five more sources so the hit, three typing and nitro sounds can play over it without cutting
 * each other off. Every play method checks SoundManager itself, music against the music flag and
 * effects against the sound flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays set across scene loads; the first Awake sets it, and any later instance
    /// sees it and destroys itself.
    /// </summary>
    private static bool isCreated = false;

    public AudioClip buttonClickClip;
    public AudioClip vehicleChangeClip;
    public AudioClip nitroCollectClip;
    public AudioClip mainMenuBg;
    public AudioClip inGameBg;
    public AudioClip nitroSound;
    public AudioClip playerHitByEnemy;

    private AudioSource audioSource;

    public AudioClip HitSound;
    public AudioClip typeSound;
    private AudioSource hitSoundSource;
    private AudioSource typeSoundSource;
    private AudioSource typeSoundSource2;
    private AudioSource typeSoundSource3;
    private AudioSource nitroSource;

    public static SoundController _instance = null;
    public static SoundController Instance
    {
        get
        {
            if (_instance == null)
            {
                // Falls back to a scene search when accessed before any Awake has run or after the
                // stored instance was destroyed.
                _instance = FindObjectOfType(typeof(SoundController)) as SoundController;
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (!isCreated)
        {
            isCreated = true;

            if (_instance == null)
            {
                _instance = this;
            }

            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        // Expects an AudioSource already attached to this GameObject; it carries both the music
        // and the PlayOneShot effects.
        audioSource = GetComponent<AudioSource>();

        hitSoundSource = gameObject.AddComponent<AudioSource>();
        typeSoundSource = gameObject.AddComponent<AudioSource>();
        typeSoundSource2 = gameObject.AddComponent<AudioSource>();
        typeSoundSource3 = gameObject.AddComponent<AudioSource>();
        nitroSource = gameObject.AddComponent<AudioSource>();
        // Assigned once here, so nitroSound must be set before Awake. PlayNitroSound uses Play
        // rather than PlayOneShot, which is what lets stopNitroSound cut the clip off.
        nitroSource.clip = nitroSound;
    }

    public void PlayMainMenuMusic()
    {
        if (SoundManager.isMusicOn())
        {
            audioSource.clip = mainMenuBg;
            // Setting the clip and calling Play restarts the shared source, replacing whatever
            // track was playing.
            audioSource.volume = 0.5f;
            audioSource.Play();
        }
    }

    public void PlayInGameMusic()
    {
        if (SoundManager.isMusicOn())
        {
            audioSource.clip = inGameBg;
            audioSource.volume = 0.5f;
            audioSource.Play();
        }
    }

    public void PlayerDeathSound()
    {
        if (SoundManager.isSoundOn())
        {
            audioSource.PlayOneShot(playerHitByEnemy);
        }
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }

    void Start()
    {
        PlayMainMenuMusic();
    }

    public void PlayButtonClick()
    {
        if (SoundManager.isSoundOn())
        {
            audioSource.PlayOneShot(buttonClickClip);
        }
    }

    public void PlayVehicleChangeSound()
    {
        if (SoundManager.isSoundOn())
        {
            audioSource.PlayOneShot(vehicleChangeClip);
        }
    }

    public void PlayNitroCollectSound()
    {
        if (SoundManager.isSoundOn())
        {
            audioSource.PlayOneShot(nitroCollectClip);
        }
    }
    public void PlayNitroSound()
    {
        if (SoundManager.isSoundOn())
        {
            nitroSource.Play();
        }
    }

    /// <summary>
    /// Stops the nitro source even when sound is off, ending a clip started while it was on.
    /// </summary>
    public void stopNitroSound()
    {
        nitroSource.Stop();
    }

    public void PlayHitSound()
    {
        if (SoundManager.isSoundOn())
        {
            hitSoundSource.PlayOneShot(HitSound);
        }
    }
    public void PlaytypeSound()
    {
        if (SoundManager.isSoundOn())
        {
            // The isPlaying check drops a request while this source is still sounding, so rapid
            // calls don't stack the clip. The second and third sources allow up to three
            // overlapping copies when callers spread across the three methods.
            if (!typeSoundSource.isPlaying)
                typeSoundSource.PlayOneShot(typeSound);
        }
    }
    public void PlaytypeSound2()
    {
        if (SoundManager.isSoundOn())
        {
            if (!typeSoundSource2.isPlaying)
                typeSoundSource2.PlayOneShot(typeSound);
        }
    }
    public void PlaytypeSound3()
    {
        if (SoundManager.isSoundOn())
        {
            if (!typeSoundSource3.isPlaying)
                typeSoundSource3.PlayOneShot(typeSound);
        }
    }
}
