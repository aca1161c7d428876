using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drone that circles its owner at a random speed between 30 and 90 degrees per second. Each Charge
/// refills part of the owner's resource, with the amount set by the owner's class, and uses one
/// durability point. The last point spawns an explosion and removes the drone from the owner's
/// charger list.
/// </summary>
public class DroneCharger : MonoBehaviour {
    Transform tr;
    float rotationSpeed = 30f;

    public GameObject explosion;
    public BattleCharacter owner;
    public int durability = 3;

    void Awake()
    {
        tr = transform;
        rotationSpeed = Random.Range(30f, 90f);
    }

    public void Charge()
    {
        // With the resource already full, the charge is skipped and no durability is spent.
        if (owner.currentResource == owner.maxResource)
            return;
        switch (owner.charact.playerClass)
        {
            case PlayerClass.Support:
            case PlayerClass.Psionic:
            case PlayerClass.Engineer:
                owner.currentResource = Mathf.Min(owner.maxResource, owner.currentResource + 5);
                break;
            case PlayerClass.Assault:
                // Gains are clamped to the maximum but still cost durability; for example, an
                // Assault at 90 of 100 gains only 10.
                owner.currentResource = Mathf.Min(owner.maxResource, owner.currentResource + 20);
                break;
            case PlayerClass.Soldier:
            case PlayerClass.Cyborg:
                owner.currentResource = Mathf.Min(owner.maxResource, owner.currentResource + 30);
                break;
        }
        durability--;
		// With the default durability of 3, the third charge destroys the drone.
		if (durability == 0)
		{
			Instantiate(explosion, tr.position, Quaternion.identity);
			owner.assignedChargers.Remove(this);
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
        tr.RotateAround(owner.transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
	}
}
