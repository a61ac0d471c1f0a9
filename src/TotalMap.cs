/*
 * Scene component that owns the map's restaurants, the cashier controller, and the spawn and path
 * points other controllers ask for. InitTotalMap hides every restaurant's extra objects and opens
 * the ones below the unlocked main level, registering them with RestaurantMgr. It then starts the
 * cashiers, the rate check, the ManController pools and spawning. UnlockNewMap adds one restaurant
 * at a time, and RecycleAllRestaurantChef turns every seated chef into a walker.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class TotalMap : MonoBehaviour
    {
        [SerializeField]
        private List<EachRestaurant> m_EachRestaurantList = new List<EachRestaurant>();

        [SerializeField]
        private List<Transform> m_CashierEnterTransformList = new List<Transform>();

        [SerializeField]
        private List<Transform> m_InitManTransformList = new List<Transform>();

        [SerializeField]
        private List<Transform> m_OutWayTransformList = new List<Transform>();

        [SerializeField]
        private List<Transform> m_EnterRoadList = new List<Transform>();

        [SerializeField]
        private Transform m_OutStep1Position;

        [SerializeField]
        private List<Transform> m_CookerEndList;

        [SerializeField]
        private CashierController m_CashierController;

        /// <summary>
        /// Two recycle points per restaurant, ordered by restaurant and then by seat.
        /// GetRecycleCookerPositionByIndex maps into this list.
        /// </summary>
        [SerializeField]
        private List<Transform> m_CookerRecycleTransformList;
        
        #region InitMap
        public void InitTotalMap()
        {
            int restaurantCount = m_EachRestaurantList.Count;
            for (int i = 0; i < restaurantCount; i++)
            {
                m_EachRestaurantList[i].HideExtraObjects();
            }

            // Restaurants are opened by list position, so an unlocked main level of 3 opens
            // indexes 0, 1 and 2.
            for (int i = 0; i < DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel(); i++)
            {
                m_EachRestaurantList[i].ShowNormalState();
                m_EachRestaurantList[i].InitRestaurant(i);
                TMonoSingleton<RestaurantMgr>.S.ADDRestaurantList(m_EachRestaurantList[i]);
            }
            m_CashierController.Init();
            DataClassHandler<PlayerInfo>.data.CheckRateTime();
            // ManController.Init builds the object pools, so it must run before InitSpawn below.
            TMonoSingleton<ManController>.S.Init();

            if (TMonoSingleton<LevelControl>.S.JudegeIsInitMan())
            {
                TMonoSingleton<ManController>.S.InitSpawn();
            }


        }

        public void ResetAllRestaurant()
        {
            int restaurantCount = m_EachRestaurantList.Count;
            for (int i = 0; i < restaurantCount; i++)
            {
                m_EachRestaurantList[i].ResetRestaurant();
            }
        }

        public void UnlockNewMap(int index)
        {
            // Takes the newest restaurant from the unlocked main level, so that level must already
            // be raised. A level of 3 opens index 2.
            int mainId = DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel() - 1;
            m_EachRestaurantList[mainId].ShowNormalState();
            m_EachRestaurantList[mainId].InitRestaurant(mainId);
            TMonoSingleton<RestaurantMgr>.S.ADDRestaurantList(m_EachRestaurantList[mainId]);

            // A guide customer is spawned 0.5 seconds later, but only on reborn count 1 when the
            // restaurant just opened is the first one.
            if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 1 && DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel() == 1)
            {
                TMonoSingleton<Timer>.S.Post2Really((V) =>
                {
                    TMonoSingleton<ManController>.S.SpawnOneGuideMan();
                }, 0.5f);
            }
        }

        public void UnLockNewCity() 
        {
        
        }
        #endregion
        
        #region ManagerRestaurant
        public void RecycleAllRestaurantChef()
        {
            // Resets the old recycled walkers first. Each unlocked restaurant's two seats are then
            // spawned as walkers at recycle points, with restaurant numbers 1-based here, and the
            // seats are cleared to -1. OnChefRefresh tells listeners that the seats changed.
            TMonoSingleton<ManController>.S.RecycleCookerRoot();
            for (int i = 0; i < DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel(); i++)
            {
                TMonoSingleton<ManController>.S.SpawnCookerByLevel(i + 1, 1, TSingleton<UpgradeInfoHelper>.S.GetInfoById(i).Chef1);
                TMonoSingleton<ManController>.S.SpawnCookerByLevel(i + 1, 2, TSingleton<UpgradeInfoHelper>.S.GetInfoById(i).Chef2);
                TSingleton<UpgradeInfoHelper>.S.GetInfoById(i).Chef1 = -1;
                TSingleton<UpgradeInfoHelper>.S.GetInfoById(i).Chef2 = -1;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnChefRefresh);
        }
        #endregion
        #region PublicFunction
        public EachRestaurant GetRestaurantByIndex(int index)
        {
            return m_EachRestaurantList[index];
        }

        public Vector3 GetRandomCashierEnterPosition()
        {
            return m_CashierEnterTransformList[RandomHelper.Range(0, m_CashierEnterTransformList.Count)].position;
        }

        public Vector3 GetRandomInitManPosition()
        {
            return m_InitManTransformList[RandomHelper.Range(0, m_InitManTransformList.Count)].position;
        }

        public Vector3 GetRecycleCookerPositionByIndex(int restaurant, int index)
        {
            // Restaurant and seat are 1-based, so restaurant 2 seat 2 maps to (2 - 1) * 2 + 2 - 1
            // = 3.
            return m_CookerRecycleTransformList[(restaurant - 1) * 2 + index - 1].position;
        }

        public Vector3 GetRandomOutWayPosition()
        {
            return m_OutWayTransformList[RandomHelper.Range(0, m_OutWayTransformList.Count)].position;
        }

        public Vector3 GetRandomEnterRoadPosition()
        {
            return m_EnterRoadList[RandomHelper.Range(0, m_EnterRoadList.Count)].position;
        }

        public Vector3 GetOutStep1Position()
        {
            return m_OutStep1Position.position;
        }

        public Transform GetCookerEndPosition(int index)
        {
            // Indexed by the chef-walker slot, 0 to 4, that ManController assigns.
            return m_CookerEndList[index];
        }
        #endregion
    }
}
