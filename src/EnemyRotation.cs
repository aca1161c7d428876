/// <summary>
/// Facing of an enemy in 45 degree steps of yaw: value = angle / 45.
/// </summary>
public enum EnemyRotation {UpLeft, Up, UpRight, Right, DownRight, Down, DownLeft, Left}
