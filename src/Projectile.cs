/*
 * Moves a shot fired by a parent unit. A ray (isRay) draws an instant line, waits 0.05 seconds,
 * explodes at the end point and is gone. A moving shot with isHit homes on targetHit; otherwise it
 * flies at a cover cell or straight ahead. Explode and RayEffect both call
 * parent.CompleteDamageRoutine and destroy the projectile.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {

	public bool isHit;
	public BattleUnit targetHit, parent;
	Transform tr;
	public float speed;
	public GameObject explosion;
	public bool isRay;
	public CellGo coverToDestroy;
	/// <summary>
	/// Random offset of up to 0.25 on each axis, added to the aim point 1.5 above the cell so
	/// repeated shots spread.
	/// </summary>
	Vector3 delta;
	public Transform trail;
	/// <summary>
	/// Frame counter for shots flying straight. Starting at 500, it drops below 400 after 101
	/// frames, which triggers Explode.
	/// </summary>
	public int life = 500;

	void Start () {
		tr = transform;
		delta = new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f));
		if (isRay) {
			LineRenderer line = GetComponent<LineRenderer>();
			Vector3 endpos;
			if (isHit) {
				line.SetPosition(0, tr.position);
				line.SetPosition(1, targetHit.currentCell.worldPosition + new Vector3(0, 1.5f, 0) + delta);
				endpos = targetHit.currentCell.worldPosition + new Vector3(0, 1.5f, 0) + delta;
			} else {
				if (coverToDestroy == null) {
					line.SetPosition(0, tr.position);
					// A miss with no cover draws the ray 20 units straight ahead.
					line.SetPosition(1, tr.position + tr.forward.normalized * 20);
					endpos = tr.position + tr.forward.normalized*20;
				} else {
					line.SetPosition(0, tr.position);
					line.SetPosition(1, coverToDestroy.cell.worldPosition + new Vector3(0, 1.5f, 0) + delta);
					endpos = coverToDestroy.cell.worldPosition + new Vector3(0, 1.5f, 0) + delta;
					// A ray damages the cover immediately in Start; a moving shot does so on
					// arrival.
					coverToDestroy.coverToDestroy.Damage(coverToDestroy.cell.worldPosition + new Vector3(0, 1.5f, 0) + delta);
				}
			}
			StartCoroutine(RayEffect(endpos));
		}
		if (trail) {
			// The trail is detached so it does not inherit the projectile's rotation. Update drags
			// it along and Explode destroys it.
			trail.parent = null;
		}
	}

	IEnumerator RayEffect (Vector3 pos) {
		yield return new WaitForSeconds (0.05f);
		Instantiate (explosion, pos, Quaternion.identity);
		if (parent) {
			parent.CompleteDamageRoutine ();
		}
		Destroy (gameObject);
	}

	public void Update () {
		if (isRay == true)
			return;
		// Homing speed is scaled by GameManager.gameSpeed. The shot explodes once within 0.3 of
		// the aim point.
		if (isHit) {
			tr.position = Vector3.MoveTowards (tr.position, targetHit.currentCell.worldPosition + new Vector3(0, 1.5f, 0) + delta, speed * Time.deltaTime * GameManager.instance.gameSpeed);
			tr.LookAt (targetHit.currentCell.worldPosition + new Vector3(0, 1.5f, 0) + delta);
			if (Vector3.Distance (tr.position, targetHit.currentCell.worldPosition  + new Vector3(0, 1.5f, 0) + delta) < 0.3f) {
				Explode ();
			}
		} else {
			if (coverToDestroy == null) {
				tr.position += (tr.forward * speed * Time.deltaTime);
				life--;
				if (life < 400) {
					Explode ();
				}
			} else {
				tr.position = Vector3.MoveTowards (tr.position, coverToDestroy.cell.worldPosition + new Vector3(0, 1.5f, 0) + delta, speed * Time.deltaTime * GameManager.instance.gameSpeed);
				tr.LookAt (coverToDestroy.cell.worldPosition + new Vector3(0, 1.5f, 0) + delta);
				if (Vector3.Distance (tr.position, coverToDestroy.cell.worldPosition + new Vector3(0, 1.5f, 0) + delta) < 0.3f) {
					if (coverToDestroy.coverToDestroy != null) {
						// Cover is damaged at the impact point, then the shot explodes.
						coverToDestroy.coverToDestroy.Damage(tr.position);
					} else {
						coverToDestroy = null;
					}
					Explode ();
				}
			}
		}
		if (trail) {
			trail.position = tr.position;
		}
	}

	/// <summary>
	/// Only shots that are not hits explode on contact, so a hit is not stopped by other colliders
	/// before reaching its target.
	/// </summary>
	public void OnTriggerEnter (Collider other) {
		if (isHit) {
			return;
		} else {
			Explode ();
		}
	}

	void Explode () {
		if (explosion) {
			Instantiate (explosion, tr.position, tr.rotation);
		}
		if (parent) {
			parent.CompleteDamageRoutine ();
		}
		if (trail) {
			Destroy (trail.gameObject);
		}
		Destroy (gameObject);
	}

}
