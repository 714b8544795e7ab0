// Stand-in for Unity's UI package (not Unity itself): the graphics and buttons the scripts set.
// Nothing is drawn; each keeps what it is told. Button handlers are called by the host.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public sealed class Image : Graphic
	{
		float fill = 1f;

		public Sprite sprite;

		/// <summary>
		/// Kept between 0 and 1, as Unity's Image does.
		/// </summary>
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public sealed class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public sealed class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		public bool interactable = true;
		public Transition transition = Transition.ColorTint;
	}

	public sealed class Button : Selectable { }
}
