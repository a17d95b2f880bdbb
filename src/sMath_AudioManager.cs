/*
 * Persistent audio hub with three AudioSources, for background music, voice and sound effects. It
 * also keeps a static cache of clips loaded from Resources by name. Awake keeps the first instance
 * that sees the b_DontDestroyOnLoad flag set, carries it across scenes and loads the saved
 * permanent data. Once an instance is kept, any other is destroyed. The static play methods use
 * the sources and the cache that Awake sets up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sMath_AudioManager : MonoBehaviour
{
    public static AudioSource BackAudio = null;
    public static AudioSource VoiceAudio;
    public static AudioSource SoundAudio;
    public static Dictionary<string, AudioClip> AudioClips;
    public static sMath_AudioManager _instance;


    private void Awake()
    {

        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        if (sMath_GameManager.getInstance().ephemeralData.b_DontDestroyOnLoad)
        {
            _instance = this;
            sMath_GameManager.getInstance().ephemeralData.b_DontDestroyOnLoad = false;
            DontDestroyOnLoad(this.gameObject);
            sMath_PerManentDATA temp;
            // b_BottomHalf defaults to false before loading, so the second half stays locked if
            // no save exists.
            temp.b_BottomHalf = false;
            sMath_GameManager.getInstance().LoadData(Application.persistentDataPath, "/StudyMath/sMathData", ref temp);
            sMath_GameManager.getInstance().ephemeralData.permanentData = temp;

            // Child order matters here: child 0 is background, 1 is voice and 2 is sound.
            BackAudio = this.gameObject.transform.GetChild(0).GetComponent<AudioSource>();
            VoiceAudio = this.gameObject.transform.GetChild(1).GetComponent<AudioSource>();
            SoundAudio = this.gameObject.transform.GetChild(2).GetComponent<AudioSource>();
            if (AudioClips == null)
            {
                AudioClips = new Dictionary<string, AudioClip>();
            }
        }
    }

    /// <summary>
    /// This is a static iterator and must be run with StartCoroutine. Asking for the clip already
    /// set leaves the music as it is.
    /// </summary>
    public static IEnumerator PlayBackMusic(string audio_name, float cur_volume = 0.3f)
    {
        float speed = 0.01f;
        bool jumpflag = false;
        // The cache is keyed by name alone, so a voice clip and a sound clip with the same name
        // share whichever was loaded first.
        if (!AudioClips.ContainsKey(audio_name))
        {
            AudioClip clip = (AudioClip)Resources.Load("StudyMath/BackAudio/" + audio_name);
            AudioClips.Add(audio_name, clip);
        }
        if (BackAudio.clip == null)
        {
            BackAudio.clip = AudioClips[audio_name];
            speed = 0.01f;
            jumpflag = false;
        }
        else if (BackAudio.clip.name != audio_name)
        {
            speed = 0.02f;
            while (BackAudio.volume != 0)
            {
                // Fades out by 2% of the remaining volume per frame. Once the volume drops to 0.02
                // or less, speed becomes 1, so the next Lerp reaches exactly 0 and the loop ends.
                BackAudio.volume = Mathf.Lerp(BackAudio.volume, 0, speed);
                if (BackAudio.volume <= speed)
                {
                    speed = 1f;
                }
                yield return 0;
            }
            BackAudio.clip = AudioClips[audio_name];
            speed = 0.01f;
            jumpflag = false;
        }
        else if (BackAudio.clip.name.Equals(audio_name))
        {
            jumpflag = true;
        }
        if (!jumpflag)
        {
            BackAudio.Play();
            while (BackAudio.volume != cur_volume)
            {
                BackAudio.volume = Mathf.Lerp(BackAudio.volume, cur_volume, speed);
                // The fade-in uses the same step at 1% per frame, which on its own would only
                // creep toward cur_volume.
                if (BackAudio.volume >= cur_volume - speed)
                {
                    speed = 1f;
                }
                yield return 0;
            }
        }

    }

    public static void playVoiceMusic(string audio_name, float cur_volume = 1)
    {
        if (!AudioClips.ContainsKey(audio_name))
        {
            AudioClip clip = (AudioClip)Resources.Load("StudyMath/VoiceAudio/" + audio_name);
            AudioClips.Add(audio_name, clip);
        }
        // The volume is set only when the clip changes, so replaying the same clip keeps its
        // earlier volume.
        if (VoiceAudio.clip == null || VoiceAudio.clip.name != audio_name)
        {
            VoiceAudio.clip = AudioClips[audio_name];
            VoiceAudio.volume = cur_volume;
        }
        VoiceAudio.Play();
    }

    public static void playSoundMusic(string audio_name, float cur_volume = 1)
    {
        if (!AudioClips.ContainsKey(audio_name))
        {
            AudioClip clip = (AudioClip)Resources.Load("StudyMath/SoundAudio/" + audio_name);
            AudioClips.Add(audio_name, clip);
        }
        if (SoundAudio.clip == null || SoundAudio.clip.name != audio_name)
        {
            SoundAudio.clip = AudioClips[audio_name];
            SoundAudio.volume = cur_volume;
        }
        SoundAudio.Play();
    }

    /// <summary>
    /// Clearing the clips makes the next play call assign the clip again and apply its volume.
    /// </summary>
    public static void ClearAudio()
    {
        VoiceAudio.GetComponent<AudioSource>().clip = null;
        SoundAudio.GetComponent<AudioSource>().clip = null;
    }



}
