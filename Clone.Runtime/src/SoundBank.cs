/*
 * Defines the serialized audio data that SoundManager reads. A SoundBank asset, loaded from
 * Resources under ResourceName, lists categories with base volumes, music cross-fade times and
 * named SoundItems. Each SoundItem holds sub-items that point at clips with their own gain, pitch,
 * delay and random variation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime
{
    [System.Serializable]
    public class SoundSubItem
    {
        public string clipName;
        public string clipPath;
        public string clipFile;
        public AudioClip clip;
        public float volume = 1f;
        /// <summary>
        /// In semitones: the manager plays at 2^(pitchShift/12), so 12 doubles the pitch.
        /// </summary>
        public float pitchShift;
        public float delay;
        public float randomPitch;
        /// <summary>
        /// Added to the gain as a uniform plus-or-minus range, then the result is clamped to 0..1.
        /// </summary>
        public float randomVolume;
        public float randomDelay;
        public float fadeIn;
        public SoundClipStatus status;
    }

    [System.Serializable]
    public class SoundItem
    {
        public string name;
        public string category;
        public float volume = 1f;
        public string controller;
        /// <summary>
        /// In seconds: a second play of the same item sooner than this is dropped.
        /// </summary>
        public float minTimeBetweenPlayCalls = 0.1f;
        /// <summary>
        /// Values 1 and 3 loop the clip; 2 loops only when the item has a single sub-item.
        /// </summary>
        public int loop;
        public int pickMode;
        public float delay;
        public float loopSequenceRandomVolume;
        public float loopSequenceRandomPitch;
        /// <summary>
        /// Zero or less means no cap on simultaneous voices.
        /// </summary>
        public int maxInstanceCount;
        public bool destroyOnLoad = true;
        public string mixerGroup = "";
        public float mixerDb;
        public SoundSubItem[] subItems = new SoundSubItem[0];

        /// <summary>
        /// True when at least one sub-item has a clip assigned.
        /// </summary>
        public bool Playable
        {
            get
            {
                if (subItems != null)
                    foreach (var s in subItems)
                        if (s != null && s.clip != null) return true;
                return false;
            }
        }
    }

    [System.Serializable]
    public class SoundCategory
    {
        public string name;
        public float volume = 1f;
    }

    public class SoundBank : ScriptableObject
    {
        public const string ResourceName = "SoundBank";

        public float musicCrossFadeIn = 1.5f;
        public float musicCrossFadeOut = 0.5f;
        public List<SoundCategory> categories = new List<SoundCategory>();
        public List<SoundItem> items = new List<SoundItem>();
        public List<string> controllers = new List<string>();
    }
}
