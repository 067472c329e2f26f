using Habanero.BO;
using Habanero.BO.Loaders;
using Habanero.BO.ClassDefinition;
using Habanero.DB;
using NUnit.Framework;
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// Classes that test BO classes inherit this class in order to get
    /// the database connection setup and basic test fixture setup 
    /// functions.
    /// </summary>
    public class TestBase
    {
        /// <summary>
        /// Returns a default database config for connection to the database
        /// BO unit tests run against. <br/>
        /// NOTE: This DatabaseConfig object connects to a database called 'mydatabase' located on your local machine using mySql.
        /// </summary>
        protected DatabaseConfig _databaseConfig = new DatabaseConfig("mysql", "localhost", "mydatabase", "root", "root", "3306");

        /// <summary>
        /// Constructor 
        /// </summary>
        public TestBase()
        {
            // The connection is static and shared, so only the first fixture constructed opens it;
            // later fixtures reuse it.
            if (DatabaseConnection.CurrentConnection == null)
            {
                DatabaseConnection.CurrentConnection = _databaseConfig.GetDatabaseConnection();
            }
        }

        /// <summary>
        /// Sets up the class definitions for a test fixture
        /// </summary>
        [TestFixtureSetUp]
        public virtual void TestFixtureSetup()
        {
            // Clearing first means definitions loaded by an earlier fixture cannot mix with the
            // ones loaded here.
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        /// <summary>
        /// Clears the database, object manager and anything else required 
        /// to reinitialise the test fixture for each new test
        /// </summary>
        [SetUp]
        public virtual void SetupTest()
        {
            // Each test gets a fresh in-memory store, so nothing saved by one test is visible to
            // the next.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            TestUtils.ClearAllTables();
            // Dropping cached objects forces later lookups to go to the data store rather than
            // return an instance left over from a previous test.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            TestUtils.WaitForGC();
        }

        /// <summary>
        /// Runs after each test.
        /// </summary>
        [TearDown]
        public virtual void TearDownTest()
        {
        }
    }
}
