using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// Creator for the menu item use to create a new <see cref="PackagesAndUseCasesControl"/>
    /// on the main control window.
    /// </summary>
    public class PackagesAndUseCasesControlMenuItem :MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="PackagesAndUseCasesControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // This item appears in the Manage Use Cases menu directly after the projects grid.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Packages and Use Cases (PackagesAndUseCasesControl)");
            // Each selection creates a new PackagesAndUseCasesControl, using the captured control
            // factory.
            menuItem.FormControlCreator += () => new PackagesAndUseCasesControl(controlFactory);
        }
    }
}
