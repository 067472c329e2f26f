using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// This class creates a menu item that goes into the main menu. 
    /// This menu item allows the user to make selections of UseCases for Drops. This menu item has more than one editable grid controls.
    /// </summary>
    public class ReleaseDropsPlanningControlMenuItem : MenuItemCreator
    {

        /// <summary>
        /// Creates the menu item for the ReleaseDropsPlaningControl and adds it to the main menu passed in
        /// </summary>
        /// <param name="currentMenu"> any menu that all the menu items are added into</param>
        /// <param name="controlFactory"></param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // This item ignores the control factory, because ReleaseDropPlanningControl is
            // constructed without one.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Drop Planning (ReleaseDropPlanningControl)");
            // A new planning control is built on each selection, so nothing is shared between
            // openings of this item.
            menuItem.FormControlCreator += () => new ReleaseDropPlanningControl();
        }
    }
}
