// Stand-in for the Unity engine (not Unity itself): legacy Animation and the Animator. Clips are
// blank placeholders: a clip asked for by name exists with the default length unless the host
// added it with another length. Time runs in the frame loop; events are the host's to deliver.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length { get; private set; }

		// Host-only: a blank clip of the given length.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public sealed class AnimationState
	{
		internal bool playing;

		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
	}

	public sealed class Animation : Behaviour
	{
		// Host-only: the length of a clip nobody set.
		public const float defaultLength = 1f;

		[System.NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[System.NonSerialized] List<string> queue = new List<string>();

		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState state))
				{
					state = new AnimationState { name = name, length = defaultLength };
					states[name] = state;
				}
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			this[newName].length = clip.length;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in states.Values)
				{
					if (state.playing)
						return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			return states.TryGetValue(name, out AnimationState state) && state.playing;
		}

		/// <summary>
		/// Stops the others and plays the clip from its current time; a clip already playing is
		/// not rewound.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState state in states.Values)
			{
				if (state != target)
					StopState(state);
			}
			queue.Clear();
			target.playing = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		/// <summary>
		/// Plays once everything playing now has finished, or at once when nothing plays.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying)
				Play(animation);
			else if (queue.Count == 0 || queue[queue.Count - 1] != animation)
				queue.Add(animation);
			return this[animation];
		}

		public void Stop()
		{
			foreach (AnimationState state in states.Values)
				StopState(state);
			queue.Clear();
		}

		static void StopState(AnimationState state)
		{
			state.playing = false;
			state.time = 0f;
		}

		internal void Tick(float deltaTime)
		{
			foreach (AnimationState state in states.Values)
			{
				if (!state.playing)
					continue;
				state.time += deltaTime * state.speed;
				if ((state.speed > 0f && state.time >= state.length) || (state.speed < 0f && state.time <= 0f))
					StopState(state);
			}
			if (!isPlaying && queue.Count > 0)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				this[next].playing = true;
			}
		}

		internal override void CloneFrom(Component original)
		{
			foreach (AnimationState state in ((Animation)original).states.Values)
				states[state.name] = new AnimationState { name = state.name, length = state.length, speed = state.speed };
		}
	}

	public sealed class Animator : Behaviour
	{
		// Host-only: the state last asked for and how often a state was played.
		public string stateName { get; private set; }
		public int timesPlayed { get; private set; }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			this.stateName = stateName;
			timesPlayed++;
		}
	}
}
