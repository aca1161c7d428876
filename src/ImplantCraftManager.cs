/*
 * Runs an implant crafting queue shown in a UI window. RefreshCraftWindow counts the finished,
 * activated craft stations in GameManager's ship systems and redraws the window from that count,
 * the chosen implant and the pending orders. OnChooseImplant and StartCrafting change the
 * selection and the queue, then call it again. Orders live in three parallel lists (id, turns
 * done, turns needed) that must stay index-aligned. ProcessOrders advances them once per call and
 * moves finished ones into the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImplantCraftManager : MonoBehaviour
{
    public GameObject craftwindow, startCraftButton;
    public UISprite chosenIcon;
    public UILabel chosenName;
    public UILabel chosenReqTime;
    /// <summary>
    /// NonSerialized keeps Unity from replacing this inline table with inspector values. The table
    /// is indexed by implant id, so id 13 needs 12 turns; index 0 is never used, because an id of 0
    /// means nothing is chosen.
    /// </summary>
    [NonSerialized]
    public int[] timeRequirements = new int[] {0, 4, 4, 4, 4, 4, 4, 7, 7, 7, 7, 7, 7, 12, 12, 12, 12, 12, 12, 14, 12, 12, 12, 12};
    public GameObject mediumInplants, bigImplants;
    public GameObject[] locks;
    public GameObject[] highlights;
    public UILabel currentOrdersLabel;
    public UILabel avStationsLabel;
    public UISlider progressBar;
    public UILabel progressLabel;
    /// <summary>
    /// Set in Awake, giving static access to the most recently awakened manager.
    /// </summary>
    public static ImplantCraftManager instance;

    private int chosenImplant;
    public List<int> orders = new List<int>();
    public List<int> progresses = new List<int>();
    public List<int> completionsTimes = new List<int>();

    void Awake()
    {
        instance = this;
    }

    public void RefreshCraftWindow()
    {
        var stations = 0;
        var bigs = 0;
        // A system counts as a station only when it is a craft system, fully built (current build
        // turn equals turns to build) and activated. Each of its addons adds one to bigs, and bigs
        // is summed across all stations.
        for (int i = 0; i < GameManager.instance.systems.Count; i++)
        {
            if (GameManager.instance.systems[i].type == GameManager.ShipSystemType.ImplantCraftSystem)
            {
                if (GameManager.instance.systems[i].turnsToBuild == GameManager.instance.systems[i].currentBuildTurn)
                {
                    if (GameManager.instance.systems[i].isActivated)
                    {
                        stations++;
                        if (GameManager.instance.systems[i].addon1)
                            bigs++;
                        if (GameManager.instance.systems[i].addon2)
                            bigs++;
                    }
                }
            }
        }

        // One addon anywhere unlocks medium implants; two or more addons, even on different
        // stations, also unlock big ones.
        mediumInplants.SetActive(bigs > 0);
        bigImplants.SetActive(bigs > 1);

        if (chosenImplant >= 1)
        {
            chosenIcon.enabled = true;
            chosenIcon.spriteName = ((Equipment)chosenImplant).ToString();
            chosenName.text = GameManager.instance.GetTooltip(GameManager.InvItemType.secondaryEquip, chosenImplant, false, string.Empty, 0);
            // Languages other than the two listed leave the previous text in place.
            switch (Localization.language)
            {
                case "English":
                    chosenReqTime.text = timeRequirements[chosenImplant] + " turns to craft";
                    break;
                case "Russian":
                    chosenReqTime.text = timeRequirements[chosenImplant] + " ходов для производства";
                    break;
            }
            
            // The button shows only while a station is free, e.g. 2 stations with 1 order shows
            // it, and 2 with 2 hides it.
            startCraftButton.SetActive(stations - orders.Count > 0);
        }
        else
        {
            chosenIcon.enabled = false;
            chosenName.text = string.Empty;
            chosenReqTime.text = string.Empty;
            startCraftButton.SetActive(false);
        }
        for (int i = 0; i < highlights.Length; i++)
        {
            // Highlight slot i belongs to implant id i + 1.
            highlights[i].SetActive(i + 1 == chosenImplant);
        }

        currentOrdersLabel.text = orders.Count + "/" + stations;
        avStationsLabel.text = stations.ToString();
        if (orders.Count == 0)
        {
            progressBar.value = 0;
            progressLabel.text = string.Empty;
        }
        else
        {
            float maxValue = 0;
            float minValue = 0;
            for (int i = 0; i < orders.Count; i++)
            {
                maxValue = Mathf.Max(completionsTimes[i]);
                minValue = Mathf.Min(progresses[i]);
            }
            progressBar.value = minValue / maxValue;
            progressLabel.text = minValue + "/" + maxValue;
        }

        // Lock slots 0 to 2 cover the armor implants, 3 the speed implant and 4 the damage
        // implant, matching the ids checked in OnChooseImplant.
        if (GameManager.instance.currentUnlocks.Contains(Unlock.ArmorImplant))
        {
            locks[0].SetActive(false);
            locks[1].SetActive(false);
            locks[2].SetActive(false);
        }
        else
        {
            locks[0].SetActive(true);
            locks[1].SetActive(true);
            locks[2].SetActive(true);
        }
        if (GameManager.instance.currentUnlocks.Contains(Unlock.SpeedImplant))
        {
            locks[3].SetActive(false);
        }
        else
        {
            locks[3].SetActive(true);
        }
        if (GameManager.instance.currentUnlocks.Contains(Unlock.DamageImplant))
        {
            locks[4].SetActive(false);
        }
        else
        {
            locks[4].SetActive(true);
        }
    }

    public void OnChooseImplant(GameObject go)
    {
        // The clicked object's name must be a numeric implant id, or Convert.ToInt32 throws.
        var chosen = Convert.ToInt32(go.name);
        // Ids 5, 11 and 17 need the armor unlock, 19 the speed unlock and 20 the damage unlock.
        // Choosing a locked id returns without changing the selection.
        if (GameManager.instance.currentUnlocks.Contains(Unlock.ArmorImplant)) { }
        else if (chosen == 5 || chosen == 11 || chosen == 17)
        {
            return;
        }
        if (GameManager.instance.currentUnlocks.Contains(Unlock.SpeedImplant)) { }
        else if (chosen == 19)
        {
            return;
        }
        if (GameManager.instance.currentUnlocks.Contains(Unlock.DamageImplant)) { }
        else if (chosen == 20)
        {
            return;
        }

        chosenImplant = Convert.ToInt32(go.name);
        RefreshCraftWindow();
    }
    /// <summary>
    /// Appends to all three lists together so they stay aligned. This method does not check station
    /// capacity itself; it relies on the button being hidden when no station is free.
    /// </summary>
    public void StartCrafting()
    {
        orders.Add(chosenImplant);
        progresses.Add(0);
        completionsTimes.Add(timeRequirements[chosenImplant]);
        // Clearing the choice hides the start button until another implant is picked.
        chosenImplant = 0;
        RefreshCraftWindow();
    }
    public void OpenCraftWindow()
    {
        craftwindow.SetActive(true);
        RefreshCraftWindow();
    }
    public void CloseCraftWindow()
    {
        craftwindow.SetActive(false);
    }

    /// <summary>
    /// Each call counts as one turn for every order. An order needing 4 turns finishes on the
    /// fourth call.
    /// </summary>
    public void ProcessOrders()
    {
        var i = 0;
        while (i < orders.Count)
        {
            progresses[i]++;
            if (progresses[i] == completionsTimes[i])
            {
                GameManager.instance.inventory.Add(new GameManager.InventoryItem
                {
                    type = GameManager.InvItemType.secondaryEquip,
                    dataId = orders[i],
                    Icon = ((Equipment)orders[i]).ToString(),
                    isHelmet = false,
                    mods = string.Empty,
                    name = ((Equipment)orders[i]).ToString(),
                });
                GameManager.instance.abFlashing1.SetActive(true);
                switch (Localization.language)
                {
                    case "English":
                        GameManager.instance.shipServiceMessages.Add(GameManager.instance.equipmentNames[orders[i]] + " is crafted", Color.green, 1);
                        break;
                    case "Russian":
                        GameManager.instance.shipServiceMessages.Add(GameManager.instance.equipmentNamesRus[orders[i]] + " создан", Color.green, 1);
                        break;
                }
                // The same index is removed from all three lists. i is not incremented, so the
                // order that shifts into slot i is processed in the same pass.
                progresses.RemoveAt(i);
                orders.RemoveAt(i);
                completionsTimes.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }
}
