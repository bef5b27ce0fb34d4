/*
 * Runs a repeating light sweep on a UITexture material from the texture's render callback: each
 * cycle turns the effect on, moves _uvaddspeed from 0.4 to 1.4, then turns it off and waits
 * stopTime before restarting.
 */
using UnityEngine;

public class MyLight : MonoBehaviour {
    float speed = 1f;
    float stopTime = 1f;
    Material mat;
    float time;
    bool isStop;
    bool isRestart;
    void Awake()
    {
        UITexture t = gameObject.GetComponent<UITexture>();
        t.onRender += UpdateMaterial;
        mat = t.material;
        ReStart();
    }
    void UpdateMaterial(Material mat)
    {
        if(!isStop)
        {
            if(isRestart)
            {
                time = 0.4f;
                isRestart = false;
                mat.SetFloat("_TurnOn", 1);
            }
            time += Time.deltaTime * speed;
            // At speed 1 the sweep from 0.4 to 1.4 lasts about one second.
            if (time < 1.4f)
            {
                mat.SetFloat("_uvaddspeed", time);
            }
            else
            {
                isStop = true;
                mat.SetFloat("_TurnOn", 0);
                Invoke("ReStart", stopTime);
            }
        }
    }
    void ReStart()
    {
        isRestart = true;
        isStop = false;
    }
}
