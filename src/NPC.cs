/*
 * A clickable dialogue character. Hovering shows a selection effect. A click flies the game camera
 * to a framing point, opens the talk panel and registers this instance as the interface's current
 * speaker. Each dialogue button press then runs through the allDialogue table. GoTo resets the
 * answer and question list to the defaults for the active Localization.language. OnDialogueButton
 * swaps in the chosen entry's answer and follow-ups, applies its quest and results, and redraws
 * the dialogue. An entry marked isReturn calls ReturnFrom instead, which flies the camera back to
 * the parent station. Both coroutines use the same skipCutscenes timing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC : MonoBehaviour {
	/// <summary>
	/// Shown while the cursor is over the collider and hidden again on exit or click.
	/// </summary>
	public GameObject selectionEffect;
	public GameObject questEffect;
	public GameObject questEffectDone;
	/// <summary>
	/// Used as both the position and the rotation target of the camera tweens in GoTo.
	/// </summary>
	public Transform cameraGoTo;
	public Animator anim;
	public bool isMercenary;
	/// <summary>
	/// Must have a child named "cameraPoint"; ReturnFrom looks it up by name each time the
	/// conversation ends.
	/// </summary>
	public GameObject parentStation;
	/// <summary>
	/// Text the dialogue panel shows. If Localization.language matches none of the six handled
	/// names, it keeps its previous value.
	/// </summary>
	public string currentAnswer;
	public string defaultAnswer;
    public string defaultAnswerRus;
    public string defaultAnswerChinese;
    public string defaultAnswerFrench;
    public string defaultAnswerGerman;
    public string defaultAnswerSpanish;
	/// <summary>
	/// GoTo sets this to defaultQuestions and OnDialogueButton to the chosen entry's
	/// followingQuestions. Both assign the array reference, so the arrays are shared, not copied.
	/// </summary>
	public int[] currentQuestions;
	public int[] defaultQuestions;
	/// <summary>
	/// Activated in this object's place when a returning entry has deactivate set.
	/// </summary>
	public GameObject deactivateGO;

	// Use this for initialization
	void Start () {
		
	}

	public void OnMouseEnter()
	{
		selectionEffect.SetActive (true);
		// Plays interface sound 5 through the AudioSource on the camera object.
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource> ().PlayOneShot (GameManager.instance.interfaceSounds [5]);
	}
	public void OnMouseExit()
	{
		selectionEffect.SetActive (false);
	}
	public void OnMouseDown()
	{
		// Hides the effect here because GoTo disables the collider next.
		selectionEffect.SetActive (false);

		StartCoroutine (GoTo ());
		GameCameraMovement.instance.gameObject.GetComponent<AudioSource> ().PlayOneShot (GameManager.instance.interfaceSounds [6]);
	}

	/// <summary>
	/// Opens a conversation. It picks the localized default answer, moves the camera, waits, then
	/// opens panel 5 and starts the talk animation.
	/// </summary>
	IEnumerator GoTo()
	{
        switch (Localization.language)
        {
            case "English":
                currentAnswer = defaultAnswer;
                break;
            case "Russian":
                currentAnswer = defaultAnswerRus;
                break;
            case "French":
                currentAnswer = defaultAnswerFrench;
                break;
            case "German":
                currentAnswer = defaultAnswerGerman;
                break;
            case "Chinese":
                currentAnswer = defaultAnswerChinese;
                break;
            case "Spanish":
                currentAnswer = defaultAnswerSpanish;
                break;

        }

        currentQuestions = defaultQuestions;
        // Clears the camera controller's moving flag before the tweens take the camera over.
        GameCameraMovement.instance.moving = false;
		// Stops further clicks on this NPC during the conversation; ReturnFrom re-enables the
		// collider.
		GetComponent<Collider> ().enabled = false;
		// Tweens take 0.6 s when skipCutscenes is set and 1 s otherwise.
		iTween.MoveTo (GameCameraMovement.instance.gameObject, iTween.Hash ("position", cameraGoTo, "easetype", iTween.EaseType.linear, "time", GameManager.instance.skipCutscenes ? 0.6f : 1f));
		iTween.RotateTo (GameCameraMovement.instance.gameObject, iTween.Hash ("rotation", cameraGoTo, "easetype", iTween.EaseType.linear, "time", GameManager.instance.skipCutscenes ? 0.6f : 1f));
		// The wait is 0.75 s or 1.1 s, slightly longer than the matching tween, so the panel opens
		// only after the camera has arrived.
		yield return new WaitForSeconds (GameManager.instance.skipCutscenes ? 0.75f : 1.1f);
		// The speaker is assigned before ActivatePanel and RefreshDialogue run.
		InterfaceManager.instance.currentNpcTalking = this;
		GameManager.instance.ActivatePanel (5);
		InterfaceManager.instance.RefreshDialogue ();
		anim.SetTrigger ("Talk");
		// Random.Range with int bounds excludes the upper bound, so the animator receives 0, 1 or
		// 2.
		anim.SetInteger ("random",Random.Range(0,3));
	}

	/// <summary>
	/// Virtual so NPCMercenary can append its own steps after this coroutine finishes.
	/// </summary>
	public virtual IEnumerator ReturnFrom(bool deactivate)
	{
		GetComponent<Collider> ().enabled = true;
		// Panel -1 is active while the camera travels back; panel 0 is opened once the wait ends.
		GameManager.instance.ActivatePanel (-1);
		Transform camRet = parentStation.transform.Find ("cameraPoint");
		iTween.MoveTo (GameCameraMovement.instance.gameObject, iTween.Hash ("position", camRet, "easetype", iTween.EaseType.linear, "time", GameManager.instance.skipCutscenes ? 0.6f : 1f));
		iTween.RotateTo (GameCameraMovement.instance.gameObject, iTween.Hash ("rotation", camRet, "easetype", iTween.EaseType.linear, "time", GameManager.instance.skipCutscenes ? 0.6f : 1f));
		yield return new WaitForSeconds (GameManager.instance.skipCutscenes ? 0.75f : 1.1f);
		GameManager.instance.ActivatePanel (0);
		// Deactivating this GameObject is the final step, since Unity stops coroutines running on
		// an inactive object.
		if (deactivate) {
			deactivateGO.SetActive (true);
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// number indexes allDialogue directly, so a value outside the array throws.
	/// </summary>
	public virtual void OnDialogueButton(int number)
	{
		// A return entry ends the conversation without touching the answer, quests or results.
		if (allDialogue [number].isReturn) {
			StartCoroutine (ReturnFrom (allDialogue[number].deactivate));
		} else {
			anim.SetTrigger ("Talk");
			anim.SetInteger ("random",Random.Range(0,3));
			currentQuestions = allDialogue [number].followingQuestions;
            switch (Localization.language)
            {
                case "English":
                    currentAnswer = allDialogue[number].answerText;
                    break;
                case "Russian":
                    currentAnswer = allDialogue[number].answerRus;
                    break;
                case "French":
                    currentAnswer = allDialogue[number].AnswerFr;
                    break;
                case "German":
                    currentAnswer = allDialogue[number].AnswerGerman;
                    break;
                case "Chinese":
                    currentAnswer = allDialogue[number].answerChinese;
                    break;
                case "Spanish":
                    currentAnswer = allDialogue[number].answerSpanish;
                    break;

            }
			// A negative quest value means the entry carries no quest.
			if (allDialogue [number].quest >= 0) {
				// A questReturn entry hands the quest in and hides the quest marker. Otherwise the
				// quest is taken only while fewer than 8 are held. For example, with 7 quests the
				// 8th is accepted; with 8, a red message and a sound play instead.
				if (allDialogue [number].questReturn) {
					GameManager.instance.ReturnQuest (allDialogue [number].quest);
					questEffect.SetActive (false);
				} else {
					if (GameManager.instance.currentQuests.Count < 8) 
						GameManager.instance.TakeQuest (allDialogue [number].quest);
					else {
						switch (Localization.language) {
						case "English":
							GameManager.instance.statusMessage.Add ("You can only take 8 quests!", Color.red, 1f);
							GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
							break;
						case "Russian":
							GameManager.instance.statusMessage.Add ("Можно взять только 8 заданий!", Color.red, 1f);
							GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
							break;
						case "French":
							GameManager.instance.statusMessage.Add ("Vous ne pouvez prendre que 8 quêtes!", Color.red, 1f);
							GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
							break;
						case "German":
							GameManager.instance.statusMessage.Add ("Sie können nur 8 Quests annehmen!", Color.red, 1f);
							GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
							break;
						case "Chinese":
							GameManager.instance.statusMessage.Add ("你只能接受8个任务!", Color.red, 1f);
							GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
							break;
						case "Spanish":
							GameManager.instance.statusMessage.Add ("¡solo puedes tomar 8 misiones!", Color.red, 1f);
							GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
							break;

						}
					}
				}
				}
			// For each result, an empty green status line is added. The container's last child is
			// then taken as that new line, and its label is passed to AddResult to fill. The sound
			// plays once after all results.
			if (allDialogue [number].results.Length > 0) {
				for (int k = 0; k < allDialogue [number].results.Length; k++) {
					GameManager.instance.statusMessage.Add (string.Empty, Color.green, 1f);
					UILabel lb = GameManager.instance.statusMessage.transform.GetChild (GameManager.instance.statusMessage.transform.childCount - 1).gameObject.GetComponent<UILabel> ();
					GameManager.instance.AddResult (allDialogue[number].results[k], lb);
				}
				GameManager.instance.statusMessage.transform.parent.GetComponent<AudioSource> ().Play ();
			}
			// Redraws the panel with the new answer and follow-up questions.
			InterfaceManager.instance.RefreshDialogue ();
		}
	}

	/// <summary>
	/// One dialogue entry: a question and answer per language, the follow-up questions it unlocks,
	/// and flags that end the conversation, hand in or take a quest, or apply results.
	/// </summary>
	[System.Serializable]
	public struct DialogiePoint
	{
		public string name;
		public string questionText;
		public string answerText;
        public string questionRus;
        public string answerRus;
        public string questionChinese;
        public string answerChinese;
        public string questionFr;
        public string AnswerFr;
        public string QuestionGerman;
        public string AnswerGerman;
        public string questionSpanish;
        public string answerSpanish;
        public int[] followingQuestions;
		public bool isReturn;
		public bool availableYet;
		public bool questReturn;
		public int quest;
		public Result[] results;
		public bool deactivate;
	}
	/// <summary>
	/// Indexed by the number each dialogue button passes to OnDialogueButton.
	/// </summary>
	public DialogiePoint[] allDialogue;
}
