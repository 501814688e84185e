// Stand-in for the ObjectPoolManager asset (not its code): reuses instances that were put back
// instead of instantiating new ones.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolManager
{
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new List<GameObject>();
        pool.RemoveAll(g => !g);
        GameObject go = pool.Find(g => !g.activeSelf);
        if (go == null)
        {
            go = (GameObject)Object.Instantiate(prefab, position, rotation);
            pool.Add(go);
            return go;
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    public static void DestroyPooled(GameObject go) { go.SetActive(false); }
}
