/*
 * Wraps a read-only grid of drops, loaded from the broker and ordered by EndDate, with the filter
 * panel hidden and the default delete button shown.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class DropsGridControl : UserControlWin, IFormControl
    {
        private readonly IControlFactory _controlFactory;

        public IGridControl GridSelector { get; private set; }

        public DropsGridControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;
            GridSelector = _controlFactory.CreateReadOnlyGridControl();
            GridSelector.Initialise(ClassDef.Get<Drop>(), "default");
            // An empty criteria string loads every Drop; the second argument sets the sort order.
            var dropsCol = Broker.GetBusinessObjectCollection<Drop>("", "EndDate");
            // Binding the collection fills the grid; the later cast to ReadOnlyGridControlWin
            // assumes the factory built a Windows grid and throws InvalidCastException otherwise.
            GridSelector.BusinessObjectCollection = dropsCol;
            // This will make the filtering panel invisible
            GridSelector.FilterControl.Visible = false;
            ((ReadOnlyGridControlWin)GridSelector).Buttons.ShowDefaultDeleteButton = true;
            var layoutManager = _controlFactory.CreateBorderLayoutManager(this);
            layoutManager.AddControl(GridSelector, BorderLayoutManager.Position.Centre);
        }

        /// <summary>
        /// Falls back to the globally registered control factory.
        /// </summary>
        public DropsGridControl()
            :this(GlobalUIRegistry.ControlFactory)
        {
        }

        public void SetForm(IFormHabanero form)
        {
        }
    }
}
