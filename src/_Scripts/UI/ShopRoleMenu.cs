/*
 * Runs the character shop view the same way as the ball shop. The first Init spawns one hidden
 * model per role inventory key under shopRoot, scales it by the role's model type and applies a
 * skin through GameManager, then passes keys and models to a new ShopItem. OnEnter switches the
 * camera and shows the selection, OnExit hides every model, and dragging the box spins the current
 * model about y.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopRoleMenu : ShellMenu
    {
        public GameObject box;

        private ShopItem shopItem;
        /// <summary>
        /// Keeps the models from being built twice; later calls run only base.Init.
        /// </summary>
        private bool IsInit = false;

        private List<int> indexList;
        private List<GameObject> roleList;

        private int onNum = 0;
        private int rangeNum = 0;

        private GameObject currentObj;
        private Vector3 rot = Vector3.zero;
        private float speed = 1;

        public override void Init()
        {
            base.Init();
            if (IsInit) return;
            IsInit = true;
            indexList = CsvUtils.GetInventoryKey(E_InventoryType.Role);
            roleList = new List<GameObject>();
            for (int i = 0; i < indexList.Count; i++)
            {
                GameObject role = (GameObject)Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(indexList[i]).resource));
                role.transform.parent = GameManager.Instance.shopRoot;
                role.transform.localPosition = HelpUtil.defRolePos;
                role.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(indexList[i]).modelType);
                GameManager.Instance.SetActorSkin(role, false);
                role.SetActive(false);
                // A separate shadow object is added only when the quality setting does not show
                // shadows and outlines.
                if (!QualityManager.isShowShadowAndOutline())
                {
                    GameObject roleShadow = (GameObject)Instantiate(Resources.Load("Misc/RoleShadow"));
                    roleShadow.transform.parent = role.transform;
                    roleShadow.transform.localPosition = Vector3.zero;
                }
                roleList.Add(role);
            }

            var shopItemGo = (GameObject)Instantiate(Resources.Load("UI/Item/ShopItem"));
            shopItemGo.transform.parent = mainController.transform;
            shopItemGo.transform.localPosition = Vector3.zero;
            shopItemGo.transform.localScale = Vector3.one;

            shopItem = shopItemGo.GetComponent<ShopItem>();
            // Keys and models share indices, in the order ShopItem receives them.
            shopItem.Init(indexList, roleList);
            UIEventListener.Get(box).onDrag += onDrag;
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Init runs after base.OnEnter; on first entry this is where the models and ShopItem
            // are created.
            Init();
            GameCamera.Instance.CameraBehaviour.SwitchShop();
            shopItem.onEnter();
        }

        public override void OnExit()
        {
            base.OnExit();
            for (int i = 0; i < indexList.Count; i++)
            {
                roleList[i].SetActive(false);
            }
            shopItem.onExit();
        }

        public void onDrag(GameObject go, Vector2 delta)
        {
            currentObj = shopItem.GetCurrentObj();
            rot = currentObj.transform.localEulerAngles;
            // One degree per unit of horizontal drag, opposite to the drag direction.
            rot.y += -delta.x * speed;
            currentObj.transform.localEulerAngles = rot;
        }
    }
}
