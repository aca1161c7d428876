/// <summary>
/// One choice of an event. The texts are picked by the event's variation, the results are handed
/// to GameManager.AddResult, and the action indexes point into Events.secondaryActions. A battle
/// of 0 or more starts that battle with afterBattleResults kept for its end.
/// </summary>
[System.Serializable]
public class eventAction
{
	public string[] baseTexts;
	public GameManager.ShipSystemType requiredSystem;
	public float successChance;
	public string[] successTexts;
	public string[] failTexts;
	public Result[] successResults;
	public Result[] failResults;
	public int[] successActions;
	public int[] failActions;
	public bool returnAction;
	public int battle = -1;
	public EnemiesType[] possibleEnemies;
	public MissionType[] possibleMissions;
	public Result[] afterBattleResults;
}
