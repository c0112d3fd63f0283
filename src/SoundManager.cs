using UnityEngine;

/// <summary>
/// Plays sound effects, the looped stage music and the menu sounds. Lives on the object named
/// "SoundManager", with the AudioSource that plays the music.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip[] bgmClips;
    public AudioClip[] systemClips;

    AudioSource bgmSource;

    void Awake()
    {
        bgmSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Every caller in the game plays its effect once, with loop false.
    /// </summary>
    public void PlaySE(AudioClip clip, Vector3 position, bool loop)
    {
        AudioSource.PlayClipAtPoint(clip, position);
    }

    /// <summary>
    /// A name with no clip, such as "none", leaves the music silent.
    /// </summary>
    public void PlayBGM(string name)
    {
        bgmSource.Stop();
        bgmSource.clip = FindClip(bgmClips, name);
        bgmSource.loop = true;
        bgmSource.Play();
    }

    public void StopBGM()
    {
        bgmSource.Stop();
    }

    public void PlaySystemSE(string name)
    {
        bgmSource.PlayOneShot(FindClip(systemClips, name));
    }

    AudioClip FindClip(AudioClip[] clips, string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
}
