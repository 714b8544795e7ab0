using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity's part around the frames: before each frame what the clips do to weapons and shots, the
/// physics messages (which colliders touch) and what the camera sees, after it the animation
/// events of the clips.
/// </summary>
public static class Play
{
	public const float Delta = 1f / 60f;

	/// <summary>
	/// An event stored in a clip, and where the clip was at the last frame (-1 when it did not
	/// play).
	/// </summary>
	class ClipEvent
	{
		public Animation animation;
		public string clip;
		public string method;
		public float time;
		public float last = -1f;
	}

	static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
	static readonly HashSet<Renderer> seen = new HashSet<Renderer>();
	static readonly List<ClipEvent> clipEvents = new List<ClipEvent>();
	static readonly string[] attacks = { "Attack01", "Attack02", "Attack03", "Attack04", "Attack 01", "Attack 02", "Attack 03", "ShortAttack" };

	// The camera whose view sends OnBecameVisible and OnBecameInvisible, and how far it sees
	// to either side and up or down; none in the battle.
	public static Transform viewer;
	public static float viewHalfWidth = 30f;
	public static float viewHalfHeight = 10f;

	public static void NewScene()
	{
		Host.NewScene();
		touching.Clear();
		seen.Clear();
		clipEvents.Clear();
		weapons.Clear();
		shots.Clear();
		landings.Clear();
		viewer = null;
	}

	/// <summary>
	/// An animation event stored in a clip at a time (its end where none is given): when the clip
	/// plays past it, the method is sent. A clip stopped before then sends nothing.
	/// </summary>
	public static void OnClip(Animation animation, string clip, string method, float time = float.MaxValue)
	{
		clipEvents.Add(new ClipEvent { animation = animation, clip = clip, method = method, time = time });
	}

	// What the attack clips do to a unit's weapon, by the weapon's name: from a quarter of an
	// attack clip of the unit on it is out at the first local position, otherwise back at the
	// second.
	public static readonly Dictionary<string, Vector3[]> weapons = new Dictionary<string, Vector3[]>();

	// What the launch clips do to a shot: where the shot rests, by its name, and where each
	// launch clip lands it, by the clip's name (both local). While its own animation plays a
	// launch clip, the shot flies there in an arc 3 high.
	public static readonly Dictionary<string, Vector3> shots = new Dictionary<string, Vector3>();
	public static readonly Dictionary<string, Vector3> landings = new Dictionary<string, Vector3>();

	public static void Frame(float deltaTime = Delta)
	{
		foreach (GameObject go in Host.SceneObjects())
		{
			if (weapons.TryGetValue(go.name, out Vector3[] poses))
			{
				Animation unit = go.transform.root.GetComponent<Animation>();
				bool striking = false;
				foreach (string clip in attacks)
					striking |= unit.IsPlaying(clip) && unit[clip].time >= unit[clip].length * 0.25f;
				go.transform.localPosition = striking ? poses[0] : poses[1];
			}
			if (shots.TryGetValue(go.name, out Vector3 rest))
			{
				Animation shot = go.GetComponent<Animation>();
				go.transform.localPosition = rest;
				foreach (KeyValuePair<string, Vector3> landing in landings)
				{
					if (!shot.IsPlaying(landing.Key))
						continue;
					float s = shot[landing.Key].time / shot[landing.Key].length;
					go.transform.localPosition = Vector3.Lerp(rest, landing.Value, s) + Vector3.up * 12f * s * (1f - s);
				}
			}
		}
		Touches();
		Host.Step(deltaTime);
		if (viewer)
			Sight();
		foreach (ClipEvent clipEvent in clipEvents.ToArray())
		{
			if (!clipEvent.animation)
				continue;
			AnimationState state = clipEvent.animation[clipEvent.clip];
			float at = Math.Min(clipEvent.time, state.length);
			bool playing = clipEvent.animation.IsPlaying(clipEvent.clip);
			float now = playing ? state.time : -1f;
			// A clip that stopped ran out if this frame's step would take it past its end.
			bool ranOut = !playing && clipEvent.last >= 0f && clipEvent.last + Time.deltaTime * state.speed >= state.length;
			float from = now >= clipEvent.last ? clipEvent.last : -1f;
			bool passed = playing ? from < at && at <= now : ranOut && clipEvent.last < at;
			clipEvent.last = now;
			if (passed)
				clipEvent.animation.gameObject.SendMessage(clipEvent.method);
		}
	}

