using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of instances of one Resources prefab; count instances are made up front, inactive, and Get
/// makes more when the pool is empty. Get leaves the instance inactive: the caller shows it.
/// </summary>
public class ResourceCache
{
    public int id;
    private GameObject prefab;
    private List<GameObject> free = new List<GameObject>();
    private List<GameObject> all = new List<GameObject>();

    public ResourceCache(int id, string path, int count)
    {
        this.id = id;
        prefab = Resources.Load(path) as GameObject;
        for (int i = 0; i < count; i++)
        {
            Return(Create());
        }
    }

    GameObject Create()
    {
        GameObject obj = Object.Instantiate(prefab) as GameObject;
        // A ragdoll hands itself back with its Id, so it carries the id of its cache.
        RagdollController ragdoll = obj.GetComponent<RagdollController>();
        if (ragdoll != null)
        {
            ragdoll.Id = id;
        }
        all.Add(obj);
        return obj;
    }

    public GameObject Get()
    {
        GameObject obj;
        if (free.Count > 0)
        {
            obj = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        else
        {
            obj = Create();
        }
        return obj;
    }

    public void Return(GameObject obj)
    {
        obj.SetActive(false);
        if (!free.Contains(obj))
        {
            free.Add(obj);
        }
    }

    /// <summary>
    /// Destroys every instance made by this cache, handed out or not.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i] != null)
            {
                Object.Destroy(all[i]);
            }
        }
        all.Clear();
        free.Clear();
    }
}
