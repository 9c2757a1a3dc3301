// Stand-in for Unity's built-in components and assets that the game sets and reads: renderers,
// sprites and textures, audio, particles, 2D physics bodies and colliders, Camera and Canvas. Nothing
// is drawn, heard or simulated; AudioSource logs what a player would hear.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public enum SpriteDrawMode
    {
        Simple,
        Tiled
    }

    public enum SpriteTileMode
    {
        Continuous
    }

    /// <summary>
    /// Its sprite is one world unit square, so the bounds follow position and scale.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteDrawMode drawMode;
        public SpriteTileMode tileMode;
        public Vector2 size;

        public override Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the size from a JPEG's frame header; the pixels are not decoded.
        /// </summary>
        internal Texture2D(byte[] jpeg)
        {
            for (var i = 2; i + 8 < jpeg.Length && jpeg[i] == 0xFF; i += 2 + (jpeg[i + 2] << 8 | jpeg[i + 3]))
            {
                if (jpeg[i + 1] != 0xC0 && jpeg[i + 1] != 0xC2) continue;
                height = jpeg[i + 5] << 8 | jpeg[i + 6];
                width = jpeg[i + 7] << 8 | jpeg[i + 8];
                break;
            }
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, name = texture.name };
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> _positions = new List<Vector3>();

        public int positionCount
        {
            get => _positions.Count;
            set
            {
                while (_positions.Count < value) _positions.Add(Vector3.zero);
                _positions.RemoveRange(value, _positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop, mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(mute ? $"(muted: {clip?.name})" : $"Sound: {clip?.name}");
        }
    }

    public class ParticleSystem : Component
    {
        private Gradient _colorOverLifetime;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ColorOverLifetimeModule(ParticleSystem system) => _system = system;

            public Gradient color { get => _system._colorOverLifetime; set => _system._colorOverLifetime = value; }
        }
    }

    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        private float _mass = 1;
        public bool useAutoMass;
        public RigidbodyConstraints2D constraints;

        /// <summary>
        /// With auto mass it follows the area, scale x times y.
        /// </summary>
        public float mass
        {
            get => useAutoMass ? transform.localScale.x * transform.localScale.y : _mass;
            set => _mass = value;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = Array.Empty<Vector2>();
    }

    /// <summary>
    /// Made by the host for the collisions that the physics would report.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject gameObject, Vector2 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Vector2 relativeVelocity { get; }
    }

    /// <summary>
    /// Orthographic; the first active one is the main camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectOfType<Camera>();
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 point) =>
            transform.position + new Vector3((point.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                (point.y / Screen.height - 0.5f) * 2 * orthographicSize, point.z);
    }

    public class Canvas : Behaviour
    {
    }
}
