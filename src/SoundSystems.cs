using UnityEngine;

/// <summary>
/// Plays one clip per SoundIndex and MusicIndex; while sound or music is disabled it plays
/// nothing.
/// </summary>
public class SoundSystems : Singleton<SoundSystems>
{
    [SerializeField] AudioSource soundSource;
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioClip[] sounds;
    [SerializeField] AudioClip[] musics;

    bool IsSoundEnabled = true;
    bool IsMusicEnabled = true;

    /// <summary>
    /// A one-shot sound may overlap the last one; otherwise it replaces it.
    /// </summary>
    public void PlaySound(Enums.SoundIndex index, bool IsOneShot = true)
    {
        if (!IsSoundEnabled)
        {
            return;
        }
        if (IsOneShot)
        {
            soundSource.PlayOneShot(sounds[(int)index]);
        }
        else
        {
            soundSource.clip = sounds[(int)index];
            soundSource.Play();
        }
    }

    /// <summary>
    /// The clip is kept while music is disabled, so enabling it again plays it.
    /// </summary>
    public void PlayerMusic(Enums.MusicIndex index, bool IsLoop, bool IsRestart)
    {
        if (!IsRestart && musicSource.isPlaying && ReferenceEquals(musicSource.clip, musics[(int)index]))
        {
            return;
        }
        musicSource.clip = musics[(int)index];
        musicSource.loop = IsLoop;
        if (IsMusicEnabled)
        {
            musicSource.Play();
        }
    }

    public void EnableSound(bool IsApply)
    {
        IsSoundEnabled = true;
        soundSource.mute = !IsApply;
    }

    public void DisableSound(bool IsApply)
    {
        IsSoundEnabled = false;
        soundSource.mute = IsApply;
    }

    public void EnableMusic(bool IsApply)
    {
        IsMusicEnabled = true;
        if (IsApply && !musicSource.isPlaying && !ReferenceEquals(musicSource.clip, null))
        {
            musicSource.Play();
        }
    }

    public void DisableMusic(bool IsApply)
    {
        IsMusicEnabled = false;
        if (IsApply)
        {
            musicSource.Stop();
        }
    }
}
