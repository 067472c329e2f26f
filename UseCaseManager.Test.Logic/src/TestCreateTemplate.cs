using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;

namespace UseCaseManager.Test.Logic
{
    [TestFixture]
    public class TestCreateTemplate
    {
        /// <summary>
        /// Sets up before the first test only
        /// </summary>
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Clearing first avoids duplicate class definitions when other fixtures have already
            // loaded them in the same run.
            ClassDef.ClassDefs.Clear(); //Clear boss.ClassDefs
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        /// <summary>
        /// Setup that runs before every test
        /// </summary>
        [SetUp]
        public void TestSetup()
        {
            // Each test runs against a fresh in-memory store, so nothing touches a real database
            // and no data leaks between tests.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            // Loaded objects are dropped so the object manager cannot return stale instances from
            // an earlier test.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        [Test]
        public void Test_CreateTemplateProjectUseCases()
        {
            //create data
            Project project = TestUtilsProject.CreateUnsavedValidProject();
            // Saving before building the template means the template is produced from a persisted
            // project.
            project.Save();
            // The whole template is expected to equal just this header line.
            string compareResult = "Project Name: " + project.ProjectName;

            //call the createtemplate method
            string methodResult = CreateTemplate.CreateTemplateProjectUseCases(project);

            //check the use cases template that was created
            Assert.AreEqual(compareResult, methodResult);
        }
    }
}
