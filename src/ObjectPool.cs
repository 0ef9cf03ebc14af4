using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out inactive copies it made earlier, and makes a new copy when none is free.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject firstPrefab;

    readonly Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();

    public GameObject Pool(GameObject prefab)
    {
        foreach (var pair in prefabOfCopy)
        {
            if (pair.Value == prefab && !pair.Key.activeSelf)
            {
                return pair.Key;
            }
        }

        GameObject copy = Instantiate(prefab);
        prefabOfCopy.Add(copy, prefab);
        return copy;
    }
}
