/// <summary>
/// What stands on a Cell. Walkable is the default of a new cell.
/// </summary>
public enum CellContent {Walkable, Unwalkable, Character, Enemy}
