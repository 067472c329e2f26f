using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// Creator for the menu item use to create a new <see cref="ReleasesAndDropsControl"/>
    /// on the main control window.
    /// </summary>
    public class ReleasesAndDropsControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="ReleasesAndDropsControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The label says "Releases" although the control also shows drops; the bracketed type
            // name identifies it.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Releases (ReleasesAndDropsControl)");
            // Each selection builds a new ReleasesAndDropsControl from the captured control
            // factory.
            menuItem.FormControlCreator += (() => new ReleasesAndDropsControl(controlFactory));
        }
    }
}
