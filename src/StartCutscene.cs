using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The campaign intro (scene 2). GameStartData hands it the chosen squad, shown by the
/// cutscene's models; the intro plays for introLength seconds, or until Cancel skips it as the
/// story cutscenes of CampaignManager are skipped, and then the game scene (1) is loaded, where
/// GameStartData starts the game.
/// </summary>
public class StartCutscene : MonoBehaviour
{
	public CutscenePlayerModels models;
	public float introLength = 20f;

	void Start()
	{
		StartCoroutine(PlayIntro());
	}

	void Update()
	{
		if (Input.GetButtonDown("Cancel"))
		{
			StopAllCoroutines();
			EndIntro();
		}
	}

	IEnumerator PlayIntro()
	{
		yield return new WaitForSeconds(introLength);
		EndIntro();
	}

	void EndIntro()
	{
		// Disabled so that Update stops polling and a second press can't load the scene again.
		enabled = false;
		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// Skins the models of each squad member, as CampaignManager.AssignCharacterModels does;
	/// slots with no member are hidden.
	/// </summary>
	public void AdjustModels(Character[] startSquad)
	{
		AdjustSlot(models.player1Models, startSquad, 0);
		AdjustSlot(models.player2Models, startSquad, 1);
		AdjustSlot(models.player3Models, startSquad, 2);
		AdjustSlot(models.player4Models, startSquad, 3);
		AdjustSlot(models.player5Models, startSquad, 4);
	}

	void AdjustSlot(CharacterModelRandomization[] slot, Character[] startSquad, int member)
	{
		for (int i = 0; i < slot.Length; i++)
		{
			if (startSquad.Length > member)
				slot[i].ActivateSkin(startSquad[member]);
			else
				slot[i].gameObject.SetActive(false);
		}
	}
}
