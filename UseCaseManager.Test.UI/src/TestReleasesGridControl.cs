/*
 * Tests ReleasesGridControl: construction with a read-only Windows grid, a group of four buttons
 * whose fourth is named CreateDrops, a grid that fills the control after a resize, and a
 * CreateDrops click on a selected release that adds drops to it. Each test resets the in-memory
 * store, the tables, the loaded-object cache and the control factory in the same way as the other
 * UI fixtures. Each test also stores a new saved project as UseCaseManagerRegistry.CurrentProject,
 * so a current project is in place when the control is built.
 */
using System;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestReleasesGridControl
    {
        private const int _STD_BUTTON_HEIGHT = 33;

        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
            // This runs after the data accessor is replaced, so the project is saved into this
            // test's in-memory store and not into one that the next reset throws away.
            UseCaseManagerRegistry.CurrentProject = TestUtilsProject.CreateSavedProject();
        }

        [Test]
        public void Test_CreateReleasesGridControl()
        {
            //---------------Set up test pack-------------------

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            ReleasesGridControl control = new ReleasesGridControl();
            //---------------Test Result -----------------------
            Assert.IsNotNull(control);
            Assert.IsNotNull(control.GridSelector);
            Assert.IsInstanceOfType(typeof (ReadOnlyGridControlWin), control.GridSelector);
            IButtonGroupControl buttons = control.Buttons;
            Assert.IsNotNull(buttons);
            // Four buttons are expected in all, and index 3 makes CreateDrops the last of them in
            // the group's control order.
            Assert.AreEqual(4, buttons.Controls.Count);
            IButton createDropsButton = (IButton) buttons.Controls[3];
            Assert.AreEqual("CreateDrops", createDropsButton.Name);

            //---------------Tear Down -------------------------          
        }

        [Test]
        public void Test_Layout()
        {
            //---------------Set up test pack-------------------

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            ReleasesGridControl control = new ReleasesGridControl();

            // Width is set before height. The asserts below expect the grid to fill the control,
            // at left 0 and the full 223 by 355, with no height taken from the grid.
            control.Width = 223;
            control.Height = 355;
            //---------------Test Result -----------------------
            Assert.AreEqual(0, control.GridSelector.Left);
            Assert.AreEqual(355, control.GridSelector.Height);
            Assert.AreEqual(223, control.GridSelector.Width);

            //---------------Tear Down -------------------------          
        }
        [Test]
        public void Test_PerformClick_CallsReleaseCreateDrops()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateSavedRelease(new DateTime(2008, 3, 2), new DateTime(2008, 3, 15));
            ReleasesGridControl control = new ReleasesGridControl();
            // Both criteria and order are empty, so every release is loaded, which here is only
            // the one just saved.
            BusinessObjectCollection<Release> releases = Broker.GetBusinessObjectCollection<Release>("", "");
            control.GridSelector.BusinessObjectCollection = releases;
            // The lookup by name depends on the CreateDrops name that the construction test
            // asserts.
            IButton createDropsButton = control.Buttons["CreateDrops"];
            //---------------Assert Precondition----------------
            control.GridSelector.SelectedBusinessObject = release;
            Assert.AreEqual(1, control.GridSelector.BusinessObjectCollection.Count);
            Assert.IsNotNull(control.GridSelector.SelectedBusinessObject);
            Assert.AreSame(release, control.GridSelector.SelectedBusinessObject);
            // The release starts with no drops. After the click exactly two are expected for the
            // span given when the release was created.
            Assert.AreEqual(0, release.Drops.Count);
            //---------------Execute Test ----------------------
            createDropsButton.PerformClick();
            //---------------Test Result -----------------------
            Assert.AreEqual(2, release.Drops.Count);

            //---------------Tear Down -------------------------          
        }
    }
}
