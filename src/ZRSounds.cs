using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound bank: clips by name from the inspector list; a name with several clips plays one at
/// random. With no bank in the scene, or no clip by that name, nothing plays.
/// </summary>
public class ZRSounds : MonoBehaviour
{
    public static ZRSounds instance;

    public List<ZRClipReference> sounds = new List<ZRClipReference>();

    private AudioSource source;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
        if (source == null) source = gameObject.AddComponent<AudioSource>();
    }

    static AudioClip GetClip(string name)
    {
        if (instance == null) return null;
        for (int i = 0; i < instance.sounds.Count; i++)
        {
            ZRClipReference sound = instance.sounds[i];
            if (sound.name == name && sound.clips != null && sound.clips.Length > 0)
            {
                return sound.clips[Random.Range(0, sound.clips.Length)];
            }
        }
        return null;
    }

    /// <summary>
    /// Plays on the given source over whatever it is playing; a null source plays nothing.
    /// </summary>
    public static void PlayForce(AudioSource source, string name)
    {
        if (source == null) return;
        AudioClip clip = GetClip(name);
        if (clip == null) return;
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays at a point through a short-lived object, removed two seconds later.
    /// </summary>
    public static void Play(string name, Vector3 position)
    {
        AudioClip clip = GetClip(name);
        if (clip == null) return;
        GameObject go = new GameObject("Sound_" + name);
        go.transform.position = position;
        go.AddComponent<AudioSource>().PlayOneShot(clip);
        Destroy(go, 2f);
    }

    /// <summary>
    /// Plays through the bank's own source (interface sounds).
    /// </summary>
    public static void PlaySelf(string name)
    {
        if (instance == null) return;
        PlayForce(instance.source, name);
    }
}
