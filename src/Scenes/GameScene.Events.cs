// Scene 1, event content: the Events holders GameManager draws from, one per pool. The texts are
// English only, so every language's field points to the same holders. Event names are unique:
// a save stores a node's event by name.
using System.Collections.Generic;
using UnityEngine;
using T = Result.ResultType;
using P = BaseEvent.PreviewType;

public static partial class GameScene
{
	static void EventPools()
	{
		Transform root = SceneKit.Make("Events", null).transform;
		Events main = Holder(root, "MainEvents", BasePool());
		// Follow-up choices: 0 closes the event, 1 fights the derelict's drones.
		main.secondaryActions = new List<eventAction> { Choice("Continue", true), Fight("Fight the drones", EnemiesType.Robots) };
		gm.engEvents = gm.rusEvents = gm.cnEvents = gm.frEvents = gm.geEvents = gm.spEvents = main;
		// A free run's exit: breaking through starts the last battle (type 11, against the
		// federation), whose victory ends the run (BattleManager.Victory -> GameVictory).
		eventAction breakThrough = Fight("Break through the blockade", EnemiesType.Police);
		breakThrough.battle = 11;
		breakThrough.afterBattleResults = new Result[0];
		gm.engEndingEvent = gm.rusEndingEvent = gm.cnEndingEvent = gm.frEndingEvent = gm.geEndingEvent = gm.spEndingEvent =
			Holder(root, "EndingEvents", Ev("Galaxy exit", 0, P.Enemies, "A federation blockade guards the jump point out of the sector.", breakThrough, Choice("Not yet", true)));
		gm.questEvents = gm.questEventsRus = gm.cnQuestEvents = gm.frQuestEvents = gm.geQuestEvents = gm.spQuestEvents =
			Holder(root, "QuestEvents", Ev("Quest target", 0, P.Ship, "You found the place the contract named.", Act("Search it", "You take what you came for.", T.Credits, 60), Choice("Leave", true)));
		gm.followerEvents = gm.followerEventsRus = gm.cnFollowerEvents = gm.frFollowerEvents = gm.geFollowerEvents = gm.spFollowerEvents =
			Holder(root, "FollowerEvents", Ev("Pursuers", 0, P.Enemies, "The federation fleet has caught up with you.", Fight("Fight", EnemiesType.Police)));
		gm.waitDistressEvents = gm.waitDistressEventsRus = gm.cnDistressEvents = gm.frDistressEvents = gm.geDistressEvents = gm.spDistressEvents =
			Holder(root, "DistressEvents", Ev("Beacon answered", 0, P.Ship, "A trader answers your distress beacon.", Act("Ask for fuel", "The trader shares some fuel.", T.Fuel, 3)));
		gm.blackHoleEvents = gm.blackHoleEventsRus = gm.cnBlackHoleEvents = gm.frBlackHoleEvents = gm.geBlackHoleEvents = gm.spBlackHoleEvents =
			Holder(root, "BlackHoleEvents", Ev("Black hole exit", 0, P.Empty, "The ship is thrown out of the black hole.", Act("Check the ship", "The hull took some strain.", T.Hull, -5)));
	}

	/// <summary>
	/// The main pool. GameManager.AssignEvents reads fixed indexes: planets 31, 44, 49, 52; faction
	/// planets 5, 32, 46, 47, 48, 51; pursuit 60, 61; gates 26, 30, 62. The rest are drawn by baseChance.
	/// </summary>
	static List<BaseEvent> BasePool()
	{
		List<BaseEvent> pool = new List<BaseEvent>();
		for (int i = 0; i < 63; i++)
		{
			switch (i % 3)
			{
			case 0: pool.Add(Derelict(i)); break;
			case 1: pool.Add(Ev("Gas cloud " + i, 50, P.Empty, "A cloud of fuel gas.", Act("Collect fuel", "The tanks fill a little.", T.Fuel, 2), Choice("Leave", true))); break;
			default:
				if (i % 6 == 5)
					pool.Add(Ev("Asteroid field " + i, 50, P.Empty, "An asteroid field lies across the route.", Act("Fly through", "Rocks batter the hull.", T.Hull, -10), Act("Go around", "The detour burns fuel.", T.Fuel, -2)));
				else
					pool.Add(Ev("Quiet system " + i, 50, P.Empty, "Nothing here but stars.", Choice("Move on", true)));
				break;
			}
		}
		foreach (int i in new[] { 31, 44, 49, 52 })
			pool[i] = Ev("Planet " + i, 20, P.Planet, "A habitable planet.", Act("Trade with the settlers", "The settlers pay well.", T.Credits, 40), Choice("Leave", true));
		string[] factions = { "Crian", "Assassin", "Terricon", "Medic", "Mercenary", "Hunter" };
		int[] factionIndexes = { 5, 32, 46, 48, 47, 51 };
		// The first four keep a depot too: raiding it is the depot battle (type 3) with the faction's mission.
		MissionType[] raids = { MissionType.InteractWithCrates, MissionType.Defense, MissionType.DestroyObject, MissionType.SavePeople };
		for (int f = 0; f < factions.Length; f++)
		{
			List<eventAction> choices = new List<eventAction> { Fight("Attack", EnemiesType.Bandits), Choice("Leave", true) };
			if (f < raids.Length) choices.Insert(1, Fight("Raid the depot", EnemiesType.Bandits, 3, raids[f]));
			pool[factionIndexes[f]] = Ev(factions[f] + " outpost", 20, P.Enemies, "A " + factions[f].ToLower() + " outpost guards this system.", choices.ToArray());
		}
		pool[60] = Ev("Federation patrol", 10, P.Enemies, "A federation patrol blocks the way.", Fight("Fight", EnemiesType.Police), Choice("Retreat", true));
		pool[61] = Ev("Federation scout", 10, P.Ship, "A federation scout tracks your ship.", Fight("Shoot it down", EnemiesType.Police), Choice("Ignore it", true));
		foreach (int i in new[] { 26, 30, 62 })
			pool[i] = Ev("Gate " + i, 20, P.Ship, "An alliance gate asks for a toll.", Act("Pay the toll", "The gate refuels your ship.", T.Fuel, 3),
				Fight("Force the gate", EnemiesType.Police, 6, MissionType.Defense, MissionType.SavePeople, MissionType.InteractWithCrates, MissionType.DestroyObject), Choice("Leave", true));
		return pool;
	}

