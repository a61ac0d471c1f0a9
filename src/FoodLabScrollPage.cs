/*
 * Fills a scroll page with one entry per unlocked upgrade, each showing the sprite named after its
 * one-based position. A full rebuild relocks every item and re-adds all unlocked entries, while
 * BuildPage only appends entries unlocked since the last build, tracked by unLockIndex. A reborn
 * event closes the page and resets unLockIndex so the next BuildPage does a full rebuild.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class FoodLabScrollPage : BaseScrollViewPage<Sprite>
    {
        /// <summary>
        /// -1 means no build has happened yet or a reborn reset it, which makes BuildPage rebuild
        /// the whole page.
        /// </summary>
        int unLockIndex = -1;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(EventID.OnReborn , OnReborn);
            // Width scales 1334 by the screen's width-to-height ratio, e.g. a 1080x1920 screen
            // gives 1080/1920*1334 ≈ 750.
            GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * 1f / Screen.height * 1334);
            FoodLabItem[] items = GetComponentsInChildren<FoodLabItem>();
          
            for (int i = 0; i < items.Length; i++)
            {
                ItemList.Add(items[i]);
            }
            ReBuildPage();
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnReborn, OnReborn);
        }

        void OnReborn(int key, params object[] param)
        {
            OnClose();
            unLockIndex = -1;
        }

        public void BuildPage()
        {
            transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, -880, 0);
            if (unLockIndex == -1)
            {
                ReBuildPage();
            }
            else
            {
                // Appends only when the entry right after the last known one is now unlocked; e.g.
                // with entries 0 to 2 listed, unLockIndex 2 and entries 3 and 4 newly unlocked,
                // both are added and unLockIndex becomes Count - 1, here 4.
                if (unLockIndex != -1 && unLockIndex + 1 < TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList().Count)
                {
                    if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[unLockIndex + 1].m_IsUnLock == true)
                    {
                        for (int i = unLockIndex + 1; i < TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList().Count; i++)
                        {
                            if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[i].m_IsUnLock == true)
                            {
                                BaseItemInfo<Sprite> textInfo = new BaseItemInfo<Sprite>();
                                textInfo.Index = i;
                                // Entry i uses the sprite named i + 1, so entry 0 shows "1".
                                textInfo.Data = FindSprite((i + 1).ToString());
                                ItemInfoList.Add(textInfo);
                            }
                        }
                        AddContentByIndex(unLockIndex + 1);
                        unLockIndex = ItemInfoList.Count - 1;
                        transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, -880, 0);
                    }
                }
            }
        }

        public void ReBuildPage()
        {
            ItemInfoList.Clear();
            for (int i = 0; i < ItemList.Count; i++)
            {
                ((FoodLabItem)ItemList[i]).BLock(true);
            }
            for (int i = 0; i < TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList().Count; i++)
            {
                if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[i].m_IsUnLock)
                {
                    BaseItemInfo<Sprite> textInfo = new BaseItemInfo<Sprite>();
                    textInfo.Index = i;
                    textInfo.Data = FindSprite((i + 1).ToString());
                    ItemInfoList.Add(textInfo);
                    // Ends at the highest unlocked index; if nothing is unlocked it keeps its
                    // previous value.
                    unLockIndex = i;
                }
            }

            BuildContent(ItemList);
            transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, -880, 0);
        }
    }
}
