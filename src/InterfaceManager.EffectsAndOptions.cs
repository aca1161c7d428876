using UnityEngine;
using UnityEngine.Audio;


public partial class InterfaceManager : MonoBehaviour
{
    /// <summary>
    /// Ship-level abilities; None marks the absence of one, so it sits first at value zero.
    /// </summary>
    public enum ShipAbility { None, OrbitalStrike, Evacuation, EnergyShield, DroneScouting, AidStation, Turret, ShockStrike, RemoteDefibrilator };
    /// <summary>
    /// The button's GameObject name carries the quest's place in the current quests; a name that is not a whole number makes
    /// Convert.ToInt32 throw a FormatException.
    /// </summary>
    public void CancelQuest(GameObject go)
    {
        int id = System.Convert.ToInt32(go.name);
        GameManager.instance.CancelQuest(id);
    }
    /// <summary>
    /// Rebuilds the effect icon row for the chosen character from scratch, so it must run again
    /// whenever that character's effects change or another character is chosen.
    /// </summary>
    public void RefreshEffects()
    {
        // Old icons are destroyed and the list cleared first; without this, icons from the
        // previous character or turn would stay behind and be positioned over the new ones.
        for(int i = 0; i < effectsCreated.Count; i++)
        {
            Destroy(effectsCreated[i]);
        }
        effectsCreated.Clear();
        // Assumes a chosen character exists; a null chosenCharacter throws here. An empty effects
        // list leaves the row empty.
        for(int i = 0; i < BattleManager.instance.chosenCharacter.effects.Count; i++)
        {
            GameObject go = NGUITools.AddChild(effectsParent, effectsPrefab);
            go.SetActive(true);
            // Icons are laid out left to right 60 units apart in effectsParent's local space, e.g.
            // the third effect (i = 2) sits at x = 120.
            go.transform.localPosition = new Vector3((60) * (i), 0, 0);
            effectsCreated.Add(go);
            Effect ef = BattleManager.instance.chosenCharacter.effects[i];
                // Matching is on the exact effect name string, so a renamed effect falls through
                // to the default branch.
                switch(ef.name)
                {
                    case "ArtifactBuff":
                        go.GetComponent<Tooltip>().text = "Artifact blessing\nImproves armor by 5, damage by 5 and heals 3 hp every turn";
                        go.GetComponent<Tooltip>().russianText = "Благословение артефакта\nУвеличивает броню на 5 , урон на 5 и лечит 3 здоровья каждый ход";
                        go.GetComponent<UISprite>().spriteName = "black-hole-bolas";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "ArtifactDebuff":
                        go.GetComponent<Tooltip>().text = "Artifact curse\nDecreases damage by 5 and deals 3 damage every turn";
                        go.GetComponent<Tooltip>().russianText = "Проклятие артефакта артефакта\nУменьшает урон на 5 и наносит 3 урона каждый ход";
                        go.GetComponent<UISprite>().spriteName = "black-hole-bolas";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Fire":
                        go.GetComponent<Tooltip>().text = "Fire\ndeals 30 damage each turn";
                        go.GetComponent<Tooltip>().russianText = "Огонь\nнаносит 30 урона каждый ход";
                        go.GetComponent<UISprite>().spriteName = "flame";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Poison":
                        go.GetComponent<Tooltip>().text = "Poison\ndeals damage each turn";
                        go.GetComponent<Tooltip>().russianText = "Яд\nнаносит урон каждый ход";
                        go.GetComponent<UISprite>().spriteName = "BioBuffsStation";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Burning":
                        go.GetComponent<Tooltip>().text = "Burning\ndeals 3 damage each turn";
                        go.GetComponent<Tooltip>().russianText = "Огонь\nнаносит 3 урона каждый ход";
                        go.GetComponent<UISprite>().spriteName = "flame";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "EnergyShield":
                        go.GetComponent<Tooltip>().text = "Energy shield\nIncreases armor on 10";
                        go.GetComponent<Tooltip>().russianText = "Энергощит\nУвеличивает броню на 10";
                        go.GetComponent<UISprite>().spriteName = "bubble-field";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "AidStation":
                        go.GetComponent<Tooltip>().text = "Aid station\nIncreases armor on 3 and heals 10 hp every turn";
                        go.GetComponent<Tooltip>().russianText = "Станция поддержки\nУвелчиивает броню на 3 и лечит 10 хп каждый ход";
                        go.GetComponent<UISprite>().spriteName = "bubble-field";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "TakingFire":
                        go.GetComponent<Tooltip>().text = "Taking fire\nEnemies attack you first, armor increased by 5, restores 20% hp each turn";
                        go.GetComponent<Tooltip>().russianText = "Взять огонь на себя\nВраги атакуют солдата первым, увеличивает броню на 5 и восстанавливает 10% здоровья каждый ход";
                        go.GetComponent<UISprite>().spriteName = "TakingFire";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "MeleeMaster":
                        go.GetComponent<Tooltip>().text = "Melee master\nIncreases dodge chance on 60%, attacks back enemies in melee";
                        go.GetComponent<Tooltip>().russianText = "Мастер ближнего боя\nУвеличивает шанс уклонения на 60%, атакует врагов в ответ в ближнем бою";
                        go.GetComponent<UISprite>().spriteName = "MeleeMaster";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "ChargedBullets":
                        go.GetComponent<Tooltip>().text = "Charged bullets\nIncreases damage of your bullets and decreases focus requirements for abilities by 50%";
                        go.GetComponent<Tooltip>().russianText = "Заряженные пули\nУвеличивает урон от пуль и уменьшает требования фокуса для умений на 50%";
                        go.GetComponent<UISprite>().spriteName = "ChargedBullets";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "ProtectiveField":
                        go.GetComponent<Tooltip>().text = "Protective field\nIncreases armor and restores health";
                        go.GetComponent<Tooltip>().russianText = "Защитное поле\nУвеличивает броню и восстанавливает здоровье";
                        go.GetComponent<UISprite>().spriteName = "ProtectiveField";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "FirstAid":
                        go.GetComponent<Tooltip>().text = "First aid\nRestores 30% health each turn";
                        go.GetComponent<Tooltip>().russianText = "Первая помощь\nВосстанавливает 30% здоровья каждый ход";
                        go.GetComponent<UISprite>().spriteName = "FirstAid";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Stimulator":
                        go.GetComponent<Tooltip>().text = "Stimulator\nIncreases armor on 5 and restores 15% health each turn";
                        go.GetComponent<Tooltip>().russianText = "Стимулятор\nУвеличивает броню на 5 и восстанавливает 15% здоровья каждый ход";
                        go.GetComponent<UISprite>().spriteName = "heart-plus";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Invincibility":
                        go.GetComponent<Tooltip>().text = "Invincibility\nInvincible to all damage";
                        go.GetComponent<Tooltip>().russianText = "Неуязвимость\nнеуязвим для любого урона";
                        go.GetComponent<UISprite>().spriteName = "Defense";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Shock":
                        go.GetComponent<Tooltip>().text = "Shock\nDecreases movement speed by 2";
                        go.GetComponent<Tooltip>().russianText = "Шок\nуменьшает скорость бега на 2";
                        go.GetComponent<UISprite>().spriteName = "walking-boot";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Stun":
                        go.GetComponent<Tooltip>().text = "Stun\nThis character is stunned";
                        go.GetComponent<Tooltip>().russianText = "Оглушение\nЭтот персонаж оглушен";
                        go.GetComponent<UISprite>().spriteName = "transportation-rings";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Dizzy":
                        go.GetComponent<Tooltip>().text = "Dizzy\nReduces accuracy on 30% and speed on 2";
                        go.GetComponent<Tooltip>().russianText = "Головокружение\nУменьшает точность на 30% и скорость на 2";
                        go.GetComponent<UISprite>().spriteName = "transportation-rings";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Defense":
                        go.GetComponent<Tooltip>().text = "Defense\nIncreses armor and dodge chance";
                        go.GetComponent<Tooltip>().russianText = "Защита\nУвеличивает защиту и уклонение";
                        go.GetComponent<UISprite>().spriteName = "MobileCover";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "EmTrap":
                        go.GetComponent<Tooltip>().text = "EM Trap\nDecreases speed by 3";
                        go.GetComponent<Tooltip>().russianText = "ЭМ Ловушка\n Уменьшает скорость на 3";
                        go.GetComponent<UISprite>().spriteName = "EMTrap";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "AcidSlow":
                        go.GetComponent<Tooltip>().text = "Acid\n deals 5 damage each turn";
                        go.GetComponent<Tooltip>().russianText = "Кислота\n  наносит 5 урона каждый ход";
                        go.GetComponent<UISprite>().spriteName = "flame";
                        go.GetComponent<UISprite>().color = Color.red;
                        break;
                    // Unlike the other tooltips, this text reads regenAmount at refresh time, so
                    // it only stays current if RefreshEffects runs again after the amount changes.
                    case "Regen":
                        go.GetComponent<Tooltip>().text = "Regen\nRegenerates 10 health every turn. Regen remained: "+BattleManager.instance.chosenCharacter.regenAmount;
                        go.GetComponent<Tooltip>().russianText = "Регенерация\nВосстанавливает 10 здоровья каждый ход. Регенерации осталось: " + BattleManager.instance.chosenCharacter.regenAmount;
                        go.GetComponent<UISprite>().spriteName = "heart-plus";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Regeneration":
                        go.GetComponent<Tooltip>().text = "Regen\nRegenerates health every turn. ";
                        go.GetComponent<Tooltip>().russianText = "Регенерация\nВосстанавливает здоровье каждый ход. ";
                        go.GetComponent<UISprite>().spriteName = "heart-plus";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "PlantRegeneration":
                        go.GetComponent<Tooltip>().text = "Regeneration and buff\nRegenerates health every turn. Improves armor on 3, speed on 1 and damage on 5";
                        go.GetComponent<Tooltip>().russianText = "Регенерация и  бафф\nВосстанавливает здоровье каждый ход. Улучшает броню на 3, скорость на 1 и урон на 5";
                        go.GetComponent<UISprite>().spriteName = "heart-plus";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Reflexes":
                        go.GetComponent<Tooltip>().text = "Reflexes\nImproves speed, dodge and gives reflexes ability";
                        go.GetComponent<Tooltip>().russianText = "Рефлексы\nУлучшает скорость, уклонение и дает умение рефлексов";
                        go.GetComponent<UISprite>().spriteName = "brainstorm";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Adrenaline":
                        go.GetComponent<Tooltip>().text = "Adrenaline\nImproves melee damage on 10 and critical chance on 25% and gives cleave ability";
                        go.GetComponent<Tooltip>().russianText = "Адреналин\nУвеличивает урон в ближнем бою на 10, шанс крита на 25% и дает умение широкого удара";
                        go.GetComponent<UISprite>().spriteName = "sword";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Perception":
                        go.GetComponent<Tooltip>().text = "Perception\nImproves accuracy on 15% critical chance on 25% and gives barrage ability";
                        go.GetComponent<Tooltip>().russianText = "Восприятие\nУвеличивает точность стрельбы на 15%, шанс крита на 25% и дает умение заградительного огня";
                        go.GetComponent<UISprite>().spriteName = "Overwatch";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "DamageBuff":
                        go.GetComponent<Tooltip>().text = "Damage buff\nImproves damage";
                        go.GetComponent<Tooltip>().russianText = "Увеличение урона\nУвеличивает урон";
                        go.GetComponent<UISprite>().spriteName = "Overwatch";
                        go.GetComponent<UISprite>().color = Color.green;
                        break;
                    // Unknown effects keep the prefab's own sprite and colour and show their raw
                    // name in both languages.
                    default:
                        go.GetComponent<Tooltip>().text = BattleManager.instance.chosenCharacter.effects[i].name;
                        go.GetComponent<Tooltip>().russianText = BattleManager.instance.chosenCharacter.effects[i].name;
                        break;
                }
                // Takes the first UILabel found on the icon or its children, so the prefab should
                // hold only the turn counter label.
                UILabel turnLabel = go.GetComponentInChildren<UILabel>();
                // A duration of 900 or more is treated as permanent and shows no counter.
                // Otherwise the remaining turns are addedTurn + duration - currentTurn; e.g. added
                // on turn 4 with duration 3, on turn 5 the label shows 2.
                if (BattleManager.instance.chosenCharacter.effects[i].duration < 900)
                    turnLabel.text = (BattleManager.instance.chosenCharacter.effects[i].addedTurn + BattleManager.instance.chosenCharacter.effects[i].duration - BattleManager.instance.currentTurn).ToString();
                else
                    turnLabel.text = string.Empty;
            
        }
    }
    /// <summary>
    /// Converts the linear 0..1 slider value to decibels for the mixer: 20*log10(v). The 0.0001
    /// floor stops log10(0) giving negative infinity, so zero maps to -80 dB; 0.5 maps to about -6
    /// dB and 1 to 0 dB.
    /// </summary>
    public void OnMusicVolume(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        // The value comes from the musicSlider field rather than the passed GameObject, so the two
        // must refer to the same slider.
        mainAudio.SetFloat("musicVol", Mathf.Log10(Mathf.Max(musicSlider.value,0.0001f)) * 20);
    }
    public void OnSoundVolume(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        // Same decibel mapping as music, read from soundSlider; the exposed mixer parameter name
        // must match "soundVol" exactly.
        mainAudio.SetFloat("soundVol", Mathf.Log10(Mathf.Max(soundSlider.value, 0.0001f)) * 20);
    }
    public void OnSpeedSlider(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        // Maps slider 0..1 to speed 1..3, e.g. 0.5 gives 2. The Max keeps the speed at least 1.
        GameManager.instance.gameSpeed = Mathf.Max(1, slider.value * 2+1);
        // Shown as a whole percentage, e.g. speed 2.0 shows "200%"; the cast truncates rather than
        // rounds.
        speedLabel.text = (int)(GameManager.instance.gameSpeed * 100) + "%";
    }
    /// <summary>
    /// Resets the options panel to its first sub-panel so it reopens there, then saves every
    /// setting to PlayerPrefs.
    /// </summary>
    public void CloseOptions()
    {
        for (int i = 0; i < optionsSubPanels.Length; i++)
            optionsSubPanels[i].SetActive(i == 0);
        PlayerPrefs.SetFloat("soundVol", soundSlider.value);
        PlayerPrefs.SetFloat("musicVol", musicSlider.value);
        PlayerPrefs.SetInt("Quality", currentQuality);
        PlayerPrefs.SetInt("Resolution", currentResolution);
        PlayerPrefs.SetInt("PostProcessing", postProcessing);
        // Stored as 1 or 0 because PlayerPrefs has no boolean type.
        PlayerPrefs.SetInt("fullScreen", Screen.fullScreen ? 1 : 0);
        PlayerPrefs.SetFloat("gameSpeed", GameManager.instance.gameSpeed);
        // The resolution is only applied on close and only when its width or height differs from
        // the current screen size.
        if(Screen.width != Screen.resolutions[currentResolution].width || Screen.height != Screen.resolutions[currentResolution].height)
            Screen.SetResolution(Screen.resolutions[currentResolution].width, Screen.resolutions[currentResolution].height, Screen.fullScreen);
    }
    /// <summary>
    /// Takes effect right away via Screen.fullScreen; it is saved only when the options are closed.
    /// </summary>
    public void OnFullScreen(GameObject go)
    {
        UIToggle value = go.GetComponent<UIToggle>();
        Screen.fullScreen = value.value;
    }
    /// <summary>
    /// Only steps through the list and updates the label; the chosen resolution is applied in
    /// CloseOptions. The bound keeps the index inside Screen.resolutions.
    /// </summary>
    public void OnResolutionPlus()
    {
        if(currentResolution < Screen.resolutions.Length-1)
        {
            currentResolution++;
            resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;
        }
    }
    public void OnResolutionMinus()
    {
        // Stops at index 0 so the array lookup below cannot go negative.
        if (currentResolution > 0)
        {
            currentResolution--;
            resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;
        }
    }
    /// <summary>
    /// The upper bound of 5 is fixed, so this relies on at least six entries in
    /// QualitySettings.names; fewer would make the lookup throw.
    /// </summary>
    public void OnQualityPlus()
    {
        if(currentQuality < 5)
        {
            currentQuality++;
            // Unlike resolution, quality is applied at once; only the index is saved on close.
            currentQualityLabel.text = QualitySettings.names[currentQuality];
            QualitySettings.SetQualityLevel(currentQuality);
        }
    }
    public void OnQualityMinus()
    {
        if(currentQuality >0)
        {
            currentQuality--;
            currentQualityLabel.text = QualitySettings.names[currentQuality];
            QualitySettings.SetQualityLevel(currentQuality);
        }
    }
    /// <summary>
    /// With two profiles both the add and reduce buttons simply toggle between index 0 and 1, which
    /// must match postProcProfNames and postProfiles.
    /// </summary>
    public void OnAddPostProcess()
    {
        if (postProcessing == 1)
            postProcessing = 0;
        else
            postProcessing = 1;
        ppLabel.text = postProcProfNames[postProcessing];
        // Swaps the profile on the camera's PostProcessingBehaviour; this throws if the camera has
        // no such component.
        GameCameraMovement.instance.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = GameCameraMovement.instance.postProfiles[postProcessing];
    }
    public void OnReducePostProcess()
    {
        if (postProcessing == 1)
            postProcessing = 0;
        else
            postProcessing = 1;
        ppLabel.text = postProcProfNames[postProcessing];
        GameCameraMovement.instance.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = GameCameraMovement.instance.postProfiles[postProcessing];
    }
    /// <summary>
    /// The button's name is the sub-panel index; only that panel is left active. A name out of
    /// range hides every panel.
    /// </summary>
    public void OpenOptionsSubPanel(GameObject go)
    {
        int index = System.Convert.ToInt32(go.name);
        for (int i = 0; i < optionsSubPanels.Length; i++)
            optionsSubPanels[i].SetActive(i == index);
    }
    public void NextCameraMode()
    {
        // Mathf.Repeat wraps the mode to 0 or 1, so with two modes this alternates; the result is
        // cast back to int.
        GameCameraMovement.instance.cameraMovementType = (int)Mathf.Repeat(GameCameraMovement.instance.cameraMovementType + 1, 2);
        // Only these six language names update the label; any other language leaves the previous
        // label text in place although the mode has changed.
        switch(Localization.language)
        {
            case "English":
                cameraModeLabel.text = cameraModes[GameCameraMovement.instance.cameraMovementType];
                break;
            case "Russian":
                cameraModeLabel.text = cameraModesRus[GameCameraMovement.instance.cameraMovementType];
                break;
            case "Chinese":
                cameraModeLabel.text = cameraModesCN[GameCameraMovement.instance.cameraMovementType];
                break;
            case "French":
                cameraModeLabel.text = cameraModesFr[GameCameraMovement.instance.cameraMovementType];
                break;
            case "German":
                cameraModeLabel.text = cameraModesGer[GameCameraMovement.instance.cameraMovementType];
                break;
            case "Spanish":
                cameraModeLabel.text = cameraModesSp[GameCameraMovement.instance.cameraMovementType];
                break;
        }
        // Saved immediately, unlike the settings that wait for CloseOptions.
        PlayerPrefs.SetInt("CamMove", GameCameraMovement.instance.cameraMovementType);
    }
    public void PrevCameraMode()
    {
        // Adds 1 the same as NextCameraMode, which with two modes still selects the other one.
        GameCameraMovement.instance.cameraMovementType = (int)Mathf.Repeat(GameCameraMovement.instance.cameraMovementType +1, 2);
        switch (Localization.language)
        {
            case "English":
                cameraModeLabel.text = cameraModes[GameCameraMovement.instance.cameraMovementType];
                break;
            case "Russian":
                cameraModeLabel.text = cameraModesRus[GameCameraMovement.instance.cameraMovementType];
                break;
            case "Chinese":
                cameraModeLabel.text = cameraModesCN[GameCameraMovement.instance.cameraMovementType];
                break;
            case "French":
                cameraModeLabel.text = cameraModesFr[GameCameraMovement.instance.cameraMovementType];
                break;
            case "German":
                cameraModeLabel.text = cameraModesGer[GameCameraMovement.instance.cameraMovementType];
                break;
            case "Spanish":
                cameraModeLabel.text = cameraModesSp[GameCameraMovement.instance.cameraMovementType];
                break;
        }
        PlayerPrefs.SetInt("CamMove", GameCameraMovement.instance.cameraMovementType);
    }
    public void OnChangeCharVoices(GameObject go)
    {
        UIToggle value = go.GetComponent<UIToggle>();
        // Stored in the charVoices field as well as saved, so in-session code reads the field
        // without reloading prefs.
        charVoices = value.value;
        PlayerPrefs.SetInt("CharVoices", charVoices ? 1 : 0);
    }
    public void OnCamSpeed(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        // Maps slider 0..1 to camera base speed 1..2.5, e.g. 0.4 gives 1.6; the speed itself is
        // saved, not the slider position.
        GameCameraMovement.instance.baseSpeed = 1 + slider.value * 1.5f;
        PlayerPrefs.SetFloat("CamSpeed", GameCameraMovement.instance.baseSpeed);
    }
    /// <summary>
    /// Deactivated before Destroy because Destroy takes effect only at the end of the frame; this
    /// hides the panel at once.
    /// </summary>
    public void CloseTutPanel(GameObject go)
    {
        go.SetActive(false);
        Destroy(go);
    }
    public void OnSkipCutscenes(GameObject go)
    {
        UIToggle value = go.GetComponent<UIToggle>();
        GameManager.instance.skipCutscenes = value.value;
        // Saved as 1 or 0 since PlayerPrefs stores no booleans.
        PlayerPrefs.SetInt("SkipCutscenes", GameManager.instance.skipCutscenes ?1:0);
    }
    public void OnFreeCamera(GameObject go)
    {
        UIToggle value = go.GetComponent<UIToggle>();
        GameCameraMovement.instance.freeCamera = value.value;
        PlayerPrefs.SetInt("FreeCamera", GameCameraMovement.instance.freeCamera ? 1 : 0);
    }
}
