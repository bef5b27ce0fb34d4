/*
 * Turns indexed line objects on and off in two parallel arrays, lineRoot and lineYellow.
 * ShowYellowAnim also shows a yellow line and fills it in over one second.
 */
using UnityEngine;
using System.Collections;

public class LineItem : MonoBehaviour {
    public GameObject[] lineRoot;
    public GameObject[] lineYellow;

    public void HideRoot(int index)
    {
        lineRoot[index].SetActive(false);
    }

    public void ShowRoot(int index)
    {
        lineRoot[index].SetActive(true);
    }

    public void HideYellow(int index)
    {
        lineYellow[index].SetActive(false);
    }

    public void ShowYellow(int index)
    {
        lineYellow[index].SetActive(true);
    }
    public void ShowYellowAnim(int index)
    {
        lineYellow[index].SetActive(true);
        StartCoroutine(anim(index));
    }


    /// <summary>
    /// Raises fillAmount to elapsed / len each frame. After 0.25 s it is 0.25, and the loop stops
    /// once a full second has passed. Time.deltaTime is scaled, so the fill stalls while
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator anim(int index)
    {
        float time = 0.0f;
        float len = 1.0f;
        UISprite sprite = lineYellow[index].GetComponent<UISprite>();

        while (time < len)
        {
            time += Time.deltaTime;
            sprite.fillAmount = (time / len);

            yield return null;
        }
    }
}
