/*
 * Encodes which randomizableObjects are active as an int seed. The seed is a leading 1 bit
 * followed by one bit per object in array order, so inactive first objects are not lost.
 * SetObjectsFromSeed and isObjectActive decode the same format.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationContentRandomization : MonoBehaviour {
    public int seed;
    public int type;
    public GameObject[] randomizableObjects;

    /// <summary>
    /// For objects active, inactive, active, the result is "1101" = 13.
    /// </summary>
    public int GetSeedFromObjects() {
        string binary = "1";
        for (int i = 0; i < randomizableObjects.Length; i++) {
            binary += randomizableObjects[i].activeSelf ? "1" : "0";
        }
        int combinedSeed = System.Convert.ToInt32(binary, 2);
        return combinedSeed;
    }

    public void SetObjectsFromSeed(int seedA) {
        string binary = System.Convert.ToString(seedA, 2);
        this.seed = seedA;
        // Drops the marker bit; objects without a matching bit are turned off.
        binary = binary.Remove(0, 1);
        for (int i = 0; i < randomizableObjects.Length; i++) {
            if (i < binary.Length) {
                this.randomizableObjects[i].SetActive(binary[i].Equals('1'));
            } else {
                this.randomizableObjects[i].SetActive(false);
            }
        }
    }

    public bool isObjectActive(int seedA, int i) {
        string binary = System.Convert.ToString(seedA, 2);
        binary = binary.Remove(0, 1);
        bool returnBool = (i < binary.Length) && binary[i].Equals('1');
        return returnBool;
    }

    public void RandomizeObjects() {
        List<GameObject> activesInMyComponent = new List<GameObject>();
        for (int i = 0; i < this.randomizableObjects.Length; i++) {
            this.randomizableObjects[i].SetActive(false);
            activesInMyComponent.Add(randomizableObjects[i]);
        }
        // With 4 objects, min is 2 and max is 4; the integer Random.Range excludes max, so 2 or 3
        // are activated. Each pick is removed from the list, so no object is picked twice.
        int minElements = (int)(randomizableObjects.Length * 0.5f);
        int maxElements = (int)(randomizableObjects.Length * 1f);
        int numberOfObjectsActivated = Random.Range(minElements, maxElements);
        for (int i = 0; i < numberOfObjectsActivated; i++) {
            int objToActivate = Random.Range(0, activesInMyComponent.Count);
            activesInMyComponent[objToActivate].SetActive(true);
            activesInMyComponent.RemoveAt(objToActivate);
        }
        this.seed = GetSeedFromObjects();
    }
}
