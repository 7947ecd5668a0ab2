// Stand-in for Unity's AudioSource (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    // Playing a clip prints `Sound: <clip name>`. A clip has no length here: it plays until
    // paused. Nothing plays by itself: playOnAwake is only kept.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            Console.Out.WriteLine("Sound: " + clip.name);
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                Console.Out.WriteLine("Sound: " + oneShot.name);
            }
        }
    }
}
