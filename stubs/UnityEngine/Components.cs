// Stand-in for the Unity engine (not Unity itself): sound, particles, lights, renderers, the
// camera and the asset types the scripts hold. Nothing is drawn or heard: each keeps the state it
// is told (playing, enabled, sizes, queues) so that a run can read it.
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public float volume = 1f;

		public bool isPlaying { get; private set; }
		// Host-only: how many times Play was called.
		public int timesPlayed { get; private set; }

		/// <summary>
		/// The placeholder clip plays until it is stopped.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			timesPlayed++;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class ParticleSystem : Component
	{
		bool playing;

		public float time { get; set; }
		public float startSize { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		// Host-only setter: how long one run of the system lasts.
		public float duration { get; set; } = 1f;

		public void Play()
		{
			playing = true;
		}

		/// <summary>
		/// Alive while this system, or one under it, is still running.
		/// </summary>
		public bool IsAlive()
		{
			if (playing)
				return true;
			for (int i = 0; i < transform.childCount; i++)
			{
				ParticleSystem child = transform.GetChild(i).GetComponent<ParticleSystem>();
				if (child != null && child.IsAlive())
					return true;
			}
			return false;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake)
				Play();
		}

		internal void Tick(float deltaTime)
		{
			if (!playing)
				return;
			time += deltaTime;
			if (!loop && time >= duration)
			{
				playing = false;
				time = 0f;
			}
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset;

		public Material() { }

		internal Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public sealed class Projector : Behaviour
	{
		public Material material = new Material();
	}

	public class Renderer : Component
	{
		[NonSerialized] Material instance;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; } = new Material();

		/// <summary>
		/// Reading it gives this renderer its own copy of the shared material.
		/// </summary>
		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = new Material(sharedMaterial);
					sharedMaterial = instance;
				}
				return instance;
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SkinnedMeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// The first enabled camera on an active object tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.SceneObjects())
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.CompareTag("MainCamera"))
						return camera;
				}
				return null;
			}
		}

		/// <summary>
		/// A perspective ray from the camera through a pixel; (0, 0) is the bottom left corner.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = Screen.width / (float)Screen.height;
			float x = (2f * position.x / Screen.width - 1f) * tan * aspect;
			float y = (2f * position.y / Screen.height - 1f) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public sealed class Sprite : Object
	{
		// Host-only: a blank placeholder sprite.
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public sealed class MovieTexture : Texture
	{
		public bool loop;

		public bool isPlaying { get; private set; }

		// Host-only: a blank placeholder video.
		public MovieTexture(string name)
		{
			this.name = name;
		}

		public void Play()
		{
			isPlaying = true;
		}
	}

	public sealed class Canvas : Behaviour { }
}
