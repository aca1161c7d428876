/*
 * Partial InterfaceManager code that draws the effect icons of the character BattleManager has
 * chosen and answers the options menu and a few other UI events, most of which receive the clicked
 * GameObject and read its slider, toggle or name. Camera mode, camera speed, free camera,
 * character voices and cutscene skipping are written to PlayerPrefs as soon as they change.
 * Volumes, quality, resolution, post-processing, full screen and game speed are saved only by
 * CloseOptions. The shared indices currentResolution, currentQuality and postProcessing are
 * stepped by the plus and minus handlers and then stored by CloseOptions, which is also the only
 * place the chosen resolution is applied. Button names stand in for numbers where a quest or
 * options sub-panel has to be picked.
 */
using UnityEngine;
using UnityEngine.Audio;


public partial class InterfaceManager : MonoBehaviour
{
    /// <summary>
    /// Ship abilities in declaration order, so None has the underlying value 0 and each later entry
    /// is one higher.
    /// </summary>
    public enum ShipAbility { None, OrbitalStrike, Evacuation, EnergyShield, DroneScouting, AidStation, Turret, ShockStrike, RemoteDefibrilator };
    /// <summary>
    /// The button's GameObject name carries the quest's place in the current quests; a name that is not a whole number makes
    /// Convert.ToInt32 throw a FormatException.
    /// </summary>
    public void CancelQuest(GameObject go)
    {
        int questIndex = System.Convert.ToInt32(go.name);
        // The quest is removed by GameManager; this handler only turns the button name into the
        // index it passes on.
        GameManager.instance.CancelQuest(questIndex);
    }
    /// <summary>
    /// Rebuilds the icon strip from scratch on each call, so it must be called again whenever the
    /// chosen character, its effects or the current turn change.
    /// </summary>
    public void RefreshEffects()
    {
        // Icons from the previous call are destroyed first, so repeated refreshes never stack
        // duplicate icons.
        for(int i = 0; i < effectsCreated.Count; i++)
        {
            Destroy(effectsCreated[i]);
        }
        effectsCreated.Clear();
        // One icon is made per effect on BattleManager's chosen character, in list order; an empty
        // effect list leaves the strip empty.
        for(int i = 0; i < BattleManager.instance.chosenCharacter.effects.Count; i++)
        {
            // Each icon is cloned from effectsPrefab under effectsParent through NGUI, so it takes
            // the parent's layer and panel.
            GameObject effectIcon = NGUITools.AddChild(effectsParent, effectsPrefab);
            // Activated explicitly so the icon shows even when the prefab it was cloned from is
            // inactive.
            effectIcon.SetActive(true);
            // Icons sit 60 units apart along x: the first at 0, the third at 120.
            effectIcon.transform.localPosition = new Vector3((60) * (i), 0, 0);
            // Kept in effectsCreated so the next refresh can find and destroy it.
            effectsCreated.Add(effectIcon);
            Effect effect = BattleManager.instance.chosenCharacter.effects[i];
                // The effect name picks the English and Russian tooltip text, the sprite and the
                // tint; green is used for the effects described as improving stats or healing, red
                // for those that damage, slow or stun.
                switch(effect.name)
                {
                    case "ArtifactBuff":
                        effectIcon.GetComponent<Tooltip>().text = "Artifact blessing\nImproves armor by 5, damage by 5 and heals 3 hp every turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Благословение артефакта\nУвеличивает броню на 5 , урон на 5 и лечит 3 здоровья каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "black-hole-bolas";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "ArtifactDebuff":
                        effectIcon.GetComponent<Tooltip>().text = "Artifact curse\nDecreases damage by 5 and deals 3 damage every turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Проклятие артефакта артефакта\nУменьшает урон на 5 и наносит 3 урона каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "black-hole-bolas";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Fire":
                        effectIcon.GetComponent<Tooltip>().text = "Fire\ndeals 30 damage each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Огонь\nнаносит 30 урона каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "flame";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Poison":
                        effectIcon.GetComponent<Tooltip>().text = "Poison\ndeals damage each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Яд\nнаносит урон каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "BioBuffsStation";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Burning":
                        effectIcon.GetComponent<Tooltip>().text = "Burning\ndeals 3 damage each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Огонь\nнаносит 3 урона каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "flame";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "EnergyShield":
                        effectIcon.GetComponent<Tooltip>().text = "Energy shield\nIncreases armor on 10";
                        effectIcon.GetComponent<Tooltip>().russianText = "Энергощит\nУвеличивает броню на 10";
                        effectIcon.GetComponent<UISprite>().spriteName = "bubble-field";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "AidStation":
                        effectIcon.GetComponent<Tooltip>().text = "Aid station\nIncreases armor on 3 and heals 10 hp every turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Станция поддержки\nУвелчиивает броню на 3 и лечит 10 хп каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "bubble-field";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "TakingFire":
                        effectIcon.GetComponent<Tooltip>().text = "Taking fire\nEnemies attack you first, armor increased by 5, restores 20% hp each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Взять огонь на себя\nВраги атакуют солдата первым, увеличивает броню на 5 и восстанавливает 10% здоровья каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "TakingFire";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "MeleeMaster":
                        effectIcon.GetComponent<Tooltip>().text = "Melee master\nIncreases dodge chance on 60%, attacks back enemies in melee";
                        effectIcon.GetComponent<Tooltip>().russianText = "Мастер ближнего боя\nУвеличивает шанс уклонения на 60%, атакует врагов в ответ в ближнем бою";
                        effectIcon.GetComponent<UISprite>().spriteName = "MeleeMaster";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "ChargedBullets":
                        effectIcon.GetComponent<Tooltip>().text = "Charged bullets\nIncreases damage of your bullets and decreases focus requirements for abilities by 50%";
                        effectIcon.GetComponent<Tooltip>().russianText = "Заряженные пули\nУвеличивает урон от пуль и уменьшает требования фокуса для умений на 50%";
                        effectIcon.GetComponent<UISprite>().spriteName = "ChargedBullets";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "ProtectiveField":
                        effectIcon.GetComponent<Tooltip>().text = "Protective field\nIncreases armor and restores health";
                        effectIcon.GetComponent<Tooltip>().russianText = "Защитное поле\nУвеличивает броню и восстанавливает здоровье";
                        effectIcon.GetComponent<UISprite>().spriteName = "ProtectiveField";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "FirstAid":
                        effectIcon.GetComponent<Tooltip>().text = "First aid\nRestores 30% health each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Первая помощь\nВосстанавливает 30% здоровья каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "FirstAid";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Stimulator":
                        effectIcon.GetComponent<Tooltip>().text = "Stimulator\nIncreases armor on 5 and restores 15% health each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Стимулятор\nУвеличивает броню на 5 и восстанавливает 15% здоровья каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "heart-plus";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Invincibility":
                        effectIcon.GetComponent<Tooltip>().text = "Invincibility\nInvincible to all damage";
                        effectIcon.GetComponent<Tooltip>().russianText = "Неуязвимость\nнеуязвим для любого урона";
                        effectIcon.GetComponent<UISprite>().spriteName = "Defense";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Shock":
                        effectIcon.GetComponent<Tooltip>().text = "Shock\nDecreases movement speed by 2";
                        effectIcon.GetComponent<Tooltip>().russianText = "Шок\nуменьшает скорость бега на 2";
                        effectIcon.GetComponent<UISprite>().spriteName = "walking-boot";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Stun":
                        effectIcon.GetComponent<Tooltip>().text = "Stun\nThis character is stunned";
                        effectIcon.GetComponent<Tooltip>().russianText = "Оглушение\nЭтот персонаж оглушен";
                        effectIcon.GetComponent<UISprite>().spriteName = "transportation-rings";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Dizzy":
                        effectIcon.GetComponent<Tooltip>().text = "Dizzy\nReduces accuracy on 30% and speed on 2";
                        effectIcon.GetComponent<Tooltip>().russianText = "Головокружение\nУменьшает точность на 30% и скорость на 2";
                        effectIcon.GetComponent<UISprite>().spriteName = "transportation-rings";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Defense":
                        effectIcon.GetComponent<Tooltip>().text = "Defense\nIncreses armor and dodge chance";
                        effectIcon.GetComponent<Tooltip>().russianText = "Защита\nУвеличивает защиту и уклонение";
                        effectIcon.GetComponent<UISprite>().spriteName = "MobileCover";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "EmTrap":
                        effectIcon.GetComponent<Tooltip>().text = "EM Trap\nDecreases speed by 3";
                        effectIcon.GetComponent<Tooltip>().russianText = "ЭМ Ловушка\n Уменьшает скорость на 3";
                        effectIcon.GetComponent<UISprite>().spriteName = "EMTrap";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "AcidSlow":
                        effectIcon.GetComponent<Tooltip>().text = "Acid\n deals 5 damage each turn";
                        effectIcon.GetComponent<Tooltip>().russianText = "Кислота\n  наносит 5 урона каждый ход";
                        effectIcon.GetComponent<UISprite>().spriteName = "flame";
                        effectIcon.GetComponent<UISprite>().color = Color.red;
                        break;
                    case "Regen":
                        // The remaining regen amount is read when the icon is built, so the
                        // tooltip only stays current until the next refresh.
                        effectIcon.GetComponent<Tooltip>().text = "Regen\nRegenerates 10 health every turn. Regen remained: "+BattleManager.instance.chosenCharacter.regenAmount;
                        effectIcon.GetComponent<Tooltip>().russianText = "Регенерация\nВосстанавливает 10 здоровья каждый ход. Регенерации осталось: " + BattleManager.instance.chosenCharacter.regenAmount;
                        effectIcon.GetComponent<UISprite>().spriteName = "heart-plus";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Regeneration":
                        effectIcon.GetComponent<Tooltip>().text = "Regen\nRegenerates health every turn. ";
                        effectIcon.GetComponent<Tooltip>().russianText = "Регенерация\nВосстанавливает здоровье каждый ход. ";
                        effectIcon.GetComponent<UISprite>().spriteName = "heart-plus";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "PlantRegeneration":
                        effectIcon.GetComponent<Tooltip>().text = "Regeneration and buff\nRegenerates health every turn. Improves armor on 3, speed on 1 and damage on 5";
                        effectIcon.GetComponent<Tooltip>().russianText = "Регенерация и  бафф\nВосстанавливает здоровье каждый ход. Улучшает броню на 3, скорость на 1 и урон на 5";
                        effectIcon.GetComponent<UISprite>().spriteName = "heart-plus";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Reflexes":
                        effectIcon.GetComponent<Tooltip>().text = "Reflexes\nImproves speed, dodge and gives reflexes ability";
                        effectIcon.GetComponent<Tooltip>().russianText = "Рефлексы\nУлучшает скорость, уклонение и дает умение рефлексов";
                        effectIcon.GetComponent<UISprite>().spriteName = "brainstorm";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Adrenaline":
                        effectIcon.GetComponent<Tooltip>().text = "Adrenaline\nImproves melee damage on 10 and critical chance on 25% and gives cleave ability";
                        effectIcon.GetComponent<Tooltip>().russianText = "Адреналин\nУвеличивает урон в ближнем бою на 10, шанс крита на 25% и дает умение широкого удара";
                        effectIcon.GetComponent<UISprite>().spriteName = "sword";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "Perception":
                        effectIcon.GetComponent<Tooltip>().text = "Perception\nImproves accuracy on 15% critical chance on 25% and gives barrage ability";
                        effectIcon.GetComponent<Tooltip>().russianText = "Восприятие\nУвеличивает точность стрельбы на 15%, шанс крита на 25% и дает умение заградительного огня";
                        effectIcon.GetComponent<UISprite>().spriteName = "Overwatch";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    case "DamageBuff":
                        effectIcon.GetComponent<Tooltip>().text = "Damage buff\nImproves damage";
                        effectIcon.GetComponent<Tooltip>().russianText = "Увеличение урона\nУвеличивает урон";
                        effectIcon.GetComponent<UISprite>().spriteName = "Overwatch";
                        effectIcon.GetComponent<UISprite>().color = Color.green;
                        break;
                    // An unlisted effect name becomes the tooltip in both languages, and the
                    // sprite and color stay as the prefab set them.
                    default:
                        effectIcon.GetComponent<Tooltip>().text = BattleManager.instance.chosenCharacter.effects[i].name;
                        effectIcon.GetComponent<Tooltip>().russianText = BattleManager.instance.chosenCharacter.effects[i].name;
                        break;
                }
                // The first UILabel on the icon or its children shows the turns left.
                UILabel turnLabel = effectIcon.GetComponentInChildren<UILabel>();
                // Turns left is addedTurn + duration − currentTurn; added on turn 4 with duration
                // 3, it shows 2 on turn 5. A duration of 900 or more shows no number at all.
                if (BattleManager.instance.chosenCharacter.effects[i].duration < 900)
                    turnLabel.text = (BattleManager.instance.chosenCharacter.effects[i].addedTurn + BattleManager.instance.chosenCharacter.effects[i].duration - BattleManager.instance.currentTurn).ToString();
                else
                    turnLabel.text = string.Empty;
            
        }
    }
    /// <summary>
    /// Turns the linear 0–1 value of musicSlider into decibels with 20·log10 and writes it to the
    /// mixer's exposed "musicVol" parameter: 1 gives 0 dB, 0.5 about −6 dB. The 0.0001 floor keeps
    /// log10 away from zero, so a slider at 0 becomes −80 dB.
    /// </summary>
    public void OnMusicVolume(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        mainAudio.SetFloat("musicVol", Mathf.Log10(Mathf.Max(musicSlider.value,0.0001f)) * 20);
    }
    /// <summary>
    /// Same decibel conversion as OnMusicVolume, using soundSlider and the mixer's "soundVol"
    /// parameter.
    /// </summary>
    public void OnSoundVolume(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        mainAudio.SetFloat("soundVol", Mathf.Log10(Mathf.Max(soundSlider.value, 0.0001f)) * 20);
    }
    /// <summary>
    /// Maps the slider's 0–1 range to a game speed of 1–3, and Max keeps it at least 1.
    /// </summary>
    public void OnSpeedSlider(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        GameManager.instance.gameSpeed = Mathf.Max(1, slider.value * 2+1);
        // The label shows the speed as a whole percentage, with the cast truncating: a slider at
        // 0.5 gives speed 2 and "200%".
        speedLabel.text = (int)(GameManager.instance.gameSpeed * 100) + "%";
    }
    /// <summary>
    /// Persists every setting that the options handlers only change in memory, so closing the menu
    /// any other way loses those changes on the next load.
    /// </summary>
    public void CloseOptions()
    {
        // Only the first sub-panel is left active, so the options open on it next time.
        for (int i = 0; i < optionsSubPanels.Length; i++)
            optionsSubPanels[i].SetActive(i == 0);
        PlayerPrefs.SetFloat("soundVol", soundSlider.value);
        PlayerPrefs.SetFloat("musicVol", musicSlider.value);
        PlayerPrefs.SetInt("Quality", currentQuality);
        PlayerPrefs.SetInt("Resolution", currentResolution);
        PlayerPrefs.SetInt("PostProcessing", postProcessing);
        // Full screen is stored as 1 or 0 because PlayerPrefs holds no booleans.
        PlayerPrefs.SetInt("fullScreen", Screen.fullScreen ? 1 : 0);
        PlayerPrefs.SetFloat("gameSpeed", GameManager.instance.gameSpeed);
        // The resolution is only applied on close and only when its width or height differs from
        // the current screen size.
        if(Screen.width != Screen.resolutions[currentResolution].width || Screen.height != Screen.resolutions[currentResolution].height)
            Screen.SetResolution(Screen.resolutions[currentResolution].width, Screen.resolutions[currentResolution].height, Screen.fullScreen);
    }
    /// <summary>
    /// Full screen switches at once; it is saved only when CloseOptions runs.
    /// </summary>
    public void OnFullScreen(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        Screen.fullScreen = toggle.value;
    }
    /// <summary>
    /// Only moves the index and relabels, never past the last entry of Screen.resolutions; the
    /// screen itself changes in CloseOptions.
    /// </summary>
    public void OnResolutionPlus()
    {
        if(currentResolution < Screen.resolutions.Length-1)
        {
            currentResolution++;
            // The label reads as width, "x", height, for example "1920x1080".
            resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;
        }
    }
    /// <summary>
    /// Mirror of OnResolutionPlus, stopping at index 0.
    /// </summary>
    public void OnResolutionMinus()
    {
        if (currentResolution > 0)
        {
            currentResolution--;
            resolutionLabel.text = Screen.resolutions[currentResolution].width + "x" + Screen.resolutions[currentResolution].height;
        }
    }
    /// <summary>
    /// Steps quality up to at most level 5 and applies it at once with SetQualityLevel; the level
    /// is saved only in CloseOptions. The label is read from QualitySettings.names at the same
    /// index.
    /// </summary>
    public void OnQualityPlus()
    {
        if(currentQuality < 5)
        {
            currentQuality++;
            currentQualityLabel.text = QualitySettings.names[currentQuality];
            QualitySettings.SetQualityLevel(currentQuality);
        }
    }
    /// <summary>
    /// Mirror of OnQualityPlus, stopping at level 0.
    /// </summary>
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
    /// Toggles postProcessing between 0 and 1 from either value, so this and OnReducePostProcess
    /// act the same way.
    /// </summary>
    public void OnAddPostProcess()
    {
        if (postProcessing == 1)
            postProcessing = 0;
        else
            postProcessing = 1;
        // The same index picks the label from postProcProfNames and the profile from the camera's
        // postProfiles, so both arrays must hold entries 0 and 1 in matching order.
        ppLabel.text = postProcProfNames[postProcessing];
        // The new profile takes effect at once on the camera's PostProcessingBehaviour; the index
        // is saved only in CloseOptions.
        GameCameraMovement.instance.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile = GameCameraMovement.instance.postProfiles[postProcessing];
    }
    /// <summary>
    /// Flips the same 0/1 value as OnAddPostProcess and updates the label and camera profile the
    /// same way.
    /// </summary>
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
    /// The button name gives the sub-panel index, and that panel alone stays active. A name that is
    /// not a whole number throws a FormatException; a number outside the array's range leaves every
    /// sub-panel hidden.
    /// </summary>
    public void OpenOptionsSubPanel(GameObject go)
    {
        int subPanelIndex = System.Convert.ToInt32(go.name);
        for (int i = 0; i < optionsSubPanels.Length; i++)
            optionsSubPanels[i].SetActive(i == subPanelIndex);
    }
    public void NextCameraMode()
    {
        // Mathf.Repeat wraps the mode into 0–1, so stepping from 1 gives 0 and the two modes
        // alternate.
        GameCameraMovement.instance.cameraMovementType = (int)Mathf.Repeat(GameCameraMovement.instance.cameraMovementType + 1, 2);
        // The label comes from the camera-mode name array for the current Localization language;
        // for any other language the label keeps its old text even though the mode has changed.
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
        // The mode is saved right away, unlike the graphics settings that wait for CloseOptions.
        PlayerPrefs.SetInt("CamMove", GameCameraMovement.instance.cameraMovementType);
    }
    public void PrevCameraMode()
    {
        // Same +1 step as NextCameraMode; with two modes, stepping either way lands on the other
        // mode.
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
        // Saved immediately under the same "CamMove" key as NextCameraMode.
        PlayerPrefs.SetInt("CamMove", GameCameraMovement.instance.cameraMovementType);
    }
    /// <summary>
    /// Stores the toggle state in charVoices and saves it at once as 1 or 0.
    /// </summary>
    public void OnChangeCharVoices(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        charVoices = toggle.value;
        PlayerPrefs.SetInt("CharVoices", charVoices ? 1 : 0);
    }
    /// <summary>
    /// Maps the slider's 0–1 range to a base camera speed of 1–2.5; a slider at 0.4 gives 1.6.
    /// </summary>
    public void OnCamSpeed(GameObject go)
    {
        UISlider slider = go.GetComponent<UISlider>();
        GameCameraMovement.instance.baseSpeed = 1 + slider.value * 1.5f;
        // The computed speed is what gets saved, not the raw slider value.
        PlayerPrefs.SetFloat("CamSpeed", GameCameraMovement.instance.baseSpeed);
    }
    /// <summary>
    /// Hidden first because Destroy only removes the object at the end of the frame; deactivating
    /// makes it vanish immediately.
    /// </summary>
    public void CloseTutPanel(GameObject go)
    {
        go.SetActive(false);
        Destroy(go);
    }
    /// <summary>
    /// Copies the toggle into GameManager and saves it at once as 1 or 0.
    /// </summary>
    public void OnSkipCutscenes(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        GameManager.instance.skipCutscenes = toggle.value;
        PlayerPrefs.SetInt("SkipCutscenes", GameManager.instance.skipCutscenes ?1:0);
    }
    /// <summary>
    /// Copies the toggle into the camera's freeCamera flag and saves it at once as 1 or 0.
    /// </summary>
    public void OnFreeCamera(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        GameCameraMovement.instance.freeCamera = toggle.value;
        PlayerPrefs.SetInt("FreeCamera", GameCameraMovement.instance.freeCamera ? 1 : 0);
    }
}
