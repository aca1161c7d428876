using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drone that circles its owner and absorbs blocks. Each Block spends one durability point, and at
/// zero the drone explodes and leaves the owner's defender list; the default of 1 means a single
/// block.
/// </summary>
public class DroneDefender : MonoBehaviour {
    Transform tr;
    float rotationSpeed = 30f;

    public GameObject explosion;
    public BattleCharacter owner;
    public int durability = 1;

    void Awake()
    {
        tr = transform;
        rotationSpeed = Random.Range(30f, 90f);
    }

    public void Block()
    {
        durability--;
		if (durability == 0)
		{
			Instantiate(explosion, tr.position, Quaternion.identity);
			owner.assignedDefender.Remove(this);
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
        tr.RotateAround(owner.transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
	}
}
