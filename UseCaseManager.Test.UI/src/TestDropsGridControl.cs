/*
 * Checks under NUnit that a new DropsGridControl has a read-only Windows grid as its GridSelector,
 * with the grid's default delete button shown. Class definitions are loaded once for the fixture.
 * Before each test the data accessor is swapped for an in-memory one, tables and the loaded-object
 * cache are emptied, and the Windows control factory is registered, so tests share no persisted
 * objects.
 */
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.BO;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestDropsGridControl
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            ClassDef.ClassDefs.Clear();
            // Clearing before loading means this fixture does not depend on class definitions left
            // behind by another fixture.
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        [SetUp]
        public void TestSetup()
        {
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
            // The factory is registered before any control is built, and the type assertion below
            // expects the Windows grid that this factory produces.
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }


        [Test]
        public void Test_CreateDropsGridControl()
        {
            //---------------Set up test pack-------------------

            //---------------Assert Precondition----------------

            //---------------Execute Test ----------------------
            DropsGridControl control = new DropsGridControl();
            //---------------Test Result -----------------------
            Assert.IsNotNull(control);
            Assert.IsNotNull(control.GridSelector);
            Assert.IsInstanceOfType(typeof(ReadOnlyGridControlWin), control.GridSelector);
            var grid = ((ReadOnlyGridControlWin) control.GridSelector);
            // Reaching Buttons needs the concrete grid type, so the selector is cast after its
            // type has been asserted.
            Assert.IsTrue(grid.Buttons.ShowDefaultDeleteButton);
    
            //---------------Tear Down -------------------------          
        }

    }
}
