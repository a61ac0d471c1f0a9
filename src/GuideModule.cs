/*
 * Starts the tutorial guides. If AppConfig marks guides active, StartGuide registers the game's
 * own guide trigger and command types with GuideMgr, then calls StartGuideTrack. The registrations
 * run first, so every listed type is known to GuideMgr before tracking starts.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class GuideModule : Ixberex.AbstractModule
    {
        public GuideModule()
        {

        }

        public void StartGuide()
        {
            // With guides inactive, nothing is registered and tracking is not started by this
            // call.
            if (!AppConfig.S.isGuideActive)
            {
                return;
            }

            InitCustomTrigger();
            InitCustomCommand();

            TMonoSingleton<GuideMgr>.S.StartGuideTrack();
        }

        private void InitCustomCommand()
        {
            // Types are registered, not instances: the tips, restaurant, chef and first-guide step
            // classes.
            TMonoSingleton<GuideMgr>.S.RegisterGuideCommand(typeof(GuideTipsCommand));
            TMonoSingleton<GuideMgr>.S.RegisterGuideCommand(typeof(RestaurantCommand));
            TMonoSingleton<GuideMgr>.S.RegisterGuideCommand(typeof(ChefGuideCommand));
            TMonoSingleton<GuideMgr>.S.RegisterGuideCommand(typeof(FirstGuideCommand));

        }

        protected override void OnComAwake()
        {

        }

        protected void InitCustomTrigger()
        {
            // All eight trigger classes are registered by type, in this order, before tracking
            // begins.
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(RestaurantUpTrigger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(DelayTrigger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(ADBoradUpdateTrigger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(ChefMergeTrigger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(CashierTrigger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(FoodLabTirgger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(RoomUnlockTrigger));
            TMonoSingleton<GuideMgr>.S.RegisterGuideTrigger(typeof(TouchPeopleTrigger));
        }

    }
}
