/*
 * Gives every renderer the material at index n of materials; n must be inside that array.
 */
using UnityEngine;

public class WeaponSkin : MonoBehaviour
{
    public Renderer[] renderers;

    public Material[] materials;

    public void AssignSkin(int n)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = materials[n];
        }
    }
}
