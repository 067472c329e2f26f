/*
 * Checks the drop planning control, which pairs a fixed-width drops grid with a use case selector
 * above a button bar. Each test builds the control on an empty in-memory store, drives it through
 * DropCol, Release or the selected drop, and reads back panel sizes, grid row counts and the
 * counts in the use case multi-selector. Together the tests pin down an order: the drops are shown
 * in the grid, the first drop is selected, and the selector's options follow whichever drop is
 * selected. The last test clicks the export button and reads the CSV file that the click writes to
 * the working directory.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.BO;
using NUnit.Framework;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;
using Rhino.Mocks;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestDropPlanningControl
    {

        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Class definitions are loaded once for the whole fixture from the XML that BOBroker
            // supplies, and clearing first stops definitions left by another fixture from mixing
            // with these.
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(
                new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            // Runs before every test. With the in-memory data accessor, the tests' saves and loads
            // stay in memory. Clearing the tables and the loaded-object cache keeps objects from
            // an earlier test out of the counts asserted below, such as the grid row totals.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
            // The factory is reset every time because a test can leave a different one, such as a
            // mock, in the global registry.
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        [Test]
        public void Test_CreateDropPlanning()
        {
            //---------------Set up test pack-------------------
            //---------------Execute Test ----------------------
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl);
            // Construction alone builds both child panels, so later tests can take references to
            // them before any drops are set.
            Assert.IsNotNull(dropPlanningControl.DropSelector);
            Assert.IsNotNull(dropPlanningControl.UseCaseSelectorCntrl);
        }

        /// <summary>
        /// No DropCol is set here, so the sizes depend only on the control's own width and height,
        /// with the drop list pinned to the left edge.
        /// </summary>
        [Test]
        public void Test_CreateUseCaseSelectorControl_BorderLayoutManagerSetup()
        {
            //---------------Set up test pack-------------------
            DropPlanningControl dropPlanningControl = new DropPlanningControl {Width = 550, Height = 355};
            //---------------Execute Test ----------------------
            //---------------Test Result -----------------------
            Assert.AreEqual(0, dropPlanningControl.DropSelector.Left);
            // The drop list keeps a fixed width of 350. The use case selector gets the rest, so
            // 550 - 350 = 200. Both panels take the control height less the 33-pixel button bar below.
            Assert.AreEqual(350, dropPlanningControl.DropSelector.Width);
            Assert.AreEqual(355 - 33, dropPlanningControl.DropSelector.Height);
            Assert.AreEqual(355 - 33, dropPlanningControl.UseCaseSelectorCntrl.Height);
            Assert.AreEqual(200, dropPlanningControl.UseCaseSelectorCntrl.Width);
        }

        [Test]
        public void Test_UseCaseSelectorControl_ChangeSize_MultiSelectorChangesSize()
        {
            //---------------Set up test pack-------------------
            DropPlanningControl dropPlanningControl = new DropPlanningControl { Width = 644, Height = 777 };
            // The drop list is already 350 wide at the starting width of 644. By the same rule the
            // use case selector would start at 644 - 350 = 294.
            Assert.AreEqual(350, dropPlanningControl.DropSelector.Width);
            // These inequality checks make sure the values expected after resizing are not already
            // present, so the later equality checks can only pass if the resize reaches both child
            // panels.
            Assert.AreNotEqual(877, dropPlanningControl.DropSelector.Height);
            Assert.AreNotEqual(877, dropPlanningControl.UseCaseSelectorCntrl.Height);
            Assert.AreNotEqual(194, dropPlanningControl.UseCaseSelectorCntrl.Width);
            //---------------Execute Test ----------------------
            dropPlanningControl.Width = 544;
            // After resizing, the use case selector width is 544 - 350 = 194, and both panels
            // follow the new height of 877, less the 33-pixel button bar.
            dropPlanningControl.Height = 877;
            
            //---------------Test Result -----------------------
            Assert.AreEqual(877 - 33, dropPlanningControl.DropSelector.Height);
            Assert.AreEqual(877 - 33, dropPlanningControl.UseCaseSelectorCntrl.Height);
            Assert.AreEqual(194, dropPlanningControl.UseCaseSelectorCntrl.Width);
        }

        [Test]
        public void Test_LoadsListOfAvailableUseCases()
        {
            //---------------Set up test pack-------------------
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            // After the per-test reset the broker finds no drops, so the control is handed an
            // empty collection and its grid must show no rows.
            Assert.AreEqual(0, dropCol.Count);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropCol = dropCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.DropCol);
            Assert.AreEqual(0, dropSelector.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfDrops()
        {
            //---------------Set up test pack-------------------
            Drop savedDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            // The broker returns no stored drops after the reset, so the unsaved drop added next
            // is the collection's only member.
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            dropCol.Add(savedDrop);
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            Assert.AreEqual(1, dropCol.Count);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropCol = dropCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.DropCol);
            Assert.AreEqual(1, dropSelector.GridSelector.Grid.RowCount);
            // Setting DropCol also selects a drop: with a single row, that row's drop becomes the
            // selected business object.
            Assert.AreSame(savedDrop, dropSelector.GridSelector.SelectedBusinessObject);
        }

        [Test]
        public void Test_LoadsListWithTwoDrops()
        {
            //---------------Set up test pack-------------------
            Drop savedDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            dropCol.Add(savedDrop);
            // The second drop is added after savedDrop, so savedDrop is first in the collection
            // and is the one expected to be selected.
            dropCol.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            Assert.AreEqual(2, dropCol.Count);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropCol = dropCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.DropCol);
            Assert.AreEqual(2, dropSelector.GridSelector.Grid.RowCount);
            Assert.AreSame(savedDrop, dropSelector.GridSelector.SelectedBusinessObject, "First item should be selected");
        }

        [Test]
        public void Test_ResetDropsNullClearsGrid()
        {
            //---------------Set up test pack-------------------
            Drop savedDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            dropCol.Add(savedDrop);
            dropCol.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            dropPlanningControl.DropCol = dropCol;
            Assert.AreEqual(2, dropCol.Count);
            // Two rows before the reset show that the later zero comes from assigning null and not
            // from an empty start.
            Assert.AreEqual(2, dropSelector.GridSelector.Grid.RowCount);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropCol = null;
            //---------------Test Result -----------------------
            Assert.AreEqual(0, dropSelector.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfDrops_AndUseCases()
        {
            //---------------Set up test pack-------------------
            Drop savedDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            dropCol.Add(savedDrop);
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            // The saved use case is created after the control is built. The zero counts below show
            // that the selector has not loaded use cases yet; they appear only once DropCol is
            // set.
            TestUtilsUseCase.CreateSavedUseCase();
            UseCasesSelectorControl useCaseSelectorControl = dropPlanningControl.UseCaseSelectorCntrl;
            Assert.AreEqual(1, dropCol.Count);
            Assert.AreEqual(0, dropSelector.GridSelector.Grid.RowCount);
            Assert.AreEqual(0, useCaseSelectorControl.UseCaseMultiSelector.AllOptions.Count);
            Assert.AreEqual(0, useCaseSelectorControl.UseCaseMultiSelector.AvailableOptionsListBox.Items.Count);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropCol = dropCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.DropCol);
            Assert.AreEqual(1, dropSelector.GridSelector.Grid.RowCount);
            // The drop has no use cases, so the one stored use case is listed as an available
            // option.
            Assert.AreEqual(1, useCaseSelectorControl.UseCaseMultiSelector.AllOptions.Count);
            Assert.AreEqual(1, useCaseSelectorControl.UseCaseMultiSelector.AvailableOptionsListBox.Items.Count);
        }

        [Test]
        public void Test_LoadsListOfDrops_TwoDrops_AndUseCases()
        {
            //---------------Set up test pack-------------------
            Drop savedDrop1 = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            dropCol.Add(savedDrop1);
            // Both use cases are attached to the first drop and saved with it, so that drop is
            // stored with two use cases. The second drop, added afterwards, stays unsaved.
            savedDrop1.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            savedDrop1.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            savedDrop1.Save();
            dropCol.SaveAll();
            dropCol.Add(TestUtilsDrop.CreateUnsavedValidDrop());
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            // A third use case is saved without a drop argument, giving three use cases in all.
            TestUtilsUseCase.CreateSavedUseCase();
            UseCasesSelectorControl useCaseSelectorControl = dropPlanningControl.UseCaseSelectorCntrl;
            Assert.AreEqual(2, dropCol.Count);
            // The drops grid starts with every saved drop: here the first one.
            Assert.AreEqual(1, dropSelector.GridSelector.Grid.RowCount);
            Assert.AreEqual(0, useCaseSelectorControl.UseCaseMultiSelector.AllOptions.Count);
            Assert.AreEqual(0, useCaseSelectorControl.UseCaseMultiSelector.AvailableOptionsListBox.Items.Count);
            Assert.AreEqual(0, useCaseSelectorControl.UseCaseMultiSelector.SelectedOptionsListBox.Items.Count);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropCol = dropCol;
            //---------------Test Result -----------------------
            Assert.IsNotNull(dropPlanningControl.DropCol);
            Assert.AreEqual(2, dropSelector.GridSelector.Grid.RowCount);
            // The first drop is selected, so its two use cases sit in the selected list and the
            // use case created without a drop is the only available one: 3 options, 2 selected, 1
            // available.
            Assert.AreEqual(3, useCaseSelectorControl.UseCaseMultiSelector.AllOptions.Count);
            Assert.AreEqual(1, useCaseSelectorControl.UseCaseMultiSelector.AvailableOptionsListBox.Items.Count);
            Assert.AreEqual(2, useCaseSelectorControl.UseCaseMultiSelector.SelectedOptionsListBox.Items.Count);
        }

        [Test]
        public void Test_LoadsListOfDrops_TwoDrops_AndUseCases_ResetSelectedDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCol = Broker.GetBusinessObjectCollection<Drop>("");
            dropCol.Add(drop1);
            drop1.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            drop1.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            drop1.Save();
            dropCol.SaveAll();
            Drop savedDrop2 = TestUtilsDrop.CreateUnsavedValidDrop();
            dropCol.Add(savedDrop2);
            DropPlanningControl dropPlanningControl = new DropPlanningControl();
            DropsGridControl dropSelector = dropPlanningControl.DropSelector;
            TestUtilsUseCase.CreateSavedUseCase();
            UseCasesSelectorControl useCaseSelectorControl = dropPlanningControl.UseCaseSelectorCntrl;
            // This reaches the same state as the previous test, but before the action, so
            // switching the drop is the only change measured.
            dropPlanningControl.DropCol = dropCol;
            Assert.AreEqual(2, dropCol.Count);
            Assert.AreEqual(2, drop1.UseCases.Count);
            Assert.AreEqual(2, dropSelector.GridSelector.Grid.RowCount);
            Assert.AreEqual(3, useCaseSelectorControl.UseCaseMultiSelector.AllOptions.Count);
            Assert.AreEqual(1, useCaseSelectorControl.UseCaseMultiSelector.AvailableOptionsListBox.Items.Count);
            Assert.AreEqual(2, useCaseSelectorControl.UseCaseMultiSelector.SelectedOptionsListBox.Items.Count);
            //---------------Execute Test ----------------------
            dropPlanningControl.DropSelector.GridSelector.SelectedBusinessObject = savedDrop2;
            //---------------Test Result -----------------------
            Assert.AreEqual(1, useCaseSelectorControl.UseCaseMultiSelector.AllOptions.Count);
            Assert.AreEqual(1, useCaseSelectorControl.UseCaseMultiSelector.AvailableOptionsListBox.Items.Count);
            Assert.AreEqual(0, useCaseSelectorControl.UseCaseMultiSelector.SelectedOptionsListBox.Items.Count);
        }

        [Test]
        public void Test_ExportDrops_WritesTheReleasesDrops()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateSavedRelease(DateTime.Today, DateTime.Today.AddDays(13));
            // A release running from today to 13 days later is split into drops by CreateDrops.
            // The control gets both the release and its drop collection before the export.
            release.CreateDrops();
            DropPlanningControl dropPlanningControl = new DropPlanningControl {Release = release, DropCol = release.Drops};
            // Deleting any earlier Drops.csv stops a file from a previous run from satisfying the
            // line checks below.
            File.Delete("Drops.csv");
            //---------------Execute Test ----------------------
            try
            {
                dropPlanningControl.ExportDropsButton.PerformClick();
            }
            catch (Exception)
            {
                // Mono cannot open the written file with a desktop program; the file is written first.
            }
            //---------------Test Result -----------------------
            string[] lines = File.ReadAllLines("Drops.csv");
            // The file holds one header line plus one line per drop, so lines[1] is the first drop
            // and lines[2] is the second, which is expected to be labelled Week 2.
            Assert.AreEqual(1 + release.Drops.Count, lines.Length);
            StringAssert.Contains("Week 2", lines[2]);
        }
    }
}
