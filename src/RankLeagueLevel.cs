/*
 * Shows the league logo texture picked from texs by index.
 */
using UnityEngine;

public class RankLeagueLevel : MonoBehaviour {
    public Texture2D[] texs;
    public UITexture logo;

    public void Set(int index)
    {
        logo.mainTexture = texs[index];
    }
}
