using UnityEngine;

/// <summary>
/// Sits on a cutscene prefab and lists the models that stand for each squad member: player1Models
/// show squad[0], player2Models squad[1] and so on. The cutscene code skins them with
/// ActivateSkin and hides the slots with no squad member.
/// </summary>
public class CutscenePlayerModels : MonoBehaviour
{
	public CharacterModelRandomization[] player1Models;
	public CharacterModelRandomization[] player2Models;
	public CharacterModelRandomization[] player3Models;
	public CharacterModelRandomization[] player4Models;
	public CharacterModelRandomization[] player5Models;
}
