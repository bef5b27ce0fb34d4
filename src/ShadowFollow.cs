using UnityEngine;

public class ShadowFollow : MonoBehaviour {
    [System.NonSerialized]
    public Transform target;
    Vector3 pos;
    // Use this for initialization
    void Start () {
        // The offset is taken once, so target must be set before Start.
        pos = transform.position - target.position;
    }
	
	// Update is called once per frame
	void Update () {
        if (target.gameObject.activeSelf)
        {
            transform.position = target.position + pos;
        }
        else
        {
            // Once disabled, Update stops, so the shadow does not return by itself.
            gameObject.SetActive(false);
        }
	}
}
