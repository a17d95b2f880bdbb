/*
 * Plays sounds on AudioSource components added to one shared game object, reusing idle sources
 * from a small pool. PlayAudio takes a pooled source or adds a new one, records it with its caller
 * in playingSources and starts a coroutine that plays it. When that coroutine finishes, or a Stop
 * method cancels it, the entry leaves the list and the source goes through Recycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Ties a playing AudioSource to the component that asked for it and to the coroutine driving
    /// it, so a sound can be stopped by source or by owner.
    /// </summary>
    class Source
    {
        public Component component;
        public AudioSource audioSource;
        public IEnumerator coroutinePlay;
        public Source()
        {
            component = null;
            audioSource = null;
            coroutinePlay = null;
        }
        public Source(Component _component, AudioSource _audioSource, IEnumerator _coroutinePlay)
        {
            component = _component;
            audioSource = _audioSource;
            coroutinePlay = _coroutinePlay;
        }
    }

    //单例模式
    private static AudioPlayer _instance = null;
    public static AudioPlayer GetInstance()
    {
        if (_instance == null)
        {
            GameObject gameObject = new GameObject("AudioPlayer");
            _instance = gameObject.AddComponent<AudioPlayer>();
        }
        return _instance;
    }

    private List<AudioSource> audioSourcePool = new List<AudioSource>();
    private List<Source> playingSources = new List<Source>();
    /// <summary>
    /// At most this many idle sources are kept, and Recycle destroys any beyond it.
    /// </summary>
    int poolSize = 4;

    /// <summary>
    /// A time above zero loops the clip and stops it after that many seconds; otherwise the clip
    /// plays once. The returned source belongs to this call only until the sound ends, after which
    /// it may be handed to another caller or destroyed.
    /// </summary>
    public AudioSource PlayAudio(Component user, AudioClip audio, float time = -1, float timeDelay = 0, float volume = 1)
    {
        AudioSource source = null;
        if (audioSourcePool.Count > 0)
        {
            source = audioSourcePool[0];
            audioSourcePool.Remove(source);
        }
        else
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        Source playingSource = new Source
        {
            audioSource = source,
            component = user
        };
        playingSource.coroutinePlay = _PlayAudio(playingSource, audio, time, timeDelay, volume);
        playingSources.Add(playingSource);
        StartCoroutine(playingSource.coroutinePlay);
        return source;
    }
    IEnumerator _PlayAudio(Source source, AudioClip audio, float time, float timeDelay, float volume)
    {
        float timer = 0;
        if (timeDelay > 0)
        {
            while (timer < timeDelay)
            {
                timer += Time.deltaTime;
                yield return null;
            }
        }
        source.audioSource.playOnAwake = false;
        source.audioSource.loop = false;
        source.audioSource.volume = volume;
        source.audioSource.clip = audio;
        source.audioSource.Play();
        if (time > 0)
        {
            // Looping keeps the sound going for the whole duration when the clip is shorter. For
            // example, a 2 s clip with time 5 plays two and a half times.
            source.audioSource.loop = true;
            timer = 0;
            while (timer < time)
            {
                timer += Time.deltaTime;
                yield return null;
            }
            source.audioSource.Stop();
        }
        else
        {
            while (source.audioSource.isPlaying)
            {
                yield return null;
            }
        }
        playingSources.Remove(source);
        Recycle(source.audioSource);
    }
    public void StopAllAudios()
    {
        // Coroutines are stopped first so none of them removes or recycles a source while this
        // loop runs.
        StopAllCoroutines();
        foreach (Source source in playingSources)
        {
            source.audioSource.Stop();
            Recycle(source.audioSource);
        }
        playingSources.Clear();
    }
    public void StopAudio(AudioSource audioSource)
    {
        foreach (Source source in playingSources)
        {
            if (source.audioSource == audioSource)
            {
                StopCoroutine(source.coroutinePlay);
                source.audioSource.Stop();
                // The removal inside the foreach is followed by break, so the enumerator is not
                // advanced after the list changes.
                playingSources.Remove(source);
                Recycle(source.audioSource);
                break;
            }
        }
    }
    public void StopAudio(Component user)
    {
        // Matches are gathered first and removed afterwards, because the list cannot change while
        // it is being enumerated.
        List<Source> toRemove = new List<Source>();
        foreach (Source source in playingSources)
        {
            if (source.component == user)
            {
                StopCoroutine(source.coroutinePlay);
                source.audioSource.Stop();
                toRemove.Add(source);
            }
        }
        foreach (Source source in toRemove)
        {
            playingSources.Remove(source);
            Recycle(source.audioSource);
        }
    }
    void Recycle(AudioSource audioSource)
    {
        if (audioSourcePool.Count < poolSize)
        {
            audioSourcePool.Add(audioSource);
        }
        else
        {
            Destroy(audioSource);
        }
    }
}
