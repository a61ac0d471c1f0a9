/*
 * Drives the chef panel through its buttons. OpenChefPanel saves a player at main level 2 with
 * restaurants 0 and 1 unlocked and guides 0 to 8 finished, restarts, starts the game and opens the
 * panel with the gaming panel's chef button. Move taps a source node and then a target node. The
 * tests then check roster slots, the seat values on UpgradeInfo, the seat labels, the cook task
 * chain and the count of OnChefGuideEnd events.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Game.Tests
{
    public class ChefTests : GameTest
    {
        /// <summary>
        /// A returning player past the guides with two restaurants open, in the chef panel.
        /// </summary>
        private static AbstractPanel OpenChefPanel()
        {
            StartProcess();
            PlayerInfo.data.m_MainLevel = 2;
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Unlock();
            TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Unlock();
            // Guide 6, the chef guide that GuideTests starts in this panel, is among these, so it
            // does not run here.
            PlayerInfo.data.m_FinishGuideList.AddRange(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 });
            // The edits reach the restarted game only through this save.
            PlayerInfo.Save();
            Restart();
            StartGame();
            Press(Panel(UIID.GamingPanel), "m_ChefBtn");
            return Panel(UIID.CookManagePanel);
        }

        /// <summary>
        /// The first tap picks a chef and the second acts on the pick, either seating it or merging
        /// it.
        /// </summary>
        private static void Move(AbstractPanel panel, string from, string to)
        {
            Press(panel, from);
            Press(panel, to);
        }

        [Fact]
        public void SeatedChefCountsAndChefsOfALevelMergeOneLevelHigher()
        {
            AbstractPanel panel = OpenChefPanel();
            List<int> roster = PlayerInfo.data.m_ChefInfo.ChefList;
            UpgradeInfo room = TSingleton<UpgradeInfoHelper>.S.GetInfoById(0);
            // ended[0] is read later as the number of OnChefGuideEnd events sent since this call.
            int[] ended = Count(EventID.OnChefGuideEnd);
            Assert.False(TSingleton<TaskSystem>.S.GetTaskCookReason(false));
            // Slot 0 starts with a level-1 chef. Seating it stores 1 in room 0's Chef1, leaves -1
            // (empty) in the slot and shows "1" on the seat.
            Move(panel, "Chef/0", "Seat1");
            Assert.Equal(1, room.Chef1);
            Assert.Equal(-1, roster[0]);
            Assert.Equal("1", Node<Text>(panel, "Seat1").text);
            Assert.True(TSingleton<TaskSystem>.S.GetTaskCookReason(false));

            // The new chef fills the first empty slot, which is slot 0. Merging it onto slot 1's
            // level-1 chef leaves 2 there, raising Max to 2.
            PlayerInfo.data.m_ChefInfo.AddChefInfo(1);
            Move(panel, "Chef/0", "Chef/1");
            Assert.Equal(new[] { -1, 2 }, roster.GetRange(0, 2));
            Assert.Equal(2, PlayerInfo.data.m_ChefInfo.Max);
            // Pays the seated chef's task; the next wants a level-2 chef.
            Assert.True(TSingleton<TaskSystem>.S.GetTaskCookReason(true));
            Assert.Equal(2, ended[0]);

            // A chef of another level is picked instead; onto the seated chef of its level it
            // merges there.
            PlayerInfo.data.m_ChefInfo.AddChefInfo(1);
            Press(panel, "Chef/1");
            Move(panel, "Chef/0", "Seat1");
            Assert.Equal(2, room.Chef1);
            Assert.Equal(new[] { -1, 2 }, roster.GetRange(0, 2));
            Assert.Equal(3, ended[0]);
        }

        [Fact]
        public void RoomButtonStepsThroughTheOpenRestaurantsAndRecycleEmptiesEverySeat()
        {
            AbstractPanel panel = OpenChefPanel();
            // From restaurant 1 this moves to restaurant 2, whose index is 1.
            Press(panel, "m_NextRoomButton");
            Assert.Equal("Restaurant 2", Node<Text>(panel, "m_RoomText").text);
            Move(panel, "Chef/0", "Seat2");
            Assert.Equal(1, TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Chef2);
            // With only two restaurants open, the next press wraps back to index 0, where seat 2
            // is empty.
            Press(panel, "m_NextRoomButton");
            Assert.Equal(0, CookManager.roomIndex);
            Assert.Equal("", Node<Text>(panel, "Seat2").text);
            Move(panel, "Chef/1", "Seat1");

            // Recycle empties the seats of both restaurants, not only the one shown.
            Press(panel, "m_RecycleButton");
            Assert.Equal(-1, TSingleton<UpgradeInfoHelper>.S.GetInfoById(0).Chef1);
            Assert.Equal(-1, TSingleton<UpgradeInfoHelper>.S.GetInfoById(1).Chef2);
            Assert.Equal("", Node<Text>(panel, "Seat1").text);
            Press(panel, "button_Back");
            Assert.Null(Panel(UIID.CookManagePanel));
        }
    }
}
