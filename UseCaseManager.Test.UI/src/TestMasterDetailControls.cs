/*
 * Each test saves a parent holding two children and builds a master-detail screen with the Windows
 * control factory. It then selects the parent in the upper grid and expects the detail grid to
 * show exactly two rows. Clearing the in-memory store and the loaded-object cache before each test
 * keeps objects from earlier tests out of the grids.
 */
using System.Linq;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    /// <summary>
    /// Tests for the screens that show the children of the row selected in their upper grid.
    /// </summary>
    [TestFixture]
    public class TestMasterDetailControls
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            TestUtils.TestFixtureSetup();
        }

        [SetUp]
        public void TestSetup()
        {
            TestUtils.TestSetup();
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        [Test]
        public void Test_PackagesAndUseCases_SelectingPackageShowsItsUseCases()
        {
            //---------------Set up test pack-------------------
            Package package = TestUtilsPackage.CreateSavedPackage();
            package.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            package.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            package.Save();
            // The grids are found among the control's direct children by interface: one read-only
            // grid for packages and one editable grid for use cases. Single throws unless each
            // interface occurs exactly once.
            var control = new PackagesAndUseCasesControl(GlobalUIRegistry.ControlFactory);
            IGridControl packagesGrid = control.Controls.OfType<IReadOnlyGridControl>().Single();
            IGridControl useCasesGrid = control.Controls.OfType<IEditableGridControl>().Single();
            //---------------Execute Test ----------------------
            packagesGrid.SelectedBusinessObject = package;
            //---------------Test Result -----------------------
            Assert.AreEqual(2, useCasesGrid.Grid.RowCount);
        }

        [Test]
        public void Test_UseCasesAndUseCaseSteps_SelectingUseCaseShowsItsSteps()
        {
            //---------------Set up test pack-------------------
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
            useCase.UseCaseSteps.Add(TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep());
            useCase.UseCaseSteps.Add(TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep());
            useCase.Save();
            // The control takes only a factory, so the saved use case's own project is made
            // current before the control is built.
            UseCaseManagerRegistry.CurrentProject = useCase.Package.Project;
            var control = new UseCasesAndUseCaseStepsControl(GlobalUIRegistry.ControlFactory);
            IGridControl stepsGrid = control.Controls.OfType<IEditableGridControl>().Single();
            //---------------Execute Test ----------------------
            control.UseCasesGridControl.SelectedBusinessObject = useCase;
            //---------------Test Result -----------------------
            Assert.AreEqual(2, stepsGrid.Grid.RowCount);
        }

        [Test]
        public void Test_ReleasesAndDrops_SelectingReleaseShowsItsDrops()
        {
            //---------------Set up test pack-------------------
            Project project = TestUtilsProject.CreateSavedProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            project.Releases.Add(release);
            // Only the first release gets drops; the second stays empty, so the two rows expected
            // below can only come from the selected release.
            project.Releases.Add(TestUtilsRelease.CreateUnsavedValidRelease());
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            project.Save();
            UseCaseManagerRegistry.CurrentProject = project;
            var control = new ReleasesAndDropsControl(GlobalUIRegistry.ControlFactory);
            // The releases grid is the one whose collection is project.Releases itself, compared
            // by reference. The drops grid is then the only other IGridControl, so this needs
            // exactly two grid controls among the direct children.
            IGridControl releasesGrid = control.Controls.OfType<IGridControl>().Single(grid => grid.BusinessObjectCollection == project.Releases);
            IGridControl dropsGrid = control.Controls.OfType<IGridControl>().Single(grid => grid != releasesGrid);
            //---------------Execute Test ----------------------
            releasesGrid.SelectedBusinessObject = release;
            //---------------Test Result -----------------------
            Assert.AreEqual(2, dropsGrid.Grid.RowCount);
        }
    }
}
