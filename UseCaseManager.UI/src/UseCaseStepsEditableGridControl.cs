/*
 * Shows UseCaseStep objects in an editable grid filling the control, laid out by the UseCaseStep
 * class's "default" grid definition with the filter bar hidden. The steps are fetched once, in the
 * constructor, through the broker with empty criteria and order strings.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class UseCaseStepsEditableGridControl : UserControlWin, IFormControl
    {
        readonly IControlFactory _controlFactory;
        public UseCaseStepsEditableGridControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;

            IEditableGridControl editableGridControl = _controlFactory.CreateEditableGridControl();
            editableGridControl.Initialise(ClassDef.Get<UseCaseStep>(), "default");
            BusinessObjectCollection<UseCaseStep> col = Broker.GetBusinessObjectCollection<UseCaseStep>("","");

            editableGridControl.BusinessObjectCollection = col;
            editableGridControl.FilterControl.Visible = false;

            BorderLayoutManager borderLayoutManager = _controlFactory.CreateBorderLayoutManager(this);
            borderLayoutManager.AddControl(editableGridControl, BorderLayoutManager.Position.Centre);
        }



        public void SetForm(IFormHabanero form)
        {
            
        }
    }
}
