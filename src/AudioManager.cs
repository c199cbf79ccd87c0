/*
 * Plays the clips AudioPlayer asks for, loaded with Resources.Load<AudioClip>(path): one background
 * track, one music source a path, and sound effects. The sources live on the manager's own
 * DontDestroyOnLoad object; music played without dontDestroy sits on a scene object and ends with
 * the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager m_instance;
    AudioSource bgSource;
    readonly Dictionary<string, AudioSource> musicSources = new Dictionary<string, AudioSource>();
    readonly Dictionary<string, List<AudioSource>> effectSources = new Dictionary<string, List<AudioSource>>();

    public static AudioManager Instance
    {
        get
        {
            // Creates the manager on first use, or again once the old one is destroyed, which the
            // engine's null comparison reports as null; the new object is a root, so
            // DontDestroyOnLoad keeps it across scene loads.
            if (m_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<AudioManager>();
            }
            return m_instance;
        }
    }

    public void PlayBgMusic(string path, bool loop)
    {
        // A single background source is made on first use and then reused; each call stops the
        // previous track before swapping in the new clip.
        if (bgSource == null)
        {
            bgSource = gameObject.AddComponent<AudioSource>();
        }
        bgSource.Stop();
        bgSource.clip = Resources.Load<AudioClip>(path);
        bgSource.loop = loop;
        bgSource.Play();
    }

    public void StopBgMusic()
    {
        if (bgSource != null)
        {
            bgSource.Stop();
        }
    }

    public void PlayMusic(string path, float volume, bool isLoop, bool dontDestroy)
    {
        AudioSource source;
        // The null check catches a cached source whose scene object was destroyed with its scene;
        // a new source then replaces the dictionary entry.
        if (!musicSources.TryGetValue(path, out source) || source == null)
        {
            GameObject holder = gameObject;
            if (!dontDestroy)
            {
                holder = new GameObject("Music " + path);
            }
            source = holder.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            musicSources[path] = source;
        }
        source.volume = volume;
        source.loop = isLoop;
        // A repeat call for a path that is already playing changes only volume and loop and does
        // not restart the clip.
        if (!source.isPlaying)
        {
            source.Play();
        }
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (musicSources.TryGetValue(path, out source) && source != null)
        {
            source.Stop();
        }
    }

    public void PlaySoundEffect(string path, float volume, float delay)
    {
        List<AudioSource> sources;
        if (!effectSources.TryGetValue(path, out sources))
        {
            sources = effectSources[path] = new List<AudioSource>();
        }
        // Effects keep a pool per path: the first idle source is reused, and a new one is added
        // only when all are busy, so three overlapping calls leave three sources.
        AudioSource source = sources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(path);
            sources.Add(source);
        }
        source.volume = volume;
        source.PlayDelayed(delay);
    }

    public void StopSoundEffect(string path)
    {
        List<AudioSource> sources;
        if (effectSources.TryGetValue(path, out sources))
        {
            // Stops every pooled source for the path; an unknown path does nothing.
            sources.ForEach(s => s.Stop());
        }
    }
}
