/*
 * Holds one cashier's saved progress and works out its upgrade cost and serving speed from its
 * TDCashierTable row. InitMyself must run before ADDLevel. It loads the row, gives a new player
 * default values, parses the saved price string into a BigInteger and splits the stage bounds.
 * Each ADDLevel then picks the growth mode with CheckRate, raises the price with UpUpgradePrice
 * and increases m_PeoplePerS. Prices are stored as decimal strings, and m_UpgradeBigPrice is the
 * working copy.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class CashierInfo : IDataClass
    {

        public CashierInfo()
        {
            // Registers with PlayerInfoMgr's shared recorder, so SetDataDirty calls mark this
            // object for saving.
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public int m_MaxLevel = 100;
        public int m_ID;
        public int m_level;
        public string m_UpgradePrice;
        public string m_UnlockPrice;
        public bool m_isUnlock;
        public double m_PeoplePerS;
        /// <summary>
        /// Upper level bounds of the growth bands, parsed from the row's '#'-separated stage
        /// string. CheckRate picks the first bound at or above m_level.
        /// </summary>
        public int[] m_levelStage;
        public double m_UpLevelRate;
        public bool m_isArithmetic;
        public int m_levelLimit;

        public double m_BuyRate = 1;

        BigInteger m_StartPrice;
        private TDCashier m_Cashier;

        private BigInteger m_UpgradeBigPrice;


        public void InitMyself(bool isNewPlayer)
        {
            m_Cashier = TDCashierTable.GetData(m_ID);
            if (isNewPlayer)
            {
                if (string.IsNullOrEmpty(m_UpgradePrice))
                {
                    m_UpgradePrice = "0";
                }
                m_StartPrice = new BigInteger(m_Cashier.calcA);
                m_level = 1;
                m_isUnlock = false;
                m_isArithmetic = true;
                m_UnlockPrice = m_Cashier.unlockCost;
                m_UpgradePrice = m_Cashier.upgrade;
                m_levelLimit = m_Cashier.levelLimit;
                m_PeoplePerS = m_Cashier.check;
            }

            // Cashier 0 is unlocked on every init, for a new player or a loaded one.
            if(m_ID == 0)
            {
                m_isUnlock = true;
            }
            // Rebuilds the working BigInteger from the stored string, which is the form a loaded
            // save carries.
            m_UpgradeBigPrice = new BigInteger(m_UpgradePrice);
            StageMyLevel();
        }

        public void RebornCashier()
        {
             
            // Resets the level and the values taken from the table row. m_isUnlock and the stage
            // bounds are left as they are.
            m_Cashier = TDCashierTable.GetData(m_ID);
            
            m_level =  1;
           
            m_isArithmetic = true;
            m_UnlockPrice = m_Cashier.unlockCost;
            m_UpgradePrice = m_Cashier.upgrade;
            m_levelLimit = m_Cashier.levelLimit;
            m_PeoplePerS = m_Cashier.check;
          
        }

        public void SetMyID(int index)
        {
            m_ID = index;
        }

        public void Unlock()
        {
            m_isUnlock = true;

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("R" + DataClassHandler<PlayerInfo>.data.m_ReBornCount + "_Cashier", "Unlock_" + m_ID);

            if (DataClassHandler<PlayerInfo>.data.m_ReBornCount == 1 && DataClassHandler<PlayerInfo>.data.GetPlayerTotalMinutes() <= 30)
            {
                if(m_ID == 1)
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PRO_R1_Cashier_Unlock_1", null);
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEventWithAppsflyer("PRO_R1_Cashier_Unlock_1", null);
                }
            }
            SetDataDirty();
            
        }

        public void ADDLevel()
        {
            // The level rises first, so CheckRate and the additive price step both see the new
            // level.
            m_level++;

            CheckRate();

            UpUpgradePrice();
            m_PeoplePerS += m_Cashier.checkAdd;
            // Only multiples of 50 (50, 100, ...) send a progress event.
            if (m_level % 50 == 0)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("R" + DataClassHandler<PlayerInfo>.data.m_ReBornCount + "_Cashier", m_ID + "_" + m_level.ToString());
            }
            SetDataDirty();
        }

        /// <summary>
        /// 划分等级区间
        /// </summary>
        void StageMyLevel()
        {
            string[] strings = m_Cashier.stage.Split('#');
            m_levelStage = new int[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                m_levelStage[i] = int.Parse(strings[i]);
            }

        }

        /// <summary>
        /// 更具等级检测增长率和增长类型
        /// </summary>
        void CheckRate()
        {
            // Defaults to multiplicative growth, and only band 0 switches back to additive.
            // Example with stages 10#50#100#200: level 30 meets bound 50 at index 1 and uses
            // calcB, while level 250 passes every bound and uses calcE. A match at index 4 or
            // higher leaves m_UpLevelRate unchanged.
            m_isArithmetic = false;
            for (int i = 0; i < m_levelStage.Length; i++)
            {
                if (m_level <= m_levelStage[i])
                {
                    switch (i)
                    {
                        case 0:
                            // Band 0 reloads m_StartPrice, so after ADDLevel has called CheckRate
                            // the additive branch below always has it set.
                            m_StartPrice = new BigInteger(m_Cashier.calcA);
                            m_isArithmetic = true;
                            break;
                        case 1:
                            m_UpLevelRate = m_Cashier.calcB;
                            break;

                        case 2:
                            m_UpLevelRate = m_Cashier.calcC;
                            break;
                        case 3:
                            m_UpLevelRate = m_Cashier.calcD;
                            break;
                        default:
                            break;
                    }
                    return;
                }
            }
            m_UpLevelRate = m_Cashier.calcE;

        }
        
        /// <summary>
        /// 计算升级价格
        /// </summary>
        void UpUpgradePrice()
        {
            if (m_isArithmetic)
            {
                // Additive step scaled by the new level: price 100, level 3 and calcA 10 give 130.
                m_UpgradeBigPrice = m_UpgradeBigPrice + (m_level * m_StartPrice);
            }
            else
            {
                // The rate is cut to two decimals and the division is integer. Rate 1.157 becomes
                // 115, so a price of 200 becomes 230 and a price of 201 becomes 231.
                m_UpgradeBigPrice = m_UpgradeBigPrice * (int)(m_UpLevelRate * 100) / 100;

            }
            m_UpgradePrice = m_UpgradeBigPrice.ToString();
            SetDataDirty();
        }

        public BigInteger GetUpPrice()
        {
            m_UpgradeBigPrice = new BigInteger(m_UpgradePrice);

            return m_UpgradeBigPrice;
        }

        public double GetLoadTime()
        {
            // Returns 60 divided by the scaled rate, so m_PeoplePerS 2 with m_BuyRate 1 gives 30.
            // This is double division, so a zero product gives infinity instead of throwing.
            return 60 / (m_PeoplePerS * m_BuyRate);
        }
    }
}
