/*
 * Stacks a release grid in a 150-pixel north strip above a drop planning control that fills the
 * rest. Selecting a release passes its drops and the release itself to the planning control, and a
 * selection that is not a release clears both. The ReleasesCol setter rebinds the release grid to
 * a different collection. ReleasesGridControl reads the current project's releases while it is
 * built, so a current project must be registered before this control is constructed.
 */
using Habanero.BO;
using Habanero.Base;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class ReleaseDropPlanningControl : UserControlWin, IFormControl
    { 
        readonly IControlFactory _controlFactory;
        private BusinessObjectCollection<Release> _releasesCol;
        private ReleasesGridControl _releaseSelector;
        private DropPlanningControl _dropPlanningControl;

        public ReleasesGridControl ReleaseSelector
        {
            get { return _releaseSelector; }
            private set { _releaseSelector = value; }
        }

        public DropPlanningControl DropPlanningControl
        {
            get { return _dropPlanningControl; }
            private set { _dropPlanningControl = value; }
        }

        
        public ReleaseDropPlanningControl()
        {
            _controlFactory = GlobalUIRegistry.ControlFactory;
            // The release grid gets its own ControlFactoryWin, while the layout below uses the
            // global factory.
            ReleaseSelector = new ReleasesGridControl(new ControlFactoryWin()){Height = 150};
            DropPlanningControl = new DropPlanningControl();

            BorderLayoutManager borderLayoutManager = _controlFactory.CreateBorderLayoutManager(this);
            ReleaseSelector.Height = 150;
            borderLayoutManager.AddControl(ReleaseSelector, BorderLayoutManager.Position.North);
            borderLayoutManager.AddControl(DropPlanningControl, BorderLayoutManager.Position.Centre, true);

            // DropCol is set before Release on both paths, and the null branch clears both so the
            // planning control is left without drops. Example: choosing a release with three drops
            // hands over that release's Drops collection first, then the release.
            ReleaseSelector.GridSelector.Grid.BusinessObjectSelected += delegate
                                                          {
                                                              Release release = ReleaseSelector.GridSelector.Grid.SelectedBusinessObject as Release;
                                                              if (release == null)
                                                              {
                                                                  DropPlanningControl.DropCol = null;
                                                                  DropPlanningControl.Release = null;
                                                              }
                                                              else
                                                              {
                                                                  DropPlanningControl.DropCol = release.Drops;
                                                                  DropPlanningControl.Release = release;
                                                              } 
                                                          };
        }

        public BusinessObjectCollection<Release> ReleasesCol
        {
            get { return _releasesCol; }
            // Keeps the field and the grid's collection pointing at the same object.
            set { _releasesCol = value;
                ReleaseSelector.GridSelector.BusinessObjectCollection = _releasesCol;}
        }
        public void SetForm(IFormHabanero form)
        {

        }
    }
}
