/*
 * On Start, waits one second and then activates the first three actObjects.
 */
using System.Collections;
using UnityEngine;

public class TrailerBattles : MonoBehaviour
{
    public Animator[] anims;

    public ParticleSystem[] effects;

    public GameObject[] actObjects;

    public TweenRotation tr;

    private void Start()
    {
        StartCoroutine(S());
    }

    public IEnumerator S()
    {
        yield return new WaitForSeconds(1f);
        // actObjects needs at least three entries, or this indexing throws.
        actObjects[0].SetActive(true);
        actObjects[1].SetActive(true);
        actObjects[2].SetActive(true);
    }
}
