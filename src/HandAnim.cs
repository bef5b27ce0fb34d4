/*
 * Replaces pos with three zero vectors at Start, discarding any values set in the inspector.
 */
using UnityEngine;

public class HandAnim : MonoBehaviour 
{
    public Vector3[] pos;
    void Start()
    {
        pos = new Vector3[3];
    }

    void Update()
    {
    }
}
