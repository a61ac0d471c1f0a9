using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One restaurant of the map: shown once open. A tap opens its upgrade panel, with its place
    /// in the map's list as its index.
    /// </summary>
    public class EachRestaurant : MonoBehaviour
    {
        [SerializeField] private GameObject m_NormalState;
        [SerializeField] private GameObject m_LockState;
        private int m_Index = -1;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => TMonoSingleton<UIShowControl>.S.OpenUpgradeFloatPanel(transform.GetSiblingIndex()));
        }

        public void HideExtraObjects()
        {
            m_NormalState.SetActive(false);
            m_LockState.SetActive(true);
        }

        public void ShowNormalState()
        {
            m_NormalState.SetActive(true);
            m_LockState.SetActive(false);
        }

        public void InitRestaurant(int index)
        {
            m_Index = index;
            Log.i("Restaurant open: " + index);
        }

        public void ResetRestaurant()
        {
            m_Index = -1;
            HideExtraObjects();
        }
    }

    /// <summary>
    /// The cashier desks of the map, one per cashier, shown once unlocked.
    /// </summary>
    public class CashierController : TMonoSingleton<CashierController>
    {
        [SerializeField] private List<GameObject> m_CashierDeskList;

        public void Init()
        {
            for (int i = 0; i < m_CashierDeskList.Count; i++)
            {
                m_CashierDeskList[i].SetActive(TSingleton<CashierInfoHelper>.S.GetInfoById(i).m_isUnlock);
            }
        }

        public void UnlockNewCashier(int id)
        {
            m_CashierDeskList[id].SetActive(true);
        }
    }

    public class RestaurantMgr : TMonoSingleton<RestaurantMgr>
    {
        private List<EachRestaurant> m_RestaurantList = new List<EachRestaurant>();

        public void ADDRestaurantList(EachRestaurant restaurant)
        {
            if (!m_RestaurantList.Contains(restaurant))
            {
                m_RestaurantList.Add(restaurant);
            }
        }
    }

    /// <summary>
    /// Pools of inactive objects by name; a pool keeps at most max objects given back.
    /// </summary>
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private class Pool
        {
            public GameObject prefab;
            public int max;
            public Stack<GameObject> free = new Stack<GameObject>();
        }

        private Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();

        public void AddPool(string poolName, GameObject prefab, int max, int init)
        {
            if (m_Pools.ContainsKey(poolName))
            {
                return;
            }
            m_Pools[poolName] = new Pool { prefab = prefab, max = max };
            for (int i = 0; i < init; i++)
            {
                Recycle(poolName, Instantiate(prefab));
            }
        }

        public GameObject Allocate(string poolName)
        {
            Pool pool = m_Pools[poolName];
            return pool.free.Count > 0 ? pool.free.Pop() : Instantiate(pool.prefab);
        }

        public void Recycle(string poolName, GameObject go)
        {
            go.SetActive(false);
            go.transform.SetParent(transform);
            Pool pool = m_Pools[poolName];
            if (pool.free.Count < pool.max)
            {
                pool.free.Push(go);
            }
            else
            {
                Destroy(go);
            }
        }
    }

    /// <summary>
    /// Loads prefabs from Resources, each once per loader.
    /// </summary>
    public class ResLoader
    {
        private Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public static ResLoader Allocate(string loaderName)
        {
            return new ResLoader();
        }

        public Object LoadSync(string assetName)
        {
            if (!m_Loaded.TryGetValue(assetName, out Object asset))
            {
                m_Loaded[assetName] = asset = Resources.Load(assetName);
            }
            return asset;
        }
    }

    public class CameraControl : TMonoSingleton<CameraControl>
    {
    }

    /// <summary>
    /// Moves the camera to a Z while a guide step runs, and back afterwards.
    /// </summary>
    public class CameraCtrl : MonoBehaviour
    {
        private float m_SavedZ;
        private bool m_IsAppointed;

        public void AppointZ(bool appoint, float z)
        {
            Vector3 p = transform.localPosition;
            if (appoint && !m_IsAppointed)
            {
                m_SavedZ = p.z;
            }
            m_IsAppointed = appoint;
            transform.localPosition = new Vector3(p.x, p.y, appoint ? z : m_SavedZ);
        }
    }

    public static class GameExtensions
    {
        /// <summary>
        /// Puts a UI node where a scene position shows on screen.
        /// </summary>
        public static void ScenePosition2UIPosition(Camera sceneCamera, Camera uiCamera, Vector3 pos, Transform uiNode)
        {
            Vector3 world = uiCamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(pos));
            uiNode.position = new Vector3(world.x, world.y, uiNode.position.z);
        }
    }

    /// <summary>
    /// The chef management screen's state: the restaurant it shows.
    /// </summary>
    public class CookManager
    {
        public static int roomIndex;
    }
}
