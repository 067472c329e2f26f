/*
 * Tests the control that pairs a releases grid with a drop-planning area, using NUnit against an
 * in-memory Habanero data store. Class definitions are loaded once for the fixture. Before each
 * test the data accessor, tables, loaded-object cache and control factory are reset and a freshly
 * saved project is installed. Each test builds a release collection, may add drops to a release,
 * assigns the collection to ReleasesCol, and then checks row counts and selection in both grids.
 * Together the tests pin down that the releases grid fills from the assigned collection and
 * selects its first release, and that the drop grid follows whichever release is selected.
 */
using System;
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
    /// <summary>
    /// Provides a test fixture for the DropPlanning user control
    /// </summary>
    [TestFixture]
    public class TestReleaseDropPlanning
    {
        /// <summary>
        /// Sets up the test fixture, clearing out and reloading the class definitions
        /// </summary>
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Clearing first keeps definitions left by other fixtures from mixing with the ones
            // loaded here from the XML that BOBroker supplies.
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        /// <summary>
        /// Runs before every test so that no business object, table row or cached instance carries
        /// over from one test to the next.
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
            // All loads and saves in these tests go to memory, so no database is involved.
            BORegistry.DataAccessor = new DataAccessorInMemory();

            TestUtils.ClearAllTables();
            // Emptying tables alone would leave earlier objects in the loaded-object cache, so the
            // cache is cleared too, and the test then waits for garbage collection before
            // continuing.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();

            // Child controls built inside ReleaseDropPlanningControl come from this factory, so
            // the tests run against Windows Forms controls.
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
            // Each test gets its own newly saved project as the current one in the registry.
            UseCaseManagerRegistry.CurrentProject = TestUtilsProject.CreateSavedProject();
        }

        /// <summary>
        /// Construction alone must create both child controls, because the other tests reach them
        /// through these properties without checking for null.
        /// </summary>
        [Test]
        public void Test_CreateDropPlanning()
        {
            //---------------Set up test pack-------------------
            //---------------Execute Test ----------------------
            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl);
            Assert.IsNotNull(dropPlanningControl.ReleaseSelector);
            Assert.IsNotNull(dropPlanningControl.DropPlanningControl);
        }

        [Test]
        public void Test_CreateReleaseDropPlanningControl_BorderLayoutManagerSetup()
        {
            //---------------Set up test pack-------------------
            //---------------Execute Test ----------------------
            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            // Worked example: at 223 by 355, the release selector keeps a fixed height of 150 at
            // the left edge and spans the full 223 width. That leaves 355 - 150 = 205 in height
            // for the drop-planning control, which also takes the full width.
            dropPlanningControl.Width = 223;
            dropPlanningControl.Height = 355;
            //---------------Test Result -----------------------
            Assert.AreEqual(0, dropPlanningControl.ReleaseSelector.Left);
            Assert.AreEqual(150, dropPlanningControl.ReleaseSelector.Height);
            Assert.AreEqual(223, dropPlanningControl.ReleaseSelector.Width);
            Assert.AreEqual(223, dropPlanningControl.DropPlanningControl.Width);
            Assert.AreEqual(205, dropPlanningControl.DropPlanningControl.Height);
            //---------------Tear Down -------------------------
        }

        /// <summary>
        /// Resizing twice shows that the layout is recomputed on every size change, not only at
        /// construction.
        /// </summary>
        [Test]
        public void Test_ReleaseDropPlanningControl_ChangeSize_MultiSelectorChangesSize()
        {
            //---------------Set up test pack-------------------
            //---------------Execute Test ----------------------
            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            dropPlanningControl.Width = 544;
            dropPlanningControl.Height = 877;
            //---------------Test Result -----------------------
            Assert.AreEqual(150, dropPlanningControl.ReleaseSelector.Height);
            Assert.AreEqual(dropPlanningControl.Width, dropPlanningControl.ReleaseSelector.Width);
            Assert.AreEqual(dropPlanningControl.Width , dropPlanningControl.DropPlanningControl.Width);
            // At 544 by 877 this expects 877 - 150 = 727; shrinking back below must then give 205
            // again, not keep the larger size.
            Assert.AreEqual(dropPlanningControl.Height - 150, dropPlanningControl.DropPlanningControl.Height);
            dropPlanningControl.Width = 223;
            dropPlanningControl.Height = 355;
            Assert.AreEqual(223, dropPlanningControl.DropPlanningControl.Width);
            Assert.AreEqual(205, dropPlanningControl.DropPlanningControl.Height);
        }

        /// <summary>
        /// Covers the empty case: assigning an empty release collection must still store it and
        /// leave the releases grid with no rows.
        /// </summary>
        [Test]
        public void Test_LoadsListOfAvailableUseCases()
        {
            //---------------Set up test pack-------------------
            BusinessObjectCollection<Release> availableReleaseCol =
                Broker.GetBusinessObjectCollection<Release>("");
            ReleaseDropPlanningControl releaseDropPlanningControl =
                new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = releaseDropPlanningControl.ReleaseSelector;
            //---------------Assert Precondition ----------------
            Assert.AreEqual(0, availableReleaseCol.Count);
            //---------------Execute Test ----------------------
            releaseDropPlanningControl.ReleasesCol = availableReleaseCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(releaseDropPlanningControl.ReleasesCol);
            Assert.AreEqual(0, releaseSelector.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfReleases()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // The precondition count of 1 shows that this Broker query returns nothing after the
            // per-test clear, so the collection holds only the unsaved release added next.
            BusinessObjectCollection<Release> releaseCol = Broker.GetBusinessObjectCollection<Release>("");
            releaseCol.Add(release);
            ReleaseDropPlanningControl releaseDropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = releaseDropPlanningControl.ReleaseSelector;
            //---------------Assert Precondition ----------------
            Assert.AreEqual(1, releaseCol.Count);
            //---------------Execute Test ----------------------
            releaseDropPlanningControl.ReleasesCol = releaseCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(releaseDropPlanningControl.ReleasesCol);
            // The release was never saved, so this row shows that the grid displays what the
            // collection holds rather than reloading from the store.
            Assert.AreEqual(1, releaseSelector.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfReleases_LoadsFirstRelease()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            BusinessObjectCollection<Release> releaseCol = Broker.GetBusinessObjectCollection<Release>("");
            releaseCol.Add(release);
            ReleaseDropPlanningControl releaseDropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = releaseDropPlanningControl.ReleaseSelector;
            //---------------Assert Precondition ----------------
            Assert.AreEqual(1, releaseCol.Count);
            //---------------Execute Test ----------------------
            releaseDropPlanningControl.ReleasesCol = releaseCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(releaseDropPlanningControl.ReleasesCol);
            Assert.AreEqual(1, releaseSelector.GridSelector.Grid.RowCount);
            // Assigning the collection also selects a row. AreSame requires the very instance that
            // was added, not an equal copy.
            Assert.AreSame(release, releaseDropPlanningControl.ReleaseSelector.GridSelector.SelectedBusinessObject);
        }

        [Test]
        public void Test_LoadsListWithTwoReleases()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            BusinessObjectCollection<Release> releaseCol = Broker.GetBusinessObjectCollection<Release>("");
            releaseCol.Add(release);
            releaseCol.Add(TestUtilsRelease.CreateUnsavedValidRelease());
            ReleaseDropPlanningControl releaseDropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = releaseDropPlanningControl.ReleaseSelector;
            //---------------Assert Precondition ----------------
            Assert.AreEqual(2, releaseCol.Count);
            //---------------Execute Test ----------------------
            releaseDropPlanningControl.ReleasesCol = releaseCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(releaseDropPlanningControl.ReleasesCol);
            Assert.AreEqual(2, releaseSelector.GridSelector.Grid.RowCount);
            // With two releases, the first one added stays selected, not the last.
            Assert.AreSame(release, releaseDropPlanningControl.ReleaseSelector.GridSelector.SelectedBusinessObject, "Should load first item");
        }

        /// <summary>
        /// Assigning null after a populated collection must empty the releases grid instead of
        /// keeping the earlier two rows, so null works as a reset.
        /// </summary>
        [Test]
        public void Test_ResetDropsNullClearsGrid()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            BusinessObjectCollection<Release> releaseCol = Broker.GetBusinessObjectCollection<Release>("");
            releaseCol.Add(release);
            releaseCol.Add(TestUtilsRelease.CreateUnsavedValidRelease());
            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = dropPlanningControl.ReleaseSelector;
            //---------------Assert Precondition ----------------
            dropPlanningControl.ReleasesCol = releaseCol;
            Assert.AreEqual(2, releaseCol.Count);
            Assert.AreEqual(2, releaseSelector.GridSelector.Grid.RowCount);
            //---------------Execute Test ----------------------
            dropPlanningControl.ReleasesCol = null;
            //---------------Test Result -----------------------
            Assert.AreEqual(0, releaseSelector.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfReleases_AndDrops()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // This collection is built directly rather than through Broker, so the control is
            // shown to accept a plain release collection as well.
            BusinessObjectCollection<Release> releaseCol = new BusinessObjectCollection<Release>();
            releaseCol.Add(release);
            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = dropPlanningControl.ReleaseSelector;
            // The drop is added after the control exists but before the collection is assigned.
            // The drop grid stays empty until the assignment auto-selects this release.
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            DropPlanningControl dropPlanning = dropPlanningControl.DropPlanningControl;
            //---------------Assert Precondition ----------------
            Assert.AreEqual(1, releaseCol.Count);
            Assert.AreEqual(0, releaseSelector.GridSelector.Grid.RowCount);
            // Neither grid has rows before assignment, so every row counted afterwards comes from
            // setting ReleasesCol.
            Assert.AreEqual(0, dropPlanning.DropSelector.GridSelector.Grid.RowCount);
            //---------------Execute Test ----------------------
            dropPlanningControl.ReleasesCol = releaseCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.ReleasesCol);
            Assert.AreEqual(1, releaseSelector.GridSelector.Grid.RowCount);
            // The single drop row belongs to the first release, which the assignment selected.
            Assert.AreEqual(1, dropPlanning.DropSelector.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfDrops_TwoReleases_AndDrops()
        {
            //---------------Set up test pack-------------------

            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            BusinessObjectCollection<Release> releaseCol = Broker.GetBusinessObjectCollection<Release>("");
            releaseCol.Add(release);
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            // The second release has no drops and is not auto-selected, so it adds a row to the
            // releases grid but none to the drop grid.
            releaseCol.Add(TestUtilsRelease.CreateUnsavedValidRelease());

            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = dropPlanningControl.ReleaseSelector;
            // An extra saved drop is created after the control is built. The expected drop count
            // below still stays at the two drops added to the selected release.
            TestUtilsDrop.CreateSavedDrop();
            DropPlanningControl dropPlanning = dropPlanningControl.DropPlanningControl;

            //---------------Assert Precondition ----------------
            Assert.AreEqual(2, releaseCol.Count);
            Assert.AreEqual(0, releaseSelector.GridSelector.Grid.RowCount);
            Assert.AreEqual(0, dropPlanning.DropSelector.GridSelector.Grid.RowCount);
            //---------------Execute Test ----------------------
            dropPlanningControl.ReleasesCol = releaseCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.ReleasesCol);
            Assert.AreEqual(2, releaseSelector.GridSelector.Grid.RowCount);
            // Two rows, not three, shows that the drop grid lists only the selected release's
            // drops rather than every drop in the store.
            Assert.AreEqual(2, dropPlanning.DropSelector.GridSelector.Grid.RowCount);
        }

        /// <summary>
        /// Checks that the drop grid follows a later change of release selection, not only the
        /// selection made when the collection is assigned.
        /// </summary>
        [Test]
        public void Test_LoadsListOfReleasees_TwoDrops_AndDrops_ResetSelectedRelease()
        {
            //---------------Set up test pack-------------------

            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            BusinessObjectCollection<Release> releaseCol = Broker.GetBusinessObjectCollection<Release>("");
            releaseCol.Add(release);
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            release.Drops.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            Release release2 = TestUtilsRelease.CreateUnsavedValidRelease();
            releaseCol.Add(release2);

            ReleaseDropPlanningControl dropPlanningControl = new ReleaseDropPlanningControl();
            ReleasesGridControl releaseSelector = dropPlanningControl.ReleaseSelector;
            TestUtilsDrop.CreateSavedDrop();
            DropPlanningControl dropPlanning = dropPlanningControl.DropPlanningControl;
            // Here the collection is assigned before the preconditions, so they describe the state
            // right after the automatic first-release selection.
            dropPlanningControl.ReleasesCol = releaseCol;

            //---------------Assert Precondition ----------------
            Assert.AreEqual(2, releaseCol.Count);
            // The release still has exactly two drops even though a saved drop was created above,
            // so that saved drop does not belong to it.
            Assert.AreEqual(2, release.Drops.Count);
            Assert.AreEqual(2, releaseSelector.GridSelector.Grid.RowCount);
            Assert.AreEqual(2, dropPlanning.DropSelector.GridSelector.Grid.RowCount);
            // Since release2 has no drops, selecting it must shrink the drop grid from 2 rows to
            // 0. The assertion compares against release2.Drops.Count, which keeps the check tied
            // to the newly selected release.
            Assert.AreEqual(0, release2.Drops.Count);
            
            //---------------Execute Test ----------------------
            dropPlanningControl.ReleaseSelector.GridSelector.SelectedBusinessObject = release2;
            //---------------Test Result -----------------------
            Assert.AreEqual(release2.Drops.Count, dropPlanning.DropSelector.GridSelector.Grid.RowCount);
        }
    }
}
