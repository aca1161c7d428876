/*
 * Moves its GameObject along the path transforms once on Start with iTween, using the inspector's
 * speed, easing, orientation, delay and loop settings.
 */
using UnityEngine;

public class CameraMovementTrailer : MonoBehaviour
{
	public Transform[] path;
	public float speed;
	public iTween.EaseType easeType;
	public bool orientToPath = false;
	public float delay;
	public iTween.LoopType loopType;
	private void Start()
	{
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "speed", speed, "easetype", easeType, "orienttopath", orientToPath, "delay", delay, "looptype", loopType));
	}
}
