/*
 * Tests DropCompletionControl, a panel that puts a grid of drops (DropSelector) beside a
 * use-case-completed control. NUnit runs SetupTestFixture once before any test to load the class
 * definitions that the business objects in every test depend on. TestSetup then resets the
 * in-memory store, the object cache and the UI factory before each test. The tests check that the
 * constructor creates both children, and that resizing keeps the drop selector 350 pixels wide
 * while the completed control takes the remaining width and both take the full height. They also
 * check that assigning a drop collection to DropCol fills the selector's grid and selects its
 * first row.
 */
using System;
using System.Windows.Forms;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestDropCompletionControl
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Clearing first means the shared static ClassDef.ClassDefs holds only the definitions
            // loaded here, whatever another fixture in the same run loaded before.
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(),
                                                          new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            // Each test gets a fresh in-memory data accessor, so drops saved by one test are not
            // seen by the next and no real database is used.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            // Clearing the object manager's cache and then collecting garbage leaves no business
            // objects from an earlier test in memory when this test starts.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
            // GlobalUIRegistry.ControlFactory is static and the selector-control tests swap in a
            // mock factory, so each test here restores a real Windows Forms factory before
            // building controls.
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        [Test]
        public void Test_CreateDropCompletionControl()
        {
            //---------------Execute Test ----------------------
            var myControl = new DropCompletionControl();
            
            //---------------Test Result -----------------------
            Assert.IsNotNull(myControl);
            // Both child controls are created by the constructor, so they exist before any size or
            // drop collection is set.
            Assert.IsNotNull(myControl.DropSelector);
            Assert.IsNotNull(myControl.UseCaseCompletedControl);
        }
      

        [Test]
        public void Test_CreateUseCaseCompletedControl_BorderLayoutManagerSetup()
        {
            //---------------Set up test pack-------------------

            var myControl = new DropCompletionControl();

            //---------------Execute Test ----------------------
            myControl.Width = 550;
            myControl.Height = 355;

            //---------------Test Result -----------------------
            Assert.AreEqual(200, myControl.DropSelector.Left);
            // The drop selector stays 350 pixels wide on the right and the completed control gets
            // the rest: 550 - 350 = 200.
            Assert.AreEqual(350, myControl.DropSelector.Width);
            // Both children take the full height of 355; only the width is split between them.
            Assert.AreEqual(355, myControl.DropSelector.Height);
            Assert.AreEqual(355, myControl.UseCaseCompletedControl.Height);
            Assert.AreEqual(200, myControl.UseCaseCompletedControl.Width);
        }

        [Test]
        public void Test_UseCaseCompletedControl_ChangeSize_MultiSelectorChangesSize()
        {
            //---------------Set up test pack-------------------
            var myControl = new DropCompletionControl();
            // The control is first sized to 644 by 777 so the checks below can show the children
            // hold other values before the size changes.
            myControl.Width = 644;
            myControl.Height = 777;
            Assert.AreEqual(350, myControl.DropSelector.Width);
            // These not-equal checks prove the final values are produced by the resize below
            // rather than already being in place.
            Assert.AreNotEqual(877, myControl.DropSelector.Height);
            Assert.AreNotEqual(877, myControl.UseCaseCompletedControl.Height);
            Assert.AreNotEqual(194, myControl.UseCaseCompletedControl.Width);

            //---------------Execute Test ----------------------
            myControl.Width = 544;
            myControl.Height = 877;

            //---------------Test Result -----------------------
            Assert.AreEqual(877, myControl.DropSelector.Height);
            Assert.AreEqual(877, myControl.UseCaseCompletedControl.Height);
            // 544 minus the drop selector's fixed 350 leaves 194 for the completed control,
            // showing the split is recomputed on every resize, not only at construction.
            Assert.AreEqual(194, myControl.UseCaseCompletedControl.Width);
        }


        [Test]
        public void Test_LoadsListOfZeroDrops()
        {
            //---------------Set up test pack-------------------
            BusinessObjectCollection<Drop> dropCollection = Broker.GetBusinessObjectCollection<Drop>("");
            var dropCompletionControl = new DropCompletionControl();
            DropsGridControlShowsRelease myDropSelectionControl = dropCompletionControl.DropSelector;
            
            //---------------Execute Test ----------------------

            //---------------Test Result -----------------------
            Assert.AreEqual(0, dropCollection.Count);
            // Assigning DropCol is what loads the collection into the selector's grid; the
            // selector reference taken before this assignment is the one whose rows are checked,
            // so the same child is refreshed in place.
            dropCompletionControl.DropCol = dropCollection;

            Assert.IsNotNull(dropCompletionControl.DropCol);

            // An empty collection gives zero rows and raises no exception.
            Assert.AreEqual(0, myDropSelectionControl.GridSelector.Grid.RowCount);
        }

        [Test]
        public void Test_LoadsListOfOneDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCollection = Broker.GetBusinessObjectCollection<Drop>("");
            // The drop is added without being saved, so the grid shows the collection's contents
            // rather than what is stored.
            dropCollection.Add(drop1);
            var dropCompletionControl = new DropCompletionControl();
            DropsGridControlShowsRelease myDropSelectionControl = dropCompletionControl.DropSelector;

            //---------------Execute Test ----------------------

            //---------------Test Result -----------------------
            Assert.AreEqual(1, dropCollection.Count);
            dropCompletionControl.DropCol = dropCollection;

            Assert.IsNotNull(dropCompletionControl.DropCol);

            Assert.AreEqual(1, myDropSelectionControl.GridSelector.Grid.RowCount);
            // Loading a one-row collection also selects that row, and SelectedBusinessObject is
            // the very drop instance that was added.
            Assert.AreSame(drop1, myDropSelectionControl.GridSelector.SelectedBusinessObject);
        }

        [Test]
        public void Test_LoadsListOfTwoDrops()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedValidDrop();
            Drop drop2 = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCollection = Broker.GetBusinessObjectCollection<Drop>("");
            dropCollection.Add(drop1);
            dropCollection.Add(drop2);
            var dropCompletionControl = new DropCompletionControl();
            DropsGridControlShowsRelease myDropSelectionControl = dropCompletionControl.DropSelector;

            //---------------Execute Test ----------------------

            //---------------Test Result -----------------------
            Assert.AreEqual(2, dropCollection.Count);
            dropCompletionControl.DropCol = dropCollection;

            Assert.IsNotNull(dropCompletionControl.DropCol);

            Assert.AreEqual(2, myDropSelectionControl.GridSelector.Grid.RowCount);
            Assert.AreSame(drop1, myDropSelectionControl.GridSelector.SelectedBusinessObject, 
                "First item should be selected");
        }

        [Test]
        public void Test_ResetDropsNullClearsGrid()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedValidDrop();
            BusinessObjectCollection<Drop> dropCollection = Broker.GetBusinessObjectCollection<Drop>("");
            dropCollection.Add(drop1);
            Drop drop2 = TestUtilsDrop.CreateUnsavedValidDrop();
            dropCollection.Add(drop2);
            var dropCompletionControl = new DropCompletionControl();
            DropsGridControlShowsRelease myDropSelectionControl = dropCompletionControl.DropSelector;

            //---------------Execute Test ----------------------

            //---------------Test Result -----------------------
            dropCompletionControl.DropCol = dropCollection;
            Assert.AreEqual(2, dropCollection.Count);
            Assert.AreEqual(2, myDropSelectionControl.GridSelector.Grid.RowCount);
            // Setting DropCol to null empties a grid that held two rows instead of leaving the old
            // drops shown.
            dropCompletionControl.DropCol = null;
            Assert.AreEqual(0, myDropSelectionControl.GridSelector.Grid.RowCount);
        }

    }
}
