namespace SydaTia.Game
{
    /// <summary>
    /// Game events. Keys of every enum share one map, so these stay below the engine's 10000.
    /// </summary>
    public enum EventID
    {
        OnMoneyRefresh = 1,
        OnExpAddRefresh,
        OnPlayerLevelUp,
        OnRateTimeRefresh,
        OnRateStateRefresh,
        OnReborn,
        OnRunBonus,
        OnCookerGet,
        OnChefRefresh,
        OnChefGuideStart,
        OnChefGuideEnd,
        OnFoodLabGuideStart,
        OnFirstGuideTrigger,
        OnGuideNextRefresh,
        OnCleanAllAdCD,
        OnLevelUpCashier,
        OnRefreshCashierLevelUpButton,
        OnUnlockNewCashier,
        OnUpgradeAllCashier,
    }

    /// <summary>
    /// The game's panels; UIDataModule says which prefab each one uses.
    /// </summary>
    public enum UIID
    {
        LogoPanel = 1,
        GamingPanel,
        BandPanel,
        BoosterPanel,
        BusBonusPanel,
        CashierPanel,
        CookManagePanel,
        FoodLabPanel,
        GuideTipsPanel,
        MyGuidePanel,
        OfflinePanel,
        VipBonusPanel,
        LevelUpPanel,
        UpgradeFloatPanel,
    }
}
