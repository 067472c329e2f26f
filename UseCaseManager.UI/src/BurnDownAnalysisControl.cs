/*
 * Lays out a burn-down view with a grid of projects docked along the top and a burn-down chart
 * filling the rest; both child controls are built once in the constructor, and SetForm does
 * nothing.
 */
using Habanero.UI.Base;
using Habanero.UI.Win;

namespace UseCaseManager.UI
{
    public class BurnDownAnalysisControl : UserControlWin, IFormControl
    {
        private BurnDownChartControl burndownChartControl { get; set; }
        private ProjectsGridControl projectsGridControl { get; set; }
        private BorderLayoutManager _layoutManager;
        public BurnDownAnalysisControl()
        {
            CreateBurnDownAnalysisControl();
        }

        private void CreateBurnDownAnalysisControl()
        {
            _layoutManager = GlobalUIRegistry.ControlFactory.CreateBorderLayoutManager(this);
            // This will create the controls which show the BO data
            projectsGridControl = new ProjectsGridControl(new ControlFactoryWin());
            // North docking keeps the projects grid above the chart, which takes the Centre and so
            // all the space left over.
            _layoutManager.AddControl(projectsGridControl, BorderLayoutManager.Position.North);
            
            burndownChartControl = new BurnDownChartControl();
            _layoutManager.AddControl(burndownChartControl, BorderLayoutManager.Position.Centre);
        }

        public void SetForm(IFormHabanero form)
        {
            
        }
    }
}
