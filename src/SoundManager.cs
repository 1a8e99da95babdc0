/*
 * Plays and stops the game's sounds by string key through one scene-surviving instance that holds
 * every AudioSource reference. The static Instance getter finds the object lazily, Awake destroys
 * any later copy, and Start keeps the survivor across scene loads, restores the sound settings
 * from PlayerPrefs and plays the idle sound. The static soundOn flag gates PlaySound and
 * StopSound, and ToogleSound flips it, saves it and stops every child AudioSource. A "shout"
 * request is only counted, and a random clip from shouts plays on every shoutInterval-th request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// PlaySound falls back to this source for any key its switch does not match, including
    /// misspelled keys and null.
    /// </summary>
    public AudioSource defaultSound;

    // Global sounts

    public AudioSource buttonClick;

    public AudioSource idleSound;

    public AudioSource closeSound;

    // Voices

    public AudioSource chooseYourSalonVoice;

    public AudioSource beautySalonVoice;

    public AudioSource facialPaintVoice;

    public AudioSource dressUpSalonVoice;

    public AudioSource pickYourGirlVoice;

    public AudioSource makeMyFaceVoice;

    // SFX

    public AudioSource itemsSwipeSound;

    public AudioSource itemsPickSound;

    public AudioSource showerSound;

    public AudioSource naturalMaskVoice;

    public AudioSource steamSound;

    public AudioSource wowNoMoreVoice;

    public AudioSource ouchINeededVoice;

    public AudioSource coolBrowsVoice;

    public AudioSource scissorsSound;

    public AudioSource actionCompleteSound;

    public AudioSource cameraSound;

    // Random Voices

    public AudioSource shoutVoice;

    /// <summary>
    /// PlayRandomShout picks from this list, so it must hold at least one clip; with an empty list
    /// Random.Range(0, 0) returns 0 and the index lookup throws.
    /// </summary>
    public List<AudioClip> shouts;

    /// <summary>
    /// This is the number of "shout" requests per actual shout: with 7, the 7th, 14th, 21st and
    /// later multiples play. The counter is compared for equality after it is incremented, so only
    /// values of 1 or more ever trigger a shout.
    /// </summary>
    public int shoutInterval = 7;

    /// <summary>
    /// This counts "shout" requests since the last played shout. It belongs to each instance, not
    /// to the class, and drops back to 0 after each shout.
    /// </summary>
    private int shoutCouter = 0;

    /// <summary>
    /// Static flags, where 1 means on. They are shared by every scene, loaded in Start and written
    /// by ToogleSound. Within this class only soundOn decides whether anything plays.
    /// </summary>
    public static int musicOn = 1;

    public static int soundOn = 1;

    public static bool forceTurnOff = false;

    private static SoundManager instance;

    /// <summary>
    /// The getter looks the object up on first use and caches it. It returns null when no
    /// SoundManager exists in the loaded scenes, so callers such as SpaSalonController need one
    /// present.
    /// </summary>
    public static SoundManager Instance {
        get {
            if (instance == null)
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            return instance;
        }
    }

    /// <summary>
    /// When a SoundManager kept from an earlier scene already exists, the copy loaded with the new
    /// scene destroys its whole GameObject, so only the first one survives.
    /// </summary>
    void Awake() {
        if (Instance != this) {
           Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The call is ignored while soundOn is not 1. Each known key calls Play on its own source,
    /// which restarts a clip that is already playing.
    /// </summary>
    public void PlaySound(string audioName) {
        if (soundOn==1) {
            switch (audioName) {
                case "button":
                    buttonClick.Play();
                    break;
                case "idle":
                    idleSound.Play();
                    break;
                case "close":
                    closeSound.Play();
                    break;
                case "chose":
                    chooseYourSalonVoice.Play();
                    break;
                case "beauty":
                    beautySalonVoice.Play();
                    break;
                case "dress":
                    dressUpSalonVoice.Play();
                    break;
                case "pick":
                    pickYourGirlVoice.Play();
                    break;
                case "make":
                    makeMyFaceVoice.Play();
                    break;
                case "swipe":
                    itemsSwipeSound.Play();
                    break;
                case "interact":
                    itemsPickSound.Play();
                    break;
                case "shower":
                    showerSound.Play();
                    break;
                case "natural":
                    naturalMaskVoice.Play();
                    break;
                case "steam":
                    steamSound.Play();
                    break;
                case "pimples":
                    wowNoMoreVoice.Play();
                    break;
                case "ouch!":
                    ouchINeededVoice.Play();
                    break;
                case "brows!":
                    coolBrowsVoice.Play();
                    break;
                case "scissors":
                    scissorsSound.Play();
                    break;
                case "action":
                    actionCompleteSound.Play();
                    break;
                case "camera":
                    cameraSound.Play();
                    break;
                case "paint":
                    facialPaintVoice.Play();
                    break;
                case "shout":
                    // Example with shoutInterval 7: calls one to six only raise the counter, call
                    // seven plays a random shout and resets it to 0.
                    shoutCouter++;
                    if (shoutCouter == shoutInterval) {
                        PlayRandomShout();
                        shoutCouter = 0;
                    }
                break;
                default:
                    defaultSound.Play();
                break;
            }
        }
    }

    /// <summary>
    /// Unknown keys do nothing here, since the switch has no default. "shout" stops the shared
    /// shoutVoice source, whichever clip it holds.
    /// </summary>
    public void StopSound(string audioName) {
        if (soundOn==1) {
            switch (audioName) {
            case "button":
                buttonClick.Stop();
                break;
            case "idle":
                idleSound.Stop();
                break;
            case "close":
                closeSound.Stop();
                break;
            case "chose":
                chooseYourSalonVoice.Stop();
                break;
            case "beauty":
                beautySalonVoice.Stop();
                break;
            case "dress":
                dressUpSalonVoice.Stop();
                break;
            case "pick":
                pickYourGirlVoice.Stop();
                break;
            case "make":
                makeMyFaceVoice.Stop();
                break;
            case "swipe":
                itemsSwipeSound.Stop();
                break;
            case "interact":
                itemsPickSound.Stop();
                break;
            case "shower":
                showerSound.Stop();
                break;
            case "natural":
                naturalMaskVoice.Stop();
                break;
            case "steam":
                steamSound.Stop();
                break;
            case "pimples":
                wowNoMoreVoice.Stop();
                break;
            case "ouch!":
                ouchINeededVoice.Stop();
                break;
            case "brows!":
                coolBrowsVoice.Stop();
                break;
            case "scissors":
                scissorsSound.Stop();
                break;
            case "action":
                actionCompleteSound.Stop();
                break;
            case "camera":
                cameraSound.Stop();
                break;
            case "paint":
                facialPaintVoice.Stop();
                break;
            case "shout":
                shoutVoice.Stop();
                break;
            }
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to Count
    /// - 1. Changing the clip on the one shoutVoice source cuts off any shout still playing.
    /// </summary>
    public void PlayRandomShout() {
        int randomShout = Random.Range(0, shouts.Count);
        shoutVoice.clip = shouts[randomShout];
        shoutVoice.Play();
    }

    void Start() {
        DontDestroyOnLoad(this.gameObject);
        // Only the SoundOn key is checked. ToogleSound writes both keys together, so MusicOn is
        // expected to exist as well. Before the first toggle both flags keep their default of 1.
        if (PlayerPrefs.HasKey("SoundOn")) {
            musicOn = PlayerPrefs.GetInt("MusicOn");
            soundOn = PlayerPrefs.GetInt("SoundOn");
        }
        // Stops the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (soundOn == 1) {
            PlaySound("idle");
        }
    }

    /// <summary>
    /// MoveTowards lowers the volume by the fixed step time once per frame, so time is a step per
    /// frame, not a duration. For example, volume 1 and step 0.05 reach 0 after 20 frames. The loop
    /// ends because MoveTowards lands on 0 exactly. The original volume is then restored so the
    /// next Play is not silent.
    /// </summary>
    IEnumerator FadeOut (AudioSource sound, float time) {
        float originalVolume = sound.volume;
        while (sound.volume!=0)	{
            sound.volume = Mathf.MoveTowards(sound.volume, 0, time);
            yield return null;
        }
        sound.Stop();
        sound.volume = originalVolume;
    }

    /// <summary>
    /// Every direct child must carry an AudioSource, or GetComponent returns null and the
    /// assignment throws. Muting keeps playback running without sound, unlike Stop.
    /// </summary>
    public void Mute(string s) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.GetComponent<AudioSource>().mute=true;
		}
    }

    public void Unmute(string s) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.GetComponent<AudioSource>().mute=false;
		}
    }
    /// <summary>
    /// Sound and music are switched together and saved at once, so Start restores them on the next
    /// launch.
    /// </summary>
    public void ToogleSound() {
        if (soundOn==1) {
            soundOn = 0;
            musicOn = 0;
            PlayerPrefs.SetInt("SoundOn", 0);
            PlayerPrefs.SetInt("MusicOn", 0);
            idleSound.Stop();
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.GetComponent<AudioSource>().Stop();
            }
        }
        else {
            soundOn = 1;
            musicOn = 1;
            PlayerPrefs.SetInt("SoundOn", 1);
            PlayerPrefs.SetInt("MusicOn", 1);
            // Turning sound back on restarts only the idle sound. Other sounds come back on their
            // next PlaySound.
            idleSound.Play();
        }
    }

}
