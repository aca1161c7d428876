/*
 * Handles the character window's customization and navigation buttons: closing the window,
 * refreshing shops, and switching between sub-panels. NextCustomization and PrevCustomization edit
 * the selected soldier's appearance in opposite directions. Each reads which attribute to change
 * from the pressed button's name and takes per-body-type limits. Each then redraws the preview
 * model through modelPreview.ActivateSkin. All the handlers work on the entry of squadOrReserve
 * chosen by chosenSoldier, so that index must be set before any of them runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System; 
using System.Linq;
using ApexGame;
using ApexGame.Buildings;


public partial class GameManager : MonoBehaviour {

	public void CloseCharacterWindow ()
	{
		// Leave menu mode and show panel 0 before re-enabling the camera, so the camera only moves
		// again once the overview is showing.
		inMenu = false;
		ActivatePanel (0);
		cameraScript.enabled = true;
		// The camera is moved back only when currentPosition is a valid index into nodsButtons;
		// otherwise it stays where it is.
		if (currentPosition < nodsButtons.Count && currentPosition >= 0) {
			// The camera sits 5 units back on x, 10 back on z and at height 17 from the current
			// node, looking down at 60 degrees. For example, a node at x=20, z=30 puts the camera
			// at (15, 17, 20).
			cameraScript.transform.position = new Vector3 (instance.nodsButtons [instance.currentPosition].transform.position.x - 5, 17, instance.nodsButtons [instance.currentPosition].transform.position.z - 10);
			cameraScript.transform.rotation = Quaternion.Euler (60, 45, 0);
			cameraScript.centerVector = instance.nodsButtons [instance.currentPosition].transform;
		}
		// Hide the premade preview model used while the character window is open.
		premadeModels [0].SetActive(false);
	}

	public void RefreshWeaponShop(){
		StartCoroutine (WaitUntilWRef ());  	
	}

	public void RefreshWeaponShopTech(){
		// The tech variants differ only in raising inTechShop before starting the same refresh
		// coroutine; nothing here lowers it again.
		inTechShop = true;
		StartCoroutine (WaitUntilWRef ());  	
	}

	public void RefreshShipShop(){
		StartCoroutine (WaitUntilSSRef ());  	
	}

	public void RefreshShipShopTech(){
		inTechShop = true;
		StartCoroutine (WaitUntilSSRef ());  	
	}

	//Open Talents subpanel from Character Panel
	public void OpenTalents(){
		charactersSubPanels [7].SetActive (true);
		charactersSubPanels [5].SetActive (false);
	}
	public void OpenInventory(){
		charactersSubPanels [7].SetActive (false);
		charactersSubPanels [5].SetActive (true);
	}

	//Customization

	public void OnCustomization(){
		// Sub-panel 4 is shown and every other character sub-panel is hidden.
		for (int i = 0; i < charactersSubPanels.Length; i++) {
			charactersSubPanels [i].SetActive (i == 4); //Personalization panel
		}	
	}

	public void NextCustomization(GameObject go){
		// The attribute comes from the button object's name, so each button must be named with a
		// number from 0 to 5; a name that is not a number makes Convert.ToInt32 throw.
		int attribute = Convert.ToInt32 (go.name);
		// These human limits also stay in force for any bodyType outside 0 to 2.
		int maxHead = 7;
		int maxClothes = 5;
		int maxVoice = 10;
		switch (squadOrReserve [chosenSoldier].bodyType) {   //bodyType
		case 0: //HUMAN 
			{
				maxHead = 7;
				maxClothes = 5;
				maxVoice = 10;
			}
			break;
		case 1:  //Cat, female
			{
				maxHead = 5;
				maxClothes = 3;
				maxVoice = 4;
			}
			break;
		case 2: //ALIEN
			{
				maxHead = 3;
				maxClothes = 3;
				maxVoice = 2;
			}
			break;
		}

		switch (attribute) {
		case 0:  //Head
			// Mathf.Repeat wraps the value around: with maxHead 7, head 6 plus 1 becomes 0.
			squadOrReserve [chosenSoldier].headVariation = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].headVariation + 1), maxHead);
			break;
		case 1:   //Color
			squadOrReserve [chosenSoldier].skinColor = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].skinColor + 1), 6);
			break;
		case 2:  //Glasses
			// Glasses are capped rather than wrapped, so together with the backward handler they
			// stay between -1 and 3.
			if (squadOrReserve [chosenSoldier].glasses < 3) {
				squadOrReserve [chosenSoldier].glasses += 1;
			}
			break;
		case 3:  //Clothes
			squadOrReserve [chosenSoldier].clothes = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].clothes + 1), maxClothes);
			break;
		case 4:   //Voices
			squadOrReserve [chosenSoldier].voice = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].voice + 1), maxVoice);
			// The preview clip comes from a different array for each body type and uses the voice
			// index just chosen.
			switch (squadOrReserve [chosenSoldier].bodyType) {             // Play voice previews 
			case 0: //HUMAN 
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(voicePreviewSounds[squadOrReserve[chosenSoldier].voice]);
				break;
			case 1:  //Cat, female
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(voicePreviewFemale[squadOrReserve[chosenSoldier].voice]);
				break;
			case 2: //ALIEN
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(voicePreviewAlien[squadOrReserve[chosenSoldier].voice]);
				break;
			}
			break;
		case 5: //Body Type
			// Body type cycles through 0, 1 and 2.
			squadOrReserve [chosenSoldier].bodyType = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].bodyType + 1), 3);
			break;
		}
		// Redraw the preview after any change, including an attribute number with no matching
		// case.
		modelPreview.ActivateSkin (squadOrReserve [chosenSoldier]);
	}
	public void PrevCustomization(GameObject go){
		int attribute = Convert.ToInt32 (go.name);
		int maxHead = 7;
		int maxClothes = 5;
		int maxVoice = 10;
		switch (squadOrReserve [chosenSoldier].bodyType) {   //bodyType
		case 0: //HUMAN 
			{
				maxHead = 7;
				maxClothes = 5;
				maxVoice = 10;
			}
			break;
		case 1:  //Cat, female
			{
				maxHead = 5;
				maxClothes = 3;
				maxVoice = 4;
			}
			break;
		case 2: //ALIEN
			{
				maxHead = 3;
				maxClothes = 3;
				maxVoice = 2;
			}
			break;
		}
		switch (attribute) {
		case 0: //Head
			// Stepping back from 0 wraps to the last variant: 0 minus 1 with maxHead 7 becomes 6.
			squadOrReserve [chosenSoldier].headVariation = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].headVariation - 1), maxHead);
			break;
		case 1: //Color
			squadOrReserve [chosenSoldier].skinColor = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].skinColor - 1), 6);
			break;
		case 2:  //Glasses
			// Glasses stop at -1; stepping back from 0 gives -1, and from -1 nothing changes.
			if (squadOrReserve [chosenSoldier].glasses > -1) {
				squadOrReserve [chosenSoldier].glasses -= 1;
			}
			break;
		case 3:  //Clothes
			squadOrReserve [chosenSoldier].clothes = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].clothes - 1), maxClothes);
			break;
		case 4:   //Voices
			// For body types 1 and 2 the limits here match the forward handler (4 and 2), so
			// stepping back lands on the previous voice.
			squadOrReserve [chosenSoldier].voice = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].voice - 1), maxVoice);
			switch (squadOrReserve [chosenSoldier].bodyType) {             // Play voice previews 
			case 0: //HUMAN 
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(voicePreviewSounds[squadOrReserve[chosenSoldier].voice]);
				break;
			case 1:  //Cat, female
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(voicePreviewFemale[squadOrReserve[chosenSoldier].voice]);
				break;
			case 2: //ALIEN
				GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(voicePreviewAlien[squadOrReserve[chosenSoldier].voice]);
				break;
			}
			break;
		case 5: //Body Type
			squadOrReserve [chosenSoldier].bodyType = (int)Mathf.Repeat ((squadOrReserve [chosenSoldier].bodyType - 1), 3);
			break;
		}
		modelPreview.ActivateSkin (squadOrReserve [chosenSoldier]);
	}

	public void OnChangeName(GameObject inputObject)
	{
		// The typed text is stored as the soldier's name on each edit, with no check on it.
		squadOrReserve [chosenSoldier].name = inputObject.GetComponent<UIInput> ().value;
	}

	public void OnReturnToMainCharPanel(){
		for (int i = 0; i < charactersSubPanels.Length; i++) {
			// Every sub-panel is shown except 4 and 7, and the character window is then refreshed
			// to show the edited soldier.
			charactersSubPanels [i].SetActive ((i != 4) && (i != 7)); //Personalization panel and talents panel
		}
		RefreshCharacterWindow ();
	}
}
