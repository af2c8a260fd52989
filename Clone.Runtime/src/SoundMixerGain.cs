using UnityEngine;

namespace Clone.Runtime
{
    /// Per-source gain set in dB and applied to the samples on the audio thread;
    /// unity gain leaves the samples untouched.
    [AddComponentMenu("")]
    public class SoundMixerGain : MonoBehaviour
    {
        [System.NonSerialized]
        public volatile float Linear = 1f;

        public float Db { get; private set; }

        public void SetDb(float db)
        {
            Db = db;
            // dB to amplitude: -6 gives about 0.5, +6 about 2.
            Linear = Mathf.Pow(10f, db / 20f);
        }

        private void OnAudioFilterRead(float[] data, int channels)
        {
            float g = Linear;
            // Unity gain skips the loop so samples are untouched.
            if (g == 1f) return;
            for (int i = 0; i < data.Length; i++) data[i] *= g;
        }
    }
}
