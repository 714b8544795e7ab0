/*
 * Tints this object's Text on pointer over and pointer exit, and each pointer-down handler opens a
 * fixed external page; the tint handlers use the Text fetched in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThankYouScript : MonoBehaviour {

	Text link;
	public Color pointerOverColor;
	public Color pointerExitColor;

	// Use this for initialization
	void Start () 
	{
		link = GetComponent<Text>();
	}

	public void PointerOver()
	{
		link.color = pointerOverColor;
	}

	public void PointerExit()
	{
		link.color = pointerExitColor;
	}

	public void PointerDownBlogLink()
	{
		//OPEN LINK
		Application.OpenURL("http://blog.example/");
	}

	public void PointerDownTwitterLink()
	{
		//OPEN LINK
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}
}
