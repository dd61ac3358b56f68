/// <summary>
/// Two card kinds, FREE and PAID, numbered zero and one by default.
/// </summary>
public enum CARD_TYPE { FREE, PAID }
