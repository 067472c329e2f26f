/*
 * An empty user control whose IFormControl.SetForm takes no action.
 */
using Habanero.UI.Base;
using Habanero.UI.Win;

namespace UseCaseManager.UI
{
    public class ProjectTreeViewControl : UserControlWin, IFormControl
    {
        public void SetForm(IFormHabanero form)
        {
        }
    }
}
