/*
 * Plays the win, fail and click sounds as one-shots, adding an AudioSource to its own object the
 * first time a sound plays and reusing it after that.
 */
using UnityEngine;
using Yx.Cs;

public class AudioManager : SingletonScript<AudioManager>
{
    public AudioClip win_clip, fail_clip, click_clip;
    public void Win()
    {
        Play(win_clip);
    }
    public void Fail()
    {
        Play(fail_clip);
    }
    public void click()
    {
        Play(click_clip);
    }
    private void Play(AudioClip clip)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip);
    }
}
