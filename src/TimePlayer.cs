/*
 * Fills one time-mode match card with the score, the player and opponent icons, and both rank
 * logos. The opponent data for round num comes from the mode manager's arrays. Rank ids start at 1
 * and group three ids per logo tier.
 */
using UnityEngine;

/// <summary>
/// 比赛赛场的选手
/// </summary>
public class TimePlayer : MonoBehaviour {

    public UILabel labelScore;
    public UISprite spriteIcon0;
    public UISprite spriteIcon1;

    public UISprite spriteRank0;
    public UISprite spriteRank1;

    /// <param name="num">第几轮</param>
    /// <param name="flag">是否隐藏我们的图片</param>
    public void Set(int num,bool flag, bool isSp = false)
    {
        // Hiding the card does not stop the rest of the method, so the card is still filled.
        if (flag)
        {
            gameObject.SetActive(false);
        }

        // In the special case only the score is hidden. Otherwise the "Spritevs" child is hidden
        // and the score reads "player : enemy" for round num.
        if (isSp)
        {
            labelScore.gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Spritevs").gameObject.SetActive(false);
            labelScore.text = GameManager.Instance.modeManager.timeModePlayerScore[num] + " : " + GameManager.Instance.modeManager.timeModeEnemyScore[num];
        }
        

        spriteIcon0.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);
        spriteIcon1.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.modeManager.timeModeRole[num]);

        float scale = 0.25f;
        // For example, rank id 7 gives tier (7-1)/3 = 2. The tier selects the logo sprite and its
        // scale after MakePixelPerfect.
        int rank = (GameManager.Instance.rankData.id - 1) / 3;
        int lvl = (GameManager.Instance.rankData.id - 1) % 3;
        HelpUtil.GetRankLogoName(spriteRank0, rank);
        spriteRank0.MakePixelPerfect();
        scale = HelpUtil.GetRankLogoScale(rank);
        spriteRank0.transform.localScale = new Vector3(scale, scale, scale);

        // The opponent's rank comes from the mode manager and is mapped to a tier the same way.
        int rank2 = GameManager.Instance.modeManager.GetTimeModeRank();
        int rank3 = (rank2 - 1) / 3;
        int lvl3 = (rank2 - 1) % 3;
        HelpUtil.GetRankLogoName(spriteRank1, rank3);
        spriteRank1.MakePixelPerfect();
        scale = HelpUtil.GetRankLogoScale(rank3);
        spriteRank1.transform.localScale = new Vector3(scale, scale, scale);

    }

}
