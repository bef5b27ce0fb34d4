/*
 * Runs the ball shop view. The first Init spawns one hidden, kinematic display ball for each ball
 * inventory key, with a shadow and, when quality allows, an effect. It then hands the keys and
 * balls, in matching order, to a ShopItem created under mainController. OnEnter switches the
 * camera to the shop, lets ShopItem show its selection and turns on the ball light, while OnExit
 * hides every ball and the light. Dragging the box spins ShopItem's current object about y, and
 * pressing it sets ShellManager.isBallPress.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class ShopBallMenu : ShellMenu
    {
        public GameObject box;

        private ShopItem shopItem;
        /// <summary>
        /// Guards the one-time build, since Init runs from both Start and OnEnter.
        /// </summary>
        private bool IsInit = false;

        private List<int> indexList;
        private List<GameObject> ballList;

        private GameObject currentObj;
        private Vector3 rot = Vector3.zero;
        /// <summary>
        /// Degrees of y rotation per unit of horizontal drag.
        /// </summary>
        private float speedX = 1;
        private float speedY = 0.5f;
        public override void Init()
        {
            base.Init();
            if (IsInit) return;
            IsInit = true;
            indexList = CsvUtils.GetInventoryKey(E_InventoryType.Ball);
            ballList = new List<GameObject>();
            for (int i = 0; i < indexList.Count; i++)
            {
                // 加载球
                GameObject ball = (GameObject)Instantiate(Resources.Load("Ball/" + CsvUtils.GetBall(indexList[i]).resource));
                ball.transform.parent = GameManager.Instance.shopRoot;
                ball.transform.localPosition = HelpUtil.defBallPos;
                // Kinematic so physics leaves the display ball where it is placed.
                ball.GetComponent<Rigidbody>().isKinematic = true;
                var ballRot = ball.AddComponent<BallRot>();
                ball.SetActive(false);
                ball.layer = HelpUtil.ballLayer;
                NGUITools.SetChildLayer(ball.transform, HelpUtil.ballLayer);
                GameObject s = (GameObject)Instantiate(Resources.Load("Misc/BallShadow"));
                // The shadow is a sibling under shopRoot, not a child; ShadowFollow gets the ball
                // as its target, and BallRot keeps a reference to the shadow.
                s.transform.parent = ball.transform.parent;
                ShadowFollow f = s.AddComponent<ShadowFollow>();
                f.target = ball.transform;
                ballRot.shadow = s;
                // 球身上的特效
                if (QualityManager.isShowFx())
                {
                    GameObject ballEffect = (GameObject)Instantiate(Resources.Load(CsvUtils.GetBallFxName(indexList[i])));
                    ballEffect.transform.parent = ball.transform;
                    ballEffect.transform.localPosition = Vector3.zero;
                    ballEffect.transform.localScale = Vector3.one;
                    // The layer is applied again after the effect is parented, so the effect's
                    // objects also get the ball layer.
                    NGUITools.SetChildLayer(ball.transform, HelpUtil.ballLayer);
                }

                ballList.Add(ball);
            }

            var shopItemGo = (GameObject)Instantiate(Resources.Load("UI/Item/ShopItem"));
            shopItemGo.transform.parent = mainController.transform;
            shopItemGo.transform.localPosition = Vector3.zero;
            shopItemGo.transform.localScale = Vector3.one;
            shopItem = shopItemGo.GetComponent<ShopItem>();
            // Keys and balls share indices: index i of one list belongs to index i of the other.
            shopItem.Init(indexList, ballList);
            UIEventListener.Get(box).onDrag += onDrag;
            UIEventListener.Get(box).onPress += onPress;
        }

        /// <summary>
        /// Builds the shop at Start; after that the IsInit guard turns the Init call in OnEnter
        /// into a no-op for the build.
        /// </summary>
        public void Start()
        {
            Init();
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Init();
            GameCamera.Instance.CameraBehaviour.SwitchShop();
            shopItem.onEnter();
            ShellManager.Instance.ballLight.SetActive(true);
        }

        public override void OnExit()
        {
            base.OnExit();
            for (int i = 0; i < indexList.Count; i++)
            {
                ballList[i].SetActive(false);
            }
            ShellManager.Instance.ballLight.SetActive(false);
            shopItem.onExit();
        }


        public void onDrag(GameObject go, Vector2 delta)
        {
            // Rotates whatever object ShopItem reports as current; a drag of 10 units to the right
            // lowers its y angle by 10 degrees.
            currentObj = shopItem.GetCurrentObj(); 
            rot = currentObj.transform.localEulerAngles;
            rot.y += -delta.x * speedX;
            currentObj.transform.localEulerAngles = rot;
        }


        public void onPress(GameObject go, bool isPress)
        {
            // Tells ShellManager whether the box is being held.
            ShellManager.Instance.isBallPress = isPress;
        }
    }
}
