/*
 * Covers two managers after a full load: the court background shows only the chosen court and
 * hides every court once the main menu is set active, and the ragdoll pool hands out active
 * objects, deactivates returned ones and reuses them.
 */
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GapTests
    {
        [Fact]
        public void CourtShownAloneAndHiddenOnTheMainMenu()
        {
            TestScene.Load();
            // Show(2) leaves only index 1 active, so court numbers count from 1.
            BgManager.Instance.Show(2);
            GameObject[] courts = BgManager.Instance.courts;
            for (int i = 0; i < courts.Length; i++)
                Assert.Equal(i == 1, courts[i].activeSelf);
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartNewMenu);
            Assert.All(courts, court => Assert.False(court.activeSelf));
        }

        [Fact]
        public void RagdollPoolHandsOutAndTakesBack()
        {
            TestScene.Load();
            RagdollManager ragdolls = GameManager.Instance.ragdollManager;
            ragdolls.Init(1, 2);
            GameObject first = ragdolls.Get(1);
            Assert.True(first.activeSelf);
            ragdolls.Return(1, first);
            Assert.False(first.activeSelf);
            Assert.Same(first, ragdolls.Get(1));
            // With the first object out again, the next Get must hand out a different one.
            Assert.NotSame(first, ragdolls.Get(1));
        }
    }
}
