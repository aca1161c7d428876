/// <summary>
/// Values of ModData.PlayerClassData.resourceType, in the order of SteamWorkshopManager.resTypes.
/// </summary>
public static class CharacterResource {
	public static class Resource {
		public const int ENERGY = 0, FOCUS = 1, RAGE = 2;
	}
}
