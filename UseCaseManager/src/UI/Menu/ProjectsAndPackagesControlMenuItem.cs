using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// Creator for the menu item use to create a new <see cref="ProjectsAndPackagesControl"/>
    /// on the main control window.
    /// </summary>
    public class ProjectsAndPackagesControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="ProjectsAndPackagesControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // This label is also "Projects", so only the bracketed type tells it apart from the
            // other projects entries.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Projects (ProjectsAndPackagesControl)");
            // A new ProjectsAndPackagesControl is built every time the item is chosen, with the
            // captured factory.
            menuItem.FormControlCreator += () => new ProjectsAndPackagesControl(controlFactory);
        }
    }
}
