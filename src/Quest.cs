/// <summary>
/// A quest from GameManager.questsDatabase. A taken quest is a copy in currentQuests that also
/// holds its target node; its stationType is the hand-in station type plus one.
/// </summary>
[System.Serializable]
public struct Quest
{
	public int id;
	public string name;
	public string nameRus;
	public string nameChinese;
	public string nameFr;
	public string nameGer;
	public string nameSp;
	public string description;
	public string descriptionRus;
	public NPC npc;
	public int lockedDialogue;
	public int unlockedDialogue;
	public int nodNumber;
	public int stationType;
	public int moneyRewards;
	public bool haveBonusRewards;
	public bool isFinished;
}
