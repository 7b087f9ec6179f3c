/*
 * Plays a clip on a new object and returns its SoundFX, or null for a null clip. A non-looping
 * sound with auto_destroy is destroyed after the clip's length, while a looping one stays until
 * destroyed elsewhere.
 */
using UnityEngine;

/// <summary>A sound playing on its own object.</summary>
public class SoundFX:MonoBehaviour
{
    AudioSource source;

    public float volume
    {
        get { return source.volume; }
        set { source.volume=value; }
    }

    public static SoundFX PlaySound(AudioClip clip,bool loop,bool auto_destroy)
    {
        if(clip==null)
            return null;

        GameObject go=new GameObject("SoundFX");
        SoundFX s=go.AddComponent<SoundFX>();
        s.source=go.AddComponent<AudioSource>();
        s.source.clip=clip;
        s.source.loop=loop;
        s.source.Play();
        if(auto_destroy&&!loop)
            Destroy(go,clip.length);
        return s;
    }
}
