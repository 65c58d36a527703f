/*
 * Holds the game's music and sound-effect AudioSources and plays them on request through a static
 * instance that Awake sets. Each effect method first checks GameManager.instance.isSFXEnabled(),
 * and each music-start method checks isMusicEnabled(), so the toggles are read at play time rather
 * than cached. Start begins the menu music and records both music volumes, which MuteBGSounds
 * zeroes and UnMuteBGSounds restores.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource musicMainMenuAudiosSource;
    public AudioSource musicInGameAudiosSource;

    public AudioSource buttonClickSFX;
    public AudioSource applauseSFX1;
    public AudioSource applauseSFX2;
    public AudioSource BallHit1;
    public AudioSource BallHit2;
    public AudioSource BallHit3;
    public AudioSource BallHit4;
    public AudioSource PlayerOutSFX;
    public AudioSource StumpSFX;
    public AudioSource BallBounceSFX;
    public AudioSource hornSFX1;
    public AudioSource hornSFX2;

    /// <summary>
    /// Set in Awake to the SoundManager that last woke; it stays null for callers that run before
    /// any Awake.
    /// </summary>
    public static SoundManager instance = null;

    /// <summary>
    /// Holds the music volumes read in Start and stays zero until then, so calling UnMuteBGSounds
    /// before Start leaves both tracks silent.
    /// </summary>
    private float menuBGVolume;
    private float ingameBGVolume;

    private void Awake()
    {
        instance = this;
    }


    public void PlayBallBounceSFX()
    {
        if (GameManager.instance.isSFXEnabled())
        {
            BallBounceSFX.Play();
        }
    }

    public void PlayStumpSFX()
    {
        if (GameManager.instance.isSFXEnabled())
        {
            StumpSFX.Play();
        }
    }

    public void PlayOutSound()
    {
        if (GameManager.instance.isSFXEnabled())
        {
            PlayerOutSFX.Play();
        }
    }

    public void PlayButtonClickSFX()
    {
        // Skips the click while one is already playing, so rapid taps do not restart the clip from
        // the beginning.
        if (GameManager.instance.isSFXEnabled())
            if (buttonClickSFX.isPlaying == false)
                buttonClickSFX.Play();
    }

    public void PlayApplauseSFX()
    {
        if (GameManager.instance.isSFXEnabled())
        {
            // The integer overload returns 1 to 999. Values 1-499 play applause 1 and 500-999 play
            // applause 2. Values 1-99 also play horn 1 and 100-199 play horn 2, so a horn plays
            // about one time in five.
            float randomNumber = Random.Range(1, 1000);
            if (randomNumber < 500f)
            {
                applauseSFX1.Play();
            }

            else
            {
                applauseSFX2.Play();
            }
            if (randomNumber < 200f)
            {
                if (randomNumber < 100f)
                {
                    hornSFX1.Play();
                }
                else
                {
                    hornSFX2.Play();
                }
            }

        }

    }



    public void PlayRandomBatHitSFX()
    {
        if (GameManager.instance.isSFXEnabled())
        {
            // The integer overload returns 1 to 3999, split into four bands of about a thousand
            // values each; the last test is always true, so exactly one hit sound plays.
            int x = Random.Range(1, 4000);

            if (x < 1000)
            {
                BallHit1.Play();
            }
            else if (x < 2000)
            {
                BallHit2.Play();
            }
            else if (x < 3000)
            {
                BallHit3.Play();
            }
            else if (x < 4000)
            {
                BallHit4.Play();
            }
        }

    }


    public void PlayMainMenuMusic()
    {
        // Stops in-game music even when music is disabled, so going back to the menu never leaves
        // the match track running.
        instance.StopInGameMusic();
        if (GameManager.instance.isMusicEnabled())
            if (musicMainMenuAudiosSource.isPlaying == false)
                musicMainMenuAudiosSource.Play();

    }

    public void UnMuteBGSounds()
    {
        musicMainMenuAudiosSource.volume = menuBGVolume;
        musicInGameAudiosSource.volume = ingameBGVolume;
    }


    public void MuteBGSounds()
    {
        musicMainMenuAudiosSource.volume = 0f;
        musicInGameAudiosSource.volume = 0f;
    }


    public void PlayInGameMusic()
    {
        if (GameManager.instance.isMusicEnabled())
            if (musicInGameAudiosSource.isPlaying == false)
                musicInGameAudiosSource.Play();

    }


    public void StopInGameMusic()
    {
        if (musicInGameAudiosSource.isPlaying == true)
            musicInGameAudiosSource.Stop();
    }

    public void StopMainMenuMusic()
    {
        musicMainMenuAudiosSource.Stop();
    }


    void Start()
    {
        PlayMainMenuMusic();
        // Read after playback starts, these are the volumes the sources have at start-up, and
        // UnMuteBGSounds restores them.
        menuBGVolume = musicMainMenuAudiosSource.volume;
        ingameBGVolume = musicInGameAudiosSource.volume;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
