/// <summary>
/// Kind of a map node, saved as an int in "Nods". New nodes are Normal.
/// </summary>
public enum NodType {Normal, Exit, TradePost, Campaign, BlackHole}
