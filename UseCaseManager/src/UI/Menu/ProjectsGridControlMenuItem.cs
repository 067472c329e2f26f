using Habanero.UI.Base;

namespace UseCaseManager.UI.Menu
{
    ///<summary>
    /// Creates a menu item that goes into the main menu. This menu item creates a read only grid control
    ///</summary>
    public class ProjectsGridControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates the editable grid control menu item for Project and adds it to the main menu passed in
        /// </summary>
        /// <param name="currentMenu"> any menu that all the menu items are added into</param>
        /// <param name="controlFactory"></param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // Despite the summary, this entry opens ProjectsGridControl, which is built from the
            // given control factory.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Projects (ProjectsGridControl)");
            // The grid is created lazily on each selection, using the captured control factory.
            menuItem.FormControlCreator += () => new ProjectsGridControl(controlFactory);
        }
    }
}
