// Stand-in for Unity's state-only parts: renderers, sprites, particles and animation remember what they are told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        /// The stand-in's way to make a blank sprite with a name.
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// The triggers set so far, in order.
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// The clip played last.
        public string playing;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool Play(string name) { playing = name; return true; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// Placeholder so that the scripts' using line resolves.
    public interface ILocalUser { }
}
