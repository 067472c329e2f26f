/*
 * Builds a master/detail view from two editable grids. The upper grid lists every project, loaded
 * through Broker with empty criteria and order. The lower grid lists packages and starts with an
 * empty collection. Each time the project selection changes, the lower grid is rebound to the
 * selected project's own Packages collection, so edits there act on that project's packages. Any
 * exception raised while rebinding is passed to GlobalRegistry.UIExceptionNotifier and goes no
 * further, so the grid's selection event completes either way.
 */
using System;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Shows the projects and the packages of the selected project. 
    /// </summary>
    public class ProjectsAndPackagesControl : UserControlWin, IFormControl
    {
        /// <summary>
        /// Used by both setup methods and by the layout manager.
        /// </summary>
        private readonly IControlFactory _controlFactory;

        public ProjectsAndPackagesControl(IControlFactory controlFactory)
        {
            // Assigned before anything else, because the setup methods on the next lines read this
            // field.
            _controlFactory = controlFactory;
            IEditableGridControl projectsGridControl = SetupParentControl();
            IEditableGridControl packagesGridControl = SetupChildControl();
            BorderLayoutManager layoutManager = _controlFactory.CreateBorderLayoutManager(this);
            // The projects grid is docked at the top with a fixed height of 200, and the packages
            // grid fills the Main region that is left.
            projectsGridControl.Height = 200;
            layoutManager.AddControl(packagesGridControl, BorderLayoutManager.Position.Main);
            layoutManager.AddControl(projectsGridControl, BorderLayoutManager.Position.Top, true);
            // The handler reads the grid's current selection on every call instead of capturing a
            // project, so it always reflects the row the user has just chosen.
            projectsGridControl.Grid.BusinessObjectSelected += delegate
                                                               {
                                                                   try
                                                                   {
                                                                       // The 'as' cast gives null both when nothing is
                                                                       // selected and when the selected object is not a
                                                                       // Project, and both cases take the emptying branch
                                                                       // below.
                                                                       Project project = projectsGridControl.Grid.SelectedBusinessObject as Project;
                                                                       // A selection change can leave no project, and then
                                                                       // the package grid is emptied.
                                                                       if (project == null)
                                                                       {
                                                                           // A fresh empty collection is bound rather than
                                                                           // leaving the previous project's packages on screen.
                                                                           packagesGridControl.BusinessObjectCollection = new BusinessObjectCollection<Package>();
                                                                           return;
                                                                       }
                                                                       //Updates the packages which are related to the current project.
                                                                       packagesGridControl.BusinessObjectCollection = project.Packages;
                                                                   }
                                                                   catch (Exception ex)
                                                                   {
                                                                       // The notifier is given an empty extra message and
                                                                       // the caption "Error ". The exception is not
                                                                       // rethrown.
                                                                       GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error ");
                                                                   }
                                                               };
        }

        /// <summary>
        /// Initialises the grid from the "default" UI definition of Project before binding data to
        /// it, then hides the filter control.
        /// </summary>
        private IEditableGridControl SetupParentControl()
        {
            IEditableGridControl gridControl = _controlFactory.CreateEditableGridControl();
            gridControl.Initialise(ClassDef.Get<Project>(), "default");
            // Empty criteria and an empty order string load every project with no filter.
            BusinessObjectCollection<Project> proColl = Broker.GetBusinessObjectCollection<Project>("", "");
            gridControl.BusinessObjectCollection = proColl;
            gridControl.FilterControl.Visible = false;
            return gridControl;
        }

        /// <summary>
        /// The packages grid starts bound to an empty collection, so it shows no rows until the
        /// selection handler binds a project's Packages.
        /// </summary>
        private IEditableGridControl SetupChildControl()
        {
            IEditableGridControl packageAndUseCaseGridControl = _controlFactory.CreateEditableGridControl();
            packageAndUseCaseGridControl.Initialise(ClassDef.Get<Package>(), "default");
            BusinessObjectCollection<Package> packages = new BusinessObjectCollection<Package>();
            packageAndUseCaseGridControl.BusinessObjectCollection = packages;
            packageAndUseCaseGridControl.FilterControl.Visible = false;
            return packageAndUseCaseGridControl;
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
