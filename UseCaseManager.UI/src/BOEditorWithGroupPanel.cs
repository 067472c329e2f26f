using Habanero.Base;
using Habanero.BO;
using Habanero.UI.Base;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Provides a Business Object editor based on the default editor form.
    /// </summary>
    internal class BOEditorWithGroupPanel : DefaultBOEditor
    {
        public BOEditorWithGroupPanel(IControlFactory controlFactory)
            : base(controlFactory)
        {
        }

        /// <summary>
        /// Attempts to bring up a user interface in which the given Business object can be edited.
        /// The method will wait for the user to press OK
        /// or another button before closing the dialog and returning control to the calling code.
        /// </summary>
        /// <param name="obj">The business object to edit</param>
        /// <param name="uiDefName">The uiDef to use in the editing interface</param>
        /// <returns>Returns true if the OK button is clicked, otherwise returns false</returns>
        public override bool EditObject(IBusinessObject obj, string uiDefName)
        {
            // The cast throws if the object passed in is not a BusinessObject.
            BusinessObject bo = (BusinessObject) obj;

            // The form is built from the named UI definition, so that name must exist for the
            // object's class.
            IDefaultBOEditorForm form = CreateEditorForm(bo, uiDefName);

            // Blocks until the dialog closes; the result is true only when the user confirms.
            return form.ShowDialog();
        }

        /// <summary>
        /// Attempts to bring up a user interface in which the given Business object can be edited.
        /// The given post edit action is executed after the edit.
        /// </summary>
        /// <param name="obj">The business object to edit</param>
        /// <param name="uiDefName">The uiDef to use in the editing interface</param>
        /// <param name="postEditAction">Method to execute following the edit</param>
        /// <returns>Returns true if the OK button is clicked, otherwise returns false</returns>
        public override bool EditObject(IBusinessObject obj, string uiDefName, PostObjectEditDelegate postEditAction)
        {
            // The cast throws if the object passed in is not a BusinessObject.
            BusinessObject bo = (BusinessObject)obj;

            IDefaultBOEditorForm form = CreateEditorForm(bo, uiDefName, postEditAction);
            // The post edit action is handed to the form, which runs it after the dialog closes.
            return form.ShowDialog();
        }
    }
}
