using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    ///<summary>
    /// This class creates a menu item that goes into the main menu. This menu item creates and displays
    /// a read only grid control
    ///</summary>
    public class DropsGridControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates the editable grid control menu item for Drop and adds it to the main menu passed in
        /// </summary>
        /// <param name="currentMenu"> any menu that all the menu items are added into</param>
        /// <param name="controlFactory"></param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // Although the summary says read only, the entry opens DropsGridControl, which is
            // built with the control factory.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Drops (DropsGridControl)");
            // Each selection creates a new drops grid from the captured factory.
            menuItem.FormControlCreator += () => new DropsGridControl(controlFactory);
        }
    }
}
