/// <summary>
/// Three scene entries: THE_FIRST is numbered zero, then GAME and CHOOSE_HERO.
/// </summary>
public enum ScenesList { THE_FIRST, GAME, CHOOSE_HERO }
