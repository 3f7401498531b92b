// Stand-in for Unity's engine (UnityEngine): audio, animation, particles and rendering placeholders that keep their state;
// animation clips given to an Animation or Animator run their length and send their events.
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

	// How a clip ends: one that loops starts over, the others stop.
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> events = new List<AnimationEvent>();
		// Settable here: the stand-in's clips have no curves to give it.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent evt) => events.Add(evt);
		internal bool Run(GameObject go, ref float time, float dt) =>
			Engine.RunClip(go, ref time, dt, length, wrapMode == WrapMode.Loop, events.ConvertAll(e => (e.time, e.functionName)));
	}

	// A name without a clip plays on until stopped.
	public class Animation : Behaviour, Engine.IAnimated
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string current;
		float time;
		public string clipName { get; set; } = "";
		public bool isPlaying => current != null;
		public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
		public bool Play() { current = clipName; return true; }
		// The clip already playing goes on from where it is.
		public bool Play(string animation) { if (current != animation) time = 0; current = animation; return true; }
		public void Stop() => current = null;
		public void Stop(string animation) { if (current == animation) current = null; }
		public bool IsPlaying(string animation) => current == animation;
		void Engine.IAnimated.Animate(float dt)
		{
			if (current != null && clips.TryGetValue(current, out AnimationClip clip) && !clip.Run(go, ref time, dt)) current = null;
		}
	}

	// The states an Animator plays: here one per clip, of its name; there are no transitions.
	public class RuntimeAnimatorController : Object
	{
		// Settable here: the scene makes the controller.
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	// With a controller it starts in the state of the first clip; a state whose clip has ended stays, stopped.
	public class Animator : Behaviour, Engine.IAnimated
	{
		bool running;
		float time;
		string currentState;
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
		public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
		// A state still running goes on, unless a time to start at is given.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (stateName == currentState && running && float.IsNegativeInfinity(normalizedTime)) return;
			currentState = stateName;
			running = true;
			time = 0;
		}
		void Engine.IAnimated.Animate(float dt)
		{
			AnimationClip[] clips = runtimeAnimatorController?.animationClips;
			if (clips == null || clips.Length == 0) return;
			if (currentState == null) Play(clips[0].name);
			AnimationClip clip = System.Array.Find(clips, c => c.name == currentState);
			if (running && clip != null && !clip.Run(go, ref time, dt * speed)) running = false;
		}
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
		public float emissionRate = 10f;
		public bool enableEmission { get; set; } = true;
		public bool loop = true;
		public bool isPlaying => playing;
		public int particleCount => (playing && enableEmission) || Time.timeD < aliveUntil ? Mathf.Max(1, (int)emissionRate) : 0;
		public void Play() => playing = true;
		public void Stop() { if (playing) aliveUntil = Time.timeD + 1; playing = false; }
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
