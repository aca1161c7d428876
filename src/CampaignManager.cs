/*
 * Holds the campaign map's shared state and scene references: mission nodes and path lines,
 * preview textures and level requirements, cutscene names, story choices and dialog widgets. Awake
 * publishes the component as a static instance, starts a coroutine and then disables the
 * component.
 */
using System;
using System.Collections.Generic;
using Apex.Serialization;
using UnityEngine;
using UnityEngine.UI;

public partial class CampaignManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until a CampaignManager has awakened, and a later awakened one
    /// overwrites it.
    /// </summary>
    public static CampaignManager instance;

    private UnityEngine.Object currentLoadedObject;

    private GameObject instantiatedObject;

    public NodeButton exitNod;

    public LineRenderer campaignPath;

    public LineRenderer campaignPathGone;

    public int currentOpenedMission = 0;

    public string[] cutscenesNames;

    public string[] cutscenesNamesRus;

    public BaseEvent noCampaignEvent;

    public List<NodeButton> campaignNods = new List<NodeButton>();

    private int openedId = -1;

    private int openedNumber;

    public TweenPosition StartMissionEventWindow;

    public UITexture preview;

    public Texture2D[] missionPreviews;

    public UILabel levelRequirementsLabel;

    public UILabel yourLevel;

    public UILabel startMissionName;

    public int[] levelRequirements;

    private bool firstCutMoneyAdded = false;

    public FixedBattleManager fbm;

    private int questPartIs = 0;

    private Character traitor;

    /// <summary>
    /// One slot per story choice, three in all, each starting at -1.
    /// </summary>
    public int[] choices = new int[] { -1, -1, -1 };

    public GameObject storyChoiceDialog;

    public GameObject choice1;

    public GameObject choice2;

    public UILabel choice1Text;

    public UILabel choice2Text;

    public CharacterModelRandomization dialogWindowModel;

    public GameObject[] fixedDialogModels;

    public UILabel dialogLabel;

    public UILabel dialogName;

    public GameObject dialogWindow;

    private void Awake()
    {
        StartCoroutine(Delay());
        instance = this;
        // Disabling the component stops Unity's per-frame callbacks, but not the coroutine started
        // above, which keeps running.
        enabled = false;
        traitor = Character.GenerateEmptyCharacter();
    }
}
