// Stand-in for Unity's API (Animator, Animation, clips, curves, gradients), used only so the game's code runs
// outside the engine. Nothing is moved: the legacy Animation's enabled states advance their time each frame and fire
// their clips' events, curves and gradients are evaluated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class Motion : Object { }

	/// <summary>Keeps its curves; its length is the time of their last key (a clip asset with no curves: the length it was
	/// read with).</summary>
	public class AnimationClip : Motion
	{
		readonly List<AnimationCurve> curves = new List<AnimationCurve>();
		internal float assetLength;

		public float frameRate { get; set; } = 60f;
		public bool legacy { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

		public float length
		{
			get
			{
				float end = curves.Count == 0 ? assetLength : 0f;
				foreach (AnimationCurve curve in curves)
					foreach (Keyframe key in curve.keys) end = Math.Max(end, key.time);
				return end;
			}
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves.Add(curve);
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips => new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public float normalizedTime => 1f;

		public bool IsName(string name) => state == name;
	}

	/// <summary>Keeps the state last played and the parameters; the default state is "Idle State" until one is played.</summary>
	public class Animator : Behaviour
	{
		string state;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;
		public bool keepAnimatorControllerStateOnDisable { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();

		public void Play(string stateName) => state = stateName;
		public void Play(int stateNameHash, int layer, float normalizedTime) { }
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void Rebind() => state = null;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state ?? "Idle State" };
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float length => clip == null ? 0f : clip.length;
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
	}

	/// <summary>Legacy animation: each frame (after Update, before LateUpdate) the time of each enabled state of an active
	/// Animation advances by the frame's time and speed, and the events of its clip that it passes are called on the
	/// object's scripts (with the event where the method takes one), as Unity does. Nothing is moved.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> playing = new List<Animation>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
			if (!playing.Contains(this)) playing.Add(this);
		}

		internal static void Advance(float deltaTime)
		{
			playing.RemoveAll(a => a.destroyed || a.gameObject == null);
			foreach (Animation a in playing.ToArray())
				if (a.isActiveAndEnabled)
					foreach (AnimationState state in new List<AnimationState>(a.states.Values))
						if (state.enabled)
						{
							float from = state.time;
							state.time += deltaTime * state.speed;
							foreach (AnimationEvent e in state.clip?.events ?? new AnimationEvent[0])
								if (from < e.time && e.time <= state.time && !a.destroyed) a.Fire(e);
						}
		}

		void Fire(AnimationEvent e)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = c.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { e } : null);
			}
		}

		public void RemoveClip(AnimationClip clip)
		{
			foreach (var pair in new List<KeyValuePair<string, AnimationState>>(states))
				if (pair.Value.clip == clip) states.Remove(pair.Key);
		}

		public void Sample() { }

		/// <summary>The states of the clips, a copy, so removing clips while walking them is safe.</summary>
		public IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	/// <summary>A Hermite curve through its keys (tangents as given), clamped outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] keyframes;

		internal AnimationCurve() : this(new Keyframe[0]) { }

		public AnimationCurve(params Keyframe[] keys)
		{
			keyframes = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
			Array.Sort(keyframes, (a, b) => a.time.CompareTo(b.time));
		}

		public Keyframe[] keys => (Keyframe[])keyframes.Clone();

		public float Evaluate(float time)
		{
			if (keyframes.Length == 0) return 0f;
			if (time <= keyframes[0].time) return keyframes[0].value;
			Keyframe last = keyframes[keyframes.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keyframes[i].time < time) i++;
			Keyframe k0 = keyframes[i - 1], k1 = keyframes[i];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
				+ (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
		}

		/// <summary>Sets the key's tangents to the slope between its neighbours (weight 0).</summary>
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= keyframes.Length) return;
			Keyframe prev = keyframes[Math.Max(0, index - 1)], next = keyframes[Math.Min(keyframes.Length - 1, index + 1)];
			float slope = next.time == prev.time ? 0f : (next.value - prev.value) / (next.time - prev.time);
			keyframes[index].inTangent = slope;
			keyframes[index].outTangent = slope;
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
	}

	[Serializable]
	public class Gradient
	{
		GradientColorKey[] colorKeys = { new GradientColorKey { color = Color.white, time = 0f }, new GradientColorKey { color = Color.white, time = 1f } };
		GradientAlphaKey[] alphaKeys = { new GradientAlphaKey { alpha = 1f, time = 0f }, new GradientAlphaKey { alpha = 1f, time = 1f } };

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = (GradientColorKey[])colorKeys.Clone();
			this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
			Array.Sort(this.colorKeys, (a, b) => a.time.CompareTo(b.time));
			Array.Sort(this.alphaKeys, (a, b) => a.time.CompareTo(b.time));
		}

		/// <summary>Blends linearly between the keys around the time.</summary>
		public Color Evaluate(float time)
		{
			Color c = Blend(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time);
			float a = Blend(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(alphaKeys[i].alpha, 0f, 0f, 0f), time).r;
			return new Color(c.r, c.g, c.b, a);
		}

		static Color Blend(int n, Func<int, float> at, Func<int, Color> value, float t)
		{
			if (n == 0) return Color.white;
			if (t <= at(0)) return value(0);
			for (int i = 1; i < n; i++)
				if (t <= at(i))
				{
					float span = at(i) - at(i - 1);
					return Color.Lerp(value(i - 1), value(i), span <= 0f ? 1f : (t - at(i - 1)) / span);
				}
			return value(n - 1);
		}
	}
}
