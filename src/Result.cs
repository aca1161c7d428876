/// <summary>
/// One change to the ship's resources, given by an event, a battle or a dialogue line and applied
/// by GameManager.AddResult, which writes it as one line. A negative amount takes away.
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
		Hull
	}

	public ResultType type;
	public int amount;
}
