/*
 * Pairs a read-only drop grid docked on the east with a use-case completion selector in the
 * centre. Choosing a row in the grid hands that drop and its release to the selector, and the
 * selector then rebuilds its options. The DropCol setter binds a different drop collection to the
 * grid. Errors raised while handling a selection go to the global exception notifier so they do
 * not escape the grid event.
 */
using System;
using Habanero.BO;
using Habanero.Base;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class DropCompletionControl : UserControlWin, IFormControl
    {
        readonly IControlFactory _controlFactory;
        private BusinessObjectCollection<Drop> _dropCol;
        private DropsGridControlShowsRelease _dropSelector;
        private UseCaseCompletedSelectorControl _useCaseCompletedControl;

        public DropsGridControlShowsRelease DropSelector
        {
            get { return _dropSelector; }
            private set { _dropSelector = value; }
        }

        public UseCaseCompletedSelectorControl UseCaseCompletedControl
        {
            get { return _useCaseCompletedControl; }
            private set { _useCaseCompletedControl = value; }
        }

        public DropCompletionControl()
        {
            // Layout uses the globally registered factory, while the drop grid below is given its
            // own ControlFactoryWin.
            _controlFactory = GlobalUIRegistry.ControlFactory;
            DropSelector = new DropsGridControlShowsRelease(new ControlFactoryWin());
            UseCaseCompletedControl = new UseCaseCompletedSelectorControl();

            BorderLayoutManager borderLayoutManager = _controlFactory.CreateBorderLayoutManager(this);
            DropSelector.Width = 350;
            borderLayoutManager.AddControl(DropSelector, BorderLayoutManager.Position.East);
            borderLayoutManager.AddControl(UseCaseCompletedControl, BorderLayoutManager.Position.Centre, true);
            
            // Order matters: DropCompletedIn is set before Release, and setting it queries drops
            // and use cases to refill the selector. A selection that is not a Drop, including no
            // selection, returns early and leaves the previous drop and release in place.
            DropSelector.GridSelector.Grid.BusinessObjectSelected += ((e, a) =>
                                                          {
                                                              try
                                                              {
                                                                  Drop drop =
                                                                      DropSelector.GridSelector.Grid
                                                                          .SelectedBusinessObject as Drop;
                                                                  if (drop == null) return;
                                                                  UseCaseCompletedControl.DropCompletedIn = drop;
                                                                  UseCaseCompletedControl.Release = drop.Release;
                                                              }
                                                              catch (Exception ex)
                                                              {
                                                                  GlobalRegistry.UIExceptionNotifier.Notify(ex, "",
                                                                                                           "Error ");
                                                              }
                                                          });

        }

        public BusinessObjectCollection<Drop> DropCol
        {
            get { return _dropCol; }
            // The grid is rebound too, so it shows this collection in place of the one it loaded
            // when it was built; null is passed straight to the grid.
            set { _dropCol = value;
                DropSelector.GridSelector.BusinessObjectCollection = _dropCol;}
        }
        public void SetForm(IFormHabanero form)
        {

        }
    }
}
