// Stand-in for UnityEngine's AudioClip (holds no samples): a name and the length Create gives it.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_length;

        public float length
        {
            get { return m_length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
