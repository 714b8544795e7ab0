using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene and prefab files hold, made in code: objects, children, colliders, UI
/// elements and sounds. Art (meshes, sounds, clips, sprites) is a blank placeholder.
/// </summary>
public static class Build
{
	/// <summary>
	/// A scene object, or a child of parent at its local origin.
	/// </summary>
	public static GameObject Object(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
		}
		return go;
	}

	public static GameObject At(this GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Tagged(this GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// A prefab asset: it and its children stay out of the scene until instantiated.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		return Host.Prefab(name);
	}

	/// <summary>
	/// An effect that removes itself, as the game's effect prefabs do.
	/// </summary>
	public static GameObject Effect(string name)
	{
		GameObject fx = Prefab(name);
		fx.AddComponent<DestroyGameObject2secs>();
		return fx;
	}

	public static BoxCollider Box(GameObject go, float sizeX, float sizeY, float sizeZ, float centerY = 0f, bool trigger = true)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(sizeX, sizeY, sizeZ);
		box.center = new Vector3(0f, centerY, 0f);
		box.isTrigger = trigger;
		return box;
	}

	public static Image Image(string name, Transform parent = null)
	{
		return Object(name, parent).AddComponent<Image>();
	}

	public static Text Text(string name, Transform parent = null)
	{
		return Object(name, parent).AddComponent<Text>();
	}

	public static Image Button(string name, Transform parent = null)
	{
		Image image = Image(name, parent);
		image.gameObject.AddComponent<Button>();
		return image;
	}

	public static AudioSource Sound(string name, Transform parent = null)
	{
		return Object(name, parent).AddComponent<AudioSource>();
	}

	public static ParticleSystem Particles(string name, Transform parent = null, bool playOnAwake = true)
	{
		ParticleSystem particles = Object(name, parent).AddComponent<ParticleSystem>();
		particles.playOnAwake = playOnAwake;
		return particles;
	}

	/// <summary>
	/// Numbered children up to, but not including, index last, for hierarchies read by index.
	/// </summary>
	public static void Parts(GameObject go, int last)
	{
		while (go.transform.childCount < last)
			Object("Part" + go.transform.childCount.ToString("00"), go.transform);
	}

	public static void Clip(Animation animation, string name, float length)
	{
		animation.AddClip(new AnimationClip(name, length), name);
	}

	/// <summary>
	/// Adds a script as Unity loads one from a scene: its fields are set before it wakes.
	/// </summary>
	public static T Script<T>(GameObject go, Action<T> wire = null) where T : MonoBehaviour
	{
		bool wasActive = go.activeSelf;
		go.SetActive(false);
		T script = go.AddComponent<T>();
		if (wire != null)
			wire(script);
		Fill(script);
		go.SetActive(wasActive);
		return script;
	}

	/// <summary>
	/// Gives every unset UI, sound, shadow, light and art field of a script a blank placeholder
	/// named after the field, under the script's object. UI placeholders start hidden, as the
	/// scene's overlays do until a script shows them.
	/// </summary>
	public static void Fill(MonoBehaviour script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.GetValue(script) is UnityEngine.Object current && current)
				continue;
			Type type = field.FieldType;
			object value = null;
			if (type == typeof(Image) || type == typeof(Text) || type == typeof(RawImage) || type == typeof(AudioSource) || type == typeof(Projector) || type == typeof(Light))
				value = Object(field.Name, script.transform).AddComponent(type);
			else if (type == typeof(Sprite))
				value = new Sprite(field.Name);
			else if (type == typeof(MovieTexture))
				value = new MovieTexture(field.Name);
			else if (type == typeof(Texture2D))
				value = new Texture2D(32, 32);
			if (value is Graphic graphic)
				graphic.enabled = false;
			if (value != null)
				field.SetValue(script, value);
		}
	}
}
