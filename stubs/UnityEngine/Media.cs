// Stand-in for the Unity engine: sound, animation and rendering keep what is set and what was played;
// nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public float spatialBlend;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
        public void Play() { played.Add(clip); }
    }

    public class Animation : Behaviour
    {
        public readonly List<string> queue = new List<string>();
        /// <summary>
        /// Always returns true and queues the name, while Unity returns false and plays nothing for
        /// a clip it lacks.
        /// </summary>
        public bool Play(string animation) { queue.Clear(); queue.Add(animation); return true; }
        public void PlayQueued(string animation) { queue.Add(animation); }
        public void Stop() { queue.Clear(); }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public int playing;
        /// <summary>
        /// Returns string.GetHashCode, not Unity's own hash, so the values differ from the
        /// engine's.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void Play(int stateNameHash) { playing = stateNameHash; }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Sprite : Object { }

    public class RectTransform : Transform { }
}
