/*
 * While the mouse hovers a conquest node, an arrow points to the neighbour nearest in direction to
 * the cursor, and that neighbour's sprite is highlighted. Left click stores that neighbour as this
 * node's attack destination in ConquestManager, and right click clears it with -1; both then
 * recompute forces and tooltips. Leaving the node hides the arrow and every neighbour sprite.
 */
using UnityEngine;

public class ConquestNodControl : MonoBehaviour
{
	public NodeButton node;
	public GameObject arrow;
	private bool highlighted;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	public void OnMouseEnter()
	{
		arrow.SetActive(true);
		highlighted = true;
	}

	public void OnMouseExit()
	{
		arrow.SetActive(false);
		highlighted = false;
		for (int i = 0; i < GameManager.instance.currentNods[node.number].neigboursSprites.Count; i++) {
			GameManager.instance.currentNods[node.number].neigboursSprites[i].SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (highlighted) {
			// 400 is above any Vector3.Angle result (at most 180), so it marks that no neighbour
			// has been chosen yet.
			float minAngle = 400;
			int index = 0;
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000)) {
				Vector3 dir = hit.point - transform.position;

				for (int i = 0; i < GameManager.instance.currentNods[node.number].neigboursNods.Count; i++) {

					// Only neighbours within 16 units count, and the one with the smallest angle
					// to the cursor direction wins.
					if (Vector3.Distance(GameManager.instance.nodsButtons[GameManager.instance.currentNods[node.number].neigboursNods[i]].transform.position, transform.position) <= 16) {
						float angle = Vector3.Angle(GameManager.instance.nodsButtons[GameManager.instance.currentNods[node.number].neigboursNods[i]].transform.position - transform.position, dir);
						if (angle < minAngle) {
							minAngle = angle;
							index = GameManager.instance.currentNods[node.number].neigboursNods[i];
						}
					}
				}

				arrow.transform.LookAt(GameManager.instance.nodsButtons[index].transform.position);
				for (int i = 0; i < GameManager.instance.currentNods[node.number].neigboursSprites.Count; i++) {
					// neigboursSprites and neigboursNods share indices, so only the sprite of the
					// chosen neighbour stays active.
					GameManager.instance.currentNods[node.number].neigboursSprites[i].SetActive(GameManager.instance.currentNods[node.number].neigboursNods[i] == index);
				}
			}

			if(Input.GetMouseButtonDown(0) && minAngle < 400) {
                ConquestManager.instance.nodsAttackDestinations[node.number] = index;
                ConquestManager.instance.CalculateForces();
				ConquestManager.instance.AssignNodsTooltips();
			}
			if (Input.GetMouseButtonDown(1)) {
				ConquestManager.instance.nodsAttackDestinations[node.number] = -1;
                ConquestManager.instance.CalculateForces();
				ConquestManager.instance.AssignNodsTooltips();
            }
		}
	}
}
