using Ixberex;

namespace SydaTia.Game
{
    public static class UIDataModule
    {
        /// <summary>
        /// The prefab of each panel, under Resources/UI. FoodLabPanel's class is LabFoodPanel.
        /// </summary>
        public static void RegisterStaticPanel()
        {
            foreach (UIID id in System.Enum.GetValues(typeof(UIID)))
            {
                UIMgr.RegisterPanel(id, "UI/" + id);
            }
        }
    }
}
