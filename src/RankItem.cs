/*
 * Fills one leaderboard row from a RankNode. Set gets a zero-based position and shows it one
 * higher. The row is highlighted when its node id equals the stored RankFirst, and a negative
 * score is shown as 0.
 */
using UnityEngine;

/// <summary>
/// 排行榜项
/// </summary>
public class RankItem : MonoBehaviour {
    public UILabel labelRank;
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelScore;
    public UILabel labalPos;

    public UITexture bg;
    public Texture tex0;
    public Texture tex1;

    public void Set(int num, RankNode node, bool isTop100 = false)
    {
        // Position 100 outside top-100 mode replaces the row with a single label made from node.id
        // plus " Positions".
        if(num == 100 && !isTop100)
        {
            labalPos.text = node.id + " Positions";
            bg.gameObject.SetActive(false);
            labalPos.gameObject.SetActive(true);
        }
        else
        {
            bg.gameObject.SetActive(true);
            if(labalPos != null)
            {
                labalPos.gameObject.SetActive(false);
            }
            // Converts the zero-based position for display: num 0 shows "1".
            num += 1;
            if (node.id == LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0))
            {
                bg.mainTexture = tex0;
            }
            else
            {
                bg.mainTexture = tex1;
            }
            labelRank.gameObject.SetActive(true);
            labelRank.text = num.ToString();
            labelName.text = GameManager.Instance.fakeRankManager.GetNameById(node.id);
            if(node.score < 0)
            {
                labelScore.text = "0";
            }
            else
            {
                labelScore.text = node.score.ToString();
            }
            spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(node.id);
        }
    }

    /// <summary>
    /// Writes the number as given, with no +1 conversion.
    /// </summary>
    public void ChangeRank(int num)
    {
        labelRank.text = num.ToString();
    }
}
