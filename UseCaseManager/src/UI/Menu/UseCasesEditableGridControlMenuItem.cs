using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    ///<summary>
    /// Creates a menu item that goes into the main menu. This menu item creates an editable grid control
    /// for <see cref="UseCase"/>
    ///</summary>
    public class UseCasesEditableGridControlMenuItem :MenuItemCreator
    {
        /// <summary>
        /// Creates the editable grid control menu item for UseCases and adds it to the main menu passed in
        /// </summary>
        /// <param name="currentMenu"> any menu that all the menu items are added into</param>
        /// <param name="controlFactory"></param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The bracketed name tells this editable grid apart from other use case views in the
            // menu.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("UseCases (UseCasesEditableGridControl)");
            // A new editable grid is created each time, using the factory passed to AddToMenu.
            menuItem.FormControlCreator += () => new UseCasesEditableGridControl(controlFactory);
        }
    }
}
