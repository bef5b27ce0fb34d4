using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shops (J56-J59), stat unlocks (J53) and the diamond feedback (J52).
    public class ShopTests
    {
        static void Load(int money = 0)
        {
            TestScene.Load();
            LocalDataManager.SetLocalData(LocalDataType.Money, money);
        }

        // A button tap: the handler on the newest active component of that class. The frames let a
        // menu left behind finish its dismiss (placeholder tween, 1 s) and go inactive.
        static void Tap<T>(string handler, int frames = 70) where T : MonoBehaviour
        {
            TestScene.Open<T>().gameObject.SendMessage(handler);
            Engine.Step(frames);
        }

        static int Money { get { return LocalDataManager.GetLocalData(LocalDataType.Money, 0); } }
        static ShellMenu Active { get { return ShellManager.Instance.activeMenu; } }
        static ShopHeader Header { get { return (ShopHeader)ShellManager.Instance.headerMap[E_HeaderType.ShopHeader]; } }
        static ShopItem Item { get { return TestScene.Open<ShopItem>(); } }
        static UnlockItem Unlock { get { return ShellManager.Instance.unlock; } }

        // J56: the shop opens on the roles, the tabs switch, the camera moves, back returns.
        [Fact]
        public void ShopEntryTabsAndBack()
        {
            Load();
            Tap<StartNewMenu>("ShopAction");
            Assert.IsType<ShopRoleMenu>(Active);
            Assert.IsType<CameraStateShop>(GameCamera.Instance.CameraBehaviour.State);
            Assert.True(Header.TabForegrounds[0].activeSelf);
            Tap<ShopHeader>("BallAction");
            Assert.IsType<ShopBallMenu>(Active);
            Assert.True(Header.TabForegrounds[1].activeSelf);
            Tap<ShopHeader>("SceneAction");
            Assert.IsType<ShopSceneMenu>(Active);
            Assert.IsType<CameraStateShopScene>(GameCamera.Instance.CameraBehaviour.State);
            Input.TapKey(KeyCode.Escape);
            Engine.Step(2);
            Assert.IsType<StartNewMenu>(Active);
        }

        // J56 red dots: role 2 costs 300 diamonds, the random ball 100 with one ball owned; courts
        // are never bought.
        [Theory]
        [InlineData(99, false, false)]
        [InlineData(100, false, true)]
        [InlineData(300, true, true)]
        public void RedDotsFollowSavedDiamonds(int money, bool role, bool ball)
        {
            Load(money);
            Tap<StartNewMenu>("ShopAction");
            Assert.Equal(role, Header.redPoint[0].activeSelf);
            Assert.Equal(ball, Header.redPoint[1].activeSelf);
            Assert.False(Header.redPoint[2].activeSelf);
        }

        // J57: browse to role 2 (locked, 300 diamonds), buy it, equip it.
        [Fact]
        public void RoleShopBuyAndEquip()
        {
            Load(350);
            Tap<StartNewMenu>("ShopAction");
            Tap<ShopItem>("RightAction");
            Assert.Equal(2, Item.GetCurrentIndex());
            Assert.True(Item.lockObj.activeSelf);
            Tap<ShopItem>("BuyAction");
            Assert.Equal(50, Money);
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 2));
            Assert.False(Item.lockObj.activeSelf);
            Tap<ShopItem>("SelectAction");
            Assert.Equal(2, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.True(Item.newSleccted.activeSelf);
        }

        // J57 with too few diamonds: the buy does nothing and the no-buy button toasts.
        [Fact]
        public void RoleShopTooFewDiamonds()
        {
            Load(299);
            Tap<StartNewMenu>("ShopAction");
            Tap<ShopItem>("RightAction");
            Tap<ShopItem>("BuyAction");
            Assert.Contains("toast: Not Enough Diamonds!", TestScene.Captured(() => Tap<ShopItem>("NoBuyAction")));
            Tap<ShopItem>("SelectAction");
            Assert.Equal(299, Money);
            Assert.False(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 2));
            Assert.Equal(1, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.True(Item.lockObj.activeSelf);
        }

        // J58: the random ball costs unlockBall[owned count]: 100 with one ball, then 150.
        [Fact]
        public void BallShopRandomUnlockThenTooFew()
        {
            Load(249);
            Tap<StartNewMenu>("ShopAction");
            Tap<ShopHeader>("BallAction");
            Assert.Equal("100", Item.labelUnlockPriceArry[0].text);
            Tap<ShopItem>("UnlockAction", 1);
            Assert.Equal(149, Money);
            int ball = LocalDataManager.GetInventoryId(E_InventoryType.Ball);
            Assert.NotEqual(1, ball);
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ball));
            for (int i = 0; i < 600 && Item.isRandom; i++) Engine.Step();
            Assert.Equal(ball, Item.GetCurrentIndex());
            Assert.True(Unlock.gameObject.activeSelf);
            Assert.Equal("NEW BALL", Unlock.labelName.text);
            Assert.Equal("150", Item.labelUnlockPriceArry[0].text);
            Assert.Contains("toast: Not Enough Money!", TestScene.Captured(() => Tap<ShopItem>("UnlockAction")));
            Assert.Equal(149, Money);
            Assert.Equal(2, CountOwnedBalls());
        }

        // J58: a second tap while the reel spins to the last unowned ball is ignored: the ball is
        // paid once (250 with four owned) and the random button turns gray at the end.
        [Fact]
        public void BallShopRandomTapDuringSpinIsIgnored()
        {
            Load(600);
            for (int id = 2; id <= 4; id++) LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, id, false);
            Tap<StartNewMenu>("ShopAction");
            Tap<ShopHeader>("BallAction");
            Tap<ShopItem>("UnlockAction", 1);
            Tap<ShopItem>("UnlockAction", 1);
            for (int i = 0; i < 600 && Item.isRandom; i++) Engine.Step();
            Assert.Equal(350, Money);
            Assert.Equal(5, LocalDataManager.GetInventoryId(E_InventoryType.Ball));
            Assert.Equal(5, CountOwnedBalls());
            Assert.True(Item.buttonRandomGray.activeSelf);
        }

        static int CountOwnedBalls()
        {
            return Enumerable.Range(1, 5).Count(id => LocalDataManager.IsHaveInventory(E_InventoryType.Ball, id));
        }

        // J58 free diamonds and J52: the video adds diaCountAD (20); the "+20" dialog holds the top
        // bar's count, then closes itself and the bar shows the new total.
        [Fact]
        public void VideoDiamondsFlyToTopBar()
        {
            Load(5);
            Tap<StartNewMenu>("ShopAction");
            Tap<ShopHeader>("BallAction", 40);
            TopMenu top = (TopMenu)ShellManager.Instance.menuMap[E_MenuType.TopMenu];
            Assert.Equal("5", top.label.text);
            Tap<ShopItem>("AddMoneyAction", 5);
            Assert.Equal(25, Money);
            DialogGetMoney dialog = TestScene.Open<DialogGetMoney>();
            Assert.Equal("+20", dialog.labelInfo.text);
            Assert.Equal(top.GetMoneyLocalPosition(), dialog.labelInfo.transform.parent.GetComponent<TweenPosition>().to);
            Engine.Step(60);
            Assert.Equal("5", top.label.text);
            Engine.Step(80);
            Assert.Null(TestScene.Open<DialogGetMoney>());
            Assert.Equal("25", top.label.text);
        }

        // J52: ShowCoin's coins fly to the money sprite, then the label counts from the old total
        // up by the amount.
        [Fact]
        public void ShowCoinCountsLabelToNewTotal()
        {
            Load(100);
            ShellManager.Instance.ShowDialogOpenCard();
            Engine.Step();
            DialogOpenCard card = TestScene.Open<DialogOpenCard>();
            Assert.Equal("100", card.labelMoney.text);
            card.ShowCoin(100, 40, card.transform);
            Engine.Step(90);
            Assert.Equal("100", card.labelMoney.text);
            Engine.Step(90);
            Assert.Equal("140", card.labelMoney.text);
        }

        // J59: a locked court shows the arena progress (2 of 3 wins), cannot be equipped, and
        // leaving the court tab shows the owned court again.
        [Fact]
        public void CourtShopProgressAndRestore()
        {
            Load();
            LocalDataManager.SetLocalData(LocalDataType.sceneProgress, 2);
            Tap<StartNewMenu>("ShopAction");
            Tap<ShopHeader>("SceneAction");
            Tap<ShopItem>("RightAction");
            Assert.Equal(2, Item.GetCurrentIndex());
            Assert.Equal("UNLOCK AS YOU PLAY", Item.newLabelInfo.text);
            Assert.Equal("66%", Item.sceneLabelProgress.text);
            Assert.True(BgManager.Instance.courts[1].activeSelf);
            Tap<ShopItem>("SelectAction");
            Assert.Equal(1, LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            Tap<ShopHeader>("RoleAction");
            Assert.True(BgManager.Instance.courts[0].activeSelf);
            Assert.False(BgManager.Instance.courts[1].activeSelf);
        }

        // J53: role 5 unlocks at 30 goals (Score|30). Each player goal counts one through
        // StatusManager.StatusScore (what a match's dunk end calls); at the number the role is owned
        // and "NEW CHARACTER" shows. J57: it stays marked new until it is viewed in the shop.
        [Theory]
        [InlineData(28, false)]
        [InlineData(29, true)]
        public void GoalStatUnlocksRole(int goals, bool unlocked)
        {
            Load();
            LocalDataManager.SetLocalData(LocalDataType.Score, goals);
            GameManager.Instance.GetComponent<StatusManager>().StatusScore();
            Engine.Step();
            Assert.Equal(goals + 1, LocalDataManager.GetLocalData(LocalDataType.Score, 0));
            Assert.Equal(unlocked, LocalDataManager.IsHaveInventory(E_InventoryType.Role, 5));
            Assert.Equal(unlocked, Unlock.gameObject.activeSelf);
            if (!unlocked) return;
            Assert.Equal("NEW CHARACTER", Unlock.labelName.text);
            Engine.Step(130);
            Assert.False(Unlock.gameObject.activeSelf);

            Tap<StartNewMenu>("ShopAction");
            Assert.True(Item.redPointR.activeSelf);
            Tap<ShopItem>("RightAction");
            Assert.Equal(5, Item.GetCurrentIndex());
            Assert.True(Item.newObj.activeSelf);
            Assert.False(LocalDataManager.IsNewInventory(E_InventoryType.Role, 5));
            Tap<ShopItem>("LeftAction");
            Tap<ShopItem>("RightAction");
            Assert.False(Item.newObj.activeSelf);
        }
    }
}
