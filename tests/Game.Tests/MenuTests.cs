using System.Linq;
using System.Text;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Probe()
        {
            TestScene.Load();
            var sb = new StringBuilder();
            StartNewMenu m = (StartNewMenu)ShellManager.Instance.activeMenu;
            Dump(m.transform, sb, 0);
            Assert.Fail(sb.ToString());
        }

        static void Dump(Transform t, StringBuilder sb, int d)
        {
            if (d > 6) return;
            sb.Append(new string(' ', d * 2)).Append(t.name).Append(t.gameObject.activeSelf ? "" : " (off)");
            foreach (var l in t.GetComponents<UILabel>()) sb.Append(" [" + l.text + "]");
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), sb, d + 1);
        }
    }
}
