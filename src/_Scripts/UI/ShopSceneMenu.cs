/*
 * Runs the scene shop. Scene objects come from the inspector-filled sceneList and are matched by
 * index to the scene inventory keys passed to a new ShopItem. Entering switches to the shop-scene
 * camera and hides the scene animation. Leaving hides every listed scene, shows the background for
 * the stored scene id with its colours reset, and plays the animation again; drag and press on the
 * box go to the camera behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopSceneMenu : ShellMenu
    {
        private ShopItem shopItem;
        private bool IsInit = false;
        private List<int> indexList;
        /// <summary>
        /// Needs at least as many entries as there are scene inventory keys, because OnExit hides
        /// sceneList[i] for every key.
        /// </summary>
        public List<GameObject> sceneList;

        public GameObject box;

        public override void Init()
        {
            base.Init();
            if (IsInit) return;
            IsInit = true;
            indexList = CsvUtils.GetInventoryKey(E_InventoryType.Scene);

            var shopItemGo = (GameObject)Instantiate(Resources.Load("UI/Item/ShopItem"));
            shopItemGo.transform.parent = mainController.transform;
            shopItemGo.transform.localPosition = Vector3.zero;
            shopItemGo.transform.localScale = Vector3.one;
            shopItem = shopItemGo.GetComponent<ShopItem>();
            shopItem.Init(indexList, sceneList);
            UIEventListener.Get(box).onDrag += onDrag;
            UIEventListener.Get(box).onPress += onPress;
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Init();
            GameCamera.Instance.CameraBehaviour.SwitchShopScene();
            shopItem.onEnter();
            FakeManager.Instance.HideSceneAnim();
        }

        public override void OnExit()
        {
            base.OnExit();
            for (int i = 0; i < indexList.Count; i++)
            {
                sceneList[i].SetActive(false);
            }
            shopItem.onExit();
            // FakeManager hides its scene before BgManager shows the one for the stored scene id
            // and resets its colours.
            FakeManager.Instance.HideScene();
            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            BgManager.Instance.InitColor();
            FakeManager.Instance.ShowSceneAnim();
        }

        public void onDrag(GameObject go, Vector2 delta)
        {
            GameCamera.Instance.CameraBehaviour.OnDragScene(delta);
        }

        public void onPress(GameObject go, bool isPress)
        {
            GameCamera.Instance.CameraBehaviour.isPressInScene = isPress;
        }
    }
}
