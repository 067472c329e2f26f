using Habanero.UI.Base;
using UseCaseManager.UI;

namespace UseCaseManager.UI.Menu
{
    /// <summary>
    /// Creator for the menu item use to create a new <see cref="UseCasesAndUseCaseStepsControl"/> on the
    /// main control window.
    /// </summary>
    public class UseCasesAndUseCaseStepsControlMenuItem : MenuItemCreator    
    {
        /// <summary>
        /// Creates and adds a menu item with a creator function to create a new
        /// <see cref="UseCasesAndUseCaseStepsControl"/>
        /// </summary>
        /// <param name="currentMenu">The menu control to add the menu item too.</param>
        /// <param name="controlFactory">Factory to create the menu item.</param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // The label here says "Use Case Steps", but the control it opens also lists the use
            // cases.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Use Case Steps (UseCasesAndUseCaseStepsControl)");
            // A fresh UseCasesAndUseCaseStepsControl is built each time the item is chosen, with
            // the captured factory.
            menuItem.FormControlCreator += (() => new UseCasesAndUseCaseStepsControl(controlFactory)); 
        }
    }
}
