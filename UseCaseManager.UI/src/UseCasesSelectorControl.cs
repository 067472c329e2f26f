/*
 * Assigns use cases to a drop through a multi-selector. Setting DropBeingAssigned offers every use
 * case that has no drop or already belongs to this drop, sorted by PackageID, and preselects the
 * drop's current use cases. Save moves the added choices into the drop's UseCases collection,
 * takes the removed ones out, and saves the drop. Release is stored for callers and is not read by
 * this class.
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
    public class UseCasesSelectorControl : UserControlWin, IFormControl
    {
        protected BorderLayoutManager _layoutManager;
        Release _release;
        private Drop _dropBeingAssigned;
        ButtonGroupControlWin _buttonGroupControlWin;
        private IMultiSelector<UseCase> _useCaseMultiSelector;
        private IButton _saveButton;

        public IMultiSelector<UseCase> UseCaseMultiSelector
        {
            get { return _useCaseMultiSelector; }
            private set { _useCaseMultiSelector = value; }
        }

        public Release Release
        {
            get { return _release; }
            set { _release = value; }
        }

        public UseCasesSelectorControl(Drop drop)
        {
            // The selector is built before the drop is assigned, since the DropBeingAssigned
            // setter fills the multi-selector.
            if (drop == null) throw new ArgumentNullException("drop");
            CreateUseCaseSelector();
            DropBeingAssigned = drop;
        }

        public IButton SaveButton
        {
            get { return _saveButton; }
            private set { _saveButton = value; }
        }

        public UseCasesSelectorControl()
        {
            CreateUseCaseSelector();
        }

        private void CreateUseCaseSelector()
        {
            UseCaseMultiSelector = GlobalUIRegistry.ControlFactory.CreateMultiSelector<UseCase>();
            _buttonGroupControlWin = new ButtonGroupControlWin(GlobalUIRegistry.ControlFactory);
            SaveButton = _buttonGroupControlWin.AddButton("Save", "&Save", ClickHandlerSave);
            _buttonGroupControlWin.SetDefaultButton("Save");
            _layoutManager = GlobalUIRegistry.ControlFactory.CreateBorderLayoutManager(this);
            _layoutManager.AddControl(UseCaseMultiSelector, BorderLayoutManager.Position.Centre);
            _layoutManager.AddControl(_buttonGroupControlWin, BorderLayoutManager.Position.South);
        }

        /// <summary>
        /// Does nothing while no drop is chosen.
        /// </summary>
        private void ClickHandlerSave(object sender, EventArgs e)
        {
            if (DropBeingAssigned == null) return;
            // Added and Removed are relative to the selection made when the drop was assigned.
            // Only the drop is saved afterwards, not each use case.
            foreach (UseCase useCase in UseCaseMultiSelector.Model.Added)
            {
                DropBeingAssigned.UseCases.Add(useCase);
            }
            foreach (UseCase useCase in UseCaseMultiSelector.Model.Removed)
            {
                DropBeingAssigned.UseCases.Remove(useCase);
            }
            DropBeingAssigned.Save();
        }

        public Drop DropBeingAssigned
        {
            get { return _dropBeingAssigned; }
            set { _dropBeingAssigned = value;
                // Null empties both the option list and the selected list.
                if (_dropBeingAssigned == null)
                {
                    UseCaseMultiSelector.AllOptions = new System.Collections.Generic.List<UseCase>();
                    UseCaseMultiSelector.SelectedOptions = new System.Collections.Generic.List<UseCase>();
                }
                else
                {
                    // The two criteria are joined with Or. Example: with U1 in no drop, U2 in this
                    // drop and U3 in another drop, the options are U1 and U2, and U2 starts
                    // selected.
                    Criteria noDropCriteria = new Criteria("DropID", Criteria.ComparisonOp.Is, "NULL");
                    Criteria thisDropCriteria = new Criteria("DropID", Criteria.ComparisonOp.Equals, _dropBeingAssigned.DropID);
                    Criteria includeNullDropCriteria = new Criteria(noDropCriteria, Criteria.LogicalOp.Or, thisDropCriteria);
                    BusinessObjectCollection<UseCase> availableUseCases = Broker.GetBusinessObjectCollection<UseCase>(includeNullDropCriteria);
                    availableUseCases.Sort("PackageID", true, true);
                    // Selected options come from the drop's current UseCases, and AllOptions gets
                    // a Clone of the sorted query result.
                    BusinessObjectCollection<UseCase> selectedUseCases = _dropBeingAssigned.UseCases.Clone();
                    UseCaseMultiSelector.AllOptions = availableUseCases.Clone();
                    UseCaseMultiSelector.SelectedOptions = selectedUseCases;
                }
            }
        }

        public void SetForm(IFormHabanero form)
        {
            
        }
    }
}
