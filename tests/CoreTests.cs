/*
 * Tests units without a running game: an SDK adapter's priority taken from its config, the chef
 * roster's fill and highest-level rules, and the task factory's handling of repeated and unknown
 * names.
 */
using Ixberex;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class CoreTests : GameTest
    {
        /// <summary>
        /// Exists only to give the second registration a type distinct from RoomUnlock.
        /// </summary>
        private class CountingTrigger : RoomUnlock
        {
        }

        [Fact]
        public void SDKAdapterPriorityComesFromItsConfig()
        {
            AbstractSDKAdapter adapter = new AbstractSDKAdapter();
            Assert.Equal(0, adapter.GetPriorityScore());
            Assert.True(adapter.InitWithConfig(new SDKConfig(), new SDKAdapterConfig { priority = 7 }));
            Assert.Equal(7, adapter.GetPriorityScore());
        }

        [Fact]
        public void ChefRosterFillsEmptySeatsAndReportsTheHighest()
        {
            ChefInfo info = new ChefInfo();
            info.InitMyInfo();
            // There are 12 slots: the first two hold level-1 chefs and the rest hold -1.
            Assert.Equal(12, info.ChefList.Count);
            Assert.Equal(new[] { 1, 1, -1 }, info.ChefList.GetRange(0, 3));

            // AddChefInfo fills the first -1 slot, which is index 2.
            info.AddChefInfo(5);
            Assert.Equal(5, info.ChefList[2]);
            Assert.Equal(5, info.GetHighestLevel());
            Assert.True(info.BEmptySeat());
            // Nine more adds fill slots 3 to 11, leaving no empty slot.
            for (int i = 3; i < 12; i++)
            {
                info.AddChefInfo(2);
            }
            Assert.False(info.BEmptySeat());
        }

        [Fact]
        public void TaskFactoryKeepsTheFirstCreatorAndKnowsNoOtherName()
        {
            TaskFactory factory = TSingleton<TaskFactory>.S;
            factory.RegisterCreator("Room", () => new RoomUnlock());
            factory.RegisterCreator("Room", () => new CountingTrigger());
            Assert.IsType<RoomUnlock>(factory.Create("Room"));
            Assert.Null(factory.Create("Nothing"));
        }
    }
}
