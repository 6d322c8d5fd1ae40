// A plain stand-in for the Unity engine: camera, audio, animation, particles and renderers (nothing renders).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic: the camera position plus the pixels from the screen centre in world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        /// <summary>Host side: a blank placeholder clip.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool ignoreListenerPause;
        double playingUntil = -1;

        public bool isPlaying { get { return Host.time < playingUntil; } }

        public void Play()
        {
            playingUntil = clip == null ? -1 : loop ? double.PositiveInfinity : Host.time + clip.length;
        }

        public void Stop() { playingUntil = -1; }

        public void PlayOneShot(AudioClip shot) { }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
        string current, next;

        /// <summary>Host side: the length of the clip of a state.</summary>
        public void SetClipLength(string state, float length) { lengths[state] = length; }

        /// <summary>As in Unity, the state becomes current on the animator's next update.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { next = stateName; }

        internal void UpdateState()
        {
            current = next ?? current;
            next = null;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (current == null)
                return new AnimatorClipInfo[0];
            lengths.TryGetValue(current, out float length);
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = current, length = length } } };
        }
    }

    public class ParticleSystem : Component
    {
        // Nothing renders, so there are no particles to emit.
        public void Play() { }
        public void Stop() { }
    }

    public class Sprite : Object
    {
        /// <summary>Host side: a blank placeholder sprite.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer { }

    public class LineRenderer : Renderer { }
}
