/*
 * Each frame, labels the sixth actor's team id as Diff.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
    public UILabel label;

  

    void Update()
    {
        label.text = "Diff: " + GameManager.Instance.actorList[5].teamId;
    }
}
