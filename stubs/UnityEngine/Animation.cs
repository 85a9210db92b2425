// Stand-in for the engine's Animator (stored parameters, the hands' IK pass), Animation and audio (a clock, no playback); not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        readonly Dictionary<AvatarIKGoal, Vector3> m_IKPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> m_IKRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> m_IKPositionWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> m_IKRotationWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, (Transform bone, Vector3 position, Quaternion rotation)> m_HandBones = new Dictionary<AvatarIKGoal, (Transform, Vector3, Quaternion)>();

        public void SetBool(string name, bool value)
        {
            // Any name is stored, with no controller to check it against; the engine warns that
            // the parameter does not exist when its controller lacks it.
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool v;
            return m_Bools.TryGetValue(name, out v) && v;
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int v;
            return m_Ints.TryGetValue(name, out v) ? v : 0;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return m_Floats.TryGetValue(name, out v) ? v : 0f;
        }

        // There is no state machine to consume a trigger: it stays set until ResetTrigger.
        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            m_Triggers.Remove(name);
        }

        // Not in the engine: lets a host see that a trigger was set.
        public bool IsTriggerSet(string name)
        {
            return m_Triggers.Contains(name);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
            m_IKPositions[goal] = goalPosition;
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
            m_IKRotations[goal] = goalRotation;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
            m_IKPositionWeights[goal] = Mathf.Clamp01(value);
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
            m_IKRotationWeights[goal] = Mathf.Clamp01(value);
        }

        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            Vector3 v;
            return m_IKPositions.TryGetValue(goal, out v) ? v : Vector3.zero;
        }

        public Quaternion GetIKRotation(AvatarIKGoal goal)
        {
            Quaternion q;
            return m_IKRotations.TryGetValue(goal, out q) ? q : Quaternion.identity;
        }

        public float GetIKPositionWeight(AvatarIKGoal goal)
        {
            float w;
            return m_IKPositionWeights.TryGetValue(goal, out w) ? w : 0f;
        }

        public float GetIKRotationWeight(AvatarIKGoal goal)
        {
            float w;
            return m_IKRotationWeights.TryGetValue(goal, out w) ? w : 0f;
        }

        // The IK pass, after the OnAnimatorIK calls: each hand bone goes back to its animated pose,
        // then toward its goal's position and rotation by the goal's weights.
        internal void SolveHandIK()
        {
            SolveHand(AvatarIKGoal.RightHand, "RightHand");
            SolveHand(AvatarIKGoal.LeftHand, "LeftHand");
        }

        // The bone is the descendant with the avatar's bone name; there is no animation, so its animated
        // pose is the local pose it had when first found.
        void SolveHand(AvatarIKGoal goal, string boneName)
        {
            (Transform bone, Vector3 position, Quaternion rotation) hand;
            if (!m_HandBones.TryGetValue(goal, out hand) || hand.bone == null)
            {
                Transform found = FindBone(transform, boneName);
                if (found == null)
                {
                    return;
                }
                m_HandBones[goal] = hand = (found, found.localPosition, found.localRotation);
            }
            Transform bone = hand.bone;
            bone.localPosition = hand.position;
            bone.localRotation = hand.rotation;
            bone.position = Vector3.Lerp(bone.position, GetIKPosition(goal), GetIKPositionWeight(goal));
            bone.rotation = Quaternion.Slerp(bone.rotation, GetIKRotation(goal), GetIKRotationWeight(goal));
        }

        static Transform FindBone(Transform parent, string boneName)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                Transform found = child.name == boneName ? child : FindBone(child, boneName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class Animation : Behaviour
    {
        bool m_Playing;

        /// <summary>
        /// m_Playing changes only on Play and Stop, so isPlaying stays true with no clip and never
        /// turns false by itself, unlike the engine, where it ends with the clip and Play returns
        /// false when there is nothing to play.
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public bool Play()
        {
            m_Playing = true;
            return true;
        }

        /// <summary>
        /// The name is ignored and true is returned; the engine returns false when no animation of
        /// that name exists.
        /// </summary>
        public bool Play(string animation)
        {
            m_Playing = true;
            return true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public class AudioClip : Object
    {
        int m_Samples;
        int m_Channels;
        int m_Frequency;

        internal AudioClip()
        {
        }

        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public int samples
        {
            get { return m_Samples; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                Debug.LogError("AudioClip.Create: length, channels and frequency must be greater than zero.");
                return null;
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    // Sounds are not heard; the source keeps a clock so isPlaying turns false when a clip would end.
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        double m_Start;
        double m_Duration;
        double m_OneShotEnd = double.NegativeInfinity;
        bool m_Paused;
        double m_PausedAt;
        float m_Volume = 1f;

        // Not in the engine: counts Play and PlayOneShot calls so a host can see a sound was started.
        public int playCount;

        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool loop { get; set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch { get; set; } = 1f;

        public bool playOnAwake { get; set; } = true;

        static double Now
        {
            get { return Time.realtimeSinceStartup; }
        }

        public bool isPlaying
        {
            get
            {
                if (m_Paused)
                {
                    return false;
                }
                double now = Now;
                return (m_Playing && (loop || now - m_Start < m_Duration)) || now < m_OneShotEnd;
            }
        }

        // How long a clip lasts at this source's pitch, in real seconds.
        double DurationOf(AudioClip c)
        {
            if (IsNull(c))
            {
                return 0;
            }
            float p = Math.Abs(pitch);
            return p > 0f ? c.length / p : double.PositiveInfinity;
        }

        bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        public void Play()
        {
            playCount++;
            if (!CanPlay())
            {
                return;
            }
            m_Paused = false;
            m_Playing = !IsNull(clip);
            m_Start = Now;
            m_Duration = DurationOf(clip);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = double.NegativeInfinity;
        }

        public void Pause()
        {
            if (!m_Paused)
            {
                m_Paused = true;
                m_PausedAt = Now;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                double paused = Now - m_PausedAt;
                m_Start += paused;
                m_OneShotEnd += paused;
                m_Paused = false;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored, as nothing is heard; in the engine it scales the one-shot's
        /// volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            playCount++;
            if (IsNull(clip) || !CanPlay())
            {
                return;
            }
            double now = m_Paused ? m_PausedAt : Now;
            m_OneShotEnd = Math.Max(m_OneShotEnd, now + DurationOf(clip));
        }
    }
}
