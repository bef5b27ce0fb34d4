/*
 * Shows which of five variant objects fits a level node. Levels 0 and below hide the node. The
 * current and future levels use reward0 or level0, and future levels also show the lock. Passed
 * levels use reward1 or level1. CsvUtils.IsHaveReward decides between the reward and plain
 * variant, with its first argument set to whether the level is passed.
 */
using UnityEngine;

/// <summary>
/// 新版关卡节点物体
/// </summary>
public class NewRoadObj : MonoBehaviour {

    public GameObject reward0;
    public GameObject reward1;

    public GameObject level0;
    public GameObject level1;

    public GameObject lockObj;

    public void Set(int index, int nowLevel)
    {
        if (index <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        reward0.SetActive(false);
        reward1.SetActive(false);
        level0.SetActive(false);
        level1.SetActive(false);
        lockObj.SetActive(false);

        if (index >= nowLevel)
        {
            if (index > nowLevel)
            {
                lockObj.SetActive(true);
            }

            if (_Scripts.CsvDataUtil.CsvUtils.IsHaveReward(false, index))
            {
                reward0.SetActive(true);
            }
            else
            {
                level0.SetActive(true);
            }
        }
        else
        {
            if (_Scripts.CsvDataUtil.CsvUtils.IsHaveReward(true, index))
            {
                reward1.SetActive(true);
            }
            else
            {
                level1.SetActive(true);
            }

        }
    }
}
