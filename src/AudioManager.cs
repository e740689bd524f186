/*
 * Plays a sound or music by resolving its name through GetClips to a list of clips, using an item
 * map that is filled lazily once ResourcesLoadManager exists. Each sound name owns a pool of
 * AudioSources that is reused on every play, so playing a sound again restarts its sources. Music
 * uses the single looping source made in Awake. The volume setters update the live sources and
 * store the value in PlayerData.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds and music by name from the audio container. It makes itself on first use; JustInit
/// loads the container once the resources are ready. Volumes set here are kept in PlayerData.
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    private Dictionary<string, AudioItem> itemDict;
    /// <summary>
    /// Holds one source list per sound name, added on that sound's first play and never removed.
    /// </summary>
    private Dictionary<string, List<AudioSource>> soundSourceDict = new Dictionary<string, List<AudioSource>>();
    private AudioSource musicSource;
    private float soundVolume = 1f;
    private float musicVolume = 1f;

    public float SoundVolume
    {
        get { return soundVolume; }
        set
        {
            soundVolume = value;
            foreach (List<AudioSource> sources in soundSourceDict.Values)
            {
                for (int i = 0; i < sources.Count; i++)
                {
                    sources[i].volume = soundVolume;
                }
            }
            SingletonBase<PlayerData>.Instance.SetSoundVolume(soundVolume);
        }
    }

    public float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = value;
            // This uses the source made in Awake, so it needs Awake to have run first.
            musicSource.volume = musicVolume;
            SingletonBase<PlayerData>.Instance.SetMusicVolume(musicVolume);
        }
    }

    private void Awake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
    }

    /// <summary>
    /// Loads the container's items under this object. Until ResourcesLoadManager exists nothing is
    /// loaded, and the next play tries again.
    /// </summary>
    public override void Init()
    {
        // A non-null itemDict marks the load as done; it is set before the container is loaded, so
        // a null container leaves an empty map that is not loaded again.
        if (itemDict != null || ResourcesLoadManager.Instance == null)
        {
            return;
        }
        itemDict = new Dictionary<string, AudioItem>();
        GameObject container = ResourcesLoadManager.Instance.LoadAudioContainer();
        if (container == null)
        {
            return;
        }
        GameObject containerGO = Instantiate(container, transform);
        AudioItem[] items = containerGO.GetComponentsInChildren<AudioItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            // Items are keyed by their object name; a later item with the same name replaces the
            // earlier one.
            itemDict[items[i].name] = items[i];
        }
    }

    public void JustInit()
    {
        Init();
    }

    public void PlaySound(SoundName soundName, bool isLoop = false)
    {
        string name = soundName.ToString();
        List<AudioClip> clips = GetClips(name);
        if (clips.Count == 0)
        {
            return;
        }
        List<AudioSource> sources;
        if (!soundSourceDict.TryGetValue(name, out sources))
        {
            sources = new List<AudioSource>();
            soundSourceDict.Add(name, sources);
        }
        // The pool only grows, up to the largest number of clips this sound has picked at once.
        while (sources.Count < clips.Count)
        {
            sources.Add(gameObject.AddComponent<AudioSource>());
        }
        // For example, with 2 clips and 3 pooled sources, sources 0 and 1 get and play the new
        // clips, while source 2 keeps its old clip and is not restarted.
        for (int i = 0; i < clips.Count; i++)
        {
            sources[i].clip = clips[i];
            sources[i].volume = soundVolume;
            sources[i].loop = isLoop;
            sources[i].Play();
        }
    }

    public void StopSound(SoundName soundName)
    {
        List<AudioSource> sources;
        if (soundSourceDict.TryGetValue(soundName.ToString(), out sources))
        {
            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].Stop();
            }
        }
    }

    public void PlayMusic(MusicName musicName)
    {
        PlayMusicByName(musicName.ToString());
    }

    public void PlayMusicByName(string musicName)
    {
        // Music stops first, so an unknown name leaves silence rather than the previous track.
        musicSource.Stop();
        List<AudioClip> clips = GetClips(musicName);
        if (clips.Count == 0)
        {
            return;
        }
        // Only the first picked clip is used, even when the item's mode picks several.
        musicSource.clip = clips[0];
        musicSource.volume = musicVolume;
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void UnPauseMusic()
    {
        musicSource.UnPause();
    }

    public void PauseAll()
    {
        musicSource.Pause();
        foreach (List<AudioSource> sources in soundSourceDict.Values)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].Pause();
            }
        }
    }

    public void UnPauseAll()
    {
        musicSource.UnPause();
        foreach (List<AudioSource> sources in soundSourceDict.Values)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].UnPause();
            }
        }
    }

    /// <summary>
    /// A sub item of type Item plays the clips that the named item picks.
    /// </summary>
    private List<AudioClip> GetClips(string itemName)
    {
        List<AudioClip> clips = new List<AudioClip>();
        // The load is tried on every call, so plays made before resources are ready find no clips
        // and do nothing.
        Init();
        AudioItem item;
        if (itemDict == null || !itemDict.TryGetValue(itemName, out item))
        {
            return clips;
        }
        List<AudioSubItem> subItems = item.PickSubItems();
        for (int i = 0; i < subItems.Count; i++)
        {
            if (subItems[i].subItemType == AudioSubItemType.Item)
            {
                // Nested items are resolved recursively, each with its own pick mode, and their
                // clips are appended in order.
                clips.AddRange(GetClips(subItems[i].itemName));
            }
            else if (subItems[i].clip != null)
            {
                clips.Add(subItems[i].clip);
            }
        }
        return clips;
    }
}
