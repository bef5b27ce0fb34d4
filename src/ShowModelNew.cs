/*
 * At start, sets render queue 3007 on the material of every renderer under this object.
 */
using UnityEngine;

public class ShowModelNew : MonoBehaviour
{

    UIWidget m_target;

    Renderer[] _renderers;
    int queueNum = 3007;
    void Start()
    {
        _renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in _renderers)
        {
            rend.material.renderQueue = queueNum;
        }

    }

}
