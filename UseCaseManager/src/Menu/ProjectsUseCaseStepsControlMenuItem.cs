/*
 * Adds a "Projects Use Case Steps" item to a Habanero menu. Clicking it finds the project browser
 * control on the parent form, takes its selected project, and opens a form for that project's use
 * case steps.
 */
using Habanero.Base;
using Habanero.Base.Exceptions;
using Habanero.BO;
using Habanero.UI.Base;
using Habanero.UI.Base.Logic;
using UseCaseManager.BO;
using Habanero.UI.Win;
using Habanero.UI.Base.WidgetFinder;
using UseCaseManager.UI;

namespace UseCaseManager.Menu
{
    public class ProjectsUseCaseStepsControlMenuItem : MenuItemCreator
    {
        public override void AddToMenu(HabaneroMenu currentMenu, IControlFactory controlFactory)
        {

            IHabaneroMenuItem menuItem =
                controlFactory.CreateMenuItem("Projects Use Case Steps", "Projects Use Case Steps");
            currentMenu.AddMenuItem(menuItem);
            // The lookup runs on each click, not when the menu is built, so the browser control
            // only needs to exist by click time.
            menuItem.Click +=
                delegate
                {

                    const string browerControlName = "projectViewBrowserControl";
                    IBrowserControl browserControl = FormHabanero.ParentForm.FindControlByName<IBrowserControl>(browerControlName);
                    // If no control has that name, the click does nothing.
                    if (browserControl != null)
                    {
                        // A null selection casts to null and is passed to the form unchanged.
                        Project project = (Project)browserControl.GetSelectedBusinessObject();

                        FormProjectsUseCaseStepsControl formProjectsUseCaseStepsControl = new FormProjectsUseCaseStepsControl(GlobalUIRegistry.ControlFactory, project);
                        formProjectsUseCaseStepsControl.Show();
                    }


                };
        }
    }
}
