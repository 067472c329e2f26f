/*
 * Shows Drop objects in an editable grid that fills the control, laid out by the Drop class's
 * "default" grid definition with the filter bar hidden. The collection is fetched once, in the
 * constructor, through the broker with two empty strings, and nothing in this class reloads it.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class DropsEditableGridControl : UserControlWin, IFormControl
    {
        readonly IControlFactory _controlFactory;
        public DropsEditableGridControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;

            IEditableGridControl editableGridControl = _controlFactory.CreateEditableGridControl();
            editableGridControl.Initialise(ClassDef.Get<Drop>(), "default");
           
            BusinessObjectCollection<Drop> col = Broker.GetBusinessObjectCollection<Drop>("","");
            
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
