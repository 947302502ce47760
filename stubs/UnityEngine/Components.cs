// Stand-in for the Unity engine (see README): cameras, 2D bodies, lines, sprites, animation and sound.
// What draws or sounds keeps the state set on it so that it can be read back; nothing is drawn, simulated or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }

        /// <summary>A plain mapping: 100 screen pixels a world unit, the screen's origin at the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var origin = transform.position;
            return new Vector3(origin.x + position.x / 100, origin.y + position.y / 100, position.z);
        }
    }

    public enum ForceMode2D { Impulse }

    /// <summary>No solver: a body goes where it is moved; forces change its velocity.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool simulated = true;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position) { this.position = position; }
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }
    }

    public sealed class PointEffector2D : Behaviour { }
    public class Collider2D : Behaviour { }

    /// <summary>The host fills it, as the physics engine would.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Texture texture;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public sealed class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public Material material = new Material();

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] points)
        {
            System.Array.Copy(points, positions, System.Math.Min(points.Length, positions.Length));
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(string animation) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Triggers are bool parameters, as in Unity.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v; }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }
}
