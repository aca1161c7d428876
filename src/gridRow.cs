/// <summary>
/// One row of a menu panel's buttons for gamepad navigation: MainMenuManager's gridY picks the
/// row, gridX the button in it.
/// </summary>
[System.Serializable]
public class gridRow
{
}
