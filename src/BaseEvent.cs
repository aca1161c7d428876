/*
 * A serializable event definition holding its name, base chance, variation index, texts, actions,
 * default results and preview category; GetActions narrows the actions to those the ship can
 * currently use.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BaseEvent
{
    public enum PreviewType
    {
        Empty,
        Enemies,
        Loot,
        Ship,
        Planet
    }

    public string name;

    public float baseChance;


    public int currentVariation;
    public string[] mainTexts;
    public eventAction[] availableActions;
    public Result[] defaultResults;

    public PreviewType previewType;


    /// <summary>
    /// Builds a fresh array of usable actions. Actions needing no system always pass. PhotonCannon,
    /// PsiEmitterStation and EnergyShield actions need energy strictly above 15, and Teleport
    /// actions need energy above 10, plus GameManager reporting that system. For example, energy 12
    /// keeps None and an owned Teleport, while energy exactly 15 still drops the cannon. An action
    /// whose system matches no case is left out.
    /// </summary>
    public virtual eventAction[] GetActions(float energy)
    {
        List<eventAction> acts = new List<eventAction>();

        for(int i = 0; i < availableActions.Length; i++)
        {
            switch(availableActions[i].requiredSystem)
            {
                case GameManager.ShipSystemType.None:
                    acts.Add(availableActions[i]);
                    break;
                case GameManager.ShipSystemType.PhotonCannon:
                    if(energy > 15f && GameManager.instance.ContainsShipSystem(GameManager.ShipSystemType.PhotonCannon))
                        acts.Add(availableActions[i]);
                    break;
                case GameManager.ShipSystemType.Teleport:
                    if (energy > 10f && GameManager.instance.ContainsShipSystem(GameManager.ShipSystemType.Teleport))
                        acts.Add(availableActions[i]);
                    break;
                case GameManager.ShipSystemType.PsiEmitterStation:
                    if (energy > 15f && GameManager.instance.ContainsShipSystem(GameManager.ShipSystemType.PsiEmitterStation))
                        acts.Add(availableActions[i]);
                    break;
                case GameManager.ShipSystemType.EnergyShield:
                    if (energy > 15f && GameManager.instance.ContainsShipSystem(GameManager.ShipSystemType.EnergyShield))
                        acts.Add(availableActions[i]);
                    break;
            }

            
        }

        return acts.ToArray();
    }


}
