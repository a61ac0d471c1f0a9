using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A customer: walks to a cashier, is served in the cashier's load time, pays what the open
    /// restaurants earn and leaves back into its pool. The guide customer waits at the cashier
    /// for the first guide's tap.
    /// </summary>
    public class Man : MonoBehaviour
    {
        private enum State { Enter, Wait, Served, Leave1, Leave2, Out }

        public float m_Speed = 4;
        private State m_State = State.Out;
        private bool m_IsGuideMan;
        private string m_PoolName;
        private Vector3 m_Target;
        private float m_ServeTime;

        public void Init()
        {
            m_IsGuideMan = false;
            WalkTo(TMonoSingleton<LevelControl>.S.totalMap.GetRandomCashierEnterPosition(), State.Enter);
        }

        public void InitGuideMan()
        {
            Init();
            m_IsGuideMan = true;
        }

        public void SetPoolName(string poolName)
        {
            m_PoolName = poolName;
        }

        /// <summary>
        /// The first guide's tap: the guide customer is served, and customers start coming.
        /// </summary>
        public void OnManBeClicked()
        {
            Serve();
            TMonoSingleton<ManController>.S.InitSpawn();
        }

        public void RecycleMan()
        {
            m_State = State.Out;
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_PoolName, gameObject);
        }

        private void WalkTo(Vector3 target, State state)
        {
            m_Target = target;
            m_State = state;
        }

        /// <summary>
        /// A random unlocked cashier serves the customer.
        /// </summary>
        private void Serve()
        {
            int cashier = RandomHelper.Range(0, TSingleton<CashierInfoHelper>.S.GetUnlockCashier());
            m_ServeTime = (float)TSingleton<CashierInfoHelper>.S.GetInfoById(cashier).GetLoadTime();
            m_State = State.Served;
        }

        private void Update()
        {
            if (m_State == State.Served)
            {
                m_ServeTime -= Time.deltaTime;
                if (m_ServeTime <= 0)
                {
                    BigInteger pay = TMonoSingleton<LevelControl>.S.GetManIncome();
                    PlayerInfo.data.AddGoldCount(pay, true);
                    Log.i("Customer paid " + pay);
                    WalkTo(TMonoSingleton<LevelControl>.S.totalMap.GetOutStep1Position(), State.Leave1);
                }
                return;
            }
            if (m_State == State.Wait || m_State == State.Out)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, m_Target, m_Speed * Time.deltaTime);
            if (transform.position != m_Target)
            {
                return;
            }
            if (m_State == State.Leave2)
            {
                RecycleMan();
            }
            else if (m_State == State.Leave1)
            {
                WalkTo(TMonoSingleton<LevelControl>.S.totalMap.GetRandomOutWayPosition(), State.Leave2);
            }
            else if (m_IsGuideMan)
            {
                m_State = State.Wait;
                TSingleton<EventSystem>.S.Send(EventID.OnFirstGuideTrigger, transform.position, this);
            }
            else
            {
                Serve();
            }
        }
    }
}