	/// <summary>
	/// A derelict: a sure choice, a risky one (its failure leads on to a fight or away), one that
	/// needs the photon cannon (offered after the others, so Action's and SecondaryAction's
	/// indexes agree), and leaving.
	/// </summary>
	static BaseEvent Derelict(int i)
	{
		eventAction board = Act("Board it", "The crew's stash is still aboard.", T.Credits, 40);
		board.successChance = 50f;
		board.failTexts = new[] { "Its guard drones wake up." };
		board.failResults = new[] { new Result { type = T.Hull, amount = -10 } };
		board.failActions = new[] { 1, 0 };
		eventAction cannon = Act("Cut it open with the photon cannon", "The cannon slices the hold open.", T.Credits, 60);
		cannon.requiredSystem = GameManager.ShipSystemType.PhotonCannon;
		return Ev("Derelict " + i, 50, P.Loot, "A derelict drifts in the dark.", Act("Salvage it", "You salvage some parts.", T.Credits, 25), board, cannon, Choice("Leave", true));
	}

	static Events Holder(Transform root, string name, params BaseEvent[] events)
	{
		return Holder(root, name, new List<BaseEvent>(events));
	}

	static Events Holder(Transform root, string name, List<BaseEvent> events)
	{
		Events e = SceneKit.Make(name, root, typeof(Events)).GetComponent<Events>();
		e.eventsPool = events;
		e.secondaryActions = new List<eventAction>();
		return e;
	}

	static BaseEvent Ev(string name, float chance, P preview, string text, params eventAction[] actions)
	{
		return new BaseEvent { name = name, baseChance = chance, previewType = preview, mainTexts = new[] { text }, availableActions = actions, defaultResults = new Result[0] };
	}

	/// <summary>A choice with no outcome: returnAction closes the event.</summary>
	static eventAction Choice(string text, bool returnAction)
	{
		return new eventAction { baseTexts = new[] { text }, successChance = 100f, successTexts = new string[0], failTexts = new string[0],
			successResults = new Result[0], failResults = new Result[0], successActions = new int[0], failActions = new int[0],
			returnAction = returnAction, possibleEnemies = new EnemiesType[0], possibleMissions = new MissionType[0], afterBattleResults = new Result[0] };
	}

	/// <summary>A sure choice with one result, then follow-up 0 (Continue).</summary>
	static eventAction Act(string text, string outcome, T type, int amount)
	{
		eventAction a = Choice(text, false);
		a.successTexts = a.failTexts = new[] { outcome };
		a.successResults = new[] { new Result { type = type, amount = amount } };
		a.successActions = a.failActions = new[] { 0 };
		return a;
	}

	/// <summary>A generated battle (type 1) against the given enemies, paid in credits.</summary>
	static eventAction Fight(string text, EnemiesType enemies)
	{
		eventAction a = Choice(text, true);
		a.battle = 1;
		a.possibleEnemies = new[] { enemies };
		a.afterBattleResults = new[] { new Result { type = T.Credits, amount = 50 } };
		return a;
	}

	/// <summary>The same on a generated map of that type, with one of the missions.</summary>
	static eventAction Fight(string text, EnemiesType enemies, int battle, params MissionType[] missions)
	{
		eventAction a = Fight(text, enemies);
		a.battle = battle;
		a.possibleMissions = missions;
		return a;
	}
}
