/// <summary>
/// Six tutorial parts, declared from WELCOME through ENDING and numbered zero to five.
/// </summary>
public enum TutorialParts { WELCOME, GO_LEFT, GO_RIGHT, JUMP, MELON, ENDING }
