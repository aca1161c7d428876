/*
 * A clickable star-map node tied by number to GameManager.currentNods. Start shows the mesh for
 * the node's type. A Normal node picks its variant from its x position, or in Conquest mode from
 * ConquestManager leadership after a short delay. Hovering lights the sprites of neighbour links
 * not yet travelled, fills the shared tooltip, shows a radar scan over the current position and
 * records HoveredNode. Leaving undoes these. Clicks are forwarded to
 * GameManager.OnNodeButtonClick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NodeButton : MonoBehaviour {
	public int number;
	public GameObject hereSprite;
	public GameObject rotationObject;
	public GameObject rotationPoint;
	public GameObject questIcon;
	public GameObject campaignMesh;
	public GameObject campaignLockMesh;
	public GameObject questAnswerIcon;
	public GameObject blackHole;
	public GameObject radarScanSmall;
	public GameObject radarScanBig;
	public string tooltipText;
	public bool scanned;
	public GameObject[] previewIcon;
	public GameObject[] standartMeshes;
	public GameObject exitMesh;
	public GameObject tradePostMesh;
	// Use this for initialization
	void Start () {
		switch (GameManager.instance.currentNods [number].type) {
		case NodType.Normal:
			// The sector comes from x: below -30 gives 0, below 0 gives 1, below 37 gives 2, and
			// anything else gives 3. For example, x = 10 selects mesh 2.
			int sector = 0;
			if (GameManager.instance.gameMode != GameManager.GameMode.Conquest) {
				if (transform.position.x < -30f)
					sector = 0;
				else if (transform.position.x < 0)
					sector = 1;
				else if (transform.position.x < 37f)
					sector = 2;
				else
					sector = 3;

				standartMeshes [sector].SetActive (true);
			} else {
				
				// In Conquest mode, the variant is read from nodsLeadership 0.1 s after Start
				// instead.
				StartCoroutine (WaitBef ());
			}
			break;
		case NodType.Exit:
			exitMesh.SetActive (true);
			break;
		case NodType.TradePost:
			tradePostMesh.SetActive (true);
			break;
		case NodType.Campaign:
			campaignMesh.SetActive (true);
			break;
		case NodType.BlackHole:
			blackHole.SetActive (true);
			break;
		}
	}

	IEnumerator WaitBef()
	{
		yield return new WaitForSeconds (0.1f);
		int sector = ConquestManager.instance.nodsLeadership [number];
		standartMeshes [sector].SetActive (true);
	}
	public void OnMouseDown()
	{
		// Screen y is measured from the bottom, so clicks within the lowest 80 pixels are ignored.
		if(Input.mousePosition.y > 80f)
		GameManager.instance.OnNodeButtonClick (number);
	}
	public void OnMouseEnter()
	{
		Hover(true);
	}
	public void OnMouseExit()
	{
		Hover (false);
	}

	public void Hover(bool isOver)
	{
		Nod currentNode = GameManager.instance.currentNods [number];
		// A link is treated as travelled if any TravelHistory pair joins this node and the
		// neighbour, in either order. Only untravelled links have their sprite toggled.
		// neigboursSprites is read at the same index as neigboursNods.
		for (int i = 0; i < currentNode.neigboursNods.Count; i++) {
			bool across = true;
			for (int j = 0; j < GameManager.instance.TravelHistory.Count; j++) {
				if (GameManager.instance.TravelHistory [j] [0] == number && GameManager.instance.TravelHistory [j] [1] == currentNode.neigboursNods [i]) {
					across = false;
					break;
				} else if (GameManager.instance.TravelHistory [j] [1] == number && GameManager.instance.TravelHistory [j] [0] == currentNode.neigboursNods [i]) {
					across = false;
					break;
				}
			}
			if (across) {
				currentNode.neigboursSprites [i].SetActive (isOver);
			}
		}
	

		if (isOver) {
			// The tooltip appears when there is text, or when a non-Campaign node lies within 100
			// units of the follower ship. Literal backslash-n sequences in the text become line
			// breaks.
			if (tooltipText.Length > 0 || (GameManager.instance.currentNods [number].type != NodType.Campaign && Vector3.Distance (transform.position, GameManager.instance.followerShip.position) < 100f)) {
				GameManager.instance.inventoryTooltips [0].tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
				GameManager.instance.inventoryTooltips [0].tooltipLabel.text = tooltipText.Replace ("\\n", "\n");
				GameManager.instance.inventoryTooltips [0].tooltipLabel.transform.localPosition = Vector3.zero + new Vector3 (24f, 24f, 0f);
				GameManager.instance.inventoryTooltips [0].body.GetComponent<UIPanel> ().alpha = 1f;
				GameManager.instance.inventoryTooltips [0].body.localPosition = new Vector3 (-184f, -400f, 0f);
			}
			// The warning line is appended only for English and Russian.
			if (GameManager.instance.currentNods [number].type != NodType.Campaign && Vector3.Distance (transform.position, GameManager.instance.followerShip.position) < 100f) {
				switch (Localization.language) {
				case "English":
					GameManager.instance.inventoryTooltips [0].tooltipLabel.text += "\n[FF0000]Warning! Under control of the federation! They will attack and destroy you![-]";
					break;
				case "Russian":
					GameManager.instance.inventoryTooltips [0].tooltipLabel.text += "\n[FF0000]Внимание! Под контролем федерации! Они нападут и уничтожат вас![-]";
					break;
				}

			}

			// Over the player's own node, each fully built radar (currentBuildTurn equal to
			// turnsToBuild) shows the big scan if it has addon1, otherwise the small one.
			if (GameManager.instance.currentPosition == number) {
				for (int k = 0; k < GameManager.instance.systems.Count; k++) {
					if (GameManager.instance.systems [k].currentBuildTurn == GameManager.instance.systems [k].turnsToBuild) {
						if (GameManager.instance.systems [k].type == GameManager.ShipSystemType.Radar) {
							if (GameManager.instance.systems [k].addon1)
								radarScanBig.SetActive (true);
							else
								radarScanSmall.SetActive (true);
						}
					}
				}



			}

			GameManager.instance.HoveredNode = number;
		} else {
			// The tooltip is cleared and moved off screen unless panel 2 is open.
			if (!GameManager.instance.panels[2].activeSelf) {
				GameManager.instance.inventoryTooltips [0].tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
				GameManager.instance.inventoryTooltips [0].tooltipLabel.text = string.Empty;
				GameManager.instance.inventoryTooltips [0].body.GetComponent<UIPanel> ().alpha = 0f;
				GameManager.instance.inventoryTooltips [0].body.localPosition = new Vector3 (2000f, 2000f, 2000f);
			}
			if (GameManager.instance.currentNods [number].type == NodType.BlackHole) {
				GameManager.instance.blackHoleLine.positionCount = 0;
			}
			radarScanSmall.SetActive (false);
			radarScanBig.SetActive (false);
			// -1 marks that no node is hovered.
			GameManager.instance.HoveredNode = -1;
		}
	}
}
