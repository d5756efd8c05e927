// Stand-in for Unity's audio: clips are silent; the speaker prints `sound NAME` for each clip started above volume 0.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing, paused;
        float startedAt, pausedAt;

        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.time - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.time;
            Speak(clip, volume);
        }
        public void Pause()
        {
            if (isPlaying) { paused = true; pausedAt = Time.time; }
            playing = false;
        }
        // Resumes a paused clip where it stopped; a clip that ended or was stopped stays silent.
        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startedAt += Time.time - pausedAt;
        }
        public void Stop() { playing = paused = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { Speak(clip, volume); }

        static void Speak(AudioClip clip, float volume)
        {
            if (clip != null && volume > 0) Player.Out.WriteLine("sound " + clip.name);
        }
    }
}
