/*
 * Lets a station object act as a clickable navigation button that carries the camera between
 * station views and the star map. A mouse click or a UI call is debounced, then either closes the
 * tech shop or starts the Enter coroutine. Enter uses GameManager's shared enteringStationButton
 * flag to block other buttons, fades to black, tweens the camera, and waits. It then fades back
 * and applies the branch for this button's type. Most branches show the premade model at
 * activationModel and hide the one at deactiovationModel. The shop branches also point the shared
 * return button back the way they came.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StationButton : MonoBehaviour {
    /// <summary>
    /// ReturnToShip leaves the station for the map of nodes; the other types swap between premade
    /// station models.
    /// </summary>
    public enum StationButtonType { ReturnToShip, Bar, ShipService, WeaponsShop, ReturnToStation }
    public StationButtonType type;
    public GameObject selectionEffect;
    public Transform cameraGoTo;
    /// <summary>
    /// Index into GameManager.premadeModels of the model Enter shows; its "cameraPoint" child gives
    /// the camera pose. ReturnToShip does not use it.
    /// </summary>
    public int activationModel;
    /// <summary>
    /// Index into GameManager.premadeModels of the model Enter hides once the fade has finished.
    /// </summary>
    public int deactiovationModel;
    /// <summary>
    /// Earliest time another click is accepted; a click at t=10.0 sets it to 10.4, so clicks before
    /// then are ignored.
    /// </summary>
    float lastClick = 0;

    /// <summary>
    /// Hovering shows the highlight and plays interface sound 5 through the camera's AudioSource.
    /// </summary>
    public void OnMouseEnter() {
        this.selectionEffect.SetActive(true);
        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[5]);
    }
    public void OnMouseExit() {
        this.selectionEffect.SetActive(false);
    }
    /// <summary>
    /// While the tech shop is flagged open, a click only closes it via panel 0; otherwise it starts
    /// Enter unless another button's transition is already running.
    /// </summary>
    public void OnMouseDown() {
        if (Time.time < lastClick) {
            return;
        } else {
            lastClick = Time.time + 0.4f;
        }
        this.selectionEffect.SetActive(false);
        if (!GameManager.instance.inTechShop) {
            if (!GameManager.instance.enteringStationButton) {
                StartCoroutine(Enter());
            }
        } else {
            GameManager.instance.inTechShop = false;
            GameManager.instance.ActivatePanel(0);
        }

    }

    /// <summary>
    /// Same flow as OnMouseDown for UI callers, but closing the tech shop here also clears inMenu
    /// and shows returnFromChars.
    /// </summary>
    public void CLickByButton() {
        if (Time.time < lastClick) {
            return;
        } else {
            lastClick = Time.time + 0.4f;
        }
        this.selectionEffect.SetActive(false);
        if (!GameManager.instance.inTechShop) {
            if (!GameManager.instance.enteringStationButton) {
                StartCoroutine(Enter());
            }
        } else {
            GameManager.instance.inTechShop = false;
            GameManager.instance.ActivatePanel(0);
            GameManager.instance.inMenu = false;
            GameManager.instance.returnFromChars.SetActive(true);
        }
    }
    IEnumerator Enter() {
        // Turns back on every disabled collider among sibling buttons, so a sibling left switched
        // off becomes clickable again before this one disables its own.
        for (int i = 0; i < this.transform.parent.childCount; i++) {
            Collider cCompo = this.transform.parent.GetChild(i).GetComponent<Collider>();
            if (cCompo != null && cCompo.enabled == false) {
                cCompo.enabled = true;
            }
        }
        // This flag is shared through GameManager, so no StationButton can start Enter again until
        // the wait below ends.
        GameManager.instance.enteringStationButton = true;
        GameCameraMovement.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.instance.interfaceSounds[6]);
        GameManager.instance.ActivatePanel(-1);
        // The button can't be clicked again mid-transition; the collider is restored after the
        // wait.
        this.GetComponent<Collider>().enabled = false;
        InterfaceManager.instance.blackScreen.PlayForward();
        // Move and rotate both target cameraGoTo over 0.65 s when skipCutscenes is set, else 1 s.
        // The wait is slightly longer (0.75 or 1.1 s), so both tweens finish under the black
        // screen.
        iTween.MoveTo(GameCameraMovement.instance.gameObject, iTween.Hash("position", this.cameraGoTo, "easetype", iTween.EaseType.linear, "time", GameManager.instance.skipCutscenes ? 0.65f : 1f));
        iTween.RotateTo(GameCameraMovement.instance.gameObject, iTween.Hash("rotation", this.cameraGoTo, "easetype", iTween.EaseType.linear, "time", GameManager.instance.skipCutscenes ? 0.65f : 1f));
        yield return new WaitForSeconds(GameManager.instance.skipCutscenes ? 0.75f : 1.1f);
        // From here on the screen fades back in while the branch below sets the final camera pose
        // and models.
        GameManager.instance.enteringStationButton = false;
        this.GetComponent<Collider>().enabled = true;
        InterfaceManager.instance.blackScreen.PlayReverse();
        GameManager.instance.stationQuickMenuGo.SetActive(false);

        switch (type) {
            case StationButtonType.ReturnToShip: {
                    GameManager.instance.mainButtonsPanel.SetActive(true);
                    GameManager.instance.ActivatePanel(0);
                    GameManager.instance.nodsParent.SetActive(true);
                    // Puts the camera 5 back on x and 10 back on z from the current node at height
                    // 17. A node at (30, 0, 50) gives (25, 17, 40), looking down at 60° pitch and
                    // 45° yaw.
                    GameManager.instance.cameraScript.transform.position = new Vector3(GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.x - 5, 17, GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform.position.z - 10);
                    GameManager.instance.cameraScript.transform.rotation = Quaternion.Euler(60, 45, 0);
                    GameManager.instance.cameraScript.centerVector = GameManager.instance.nodsButtons[GameManager.instance.currentPosition].transform;
                    GameManager.instance.cameraScript.maxX = 120;
                    GameManager.instance.cameraScript.minX = -120;
                    // Campaign mode gets a narrower vertical camera range (-45 to 30) than other
                    // modes (-135 to 120).
                    if (GameManager.instance.gameMode == GameManager.GameMode.Campaign) {
                        GameManager.instance.cameraScript.maxY = 30;
                        GameManager.instance.cameraScript.minY = -45;
                    } else {
                        GameManager.instance.cameraScript.maxY = 120;
                        GameManager.instance.cameraScript.minY = -135;
                    }
                    GameManager.instance.cameraScript.maxHeight = 40;
                    GameCameraMovement.instance.moving = true;
                    GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
                    GameCameraMovement.instance.zoom = true;
                    GameManager.instance.CheckForShipStatus();
                    // Re-reads the station's content pattern from its active objects and stores it
                    // as the seed if it changed, so SaveGame records the current layout.
                    StationContentRandomization sContRand = GameManager.instance.nodsButtons[GameManager.instance.currentPosition].GetComponentInChildren<StationContentRandomization>();
                    int auxSeed = sContRand.GetSeedFromObjects();
                    if (auxSeed != sContRand.seed) {
                        sContRand.seed = auxSeed;
                    }
                    GameManager.instance.SaveGame();
                    GameManager.instance.stationQuickMenuGo.SetActive(false);
                }
                break;
            case StationButtonType.Bar: {
                    // The camera snaps to the target model's cameraPoint and free camera movement
                    // is switched off.
                    Transform positionTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
                    GameCameraMovement.instance.gameObject.transform.position = positionTransform.position;
                    GameCameraMovement.instance.gameObject.transform.rotation = positionTransform.rotation;
                    GameCameraMovement.instance.moving = false;
                    GameManager.instance.premadeModels[activationModel].SetActive(true);
                    GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
                }
                break;
            case StationButtonType.ShipService: {
                    Transform positionTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
                    GameCameraMovement.instance.gameObject.transform.position = positionTransform.position;
                    GameCameraMovement.instance.gameObject.transform.rotation = positionTransform.rotation;
                    GameCameraMovement.instance.moving = false;
                    GameManager.instance.premadeModels[activationModel].SetActive(true);
                    GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
                    GameManager.instance.RefreshShipShop();
                    // The indices are written swapped, so the shared return button shows the model
                    // this button hid and hides the one shown here.
                    GameManager.instance.sharedReturnButton.deactiovationModel = activationModel;
                    GameManager.instance.sharedReturnButton.activationModel = deactiovationModel;
                }
                break;
            case StationButtonType.WeaponsShop: {
                    Transform positionTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
                    GameCameraMovement.instance.gameObject.transform.position = positionTransform.position;
                    GameCameraMovement.instance.gameObject.transform.rotation = positionTransform.rotation;
                    GameCameraMovement.instance.moving = false;
                    GameManager.instance.RefreshWeaponShop();
                    GameManager.instance.premadeModels[activationModel].SetActive(true);
                    GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
                    GameManager.instance.sharedReturnButton.deactiovationModel = activationModel;
                    GameManager.instance.sharedReturnButton.activationModel = deactiovationModel;
                }
                break;
            case StationButtonType.ReturnToStation: {
                    // The model is activated before its cameraPoint is read. The station quick
                    // menu and returnFromChars come back, and camera movement is left unchanged.
                    GameManager.instance.premadeModels[activationModel].SetActive(true);
                    Transform positionTransform = GameManager.instance.premadeModels[activationModel].transform.Find("cameraPoint");
                    GameCameraMovement.instance.gameObject.transform.position = positionTransform.position;
                    GameCameraMovement.instance.gameObject.transform.rotation = positionTransform.rotation;
                    GameManager.instance.ActivatePanel(0);
                    GameManager.instance.premadeModels[deactiovationModel].SetActive(false);
                    GameManager.instance.stationQuickMenuGo.SetActive(true);
                    GameManager.instance.returnFromChars.SetActive(true);
                }
                break;
        }
    }

}
