using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// Creator for the menu item use to create a new <see cref="UseCaseStepsEditableGridControl"/> on the
    /// main control window.
    /// </summary>
    public class UseCaseStepsEditableGridControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="UseCaseStepsEditableGridControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The label names the grid control in brackets so the menu entry matches the control
            // it opens.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("UseCaseSteps (UseCaseStepsEditableGridControl)");
            // The creator delegate captures the control factory passed to AddToMenu and uses it
            // for every grid it creates later.
            menuItem.FormControlCreator += () => new UseCaseStepsEditableGridControl(controlFactory);
        }
    }
}
