/// <summary>
/// How a run ended; CollisionObject.hit passes Collide to LevelController.die.
/// </summary>
public enum DeathType { Collide, FallForward, FallLeft, FallRight }
