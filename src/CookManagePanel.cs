using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The chefs: the roster's slots (the children of Chef) and the two seats of restaurant
    /// CookManager.roomIndex, each showing its chef's level. A tap picks a chef and a tap on a
    /// place moves it there: onto an empty place it moves, onto a chef of its level the two merge
    /// into one a level higher.
    /// </summary>
    public class CookManagePanel : AbstractPanel
    {
        [SerializeField] private Transform Chef;
        [SerializeField] private Button Seat1;
        [SerializeField] private Button Seat2;
        [SerializeField] private Text m_RoomText;
        [SerializeField] private Button m_NextRoomButton;
        [SerializeField] private Button m_RecycleButton;
        [SerializeField] private Button button_Back;

        /// <summary>
        /// The roster's slots, then Seat1 and Seat2.
        /// </summary>
        private List<Button> m_PlaceList = new List<Button>();
        private int m_Selected = -1;
        private int m_ShownRoom = -1;

        #region AbstractPanel

        protected override void OnUIInit()
        {
            for (int i = 0; i < Chef.childCount; i++)
            {
                m_PlaceList.Add(Chef.GetChild(i).GetComponent<Button>());
            }
            m_PlaceList.Add(Seat1);
            m_PlaceList.Add(Seat2);
            for (int i = 0; i < m_PlaceList.Count; i++)
            {
                int place = i;
                m_PlaceList[i].onClick.AddListener(() => OnPlaceClick(place));
            }
            m_NextRoomButton.onClick.AddListener(OnNextRoomClick);
            m_RecycleButton.onClick.AddListener(() => TMonoSingleton<LevelControl>.S.totalMap.RecycleAllRestaurantChef());
            button_Back.onClick.AddListener(CloseSelfPanel);
            RegisterEvent(EventID.OnChefRefresh, UpdateUI);
            RegisterEvent(EventID.OnCookerGet, UpdateUI);
        }

        protected override void OnOpen()
        {
            UpdateUI();
            TSingleton<EventSystem>.S.Send(EventID.OnChefGuideStart);
        }

        #endregion

        private void Update()
        {
            // GamingPanel sets the restaurant after it opens the panel.
            if (m_ShownRoom != CookManager.roomIndex)
            {
                UpdateUI();
            }
        }

        private UpgradeInfo GetRoom()
        {
            return TSingleton<UpgradeInfoHelper>.S.GetInfoById(CookManager.roomIndex);
        }

        /// <summary>
        /// The chef level at a place; -1 is empty.
        /// </summary>
        private int GetLevel(int place)
        {
            int seat = place - Chef.childCount;
            if (seat < 0)
            {
                return PlayerInfo.data.m_ChefInfo.ChefList[place];
            }
            return seat == 0 ? GetRoom().Chef1 : GetRoom().Chef2;
        }

        private void SetLevel(int place, int level)
        {
            int seat = place - Chef.childCount;
            if (seat < 0)
            {
                PlayerInfo.data.m_ChefInfo.ChefList[place] = level;
            }
            else if (seat == 0)
            {
                GetRoom().Chef1 = level;
            }
            else
            {
                GetRoom().Chef2 = level;
            }
        }

        private void OnPlaceClick(int place)
        {
            if (m_Selected == -1 || m_Selected == place)
            {
                // A first tap picks a chef; a second tap on it puts it back.
                m_Selected = m_Selected == -1 && GetLevel(place) != -1 ? place : -1;
                return;
            }
            int level = GetLevel(m_Selected);
            if (GetLevel(place) == level)
            {
                SetLevel(place, level + 1);
                // The highest level only goes up.
                if (level + 1 > PlayerInfo.data.m_ChefInfo.Max)
                {
                    PlayerInfo.data.m_ChefInfo.Max = level + 1;
                }
            }
            else if (GetLevel(place) == -1)
            {
                SetLevel(place, level);
            }
            else
            {
                m_Selected = place;
                return;
            }
            SetLevel(m_Selected, -1);
            PlayerInfo.data.m_ChefInfo.SetDataDirty();
            Log.i("Chef moved: level " + GetLevel(place) + " at " + m_PlaceList[place].name);
            UpdateUI();
            TSingleton<EventSystem>.S.Send(EventID.OnChefGuideEnd);
        }

        /// <summary>
        /// Steps through the open restaurants.
        /// </summary>
        private void OnNextRoomClick()
        {
            CookManager.roomIndex = (CookManager.roomIndex + 1) % PlayerInfo.data.GetUnlockMainLevel();
            UpdateUI();
        }

        private void UpdateUI(int key = 0, params object[] param)
        {
            m_Selected = -1;
            m_ShownRoom = CookManager.roomIndex;
            m_RoomText.text = "Restaurant " + (m_ShownRoom + 1);
            for (int i = 0; i < m_PlaceList.Count; i++)
            {
                m_PlaceList[i].GetComponent<Text>().text = GetLevel(i) == -1 ? "" : GetLevel(i).ToString();
            }
        }
    }
}
