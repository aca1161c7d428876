/*
 * On scene start, hides the game GUI, shows the battle GUI and generates a squad of random
 * characters. It then sets the battle manager's difficulty before passing the squad and enemy type
 * to StartBattle.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleTestingSCript : MonoBehaviour {
    public FixedBattleManager bm;
    public GameObject gameGui;
    public GameObject battleGui;
    public EnemiesType enemiesType;
    public float difficulty;
    public int soldiers = 2;

    void Start () {
        gameGui.SetActive(false);
        battleGui.SetActive(true);
        List<Character> squad = new List<Character>();
        for (int i = 0; i < soldiers; i++)
            squad.Add(Character.GenerateRandomCharacter());
        bm.difficulty = difficulty;
        bm.StartBattle(squad.ToArray(), 0, true, enemiesType, MissionType.KillEveryone);
    }
}
