/*
 * Panel around the food lab scroll page: opening it appends newly unlocked entries to the page,
 * the back button plays a hide animation and closes the panel when it completes, and a second
 * button offers a rewarded ad that clears all ad cooldowns.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class LabFoodPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button button_Back;
        [SerializeField]
        private Button button_ClearAdCD;

        private FoodLabScrollPage foodLabScrollPage;

        #region AbstractPanel

        protected override void OnUIInit()
        {
            base.OnUIInit();

            button_Back.onClick.AddListener(OnCloseBtnClick);
            button_ClearAdCD.onClick.AddListener(OnClickClearCD);
            foodLabScrollPage = GetComponentInChildren<FoodLabScrollPage>();
        }

        protected override void OnOpen()
        {
            base.OnOpen();          
            // Uses the page found in OnUIInit, so that init has to run before the first open.
            foodLabScrollPage.BuildPage();
        }


        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        void OnCloseBtnClick()
        {
            HideSelfWithAnim();
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Close");
        }

        void OnClickClearCD()
        {
            // Readiness is checked on the "Reward0" ad interface while the ad is shown under a
            // different placement; if it is not ready only a message appears.
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady == true)
            {
                AdDisplayer.Builder().SetPlacementID("BounsReward").
                         SetOnAdShowResultCallback(OnShowCallBack).Show("FoodLabAD");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not available");
            }
        }

        void OnShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Cooldowns clear only when the ad both showed and granted its reward.
            if (isShowSuccess == true && isRewardSuccess == true)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnCleanAllAdCD);
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("The advertisement didn't finish");
            }
        }
        #endregion
    }
}
