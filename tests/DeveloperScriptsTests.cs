using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>
/// The developer's own scenes and helpers (scene 3): the battle test, the trailer helpers; and the
/// post effects' materials.
/// </summary>
public class DeveloperScriptsTests : BattleTest
{
	/// <summary>
	/// The squad's turn: each soldier shoots at the nearest enemy in sight (reloads when empty),
	/// else walks to the free cell in its reach nearest to the nearest enemy.
	/// </summary>
	void SquadTurn()
	{
		foreach (BattleCharacter s in bm.currentCharacters.ToArray())
			for (int tries = 0; tries < 3 && !bm.ended && !s.isDead && s.currentTurns > 0; tries++)
			{
				Pick(s);
				EnemyAi target = Nearest(s, true);
				if (target != null && s.currentAmmos[0] == 0 && s.currentWeapon.animationType != WeaponAnimation.Melee)
				{
					Act(ChosenAction.Reload);
					Do("key Confirm", "wait 1");
				}
				else if (target != null)
				{
					Click(target.currentCell);
					Do("key Confirm", "wait 4");
				}
				else
				{
					Vector3 goal = Nearest(s, false).transform.position;
					Cell to = s.currentCell;
					foreach (Cell c in bm.cells)
						if (c.content == CellContent.Walkable && Vector3.Distance(c.worldPosition, s.transform.position) <= 2f * (s.movementSpeed - 1)
							&& Vector3.Distance(c.worldPosition, goal) < Vector3.Distance(to.worldPosition, goal))
							to = c;
					RightClick(to);
					Do("wait 3");
				}
			}
	}

	EnemyAi Nearest(BattleCharacter s, bool inSight)
	{
		EnemyAi best = null;
		Vector3 p = s.transform.position;
		foreach (EnemyAi e in bm.stageEnemies)
			if (!e.isDead && (!inSight || s.enemiesInSight.Contains(e))
				&& (best == null || Vector3.Distance(p, e.transform.position) < Vector3.Distance(p, best.transform.position)))
				best = e;
		return best;
	}

	[Fact]
	public void H1_StandaloneBattleTest()
	{
		Boot(3);
		Do("wait 3");
		BattleTestingSCript test = UnityEngine.Object.FindObjectOfType<BattleTestingSCript>();
		GameManager gm = GameManager.instance;
		// The battle is on at once: the battle interface instead of the map's, the random squad
		// on map 0 against two of the chosen kind, killing everyone.
		Assert.False(gm.mainInterfacePanel.activeSelf);
		Assert.True(gm.battleInterfacePanel.activeSelf);
		Assert.True(bm.haveControl);
		Assert.Equal(test.soldiers, bm.currentCharacters.Count);
		Assert.Equal(MissionType.KillEveryone, bm.currentMission);
		Assert.Equal(2, bm.stageEnemies.Count);
		string kind = bm.enemiesDatabase[(int)test.enemiesType].name;
		Assert.All(bm.stageEnemies, e => Assert.Equal(kind, e.enemyName));
		string screen = ScreenText;
		Assert.Contains("missionType: Kill everyone", screen);
		Assert.Contains("soldierName: " + bm.chosenCharacter.charact.name, screen);
		// The squad fights, the enemies answer in their turns, until one side is gone: the
		// victory window, or the defeat screen as the next turn begins.
		for (int turn = 0; turn < 30 && !bm.ended && bm.currentCharacters.Exists(c => !c.isDead); turn++)
		{
			SquadTurn();
			if (bm.ended) break;
			int n = bm.currentTurn;
			Do("call InterfaceManager OnSkipTurn");
			for (int i = 0; i < 120 && bm.currentTurn == n && !bm.ended; i++) Do("wait 0.5");
		}
		Do("wait 5");
		if (bm.ended)
		{
			Assert.Equal(Vector3.zero, bm.victoryWindow.transform.localPosition);
			screen = ScreenText;
			Assert.Contains("VictoryWindow/row0/killed: 2/2", screen);
			// The enemies fought back.
			Assert.DoesNotContain("VictoryWindow/row2/damage: 0\n", screen);
		}
		else
		{
			Assert.Equal(Vector3.zero, gm.shipDestroyed.transform.localPosition);
			Assert.Contains("defeatCause: Your squad was defeated!", ScreenText);
		}
		NoErrors();
	}

	[Fact]
	public void H2_TrailerHelpers()
	{
		Boot(3);
		TrailerBattles set = UnityEngine.Object.FindObjectOfType<TrailerBattles>();
		CameraMovementTrailer flight = UnityEngine.Object.FindObjectOfType<CameraMovementTrailer>();
		Transform[] path = flight.path;
		Vector3 start = flight.transform.position;
		// The set's objects come on after a second. The camera flies from where it stands along
		// the path at its speed (10 a second): 10 units up to the first point, then 14.1 to each
		// of the other two; by four seconds it has arrived.
		Do("wait 0.9");
		Assert.All(set.actObjects, o => Assert.False(o.activeSelf));
		Assert.InRange(Vector3.Distance(start, flight.transform.position), 8f, 9.5f);
		Do("wait 0.2");
		Assert.All(set.actObjects, o => Assert.True(o.activeSelf));
		Assert.InRange(Vector3.Distance(path[0].position, flight.transform.position), 0.5f, 1.5f);
		Assert.True(flight.transform.position.x > path[0].position.x);
		Do("wait 3");
		Assert.Equal(path[2].position, flight.transform.position);
		Assert.Null(flight.GetComponent<iTween>());
		// The arrow keys spin the wheel (200 a second squared, a frame of 0.05 s each): the
		// motion amount on the blur's material follows, within its cap.
		ExampleWheelController wheel = UnityEngine.Object.FindObjectOfType<ExampleWheelController>();
		Rigidbody body = wheel.GetComponent<Rigidbody>();
		Material blur = wheel.motionVectorRenderer.material;
		int motion = Shader.PropertyToID("_MotionAmount");
		Do("key UpArrow");
		Assert.Equal(-10f, body.angularVelocity.x, 3);
		Assert.Equal(0.1f, blur.GetFloat(motion), 3);
		Do("key UpArrow", "key UpArrow");
		Assert.Equal(-30f, body.angularVelocity.x, 3);
		Assert.Equal(0.25f, blur.GetFloat(motion), 3);
		for (int i = 0; i < 5; i++) Do("key DownArrow");
		Assert.Equal(20f, body.angularVelocity.x, 3);
		Assert.Equal(-0.2f, blur.GetFloat(motion), 3);
		NoErrors();
	}

	[Fact]
	public void H3_MaterialFactory()
	{
		Boot();
		// The menu's camera renders with its shader's material from the factory, named after the
		// shader's last part and kept out of saves.
		PostProcessingBehaviour camera = Camera.main.GetComponent<PostProcessingBehaviour>();
		Material material = camera.material;
		Assert.Equal("PostFX - Bloom", material.name);
		Assert.Same(Shader.Find("Hidden/Post FX/Bloom"), material.shader);
		Assert.Equal(HideFlags.DontSave, material.hideFlags);
		// Switching post-processing in the options: the factory hands back the same material.
		Do("call Code OnOptionsPanel", "call Code OnAddPostProcess", "wait 0.1");
		Assert.Same(material, camera.material);
		// Leaving the menu disables its camera, which disposes the factory: its material is destroyed.
		Do("call Code OnReturnToMainMenu", "call Code OpenModeChoose", "call Code ChooSeCampaignMode", "call Code StartGame", "wait 0.1");
		Assert.Equal(2, Engine.activeScene);
		Assert.True(material == null);
	}
}
