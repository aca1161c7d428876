/// <summary>
/// Indexes BattleManager.missionTypes and its other language and objective arrays.
/// </summary>
public enum MissionType {KillEveryone, Defense, SavePeople, InteractWithCrates, KillBoss, DestroyObject, Survival}
