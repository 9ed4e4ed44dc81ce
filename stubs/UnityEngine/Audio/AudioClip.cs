// Stand-in for UnityEngine's AudioClip (holds no samples): a name and a length the host sets.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_length;

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        // Settable so the host can give clips the length the scripts wait on.
        public float length
        {
            get { return m_length; }
            set { m_length = Mathf.Max(0f, value); }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.m_length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
