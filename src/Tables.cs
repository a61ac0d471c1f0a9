using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Reads a table's rows from Resources/Table/&lt;name&gt;.json.
    /// </summary>
    public static class TableLoader
    {
        public static List<T> Load<T>(string name)
        {
            return JsonMapper.ToObject<List<T>>(Resources.Load<TextAsset>("Table/" + name).text);
        }
    }

    public class TDCashier
    {
        public int iD;
        public string calcA;
        public double calcB;
        public double calcC;
        public double calcD;
        public double calcE;
        public double check;
        public double checkAdd;
        public int levelLimit;
        public string stage;
        public string unlockCost;
        public string upgrade;
    }

    public static class TDCashierTable
    {
        public static List<TDCashier> dataList = TableLoader.Load<TDCashier>("TDCashier");

        public static TDCashier GetData(int id)
        {
            return dataList.Find(row => row.iD == id);
        }
    }

    /// <summary>
    /// A task row: iD is the row's position, since rewards are read as dataList[id].
    /// </summary>
    public class TDTask
    {
        public int iD;
        public string taskType;
        public string goal;
        public string reward;
    }

    public static class TDTaskOtherTable
    {
        public static List<TDTask> dataList = TableLoader.Load<TDTask>("TDTaskOther");
    }

    public static class TDTaskCookTable
    {
        public static List<TDTask> dataList = TableLoader.Load<TDTask>("TDTaskCook");
    }

    public static class TDTaskFoodTable
    {
        public static List<TDTask> dataList = TableLoader.Load<TDTask>("TDTaskFood");
    }

    /// <summary>
    /// A guest level: the price of the next level and how many customers come per minute.
    /// </summary>
    public class TDGuest
    {
        public int iD;
        public string cost;
        public double speed;
    }

    public static class TDGuestTable
    {
        public static List<TDGuest> dataList = TableLoader.Load<TDGuest>("TDGuest");

        /// <summary>
        /// Row at that position: guest level 1 is row 0.
        /// </summary>
        public static TDGuest GetData(int index)
        {
            return dataList[index];
        }
    }

    /// <summary>
    /// Free chefs coming per minute at a main level.
    /// </summary>
    public class TDChefCome
    {
        public int iD;
        public int chefNum;
    }

    public static class TDChefComeTable
    {
        public static List<TDChefCome> dataList = TableLoader.Load<TDChefCome>("TDChefCome");

        public static TDChefCome GetGuestById(int id)
        {
            return dataList.Find(row => row.iD == id);
        }
    }

    /// <summary>
    /// The range of free chef levels for the highest chef level owned.
    /// </summary>
    public class TDChefFree
    {
        public int iD;
        public int chefLevelLow;
        public int chefLevelFree;
    }

    public static class TDChefFreeTable
    {
        public static List<TDChefFree> dataList = TableLoader.Load<TDChefFree>("TDChefFree");

        public static TDChefFree GetGuestById(int id)
        {
            return dataList.Find(row => row.iD == id);
        }
    }

    public class TDReborn
    {
        public int iD;
        public string unlockMoney;
    }

    public static class TDRebornTable
    {
        public static List<TDReborn> dataList = TableLoader.Load<TDReborn>("TDReborn");

        public static TDReborn GetRebornById(int id)
        {
            return dataList.Find(row => row.iD == id);
        }
    }

    public class TDLanguage
    {
        public string key;
        public string text;
    }

    public static class TDLanguageTable
    {
        public static List<TDLanguage> dataList = TableLoader.Load<TDLanguage>("TDLanguage");

        /// <summary>
        /// The key itself where there is no row for it.
        /// </summary>
        public static string Get(string key)
        {
            TDLanguage row = dataList.Find(r => r.key == key);
            return row != null ? row.text : key;
        }
    }

    /// <summary>
    /// A restaurant: the price that unlocks it, the base of its upgrade price and what a
    /// customer pays it.
    /// </summary>
    public class TDRestaurant
    {
        public int iD;
        public string unlockPrice;
        public string upgrade;
        public string income;
    }

    public static class TDRestaurantTable
    {
        public static List<TDRestaurant> dataList = TableLoader.Load<TDRestaurant>("TDRestaurant");

        public static TDRestaurant GetData(int id)
        {
            return dataList.Find(row => row.iD == id);
        }
    }
}
