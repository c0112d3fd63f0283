// Stand-in for the Unity engine: animators, sound, renderers and UI, which hold values and keep a
// record for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps what the scripts set: the triggers in order, and the last bool and float values.
    /// </summary>
    public class Animator : Component
    {
        public float speed = 1;
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// The sound device: every clip that starts is added to played, by name.
    /// </summary>
    public class AudioSource : Component
    {
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) played.Add(clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, transform.position);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null) played.Add(clip.name);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Reading material gives this renderer its own copy of sharedMaterial, as the engine does.
    /// </summary>
    public class Renderer : Component
    {
        public Material sharedMaterial = new Material("Sprites-Default");
        Material own;

        public Material material
        {
            get
            {
                if (own != sharedMaterial)
                {
                    own = new Material(sharedMaterial.name) { color = sharedMaterial.color };
                    sharedMaterial = own;
                }
                return own;
            }
            set => sharedMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    // A component of its own here, beside the object's Transform.
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer
    {
    }
}
