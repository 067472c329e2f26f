using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{

    ///<summary>
    /// Creates a menu item that goes into the main menu. This menu item creates an editable grid control
    /// </summary>
    public class ReleasesGridControlMenuItem : MenuItemCreator
    {
        ///<summary>
        /// Creates the editable grid control menu item for Release and adds it to the main menu passed in
        ///</summary>
        ///<param name="currentMenu"> any menu that all the menu items are added into</param>
        ///<param name="controlFactory"></param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The label shows the control type in brackets, so each menu entry can be traced to
            // the control it opens.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Releases (ReleasesGridControl)");
            // The control is created by the delegate each time the item is chosen, not when the
            // menu is built, so each opening gets a fresh grid.
            menuItem.FormControlCreator += () => new ReleasesGridControl(controlFactory);
        }
    }
}
