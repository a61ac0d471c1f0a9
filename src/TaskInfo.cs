/*
 * Holds the player's position in each of the three task chains; the step classes read and advance
 * these indices, and Init resets all three to 0.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TaskInfo : IDataClass
    {
        private int otherIndex = 0;
        public int OtherIndex
        {
            get { return otherIndex; }
            set { otherIndex = value; }
        }

        private int cookIndex = 0;
        public int CookIndex
        {
            get { return cookIndex; }
            set { cookIndex = value; }
        }

        private int foodIndex = 0;
        public int FoodIndex
        {
            get { return foodIndex; }
            set { foodIndex = value; }
        }
        public TaskInfo()
        {
            // Every instance is tied to PlayerInfoMgr's shared dirty recorder at construction.
            this.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void Init()
        {
            OtherIndex = 0;
            CookIndex = 0;
            FoodIndex = 0;
        }
    }
}
