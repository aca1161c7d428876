/// <summary>
/// Cover of a cell. None must stay 0: it is the default and is tested as cover != 0.
/// </summary>
public enum Cover {None, Small, Big}
