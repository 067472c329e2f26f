/*
 * Lets the user mark which use cases were completed in a chosen drop and export the release's
 * completion status. Setting DropCompletedIn fills a multi-selector with candidate use cases and
 * preselects those already completed in that drop. Save then writes the added and removed choices
 * back to each use case. Release is set separately and is read here only by the export handler.
 * The selector must be built before a drop is assigned, and both constructors do this.
 */
using System;
using Habanero.Base;
using Habanero.BO;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    public class UseCaseCompletedSelectorControl : UserControlWin, IFormControl
    {
        protected BorderLayoutManager _layoutManager;
        ButtonGroupControlWin _buttonGroupControlWin;
        private Drop _dropCompletedIn;
        private Release _release;
        private IMultiSelector<UseCase> _useCaseMultiSelector;
        private IButton _saveButton;
        private IButton _exportCompletionStatusButton;

        public UseCaseCompletedSelectorControl()
        {
            CreateSelector();
        }

        public UseCaseCompletedSelectorControl(Drop drop)
        {
            // CreateSelector runs before the drop is assigned because the DropCompletedIn setter
            // writes to the multi-selector, which would otherwise still be null.
            if (drop == null) throw new ArgumentNullException("drop");
            CreateSelector();
            DropCompletedIn = drop;
        }

        public IMultiSelector<UseCase> UseCaseMultiSelector
        {
            get { return _useCaseMultiSelector; }
            private set { _useCaseMultiSelector = value; }
        }

        public IButton SaveButton
        {
            get { return _saveButton; }
            private set { _saveButton = value; }
        }

        public IButton ExportCompletionStatusButton
        {
            get { return _exportCompletionStatusButton; }
            private set { _exportCompletionStatusButton = value; }
        }

        private void CreateSelector()
        {
            UseCaseMultiSelector = GlobalUIRegistry.ControlFactory.CreateMultiSelector<UseCase>();
            
            _buttonGroupControlWin = new ButtonGroupControlWin(GlobalUIRegistry.ControlFactory);
            SaveButton = _buttonGroupControlWin.AddButton("Save", "&Save", ClickHandlerSave);
            ExportCompletionStatusButton = _buttonGroupControlWin.AddButton("ExportCompletionStatus", "Export &Completion Status", ClickHandlerExportCompletionStatus);
            
            _layoutManager = GlobalUIRegistry.ControlFactory.CreateBorderLayoutManager(this);
            _layoutManager.AddControl(UseCaseMultiSelector, BorderLayoutManager.Position.Centre);
            _layoutManager.AddControl(_buttonGroupControlWin, BorderLayoutManager.Position.South);
        }

        /// <summary>
        /// Does nothing while no drop is chosen.
        /// </summary>
        private void ClickHandlerSave(object sender, EventArgs e)
        {
            if (DropCompletedIn == null) return;
            // Added and Removed are measured against the selection made when the drop was
            // assigned. Each changed use case is saved on its own: added ones point at this drop
            // and removed ones are cleared.
            foreach (UseCase useCase in UseCaseMultiSelector.Model.Added)
            {
                useCase.CompletedInDropID = DropCompletedIn.DropID;
                useCase.Save();
            }
            foreach (UseCase useCase in UseCaseMultiSelector.Model.Removed)
            {
                useCase.CompletedInDropID = null;
                useCase.Save();
            }
            // After the individual saves, the drop's own use cases and the drop itself are saved,
            // and then a confirmation box is shown.
            DropCompletedIn.UseCases.SaveAll();
            DropCompletedIn.Save();
            GlobalUIRegistry.ControlFactory.ShowMessageBox("Selected Options marked as completed", "Marked as Completed", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        private void ClickHandlerExportCompletionStatus(object sender, EventArgs e)
        {
            // Release is set only from outside, so without it the export is refused with an error
            // box.
            if (_release == null)
            {
                GlobalUIRegistry.ControlFactory.ShowMessageBox("You need to create drops first.", "Export Drops", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CreateAndExportTable.UglyGetCompletionStatusTable(_release);
        }
        

        public Drop DropCompletedIn
        {
            get { return _dropCompletedIn; }
            set {
                _dropCompletedIn = value;
                // Null empties both the option list and the selected list.
                if (_dropCompletedIn == null)
                {
                    UseCaseMultiSelector.AllOptions = new System.Collections.Generic.List<UseCase>();
                    UseCaseMultiSelector.SelectedOptions = new System.Collections.Generic.List<UseCase>();
                }
                else
                {
                    // Candidates come from every drop ending on or before this drop's EndDate. A
                    // use case is kept if it has no completing drop or was completed in this drop,
                    // with the IDs compared by their text form. Example: drops end on days 10, 20
                    // and 30, and the day-20 drop is chosen. Use cases from the first two drops
                    // are gathered, and one already completed in the day-10 drop is left out.
                    Criteria endDateCriteria = new Criteria("EndDate", Criteria.ComparisonOp.LessThanEqual, _dropCompletedIn.EndDate);
                    BusinessObjectCollection<Drop> drops = Broker.GetBusinessObjectCollection<Drop>( endDateCriteria);
                    System.Collections.Generic.List<UseCase> useCases = new System.Collections.Generic.List<UseCase>();
                    foreach (Drop drop in drops)
                    {
                        foreach (UseCase useCase in drop.UseCases.Clone())
                        {
                            if (!useCase.CompletedInDropID.HasValue || useCase.CompletedInDropID.ToString().Equals(_dropCompletedIn.DropID.ToString()))
                            {
                                useCases.Add(useCase);
                            }
                        }
                    }
                    // Preselected options come from a separate query: every use case whose
                    // CompletedInDropID equals this drop's ID.
                    Criteria completedDropIDCriteria = new Criteria("CompletedInDropID", Criteria.ComparisonOp.Equals, _dropCompletedIn.DropID);
                    BusinessObjectCollection<UseCase> selectedUseCases = Broker.GetBusinessObjectCollection<UseCase>( completedDropIDCriteria);
                    UseCaseMultiSelector.AllOptions = useCases;
                    UseCaseMultiSelector.SelectedOptions = selectedUseCases;
                }
            }
        }

        public Release Release
        {
            get { return _release; }
            set { _release = value; }
        }

        public void SetForm(IFormHabanero form)
        {
            
        }
    }
}
