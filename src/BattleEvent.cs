/// <summary>
/// Indexes battleEventsNames and the event description and preview arrays; None is index 0.
/// </summary>
public enum BattleEvent {None, ShipDefenseSystems, SolarFlare, SeismicActivity, WildFauna, TerroristAttack, Militia, SpaceAnomaly,
	AncientArtifact, PoisonousCloud}
