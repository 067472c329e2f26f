using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// Creator for the menu item use to create a new <see cref="DropsEditableGridControl"/> on the
    /// main control window.
    /// </summary>
    public class DropsEditableGridControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="DropsEditableGridControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The label keeps the control type in brackets so this item can be told apart from the
            // read-only drops grid.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Drops (DropsEditableGridControl)");
            // The creator delegate builds a new editable drops grid on each selection, using the
            // captured factory.
            menuItem.FormControlCreator += () => new DropsEditableGridControl(controlFactory);
        }
    }
}
