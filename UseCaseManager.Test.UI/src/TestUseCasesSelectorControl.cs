/*
 * Tests UseCasesSelectorControl, which pairs a multi-selector of use cases with a save button so
 * use cases can be assigned to a drop. The tests cover construction with and without a drop,
 * rejection of a null drop, layout after a resize, which use cases are offered as available or
 * selected, clearing the drop, and whether save writes the drop's ID onto each use case. Each test
 * resets the in-memory store and the loaded-object cache, then builds its data through the private
 * helpers at the end. The six-use-case helper gives three free use cases, two on the drop and one
 * on a second drop, which the count assertions throughout depend on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using Rhino.Mocks;
using UseCaseManager.BO;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestUseCasesSelectorControl
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            // A new in-memory accessor each test means saved drops and use cases from one test are
            // never seen by the next.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            // A full collection plus waiting for finalizers runs after the cache is cleared, so
            // objects from earlier tests are gone before new ones are created.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }


        [Test]
        public void Test_CreateUseCaseSelectorControl_WithNoDrop()
        {
            //---------------Set up test pack-------------------

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl();

            
            //---------------Test Result -----------------------
            Assert.IsNotNull(control);
            // The parameterless constructor leaves no drop assigned, yet the selector and save
            // button are still created.
            Assert.IsNull(control.DropBeingAssigned);
            Assert.IsNotNull(control.UseCaseMultiSelector);
            Assert.IsNotNull(control.SaveButton);
            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_CreateUseCaseSelectorControl()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);


            //---------------Test Result -----------------------
            Assert.IsNotNull(control);
            // Passing a drop to the constructor assigns it straight away, with no separate
            // property set.
            Assert.IsNotNull(control.DropBeingAssigned);
            Assert.IsNotNull(control.UseCaseMultiSelector);
            Assert.IsNotNull(control.SaveButton);
            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_CreateUseCaseSelectorControl_DropNull()
        {
            //---------------Set up test pack-------------------

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            try
            {
                // The cast selects the Drop overload. The constructor must throw before the Fail
                // line is reached.
                new UseCasesSelectorControl((Drop) null);
                Assert.Fail("expected ArgumentNullException");
            }

                //---------------Test Result -----------------------
            catch (System.ArgumentNullException ex)
            {
                // The message text is the standard ArgumentNullException wording, and ParamName
                // names the constructor argument.
                StringAssert.Contains("Value cannot be null", ex.Message);
                StringAssert.Contains("drop", ex.ParamName);
            }
            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_CreateUseCaseSelectorControl_BorderLayoutManagerSetup()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);
            //---------------Test Result -----------------------
            control.Width = 223;
            // Width is set before height, and layout is expected to follow both.
            control.Height = 355;
            
            Assert.AreEqual(223, control.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, control.SaveButton.Height);
            Assert.AreEqual(0, control.UseCaseMultiSelector.Top);
            // The save button keeps a fixed height of 23, and the selector fills the rest below
            // the top minus a 10 gap: 355 - 23 - 10 = 322.
            Assert.AreEqual(355 - control.SaveButton.Height - 10, control.UseCaseMultiSelector.Height);
            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_UseCaseSelectorControl_ChangeSize_MultiSelectorChangesSize()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);
            // Sizing first to 544 by 877 means the later 223 by 355 sizes can only come from the
            // layout reacting to the resize, not from a first layout.
            control.Width = 544;
            control.Height = 877;

            //---------------Assert preconditions -----------------------
            Assert.AreNotEqual(223, control.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, control.SaveButton.Height);
            Assert.AreEqual(0, control.UseCaseMultiSelector.Top);
            // At the larger size the selector height is not 322, which proves the check after the
            // resize is meaningful.
            Assert.AreNotEqual(355 - control.SaveButton.Height - 10, control.UseCaseMultiSelector.Height);
            //---------------Execute test ----------------------
            control.Width = 223;
            control.Height = 355;
            //---------------Test Result -----------------------
            Assert.AreEqual(223, control.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, control.SaveButton.Height);
            Assert.AreEqual(0, control.UseCaseMultiSelector.Top);
            // After shrinking, the selector is back to 223 wide and 322 high, and the button stays
            // at 23.
            Assert.AreEqual(355 - control.SaveButton.Height - 10, control.UseCaseMultiSelector.Height);
            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_CreateUseCaseSelectorControl_BorderLayoutManagerSetup_WithNoDrop()
        {
            //---------------Set up test pack-------------------

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl();
            //---------------Test Result -----------------------
            control.Width = 223;
            control.Height = 355;

            // Layout does not depend on a drop: the same 223 width and 322 height apply with none
            // assigned.
            Assert.AreEqual(223, control.UseCaseMultiSelector.Width);
            Assert.AreEqual(23, control.SaveButton.Height);
            Assert.AreEqual(0, control.UseCaseMultiSelector.Top);
            Assert.AreEqual(355 - control.SaveButton.Height - 10, control.UseCaseMultiSelector.Height);
            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_LoadsListOfAvailableUseCases()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            // A single saved use case and a drop with none assigned, so every use case should be
            // available.
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();

            BusinessObjectCollection<UseCase> allUseCases = Broker.GetBusinessObjectCollection<UseCase>("");
            Assert.AreEqual(1, allUseCases.Count);
            // The loaded collection holds the same instance, so the selector's options below can
            // be compared by reference.
            Assert.AreSame(useCase, allUseCases[0]);
            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            // The available list box count is compared with all use cases, since nothing belongs
            // to the drop yet.
            int count = multiSelector.AvailableOptionsListBox.Items.Count;
            //---------------Test Result -----------------------

            Assert.AreEqual(allUseCases.Count, count);
            Assert.AreEqual(allUseCases.Count, multiSelector.AllOptions.Count);
            Assert.AreSame(useCase, multiSelector.Model.AllOptions[0]);
            // The one use case appears both among all options and among available options of the
            // model behind the list boxes.
            Assert.AreSame(useCase, multiSelector.Model.AvailableOptions[0]);

            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_LoadsListOfAvailableUseCases_TwoItems()
        {
            //---------------Set up test pack-------------------
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            // Two free use cases and an unsaved drop with none assigned, so both should be listed
            // as available and in AllOptions.
            TestUtilsUseCase.CreateSavedUseCase();
            TestUtilsUseCase.CreateSavedUseCase();

            BusinessObjectCollection<UseCase> allUseCases = Broker.GetBusinessObjectCollection<UseCase>("");
            Assert.AreEqual(2, allUseCases.Count);
            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            int count = multiSelector.AvailableOptionsListBox.Items.Count;
            //---------------Test Result -----------------------

            Assert.AreEqual(allUseCases.Count, count);
            Assert.AreEqual(allUseCases.Count, multiSelector.AllOptions.Count);

            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_LoadsListOfAvailableUseCases_TwoItems_OneAssociatedWithDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_AssociatedWithOneUseCase_OneUseCaseAvailable();

            BusinessObjectCollection<UseCase> allUseCases = Broker.GetBusinessObjectCollection<UseCase>("");
            Assert.AreEqual(2, allUseCases.Count);
            // One use case belongs to the drop and one is free, so one is expected as available,
            // one as selected, and two in AllOptions.
            Assert.AreEqual(1, drop.UseCases.Count);
            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            int availableCount = multiSelector.AvailableOptionsListBox.Items.Count;
            int expectedAvailableCount = 1;
            //---------------Test Result -----------------------

            Assert.AreEqual(expectedAvailableCount, availableCount);
            Assert.AreEqual(1, multiSelector.SelectedOptionsListBox.Items.Count);
            Assert.AreEqual(2, multiSelector.AllOptions.Count);

            //---------------Tear Down -------------------------          
        }


        [Test]
        public void Test_LoadsListOfAvailableUseCases_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();

            BusinessObjectCollection<UseCase> allUseCases = Broker.GetBusinessObjectCollection<UseCase>("");
            // This criterion defines the free use cases: those whose DropID is null.
            BusinessObjectCollection<UseCase> availableByDefinition = Broker.GetBusinessObjectCollection<UseCase>("DropID IS NULL");

            // Of six use cases, two are on this drop, one is on the other drop, and three are
            // free.
            Assert.AreEqual(6, allUseCases.Count);
            Assert.AreEqual(3, availableByDefinition.Count);
            Assert.AreEqual(2, drop.UseCases.Count);
            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            UseCasesSelectorControl control = new UseCasesSelectorControl(drop);
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            int availableCount = multiSelector.AvailableOptionsListBox.Items.Count;
            // Only the three free use cases are available. The use case on the other drop is
            // neither available nor selected, so AllOptions is 3 + 2 = 5.
            int expectedAvailableCount = 3;
            //---------------Test Result -----------------------

            Assert.AreEqual(expectedAvailableCount, availableCount);
            Assert.AreEqual(2, multiSelector.SelectedOptionsListBox.Items.Count);
            Assert.AreEqual(5, multiSelector.AllOptions.Count);

            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_LoadsListOfAvailableUseCases_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop_AssignDrop()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();

            BusinessObjectCollection<UseCase> allUseCases = Broker.GetBusinessObjectCollection<UseCase>("");
            BusinessObjectCollection<UseCase> availableByDefinition = Broker.GetBusinessObjectCollection<UseCase>("DropID IS NULL");
            // The control is built without a drop so that the drop can be assigned later through
            // the property.
            UseCasesSelectorControl control = new UseCasesSelectorControl();

            Assert.AreEqual(6, allUseCases.Count);
            Assert.AreEqual(3, availableByDefinition.Count);
            Assert.AreEqual(2, drop.UseCases.Count);
            //---------------Assert Precondition----------------
            //---------------Execute Test ----------------------
            control.DropBeingAssigned = drop;
            
            // Assigning DropBeingAssigned after construction is expected to load the same 3
            // available, 2 selected and 5 total as passing the drop to the constructor.
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            int availableCount = multiSelector.AvailableOptionsListBox.Items.Count;
            int expectedAvailableCount = 3;
            //---------------Test Result -----------------------

            Assert.AreEqual(expectedAvailableCount, availableCount);
            Assert.AreEqual(2, multiSelector.SelectedOptionsListBox.Items.Count);
            Assert.AreEqual(5, multiSelector.AllOptions.Count);

            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_Save_NoDrop_DoesNothing()
        {
            // No drop is ever assigned, so save has nothing to write. The test has no asserts and
            // passes only if the click completes.
            var myControl = new UseCasesSelectorControl();
            // A failing click would reach the test's rethrowing exception notifier.
            myControl.SaveButton.PerformClick();
        }

        [Test]
        public void Test_SetDropToNull()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();

            UseCasesSelectorControl control = new UseCasesSelectorControl();
            // The selector reference is taken before any drop is assigned. The asserts show this
            // same instance reflects each new drop.
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            //---------------Assert Precondition----------------
            control.DropBeingAssigned = drop;
            int availableCount = multiSelector.AvailableOptionsListBox.Items.Count;
            int expectedAvailableCount = 3;
            Assert.AreEqual(expectedAvailableCount, availableCount);
            Assert.AreEqual(2, multiSelector.SelectedOptionsListBox.Items.Count);
            // These are the same 3, 2 and 5 counts as the other six-use-case tests, confirming the
            // starting state before the drop is cleared.
            Assert.AreEqual(5, multiSelector.AllOptions.Count);
            //---------------Execute Test ----------------------
            control.DropBeingAssigned = null;
            //---------------Test Result -----------------------

            Assert.IsNull(control.DropBeingAssigned);
            Assert.AreEqual(0, multiSelector.SelectedOptionsListBox.Items.Count);
            // A null drop empties every list, including AllOptions, so no options from the earlier
            // drop stay on show.
            Assert.AreEqual(0, multiSelector.AllOptions.Count);
            Assert.AreEqual(0, multiSelector.AvailableOptionsListBox.Items.Count);

            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_SetDrop_SelectOneItem_Save()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();

            UseCasesSelectorControl control = new UseCasesSelectorControl();
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            //---------------Assert Precondition----------------
            control.DropBeingAssigned = drop;
            // The available count, 3, is taken before the select so the change can be measured.
            int availableCount = multiSelector.AvailableOptionsListBox.Items.Count;
            //---------------Execute Test ----------------------
            multiSelector.AvailableOptionsListBox.SelectedIndex = 1;
            // Index 1 is the second of the three free use cases. Clicking Select moves that use
            // case from the available list to the selected list.
            multiSelector.GetButton(MultiSelectorButton.Select).PerformClick();
            //---------------Test Result -----------------------
            Assert.AreEqual(3, multiSelector.SelectedOptionsListBox.Items.Count);
            // Selected becomes 2 + 1 = 3 in both the list box and the model. Available falls to 3
            // - 1 = 2, and AllOptions stays 5 because selecting only moves an option between
            // lists.
            Assert.AreEqual(3, multiSelector.Model.SelectedOptions.Count);
            Assert.AreEqual(5, multiSelector.AllOptions.Count);
            List<UseCase> availableOptions = multiSelector.Model.AvailableOptions;
            Assert.AreEqual(availableCount-1,availableOptions.Count);


            // Nothing reaches the drop until save. After the click drop.UseCases is expected to
            // hold the three selected use cases.
            control.SaveButton.PerformClick();
            //---------------Test Result -----------------------
            Assert.AreEqual(3, drop.UseCases.Count, "The UseCase we moved across should now be in the drop.UseCases");
            // Each use case now on the drop must have a saved, non-dirty DropID that equals the
            // drop's ID.
            AssertAllUseCasesHaveNewDropIDSaved(drop);

            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_SetDrop_RemoveOneItem_Save()
        {
            //---------------Set up test pack-------------------
            Drop drop = CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop();

            UseCasesSelectorControl control = new UseCasesSelectorControl();
            IMultiSelector<UseCase> multiSelector = control.UseCaseMultiSelector;
            //---------------Assert Precondition----------------
            control.DropBeingAssigned = drop;
            // The selected count, 2, is taken before deselecting so the change can be measured.
            int selectedCount = multiSelector.SelectedOptionsListBox.Items.Count;
            //---------------Execute Test ----------------------
            multiSelector.SelectedOptionsListBox.SelectedIndex = 1;
            // Index 1 is the second of the drop's two use cases. Clicking Deselect moves it back
            // to the available side.
            multiSelector.GetButton(MultiSelectorButton.Deselect).PerformClick();
            //---------------Test Result -----------------------
            Assert.AreEqual(1, multiSelector.SelectedOptionsListBox.Items.Count);
            Assert.AreEqual(1, multiSelector.Model.SelectedOptions.Count);
            // Selected falls to 2 - 1 = 1, and AllOptions stays at 5 because deselecting only
            // moves an option between lists.
            Assert.AreEqual(5, multiSelector.AllOptions.Count);
            List<UseCase> availableOptions = multiSelector.Model.SelectedOptions;
            Assert.AreEqual(selectedCount - 1, availableOptions.Count);


            // After save, drop.UseCases is expected to hold only the one use case still selected.
            control.SaveButton.PerformClick();
            //---------------Test Result -----------------------
            Assert.AreEqual(1, drop.UseCases.Count, "The UseCase we deselected should no longer be in the drop.UseCases");
            // Only use cases still on the drop are checked here. The deselected one is not
            // inspected by this helper.
            AssertAllUseCasesHaveNewDropIDSaved(drop);

            //---------------Tear Down -------------------------          
        }

        /// <summary>
        /// Walks over a clone of the drop's use case collection, cast to List&lt;UseCase&gt;, so
        /// the loop never iterates the live relationship. It asserts that each use case's DropID
        /// property is not dirty and equals the drop's DropID.
        /// </summary>
        private static void AssertAllUseCasesHaveNewDropIDSaved(Drop drop)
        {
            //We need to do this deliberately because we are mucking around with BusinessObjectCollections
            //and BusinessObjects, which will mess up the dirty flags.
            foreach (UseCase useCase  in ((List<UseCase>)drop.UseCases.Clone()))
            {
                Habanero.Base.IBOProp prop = useCase.Props["DropID"];
                Assert.IsFalse(prop.IsDirty, "Use Case : " + useCase + " DropID was not saved and is still dirty");
                // Comparing the property value with drop.DropID, and not only the dirty flag,
                // checks that the ID actually saved is this drop's.
                Assert.AreEqual(drop.DropID, prop.Value);
            }
        }

        /// <summary>
        /// Creates six saved use cases: two on a saved drop, one on a second saved drop, and three
        /// with no drop.
        /// </summary>
        private static Drop CreateDrop_SixUseCases_TwoAssociatedWithDrop_OneWithAnotherDrop()
        {
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            drop.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            drop.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            // Each drop is saved and then its use case collection is saved, so the assignments are
            // stored and a "DropID IS NULL" query counts only the three free use cases.
            drop.Save();
            drop.UseCases.SaveAll();
            Drop drop2 = TestUtilsDrop.CreateUnsavedValidDrop();
            drop2.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            drop2.Save();
            drop2.UseCases.SaveAll();
            // These three use cases are saved without a drop and make up the available set that
            // the tests expect.
            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            TestUtilsUseCase.CreateUnsavedValidUseCase().Save();
            return drop;
        }

        /// <summary>
        /// Unlike the six-use-case helper, neither the drop nor the new assignment is saved. The
        /// tests still expect that use case as selected, so the selected list is expected to follow
        /// the in-memory drop.UseCases.
        /// </summary>
        private static Drop CreateDrop_AssociatedWithOneUseCase_OneUseCaseAvailable()
        {
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            drop.UseCases.Add(TestUtilsUseCase.CreateSavedUseCase());
            // This second saved use case stays free, giving the one available option.
            TestUtilsUseCase.CreateSavedUseCase();
            return drop;
        }
    }
}
