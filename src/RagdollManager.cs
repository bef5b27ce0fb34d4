/*
 * Keeps one ResourceCache per role id, loading the role's ragdoll resource. Init must run before
 * Get or Return, and both of those need an id that was passed to the latest Init.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RagdollManager : MonoBehaviour
{
    private Dictionary<int, ResourceCache> ragdollCache = new Dictionary<int, ResourceCache>();
    public void Init(int id0, int id1)
    {
        // Earlier caches are reset and dropped so that only the two new roles stay cached. Passing
        // the same id twice makes the second Add throw a duplicate-key exception.
        if (ragdollCache.Count > 0)
        {
            foreach (int i in ragdollCache.Keys)
            {
                ragdollCache[i].Reset();
            }
            ragdollCache.Clear();
        }
        ragdollCache.Add(id0, new ResourceCache(id0, "ActorRogdoll/" + CsvUtils.GetRole(id0).resource, 3));
        ragdollCache.Add(id1, new ResourceCache(id1, "ActorRogdoll/" + CsvUtils.GetRole(id1).resource, 3));
    }
    public GameObject Get(int id)
    {
        GameObject obj = ragdollCache[id].Get();
        obj.GetComponent<RagdollController>().Show();
        return obj;
    }
    public void Return(int id, GameObject obj)
    {
        ragdollCache[id].Return(obj);
    }
}
