/*
 * Checks the map world run by LevelControl and ManController: which restaurants show open, how
 * customers arrive, pay and go back to the object pool, and how free chefs join the roster or walk
 * in. Root returns named children of the ManController object, whose child counts stand for
 * customers and chefs on the map. OpenTwoRestaurants unlocks restaurants 0 and 1, saves and
 * restarts, so the map is rebuilt from the save. Event tallies come from Count and are read as
 * element 0 after Run.
 */
using Ixberex;
using UnityEngine;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class MapTests : GameTest
    {
        private static Transform Root(string name)
        {
            // Transform.Find looks only at direct children and returns null for a missing name.
            return TMonoSingleton<ManController>.S.transform.Find(name);
        }

        /// <summary>
        /// A returning player with two restaurants open, started as the host does.
        /// </summary>
        private static void OpenTwoRestaurants()
        {
            StartProcess();
            PlayerInfo.data.m_MainLevel = 2;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Unlock();
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Unlock();
            PlayerInfo.Save();
            Restart();
            StartGame();
        }

        [Fact]
        public void MapShowsTheOpenRestaurantsAndCustomersPayAndLeave()
        {
            OpenTwoRestaurants();
            TotalMap map = TMonoSingleton<LevelControl>.S.totalMap;
            // Restaurant 1 shows its normal state and restaurant 2 does not, matching the two
            // unlocked restaurants.
            Assert.True(map.GetRestaurantByIndex(1).transform.Find("m_NormalState").gameObject.activeSelf);
            Assert.False(map.GetRestaurantByIndex(2).transform.Find("m_NormalState").gameObject.activeSelf);
            // The first customer is taken before any Run so the same object can be followed to the
            // pool.
            Transform man = Root("m_ManRoot").GetChild(0);
            Assert.Equal(1, Root("m_CookerRoot").childCount);

            // Restaurants 0 and 1 earn 10 and 40 a customer; 12 customers a minute.
            Assert.Equal((BigInteger)600, TMonoSingleton<LevelControl>.S.GetPerMinProf());
            Run(7f);
            // Seven seconds pay exactly one customer: 10 + 40 = 50.
            Assert.Equal((BigInteger)50, PlayerInfo.data.GetGoldCount());
            // Watched each frame: a later customer may take the same object from its pool.
            bool recycled = false;
            // 120 steps of 0.05 bound the wait to six seconds. A customer counts as recycled only
            // when it is both under the pool manager and inactive.
            for (int i = 0; i < 120 && !recycled; i++)
            {
                Run(0.05f);
                recycled = man.parent == TMonoSingleton<GameObjectPoolMgr>.S.transform && !man.gameObject.activeSelf;
            }
            Assert.True(recycled);
        }

        [Fact]
        public void NextRestaurantOpensWithTheGuideCustomerOnTheFirstRun()
        {
            StartGame();
            // A new game starts with no customers until the guide button opens restaurant 0.
            Assert.Equal(0, Root("m_ManRoot").childCount);
            Node<UnityEngine.UI.Button>(TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel), "m_GuideBtn4").onClick.Invoke();
            Assert.Equal(1, PlayerInfo.data.GetUnlockMainLevel());
            Assert.True(TMonoSingleton<LevelControl>.S.totalMap.GetRestaurantByIndex(0).transform.Find("m_NormalState").gameObject.activeSelf);
            int[] arrived = Count(EventID.OnFirstGuideTrigger);
            // The guide customer appears within 0.6 seconds and fires OnFirstGuideTrigger once,
            // yet gold stays 0, so it pays nothing.
            Run(0.6f);
            Assert.Equal(1, Root("m_ManRoot").childCount);
            Run(8f);
            Assert.Equal(1, arrived[0]);
            Assert.Equal((BigInteger)0, PlayerInfo.data.GetGoldCount());
        }

        [Fact]
        public void FreeChefJoinsTheRosterOnlyWhenASeatIsEmpty()
        {
            OpenTwoRestaurants();
            int[] got = Count(EventID.OnCookerGet);
            Run(6f);
            // After six seconds one OnCookerGet has fired and chef slot 2 holds 1, but nothing
            // walks under the cooker root.
            Assert.Equal(1, got[0]);
            Assert.Equal(1, PlayerInfo.data.m_ChefInfo.ChefList[2]);
            Assert.Equal(0, Root("m_CookerRoot").childCount);

            // Nine chefs of type 4 are added before SpawnCooker. No further OnCookerGet fires, and
            // one cooker does appear under the root.
            for (int i = 0; i < 9; i++)
            {
                PlayerInfo.data.m_ChefInfo.AddChefInfo(4);
            }
            TMonoSingleton<ManController>.S.SpawnCooker();
            Run(6f);
            Assert.Equal(1, got[0]);
            Assert.Equal(1, Root("m_CookerRoot").childCount);
        }

        [Fact]
        public void NoMoreThanFiveFreeChefsWalkAtOnce()
        {
            OpenTwoRestaurants();
            for (int i = 0; i < 10; i++)
            {
                PlayerInfo.data.m_ChefInfo.AddChefInfo(1);
            }
            // Ten free chefs and 130 seconds still leave exactly five under the cooker root.
            Run(130f, 0.5f);
            Assert.Equal(5, Root("m_CookerRoot").childCount);
        }

        [Fact]
        public void RestaurantChefsMoveToTheRecycleSpotsAndEmptySeatsSpawnNone()
        {
            OpenTwoRestaurants();
            // Restaurant 1 is given chef 7 so there is one chef to recycle.
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Chef1 = 7;
            int[] refreshed = Count(EventID.OnChefRefresh);
            TMonoSingleton<LevelControl>.S.totalMap.RecycleAllRestaurantChef();
            Transform recycled = Root("m_RecycleCookerRoot");
            // That chef moves to the recycle root at (-1, 4, 0), the seat is cleared to -1, and
            // OnChefRefresh fires once.
            Assert.Equal(1, recycled.childCount);
            Assert.Equal(new Vector3(-1, 4, 0), recycled.GetChild(0).position);
            Assert.Equal(-1, TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Chef1);
            Assert.Equal(1, refreshed[0]);
        }

        [Fact]
        public void RebornEmptiesTheCustomerAndChefRoots()
        {
            OpenTwoRestaurants();
            Run(11f);
            // After 11 seconds more than one customer exists, so the emptying below is a real
            // change.
            Assert.True(Root("m_ManRoot").childCount > 1);
            TMonoSingleton<ManController>.S.Reborn();
            Assert.Equal(0, Root("m_ManRoot").childCount);
            Assert.Equal(0, Root("m_CookerRoot").childCount);
            // Thirty more seconds spawn no customer after Reborn.
            Run(30f);
            Assert.Equal(0, Root("m_ManRoot").childCount);
        }
    }
}
