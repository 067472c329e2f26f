/*
 * Adds one entry to a Habanero menu and gives it a delegate that builds a new
 * BurnDownChartControl, ignoring the passed control factory.
 */
using Habanero.UI.Base;
using UseCaseManager.UI;

namespace UseCaseManager.Menu
{
    internal class BurnDownChartControlMenuItem : MenuItemCreator
    {
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Burn Down Chart (BurnDownChartControl)");
            // The lambda defers construction, so no chart control exists until the menu calls this
            // creator.
            menuItem.FormControlCreator += (() => new UseCaseManager.UI.BurnDownChartControl());
        }
    }
}
