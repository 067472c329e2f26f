/*
 * Checks the projects grid control. The tests cover building it from a control factory, its Set
 * Baseline button asking before it replaces an existing baseline, a selected grid row becoming the
 * current project in UseCaseManagerRegistry, and both buttons clicked with no project selected.
 * Each test starts on an empty in-memory store with a fresh Windows control factory.
 */
using System.Windows.Forms;
using NUnit.Framework;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using Rhino.Mocks;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestProjectsGridControl
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Loaded once for the fixture; clearing first keeps definitions from other fixtures
            // out.
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(
                new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
            // Reset before each test because the baseline test leaves a mock factory in the global
            // registry.
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        [Test]
        public void Test_CreateProjectsGridControl()
        {
            //---------------Set up test pack-------------------
            //---------------Execute Test ----------------------
            IControlFactory controlFactory = GlobalUIRegistry.ControlFactory;
            ProjectsGridControl projectsGridControl =
                new ProjectsGridControl(controlFactory);
            //---------------Test Result -----------------------
            Assert.IsNotNull(projectsGridControl);
        }
        [Test]
        public void Test_SetBaseline_WithPreviousBaseline_AsksBeforeOverwriting()
        {
            //---------------Set up test pack-------------------
            Project project = TestUtilsProject.CreateSavedProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            release.ProjectID = project.ProjectID;
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop(release);
            release.Drops.Add(drop);
            // The use case is saved with 8 and then changed to 12 assigned points, yet the test
            // expects the project baseline still to read 8 after the click.
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase(drop, 8);
            release.Save();
            useCase.PointsAssigned = 12;
            useCase.Save();
            // The control is built with the real factory before the mock is swapped in. Its child
            // controls are therefore real, while the message box is requested from the mock after
            // the swap, as the assertion checks.
            ProjectsGridControl projectsGridControl = new ProjectsGridControl(GlobalUIRegistry.ControlFactory);
            var mockRepository = new MockRepository();
            var mockControlFactory = mockRepository.DynamicMock<IControlFactory>();
            GlobalUIRegistry.ControlFactory = mockControlFactory;
            // A dynamic mock returns default values for calls it has no expectations for.
            // ReplayAll must come before the click so that the ShowMessageBox call is recorded as
            // an actual call for AssertWasCalled to check.
            mockRepository.ReplayAll();
            //---------------Execute Test ----------------------
            projectsGridControl.SetBaseline.PerformClick();
            //---------------Test Result -----------------------
            mockControlFactory.AssertWasCalled(factory => factory.ShowMessageBox("Overwrite previous baseline?", "Set Baseline",
                Habanero.UI.Base.MessageBoxButtons.OKCancel, Habanero.UI.Base.MessageBoxIcon.None));
            // The mock answers neither OK nor Cancel, so the previous baseline stays.
            Assert.AreEqual(8, project.PointsBaseline);
        }

        [Test]
        public void Test_SelectingAProject_MakesItTheCurrentProject()
        {
            // Two projects exist, so the second one is not current until it is selected.
            TestUtilsProject.CreateSavedProject();
            Project second = TestUtilsProject.CreateSavedProject();
            ProjectsGridControl projectsGridControl = new ProjectsGridControl(GlobalUIRegistry.ControlFactory);
            Assert.AreNotSame(second, UseCaseManagerRegistry.CurrentProject);
            //---------------Execute Test ----------------------
            projectsGridControl.projectGridControl.SelectedBusinessObject = second;
            //---------------Test Result -----------------------
            Assert.AreSame(second, UseCaseManagerRegistry.CurrentProject);
        }

        [Test]
        public void Test_SetBaselineAndGenerateDocument_NoProjectSelected_DoNothing()
        {
            // No projects are created, so the grid has nothing selected. The test has no
            // assertions and passes as long as neither click throws.
            ProjectsGridControl projectsGridControl = new ProjectsGridControl(GlobalUIRegistry.ControlFactory);
            Assert.IsNull(projectsGridControl.projectGridControl.SelectedBusinessObject);
            // A failing click would reach the test's rethrowing exception notifier.
            projectsGridControl.SetBaseline.PerformClick();
            projectsGridControl.GenerateProjectDocument.PerformClick();
        }
    }
}
