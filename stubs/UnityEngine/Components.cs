// Stand-in for UnityEngine's renderers, particles, audio, colliders and plain assets: they keep their state and draw or sound nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; } // host-visible: the last clip PlayOneShot was given
        /// <summary>
        /// isPlaying stays true here until Stop, while in Unity it turns false once a non-looping
        /// clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
    }
}
