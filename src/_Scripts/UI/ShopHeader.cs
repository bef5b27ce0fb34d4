/*
 * Header for the shop menus. Each of its three tab buttons plays a click and passes to the role,
 * ball or scene shop menu. A red dot for each tab shows whether an item of that kind can be
 * bought, and the dots are refreshed every time the header is entered, after the base entry logic.
 */
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class ShopHeader : ShellHeader
    {
        public GameObject[] redPoint;


        public void RoleAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopRoleMenu);
        }
        
        public void BallAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopBallMenu);
        }
        
        public void SceneAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.MenuPassed(E_MenuType.ShopSceneMenu);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            RefreshRedPoint();
        }
        
        /// <summary>
        /// Index 0 is roles, 1 is balls and 2 is scenes, so redPoint needs at least three entries.
        /// Only CsvUtils.CanBuyInventory decides whether each dot is shown.
        /// </summary>
        public override void RefreshRedPoint()
        {
            for (int i = 0; i < 3; i++)
            {
                LocalDataType type = LocalDataType.NewBall;
                E_InventoryType invType = E_InventoryType.Ball;
                if (i == 0)
                {
                    type = LocalDataType.NewRole;
                    invType = E_InventoryType.Role;
                }
                else if (i == 1)
                {
                    type = LocalDataType.NewBall;
                    invType = E_InventoryType.Ball;
                }
                else
                {
                    type = LocalDataType.NewScene;
                    invType = E_InventoryType.Scene;
                }
                if (CsvUtils.CanBuyInventory(invType))
                {
                    redPoint[i].SetActive(true);

                }
                else
                {
                    redPoint[i].SetActive(false);
                }
            }
        }
    }
}
