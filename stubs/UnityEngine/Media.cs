// Stand-in for Unity's engine (UnityEngine): audio, animation, particles and rendering placeholders that keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length => 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => isPlaying = true;
		public void PlayOneShot(AudioClip clip, float volumeScale) => isPlaying = true;
	}

	public class Animation : Behaviour
	{
		string current;
		public string clipName { get; set; } = "";
		public bool isPlaying => current != null;
		public bool Play() { current = clipName; return true; }
		public bool Play(string animation) { current = animation; return true; }
		public void Stop() => current = null;
		public void Stop(string animation) { if (current == animation) current = null; }
		public bool IsPlaying(string animation) => current == animation;
	}

	public class Animator : Behaviour
	{
		// Name of the state last played (not Unity API: lets the start program and tests see it).
		public string currentState { get; private set; }
		public float speed { get; set; } = 1f;
		public void Play(string stateName) => currentState = stateName;
		public void Play(string stateName, int layer) => currentState = stateName;
		public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
	}

	// Particles live `lifetime` seconds: the count drops to 0 that long after emission stops.
	public class ParticleEmitter : Component
	{
		bool _emit = true;
		double aliveUntil;
		public float minEnergy = 1f, maxEnergy = 1f, maxEmission = 10f;
		public bool enabled { get; set; } = true;
		public bool emit
		{
			get => _emit;
			set { if (_emit && !value) aliveUntil = Time.timeD + maxEnergy; _emit = value; }
		}
		public int particleCount => _emit || Time.timeD < aliveUntil ? Mathf.Max(1, (int)(maxEmission * maxEnergy)) : 0;
		public void Emit() => aliveUntil = Time.timeD + maxEnergy;
		public void Emit(int count) => aliveUntil = Time.timeD + maxEnergy;
	}

	public class ParticleSystem : Component
	{
		bool playing = true;
		double aliveUntil;
		public float startLifetime = 1f, emissionRate = 10f;
		public bool enableEmission { get; set; } = true;
		public bool loop = true;
		public bool isPlaying => playing;
		public int particleCount => (playing && enableEmission) || Time.timeD < aliveUntil ? Mathf.Max(1, (int)(emissionRate * startLifetime)) : 0;
		public void Play() => playing = true;
		public void Stop() { if (playing) aliveUntil = Time.timeD + startLifetime; playing = false; }
		public void Clear() => aliveUntil = 0;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var v) ? v : 0f;
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled { get; set; } = true;
		public Material material { get => _material ??= new Material { name = name }; set => _material = value; }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;
		public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
}
