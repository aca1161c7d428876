/*
 * Component whose Start and Update contain no code, so it adds no behaviour.
 */
using UnityEngine;

public class EnemyBecomeInvisible : MonoBehaviour
{
	
	void Start()
	{
	}

	void Update()
	{
		
	}
}
