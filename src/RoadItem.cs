/*
 * Renders one level marker on the road map: hidden for index 0 or below, gray with a reward
 * preview for later levels, white with a preview for the current level, and a stored score for
 * finished ones. The preview picks the first unowned reward, checked in the order scene, role,
 * ball.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;

public class RoadItem : MonoBehaviour
{
    public GameObject grayObj;
    public GameObject oldObj;
    public GameObject normalObj;
    public UILabel labelNumGray;
    public UILabel labelNumWhite;
    public UILabel labelScore;
    public UISprite spriteBall;
    public UISprite spriteRole;
    public UISprite spriteScene;

    public GameObject bgObj;
    public GameObject winObj;
    public GameObject loseObj;

    public void SetIndex(int index, int nowLevel, int score0, int score1)
    {
        // Index 0 and negative values have no marker.
        if (index <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        // All three states are cleared first so only the one chosen below stays visible.
        grayObj.SetActive(false);
        normalObj.SetActive(false);
        oldObj.SetActive(false);
        gameObject.SetActive(true);

        if (index > nowLevel)
        {
            labelNumGray.text = index.ToString();
            grayObj.SetActive(true);
            UpdateItem(index);
        }
        else if (index == nowLevel)
        {
            labelNumWhite.text = index.ToString();
            normalObj.SetActive(true);
            UpdateItem(index);
        }
        else
        {
            // Finished levels show the score pair as score0:score1 with no reward background.
            bgObj.SetActive(false);
            oldObj.SetActive(true);
            labelScore.text = score0 + ":" + score1;

        }
    }
    /// <summary>
    /// Each reward counts only when its id is non-zero and not yet owned; with none left, the
    /// reward background is hidden.
    /// </summary>
    void UpdateItem(int index)
    {
        int role = CsvUtils.GetLevelVideoRole(index);
        int scene = GameManager.Instance.GetSceneReward(index);
        int ball = CsvUtils.GetLevelVideoBall(index);

        if (scene != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, scene))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(role);

            bgObj.SetActive(true);
            spriteScene.spriteName = "UI_main_level_award_changjing" + scene;
            spriteScene.gameObject.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(false);

        }
        else if (role != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, role))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(role);


            bgObj.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(true);
        }
        else if (ball != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ball))
        {
            bgObj.SetActive(true);
            spriteBall.gameObject.SetActive(true);
            spriteRole.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
        }
        else
        {
            bgObj.SetActive(false);
        }
    }




}
