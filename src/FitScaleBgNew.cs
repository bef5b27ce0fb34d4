/*
 * Scales x by width/(0.5625·height) on screens no taller than 16:9, e.g. 1440×1920 gives 1.333;
 * taller screens keep their scale.
 */
using UnityEngine;

public class FitScaleBgNew : MonoBehaviour
{
    void Awake()
    {
        float scaleX = (float)Screen.width / (0.5625f * (float)Screen.height);
        float scaleY = 1.0f / ((float)Screen.width / (0.5625f * (float)Screen.height));

        if ((float)Screen.height * 1.0f / Screen.width > 16.0f / 9)
        { 
        }
        else
            transform.localScale = new Vector3(transform.localScale.x * scaleX, transform.localScale.y, 1);
    }
}
