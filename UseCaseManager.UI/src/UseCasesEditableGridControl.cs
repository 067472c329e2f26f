/*
 * Shows the current project's AllUseCases collection in an editable grid filling the control, laid
 * out by the UseCase class's "default" grid definition with the filter bar hidden. The grid is
 * bound to that collection object itself. A current project must be registered before
 * construction, or reading AllUseCases throws NullReferenceException.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    public class UseCasesEditableGridControl : UserControlWin, IFormControl
    {
        readonly IControlFactory _controlFactory;
        public UseCasesEditableGridControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;

            IEditableGridControl editableGridControl = _controlFactory.CreateEditableGridControl();
            editableGridControl.Initialise(ClassDef.Get<UseCase>(), "default");
           
            editableGridControl.BusinessObjectCollection = UseCaseManagerRegistry.CurrentProject.AllUseCases;
            editableGridControl.FilterControl.Visible = false;

            BorderLayoutManager borderLayoutManager = _controlFactory.CreateBorderLayoutManager(this);
            borderLayoutManager.AddControl(editableGridControl, BorderLayoutManager.Position.Centre);
        }
        public void SetForm(IFormHabanero form)
        {
            
        }
    }
}
