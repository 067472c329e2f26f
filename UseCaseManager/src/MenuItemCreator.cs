using Habanero.UI.Base;

namespace UseCaseManager
{
    /// <summary>
    /// Base of the classes that each add one item to a menu of the main form.
    /// </summary>
    public abstract class MenuItemCreator
    {
        /// <summary>
        /// Adds this creator's item to the menu passed in, building its control with the given factory.
        /// </summary>
        public abstract void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory);
    }
}
