/*
 * Wraps a read-only grid of drops, laid out by the Drop class's "DropCompletionStatus" grid
 * definition, with the filter hidden and the default delete button shown. The grid is exposed
 * through GridSelector so a host can listen for selections or swap its collection.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class DropsGridControlShowsRelease : UserControlWin, IFormControl
    { 
        readonly IControlFactory _controlFactory;
        private IGridControl _gridSelector;
        
        public IGridControl GridSelector
        {
            get { return _gridSelector; }
            private set { _gridSelector = value; }
        }
        
        public DropsGridControlShowsRelease(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;
            GridSelector = _controlFactory.CreateReadOnlyGridControl();
            GridSelector.Initialise(ClassDef.Get<Drop>(), "DropCompletionStatus");

            // Loads drops with an empty criteria string and "EndDate" as the order string; a host
            // may replace this collection later.
            BusinessObjectCollection<Drop> col = Broker.GetBusinessObjectCollection<Drop>("", "EndDate");

            GridSelector.BusinessObjectCollection = col;
            // After the filter bar is hidden, the grid is cast to ReadOnlyGridControlWin to reach
            // its buttons. That cast needs the factory to have returned that type, otherwise it
            // throws InvalidCastException.
            GridSelector.FilterControl.Visible = false;
            ((ReadOnlyGridControlWin)GridSelector).Buttons.ShowDefaultDeleteButton = true;
            BorderLayoutManager borderLayoutManager = _controlFactory.CreateBorderLayoutManager(this);
            borderLayoutManager.AddControl(GridSelector, BorderLayoutManager.Position.Centre);
        }

        /// <summary>
        /// Chains to the main constructor with the globally registered control factory.
        /// </summary>
        public DropsGridControlShowsRelease() : this(GlobalUIRegistry.ControlFactory)
        {
        }

        public void SetForm(IFormHabanero form)
        {

        }
    }
}
