using UnityEngine;
using _Scripts.CsvDataUtil;

/// <summary>
/// Scene backdrop: the courts (one per scene id, ids start at 1), their baskets and team-coloured
/// halves, and the road of the stage map. Singleton set in Awake.
/// </summary>
public class BgManager : MonoBehaviour
{
    public static BgManager Instance;

    // Road of the stage map, read by NewRoadBgItem.
    public GameObject bgRoot;
    public GameObject fxObj;
    public GameObject[] roadBg;
    public GameObject startObj;

    // Indexed by scene id - 1.
    public GameObject[] courts;
    /// <summary>
    /// Basket the player team scores in; enemyBaskets is the one the enemy team scores in.
    /// </summary>
    public GameObject[] playerBaskets;
    public GameObject[] enemyBaskets;
    public Renderer[] playerHalves;
    public Renderer[] enemyHalves;

    // Basket alpha while a match is played, so the near basket does not hide the court.
    const float clearAlpha = 0.3f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the court of sceneId and hides the others; an id with no court hides them all.
    /// </summary>
    public void Show(int sceneId)
    {
        for (int i = 0; i < courts.Length; i++)
        {
            courts[i].SetActive(i == sceneId - 1);
        }
    }

    public void HideAll()
    {
        for (int i = 0; i < courts.Length; i++)
        {
            courts[i].SetActive(false);
        }
    }

    /// <summary>
    /// isClear makes both baskets of the court see-through (in a match); false makes them opaque
    /// (menus and dunk close-ups).
    /// </summary>
    public void SetBasketAlpha(int sceneId, bool isClear)
    {
        float alpha = isClear ? clearAlpha : 1f;
        SetAlpha(playerBaskets[sceneId - 1], alpha);
        SetAlpha(enemyBaskets[sceneId - 1], alpha);
    }

    void SetAlpha(GameObject basket, float alpha)
    {
        Renderer[] renderers = basket.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.SetFloat("_Alpha", alpha);
        }
    }

    /// <summary>
    /// Plays basket animation basketId (Dunk.basketActID) on the basket the dunking team scores in.
    /// </summary>
    public void PlayAnim(int basketId, int sceneId, bool isPlayer)
    {
        GameObject basket = isPlayer ? playerBaskets[sceneId - 1] : enemyBaskets[sceneId - 1];
        basket.GetComponent<Animator>().Play("basket" + basketId.ToString("00"));
    }

    /// <summary>
    /// Tints each half of the court with the colour of the role playing on it.
    /// </summary>
    public void ChangeColor(int sceneId, int playerSkinId, int enemySkinId)
    {
        playerHalves[sceneId - 1].material.color = HelpUtil.GetColor(CsvUtils.GetRole(playerSkinId).colorValue);
        enemyHalves[sceneId - 1].material.color = HelpUtil.GetColor(CsvUtils.GetRole(enemySkinId).colorValue);
    }

    /// <summary>
    /// Clears the team tint of every court.
    /// </summary>
    public void InitColor()
    {
        for (int i = 0; i < playerHalves.Length; i++)
        {
            playerHalves[i].material.color = Color.white;
        }
        for (int i = 0; i < enemyHalves.Length; i++)
        {
            enemyHalves[i].material.color = Color.white;
        }
    }
}
