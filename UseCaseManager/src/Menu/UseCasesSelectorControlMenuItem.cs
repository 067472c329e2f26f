using Habanero.UI.Base;
using UseCaseManager.BO;
using UseCaseManager.UI;
 

namespace  UseCaseManager.Menu
{
    /// <summary>
    /// Creator for the menu used to create a new <see cref="UseCasesSelectorControl"/> on the main control window.
    /// </summary>
    internal class UseCasesSelectorControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="UseCasesSelectorControl"/>.
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The label names UseCaseSelectorControl in brackets, while the class it opens is
            // UseCasesSelectorControl.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("UseCases (UseCaseSelectorControl)");
            // One Drop is created when the menu is built and is shared by every selector opened
            // from this item.
            var drop = new Drop();
            // Every control this item opens works on that same unsaved Drop instance.
            menuItem.FormControlCreator += (() => new UseCasesSelectorControl(drop));
        }
    }
}
