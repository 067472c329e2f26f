using Habanero.UI.Base;

namespace UseCaseManager.Menu
{
    /// <summary>
    /// Creator for the menu used to create a new <see cref="DropCompletionControl"/> on the main control window.
    /// </summary>
    public class DropCompletionControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="DropCompletionControl"/>.
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // This item appears in the Manage Use Cases menu just before burn-down analysis.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Drop Completion Status (DropCompletionControl)");
            // The completion control is built without the control factory, so that argument is not
            // used here.
            menuItem.FormControlCreator += (() => new UseCaseManager.UI.DropCompletionControl());
        }
    }
}
