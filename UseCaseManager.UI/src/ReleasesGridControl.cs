/*
 * Shows the current project's releases in a read-only grid with the default delete button and an
 * extra Create Drops button on the grid's own button bar. Pressing Create Drops asks the selected
 * release to create its drops, and with no selection nothing happens. A current project must be
 * registered before construction, since the constructor reads its Releases.
 */
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.Base;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using BorderLayoutManager = Habanero.UI.Base.BorderLayoutManager;

namespace UseCaseManager.UI
{
    public class ReleasesGridControl : UserControlWin, IFormControl 
    {
        private IButtonGroupControl _buttons;
        private IReadOnlyGridControl _gridSelector;
        private IControlFactory _controlFactory;

        public ReleasesGridControl() : this(GlobalUIRegistry.ControlFactory) {}
        
        public ReleasesGridControl(IControlFactory controlFactory)
        {
            ControlFactory = controlFactory;
            GridSelector = ControlFactory.CreateReadOnlyGridControl();
            GridSelector.Initialise(ClassDef.Get<Release>(), "default");
            
            BusinessObjectCollection<Release> col = UseCaseManagerRegistry.CurrentProject.Releases;

            GridSelector.BusinessObjectCollection = col;
            GridSelector.FilterControl.Visible = false;
            
            // This call must come after GridSelector is assigned, because the button method casts
            // the grid to reach its button bar.
            Buttons = CreateCreateDropsButton();

            IReadOnlyGridButtonsControl editButtons = ((ReadOnlyGridControlWin) GridSelector).Buttons;
            editButtons.ShowDefaultDeleteButton = true;

            BorderLayoutManager borderLayoutManager = ControlFactory.CreateBorderLayoutManager(this);
            borderLayoutManager.AddControl(GridSelector, BorderLayoutManager.Position.Centre);
        }

        public IButtonGroupControl Buttons
        {
            get { return _buttons; }
            private set { _buttons = value; }
        }

        private IButtonGroupControl CreateCreateDropsButton()
        {
            IReadOnlyGridButtonsControl editButtons = ((ReadOnlyGridControlWin) GridSelector).Buttons;
            // The selection is cast directly to Release, so a selected object of another type
            // would throw InvalidCastException; a null selection is skipped.
            editButtons.AddButton("CreateDrops", "Create Drops", (e, a) => {
                    Release release = (Release) GridSelector.SelectedBusinessObject;
                    if (release != null)
                    {
                        release.CreateDrops();
                    }
                });
            // The grid's button bar is returned as the Buttons group, so Buttons and the grid
            // share one set of buttons, including the delete button enabled in the constructor.
            return editButtons;
        }

        public IReadOnlyGridControl GridSelector
        {
            get { return _gridSelector; }
            private set { _gridSelector = value; }
        }

        private IControlFactory ControlFactory
        {
            get { return _controlFactory; }
            set { _controlFactory = value; }
        }

        public void SetForm(IFormHabanero form)
        {

        }
    }
}
