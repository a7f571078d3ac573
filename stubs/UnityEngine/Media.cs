// Stand-in for the Unity engine (UnityEngine): Animation, Animator, audio and particles. They hold their state and play
// over time; clips are blank placeholders of zero length, so a played clip ends at the next frame unless it loops.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	// Things that play over time, advanced once a frame by Physics.EngineStep while they play.
	internal interface IPlaying { bool Tick(float dt); }
	internal static class Media
	{
		static readonly List<IPlaying> playing = new List<IPlaying>();
		internal static void Add(IPlaying p) { if (!playing.Contains(p)) playing.Add(p); }
		internal static void Tick(float dt)
		{
			foreach (IPlaying p in playing.ToArray())
			{
				bool keep;
				try { keep = !(p is Object o) || Object.Alive(o) ? p.Tick(dt) : false; }
				catch (Exception e) { Debug.LogException(e); keep = false; }
				if (!keep) playing.Remove(p);
			}
		}
		internal static void ResetState() { playing.Clear(); AudioListener.volume = 1f; AudioListener.pause = false; }
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// Every clip reports a length of zero in this stub, unlike Unity, which gives the clip's
		/// real length, so a state that doesn't loop or clamp ends on its first tick.
		/// </summary>
		public float length => 0f;
		public float frameRate = 60f;
		public WrapMode wrapMode;
		public bool legacy = true;
		public bool empty => true;
		public AnimationClip() { }
		internal AnimationClip(string name) { this.name = name; }
	}

	public class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0 ? speed / length : speed; } set { speed = value * length; } }
		public void AddMixingTransform(Transform mix, bool recursive = true) { }
		public void RemoveMixingTransform(Transform mix) { }
	}

	// Legacy animation. A state asked for by a name no clip was added under gets a blank clip of that name.
	public class Animation : Behaviour, IEnumerable, IPlaying
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		List<AnimationState> states = new List<AnimationState>();
		List<KeyValuePair<AnimationState, PlayMode>> queued = new List<KeyValuePair<AnimationState, PlayMode>>();

		AnimationState Find(string name) { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		AnimationState State(string name)
		{
			if (name == null) return null;
			AnimationState s = Find(name);
			if (s == null) s = Add(clip != null && clip.name == name ? clip : new AnimationClip(name), name);
			return s;
		}
		AnimationState Add(AnimationClip c, string name)
		{
			var s = new AnimationState { owner = this, clip = c, name = name, wrapMode = c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			states.Add(s);
			return s;
		}
		/// <summary>
		/// A name with no state gets a new blank state here, unlike Unity, which returns null for
		/// it.
		/// </summary>
		public AnimationState this[string name] => State(name);
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
		public int GetClipCount() => states.Count;
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s?.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s != null) { s.clip = clip; return; }
			Add(clip, newName);
		}
		/// <summary>
		/// The frame range and addLoopFrame are ignored in this stub, which adds the whole clip,
		/// unlike Unity, which adds only the frames from firstFrame to lastFrame.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

		public bool Play() => clip != null && Play(clip.name, PlayMode.StopSameLayer);
		public bool Play(PlayMode mode) => clip != null && Play(clip.name, mode);
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		// Starts the state where its time stands (a state that finished or was stopped is back at 0).
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
			s.enabled = true; s.weight = 1f;
			Media.Add(this);
			return true;
		}
		public void CrossFade(string animation) => Play(animation);
		/// <summary>
		/// fadeLength is ignored here, so the switch happens at once, unlike Unity, which fades the
		/// weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
		/// <summary>
		/// The weight jumps straight to targetWeight in this stub, unlike Unity, which moves it
		/// there over fadeLength.
		/// </summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = State(animation);
			if (s == null) return;
			s.enabled = true; s.weight = targetWeight;
			Media.Add(this);
		}
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = State(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else { queued.Add(new KeyValuePair<AnimationState, PlayMode>(s, mode)); Media.Add(this); }
			return s;
		}
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => PlayQueued(animation, queue, mode);
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queued.Clear(); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0; }
		/// <summary>
		/// Sample does nothing in this stub, unlike Unity, which applies the current animation
		/// states to the object.
		/// </summary>
		public void Sample() { }
		public void SyncLayer(int layer) { }

		internal override void EngineAdded() { if (isPlaying) Media.Add(this); }
		bool IPlaying.Tick(float dt)
		{
			if (gameObject == null) return false;
			if (dt <= 0f || !enabledValue || !gameObject.activeInHierarchy) return isPlaying || queued.Count > 0; // scaled time: nothing moves while paused
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				float len = s.length;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong) { if (len > 0) s.time = Mathf.Repeat(s.time, len); else s.time = 0; }
				else if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, len);
				else if ((s.speed >= 0 && s.time >= len) || (s.speed < 0 && s.time <= 0)) { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queued.Count > 0) { var q = queued[0]; queued.RemoveAt(0); Play(q.Key.name, q.Value); }
			return isPlaying || queued.Count > 0;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	// Mecanim animator: keeps its parameters, speed, the state last asked for and the IK goals.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		public float playbackTime;
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<int, Vector3> ikPosition = new Dictionary<int, Vector3>();
		Dictionary<int, float> ikPositionWeight = new Dictionary<int, float>(), ikRotationWeight = new Dictionary<int, float>();
		Dictionary<int, Quaternion> ikRotation = new Dictionary<int, Quaternion>();
		string currentState;
		bool playback;

		public bool isInitialized => true;
		public bool hasRootMotion => false;
		public int layerCount => 1;
		public string currentStateName => currentState;
		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T t ? t : default(T); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) => Get<bool>(name);
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// The value is stored at once here and dampTime and deltaTime are ignored, unlike Unity,
		/// which moves the parameter toward the value over time.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
		public float GetFloat(string name) => Get<float>(name);
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) => Get<int>(name);
		// A trigger stays set until reset (no state machine consumes it here).
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
		public void StartPlayback() { playback = true; }
		public void StopPlayback() { playback = false; }
		public void StartRecording(int frameCount) { }
		public void StopRecording() { }
		public void Rebind() { parameters.Clear(); currentState = null; }
		/// <summary>
		/// Update does nothing in this stub, unlike Unity, which advances the animator by
		/// deltaTime.
		/// </summary>
		public void Update(float deltaTime) { }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPosition[(int)goal] = goalPosition; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 v; return ikPosition.TryGetValue((int)goal, out v) ? v : transform.position; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotation[(int)goal] = goalRotation; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { Quaternion q; return ikRotation.TryGetValue((int)goal, out q) ? q : transform.rotation; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeight[(int)goal] = Mathf.Clamp01(value); }
		public float GetIKPositionWeight(AvatarIKGoal goal) { float w; return ikPositionWeight.TryGetValue((int)goal, out w) ? w : 0f; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeight[(int)goal] = Mathf.Clamp01(value); }
		public float GetIKRotationWeight(AvatarIKGoal goal) { float w; return ikRotationWeight.TryGetValue((int)goal, out w) ? w : 0f; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Length and samples are fixed at zero in this stub, unlike Unity, which gives the clip's
		/// real length and sample count.
		/// </summary>
		public float length => 0f;
		public int samples => 0;
		public int channels = 1;
		public int frequency = 44100;
		public AudioClip() { }
		internal AudioClip(string name) { this.name = name; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// Plays its clip for the clip's length (zero for the blank clips), in unscaled time; loops keep playing until stopped.
	public class AudioSource : Behaviour, IPlaying
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume, ignoreListenerPause, bypassEffects;
		public int priority = 128;
		public float panStereo, spatialBlend, dopplerLevel = 1f, spread;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		float m_Time;
		bool m_Playing, m_Paused, m_OneShot;

		public float time { get { return m_Time; } set { m_Time = Math.Max(0f, value); } }
		public bool isPlaying => (m_Playing || m_OneShot) && !m_Paused;
		public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; m_Time = 0; Media.Add(this); }
		/// <summary>
		/// The delay is ignored in this stub and playback starts at once, unlike Unity, which waits
		/// before starting the source.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip == null) return; m_OneShot = true; Media.Add(this); }
		public void Stop() { m_Playing = m_OneShot = m_Paused = false; m_Time = 0; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void UnPause() { m_Paused = false; }
		/// <summary>
		/// This stub plays nothing, unlike Unity, which creates a temporary audio source at the
		/// position to play the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }

		internal override void EngineAdded() { if (m_Playing) Media.Add(this); }
		bool IPlaying.Tick(float dt)
		{
			if (m_Paused || (AudioListener.pause && !ignoreListenerPause)) return true;
			m_OneShot = false;
			if (!m_Playing) return false;
			m_Time += Engine.Step * Math.Abs(pitch);
			float len = clip != null ? clip.length : 0f;
			if (m_Time >= len)
			{
				if (loop) m_Time = len > 0 ? m_Time % len : 0f;
				else { m_Playing = false; m_Time = 0; return false; }
			}
			return true;
		}
	}

	// A particle system: plays for its duration (forever when it loops), emitting nothing visible.
	public class ParticleSystem : Component, IPlaying
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startDelay, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation, gravityModifier, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public int maxParticles = 1000;
		public uint randomSeed;
		float m_Time;
		bool m_Playing, m_Paused;

		public float time { get { return m_Time; } set { m_Time = value; } }
		public bool isPlaying => m_Playing && !m_Paused;
		public bool isPaused => m_Paused;
		public bool isStopped => !m_Playing;
		public bool isEmitting => isPlaying && enableEmission;
		/// <summary>
		/// The particle count is always zero in this stub and Emit adds no particles, unlike Unity,
		/// which emits and counts real particles.
		/// </summary>
		public int particleCount => 0;
		IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) { if (!p.m_Playing) p.m_Time = 0; p.m_Playing = true; p.m_Paused = false; Media.Add(p); } }
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause(bool withChildren = true) { foreach (var p in Systems(withChildren)) if (p.m_Playing) p.m_Paused = true; }
		public void Clear(bool withChildren = true) { }
		public void Emit(int count) { }
		public bool IsAlive(bool withChildren = true) { foreach (var p in Systems(withChildren)) if (p.m_Playing) return true; return false; }
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (var p in Systems(withChildren)) { if (restart) p.m_Time = 0; p.m_Time += t; p.m_Paused = true; p.m_Playing = true; }
		}

		internal override void EngineAdded() { if (m_Playing) Media.Add(this); }
		bool IPlaying.Tick(float dt)
		{
			if (!m_Playing) return false;
			if (m_Paused || dt <= 0f || gameObject == null || !gameObject.activeInHierarchy) return true;
			m_Time += dt * playbackSpeed;
			if (!loop && m_Time >= startDelay + duration + startLifetime) { m_Playing = false; return false; }
			if (loop && duration > 0) m_Time %= duration + startDelay;
			return true;
		}
	}

	// Legacy particle emitter.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
		public bool useWorldSpace = true;
		public int particleCount => 0;
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
		public void Simulate(float deltaTime) { }
	}
}
