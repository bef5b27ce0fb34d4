/*
 * Spins the object at speed 50 about a random unit axis redrawn every 3 seconds. A frame that
 * finds the shadow inactive only reactivates it, and ShellManager's isBallPress pauses the spin.
 */
using UnityEngine;

public class BallRot : MonoBehaviour {

    [System.NonSerialized]
    public GameObject shadow;
    Vector3 dir = Vector3.zero;
    float speed = 50;

    /// <summary>
    /// Starts above 3 so the first spinning frame picks an axis at once instead of turning about a
    /// zero axis.
    /// </summary>
    float fTime = 6;

    void Update()
    {
        if (!shadow.activeSelf)
        {
            shadow.SetActive(true);
            return;
        }
        if (_Scripts.UI._UIBase.ShellManager.Instance.isBallPress == true)
        {
            return;
        }
        fTime += Time.deltaTime;
        if (fTime > 3) { 
            fTime = 0;
            dir.x = Random.Range(-1f, 1f);
            dir.y = Random.Range(-1f, 1f);
            dir.z = Random.Range(-1f, 1f);
            dir = dir.normalized;
        }
        transform.Rotate(dir * Time.deltaTime * speed);
    }
	
}
