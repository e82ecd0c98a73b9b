// Stand-in for the FastPool pooling asset: named pools of prefab copies, handed out and taken back.
using System.Collections.Generic;
using UnityEngine;

public static class FastPoolManager
{
    private static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    private static readonly Dictionary<string, Queue<GameObject>> Hidden = new Dictionary<string, Queue<GameObject>>();

    /// <summary>The pool of that name, as the scene sets it up.</summary>
    public static void CreatePool(string name, GameObject prefab)
    {
        Prefabs[name] = prefab;
        Hidden[name] = new Queue<GameObject>();
    }

    public static GameObject GetFromPool(string name, Vector3 position, Quaternion rotation)
    {
        GameObject go = null;
        while (go == null && Hidden[name].Count > 0) go = Hidden[name].Dequeue();
        if (go == null) go = Object.Instantiate(Prefabs[name]);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    public static void GiveBackToPool(string name, GameObject go)
    {
        go.SetActive(false);
        Hidden[name].Enqueue(go);
    }
}
