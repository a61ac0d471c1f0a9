/*
 * Spawns and recycles the walking customers and chefs through GameObjectPoolMgr pools. Init must
 * run first: it loads six customer prefabs and five chef-walker prefabs and registers a pool for
 * each. InitSpawn then places one of each and posts two Timer jobs. Their handles are kept so that
 * RunSpawnMan, RunSpawnCooker and Reborn can cancel them. Each chef walker claims one of five
 * slots in m_IsHaveCook, and RemoveCooker releases it again.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class ManController : TMonoSingleton<ManController>
    {
        [SerializeField]
        private Transform m_ManRoot;

        [SerializeField]
        private Transform m_CookerRoot;

        [SerializeField]
        private Transform m_RecycleCookerRoot;

        [SerializeField]
        private Transform m_ManTargetRoot;

        [SerializeField]
        private List<Transform> m_ManSpawnTransformList = new List<Transform>();

        private ResLoader m_ResLoader;

        /// <summary>
        /// Slot flags for chef walkers. A slot index also picks the walker's end position from
        /// LevelControl.
        /// </summary>
        private bool[] m_IsHaveCook = new bool[5];

        private string manName;
        private string cookerName;

        private int m_RunSpawnManTimer = -1;
        private int m_RunSpawnCookerTimer = -1;
        /// <summary>
        /// Number of live chef walkers. The spawn job skips spawning while it is 5 or more.
        /// </summary>
        private int m_CookerCount = 0;
        private int index = -1;
        private int maxRangeFreeLevel;
        private int lowRangeLevel;
        private int spawnCookerLevel;
        private int maxlevel;
        public void Init()
        {
            m_ResLoader = ResLoader.Allocate("ManControl");
            // Customer prefabs run from Man0 to Man5, and chef prefabs from CookerWalker1 to
            // CookerWalker5.
            for (int i = 0; i < 6; i++)
            {
                GameObject manx = m_ResLoader.LoadSync("Man" + i) as GameObject;
                TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Man" + i, manx, 50, 30);
            }
            for (int j = 1; j < 6; j++)
            {
                GameObject cookerx = m_ResLoader.LoadSync("CookerWalker" + j) as GameObject;
                TMonoSingleton<GameObjectPoolMgr>.S.AddPool("CookerWalker" + j, cookerx, 5, 2);
            }
        }

        public void InitSpawn()
        {
            SpawnMan();
            SpawnCooker();
            RunSpawnMan();
            RunSpawnCooker();
        }

        public void SpawnOneGuideMan()
        {
            manName = "Man" + RandomHelper.Range(0, 6).ToString();
            GameObject prefab = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(manName);
            prefab.transform.SetParent(m_ManRoot);
            prefab.transform.position = TMonoSingleton<LevelControl>.S.GetRandomEnterRoadPosition();
            prefab.transform.localEulerAngles = Vector3.zero;
            prefab.SetActive(true);
            prefab.GetComponent<Man>().InitGuideMan();
            prefab.GetComponent<Man>().SetPoolName(manName);
        }

        public void RunSpawnMan()
        {
            // Cancels the earlier job first, so the handle tracks only one customer spawn job.
            if (m_RunSpawnManTimer != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_RunSpawnManTimer);
            }
            // The interval is the guest value for the current guest level divided by m_GuestRate,
            // so a value of 6 at rate 2 gives 3.
            m_RunSpawnManTimer = TMonoSingleton<Timer>.S.Post2Scale((V) =>
            {
                SpawnMan();
            }, TMonoSingleton<LevelControl>.S.GetGuestCal(DataClassHandler<PlayerInfo>.data.m_GuestLevel) / (float)DataClassHandler<PlayerInfo>.data.m_GuestRate);

        }

        public void RunSpawnCooker()
        {
            if (m_RunSpawnCookerTimer != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_RunSpawnCookerTimer);
            }
            // The 5-walker cap is checked when the job fires, not when it is posted. The interval
            // is 60 divided by chefNum from the row for the unlocked main level.
            m_RunSpawnCookerTimer = TMonoSingleton<Timer>.S.Post2Scale((V) =>
            {
                if (m_CookerCount >= 5)
                {
                    return;
                }
                SpawnCooker();
            }, 60 / TDChefComeTable.GetGuestById(DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel()).chefNum
            );
        }

        public void SpawnMan()
        {
            // The drawn number picks one of the Man pools built in Init.
            manName = "Man" + RandomHelper.Range(0, 6).ToString();
            GameObject prefab = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(manName);
            prefab.transform.SetParent(m_ManRoot);
            prefab.transform.position = TMonoSingleton<LevelControl>.S.GetRandomInitManPosition();
            prefab.transform.localEulerAngles = Vector3.zero;
            prefab.SetActive(true);
            prefab.GetComponent<Man>().Init();
            prefab.GetComponent<Man>().SetPoolName(manName);
        }


        public void SpawnCooker()
        {
            maxlevel = DataClassHandler<PlayerInfo>.data.m_ChefInfo.GetHighestLevel();
            // With no chefs recorded, GetHighestLevel returns 0. That is raised to 1, so the
            // TDChefFreeTable lookup uses level 1.
            if (maxlevel == 0)
            {
                maxlevel = 1;
            }
            maxRangeFreeLevel = TDChefFreeTable.GetGuestById(maxlevel).chefLevelFree;
            lowRangeLevel = TDChefFreeTable.GetGuestById(maxlevel).chefLevelLow;
            // The walker's level is drawn from the row's chefLevelLow and chefLevelFree bounds.
            spawnCookerLevel = RandomHelper.Range(lowRangeLevel, maxRangeFreeLevel + 1);
            // The count rises before the slot search. RemoveCooker makes the matching decrement.
            m_CookerCount++;
            int len = m_IsHaveCook.Length;
            for (int i = 0; i < len; i++)
            {
                if (!m_IsHaveCook[i])
                {
                    m_IsHaveCook[i] = true;
                    index = i;
                    // Five chef levels share one prefab. Levels 1 to 5 use CookerWalker1, and
                    // level 12 gives (11 / 5) + 1 = 3.
                    cookerName = "CookerWalker" + (((spawnCookerLevel - 1) / 5) + 1).ToString();
                    GameObject prefab = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(cookerName);
                    prefab.transform.SetParent(m_CookerRoot);
                    prefab.transform.position = TMonoSingleton<LevelControl>.S.GetRandomInitManPosition();
                    prefab.transform.localEulerAngles = Vector3.zero;
                    prefab.SetActive(true);
                    prefab.transform.GetComponent<CookerWalker>().SetCooker(index, spawnCookerLevel, TMonoSingleton<LevelControl>.S.GetCookerEndPosition(index));
                    break;
                }
            }
        }

        public void RemoveCooker(int index)
        {
            m_IsHaveCook[index] = false;
            m_CookerCount--;
        }
        public void SpawnCookerByLevel(int restaurantIndex, int index, int level)
        {
            // -1 marks an empty chef seat, so nothing is spawned for it.
            if (level == -1)
            {
                return;
            }
            cookerName = "CookerWalker" + (((level - 1) / 5) + 1).ToString();
            GameObject prefab = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(cookerName);
            prefab.transform.SetParent(m_RecycleCookerRoot);
            prefab.transform.position = TMonoSingleton<LevelControl>.S.GetRecycleCookerPositionByIndex(restaurantIndex, index);
            prefab.transform.localEulerAngles = Vector3.zero;
            prefab.SetActive(true);
            prefab.transform.GetComponent<CookerWalker>().SetCooker(level);
        }

        public Transform GetManTarget()
        {
            return m_ManTargetRoot;
        }

        public Transform GetManRoot()
        {
            return m_ManRoot;
        }
        #region ResetGame

        public void RecycleCookerRoot()
        {
            // The count is read once. Each pass acts on whatever is child 0 at that moment, so the
            // loop runs childCount times.
            int childCount = m_RecycleCookerRoot.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                if (m_RecycleCookerRoot.GetChild(0).transform.GetComponent<CookerWalker>())
                {
                    m_RecycleCookerRoot.GetChild(0).transform.GetComponent<CookerWalker>().Reborn();
                }
            }
        }
        public void Reborn()
        {
            // Cancels both spawn jobs, then recycles chef walkers under m_CookerRoot and customers
            // under m_ManRoot. Walkers under m_RecycleCookerRoot are handled by RecycleCookerRoot.
            if (m_RunSpawnManTimer != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_RunSpawnManTimer);
            }
            if (m_RunSpawnCookerTimer != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_RunSpawnCookerTimer);
            }
            RecycleAllCooker();
            RecycleAllMen();
        }

        private void RecycleAllCooker()
        {
            int childCount = m_CookerRoot.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                if (m_CookerRoot.GetChild(0).transform.GetComponent<CookerWalker>())
                {
                    m_CookerRoot.GetChild(0).transform.GetComponent<CookerWalker>().Reborn();
                }
            }

        }

        private void RecycleAllMen()
        {
            int childCount = m_ManRoot.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                if (m_ManRoot.GetChild(0).transform.GetComponent<Man>())
                {
                    m_ManRoot.GetChild(0).transform.GetComponent<Man>().RecycleMan();
                }
            }

        }
        #endregion
    }
}
