/*
 * Checks CsvUtils lookups against the shipped tables after a one-argument TestScene load: rank by
 * experience, league rewards and scores, enemy picks, decimal cells under a comma-decimal culture,
 * and inventory keys, unlock costs and what the money can buy. Each test loads its own scene
 * first, so no table state carries over from another test.
 */
using System.Globalization;
using _Scripts.CsvDataUtil;
using Xunit;

namespace Game.Tests
{
    // The table rules the jobs rest on, answered from the shipped tables and the save.
    public class CsvTests
    {
        /// <summary>
        /// The cases place 9 in rank 1, 10 as the start of rank 2 and 36 in rank 4; a negative
        /// value still gives rank 1, the lowest.
        /// </summary>
        [Theory]
        [InlineData(0, 1)]
        [InlineData(9, 1)]
        [InlineData(10, 2)]
        [InlineData(36, 4)]
        [InlineData(-5, 1)]
        public void RankByScoreAtAndBetweenThresholds(int exp, int rank)
        {
            TestScene.Load(1);
            Assert.Equal(rank, CsvUtils.GetRankByScore(exp).id);
        }

        [Fact]
        public void LeagueRewardAndScoreByLevelAndRank()
        {
            TestScene.Load(1);
            Assert.Equal(100, CsvUtils.GetLeagueReward(1, 1));
            Assert.Equal(640, CsvUtils.GetLeagueReward(7, 2));
            Assert.Equal(34, CsvUtils.GetLeagueScore(3, 3));
            // A rank with no entry in the table gives 0 rather than throwing.
            Assert.Equal(0, CsvUtils.GetLeagueReward(1, 99));
        }

        [Fact]
        public void EnemyPickNeverThePlayerNorTheLastOne()
        {
            TestScene.Load(1);
            // The pick is random, so forty draws make a breach of the rule likely to show at least
            // once.
            for (int i = 0; i < 40; i++)
            {
                // Neither argument, 1 or 2, may ever come back as the enemy.
                int enemy = CsvUtils.GetEnmeyNum(1, 2);
                Assert.NotEqual(1, enemy);
                Assert.NotEqual(2, enemy);
            }
        }

        // A phone set to a comma-decimal language reads the same tables.
        [Fact]
        public void DecimalCellsReadTheSameUnderACommaDecimalCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German writes decimals with a comma, so a parser that used the current culture would
            // misread cells such as 0.8.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                TestScene.Load(1);
            }
            finally
            {
                // The culture is restored before the asserts, so they pass only if the cells were
                // parsed while loading under the German culture.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(0.8f, CsvUtils.GetRoleAttri(1).m_HitTime);
            Assert.Equal(2.5f, CsvUtils.GetRoleAttri(1).m_AccelWithBall);
            Assert.Equal(457.5f, CsvUtils.GetDunkCamera(new UnityEngine.Vector3(0, 0, 457.5f)).areaPosition[1]);
        }

        [Fact]
        public void InventoryKeysUnlocksAndWhatTheDiamondsBuy()
        {
            TestScene.Load(1);
            Assert.Equal(new[] { 1, 2, 3, 4 }, CsvUtils.GetInventoryKey(E_InventoryType.Scene));
            Assert.Equal((int)E_UnlockType.Money, CsvUtils.GetUnlockType(E_InventoryType.Ball, 2));
            Assert.Equal(150, CsvUtils.GetUnlockNum(E_InventoryType.Ball, 2));
            // The two money values below straddle 100: 99 fails the shop check and 100 passes it
            // for balls.
            Assert.Equal(100, CsvUtils.GetRandomNum());

            LocalDataManager.SetLocalData(LocalDataType.Money, 99);
            Assert.False(CsvUtils.CanBuyInShop());
            LocalDataManager.SetLocalData(LocalDataType.Money, 100);
            Assert.True(CsvUtils.CanBuyInventory(E_InventoryType.Ball));
            // With the same 100 coins, roles and scenes stay out of reach while balls do not.
            Assert.False(CsvUtils.CanBuyInventory(E_InventoryType.Role));
            Assert.False(CsvUtils.CanBuyInventory(E_InventoryType.Scene));
        }
    }
}
