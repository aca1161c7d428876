// Scene 1, conquest mode: the ConquestManager's node prefab (a map node with ConquestNodControl),
// its tutorial panels, the control effects and its event pools: neutral systems, one enemy event
// per EnemiesType (indexed by the enemy faction) and the enemy base.
using UnityEngine;
using P = BaseEvent.PreviewType;

public static partial class GameScene
{
	static void Conquest()
	{
		ConquestManager cq = Object.FindObjectOfType<ConquestManager>();
		cq.NodePrefab = ConquestNodePrefab();
		// GenerateMap opens the panel of the language; InterfaceManager.CloseTutPanel closes it.
		cq.tutorialPanel = TutorialPanel("ConquestTutorial");
		cq.tutPanelRussian = TutorialPanel("ConquestTutorialRussian");
		cq.tutPanelChinese = TutorialPanel("ConquestTutorialChinese");
		cq.allyControlEffect = SceneKit.Prefab("AllyControlEffect");
		cq.enemyControlEffect = SceneKit.Prefab("EnemyControlEffect");
		Transform root = SceneKit.Make("ConquestEvents", null).transform;
		// A neutral trade post always takes event 4, other neutral nodes draw any of them.
		BaseEvent free = Ev("Unclaimed system", 0, P.Enemies, "Local forces hold this system for no one.", Fight("Claim the system", EnemiesType.Bandits), Choice("Leave", true));
		cq.eventsNeutralsEng = cq.eventsNeutralRus = Holder(root, "NeutralEvents", free, free, free, free,
			Ev("Independent station", 0, P.Enemies, "The station's militia refuses to join your faction.", Fight("Take the station", EnemiesType.Bandits), Choice("Leave", true)));
		// Indexed by the enemy faction: Bandits, Police, Swarm, PsiAnomaly, Robots; an attack fights everyone or the boss.
		string[] holds = { "Pirate stronghold", "Federation garrison", "Swarm nest", "Psi anomaly", "Robot outpost" };
		BaseEvent[] enemy = new BaseEvent[5];
		for (int i = 0; i < 5; i++)
			enemy[i] = Ev(holds[i], 0, P.Enemies, "The enemy holds this system.", Fight("Attack", (EnemiesType)i, 1, MissionType.KillEveryone, MissionType.KillBoss), Choice("Retreat", true));
		cq.eventsEnemyEng = cq.eventsEnemyRus = Holder(root, "EnemyEvents", enemy);
		// 0 English, 1 Russian.
		BaseEvent hq = Ev("Enemy headquarters", 0, P.Enemies, "The enemy's headquarters guards the heart of its territory.", Fight("Assault the headquarters", EnemiesType.Police), Choice("Retreat", true));
		cq.enemyBaseEvent = Holder(root, "EnemyBaseEvent", hq, hq);
		// A node's tooltip (NodeButton.Hover) shows on inventoryTooltips[0], faded by its body's panel.
		if (gm.inventoryTooltips == null)
		{
			Tooltip tip = SceneKit.Make("NodeTooltip", gm.mainInterfacePanel.transform, typeof(Tooltip)).GetComponent<Tooltip>();
			tip.body = SceneKit.Make("body", tip.transform, typeof(UIPanel)).transform;
			tip.tooltipLabel = Label("tooltipLabel", tip.body, "");
			gm.inventoryTooltips = new Tooltip[] { SceneKit.Fill(tip, 1) };
		}
		// The run's victory (GameVictory: a captured enemy base) plays its window's sound.
		if (gm.gameVictoryWindow == null)
			gm.gameVictoryWindow = SceneKit.Make("GameVictoryWindow", gm.transform, typeof(TweenPosition), typeof(AudioSource)).GetComponent<TweenPosition>();
	}

	static GameObject TutorialPanel(string name)
	{
		GameObject panel = SceneKit.Make(name, im.transform);
		Label("text", panel.transform, "Conquest: capture the enemy base and hold your own. Point a node of yours at a neighbour and click to send its forces there.");
		panel.SetActive(false);
		return panel;
	}

	/// <summary>
	/// A conquest node: NodeButton shows standartMeshes by owner (0 ally, 1 neutral, 3 enemy; 4 the
	/// ally marker) and previewIcon 0..2 by bonus; ConquestNodControl turns its arrow to the
	/// neighbour pointed at.
	/// </summary>
	static GameObject ConquestNodePrefab()
	{
		GameObject node = SceneKit.Prefab("ConquestNode", typeof(BoxCollider), typeof(NodeButton), typeof(ConquestNodControl));
		NodeButton nb = SceneKit.Fill(node.GetComponent<NodeButton>(), 1, "previewIcon", 5, "standartMeshes", 5);
		ConquestNodControl control = SceneKit.Fill(node.GetComponent<ConquestNodControl>(), 1);
		control.node = nb;
		foreach (Transform child in node.transform)
			if (child != nb.rotationPoint.transform) child.gameObject.SetActive(false);
		return node;
	}
}
