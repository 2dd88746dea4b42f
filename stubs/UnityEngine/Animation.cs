// Stand-in for the Unity engine's legacy Animation: named clips with lengths (a prefab view lists them
// as "name:seconds,name:seconds:Loop" in the clips field, with a wrap mode if not the default), played
// against game time. No bones move.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimationBlendMode
	{
		Blend
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length
		{
			get { return clip.length; }
		}

		/// <summary>
		/// The bones this state animates; none means all.
		/// </summary>
		public readonly List<Transform> mixingTransforms = new List<Transform>();

		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
			// The recursive argument is ignored in this stub, whereas in Unity true also adds
			// every child of mix.
			mixingTransforms.Add(mix);
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable, IFrameTick
	{
		[SerializeField]
		string clips = "";
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;
		public Bounds localBounds;
		List<AnimationState> m_States;

		List<AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new List<AnimationState>();
					foreach (string entry in clips.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
					{
						string[] parts = entry.Split(':');
						AddClip(new AnimationClip { name = parts[0].Trim(), length = float.Parse(parts[1], CultureInfo.InvariantCulture),
							wrapMode = parts.Length > 2 ? (WrapMode)System.Enum.Parse(typeof(WrapMode), parts[2]) : WrapMode.Default }, parts[0].Trim());
					}
				}
				return m_States;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.FirstOrDefault(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToArray().GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			States.RemoveAll(s => s.name == newName);
			States.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		public bool isPlaying
		{
			get { return States.Any(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState other in States)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
				{
					other.enabled = false;
					other.time = 0f;
				}
			}
			state.enabled = true;
			// This stub rewinds a state that is already playing, whereas Unity's Play leaves it
			// where it is.
			state.time = 0f;
			state.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			// fadeLength is ignored, so the clip starts at once at full weight, whereas Unity
			// fades it in over fadeLength.
			Play(animation, mode);
		}

		public void Stop()
		{
			foreach (AnimationState state in States)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		void IFrameTick.Tick(float deltaTime)
		{
			if (!enabled) return;
			foreach (AnimationState state in States.ToArray())
			{
				if (!state.enabled) continue;
				state.time += deltaTime * state.speed;
				WrapMode mode = state.wrapMode == WrapMode.Default ? wrapMode : state.wrapMode;
				if (state.length <= 0f || state.time < state.length) continue;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
				{
					// PingPong wraps back to the start here just like Loop, whereas Unity plays
					// every other pass backwards.
					state.time %= state.length;
				}
				else if (mode == WrapMode.ClampForever)
				{
					state.time = state.length;
				}
				else
				{
					state.enabled = false;
					state.time = 0f;
				}
			}
		}
	}
}
