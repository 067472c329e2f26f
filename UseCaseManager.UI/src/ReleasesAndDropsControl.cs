/*
 * Builds a read-only master/detail view of the releases of UseCaseManagerRegistry.CurrentProject
 * and the drops of the selected release. The registry is read once, while the releases grid is set
 * up in the constructor. A project must therefore be current before this control is created, and
 * later changes of project do not refresh it. Selecting a release rebinds the drops grid to that
 * release's Drops collection.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Shows the releases of the current project and the drops of the selected release. 
    /// </summary>
    public class ReleasesAndDropsControl : UserControlWin, IFormControl
    {
        private readonly IControlFactory _controlFactory;

        public ReleasesAndDropsControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;
            // SetupParentControl dereferences the current project, so a null CurrentProject makes
            // construction throw.
            IReadOnlyGridControl releasesGridControl = SetupParentControl();
            IReadOnlyGridControl dropsGridControl = SetupChildControl();
            BorderLayoutManager layoutManager = _controlFactory.CreateBorderLayoutManager(this);
            releasesGridControl.Height = 200;
            // The drops grid fills the Main region under the fixed-height releases grid at the
            // top.
            layoutManager.AddControl(dropsGridControl, BorderLayoutManager.Position.Main);
            layoutManager.AddControl(releasesGridControl, BorderLayoutManager.Position.Top, true);
            releasesGridControl.Grid.BusinessObjectSelected += delegate
                                                               {
                                                                   Release release = releasesGridControl.Grid.SelectedBusinessObject as Release;
                                                                   // With no release selected, the drops grid keeps
                                                                   // whatever it last showed rather than being emptied.
                                                                   if (release == null) return;
                                                                   dropsGridControl.BusinessObjectCollection = release.Drops;
                                                               };
        }

       

        private IReadOnlyGridControl SetupParentControl()
        {
            IReadOnlyGridControl gridControl = _controlFactory.CreateReadOnlyGridControl();
            gridControl.Initialise(ClassDef.Get<Release>(), "default");
            // The release's own collection is bound directly rather than reloaded through Broker.
            BusinessObjectCollection<Release> releases = UseCaseManagerRegistry.CurrentProject.Releases;
            gridControl.BusinessObjectCollection = releases;
            gridControl.FilterControl.Visible = false;
            gridControl.Buttons.SetDefaultButton("Save");
            return gridControl;
        }
        
        private IReadOnlyGridControl SetupChildControl()
        {
            IReadOnlyGridControl dropGridControl = _controlFactory.CreateReadOnlyGridControl();
            dropGridControl.Initialise(ClassDef.Get<Drop>(), "default");
            // The drops grid starts empty until a release is selected.
            BusinessObjectCollection<Drop> drops = new BusinessObjectCollection<Drop>();
            dropGridControl.BusinessObjectCollection = drops;
            dropGridControl.FilterControl.Visible = false;
            dropGridControl.Buttons.SetDefaultButton("Save");

            return dropGridControl;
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
