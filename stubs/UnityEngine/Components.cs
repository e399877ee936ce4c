// Stand-in for the Unity engine, which is not rebuilt: what a player would see and hear is
// printed, not drawn; colliders, cameras and effects do their part plainly.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color blue => new Color(0, 0, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color black => new Color(0, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        // A screen point is the world point x, y on the camera's plane; the ray runs along +z.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray
        {
            origin = new Vector3(pos.x, pos.y, transform.position.z),
            direction = new Vector3(0, 0, 1),
        };
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 p) => Math.Abs(p.x - transform.position.x) <= size.x / 2
            && Math.Abs(p.y - transform.position.y) <= size.y / 2;

        internal bool Overlaps(BoxCollider2D o) =>
            Math.Abs(o.transform.position.x - transform.position.x) < (size.x + o.size.x) / 2
            && Math.Abs(o.transform.position.y - transform.position.y) < (size.y + o.size.y) / 2;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;

        public override string ToString() => state;
    }

    // A state lasts its clip's length (1 s), then the animator goes back to its entry state.
    public class Animator : Behaviour
    {
        [NonSerialized] string state = "";
        [NonSerialized] float left;

        public void Play(string stateName)
        {
            state = stateName;
            left = 1;
            Console.WriteLine(name + " animates " + stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };

        void Update()
        {
            if (state != "" && (left -= Time.deltaTime) <= 0.001f) state = "";
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] float end;

        public bool isPlaying => clip != null && Time.time < end;

        public void Play()
        {
            if (clip == null) return;
            end = Time.time + clip.length;
            Console.WriteLine(name + " sounds " + clip.name);
        }

        public void Stop() => end = 0;
    }

    // Plays from when its object is shown, for its duration of 1 s.
    public class ParticleSystem : Behaviour
    {
        [NonSerialized] float shown;

        void OnEnable() => shown = Time.time;

        public bool IsAlive() => Time.time - shown < 1;
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum TextAnchor { MiddleCenter = 4 }

    public class TextMesh : Component
    {
        public string text;
        public int fontSize;
        public TextAnchor anchor;
        public Font font;
    }
}
