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
        public float volume = 1f;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
        public void Play() { played.Add(clip); }
        public void Stop() { }
    }

    public enum QueueMode { CompleteOthers, PlayNow }
    public enum PlayMode { StopSameLayer, StopAll }

    public class Animation : Behaviour
    {
        public readonly List<string> queue = new List<string>();
        public bool isPlaying { get { return queue.Count > 0; } }
        public bool Play(string animation) { queue.Clear(); queue.Add(animation); return true; }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            if (queue == QueueMode.PlayNow) this.queue.Clear();
            this.queue.Add(animation);
            return new AnimationState { name = animation };
        }
        public void Stop() { queue.Clear(); }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public int playing;
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void Play(int stateNameHash) { playing = stateNameHash; }
        public void SetTrigger(string name) { }
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
    }

    public class Shader : Object { }
    public class Texture : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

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
