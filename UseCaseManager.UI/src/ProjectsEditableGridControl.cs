/*
 * Shows Project objects in an editable grid filling the control, laid out by the Project class's
 * "default" grid definition with the filter bar hidden. Rows are fetched once at construction, and
 * the grid is exposed through ProjectGridControl so callers can reach its collection and events.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class ProjectsEditableGridControl : UserControlWin, IFormControl
    {
        readonly IControlFactory _controlFactory;
        private readonly IEditableGridControl _projectGridControl;

        public ProjectsEditableGridControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;

            // The field is assigned before the property is used below, since the property only
            // reads this field.
            _projectGridControl = _controlFactory.CreateEditableGridControl();
            ProjectGridControl.Initialise(ClassDef.Get<Project>(), "default");

            BusinessObjectCollection<Project> col = Broker.GetBusinessObjectCollection<Project>("", "");
            ProjectGridControl.BusinessObjectCollection = col;
            ProjectGridControl.FilterControl.Visible = false;

            BorderLayoutManager borderLayoutManager = _controlFactory.CreateBorderLayoutManager(this);
            borderLayoutManager.AddControl(ProjectGridControl, BorderLayoutManager.Position.Centre);
        }

        public IEditableGridControl ProjectGridControl
        {
            get { return _projectGridControl; }
        }

        public void SetForm(IFormHabanero form)
        {

        }
    }
}
