using UnityEngine;

public class OnStartSendCollision : MonoBehaviour
{
	EffectSettings effectSettings;
	bool isInitialized;

	/// <summary>
	/// Climbs one parent at a time and searches each parent's children. Reaching the root unfound
	/// leaves effectSettings null.
	/// </summary>
	void GetEffectSettingsComponent(Transform tr)
	{
		Transform parentTransform = tr.parent; //get a parrent
		if (parentTransform!=null){   //if parrent is not null
			effectSettings = parentTransform.GetComponentInChildren<EffectSettings>(); // get the script with this type from a child / children
			if (effectSettings == null) { //if script has not found
				GetEffectSettingsComponent(parentTransform.transform);
			}
		}
	}

	void Start ()
	{
		GetEffectSettingsComponent(transform);
		effectSettings.OnCollisionHandler(new CollisionInfo());
		isInitialized = true;
	}

	/// <summary>
	/// OnEnable runs before Start on the first enable, so the flag keeps that start-up collision
	/// from being sent twice.
	/// </summary>
	void OnEnable()
	{
		if (isInitialized)
			effectSettings.OnCollisionHandler(new CollisionInfo());
	}
}
