/*
 * Boots the game through TestScene and checks the state it reaches: the shell shows the start menu
 * with seven menus and a header of type 1, the top bar shows the money after frames run, and the
 * base role from the global table is both owned and selected. The second test boots again with the
 * value the first Load returned and expects the saved rank, role and money to come back unchanged.
 */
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
            // Forty frames run before the label is read, so the money set just above must reach
            // the top bar's label within them.
            Engine.Step(40);
            TopMenu top = (TopMenu)shell.menuMap[E_MenuType.TopMenu];
            Assert.Equal("345", top.label.text);
            // The expected role id is read from the global table, so the check holds for whatever
            // base role the table sets.
            int baseRole = _Scripts.CsvDataUtil.GlobalCsv.Get().baseRoleID;
            Assert.Equal(baseRole, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, baseRole));
        }
    
        [Fact]
        public void SecondStartKeepsTheFirstStartsSave()
        {
            string save = TestScene.Load();
            int id = LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0);
            int role = LocalDataManager.GetInventoryId(E_InventoryType.Role);
            LocalDataManager.SetLocalData(LocalDataType.Money, 77);
            // Quit ends the first run; the next Load gets the value the first Load returned, so
            // the three reads after it pass only if the first run's values were kept.
            Engine.Quit();

            TestScene.Load(60, save);
            Assert.Equal(id, LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0));
            Assert.Equal(role, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.Equal(77, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        }
    }
}
