using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A chef on the map. A free chef walks to its end point and joins the roster if a seat is
    /// empty; a restaurant's chef stands at its recycle spot.
    /// </summary>
    public class CookerWalker : MonoBehaviour
    {
        public float m_Speed = 3;
        private int m_Index = -1;
        private int m_Level;
        private Transform m_End;

        public void SetCooker(int index, int level, Transform end)
        {
            m_Index = index;
            m_Level = level;
            m_End = end;
        }

        public void SetCooker(int level)
        {
            m_Index = -1;
            m_Level = level;
            m_End = null;
        }

        /// <summary>
        /// Back to the pool; a free chef also gives its walking slot back.
        /// </summary>
        public void Reborn()
        {
            if (m_Index != -1)
            {
                TMonoSingleton<ManController>.S.RemoveCooker(m_Index);
                m_Index = -1;
            }
            m_End = null;
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle("CookerWalker" + ((m_Level - 1) / 5 + 1), gameObject);
        }

        private void Update()
        {
            if (m_End == null)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, m_End.position, m_Speed * Time.deltaTime);
            if (transform.position != m_End.position)
            {
                return;
            }
            m_End = null;
            // With no empty seat the chef waits at its end point, keeping its slot.
            if (PlayerInfo.data.m_ChefInfo.BEmptySeat())
            {
                PlayerInfo.data.m_ChefInfo.AddChefInfo(m_Level);
                PlayerInfo.data.m_ChefInfo.SetDataDirty();
                Log.i("Chef joined, level " + m_Level);
                TSingleton<EventSystem>.S.Send(EventID.OnCookerGet, m_Level);
                Reborn();
            }
        }
    }
}
