using Habanero.UI.Base;

namespace UseCaseManager.Menu
{
    /// <summary>
    /// Creates the Burn Down Analysis Menu Item that opens the Burn Down Analysis Control.
    /// </summary>
    public class BurnDownAnalysisControlMenuItem : MenuItemCreator
    {
        /// <summary>
        /// Creates the menuItem to open the Burn Down Analysis control.
        /// </summary>
        /// <param name="currentMenu"></param>
        /// <param name="controlFactory"></param>
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {
            // This label reads "Burn Down Chart" even though it opens the analysis control; the
            // bracketed type name tells it apart from the chart item.
            HabaneroMenu.Item menuItem = currentMenu.AddMenuItem("Burn Down Chart (BurnDownAnalysisControl)");
            // Each selection builds a new BurnDownAnalysisControl; the control factory argument is
            // not used.
            menuItem.FormControlCreator += (() => new UseCaseManager.UI.BurnDownAnalysisControl());
        }
    }
}
