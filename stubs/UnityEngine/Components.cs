// Stand-in for Unity's built-in components: Camera (orthographic, looking straight down), Collider (axis-aligned box),
// Collision, Rigidbody, Renderer, LineRenderer, Material, ParticleEmitter, ParticleAnimator, AudioSource, AudioClip,
// Light and TextMesh.
using System;

namespace UnityEngine
{
	public sealed class Camera : Component
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.Live())
					if (g.tag == "MainCamera" && g.camera != null) return g.camera;
				return null;
			}
		}
		public float orthographicSize { get; set; } = 5;
		public float nearClipPlane { get { return 0.3f; } }
		// pixels per world unit: orthographicSize is half the screen height
		float ppu { get { return Screen.height / (2 * orthographicSize); } }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			// Projects as if the camera were orthographic and looking straight down, ignoring its
			// rotation, unlike Unity, which projects through the camera's actual rotation and
			// projection.
			return new Vector3(Screen.width / 2f + (position.x - c.x) * ppu, Screen.height / 2f + (position.z - c.z) * ppu, c.y - position.y);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / ppu, c.y - position.z, c.z + (position.y - Screen.height / 2f) / ppu);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.down);
		}
	}

	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		internal Bounds box
		{
			get { return transform.WorldBox(size); }
		}
		internal Rigidbody body
		{
			get { for (Transform t = transform; t != null; t = t.parent) if (t.go.rigidbody != null) return t.go.rigidbody; return null; }
		}
	}

	public sealed class Collision
	{
		internal Collider other;
		internal Collision(Collider other) { this.other = other; }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Vector3 velocity { get; set; }
	}

	public class Renderer : Component
	{
		Material _material;
		Renderer owner; // the renderer whose own copy _material is (a clone starts sharing the original's)
		public bool enabled { get; set; } = true;
		public Material material
		{
			get { if (owner != this) { _material = new Material(_material); owner = this; } return _material; }
			set { _material = value; owner = this; }
		}
		public Bounds bounds
		{
			// Always a unit box around the transform, unlike Unity, where a renderer's bounds come
			// from what it renders.
			get { return transform.WorldBox(new Vector3(1, 1, 1)); }
		}
	}

	public sealed class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public sealed class Material : Object
	{
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			mainTextureScale = source.mainTextureScale;
		}
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		// particles fly along the object's forward axis this far and hit colliders on these layers
		public float reach = 5;
		public LayerMask layerMask = -1;
		/// <summary>
		/// At most 1 while emitting, unlike Unity, which gives the number of live particles.
		/// </summary>
		public int particleCount { get { return emit && go.activeInHierarchy ? 1 : 0; } }
	}

	public sealed class ParticleAnimator : Component { }

	public sealed class AudioSource : Component
	{
		bool playing;
		public AudioClip clip { get; set; }
		public AudioClip lastPlayed { get; private set; }
		public bool isPlaying { get { return playing; } }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		/// <summary>
		/// In this stub isPlaying stays true until Stop, even for a clip that does not loop, unlike
		/// Unity, where it turns false when such a clip ends.
		/// </summary>
		public void Play() { playing = clip != null; if (playing) lastPlayed = clip; }
		public void Stop() { playing = false; }
	}

	public sealed class AudioClip : Object { }

	public sealed class Light : Component
	{
		public float intensity { get; set; } = 1;
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
