/// <summary>
/// Horizontal and vertical alignment choices, each with Center as its third value.
/// </summary>
public enum HAlign { Left, Right, Center }
public enum VAlign { Top, Bottom, Center }
