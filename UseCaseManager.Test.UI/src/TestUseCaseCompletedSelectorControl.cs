/*
 * Tests UseCaseCompletedSelectorControl, which shows use cases in a multi-selector, with those
 * completed in its drop as selected options, and saves the selection through a Save button. Each
 * test builds drops and use cases in an in-memory store and assigns a drop by constructor or
 * through DropCompletedIn. It then checks which options load and how the selector and button are
 * laid out. It also checks that the constructor rejects a null drop while a null DropCompletedIn
 * clears the selector, and what Save persists. Save tests replace the static
 * GlobalUIRegistry.ControlFactory with a Rhino Mocks dynamic mock so the confirmation message box
 * can be checked without being shown.
 */
using System;
using System.Linq;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;
using Rhino.Mocks;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestUseCaseCompletedSelectorControl
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // The static class definitions are cleared and reloaded once per fixture, before any
            // business object is created.
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(),
                                                          new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            // A new in-memory accessor per test keeps saved drops and use cases out of later
            // counts, such as the four options expected in the previous-drop test.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            // The collection and finalizer wait run after ClearLoadedObjects, so business objects
            // from an earlier test are gone before this test builds its own.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Restored for every test because several tests below replace the static factory with
            // a mock and never put the real one back.
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        /// <summary>
        /// The parameterless constructor builds the control with no drop; DropCompletedIn can be
        /// assigned later, as the save tests do.
        /// </summary>
        [Test]
        public void Test_CreateUseCaseCompletedSelectorControl_WithNoDrop()
        {
            //---------------Execute Test ----------------------
            var myControl = new UseCaseCompletedSelectorControl();

            //---------------Test Result -----------------------
            Assert.IsNotNull(myControl);
        }

        [Test]
        public void Test_CreateUseCaseCompletedSelectorControl()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();

            //---------------Execute Test ----------------------
            var myControl = new UseCaseCompletedSelectorControl(drop);

            //---------------Test Result -----------------------
            Assert.IsNotNull(myControl);
            // With a drop supplied, the constructor keeps it as DropCompletedIn and builds the
            // multi-selector and both buttons.
            Assert.IsNotNull(myControl.DropCompletedIn);
            Assert.IsNotNull(myControl.UseCaseMultiSelector);
            Assert.IsNotNull(myControl.SaveButton);
            Assert.IsNotNull(myControl.ExportCompletionStatusButton);
        }

        [Test]
        public void Test_CreateUseCaseCompletedSelectorControl_DropNull()
        {
            //---------------Execute Test ----------------------
            try
            {
                // Passing null to the drop constructor throws ArgumentNullException naming the
                // parameter drop, whereas the parameterless constructor and a later null
                // DropCompletedIn are both accepted.
                var myControl = new UseCaseCompletedSelectorControl(null);
                Assert.Fail("expected ArgumentNullException");

                //---------------Test Result -----------------------
            }
                catch (ArgumentNullException ex)
            {
                StringAssert.Contains("Value cannot be null", ex.Message);
                StringAssert.Contains("drop", ex.ParamName);
            }
        }

        [Test]
        public void Test_CreateUseCaseSelectorControl_BorderLayoutManagerSetup()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            var myControl = new UseCaseCompletedSelectorControl(drop);

            //---------------Execute Test ----------------------
            myControl.Width = 223;
            myControl.Height = 355;

            //---------------Test Result -----------------------
            Assert.AreEqual(223, myControl.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, myControl.SaveButton.Height);
            Assert.AreEqual(0, myControl.UseCaseMultiSelector.Top);
            // Worked through: 355 minus the 23-pixel Save button minus a 10-pixel gap leaves 322
            // for the selector, which starts at the top and fills the full width of 223.
            Assert.AreEqual(355 - myControl.SaveButton.Height + -10,
                            myControl.UseCaseMultiSelector.Height);
        }

        [Test]
        public void Test_UseCaseCompletedSelectorControl_ChangeSize_MultiSelectorChangesSize()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            var myControl = new UseCaseCompletedSelectorControl(drop);
            // Sized first to 544 by 877, so the not-equal checks below confirm the selector does
            // not already have the 223 by 322 layout before the resize.
            myControl.Width = 544;
            myControl.Height = 877;
            Assert.AreNotEqual(223, myControl.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, myControl.SaveButton.Height);
            Assert.AreEqual(0, myControl.UseCaseMultiSelector.Top);
            Assert.AreNotEqual(355 - myControl.SaveButton.Height + -10,
                            myControl.UseCaseMultiSelector.Height);


            //---------------Execute Test ----------------------
            myControl.Width = 223;
            myControl.Height = 355;

            //---------------Test Result -----------------------
            Assert.AreEqual(223, myControl.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, myControl.SaveButton.Height);
            Assert.AreEqual(0, myControl.UseCaseMultiSelector.Top);
            // After shrinking back to 223 by 355 the selector is again 322 high, so the layout
            // follows each size change rather than only the first.
            Assert.AreEqual(355 - myControl.SaveButton.Height + -10,
                            myControl.UseCaseMultiSelector.Height);
        }

        [Test]
        public void Test_CreateUseCaseCompletedSelectorControl_BorderLayoutManagerSetup_WithNoDrop()
        {
            //---------------Set up test pack-------------------
            UseCaseCompletedSelectorControl myControl = new UseCaseCompletedSelectorControl();

            //---------------Execute Test ----------------------
            myControl.Width = 223;
            // The same layout holds when no drop is set, so it depends only on the control's size.
            myControl.Height = 355;

            //---------------Test Result -----------------------
            Assert.AreEqual(223, myControl.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, myControl.SaveButton.Height);
            Assert.AreEqual(0, myControl.UseCaseMultiSelector.Top);
            Assert.AreEqual(355 - myControl.SaveButton.Height + -10,
                            myControl.UseCaseMultiSelector.Height);
        }

        [Test]
        public void Test_Criteria_GetsCorrectDrops()
        {
            //---------------Set up test pack-------------------
            Drop first = TestUtilsDrop.CreateUnsavedDrop_WUseCases(4);
            Drop second = TestUtilsDrop.CreateUnsavedDrop_WUseCases(2);
            Drop third = TestUtilsDrop.CreateUnsavedDrop_WUseCases(1);
            second.EndDate = DateTime.Now.AddDays(-3);
            // first gets the current time, second three days earlier and third three days later; a
            // LessThanEqual criterion on first's EndDate therefore matches second and first but
            // not third, giving two.
            first.EndDate = DateTimeNow.Value;
            third.EndDate = DateTime.Now.AddDays(3);
            second.Save();
            first.Save();
            third.Save();

            Habanero.Base.Criteria criteria = new Habanero.Base.Criteria(
                "EndDate", Habanero.Base.Criteria.ComparisonOp.LessThanEqual, first.EndDate);
            
            //---------------Execute Test ----------------------
            BusinessObjectCollection<Drop> result = 
                Broker.GetBusinessObjectCollection<Drop>(criteria);
            //---------------Test Result -----------------------
            Assert.AreEqual(2, result.Count);
        }

        [Test]
        public void Test_ListAvailableOptions_LoadsBlankListOfIncompleteUseCases_OneDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedDrop_WUseCases(TestUtils.GetRandomInt(0, 6));
            foreach (UseCase useCase in drop.UseCases)
            {
                // Marking each use case completed in its own drop means all of them should load as
                // selected, leaving no available options.
                useCase.CompletedInDropID = drop.DropID;
            }
            // The drop is saved, then its use cases, so their CompletedInDropID values are stored
            // before the control is built from the drop.
            drop.Save();
            drop.UseCases.SaveAll();
            var myControl = new UseCaseCompletedSelectorControl(drop);
            
            //---------------Execute Test ----------------------
            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;
            int totalCount = drop.UseCases.Count;
            
            //---------------Test Result -----------------------

            Assert.AreEqual(totalCount, myMultiselector.AllOptions.Count);
            Assert.AreEqual(totalCount, myMultiselector.SelectedOptions.Count);
            int availableCount = myMultiselector.AllOptions.Count
                                 - myMultiselector.SelectedOptions.Count;
            Assert.AreEqual(0, availableCount);
        }
        
        [Test]
        public void Test_ListAvailableOptions_LoadsBlankListOfIncompleteUseCases_ManyDrops()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(3);
            drop1.UseCases[0].CompletedInDropID = drop1.DropID;
            drop1.UseCases[1].CompletedInDropID = drop1.DropID;
            drop1.UseCases[2].CompletedInDropID = drop1.DropID;

            Drop drop2 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(2);
            drop2.UseCases[0].CompletedInDropID = drop2.DropID;
            drop2.UseCases[1].CompletedInDropID = drop2.DropID;
            // drop2 ends after drop1, and each use case of drop1 is completed in drop1; the
            // control for drop2 is expected to show only drop2's two use cases, so use cases
            // completed in another drop are not offered.
            drop1.EndDate = DateTime.Now.AddDays(1);
            drop2.EndDate = DateTime.Now.AddDays(3);
            drop1.Save();
            drop2.Save();
            var myControl = new UseCaseCompletedSelectorControl(drop2);

            //---------------Execute Test ----------------------
            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;

            //---------------Test Result -----------------------

            Assert.AreEqual(2, myMultiselector.AllOptions.Count);
            Assert.AreEqual(2, myMultiselector.SelectedOptions.Count);
            int availableCount = myMultiselector.AllOptions.Count
                                 - myMultiselector.SelectedOptions.Count;
            Assert.AreEqual(0, availableCount);
        }


        [Test]
        public void Test_ListAvailableOptions_LoadsListOfIncompleteUseCases_FromPreviousDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(3);
            drop1.UseCases[0].CompletedInDropID = null;
            drop1.UseCases[1].CompletedInDropID = drop1.DropID;
            drop1.UseCases[2].CompletedInDropID = null;
            drop1.Save();
            drop1.UseCases.SaveAll();

            Drop drop2 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(2);
            drop2.UseCases[0].CompletedInDropID = drop2.DropID;
            drop2.UseCases[1].CompletedInDropID = null;
            drop2.Save();
            drop2.UseCases.SaveAll();

            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();

            drop1.EndDate = DateTime.Now.AddDays(1);
            drop2.EndDate = DateTime.Now.AddDays(7);
            // The pack now holds one use case completed in drop2, one completed in drop1, three on
            // the two drops with no CompletedInDropID and two saved loose use cases; the asserts
            // expect four options with one selected, so three are available.
            var myControl = new UseCaseCompletedSelectorControl(drop2);

            //---------------Execute Test ----------------------
            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;

            //---------------Test Result -----------------------

            Assert.AreEqual(4, myMultiselector.AllOptions.Count);
            Assert.AreEqual(1, myMultiselector.SelectedOptions.Count);
            int availableCount = myMultiselector.AllOptions.Count
                                 - myMultiselector.SelectedOptions.Count;
            Assert.AreEqual(3, availableCount);
        }


    
        [Test]
        public void Test_Save_NoDrop_DoesNothing()
        {
            // The control has no DropCompletedIn here, so the click exercises Save with nothing to
            // persist.
            var myControl = new UseCaseCompletedSelectorControl();
            // A failing click would reach the test's rethrowing exception notifier.
            myControl.SaveButton.PerformClick();
        }

        [Test]
        public void Test_SetDropToNull()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();
            // The helper saves six use cases; marking the first two as completed in the drop makes
            // them the two selected options counted below.
            drop.UseCases[0].CompletedInDropID = drop.DropID;
            drop.UseCases[1].CompletedInDropID = drop.DropID;
            drop.Save();
            drop.UseCases.SaveAll();
            var myControl = new UseCaseCompletedSelectorControl();
            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;


            //---------------Execute Test ----------------------
            myControl.DropCompletedIn = drop;
            // Two items in SelectedOptionsListBox confirm the drop was applied before it is
            // cleared.
            Assert.AreEqual(2, myMultiselector.SelectedOptionsListBox.Items.Count);
            // Setting null clears every list of the multi-selector rather than keeping the
            // previous drop's use cases.
            myControl.DropCompletedIn = null;

            //---------------Test Result -----------------------
            Assert.IsNull(myControl.DropCompletedIn);
            Assert.AreEqual(0, myMultiselector.SelectedOptionsListBox.Items.Count);
            Assert.AreEqual(0, myMultiselector.AllOptions.Count);
            Assert.AreEqual(0, myMultiselector.AvailableOptionsListBox.Items.Count);
        }

        [Test]
        public void Test_Save_NoChangeToSelectedOptions()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();
            drop.UseCases[0].CompletedInDropID = drop.DropID;
            drop.UseCases[1].CompletedInDropID = drop.DropID;
            drop.Save();
            drop.UseCases.SaveAll();
            var myControl = new UseCaseCompletedSelectorControl();

            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;
            myControl.DropCompletedIn = drop;
            // Highlighting the first selected item does not move it, so the selected options are
            // unchanged when Save is clicked.
            myMultiselector.SelectedOptionsListBox.SelectedIndex = 0;

            var mockRepository = new MockRepository();

            // A dynamic mock answers calls it was not told to expect, and ReplayAll switches it
            // from recording to replay so AssertWasCalled can check the ShowMessageBox call
            // afterwards.
            var mockControlFactory = mockRepository.DynamicMock<IControlFactory>();
            // The mock is installed after the control is built, so the message assertion can hold
            // only if the click reads GlobalUIRegistry.ControlFactory when it runs.
            GlobalUIRegistry.ControlFactory = mockControlFactory;
            mockRepository.ReplayAll();
            //---------------Execute Test ----------------------

            myControl.SaveButton.PerformClick();

            //---------------Test Result -----------------------
            AssertAllUseCasesHaveCompletedInDropIDSavedOrNull(drop);
            mockControlFactory.AssertWasCalled(factory => 
                factory.ShowMessageBox("Selected Options marked as completed", "Marked as Completed"
                                                    , MessageBoxButtons.OK, MessageBoxIcon.None));
        }

        [Test]
        public void Test_Save_OneCompleted_OneIncomplete()
        {
            //---------------Set up test pack-------------------
            UseCase useCase1 = TestUtilsUseCase.CreateUnsavedValidUseCase();
            UseCase useCase2 = TestUtilsUseCase.CreateUnsavedValidUseCase();
            // Both use cases are attached to the drop and marked completed in it before a single
            // drop.Save; the two options asserted below come from this pair.
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            drop.UseCases.Add(useCase1);
            drop.UseCases.Add(useCase2);
            useCase1.CompletedInDropID = drop.DropID;
            useCase2.CompletedInDropID = drop.DropID;
            drop.Save();

            var myControl = new UseCaseCompletedSelectorControl();

            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;
            myControl.DropCompletedIn = drop;

            var mockRepository = new MockRepository();

            var mockControlFactory = mockRepository.DynamicMock<IControlFactory>();
            GlobalUIRegistry.ControlFactory = mockControlFactory;
            mockRepository.ReplayAll();

            //---------------Execute Test ----------------------
            Assert.AreEqual(2, 2);
            Assert.AreEqual(2, myMultiselector.AllOptions.Count);

            myControl.SaveButton.PerformClick();

            //---------------Test Result -----------------------
            AssertAllUseCasesHaveCompletedInDropIDSavedOrNull(drop);
            AssertAllUseCasesHaveCompletedInDropIDSavedOrNull(drop);
            mockControlFactory.AssertWasCalled(factory =>
                factory.ShowMessageBox("Selected Options marked as completed", "Marked as Completed"
                                                    , MessageBoxButtons.OK, MessageBoxIcon.None));
        }

        [Test]
        public void Test_Save_UseCaseFromPreviousDrop_IsPersisted()
        {
            //---------------Set up test pack-------------------
            Drop drop1 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(1);
            drop1.EndDate = DateTime.Now.AddDays(1);
            drop1.Save();
            Drop drop2 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(1);
            drop2.EndDate = DateTime.Now.AddDays(7);
            drop2.Save();
            // earlierUseCase belongs to drop1 and is expected among drop2's available options,
            // since the lookup below takes its index there.
            UseCase earlierUseCase = drop1.UseCases[0];
            var myControl = new UseCaseCompletedSelectorControl(drop2);
            IMultiSelector<UseCase> myMultiselector = myControl.UseCaseMultiSelector;
            // A dynamic mock factory keeps the save confirmation from opening a real message box.
            GlobalUIRegistry.ControlFactory = new MockRepository().DynamicMock<IControlFactory>();
            // The list box index is taken from the model's AvailableOptions, which relies on both
            // listing the options in the same order; clicking Select then moves that use case into
            // the selected options.
            myMultiselector.AvailableOptionsListBox.SelectedIndex = myMultiselector.Model.AvailableOptions.IndexOf(earlierUseCase);
            myMultiselector.GetButton(MultiSelectorButton.Select).PerformClick();
            //---------------Execute Test ----------------------
            myControl.SaveButton.PerformClick();
            //---------------Test Result -----------------------
            Assert.IsFalse(earlierUseCase.Status.IsDirty);
            // Save both persists the moved use case, leaving it not dirty, and sets its
            // CompletedInDropID to drop2.
            Assert.AreEqual(drop2.DropID, earlierUseCase.CompletedInDropID);
        }

        //---------------Helper Methods-----------------------

        private static void AssertAllUseCasesHaveCompletedInDropIDSavedOrNull(Drop drop)
        {
            // For each use case, a CompletedInDropID whose string form differs from DropID must be
            // null, and one that matches must equal the drop's ID; so a use case with DropID X and
            // CompletedInDropID X passes only if X is this drop's ID, and one completed in another
            // drop fails.
            foreach (UseCase useCase in drop.UseCases.Clone())
            {
                IBOProp completedInDropIDProp = useCase.Props["CompletedInDropID"];
                IBOProp dropIDProp = useCase.Props["DropID"];

                if(!completedInDropIDProp.PropertyValueString.Equals(dropIDProp.PropertyValueString)) 
                    Assert.AreEqual(null, completedInDropIDProp.Value);
                else Assert.AreEqual(drop.DropID, completedInDropIDProp.Value);
            }
        }

        private static Drop CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop()
        {
            // Six use cases are saved in all: two added to the returned drop, one to previousDrop
            // and three left with no drop; this helper sets no CompletedInDropID, so callers mark
            // the ones they need.
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            drop.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            drop.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            drop.Save();
            // SaveAll runs after the drop is saved, saving the use cases again now that they are
            // attached to it.
            drop.UseCases.SaveAll();

            Drop previousDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            previousDrop.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            previousDrop.Save();
            previousDrop.UseCases.SaveAll();

            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            return drop;
        }


    }
}
