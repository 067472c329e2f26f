/*
 * Shows a master-detail editor, with a read-only grid of all packages on top and an editable grid
 * of use cases below it. Selecting a package loads that package's use cases from the store,
 * ordered by use case number, and binds them to the lower grid. The packages grid gets a Delete
 * button that only marks the selected package for deletion, and both grids use Save as their
 * default button.
 */
using System;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.Base;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    public class PackagesAndUseCasesControl : UserControlWin, IFormControl
    {
        private readonly IControlFactory _controlFactory;

        /// <summary>
        /// Both grids are built first so that the selection handler can capture the lower grid and
        /// fill it later.
        /// </summary>
        public PackagesAndUseCasesControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;
            var packagesGridControl = SetupParentControl();
            var useCasesGridControl = SetupChildControl();
            var layoutManager = _controlFactory.CreateBorderLayoutManager(this);
            // A fixed height of 200 keeps the packages grid short at the top, and the use-case
            // grid takes all the remaining space.
            packagesGridControl.Height = 200;
            layoutManager.AddControl(packagesGridControl, BorderLayoutManager.Position.North);
            layoutManager.AddControl(useCasesGridControl, BorderLayoutManager.Position.Centre, true);
            packagesGridControl.Grid.BusinessObjectSelected += (sender,args) =>
                                                                    {
                                                                        try
                                                                        {
                                                                            var package =
                                                                            packagesGridControl.Grid.
                                                                                SelectedBusinessObject as Package;
                                                                            // If the selection is not a Package, the lower grid
                                                                            // keeps whatever it showed before.
                                                                            if (package == null)
                                                                                return;
                                                                            package.UseCases.Sort("UseCaseNumber", true, true);
                                                                            var col = package.UseCases;
                                                                            // The criteria restrict the load to use cases whose
                                                                            // PackageID equals the selected package's, sorted by
                                                                            // UseCaseNumber; col and package.UseCases are the
                                                                            // same collection, so what this loads is what the
                                                                            // grid shows next.
                                                                            col.Load(new Criteria("PackageID", Criteria.ComparisonOp.Equals, package.PackageID), "UseCaseNumber");
                                                                            useCasesGridControl.BusinessObjectCollection
                                                                                = package.UseCases;
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            // Errors are shown to the user rather than escaping
                                                                            // the selection event.
                                                                            GlobalRegistry.UIExceptionNotifier.Notify(
                                                                                ex, "",
                                                                                "Error ");
                                                                        }
                                                                    };
        }

        private IGridControl SetupParentControl()
        {
            IGridControl parentGridControl = _controlFactory.CreateReadOnlyGridControl();
            parentGridControl.Initialise(ClassDef.Get<Package>(), "default");
            // Setting the Business Object Collection will show all the Packages
            BusinessObjectCollection<Package> packagesCol = Broker.GetBusinessObjectCollection<Package>("", "");
            parentGridControl.BusinessObjectCollection = packagesCol;
            parentGridControl.Buttons.SetDefaultButton("Save");
            // This will make the filtering panel invisible
            parentGridControl.FilterControl.Visible = false;
            // The Delete button is added by name and then looked up by that same name to attach
            // its handler.
            parentGridControl.Buttons.AddButton("Delete");
            parentGridControl.Buttons["Delete"].Click +=
                          (sender, args) =>
                              {
                                  // MarkForDelete only flags the package, and nothing in this
                                  // handler persists the change.
                                  var selectedPackage = parentGridControl.Grid.SelectedBusinessObject as Package;
                                  if (selectedPackage != null)
                                      selectedPackage.MarkForDelete();
                              };
            parentGridControl.Buttons.SetDefaultButton("Save");
            return parentGridControl;
        }

        private IGridControl SetupChildControl()
        {
            var childGridControl = _controlFactory.CreateEditableGridControl();
            // Uses the DUI grid definition of UseCase rather than the default one used for
            // packages.
            childGridControl.Initialise(ClassDef.Get<UseCase>(), "DUI");
            // An empty collection is bound at first, so the use-case grid starts blank until a
            // package is selected.
            var usecaseCol = new BusinessObjectCollection<UseCase>();
            childGridControl.BusinessObjectCollection = usecaseCol;
            childGridControl.FilterControl.Visible = false;
            childGridControl.Buttons.SetDefaultButton("Save");
            return childGridControl;
        }

        public void SetForm(IFormHabanero form)
        {
        }
    }
}
