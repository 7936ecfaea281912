/*
 * Plays one-shot UI and gameplay sounds, crossfades a menu and a game music track, and mutes
 * through mixer snapshots. Awake creates the fade state that both PlayBGM methods and the Fade
 * coroutine share, so a second request during a fade redirects the running coroutine rather than
 * starting another. Start reads the saved "SoundMuted" setting, starts both tracks with the game
 * track silent, and reapplies a saved mute at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

public class SoundHandler : MonoBehaviour
{
    private static SoundHandler instance;

    /// <summary>
    /// Shared fade state: timeMod is the direction t moves (+1 toward the game track, -1 toward the
    /// menu track), fadeGoal is the curve position to stop at, and isFadeing is true while a Fade
    /// coroutine runs.
    /// </summary>
    private class FadeControler
    {
        public float timeMod;
        public float fadeGoal;
        public bool isFadeing;
    }

    public static SoundHandler Instance
    {
        get
        {
            return instance;
        }
    }

    // =============== Button Sounds ===============
    [Header("Button Sounds")]
    [SerializeField]
    [FormerlySerializedAs("GenericButtonPressSound")]
    private AudioSource genericButtonPressSound;
    [FormerlySerializedAs("NextLevelButtonSound")]
    [SerializeField]
    private AudioSource nextLevelButtonSound;

    // =============== Gameplay Sounds ===============
    [SerializeField]
    [Header("Gameplay Sounds")]
    private AudioSource winSound;
    [SerializeField]
    private AudioSource deathSound;
    [SerializeField]
    private float deathSoundCooldown;
    /// <summary>
    /// Until this unscaled time is reached, PlayDeathSound ignores calls.
    /// </summary>
    private float deathSoundCooldownEnd;

    // =============== Background Sound ===============
    [Header("Background Music")]
    [SerializeField]
    private AudioSource bGMMenu;
    [SerializeField]
    private AudioSource bGMGame;
    [SerializeField]
    private AnimationCurve bGMMCurve;
    [SerializeField]
    private float bGMShiftTime;
    private FadeControler fadeControler;

    // =============== Dial Sounds ===============
    [Header("Dial Sounds")]
    [SerializeField]
    private AudioSource[] dialPressSound;

    // =============== Audio Mixing ===============
    [Header("Audio Mixing")]
    [SerializeField]
    private AudioMixerSnapshot standartSnapshot;
    [SerializeField]
    private AudioMixerSnapshot muteSnapshot;
    [SerializeField]
    private float toMuteTansitionTime = 1f;
    /// <summary>
    /// mute is what MuteAllSoundSwich flips, _muted is the live mixer state, and _mutedByUser is
    /// the saved choice, which MuteAllSounds leaves alone.
    /// </summary>
    private bool mute;
    private bool _muted;
    private bool _mutedByUser;

    public bool Muted
    {
        get { return _muted; }
    }
    public bool MutedByUser
    {
        get { return _mutedByUser; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        else
        {
            Debug.LogError("Two or more SoundHandlers exsits");
        }

        fadeControler = new FadeControler();
    }

    private void Start()
    {
        // Load stores the default false when the setting is missing.
        if (!SaveHandler.Load<bool>("Settings", ".txt", "SoundMuted", false))
        {
            _mutedByUser = false;
            bGMMenu.Play();
            bGMGame.Play();
            // Both tracks play from the start and fades only move their volumes, which keeps the
            // two in sync.
            bGMGame.volume = 0;
        }

        else
        {
            _mutedByUser = true;
            bGMMenu.Play();
            bGMGame.Play();
            bGMGame.volume = 0;
            InstantMuteToggle(true);
        }
    }

    public void PlayGenericButtonPressSound()
    {
        genericButtonPressSound.PlayOneShot(genericButtonPressSound.clip);
    }

    public void PlayNextLevelButtonSound()
    {
        nextLevelButtonSound.PlayOneShot(nextLevelButtonSound.clip);
    }

    public void PlayWinSound()
    {
        winSound.PlayOneShot(winSound.clip);
    }

    public void PlayDeathSound()
    {
        // With a 0.5 s cooldown, a call at 10.0 plays and sets the end to 10.5, and a call at 10.3
        // is dropped. Unscaled time keeps counting while the game is paused.
        if(deathSoundCooldownEnd <= Time.unscaledTime)
        {
            deathSound.PlayOneShot(deathSound.clip);
            deathSoundCooldownEnd = Time.unscaledTime + deathSoundCooldown;
        }
        
    }

    public void PlayDialPressSound(int number)
    {
        dialPressSound[number].PlayOneShot(dialPressSound[number].clip);
    }

    public int DialPressLength
    {
        get{return dialPressSound.Length;}
    }

    public void PlayBGMMenu()
    {
        // When idle, the curve sits at the old goal, so that is the start point. During a fade
        // startTime goes unused: the new direction turns the live coroutine at its current t, for
        // example from 0.6 back toward 0.
        float startTime = fadeControler.fadeGoal;
        fadeControler.timeMod = -1;
        fadeControler.fadeGoal = 0;
        if (!fadeControler.isFadeing)
            StartCoroutine(Fade(bGMMenu, bGMGame, bGMMCurve, fadeControler, bGMShiftTime, startTime));
    }

    public void PlayBGMGame()
    {
        float startTime = fadeControler.fadeGoal;
        fadeControler.timeMod = 1;
        fadeControler.fadeGoal = 1;
        if(!fadeControler.isFadeing)
            StartCoroutine(Fade(bGMMenu, bGMGame, bGMMCurve, fadeControler, bGMShiftTime, startTime));
    }

    /// <summary>
    /// t moves by deltaTime / time each frame. With time = 2 at 60 fps that is about 0.0083 per
    /// frame, so going from 0 to 1 takes about 120 frames. Scaled deltaTime halts the fade while
    /// timeScale is 0.
    /// </summary>
    private IEnumerator Fade(AudioSource a, AudioSource b ,AnimationCurve curve, FadeControler fadeControler, float time, float startTime)
    {
        fadeControler.isFadeing = true;
        float t = startTime;

        // Runs while t has not yet reached the goal in the current direction. If t starts at the
        // goal, only the final volumes below are set.
        while (t < fadeControler.fadeGoal && fadeControler.timeMod > 0 || t > fadeControler.fadeGoal && fadeControler.timeMod < 0)
        {
            a.volume = 1 - curve.Evaluate(t);
            b.volume = curve.Evaluate(t);
            yield return null;
            t += Time.deltaTime / time * fadeControler.timeMod;
        }

        //Failsafe
        a.volume = 1 - curve.Evaluate(fadeControler.fadeGoal);
        // Snaps to the exact goal, since the last step overshoots it.
        b.volume = curve.Evaluate(fadeControler.fadeGoal);
        fadeControler.isFadeing = false;
    }
   
    // =============== Audio Mixing ===============

    public void MuteAllSoundSwich()
    {

        // Each branch fades over toMuteTansitionTime and saves the new state as the user's choice.
        if (mute)
        {
            standartSnapshot.TransitionTo(toMuteTansitionTime);
            _muted = false;
            _mutedByUser = false;
            SaveHandler.Save<bool>(false, "Settings", ".txt", "SoundMuted");
        }
        else
        {
            muteSnapshot.TransitionTo(toMuteTansitionTime);
            _muted = true;
            _mutedByUser = true;
            SaveHandler.Save<bool>(true, "Settings", ".txt", "SoundMuted");
        }

        mute = !mute;
    }

    /// <summary>
    /// Uses a zero-length transition and syncs mute, so a later MuteAllSoundSwich flips from the
    /// right state.
    /// </summary>
    public void InstantMuteToggle(bool toggle)
    {
        if (toggle)
        {
            muteSnapshot.TransitionTo(0);
            _muted = true;
            _mutedByUser = true;
        }
        else
        {
            standartSnapshot.TransitionTo(0);
            _muted = false;
            _mutedByUser = false;
        }
        mute = toggle;
        SaveHandler.Save<bool>(toggle, "Settings", ".txt", "SoundMuted");
    }

    /// <summary>
    /// Saves _mutedByUser unchanged, so this temporary mute does not overwrite the user's setting.
    /// </summary>
    public void MuteAllSounds(bool toggle)
    {
        if (!toggle)
        {
            standartSnapshot.TransitionTo(toMuteTansitionTime);
            _muted = false;
            mute = false;
        }
            
        else
        {
            muteSnapshot.TransitionTo(toMuteTansitionTime);
            _muted = true;
            mute = true;
        }
        SaveHandler.Save<bool>(_mutedByUser, "Settings", ".txt", "SoundMuted");
    }
}
