using UnityEngine;

/// <summary>
/// Removes its GameObject timeD seconds after it starts. Callers add it with AddComponent and
/// set timeD right after, so the delay is read in Start, not in Awake.
/// </summary>
public class DestroyAfter : MonoBehaviour
{
	public float timeD;

	void Start()
	{
		Destroy(gameObject, timeD);
	}
}
