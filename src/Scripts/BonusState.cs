/// <summary>
/// Three bonus states in declaration order, numbered zero to two by default.
/// </summary>
public enum BonusState { NO_MELONS_YET, GET_MELONS, RESET }