	public static void Seconds(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Delta); i > 0; i--)
			Frame();
	}

	/// <summary>
	/// Frames until the condition holds, for at most the given seconds; says whether it held.
	/// </summary>
	public static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = (int)Math.Round(seconds / Delta); i > 0; i--)
		{
			if (condition())
				return true;
			Frame();
		}
		return condition();
	}

	static void Bounds(Collider collider, out Vector3 min, out Vector3 max)
	{
		if (collider is BoxCollider box)
		{
			box.WorldBounds(out min, out max);
			return;
		}
		Vector3 feet = collider.transform.position;
		min = feet + new Vector3(-0.5f, 0f, -0.5f);
		max = feet + new Vector3(0.5f, 2f, 0.5f);
	}

	/// <summary>
	/// Colliders whose boxes overlap touch; a character controller is a 1 x 2 x 1 box on its
	/// feet. A trigger on either side gives OnTriggerEnter, then OnTriggerStay each frame, then
	/// OnTriggerExit to both objects; a controller that moved last frame and touches a solid
	/// collider gets OnControllerColliderHit, as Move sends it. Colliders of one object tree never
	/// touch each other, and a collider switched off or removed leaves without OnTriggerExit, as
	/// in Unity.
	/// </summary>
	static void Touches()
	{
		List<Collider> colliders = new List<Collider>();
		List<Vector3> mins = new List<Vector3>();
		List<Vector3> maxs = new List<Vector3>();
		foreach (GameObject go in Host.SceneObjects())
		{
			foreach (Collider collider in go.GetComponents<Collider>())
			{
				if (!collider.enabled)
					continue;
				Bounds(collider, out Vector3 min, out Vector3 max);
				colliders.Add(collider);
				mins.Add(min);
				maxs.Add(max);
			}
		}
		HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
		for (int i = 0; i < colliders.Count; i++)
		{
			for (int j = i + 1; j < colliders.Count; j++)
			{
				Collider a = colliders[i];
				Collider b = colliders[j];
				if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y
					|| mins[i].z > maxs[j].z || mins[j].z > maxs[i].z || a.transform.root == b.transform.root)
					continue;
				if (a is CharacterController movedA && movedA.moved && !b.isTrigger)
					Host.Touch(a.gameObject, "OnControllerColliderHit", new ControllerColliderHit(b));
				if (b is CharacterController movedB && movedB.moved && !a.isTrigger)
					Host.Touch(b.gameObject, "OnControllerColliderHit", new ControllerColliderHit(a));
				if (a.isTrigger || b.isTrigger)
					now.Add(Tuple.Create(a, b));
			}
		}
		foreach (Collider collider in colliders)
		{
			if (collider is CharacterController controller)
				controller.moved = false;
		}
		foreach (Tuple<Collider, Collider> pair in now)
		{
			string message = touching.Remove(pair) ? "OnTriggerStay" : "OnTriggerEnter";
			Host.Touch(pair.Item1.gameObject, message, pair.Item2);
			Host.Touch(pair.Item2.gameObject, message, pair.Item1);
		}
		foreach (Tuple<Collider, Collider> pair in touching)
		{
			if (pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled
				&& pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
			{
				Host.Touch(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
				Host.Touch(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
			}
		}
		touching = now;
	}

	/// <summary>
	/// A renderer is seen while its object is within viewHalfWidth of the camera on x and
	/// viewHalfHeight on y; coming into view sends OnBecameVisible, leaving it OnBecameInvisible.
	/// </summary>
	static void Sight()
	{
		HashSet<Renderer> visible = new HashSet<Renderer>();
		foreach (GameObject go in Host.SceneObjects())
		{
			foreach (Renderer renderer in go.GetComponents<Renderer>())
			{
				if (renderer.enabled && Math.Abs(go.transform.position.x - viewer.position.x) <= viewHalfWidth
					&& Math.Abs(go.transform.position.y - viewer.position.y) <= viewHalfHeight)
					visible.Add(renderer);
			}
		}
		foreach (Renderer renderer in visible)
		{
			if (seen.Add(renderer))
				Host.Touch(renderer.gameObject, "OnBecameVisible", null);
		}
		foreach (Renderer renderer in new List<Renderer>(seen))
		{
			if (!visible.Contains(renderer))
			{
				seen.Remove(renderer);
				if (renderer)
					Host.Touch(renderer.gameObject, "OnBecameInvisible", null);
			}
		}
	}
}
