/*
 * On start, sets the loading label's font, its shadow and black-outline materials, and its
 * localized "loading" text.
 */
using UnityEngine;

public class MiniLoading : MonoBehaviour
{
	public CCText loadingText;

	void Start ()
	{
		loadingText.Font = FontLocalizer.getFont();
		loadingText.renderer.materials = new Material[]{FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		loadingText.Text = Localizer.getString ("loading");
	}
}
