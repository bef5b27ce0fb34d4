using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void StartReachesMainMenuWithTopBar()
        {
            TestScene.Load();
            ShellManager shell = ShellManager.Instance;
            Assert.IsType<StartNewMenu>(shell.activeMenu);
            Assert.Equal(7, shell.menuMap.Count);
            Assert.True(shell.headerMap.ContainsKey((E_HeaderType)1));
            LocalDataManager.SetLocalData(LocalDataType.Money, 345);
            Engine.Step(40);
            TopMenu top = (TopMenu)shell.menuMap[E_MenuType.TopMenu];
            Assert.Equal("345", top.label.text);
        }
    }
}
