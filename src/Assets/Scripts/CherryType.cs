/// <summary>
/// Cherry colours as three values, ordered red, yellow, then green.
/// </summary>
public enum CherryType { RED, YELLOW, GREEN }
