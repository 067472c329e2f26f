/*
 * Builds a master/detail view: a read-only grid of every use case of
 * UseCaseManagerRegistry.CurrentProject, taken from its AllUseCases once at construction, above an
 * editable grid of steps. On each selection the chosen use case's step collection is sorted by
 * StepNumber, reloaded with criteria on its UseCaseID ordered by StepNumber, and bound to the
 * steps grid. All buttons are cleared from the use-case grid, so use cases are only browsed here
 * while their steps can be edited. Exceptions in the selection handler go to
 * GlobalRegistry.UIExceptionNotifier.
 */
using System;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Shows the use cases of the current project and the steps of the selected use case. 
    /// </summary>
    public class UseCasesAndUseCaseStepsControl : UserControlWin, IFormControl
    {
        private readonly IControlFactory _controlFactory;
        /// <summary>
        /// Set inside SetupParentControl, so it stays null until the constructor has called that
        /// method. It backs the public UseCasesGridControl property.
        /// </summary>
        private IReadOnlyGridControl _useCasesGridControl;

        public UseCasesAndUseCaseStepsControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;
            IReadOnlyGridControl useCasesGridControl = SetupParentControl();
            IGridControl useCaseStepsGridControl = SetupChildControl();
            BorderLayoutManager layoutManager = _controlFactory.CreateBorderLayoutManager(this);
            useCasesGridControl.Height = 200;
            // The use-case grid takes the top region at a fixed height of 200, and the steps grid
            // fills the Main region below it.
            layoutManager.AddControl(useCasesGridControl, BorderLayoutManager.Position.Top, true);
            layoutManager.AddControl(useCaseStepsGridControl, BorderLayoutManager.Position.Main);
            useCasesGridControl.Grid.BusinessObjectSelected += delegate
                                                               {
                                                                   try
                                                                   {
                                                                       UseCase useCase = useCasesGridControl.Grid.SelectedBusinessObject as UseCase;
                                                                       // With no use case selected, the steps grid keeps
                                                                       // the previous use case's steps.
                                                                       if (useCase == null) return;
                                                                       useCase.UseCaseSteps.Sort("StepNumber", true, true);
                                                                       BusinessObjectCollection<UseCaseStep> useCaseSteps = useCase.UseCaseSteps;
                                                                       // The criteria string embeds the selected ID, so for
                                                                       // a UseCaseID of X it reads UseCaseID='X', and the
                                                                       // rows come back ordered by StepNumber.
                                                                       useCaseSteps.Load("UseCaseID='" + useCase.UseCaseID + "'", "StepNumber");
                                                                       // The use case's own collection is bound, so edits
                                                                       // in the steps grid act on that use case's steps.
                                                                       useCaseStepsGridControl.BusinessObjectCollection = useCaseSteps;
                                                                   }
                                                                   catch (Exception ex)
                                                                   {
                                                                       // The exception is reported with an empty message
                                                                       // and the caption "Error ", and is not rethrown.
                                                                       GlobalRegistry.UIExceptionNotifier.Notify(ex,"","Error ");
                                                                   }
                                                               };
        }

        /// <summary>
        /// Returns the use cases grid control.
        /// </summary>
        public IReadOnlyGridControl UseCasesGridControl
        {
            // Returns null if read before SetupParentControl has run.
            get { return _useCasesGridControl; }
        }

        private IReadOnlyGridControl SetupParentControl()
        {
            _useCasesGridControl = _controlFactory.CreateReadOnlyGridControl();
            UseCasesGridControl.Initialise(ClassDef.Get<UseCase>(), "default");
            // Dereferences CurrentProject, so a project must be current before this control is
            // built, and later changes of project are not picked up.
            UseCasesGridControl.BusinessObjectCollection = UseCaseManagerRegistry.CurrentProject.AllUseCases;
            UseCasesGridControl.FilterControl.Visible = false;
            // Removing every control from the button group leaves the use-case grid with no
            // buttons at all.
            UseCasesGridControl.Buttons.Controls.Clear();
            return UseCasesGridControl;
        }

        private IGridControl SetupChildControl()
        {
            // The steps grid is created as editable but returned as IGridControl, since the caller
            // only needs to bind collections to it.
            IGridControl stepsGridControl = _controlFactory.CreateEditableGridControl();
            stepsGridControl.Initialise(ClassDef.Get<UseCaseStep>(), "default");
            BusinessObjectCollection<UseCaseStep> useCaseSteps = new BusinessObjectCollection<UseCaseStep>();
            // Starts empty until a use case is selected.
            stepsGridControl.BusinessObjectCollection = useCaseSteps;
            stepsGridControl.FilterControl.Visible = false;

            return stepsGridControl;
        }

        /// <summary>
        /// Sets the form 
        /// </summary>
        /// <param name="form"></param>
        public void SetForm(IFormHabanero form)
        {
        }
    }
}
