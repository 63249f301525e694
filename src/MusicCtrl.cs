/*
 * Awake finds the AudioSource once. Play then sets clip number id from Clips, with or without
 * looping, and starts it.
 */
using UnityEngine;

public class MusicCtrl : MonoBehaviour {

    public static MusicCtrl Instance;

    public AudioClip[] Clips;

    private AudioSource source;

    void Awake()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }

    public void Play(int id, bool loop)
    {
        source.clip = Clips[id];
        source.loop = loop;
        source.Play();
    }
}
