/// <summary>
/// Three zone kinds; NONE is declared last and so is numbered two.
/// </summary>
public enum ZONE_TYPE { GRASS, CAVE, NONE }
