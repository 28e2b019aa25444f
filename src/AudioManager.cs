using UnityEngine;

namespace weldatix.qmaze
{
    /// <summary>
    /// Plays the click, the level-passed sound and the looping music. The sounds follow isAudioOn,
    /// the music isMusicOn; GameManager sets both from the saved settings.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public bool isAudioOn;
        public bool isMusicOn;

        public AudioSource audioSource;
        public AudioSource musicSource;
        public AudioClip buttonClip;
        public AudioClip passClip;

        public void PlaybuttonAudio()
        {
            if (isAudioOn)
            {
                audioSource.PlayOneShot(buttonClip);
            }
        }

        /// <summary>
        /// The music stops for the level-passed sound; WinAni starts it again with PlayBgMusic.
        /// </summary>
        public void PlayPassAudio()
        {
            musicSource.Stop();
            if (isAudioOn)
            {
                audioSource.PlayOneShot(passClip);
            }
        }

        /// <summary>
        /// Music already playing goes on rather than restarting.
        /// </summary>
        public void PlayBgMusic()
        {
            if (!isMusicOn)
            {
                musicSource.Stop();
            }
            else if (!musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
    }
}
