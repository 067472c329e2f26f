// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Base), written from this
// project's calls alone: edits a business object in a modal form built from its class's UI form definition.
using Habanero.Base;
using Habanero.BO;
using Habanero.UI.Win;

namespace Habanero.UI.Base
{
    public class DefaultBOEditor
    {
        public DefaultBOEditor(IControlFactory controlFactory)
        {
        }

        /// <summary>Returns true when the user pressed OK and the object was saved.</summary>
        public virtual bool EditObject(IBusinessObject obj, string uiDefName)
        {
            return CreateEditorForm((BusinessObject) obj, uiDefName).ShowDialog();
        }

        public virtual bool EditObject(IBusinessObject obj, string uiDefName, PostObjectEditDelegate postEditAction)
        {
            return CreateEditorForm((BusinessObject) obj, uiDefName, postEditAction).ShowDialog();
        }

        protected IDefaultBOEditorForm CreateEditorForm(BusinessObject bo, string uiDefName)
        {
            return CreateEditorForm(bo, uiDefName, null);
        }

        protected IDefaultBOEditorForm CreateEditorForm(BusinessObject bo, string uiDefName, PostObjectEditDelegate postEditAction)
        {
            return new DefaultBOEditorFormWin(bo, uiDefName, postEditAction);
        }
    }
}
