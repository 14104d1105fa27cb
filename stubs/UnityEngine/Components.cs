// Stand-in for UnityEngine (Unity engine API): Camera, Renderer, Material, Shader, textures, Sprite, TextAsset,
// Animation, AudioSource, ParticleSystem and their clips. Nothing is drawn or heard; state and time are kept. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic: the view spans 2 * orthographicSize world units over Screen.height pixels, centred on the
	// camera's x, y; a screen ray starts at the camera's z and runs along +z.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		// The first enabled camera on an active scene object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.scene)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			float u = UnitsPerPixel;
			return new Vector3((w.x - c.x) / u + Screen.width / 2f, (w.y - c.y) / u + Screen.height / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(w, Vector3.forward);
		}
	}

	public class Renderer : Component
	{
		bool enabledValue = true;
		Material shared;
		[NonSerialized] bool ownMaterial;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }

		// The first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					shared = shared != null ? new Material(shared) : new Material(Shader.Find("Diffuse"));
					shared.name = (shared.name == "" ? "Default-Diffuse" : shared.name) + " (Instance)";
					ownMaterial = true;
				}
				return shared;
			}
			set { shared = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			shader = source.shader;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		// The same Shader object for the same name.
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader(name);
			return s;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public Sprite(string name, Texture2D texture = null)
		{
			this.name = name;
			this.texture = texture;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text ?? ""; }
		public string text { get { return content; } }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public AnimationClip() { }
		public AnimationClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	// Plays one clip at a time; isPlaying stays true until the clip's length has passed in scaled time.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<string> names = new List<string>();
		List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] AnimationClip playing;
		[NonSerialized] float played;

		public bool isPlaying { get { return playing != null; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = names.IndexOf(newName);
			if (i >= 0) clips[i] = clip;
			else
			{
				names.Add(newName);
				clips.Add(clip);
			}
		}

		public AnimationClip GetClip(string name)
		{
			int i = names.IndexOf(name);
			return i >= 0 ? clips[i] : null;
		}

		public bool Play() { return Start(clip, clip == null ? "(default)" : clip.name); }
		public bool Play(string animation) { return Start(GetClip(animation), animation); }

		bool Start(AnimationClip c, string what)
		{
			if (c == null)
			{
				Debug.LogWarning("The animation state " + what + " could not be played because it couldn't be found!");
				return false;
			}
			playing = c;
			played = 0;
			return true;
		}

		public void Stop() { playing = null; }

		internal override void Tick(float scaledDt, float unscaledDt)
		{
			if (playing == null || !enabled) return;
			played += scaledDt;
			if (played >= playing.length) playing = null;
		}
	}

	// Counts play time in real (unscaled) time; a clip that does not loop stops after its length.
	// Play() after Pause() resumes.
	public class AudioSource : Behaviour
	{
		AudioClip clipValue;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float position;

		public AudioClip clip
		{
			get { return clipValue; }
			set
			{
				if (clipValue == value) return;
				clipValue = value;
				playing = paused = false;
				position = 0;
			}
		}
		public bool isPlaying { get { return playing; } }
		public float time { get { return position; } set { position = value; } }

		public void Play()
		{
			if (!paused) position = 0;
			paused = false;
			playing = clipValue != null;
		}

		public void Stop()
		{
			playing = paused = false;
			position = 0;
		}

		public void Pause()
		{
			if (!playing) return;
			playing = false;
			paused = true;
		}

		internal override void Tick(float scaledDt, float unscaledDt)
		{
			if (!playing || !enabled) return;
			if (clipValue == null) { playing = false; return; }
			position += unscaledDt;
			if (position < clipValue.length) return;
			if (loop && clipValue.length > 0) position %= clipValue.length;
			else
			{
				playing = false;
				position = 0;
			}
		}
	}

	// Plays for `duration` seconds of scaled time unless it loops.
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float played;

		public bool isPlaying { get { return playing; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
			{
				p.playing = true;
				p.played = 0;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false;
		}

		internal override void Tick(float scaledDt, float unscaledDt)
		{
			if (!playing || loop) return;
			played += scaledDt;
			if (played >= duration) playing = false;
		}
	}
}
