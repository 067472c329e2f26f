using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{

    /// <summary>
    /// Creator for the menu item use to create a new <see cref="ProjectsEditableGridControl"/>
    /// on the main control window.
    /// </summary>
    public class ProjectsEditableGridControlMenuItem: MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="ProjectsEditableGridControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The bracketed type separates this editable projects grid from the other project
            // views.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Projects (ProjectsEditableGridControl)");
            // A fresh editable grid is created on every selection, using the factory given to
            // AddToMenu.
            menuItem.FormControlCreator += () => new ProjectsEditableGridControl(controlFactory);
        }
    }
}
