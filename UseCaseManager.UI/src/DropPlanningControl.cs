/*
 * Builds a drop-planning screen from a drops grid, a use-case selector and a button bar, all
 * placed by one border layout. Choosing a drop in the grid pushes that drop and the current
 * Release into the selector. Callers are expected to set Release and DropCol after construction,
 * because the export button checks DropCol and shows only an error message until it is set.
 */
using System;
using Habanero.BO;
using Habanero.Base;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Drops are listed on the left; picking one lets use cases be assigned to it in the centre,
    /// and the bottom button exports the release's drop plan.
    /// </summary>
    public class DropPlanningControl : UserControlWin, IFormControl
    {
        private readonly IControlFactory _controlFactory;
        private BusinessObjectCollection<Drop> _dropCol;
        public ButtonGroupControlWin _buttonGroupControlWin;
        private DropsGridControl _dropSelector;
        private UseCasesSelectorControl _useCasesForDropSelector;

        public DropsGridControl DropSelector
        {
            get { return _dropSelector; }
            private set { _dropSelector = value; }
        }

        public UseCasesSelectorControl UseCaseSelectorCntrl
        {
            get { return _useCasesForDropSelector; }
            private set { _useCasesForDropSelector = value; }
        }

        public DropPlanningControl()
        {
            _controlFactory = GlobalUIRegistry.ControlFactory;
            // The drops grid gets its own Windows control factory, while the layout and the button
            // bar use the global one.
            DropSelector = new DropsGridControl(new ControlFactoryWin());
            UseCaseSelectorCntrl = new UseCasesSelectorControl();
            _buttonGroupControlWin = new ButtonGroupControlWin(GlobalUIRegistry.ControlFactory);
            // The ampersand makes D the access key of the button label.
            ExportDropsButton = _buttonGroupControlWin.AddButton("ExportDrops", "Export &Drops", ClickHandlerExportDrops);
            var layoutManager = _controlFactory.CreateBorderLayoutManager(this);
            DropSelector.Width = 350;
            layoutManager.AddControl(DropSelector, BorderLayoutManager.Position.West);
            layoutManager.AddControl(UseCaseSelectorCntrl, BorderLayoutManager.Position.Centre, true);
            layoutManager.AddControl(_buttonGroupControlWin, BorderLayoutManager.Position.South);
            // Runs on every grid selection; if the selected object is not a Drop, the selector is
            // left as it was.
            DropSelector.GridSelector.Grid.BusinessObjectSelected += (e, args) => 
            {
                try
                {
                    var drop = DropSelector.GridSelector.Grid.SelectedBusinessObject as Drop;
                    if (drop == null)
                        return;
                    UseCaseSelectorCntrl.DropBeingAssigned = drop;
                    // Release is read at selection time, so it is null here unless a caller has
                    // set it earlier.
                    UseCaseSelectorCntrl.Release = Release;
                    
                }
                catch (Exception ex)
                {
                    // Any failure while updating the selector is shown to the user through the
                    // registered notifier instead of escaping the event.
                    GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error ");
                }
            };
        }
        public IButton ExportDropsButton { get; private set; }

        private void ClickHandlerExportDrops(object sender, EventArgs e)
        {
            // Only the presence of DropCol is checked; the export itself works from Release, not
            // from the drops in the collection.
            if (_dropCol != null)
                CreateAndExportTable.ExportToCSV(Release);
            else
            {
                GlobalUIRegistry.ControlFactory.ShowMessageBox("You need to create Drops first.", "Export Drops",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }   
        }

        public Release Release { get; set; }

        /// <summary>
        /// Setting this also rebinds the drops grid, replacing the collection the grid loaded on
        /// its own when it was built.
        /// </summary>
        public BusinessObjectCollection<Drop> DropCol
        {
            set
            {
                _dropCol = value;
                DropSelector.GridSelector.BusinessObjectCollection = _dropCol;
            }
            get { return _dropCol; }
        }
        public void SetForm(IFormHabanero form)
        {
        }
    }
}
