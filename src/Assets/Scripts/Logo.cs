/*
 * Outside the editor, switches this object's material to ruMaterial when the system language is
 * Russian; otherwise the assigned material stays.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
	public Material		ruMaterial;

	// Use this for initialization
	void Start()
	{
		if (!Application.isEditor)
		{
			if (Localizer.GetApplicationSystemLanguage() == SystemLanguage.English)
			{

			}
			else if (Localizer.GetApplicationSystemLanguage() == SystemLanguage.Russian)
			{
				renderer.material = ruMaterial;
			}
		}
	}
}
