/// <summary>
/// One change to the ship's resources, or a quest done, given by an event, a battle or a dialogue
/// line and applied by GameManager.AddResult, which writes it as one line. A negative amount takes
/// away; a quest's amount is its index in GameManager.questsDatabase.
/// </summary>
[System.Serializable]
public class Result
{
	/// <summary>
	/// AddResult's word tables follow this order.
	/// </summary>
	public enum ResultType
	{
		Credits,
		Fuel,
		Energy,
		Hull,
		Quest
	}

	public ResultType type;
	public int amount;
}
