using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool of copies of PooledObject under a shared parent. Objects come back to the pool by
/// being deactivated; callers activate what they get.
/// </summary>
public class ObjectPooler : MonoBehaviour {
    public GameObject PooledObject;
    public List<GameObject> PooledObjects;
    private Transform parent;

    public void Initialize(Transform parent) {
        this.parent = parent;
        PooledObjects = new List<GameObject>();
    }

    /// <summary>
    /// The first inactive object in the list, else a new inactive copy of PooledObject.
    /// </summary>
    public GameObject GetPooledObject() {
        for (int i = 0; i < PooledObjects.Count; i++) {
            if (!PooledObjects[i].activeSelf) {
                return PooledObjects[i];
            }
        }
        GameObject go = (GameObject)Instantiate(PooledObject);
        go.SetActive(false);
        go.transform.parent = parent;
        PooledObjects.Add(go);
        return go;
    }
}
