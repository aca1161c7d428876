/*
 * Fills the battle screen's chosen-action panel for whichever character the BattleManager
 * singleton has selected. RefreshChosenActionPanel reads shared state from BattleManager.instance:
 * the control flag, the chosen character, that character's chosen action and target cell. When an
 * action is picked, it shows the panel, ticks the matching button in createdActions, and writes a
 * name, description and cost text chosen by Localization.language. Shot-type actions also work out
 * a hit percentage and a cover icon for the target cell, and many actions hide the confirm button
 * again. When nothing is picked, the panel is hidden and every tick is cleared.
 */
using UnityEngine;
using ApexSerialization;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public partial class InterfaceManager : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the whole panel on every call rather than tracking what changed, so it gives the
    /// same result however often it runs for the same state. Each open refresh first puts the
    /// shared widgets into a base state: confirm button on, panel on, accuracy text empty and cover
    /// icon off. The action branch then overrides only the widgets it cares about. Nothing is
    /// returned; all output goes into the label, button, texture and tooltip fields this partial
    /// class holds.
    /// </summary>
    public void RefreshChosenActionPanel()
    {

        // The panel opens only when all three tests pass: the player has control, a character is
        // selected, and its action is not None. chosenCharacter is tested with Unity's object
        // truth check, so a destroyed character counts as missing. Because && stops at the first
        // false test, chosenAction is never read when there is no character.
        if (BattleManager.instance.haveControl && BattleManager.instance.chosenCharacter && BattleManager.instance.chosenCharacter.chosenAction != ChosenAction.None)
        {
            // Turned on here as the default for every action. The branches for area, ground-target
            // and several self abilities turn it off again further down, so its final state
            // depends on which case ran in this call.
            confirmButton.SetActive(true);
            // The panel root must be on before its child labels are filled in; the closing branch
            // at the end is the only place that hides it.
            chosenActionGo.SetActive(true);
            // Moves the enemies-in-sight block up to y = 218 so it sits clear of the open panel;
            // the closing branch puts it back at y = 64. Both are absolute positions, so repeated
            // refreshes never shift it further.
            enemiesInSightGo.transform.localPosition = new Vector3(0, 218f);
            // createdActions is walked by index and compared with the character's availableActions
            // list by position, so both lists must hold their entries in the same order for the
            // tick to land on the right button.
            for (int i = 0; i < createdActions.Count; i++)
            {
                // Each action button must keep its tick sprite as its fourth child (index 3).
                // GetChild throws if a button has fewer than four children, and GetComponent gives
                // null if that child carries no UISprite, which would then fail on the next line.
                UISprite tick = createdActions[i].transform.GetChild(3).GetComponent<UISprite>();
                // IndexOf returns the first position of the chosen action, or -1 when it is
                // absent. For example, with availableActions = [Attack, Overwatch, Reload] and
                // Reload chosen, it gives 2, so only button 2 shows a tick. An action missing from
                // the list ticks no button, and an action listed twice ticks only its first
                // button.
                tick.enabled = BattleManager.instance.chosenCharacter.availableActions.IndexOf(BattleManager.instance.chosenCharacter.chosenAction) == i;
            }

            // Cleared before the switch so that actions with no hit chance, such as Overwatch,
            // drones and grenades, show no percentage left over from an earlier refresh. Only the
            // shot-type branches (Attack, Barrage, CalculatedShot, OneMinigun, FuriousAttack,
            // AimedShot) write it again.
            accuracyActionLabel.text = string.Empty;
            // Hidden for the same reason. Each branch that shows the target's cover turns it back
            // on just before it sets the texture, tint and tooltip.
            enemyCoverInfo.SetActive(false);

            // One case for each ChosenAction value handled here. A value with no case leaves the
            // name, description and cost labels holding whatever an earlier call wrote, with only
            // the reset widgets above changed.
            switch (BattleManager.instance.chosenCharacter.chosenAction)
            {
                // Plain weapon attack: localized text with a cost taken from the current weapon,
                // then the hit chance toward cellToAttack and a cover icon for that cell.
                case ChosenAction.Attack:
                    // None of the language switches in this method has a default. A
                    // Localization.language value other than the six names matched here (English,
                    // Russian, Chinese, French, German, Spanish) updates no text for the action,
                    // and the labels keep their previous contents.
                    switch (Localization.language)
                    {
                        // Several English cases put two or three assignments on one line; each
                        // still ends with its own break before the next language label.
                        case "English": actionNameLabel.text = "Attack"; actionDescriptionLabel.text = "Attack the enemy with the chosen weapon";
                            // The cost is built from currentWeapon.turnsNeed by string
                            // concatenation, so a turnsNeed of 2 gives "-2AP" and 0 gives "-0AP".
                            // currentWeapon must not be null here, or the branch throws before any
                            // accuracy is shown.
                            apCostLabel.text = "-" + BattleManager.instance.chosenCharacter.currentWeapon.turnsNeed + "AP";
                            break;
                        // The Russian branches across this method use their own action-point
                        // abbreviation in place of "AP", but with the same number and sign.
                        case "Russian":
                            actionNameLabel.text = "Атака";
                            actionDescriptionLabel.text = "Атаковать врага текущим оружием";
                            // Same turnsNeed value as the English line; only the unit text
                            // differs.
                            apCostLabel.text = "-" + BattleManager.instance.chosenCharacter.currentWeapon.turnsNeed + "ОД";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "攻击";
                            actionDescriptionLabel.text = "使用所选武器攻击敌人";
                            apCostLabel.text = "-" + BattleManager.instance.chosenCharacter.currentWeapon.turnsNeed + "AP";
                            break;
                        case "French":
                            actionNameLabel.text = "attaque";
                            actionDescriptionLabel.text = "Attaque l’ennemi avec l’arme sélectionnée";
                            apCostLabel.text = "-" + BattleManager.instance.chosenCharacter.currentWeapon.turnsNeed + "AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Angreifer";
                            actionDescriptionLabel.text = "Greife den Feind mit der gewählten Waffe an";
                            apCostLabel.text = "-" + BattleManager.instance.chosenCharacter.currentWeapon.turnsNeed + "AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Ataque";
                            actionDescriptionLabel.text = "Ataca al enemigo con el arma seleccionada";
                            apCostLabel.text = "-" + BattleManager.instance.chosenCharacter.currentWeapon.turnsNeed + "AP";
                            break;
                    }
                    float attackAccuracy = 100f;
                    // The figure shown comes straight from the character's GetAccuracy for the
                    // target cell, with no further modifier in this branch. It is rounded and
                    // clamped only when written into the label further down.
                    attackAccuracy = BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.cellToAttack);

                    // Turned on before the cover switch so the icon is visible even if the cover
                    // value matches none of the three cases; in that case it keeps the texture and
                    // tooltip from its last use.
                    enemyCoverInfo.SetActive(true);
                    // CoverFrom is asked about the target cell as seen from the attacker's current
                    // cell, so the same enemy can show different cover depending on where the
                    // attacker stands. coverInfosTextures must hold at least three textures: index
                    // 0 for no cover, 1 for small and 2 for big.
                    switch (BattleManager.instance.CoverFrom(BattleManager.instance.chosenCharacter.cellToAttack, BattleManager.instance.chosenCharacter.currentCell).cover)
                    {
                        // Each case here sets four things together: icon texture, icon tint,
                        // tooltip text, and the separate accuracyCoverRedLabel with matching text
                        // and color. Keep all four in step when adding a cover level.
                        case Cover.None:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[0];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.green;
                            // The tooltip and red label are fixed strings. They are not derived
                            // from attackAccuracy or from any value in this method, so they read
                            // the same whatever the computed percentage is.
                            enemyCoverInfo.GetComponent<Tooltip>().text = "No cover \n +25% accuracy";
                            // accuracyCoverRedLabel is written only in this branch and the minigun
                            // branch. Other actions that show cover leave it with the text and
                            // color from the last time one of these two ran.
                            accuracyCoverRedLabel.text = "+25%";
                            accuracyCoverRedLabel.color = Color.green;
                            break;
                        // Small cover uses the second texture with a yellow tint; the tint is
                        // applied to the UITexture, so the icon artwork itself can be neutral.
                        case Cover.Small:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[1];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.yellow;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Half cover \n -40% accuracy";
                            accuracyCoverRedLabel.text = "-40%";
                            accuracyCoverRedLabel.color = Color.yellow;
                            break;
                        // Big cover uses the third texture with a red tint, mirrored on the red
                        // label.
                        case Cover.Big:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[2];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.red;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Full cover \n -80% accuracy";
                            accuracyCoverRedLabel.text = "-80%";
                            accuracyCoverRedLabel.color = Color.red;
                            break;
                    }
                    // Mathf.RoundToInt followed by Mathf.Clamp keeps the text within 0 to 100:
                    // 87.6 shows "88%", 123 shows "100%" and -7 shows "0%". Only the label is
                    // clamped; attackAccuracy itself is left unchanged.
                    accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(attackAccuracy), 0, 100) + "%";

                    // Confirm button stays on for a plain attack, since nothing in this branch
                    // turns it off.
                    break;
                // Overwatch is a text-only case. The accuracy label stays empty and the cover icon
                // hidden from the reset above, and the confirm button stays visible.
                case ChosenAction.Overwatch:
                    // Each language case writes all three labels, so a language switch leaves no
                    // label from another language behind for this action.
                    switch (Localization.language)
                    {
                        // Overwatch's cost text is an end-of-turn notice rather than an AP number,
                        // so no character data is read in this branch.
                        case "English": actionNameLabel.text = "Overwatch"; actionDescriptionLabel.text = "Attacks first enemy, that moves in the next turn";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Надзор";
                            actionDescriptionLabel.text = "Атакует первого врага, который двигается в следующем ходу";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "侦查";
                            actionDescriptionLabel.text = "攻击第一个敌人，在下一个回合中移动";
                            apCostLabel.text = "回合结束";
                            break;
                        case "French":
                            actionNameLabel.text = "surveillance";
                            actionDescriptionLabel.text = "Attaque le premier ennemi qui se déplace au prochain tour";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Overwatch";
                            actionDescriptionLabel.text = "Greift den ersten Feind an, welcher sich in der nächsten Runde bewegt";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Overwatch";
                            actionDescriptionLabel.text = "Ataca al primer enemigo que se mueva en el siguiente turno.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Leaving the branch without touching confirmButton keeps it in the visible
                    // state set at the top.
                    break;
                // Teleportation shows fixed text, then hides the confirm button that the top of
                // the method switched on.
                case ChosenAction.Teleportation:
                    // Unlike most switches here, this one lists French and German before Chinese;
                    // case order has no effect in a C# string switch.
                    switch (Localization.language)
                    {
                        case "English": actionNameLabel.text = "Teleportation"; actionDescriptionLabel.text = "Teleports soldier to chosen cell";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Телепортация";
                            actionDescriptionLabel.text = "Телепортирует солдата в выбранное место";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Teleportation";
                            actionDescriptionLabel.text = "Teleports soldier to chosen cell";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Teleportation";
                            actionDescriptionLabel.text = "Teleports soldier to chosen cell";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "隐形传输";
                            actionDescriptionLabel.text = "传送士兵";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Teletransportación";
                            actionDescriptionLabel.text = "Teletransporta soldado a celda elegida";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Done after the text so the panel still shows the action's description and
                    // cost while the confirm button is hidden. The next open refresh turns the
                    // button on again before any branch runs.
                    confirmButton.SetActive(false);
                    break;
                // Accelerate keeps the confirm button and shows a fixed zero-AP cost in every
                // language.
                case ChosenAction.Accelerate:
                    switch (Localization.language)
                    {
                        case "English":
                            // Fixed strings only; the speed bonus and duration in the text are
                            // literals and are not read from any game value.
                            actionNameLabel.text = "Accelerate"; actionDescriptionLabel.text = "Increases speed by 2 for 3 turns";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Ускорение";
                            actionDescriptionLabel.text = "Увеличивает скорость на 2 на 3 хода";
                            // Zero cost written with the Russian AP abbreviation, as in the other
                            // Russian cost labels.
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "accélérer";
                            actionDescriptionLabel.text = "+2 vitesse";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "beschleunigen";
                            actionDescriptionLabel.text = "+2 Geschwindigkeit";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "加速";
                            actionDescriptionLabel.text = "将速度提高2，持续3回合";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Acelerar";
                            actionDescriptionLabel.text = "Aumenta la velocidad en 2 durante 3 turnos.";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    // Confirm button remains on: Accelerate is not among the branches that hide
                    // it.
                    break;
                // Grenade text embeds two values worked out from the character at refresh time: a
                // damage figure and a focus cost.
                case ChosenAction.ThrowGrenade:
                    // If the character's level or focusRequirementsKoef changes, the text only
                    // updates on the next call to this method.
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage is 20 + level × 5 in integer math, so level 3 gives 35. The
                            // parentheses matter: without them the string concatenation would
                            // append 20 and then the product as separate digits, giving "2015" for
                            // level 3. Focus is 75 × focusRequirementsKoef as a float, so 0.5
                            // prints "37.5" and 1 prints "75". The bracketed hex tag opens a
                            // colored span and [-] closes it.
                            actionNameLabel.text = "Grenade"; actionDescriptionLabel.text = "Throws grenade that damages all enemies in radius for " + (20 + BattleManager.instance.chosenCharacter.charact.level * 5) + " dmg \n [FFFF00]" + 75f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Граната";
                            // Same damage and focus formulas as the English text, with the numbers
                            // placed mid-sentence.
                            actionDescriptionLabel.text = "Кидает гранату которая наносит " + (20 + BattleManager.instance.chosenCharacter.charact.level * 5) + " урона всем врагам в радиусе\n [FFFF00]" + 75f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " фокуса[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Grenade";
                            // Same formulas again; the focus unit word differs but the value is
                            // the same 75 × focusRequirementsKoef.
                            actionDescriptionLabel.text = "Grenade. Lance une grenade qui inflige " + (20 + BattleManager.instance.chosenCharacter.charact.level * 5) + " dégâts à tous les ennemis dans le rayon. dmg \n [FFFF00]" + 75f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Granate";
                            actionDescriptionLabel.text = "Granate. Wirft eine Granate, die " + (20 + BattleManager.instance.chosenCharacter.charact.level * 5) + " Schaden allen Gegnern im Radius zufügt dmg \n [FFFF00]" + 75f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "手榴弹";
                            // Damage uses the level formula and focus the factor formula, as in
                            // the English branch.
                            actionDescriptionLabel.text = "投掷手榴弹会对半径范围内的所有敌人造成" + (20 + BattleManager.instance.chosenCharacter.charact.level * 5) + " 点伤害。 \n [FFFF00]" + 75f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Granada.";
                            // Here the damage number is part of the literal; only the focus cost
                            // is computed from focusRequirementsKoef.
                            actionDescriptionLabel.text = "Lanza una granada que afecta a todos los enemigos en el rango por 25 de daño. \n [FFFF00]" + 75f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Hidden after the text is written. Grenade throwing is one of the actions
                    // that leave the panel without a confirm button.
                    confirmButton.SetActive(false);
                    break;
                // Flamethrower text is fixed in all languages; this branch computes no accuracy or
                // cover and reads no character values.
                case ChosenAction.FlamethrowerAttack:
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage in the description is a literal, not derived from the weapon
                            // or character.
                            actionNameLabel.text = "Shoot flamethrower"; actionDescriptionLabel.text = "Shoots flame that damages all enemies in an area, deals 10 damage and sets them on fire";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Выстрелить огнеметом";
                            actionDescriptionLabel.text = "Стреляет огнеметом, наносит урон всем врагам в радиусе и поджигает их";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "tirer un lance-flammes";
                            actionDescriptionLabel.text = "Projette des flammes qui infligent 10 dégâts aux ennemis dans la zone et les brûlent";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "schieße einen Flammenwerfer";
                            actionDescriptionLabel.text = "Schießt eine Flamme ab, welche allen Gegnern in der Umgebung 10 Schaden zufügt und sie in Brand setzt";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "喷火器";
                            actionDescriptionLabel.text = "射击会伤害区域内所有敌人的火焰，造成10点伤害并使其着火";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Disparar lanzallamas";
                            actionDescriptionLabel.text = "Dispara una llama que causa daño a todos los enemigos en el área. Causando 10 de daño y prendiéndolos en fuego.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Confirm button off, as for the other area-effect actions.
                    confirmButton.SetActive(false);
                    break;
                // Suppressing fire: fixed text and the confirm button hidden; no hit chance is
                // shown even though it attacks.
                case ChosenAction.SupressingFire:
                    switch (Localization.language)
                    {
                        case "English":
                            // The description names no damage or accuracy numbers, so nothing here
                            // depends on game state.
                            actionNameLabel.text = "Supressing fire"; actionDescriptionLabel.text = "Attacks all enemies in radius";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Подавляющий огонь";
                            actionDescriptionLabel.text = "Стреляет по всем врагам в радиусе";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "éteindre le feu";
                            actionDescriptionLabel.text = "attaques dans le rayon";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Feuer unterdrücken";
                            actionDescriptionLabel.text = "Angriffe im Radius";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "压制";
                            actionDescriptionLabel.text = "攻击所有目标";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Suprimiendo el fuego";
                            actionDescriptionLabel.text = "Ataca a los enemigos en radio";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Same confirm-button rule as Flamethrower.
                    confirmButton.SetActive(false);
                    break;
                // Sub-barrel grenade: fixed text with literal damage, accuracy and speed figures,
                // then the confirm button hidden.
                case ChosenAction.GrenadeSub:
                    switch (Localization.language)
                    {
                        case "English":
                            // The trailing \n adds an empty line at the end of the label; several
                            // descriptions end this way.
                            actionNameLabel.text = "Sub-barrel grenade"; actionDescriptionLabel.text = "Shoots grenade that damages all enemies in radius for 5 dmg, and reduces their accuracy by 30% and speed by 2 \n";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Граната";
                            actionDescriptionLabel.text = "Стреляет гранатой которая наносит 5 урона всем врагам в радиусе, снижает меткость на 30% и скорость на 2";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "tirer une grenade";
                            actionDescriptionLabel.text = "Lance une grenade qui inflige 5 dégâts aux ennemis dans le rayon, réduit leur précision de 30% et leur vitesse de 2";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "eine Granate abschießen";
                            actionDescriptionLabel.text = "Schießt eine Granate ab, welche allen Gegnern im Radius 5 Schaden zufügt und deren Genauigkeit um 30% und Geschwindigkeit um 2 verringert wird";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "手榴弹";
                            actionDescriptionLabel.text = "射击手榴弹会对半径范围内的所有敌人造成5 点伤害，并使其精确度降低30％，速度降低2点\n";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Granada sub-barril";
                            actionDescriptionLabel.text = "Dispara una granada que causa 5 de daño a todos los enemigos en el rango, además de reducir su precisión por 30% y velocidad por 2. \n";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Confirm button off after the text, as in the other grenade branches.
                    confirmButton.SetActive(false);
                    break;
                // Barrage shows a focus cost based on focusRequirementsKoef and a hit chance 20
                // points below GetAccuracy, with the cover icon for the target.
                case ChosenAction.Barrage:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Barrage";
                            // Focus cost is 100 × focusRequirementsKoef, so a factor of 0.5 prints
                            // "50" and 1 prints "100". The damage cap in the text is a literal.
                            actionDescriptionLabel.text = "Shoots all remaining ammo to target with 20% accuracy decrease (200 damage max)\n [FFFF00]" + 100f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Заградительный огонь";
                            actionDescriptionLabel.text = "Выстреливает всю оставшуются аммуницию в цель с 20% штрафом к точности (200 урона макс)\n [FFFF00]" + 100f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Barrage";
                            actionDescriptionLabel.text = "Barrage. Tire les munitions restantes sur la cible avec une précision diminuée de 20%\n [FFFF00]" + 100f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Sperrfeuer";
                            actionDescriptionLabel.text = "Sperrfeuer. Schießt die gesamte verbleibende Munition mit einer um 20% verringerten Genauigkeit auf das Ziel\n [FFFF00]" + 100f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "弹幕";
                            actionDescriptionLabel.text = "将所有剩余的弹药射向目标，准确度降低20％。\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Bombardeo. ";
                            actionDescriptionLabel.text = "Dispara toda la munición restante al objetivo con 20% de disminución en precisión. \n [FFFF00]" + 100f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // The percentage computed below uses the same target cell that the cover
                    // lookup uses, so both describe the same enemy.
                    float barrageAccuracy = 100f;
                    // Subtracts a flat 20 points from GetAccuracy. For example, 65 gives 45, shown
                    // as "45%"; 15 gives -5, which the clamp further down shows as "0%".
                    barrageAccuracy = BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.cellToAttack) - 20;

                    // Shown before the cover switch; if the cover value matches no case, the icon
                    // keeps its last texture and tint.
                    enemyCoverInfo.SetActive(true);
                    // Same cover lookup as Attack, but this switch sets only the icon, tint and
                    // tooltip. accuracyCoverRedLabel is not touched here and keeps its previous
                    // text and color.
                    switch (BattleManager.instance.CoverFrom(BattleManager.instance.chosenCharacter.cellToAttack, BattleManager.instance.chosenCharacter.currentCell).cover)
                    {
                        case Cover.None:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[0];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.green;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "No cover \n +25% accuracy";
                            break;
                        case Cover.Small:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[1];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.yellow;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Half cover \n -40% accuracy";
                            break;
                        case Cover.Big:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[2];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.red;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Full cover \n -80% accuracy"; break;
                    }
                    // Written after the cover switch. The order does not matter, because the cover
                    // cases neither read nor change barrageAccuracy.
                    accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(barrageAccuracy), 0, 100) + "%";

                    break;
                // Calculated shot adds a bonus read from CyborgCreatorManager.instance.aimed on
                // top of GetAccuracy, then shows the cover icon.
                case ChosenAction.CalculatedShot:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Calculated shot";
                            // Energy cost here is a literal 25 inside the string, not scaled by
                            // any factor.
                            actionDescriptionLabel.text = "Attacks enemy with accuracy and crit chance increase\n [FFFF00]25 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Рассчитанный выстрел";
                            actionDescriptionLabel.text = "Атакует цель с увеличенной точностью и шансом критического урона\n [FFFF00]25 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Tir calculé";
                            actionDescriptionLabel.text = "Tir calculé. Tire sur la cible avec +20% de précision et +15% chances de crit.\n [FFFF00]25 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Berechneter Schuss";
                            actionDescriptionLabel.text = "Berechneter Schuss. Schusstreffer mit + 20% Genauigkeit und + 15% Chance auf kritische Treffer\n [FFFF00]25 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "计算射击";
                            actionDescriptionLabel.text = "目标射程精度为+ 20％，暴击几率为+ 15％\n [FFFF00]25 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Disparo calculado. ";
                            actionDescriptionLabel.text = "Dispara al objetivo con +20% de precisión y +15% de crítico.\n [FFFF00]25 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // The value shown in this branch comes from the two steps below: GetAccuracy,
                    // then the aimed bonus.
                    float accuracy = 100f;
                    // Read from the chosen character for its current target cell, exactly as in
                    // the Attack branch.
                    accuracy = BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.cellToAttack);
                    // aimed selects the bonus: 0 adds nothing, 1 adds 20, 2 adds 30 and 3 adds 40.
                    // Any other value also adds nothing, since there is no default. For example,
                    // GetAccuracy 75 with aimed 2 gives 105, which the clamp below shows as
                    // "100%".
                    switch (CyborgCreatorManager.instance.aimed)
                    {
                        case 0:
                            break;
                        case 1:
                            // Each step of aimed raises the bonus: 20 at level 1, then 10 more per
                            // level up to 40 at level 3.
                            accuracy += 20;
                            break;
                        case 2:
                            accuracy += 30;
                            break;
                        case 3:
                            accuracy += 40;
                            break;
                    }
                    // Written before the cover icon in this branch. Both steps read only the
                    // character's state and change nothing the other uses, so their order does not
                    // affect the output.
                    accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(accuracy), 0, 100) + "%";

                    // Cover icon shown for the target, as in Attack and Barrage.
                    enemyCoverInfo.SetActive(true);
                    // Icon-only cover switch, as in Barrage: accuracyCoverRedLabel is left as it
                    // was.
                    switch (BattleManager.instance.CoverFrom(BattleManager.instance.chosenCharacter.cellToAttack, BattleManager.instance.chosenCharacter.currentCell).cover)
                    {
                        case Cover.None:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[0];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.green;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "No cover \n +25% accuracy";
                            break;
                        case Cover.Small:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[1];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.yellow;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Half cover \n -40% accuracy";
                            break;
                        case Cover.Big:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[2];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.red;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Full cover \n -80% accuracy"; break;
                    }
                    break;
                // Mobile cover shows a focus cost scaled by focusRequirementsKoef and then hides
                // the confirm button.
                case ChosenAction.MobileCover:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Mobile Cover";
                            // Focus cost is 20 × focusRequirementsKoef, so a factor of 1.5 prints
                            // "30". The duration is a literal.
                            actionDescriptionLabel.text = "Creates a mobile cover for 10 turns \n [FFFF00]" + 20f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Переносное укрытие";
                            actionDescriptionLabel.text = "Создает укрытие на 10 ходов\n [FFFF00]" + 20f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " фокуса[-]";
                            apCostLabel.text = "-1ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Couverture mobile.";
                            actionDescriptionLabel.text = " Crée une couverture mobile pour 10 tours \n [FFFF00]" + 20f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " énergie[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Mobile Deckung.";
                            actionDescriptionLabel.text = " Erstellt eine mobile Deckung für 10 Runden \n [FFFF00]" + 20f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " Energiepunkte[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "移动防护罩";
                            actionDescriptionLabel.text = "创建移动防护罩10回合\n [FFFF00]" + 20f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Cobertura móvil.";
                            actionDescriptionLabel.text = " Crea una cobertura móvil por 10 turnos. \n [FFFF00]" + 20f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "-1AP";
                            break;
                    }
                    // Hidden even though the cost text is a single AP, so the confirm button does
                    // not follow the cost shown.
                    confirmButton.SetActive(false);
                    break;
                // OneRocket and RocketShot below show the same name and layout, but the damage
                // literal differs: 40 here and 20 in RocketShot. Both hide the confirm button.
                case ChosenAction.OneRocket:
                    switch (Localization.language)
                    {
                        case "English":
                            // All six languages use the same fixed damage figure for this action.
                            actionNameLabel.text = "Fire rocket"; actionDescriptionLabel.text = "Shoots rocket that damages all enemies in radius for 40 dmg";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Ракета";
                            actionDescriptionLabel.text = "Стреляет ракетой которая наносит 40 урона всем врагам в радиусе";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "fusée";
                            actionDescriptionLabel.text = "Tire des roquettes qui infligent 40 dégâts à tous les ennemis à portée";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Rakete";
                            actionDescriptionLabel.text = "Schießt eine Rakete ab, welche 40 Schaden allen Gegnern im Radius zufügt";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "火箭";
                            actionDescriptionLabel.text = "射击火箭，对半径范围内的所有敌人造成40 点伤害";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dispara un misil";
                            actionDescriptionLabel.text = "Dispara un misil que causa 40 de daño a todos los enemigos en el radio.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Second rocket action; everything matches OneRocket except the damage literal in
                // each language.
                case ChosenAction.RocketShot:
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage literal 20; nothing in this branch reads the weapon or
                            // character.
                            actionNameLabel.text = "Fire rocket"; actionDescriptionLabel.text = "Shoots rocket that damages all enemies in radius for 20 dmg";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Ракета";
                            actionDescriptionLabel.text = "Стреляет ракетой которая наносит 20 урона всем врагам в радиусе";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "fusée";
                            actionDescriptionLabel.text = "Tire des roquettes qui infligent 20 dégâts à tous les ennemis à portée";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Rakete";
                            actionDescriptionLabel.text = "Schießt eine Rakete ab, welche 20 Schaden allen Gegnern im Radius zufügt";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "火箭";
                            actionDescriptionLabel.text = "射击火箭，对半径范围内的所有敌人造成20 点伤害";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dispara un misil";
                            actionDescriptionLabel.text = "Dispara un misil que causa 20 de daño a todos los enemigos en el radio.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Minigun shows a fixed hit chance together with the full cover display, including
                // the red cover label.
                case ChosenAction.OneMinigun:
                    switch (Localization.language)
                    {
                        case "English":
                            // Per-bullet damage in the text is a literal.
                            actionNameLabel.text = "Fire minigun"; actionDescriptionLabel.text = "Shoots minigun that deals 10 damage per bullet";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Выстрелить пулеметом";
                            actionDescriptionLabel.text = "Стреляет пулеметом который наносит по 10 урона за пулю";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "minigun";
                            actionDescriptionLabel.text = "tirer minigun";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "minigun";
                            actionDescriptionLabel.text = "schieße eine Minigun";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "机枪";
                            actionDescriptionLabel.text = "用大炮攻击";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Ametralladora de fuego";
                            actionDescriptionLabel.text = "Dispara minigun que causa 10 daños por bala";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // The percentage in this branch is not computed from the character; see the
                    // next assignment.
                    float minigunAccuracy = 100f;
                    // The minigun hit chance is a fixed 90 instead of a GetAccuracy call, so it
                    // shows "90%" whatever the target or cover.
                    minigunAccuracy = 90;

                    // Cover icon turned on for the target cell, as in Attack.
                    enemyCoverInfo.SetActive(true);
                    // Full cover switch like Attack's, including accuracyCoverRedLabel. The red
                    // label changes with cover while the percentage stays at 90.
                    switch (BattleManager.instance.CoverFrom(BattleManager.instance.chosenCharacter.cellToAttack, BattleManager.instance.chosenCharacter.currentCell).cover)
                    {
                        case Cover.None:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[0];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.green;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "No cover \n +25% accuracy";
                            // Together with Attack, this is the only place that writes
                            // accuracyCoverRedLabel, so its text and color here carry over to
                            // later refreshes of actions that do not set it.
                            accuracyCoverRedLabel.text = "+25%";
                            accuracyCoverRedLabel.color = Color.green;
                            break;
                        case Cover.Small:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[1];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.yellow;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Half cover \n -40% accuracy";
                            accuracyCoverRedLabel.text = "-40%";
                            accuracyCoverRedLabel.color = Color.yellow;
                            break;
                        case Cover.Big:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[2];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.red;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Full cover \n -80% accuracy";
                            accuracyCoverRedLabel.text = "-80%";
                            accuracyCoverRedLabel.color = Color.red;
                            break;
                    }
                    // RoundToInt and Clamp leave the fixed 90 unchanged, giving "90%".
                    accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(minigunAccuracy), 0, 100) + "%";

                    break;
                // Drone actions set text only: the confirm button stays visible and no accuracy or
                // cover is shown. Their energy costs are literal numbers inside the strings.
                case ChosenAction.DroneProtector:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Protection drone";
                            // Energy costs use a different literal color tag from the focus costs
                            // above, and rage costs use a third one further down. Each tag is
                            // closed by [-].
                            actionDescriptionLabel.text = "Assigns a drone that will block attacks \n [64FFFF]30 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Защитный дрон";
                            actionDescriptionLabel.text = "Назначает дрона который будет блокировать атаки \n [64FFFF]30 энергии[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Drone de protection.";
                            actionDescriptionLabel.text = " Assigne un drone à un soldat allié qui bloquera 1 attaque le visant puis explosera. \n [64FFFF]30 énergie[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Schutzdrohne. ";
                            actionDescriptionLabel.text = "Weist dem verbündeten Soldaten eine Drohne zu, welche 1 eingehenden Angriff blockiert und dann explodiert \n [64FFFF]30 Energiepunkte[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "无人机保护。";
                            actionDescriptionLabel.text = "将一架无人机分配给盟军士兵，这将阻止1次入侵，然后爆炸。 \n [64FFFF]30 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dron protector.";
                            actionDescriptionLabel.text = " Asigna un dron a un soldado aliado que bloquea 1 de ataque y luego explota. \n [64FFFF]30 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    // No confirm-button change, so drone assignment keeps the default visible
                    // button.
                    break;
                // Charger drone: same text-only handling as the protection drone, with its own
                // literal energy figure.
                case ChosenAction.DroneCharger:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Charger drone";
                            // The restored amount is not stated in this English text; only the
                            // cost literal is shown.
                            actionDescriptionLabel.text = "Assigns a drone that will restore energy \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Зарядный дрон";
                            actionDescriptionLabel.text = "Назначает дрона который будет восстанавливать энергию \n [64FFFF]40 энергии[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Drone de rechargement";
                            actionDescriptionLabel.text = " Assigne un drone à un soldat allié qui restaure 5 énergie/30 concentration/20 rage à la cible chaque tour jusqu’à 3 fois puis explose.  \n [64FFFF]40 énergie[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Aufgeladene Drohne.";
                            actionDescriptionLabel.text = " Weist dem Verbündeten eine Drohne zu, welche dem Ziel bis zu dreimal pro Runde 5 Energie / 30 Fokus / 20 Wut zurückgibt und dann explodiert.  \n [64FFFF]40 Energiepunkte[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "无人机蓄能";
                            actionDescriptionLabel.text = "将无人机指定给盟友，每次恢复5点能量/ 30焦点/ 20怒气，然后爆炸。40点能量\n [64FFFF]40 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dron restaurador. ";
                            actionDescriptionLabel.text = "Asigna un dron a un aliado que restaura 5 de energia/30 concentración/20 furia cada turno, hasta 3 veces y que luego explota. 40 energias\n [64FFFF]40 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    break;
                // Assault drone: text-only, confirm button stays visible.
                case ChosenAction.DroneShooter:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Assault drone";
                            // Cost literal 25 inside the colored span.
                            actionDescriptionLabel.text = "Assigns a drone that will shoot the same target \n [64FFFF]25 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Штурмовой дрон";
                            actionDescriptionLabel.text = "Назначает дрона который будет стрелять по той же цели \n [64FFFF]25 энергии[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Drone d’assaut.";
                            actionDescriptionLabel.text = " Assigne un drone à un soldat allié qui tirera sur la même cible en infligeant 7-15 dégâts jusqu’à 3 fois avant d’exploser. \n [64FFFF]25 énergie[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Angriffsdrohne.";
                            actionDescriptionLabel.text = " Weist dem verbündeten Soldaten eine Drohne zu, welche dasselbe Ziel bis zu dreimal mit 7-15 Schadenspunkten beschießt und danach explodiert \n [64FFFF]25 Energiepunkte[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "无人机突击。";
                            actionDescriptionLabel.text = "将一架无人机分配给盟军士兵，射击同一目标造成7-15点伤害，最多3次，然后爆炸。 \n [64FFFF]25 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dron de asalto. ";
                            actionDescriptionLabel.text = "Asigna un dron a un soldado aliado, que dispara al mismo objetivo causando 7-15 de daño hasta 3 veces y que luego explota. \n [64FFFF]25 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    break;
                // Destroy drones: text-only, with an end-of-turn cost label; the confirm button
                // stays visible.
                case ChosenAction.DroneSuicide:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Destroy drones";
                            // Cost literal 40; the effects of destroying drones are only
                            // described, not computed.
                            actionDescriptionLabel.text = "Destroys all drones and applies different effects \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Уничтожить дроны";
                            actionDescriptionLabel.text = "Уничтожает все дроны и назначает различные эффекты \n [64FFFF]40 энергии[-]";
                            apCostLabel.text = "Конец хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Auto-destruction.";
                            actionDescriptionLabel.text = " Détruit tous les drones assignés et applique différents effets.  \n [64FFFF]40 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Selbstzerstörung.";
                            actionDescriptionLabel.text = " Zerstört alle zugewiesenen Drohnen und wendet verschiedene Effekte an.  \n [64FFFF]40 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "自毁。销毁所有指定的无人机并应用不同的效果";
                            actionDescriptionLabel.text = "。无人机保护：暂时增加护甲和闪避。无人机突击：增加伤害。无人机弹压：目标昏迷1回合。蓄能无人机：恢复能量并治愈目标。 40点能量 \n [64FFFF]40 энергии[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Auto-destrucción.";
                            actionDescriptionLabel.text = " Destruye todos los drones asignados, aplicando difentes efectos. Dron protector: Aumenta la armadura y la evasión temporalmente. Dron tirador: incrementa el daño. Dron supresor: aturde el objetivo por 1 turno. Drones de carga: restaura energia y cura al objetivo. 40 energias \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Heavy assault drone: same handling as the assault drone with a larger literal
                // cost.
                case ChosenAction.HeavyDrone:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Heavy assault drone";
                            // Same description as the assault drone; only the name and cost
                            // literal differ.
                            actionDescriptionLabel.text = "Assigns a drone that will shoot the same target \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Тяжелый штурмовой дрон";
                            actionDescriptionLabel.text = "Назначает дрона который будет стрелять по той же цели \n [64FFFF]40 энергии[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Drone d’assaut lourd.";
                            actionDescriptionLabel.text = " Assigne un drone à un soldat allié qui tirera sur la même cible en infligeant 35-50 dégâts jusqu’à 3 fois puis explose.  \n [64FFFF]40 énergie[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Schwere Angriffsdrohne.";
                            actionDescriptionLabel.text = " Weist dem verbündeten Soldaten eine Drohne zu, welche dasselbe Ziel bis zu dreimal mit 35-50 Schaden beschießt und dann explodiert.  \n [64FFFF]40 Energiepunkte[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "重型突击无人机。";
                            actionDescriptionLabel.text = "将一架无人机分配给盟军士兵，射击同一目标可造成35-50点伤害，最多3次，然后爆炸。 \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dron de artillería pesada. ";
                            actionDescriptionLabel.text = "Asigna un dron a un soldado aliado, el cual disparará a un mismo objetivo causando 35-50 de daño un máximo de 3 veces y que luego, explota. 25 energias \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    break;
                // Suppressing drone: text-only, confirm button stays visible.
                case ChosenAction.DroneShocker:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Suppressing drone";
                            // Cost literal 25 shown in the energy color tag.
                            actionDescriptionLabel.text = "Assigns a drone that will Attack the target \n [64FFFF]25 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Подавляющий дрон";
                            actionDescriptionLabel.text = "Назначает дрона который будет атаковать цель каждый ход \n [64FFFF]25 энергии[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Suppressing drone";
                            actionDescriptionLabel.text = "Assigns a drone that will Attack the target \n [64FFFF]25 énergie[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Suppressing drone";
                            actionDescriptionLabel.text = "Assigns a drone that will Attack the target \n [64FFFF]25 Energiepunkte[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "无人机弹压。";
                            actionDescriptionLabel.text = "将无人机分配给敌人，每次攻击都会造成5到10次伤害，最多3次，如果敌人死了就会飞向下一个敌人。 \n [64FFFF]25 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Dron supresor. ";
                            actionDescriptionLabel.text = "Asigna un dron al enemigo que lo atacará cada turno causando daño entre 5 y hasta 10, 3 veces. Si el enemigo muere, el dron vuela hacia otro. \n [64FFFF]25 energy[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    break;
                // Medkit: text-only with an end-of-turn cost; the confirm button stays visible.
                case ChosenAction.Medkit:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Use medkit";
                            // Heal percentage and energy cost are literals in the string.
                            actionDescriptionLabel.text = "Heals target for 60% of health. \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Аптечка";
                            actionDescriptionLabel.text = "Лечит цель на 60% здоровья. \n [64FFFF]40 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Medkit.";
                            actionDescriptionLabel.text = " Soigne 60% de santé de la cible. \n [64FFFF]40 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Medkit-Verwendung.";
                            actionDescriptionLabel.text = " Heilung erfolgt mit 60% der Gesundheit \n [64FFFF]40 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "使用医疗箱。";
                            actionDescriptionLabel.text = "恢复60％的健康 。 \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Usa kit de salud.";
                            actionDescriptionLabel.text = " Cura 60% de salud al objetivo. \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Psionic charge: text-only, confirm button stays visible.
                case ChosenAction.PsionicCharge:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Use psionic charge";
                            // The accuracy and damage bonuses named here are literals and do not
                            // change the panel's accuracy label.
                            actionDescriptionLabel.text = "Restores all action points to the ally and improves his accuracy on 10% and damage on 5\n [64FFFF]60 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Псионический рывок";
                            actionDescriptionLabel.text = "Восстанавливает все очки действия выбранному союзнику и улучшает его точность на 10% и урон на 5\n [64FFFF]60 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Charge psionique.";
                            actionDescriptionLabel.text = " Restaure tous les points d’action de l’allié, augmente sa précision de 10% et ses dégâts de 5\n [64FFFF]60 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Psionische Ladung.";
                            actionDescriptionLabel.text = " Stellt alle Aktionspunkte für den Verbündeten wieder her und erhöht seine Genauigkeit um 10% und seinen Schaden um 5\n [64FFFF]60 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "灵能提升。";
                            actionDescriptionLabel.text = "恢复盟友的所有行动点，并使他的准确度提高10％，伤害度提高5\n [64FFFF]60 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Carga psiónica. ";
                            actionDescriptionLabel.text = "Restaura todos los puntos de acción de un aliado, e incrementa su precisión en 10% y daño en 5.\n [64FFFF]60 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Mental attack shows a damage figure based on level in some languages and hides
                // the confirm button.
                case ChosenAction.MentalAttack:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Mental Attack";
                            // Damage is 15 + level × 4 in integer math, so level 5 gives 35. The
                            // parentheses keep it a single number; without them the concatenation
                            // would print "1520" for level 5.
                            actionDescriptionLabel.text = "Deals " + (15 + BattleManager.instance.chosenCharacter.charact.level * 4) + " damage to the enemy and applies 60 psi-pressure \n [64FFFF]20 energy[-]";
                            apCostLabel.text = "1AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Ментальная атака";
                            actionDescriptionLabel.text = "Наносит врагу " + (15 + BattleManager.instance.chosenCharacter.charact.level * 4) + " урона и наносит 60 пси-давления\n [64FFFF]20 энергии[-]";
                            apCostLabel.text = "1ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Attaque mentale. ";
                            actionDescriptionLabel.text = "Inflige 20 dégâts à l’ennemi et applique 60 de pression psi \n [64FFFF]20 énergie[-]";
                            apCostLabel.text = "1AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Geistige Attacke.";
                            actionDescriptionLabel.text = " Fügt dem Gegner 20 Schadenspunkte zu und übt einen Druck von 60 Psi aus \n [64FFFF]20 Energiepunkte[-]";
                            apCostLabel.text = "1AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "心理攻击";
                            actionDescriptionLabel.text = "对敌人造成" + (15 + BattleManager.instance.chosenCharacter.charact.level * 4) + "点伤害并施加60灵能压力 \n [64FFFF]20 energy[-]";
                            apCostLabel.text = "1AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Ataque mental.";
                            actionDescriptionLabel.text = " Causas 20 de daño al enemigo y aplica 60 de psico-presión. \n [64FFFF]20 energy[-]";
                            apCostLabel.text = "1AP";
                            break;
                    }
                    // Confirm button off, although the cost shown is one AP.
                    confirmButton.SetActive(false);
                    break;
                // Drain energy: fixed text in all languages, confirm button stays visible.
                case ChosenAction.DrainEnergy:
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage and restored energy are literals; no character values are
                            // read.
                            actionNameLabel.text = "Drain energy"; actionDescriptionLabel.text = "Deals 25 damage to the enemy and restores 60 energy of the character";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Высосать энергию";
                            actionDescriptionLabel.text = "Наносит 25 урона врагу и восстанавливает 60 энергии персонажу";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Drain d’énergie.";
                            actionDescriptionLabel.text = " Inflige 25 dégâts à l’ennemi et restaure 60 d’énergie au personnage";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Energie absaugen. ";
                            actionDescriptionLabel.text = "Fügt dem Feind 25 Schadenspunkte zu und stellt 60 Energie des Charakters wieder her";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "排出能量。";
                            actionDescriptionLabel.text = " 对敌人造成25点伤害并恢复该角色60点能量";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Drena energía.";
                            actionDescriptionLabel.text = " Causa 25 de daño al enemigo y restaura 60 de energía del personaje.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Knockout: text-only, confirm button stays visible.
                case ChosenAction.Knockout:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Knockout";
                            // Energy cost literal 40 inside the colored span.
                            actionDescriptionLabel.text = "Puts target in a trance. Any damage removes the effect \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Нокаут";
                            actionDescriptionLabel.text = "Погружает цель в транс. Любой урон снимает эффект\n [64FFFF]40 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Évanouissement.";
                            actionDescriptionLabel.text = " Met la cible en état de transe, les dégâts annulent cet effet \n [64FFFF]40 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Knockout.";
                            actionDescriptionLabel.text = " Versetzt das Ziel in Trance, jedoch hebt jeglicher Schaden diesen Effekt wieder auf \n [64FFFF]40 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "昏死";
                            actionDescriptionLabel.text = "将目标置于恍惚状态，任何伤害都会消除效果 \n [64FFFF]40 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Knockout.";
                            actionDescriptionLabel.text = " El objetivo entra en un estado de trance, cualquier daño remueve el efecto.\n [64FFFF]40 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Psi storm: fixed text, then the confirm button hidden like the other area
                // attacks.
                case ChosenAction.PsiStorm:
                    switch (Localization.language)
                    {
                        case "English":
                            // Base damage and energy cost are literals; the extra damage against
                            // targets under psi-pressure is only described here, not computed.
                            actionNameLabel.text = "Psi storm"; actionDescriptionLabel.text = "Deals 25 damage to all enemies in area, and deals additional damage if they have psi-pressure applied on them before \n [64FFFF]80 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Пси шторм";
                            actionDescriptionLabel.text = "Наносит 25 урона всем врагам в радиусе, и наносит дополнительный урон если на них до этого было наложено пси-давление\n [64FFFF]80 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Tempête psi.";
                            actionDescriptionLabel.text = " Inflige des dégâts à tous les ennemis dans la zone, inflige des dégâts additionnels si l’ennemi subit une pression psi [64FFFF]80 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Psi-Sturm.";
                            actionDescriptionLabel.text = " Fügt allen Gegnern in der Umgebung Schaden zu und fügt zusätzlichen Schaden bei, falls Psi-Druck ausgeübt wird [64FFFF]80 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "灵能风暴。";
                            actionDescriptionLabel.text = " 对该区域内的所有敌人造成伤害，如果敌人施加灵能压力，则可造成附加伤害 \n [64FFFF]80 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Psico-tormenta.";
                            actionDescriptionLabel.text = " Causa daño a todos los enemigos en el área, hace daño adicional si el enemigo tiene psico-presión aplicada. \n [64FFFF]80 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Confirm button off after the text.
                    confirmButton.SetActive(false);
                    break;
                // Mind control: text-only, confirm button stays visible.
                case ChosenAction.MindControl:
                    switch (Localization.language)
                    {
                        case "English":
                            // Cost literal 80; nothing in this branch depends on the target.
                            actionNameLabel.text = "Mind control"; actionDescriptionLabel.text = "Forces enemy to attack other enemies \n [64FFFF]80 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Контроль разума";
                            actionDescriptionLabel.text = "Заставляет врага атаковать других врагов\n [64FFFF]80 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Contrôle mental.";
                            actionDescriptionLabel.text = " Force l’ennemi à attaquer les autres ennemis [64FFFF]80 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Bewusstseinskontrolle.";
                            actionDescriptionLabel.text = " Zwingt den Feind, andere Feinde anzugreifen [64FFFF]80 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "精神控制。";
                            actionDescriptionLabel.text = " 强迫敌人攻击其他敌人 \n [64FFFF]80 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Control mental.";
                            actionDescriptionLabel.text = " Obliga a los enemigos a atacarse entre sí. \n [64FFFF]80 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Psionic regeneration: text-only, confirm button stays visible.
                case ChosenAction.PsionicRegeneration:
                    switch (Localization.language)
                    {
                        case "English":
                            // Heal percentage, duration and cost are all literals.
                            actionNameLabel.text = "Psionic regeneration"; actionDescriptionLabel.text = "Heals 30% of health to everyone in squad in 6 turns \n [64FFFF]30 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Псионная регенерация";
                            actionDescriptionLabel.text = "Лечит 30% здоровья всем в отряде за 6 ходов\n [64FFFF]30 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Régénération psionique.";
                            actionDescriptionLabel.text = " Restaure 30% de santé à toute l’équipe en 6 tours [64FFFF]30 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Psionische Regeneration.";
                            actionDescriptionLabel.text = " Stellt in 6 Runden 30% der Gesundheit aller Truppen wieder her \n [64FFFF]30 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "心肌再生。";
                            actionDescriptionLabel.text = " 在6回合中恢复所有小队的30％生命 \n [64FFFF]30 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Regeneración psiónica.";
                            actionDescriptionLabel.text = " Restaura 30% de la salud a todo el escuadrón en 6 turnos. \n [64FFFF]30 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Defibrillator: text-only; the confirm button stays visible.
                case ChosenAction.Defibrilator:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Use defibrilator";
                            // The description is two literals joined with +, which C# folds into
                            // one constant string. The cost label is set on the same line before
                            // break.
                            actionDescriptionLabel.text = "Reanimates dead soldier with 30 health" + "\n [64FFFF]50 energy[-]"; apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Дефибрилятор";
                            actionDescriptionLabel.text = "Реанимирует мертвого солдата с 30 здоровьем" + "\n [64FFFF]50 energy[-]"; apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Défibrilateur.";
                            actionDescriptionLabel.text = " Réanime un soldat inconscient avec 30 de santé. [64FFFF]50 énergie[-]"; apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Defibrilator verwenden.";
                            actionDescriptionLabel.text = " Belebt einen bewusstlosen Soldaten mit 30 Gesundheit wieder [64FFFF]50 Energiepunkte[-]"; apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "使用除颤器。";
                            actionDescriptionLabel.text = " 恢复30名无意识士兵。\n [64FFFF]50 energy[-]"; apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Usa el desfibrilador.";
                            actionDescriptionLabel.text = " Revive a un soldado inconsciente con 30 de salud.\n [64FFFF]50 energy[-]"; apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Invincibility: no cost figure, only end-of-turn text, and the confirm button
                // stays visible.
                case ChosenAction.Invincibility:
                    switch (Localization.language)
                    {
                        case "English":
                            // The whole English case, including its break, sits on one line; the
                            // other languages use the usual one-statement-per-line layout.
                            actionNameLabel.text = "Invincibility"; actionDescriptionLabel.text = "Makes invincible for 1 turn"; apCostLabel.text = "Ends turn"; break;
                        case "Russian":
                            actionNameLabel.text = "Неуязвимость";
                            actionDescriptionLabel.text = "Делает неуязвимым на 1 ход";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Invincibilité.";
                            actionDescriptionLabel.text = " Rend invincible pendant 1 tour";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Unbesiegbarkeit.";
                            actionDescriptionLabel.text = " Macht für 1 Runde unbesiegbar";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "不可战胜。";
                            actionDescriptionLabel.text = "无敌1个回合";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Invencibilidad.";
                            actionDescriptionLabel.text = " Eres invencible por 1 turno.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Reload is the only case whose cost text depends on game state: some language
                // branches choose between a one-AP cost and an end-of-turn notice.
                case ChosenAction.Reload:
                    // Because the condition sits inside each language case, the choice of cost is
                    // made separately per language.
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Reload weapon"; actionDescriptionLabel.text = "Reloads current weapon";
                            // Shows -1AP when the character's currentSkills contains skill id 9 or
                            // ResearchManager.instance.researched[2] is true. researched must hold
                            // at least three entries, or indexing it throws.
                            if (BattleManager.instance.chosenCharacter.charact.currentSkills.Contains(9) || ResearchManager.instance.researched[2])
                            {
                                apCostLabel.text = "-1AP";
                            }
                            else
                            {
                                // Chosen when neither the skill nor the research flag holds.
                                apCostLabel.text = "Ends turn";
                            }
                            break;
                        case "Russian":
                            actionNameLabel.text = "Перезарядка";
                            actionDescriptionLabel.text = "Перезаряжает текущее оружие";
                            // This branch tests whether the character's playerClass is Soldier, or
                            // the same researched[2] flag.
                            if (BattleManager.instance.chosenCharacter.charact.playerClass == PlayerClass.Soldier || ResearchManager.instance.researched[2])
                            {
                                apCostLabel.text = "-1ОД";
                            }
                            else
                            {
                                apCostLabel.text = "Конец Хода";
                            }
                            break;
                        case "French":
                            actionNameLabel.text = "recharger";
                            actionDescriptionLabel.text = "Recharge l’arme actuelle";
                            // The French branch sets the end-of-turn text directly, with no
                            // condition.
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "neu laden";
                            actionDescriptionLabel.text = "Lädt die aktuelle Waffe nach";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "重装";
                            actionDescriptionLabel.text = "重新加载当前的武器";
                            // Uses the same playerClass-or-research test as the Russian branch.
                            if (BattleManager.instance.chosenCharacter.charact.playerClass == PlayerClass.Soldier || ResearchManager.instance.researched[2])
                            {
                                apCostLabel.text = "-1AP";
                            }
                            else
                            {
                                apCostLabel.text = "回合结束";
                            }
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Recargar";
                            actionDescriptionLabel.text = "Recarga el arma que llevas.";
                            // Uses the same skill-9-or-research test as the English branch.
                            if (BattleManager.instance.chosenCharacter.charact.currentSkills.Contains(9) || ResearchManager.instance.researched[2])
                            {
                                apCostLabel.text = "-1AP";
                            }
                            else
                            {
                                apCostLabel.text = "Terminar turno";
                            }
                            break;
                    }
                    break;
                // Defend: fixed text with an end-of-turn cost; the confirm button stays visible.
                case ChosenAction.Defense:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Defend";
                            // The dodge bonus is only described; no number for it appears in this
                            // branch.
                            actionDescriptionLabel.text = "Finishes turn and give additional dodge chance for next turn";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Защита";
                            actionDescriptionLabel.text = "Завершает ход и дает дополнительный шанс уклонения в следующем ходу";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "la défense";
                            actionDescriptionLabel.text = "Termine le tour et confère de l’esquive supplémentaire pour le prochain tour";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Verteidigung";
                            actionDescriptionLabel.text = "Beendet die Runde und bietet eine zusätzliche Ausweichchance für die nächste Runde";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "防御";
                            actionDescriptionLabel.text = "完成该回合并为下一回合提供额外的闪避机会";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Defensa";
                            actionDescriptionLabel.text = "Termina el turno para aumentar las posibilidades de evasión en el siguiente.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;

                // Improved reflexes: text-only; the confirm button stays visible.
                case ChosenAction.ImprovedReflexes:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Improved Reflexes";
                            // Rage costs are literals inside a third color tag, separate from the
                            // energy and focus tags.
                            actionDescriptionLabel.text = "Gives additional action point\n [FF6400]60 rage[-]";
                            // Cost label shows a gain (+1AP) rather than a spend, so the sign in
                            // the AP text differs by action.
                            apCostLabel.text = "+1AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Рефлексы";
                            actionDescriptionLabel.text = "Дает дополнительное очко действия \n [FF6400]60 ярости[-]";
                            apCostLabel.text = "+1ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Réflexes Améliorés";
                            actionDescriptionLabel.text = "Confère un point d’action additionnel\n [FF6400]60 énergie[-]";
                            apCostLabel.text = "+1AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Verbesserte Reflexe";
                            actionDescriptionLabel.text = "Bringt einen zusätzlichen Aktionspunkt\n [FF6400]60 Energiepunkte[-]";
                            apCostLabel.text = "+1AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "改善反射";
                            actionDescriptionLabel.text = "提供额外的行动点\n [FF6400]60 rage[-]";
                            apCostLabel.text = "+1AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Reflejos mejorados.";
                            actionDescriptionLabel.text = "Da un punto de acción adicional\n [FF6400]60 rage[-]";
                            apCostLabel.text = "+1AP";
                            break;
                    }
                    break;
                // Taking fire: text-only with a one-AP cost; the confirm button stays visible.
                case ChosenAction.TakingFire:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Taking fire";
                            // Duration, armor and heal figures are literals in the string.
                            actionDescriptionLabel.text = "For 3 turns makes all enemies attack this soldier, increases armor on 5 and restores 10% health per turn";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Принять огонь на себя";
                            actionDescriptionLabel.text = "На 3 хода заставляет всех врагов атаковать солдата, увеличивает броню на 5 и восстанавливает 10% здоровья каждый ход";
                            apCostLabel.text = "-1ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Appât. ";
                            actionDescriptionLabel.text = "Pendant 3 tours tous les ennemis attaquent ce soldat, augmente l’armure de 5 et restaure 10% de santé par tour";
                            apCostLabel.text = "-1AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Unter Beschuss. ";
                            actionDescriptionLabel.text = "Während 3 Runden greifen alle Feinde diesen Soldaten an, es wird die Rüstung um 5 erhöht und zudem 10% Gesundheit pro Runde wiederhergestellt";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "接受工具。";
                            actionDescriptionLabel.text = "3转使得所有敌人攻击这名士兵，将护甲提高5点并且可在每回合恢复10％的生命值";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Carnada.";
                            actionDescriptionLabel.text = " Por 3 turnos hace que todos los enemigos ataquen a este soldado, incrementando la armadura por 5 y restaurando 10% de su salud por turno.";
                            apCostLabel.text = "-1AP";
                            break;
                    }
                    break;
                // Furious attack shows the plain GetAccuracy value, as Attack does, plus the
                // icon-only cover display.
                case ChosenAction.FuriousAttack:
                    switch (Localization.language)
                    {
                        case "English":
                            // Rage cost literal 50; the damage increase is only described.
                            actionNameLabel.text = "Furious attack"; actionDescriptionLabel.text = "Attacks target with damage increased by 150% [FF6400]50 rage[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Яростная атака";
                            actionDescriptionLabel.text = "Атакует цель с уроном увеличенным на 150% [FF6400]50 ярости[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Attaque furieuse.";
                            actionDescriptionLabel.text = " Attaque la cible en infligeant 150% de dégâts [FF6400]50 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Wütender Angriff. ";
                            actionDescriptionLabel.text = "Greift Ziele mit 150% erhöhtem Schaden an [FF6400]50 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "猛烈的攻击。";
                            actionDescriptionLabel.text = "攻击目标，伤害提高150％ [FF6400]50 rage[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Ataque furia. ";
                            actionDescriptionLabel.text = "Ataca el objetivo con un daño aumentado por 150%.[FF6400]50 rage[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // The displayed percentage comes from the next assignment.
                    float furiousAttackAccuracy = 100f;
                    // Same call as Attack with no modifier, so for the same target Furious attack
                    // and Attack show the same percentage.
                    furiousAttackAccuracy = BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.cellToAttack);
                    // Written before the cover icon; rounding and clamping work as in the other
                    // shot branches.
                    accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(furiousAttackAccuracy), 0, 100) + "%";

                    // Cover icon turned on for the target before its texture is chosen.
                    enemyCoverInfo.SetActive(true);
                    // Icon-only cover switch; accuracyCoverRedLabel keeps its previous value. Some
                    // cases here end with break on the same line as the tooltip assignment.
                    switch (BattleManager.instance.CoverFrom(BattleManager.instance.chosenCharacter.cellToAttack, BattleManager.instance.chosenCharacter.currentCell).cover)
                    {
                        case Cover.None:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[0];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.green;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "No cover \n +25% accuracy";
                            break;
                        case Cover.Small:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[1];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.yellow;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Half cover \n -40% accuracy"; break;
                        case Cover.Big:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[2];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.red;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Full cover \n -80% accuracy"; break;
                    }
                    break;
                // Melee master: text-only with an end-of-turn cost; the confirm button stays
                // visible.
                case ChosenAction.MeleeMaster:
                    switch (Localization.language)
                    {
                        case "English":
                            // Dodge bonus and rage cost are literals.
                            actionNameLabel.text = "Melee master"; actionDescriptionLabel.text = "For the next turn increases dodge chance by 60% and attacks back in melee after each dodge  [FF6400]30 rage[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Мастер ближнего боя";
                            actionDescriptionLabel.text = "В следующем ходу увеличивает шанс уклонения на 60% и атакует в ответ в ближнем бою после каждого уклонения [FF6400]50 ярости[-]";
                            apCostLabel.text = "Конец хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Maître en mêlée.";
                            actionDescriptionLabel.text = " Pour le prochain tour augmente les chances d’esquive de 60% et contre avec une attaque de mếlée après chaque esquive  [FF6400]30 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Nahkampfmeister.";
                            actionDescriptionLabel.text = " In der nächsten Runde wird die Ausweichwahrscheinlichkeit um 60% erhöht und nach jedem Ausweichen erfolgt ein Nahkampfangriff [FF6400]30 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "近战大师。";
                            actionDescriptionLabel.text = "对于下一回合，躲闪几率提高60％，并在每次躲闪后可进行近战攻击 [FF6400]30 rage[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Maestro del combate. ";
                            actionDescriptionLabel.text = "Incrementa las posibilidades de evasión en 60% por el siguiente turno, además,  ataca devuelta después de cada evasión. [FF6400]30 rage[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Energy lasso: text-only even though it targets an enemy; no accuracy or cover is
                // shown.
                case ChosenAction.Lasso:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Energy lasso";
                            // Rage cost literal 50.
                            actionDescriptionLabel.text = "Soldier pulls target to himself and then shoots it [FF6400]50 rage[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Энерголассо";
                            actionDescriptionLabel.text = "Солдат притягивает цель к себе и затем стреляет по ней [FF6400]50 ярости[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Lasso énergétique. ";
                            actionDescriptionLabel.text = "Le soldat attire la cible vers lui puis lui tire dessus [FF6400]50 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Energie-Lasso.";
                            actionDescriptionLabel.text = " Der Soldat zieht das Ziel zu sich heran und beschießt es [FF6400]50 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "能量套索。";
                            actionDescriptionLabel.text = "士兵将目标拉向自己，然后开枪射击 [FF6400]50 rage[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Laso de energía.";
                            actionDescriptionLabel.text = " El soldado hala el objetivo hacia sí mismo y le dispara.[FF6400]50 rage[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Survival reflexes: text-only with a zero-AP cost; the confirm button stays
                // visible.
                case ChosenAction.SurvivalReflexes:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Survival reflexes";
                            // The minimum rage amount is a literal inside the rage color tag.
                            actionDescriptionLabel.text = "Converts all energy into health[FF6400]10 rage minimum[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Инстинкты выживания";
                            actionDescriptionLabel.text = "Превращает всю ярость в здоровье [FF6400]10 ярости минимум[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Réflexes de survie.";
                            actionDescriptionLabel.text = " Convertis toute la rage en santé[FF6400]10 energie minimum[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Überlebensreflexe.";
                            actionDescriptionLabel.text = " Wandelt alle Wut in Gesundheit um[FF6400]10 Energiepunkte minimum[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "生存反应。";
                            actionDescriptionLabel.text = "将所有愤怒转化为健康[FF6400]10 rage minimum[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Reflejos de supervivencia.";
                            actionDescriptionLabel.text = " Convierte toda la furia en salud.[FF6400]10 rage minimum[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    break;
                // Steady shot: focus cost is 50 × focusRequirementsKoef and the hit chance is
                // GetAccuracy plus 30, with the icon-only cover display.
                case ChosenAction.AimedShot:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Steady shot";
                            // Focus cost is 50 × focusRequirementsKoef, so 0.5 prints "25". The
                            // accuracy and crit bonuses in the text are literals.
                            actionDescriptionLabel.text = "Shoots the target with 30% accuracy increase and 25% crit chance increase\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Прицельный выстрел";
                            actionDescriptionLabel.text = "Стреляет в цель с бонусом в 30% точности и +25% крита\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " фокуса[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Tir stable.";
                            actionDescriptionLabel.text = " Tire sur la cible avec +30% de précision et +25% de chances de crit.\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Ruhiger Schuss.";
                            actionDescriptionLabel.text = " Beschießt das Ziel mit einer Genauigkeit von + 30% und einer Chance von + 25% auf kritische Treffer\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "稳稳射击。";
                            actionDescriptionLabel.text = "以+ 30％准确率和+ 25％爆击几率射击目标\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Tiro con precisión. ";
                            actionDescriptionLabel.text = "Dispara al objetivo con +30% de precisión y +25% de posibilidad de crítico.\n [FFFF00]" + 50f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // The displayed percentage comes from the next assignment.
                    float aimedShotAccuracy = 100f;
                    // Adds a flat 30 points: GetAccuracy 55 gives 85, shown as "85%"; 80 gives
                    // 110, which the clamp shows as "100%".
                    aimedShotAccuracy = BattleManager.instance.chosenCharacter.GetAccuracy(BattleManager.instance.chosenCharacter.cellToAttack) + 30;
                    // Clamped in the label only; aimedShotAccuracy itself stays above 100 when the
                    // bonus pushes it there.
                    accuracyActionLabel.text = Mathf.Clamp(Mathf.RoundToInt(aimedShotAccuracy), 0, 100) + "%";

                    enemyCoverInfo.SetActive(true);
                    // Icon-only cover switch, as in Barrage; accuracyCoverRedLabel is not changed.
                    switch (BattleManager.instance.CoverFrom(BattleManager.instance.chosenCharacter.cellToAttack, BattleManager.instance.chosenCharacter.currentCell).cover)
                    {
                        case Cover.None:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[0];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.green;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "No cover \n +25% accuracy";
                            break;
                        case Cover.Small:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[1];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.yellow;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Half cover \n -40% accuracy";
                            break;
                        case Cover.Big:
                            enemyCoverInfo.GetComponent<UITexture>().mainTexture = coverInfosTextures[2];
                            enemyCoverInfo.GetComponent<UITexture>().color = Color.red;
                            enemyCoverInfo.GetComponent<Tooltip>().text = "Full cover \n -80% accuracy";
                            break;
                    }
                    break;
                // Crippling attack: focus cost scaled by focusRequirementsKoef, then the confirm
                // button hidden.
                case ChosenAction.CripplingAttack:
                    switch (Localization.language)
                    {
                        case "English":
                            actionNameLabel.text = "Crippling attack";
                            // Focus cost is 90 × focusRequirementsKoef, so 0.5 prints "45" and 1
                            // prints "90". Damage, slow and duration figures are literals.
                            actionDescriptionLabel.text = "Attacks all enemies in a huge radius, dealing 5 damage, decreases speed by 2, accuracy by 50% and deals 3 damage per turn for 3 turns\n [FFFF00]" + 90f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Калечащая атака";
                            actionDescriptionLabel.text = "Атакует всех врагов в радиусе, наносит 5 урона, уменьшает скорость на 2, точность на 50% и наносит 3 урона каждый ход за 3 хода\n [FFFF00]" + 90f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " фокуса[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Attaque paralysante.";
                            actionDescriptionLabel.text = " Attaque tous les ennemis dans un grand rayon et inflige 5 dégâts, diminue leur vitesse de 2, précision de 50% et inflige 3 dégâts par tour pendant 3 tours\n [FFFF00]" + 90f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Verteilter Angriff.";
                            actionDescriptionLabel.text = " Greift alle Gegner in einem erweiterten Radius an und verursacht 5 Schaden, verringert leider aber die Geschwindigkeit um 2, die Genauigkeit um 50% und verursacht 3 Runden lang 3 Schaden pro Runde\n [FFFF00]" + 90f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "致残攻击。";
                            actionDescriptionLabel.text = "攻击半径范围内的所有敌人，造成5点伤害，速度降低2点，精确度降低50％，每回合造成3点伤害，持续3回合\n [FFFF00]" + 90f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Ataque paralitico.";
                            actionDescriptionLabel.text = " Ataca a todos los enemigos en un gran rango, causando 5 de daño, disminuyendo velocidad por 2 y la precisión por un 50%. También causas 3 de daño por turno durante 3 turnos.\n [FFFF00]" + 90f * BattleManager.instance.chosenCharacter.focusRequirementsKoef + " focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Confirm button off, as for the other area attacks.
                    confirmButton.SetActive(false);
                    break;
                // Charged bullets: text-only with a zero-AP cost; the confirm button stays
                // visible.
                case ChosenAction.ChargedBullets:
                    switch (Localization.language)
                    {
                        case "English":
                            // The damage and focus-reduction figures are only described here; this
                            // method does not change focusRequirementsKoef.
                            actionNameLabel.text = "Charged bullets"; actionDescriptionLabel.text = "For 3 turns increases damage of each bullet by 8 and decreases focus requirements for all abilities by 50%";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Заряженные пули";
                            actionDescriptionLabel.text = "На 3 хода увеличивает урон каждой пули на 8 и уменьшает требования фокуса для всех умений на 50%";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Balles chargées.";
                            actionDescriptionLabel.text = " Pour 3 tours augmente les dégâts de 30% et diminue la concentration requise pour les capacités de 50%";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Optimierte Kugeln.";
                            actionDescriptionLabel.text = " Für 3 Runden wird der Schaden um 30% erhöht und die Fokusanforderung für alle Fähigkeiten um 50% verringert";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "子弹上膛。";
                            actionDescriptionLabel.text = " 3回合可使伤害提高30％，并降低所有技能的50％对焦要求";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Balas cargadas. ";
                            actionDescriptionLabel.text = "Durante 3 turnos incrementa el daño por 30% y disminuye el requerimiento de concentración a todas las habilidades en 50%.";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    break;
                // Stun grenade: fixed text, then the confirm button hidden.
                case ChosenAction.StunGrenade:
                    switch (Localization.language)
                    {
                        case "English":
                            // Energy cost literal 50 in the energy color tag.
                            actionNameLabel.text = "Stun grenade"; actionDescriptionLabel.text = "Throws grenade that stuns enemies for 3 turns \n[64FFFF]50 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Оглушающая граната";
                            actionDescriptionLabel.text = "Кидает гранату которая оглушает врагов на 3 хода \n[64FFFF]50 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Grenade étourdissante.";
                            actionDescriptionLabel.text = " Lance une grenade qui étourdit les ennemis pendant 3 tours. \n[64FFFF]50 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Betäubende Granate.";
                            actionDescriptionLabel.text = " Es wird eine Granate geworfen, welche die Feinde 3 Runden lang betäubt \n[64FFFF]50 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "眩晕手榴弹。";
                            actionDescriptionLabel.text = "投掷手榴弹使敌人昏迷2回合。 \n[64FFFF]50 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Granada aturdidora. ";
                            actionDescriptionLabel.text = "Lanza una granada que aturde a los enemigos por 2 turnos.  \n[64FFFF]50 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    // Confirm button off after the text.
                    confirmButton.SetActive(false);
                    break;
                // Throwing scanner: one-AP cost, and the confirm button is hidden.
                case ChosenAction.ThrowScanner:
                    switch (Localization.language)
                    {
                        case "English":
                            // Energy cost literal 10.
                            actionNameLabel.text = "Throwing scanner"; actionDescriptionLabel.text = "Throws scanner that shows the area around \n[64FFFF]10 energy[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Кинуть сканер";
                            actionDescriptionLabel.text = "Кидает сканер который показывает территорию вокруг \n[64FFFF]10 энергии[-]";
                            apCostLabel.text = "-1ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Scanner jetable.";
                            actionDescriptionLabel.text = " Lance un scanner qui révèle la zone alentour. \n[64FFFF]10 énergie[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Geworfener Scanner.";
                            actionDescriptionLabel.text = " Wirft einen Scanner, der die Umgebung anzeigt \n[64FFFF]10 Energiepunkte[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "扔扫描器。";
                            actionDescriptionLabel.text = "抛出扫描器可显示周围区域。 \n[64FFFF]10 energy[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Lanza Escáner.";
                            actionDescriptionLabel.text = " Lanza el escáner para mostrar todo a tu alrededor. \n[64FFFF]10 energy[-]";
                            apCostLabel.text = "-1AP";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Protection field: fixed text, then the confirm button hidden.
                case ChosenAction.ProtectiveField:
                    switch (Localization.language)
                    {
                        case "English":
                            // Armor, heal and duration figures are literals.
                            actionNameLabel.text = "Protection field"; actionDescriptionLabel.text = "Creates area for 3 turns that increase armor by 10 and heals 20 health per turn \n[64FFFF]40 energy[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Защитное поле";
                            actionDescriptionLabel.text = "Создает поле на 3 хода которое увеличивает броню на 10 и дает 20 здоровья каждый ход \n[64FFFF]40 энергии[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Champ protecteur.";
                            actionDescriptionLabel.text = " Crée une zone pendant 3 tours qui augmente l’amure de 5 et soigne 20 de santé par tour. \n[64FFFF]40 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Schutzfeld.";
                            actionDescriptionLabel.text = " Erzeugt 3 Runden lang ein Gebiet, welches die Rüstung um 5 erhöht und 20 Gesundheit pro Runde heilt. \n[64FFFF]40 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "保护领域。";
                            actionDescriptionLabel.text = "3个回合内可创造区域，护甲值提高5点，每回合可恢复20点生命值。 \n[64FFFF]40 energy[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Campo protector. ";
                            actionDescriptionLabel.text = "Crea un área por 3 turnos que incrementa la armadura por 5 y cura 20 de salud por turno. \n[64FFFF]40 energy[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Charge ally: text-only; the confirm button stays visible.
                case ChosenAction.ChargeAlly:
                    switch (Localization.language)
                    {
                        case "English":
                            // Energy cost literal 30; the cost label shows one AP.
                            actionNameLabel.text = "Charge ally"; actionDescriptionLabel.text = "Restores rage/focus of the ally and increases his damage for 150% in this turn \n[64FFFF]30 energy[-]";
                            apCostLabel.text = "1AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Зарядить союзника";
                            actionDescriptionLabel.text = "Восстанавливает ярость/фокус союзника и увеличивает его урон на 150% в этом ходу \n[64FFFF]30 энергии[-]";
                            apCostLabel.text = "1ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Allié chargé. ";
                            actionDescriptionLabel.text = "Restaure la rage/concentration de l’allié et augmente ses dégâts de 150% pour ce tour. \n[64FFFF]30 énergie[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Unterstütze den Verbündeten. ";
                            actionDescriptionLabel.text = "Stellt Wut / Fokus eines Verbündeten wieder her und erhöht in gleichen Zug seinen Schaden um 150% \n[64FFFF]30 Energiepunkte[-]";
                            apCostLabel.text = "-1AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "充电盟友。";
                            actionDescriptionLabel.text = "恢复盟友的怒气/焦点，并在此回合中增加150％伤害。 \n[64FFFF]30 energy[-]";
                            apCostLabel.text = "1AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Restaura aliado. ";
                            actionDescriptionLabel.text = "Restaura furia/concentración de un aliado e incrementa su daño por 150% en el turno. \n[64FFFF]30 energy[-]";
                            apCostLabel.text = "1AP";
                            break;
                    }
                    break;
                // Spare battery: text-only with an end-of-turn cost; the confirm button stays
                // visible.
                case ChosenAction.SpareBattery:
                    switch (Localization.language)
                    {
                        case "English":
                            // No cost figure apart from the end-of-turn notice.
                            actionNameLabel.text = "Spare battery"; actionDescriptionLabel.text = "Instantly restores all energy";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Запасная батарея";
                            actionDescriptionLabel.text = "Мгновенно восстанавливает всю энергию";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Batterie spatiale. ";
                            actionDescriptionLabel.text = "Restaure instantanément toute l’énergie";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Ersatzbatterie. ";
                            actionDescriptionLabel.text = "Stellt sofort die gesamte Energie wieder her";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "储备能量。";
                            actionDescriptionLabel.text = "立即恢复所有能量";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Batería de repuesto.";
                            actionDescriptionLabel.text = " Restaura toda la energía.";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    break;
                // Trap zone: fixed text, then the confirm button hidden.
                case ChosenAction.TrapZone:
                    switch (Localization.language)
                    {
                        case "English":
                            // Unlike the grenade, barrage and steady-shot costs, the focus numbers
                            // from here on are literals and do not scale with
                            // focusRequirementsKoef.
                            actionNameLabel.text = "Create trap zone"; actionDescriptionLabel.text = "Creates an area surrouned by walls, that cannot be walked through for 3 turns \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Создать ловушку";
                            actionDescriptionLabel.text = "Создает поле на 3 хода окруженное непроходимыми стенами \n[64FFFF]50 фокуса[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Zone piège.";
                            actionDescriptionLabel.text = " Crée une zone entourée de murs qui ne peuvent être traversés pendant 3 tours. \n[64FFFF]50 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Fallenzone. ";
                            actionDescriptionLabel.text = "Erzeugt einen Bereich, welcher von Wänden umgeben ist, die 3 Runden lang nicht begangen werden können\n[64FFFF]50 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "陷阱区。";
                            actionDescriptionLabel.text = "创建一个被墙壁包围的区域，无法穿过该区域3个回合。 \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Zona tramposa.";
                            actionDescriptionLabel.text = " Crea un area rodeada de muros, esta no puede ser atravesada durante 3 turnos. \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Flashbang: fixed text, then the confirm button hidden.
                case ChosenAction.Flashbang:
                    switch (Localization.language)
                    {
                        case "English":
                            // Accuracy penalty, duration and focus cost are literals.
                            actionNameLabel.text = "Throw flashbang"; actionDescriptionLabel.text = "Throws flash grenade, which disoerients enemy in the area, reducing their accuracy for 50% for 3 turns \n[64FFFF]30 focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Кинуть вспышку";
                            actionDescriptionLabel.text = "Кидает вспышку которая уменьшает точность врагов на 50% \n[64FFFF]30 фокус[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Flashbang. ";
                            actionDescriptionLabel.text = "Lance une grenade aveuglante qui désoriente les ennemis dans la zone, réduisant leur précision de 50% pour 3 tours. \n[64FFFF]30 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Flashbang. ";
                            actionDescriptionLabel.text = "Wirft eine Blitzgranate, welche Feinde in der Gegend desorientiert und deren Genauigkeit 3 Runden lang um 50% verringert wird \n[64FFFF]30 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "闪光弹。";
                            actionDescriptionLabel.text = "投掷闪光手榴弹，使该地区的敌人迷失方向，将其准确度降低50％，可持续3回合。 \n[64FFFF]30 focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Granada aturdidora.";
                            actionDescriptionLabel.text = "Lanza una granada aturdidora que desorienta a los enemigos en el área, reduciendo su precisión por 50% durante 3 turnos. \n[64FFFF]30 focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Smoke grenade: fixed text, then the confirm button hidden.
                case ChosenAction.SmokeGrenade:
                    switch (Localization.language)
                    {
                        case "English":
                            // The hit-chance reduction is only described; it does not change the
                            // accuracy label in this method.
                            actionNameLabel.text = "Throw smoke grenade"; actionDescriptionLabel.text = "Throws smoke grenade, which reduces chances to hit all units in the area on 33% \n[64FFFF]30 focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Кинуть дымовую гранату";
                            actionDescriptionLabel.text = "Кидает дымовую гранату, которая уменьшает шансы попасть во всех юнитов в радиусе на 33% \n[64FFFF]30 фокус[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Grenade fumigène. ";
                            actionDescriptionLabel.text = "Lance une grenade fumigène qui réduit les chances de toucher les unités dans la zone de 33%. \n[64FFFF]30 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Rauchgranate. ";
                            actionDescriptionLabel.text = "Wirft eine Rauchgranate, wodurch die Wahrscheinlichkeit, dass alle Einheiten in der Region getroffen werden, um 33% verringert wird\n[64FFFF]30 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "烟雾弹。";
                            actionDescriptionLabel.text = " 投掷烟雾弹，可以减少区域内所有单位的33％命中率。 \n[64FFFF]30 focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Granada de humo. ";
                            actionDescriptionLabel.text = "Lanza una granada de humo que reduce las posibilidades de hacer daño de todas las unidades en un 33%.   \n[64FFFF]30 focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Flak grenade: fixed text, then the confirm button hidden.
                case ChosenAction.FlakGrenade:
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage range and focus cost are literals.
                            actionNameLabel.text = "Throw flak grenade"; actionDescriptionLabel.text = "Throws flak grenade, which deals 10-90 damage to all enemies in the area \n[64FFFF]70 focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Кинуть фугасную гранату";
                            actionDescriptionLabel.text = "Кидает фугасную гранату, которая наносит 10-90 урона всем врагам в радиусе \n[64FFFF]70 фокус[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Grenade à shrapnel.";
                            actionDescriptionLabel.text = " Lance une grenade à shrapnel qui inflige 10-90 dégâts à tous les ennemis dans la zone. \n[64FFFF]70 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Flak-Granate. ";
                            actionDescriptionLabel.text = "Wirft eine Flakgranate, welche allen Gegnern in der Region 10-90 Schaden zufügt \n[64FFFF]70 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "高射炮手榴弹。";
                            actionDescriptionLabel.text = " 投掷高射手榴弹，对该地区的所有敌人造成10-90点伤害。 \n[64FFFF]70 focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Granada destructora. ";
                            actionDescriptionLabel.text = "Lanza una granada destructora que causa 10-90 de daño a todos los enemigos del área. \n[64FFFF]70 focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Gravitational pull: fixed text, then the confirm button hidden.
                case ChosenAction.GravitationalPull:
                    switch (Localization.language)
                    {
                        case "English":
                            // Focus cost literal 50.
                            actionNameLabel.text = "Throw gravity destabilizer"; actionDescriptionLabel.text = "Pulls all enemies in the area towards the center \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Кинуть гравитационный дестабилизатор";
                            actionDescriptionLabel.text = "Притягивает всех врагов в зоне к центру \n[64FFFF]50 фокус[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Déstabilisateur de gravité.";
                            actionDescriptionLabel.text = " Attire tous les ennemis dans la zone vers son centre. \n[64FFFF]50 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Schwerkraftdestabilisator.";
                            actionDescriptionLabel.text = " Zieht alle Gegner in der Umgebung in Richtung Zentrum \n[64FFFF]50 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "重力不稳剂。";
                            actionDescriptionLabel.text = " 将该区域内的所有敌人拉向中心。 \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Desestabilizador de gravedad. ";
                            actionDescriptionLabel.text = "Atrae a todos los enemigos en el área hacia el centro. \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Molotov cocktail: fixed text, then the confirm button hidden.
                case ChosenAction.MolotovCocktail:
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage per turn, duration and focus cost are literals.
                            actionNameLabel.text = "Throw molotov cocktail"; actionDescriptionLabel.text = "Creates area that damages everyone in it for 15 damage for 5 turns \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "Ends turn";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Кинуть зажигательную гранату";
                            actionDescriptionLabel.text = "Создает зону которая наносит 15 урона все внутри 5 ходов \n[64FFFF]50 фокус[-]";
                            apCostLabel.text = "Конец Хода";
                            break;
                        case "French":
                            actionNameLabel.text = "Cocktail Molotov.";
                            actionDescriptionLabel.text = " Crée une zone qui inflige 15 dégâts à ceux s’y trouvant pour 5 tours. \n[64FFFF]50 énergie[-]";
                            apCostLabel.text = "se termine";
                            break;
                        case "German":
                            actionNameLabel.text = "Molotowcocktail.";
                            actionDescriptionLabel.text = " Erzeugt einen Bereich, der allen darin 15 Schadenspunkte für 5 Runden zufügt \n[64FFFF]50 Energiepunkte[-]";
                            apCostLabel.text = "endet wiederum";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "莫洛托夫鸡尾酒。";
                            actionDescriptionLabel.text = "在指定区域内创造伤害，可造成15点伤害，持续5回合。 \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "回合结束";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Molotov. ";
                            actionDescriptionLabel.text = "Crea una zona que causa 15 de daño a todo el que esté dentro, durante 5 turnos. \n[64FFFF]50 focus[-]";
                            apCostLabel.text = "Terminar turno";
                            break;
                    }
                    confirmButton.SetActive(false);
                    break;
                // Nuclear bomb shows a zero-AP cost yet still hides the confirm button, so button
                // visibility is set per action and not by the cost text.
                case ChosenAction.NuclearBomb:
                    switch (Localization.language)
                    {
                        case "English":
                            // Damage, delay and focus cost are literals.
                            actionNameLabel.text = "Plant nuclear bomb"; actionDescriptionLabel.text = "Plants a bomb that will explode in next turn and deal 150 damage \n[64FFFF]100 focus[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Russian":
                            actionNameLabel.text = "Заложить ядерную бомбу";
                            actionDescriptionLabel.text = "Закладывает бомбу которая взорвется в следующем ходу и нанесет 150 урона \n[64FFFF]100 фокус[-]";
                            apCostLabel.text = "0ОД";
                            break;
                        case "French":
                            actionNameLabel.text = "Bombe nucléaire.";
                            actionDescriptionLabel.text = " Pose une bombe qui explosera au prochain tour en infligeant 150 dégâts. \n[64FFFF]100 énergie[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "German":
                            actionNameLabel.text = "Atombombe.";
                            actionDescriptionLabel.text = " Bereitet eine Bombe vor, welche in der nächsten Runde explodiert und 150 Schaden verursacht \n[64FFFF]100 Energiepunkte[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Chinese":
                            actionNameLabel.text = "核弹。";
                            actionDescriptionLabel.text = " 种植一枚炸弹，在下一回合会爆炸并造成150点伤害。 \n[64FFFF]100 focus[-]";
                            apCostLabel.text = "0AP";
                            break;
                        case "Spanish":
                            actionNameLabel.text = "Bomba nuclear. ";
                            actionDescriptionLabel.text = "Planta una bomba que explotará en el siguiente turno y causará 150 de daño. \n[64FFFF]100 focus[-]";
                            apCostLabel.text = "0AP";
                            break;
                    }
                    // Last case. After this, control leaves the switch with the labels, button and
                    // cover widgets in the state the branch left them.
                    confirmButton.SetActive(false);
                    break;
            }
        }
        else
        {
            // Closing path, used when control, character or action is missing: hides the panel
            // root. confirmButton, the accuracy label and the cover icon are not changed here, so
            // they keep the state the last open refresh left.
            chosenActionGo.SetActive(false);
            // Restores the enemies-in-sight block to its closed-panel position, matching the y =
            // 218 set on the open path.
            enemiesInSightGo.transform.localPosition = new Vector3(0, 64f);
            // Clears every tick so no button looks selected while nothing is chosen. The loop
            // covers all of createdActions, whatever availableActions holds.
            for (int i = 0; i < createdActions.Count; i++)
            {
                // Relies on the same rule as the open path: the tick sprite is each button's child
                // at index 3.
                UISprite tick = createdActions[i].transform.GetChild(3).GetComponent<UISprite>();
                // Set to false directly rather than compared with an index, so this works even
                // when no character is selected.
                tick.enabled = false;
            }
        }
    }
}
