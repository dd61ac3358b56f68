/// <summary>
/// Outline colour for FontLocalizer.getOutline; the popups shown here always use Black.
/// </summary>
public enum FontOutlineColor { Black, White }
