/*
 * Unit tests for the Package business object: default construction, saving, loading, updating and
 * deleting, property access by name, compulsory fields, read/write rules, the Project and UseCases
 * relationships, and the ToString and TotalBaselinePoints values. Most tests call
 * CheckIfTestShouldBeIgnored first, which looks up the calling test's name in _ignoreList. Objects
 * are built through the TestUtilsPackage, TestUtilsProject and TestUtilsUseCase helpers. Several
 * tests clear BusinessObjectManager's loaded objects and force a garbage collection so that Broker
 * has to fetch the object again, rather than hand back the instance still held in memory.
 */
namespace UseCaseManager.Test.BO
{
	using System;
	using NUnit.Framework;
	using Habanero.Base;
	using Habanero.BO;
    using Habanero.BO.ClassDefinition;
    using UseCaseManager.BO;
    /// <summary>
    /// This is a test class for the <see cref="Package"/>
    /// business object.
    /// </summary>
    [TestFixture]
    public class TestPackage : TestBase
    {
        #region Setup/Teardown

        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Runs the fixture-wide setup inherited from TestBase once, before any test in this
            // class.
            TestFixtureSetup();
        }

        #endregion

        private void CheckIfTestShouldBeIgnored()
        {
            // Frame 0 is this helper and frame 1 is its direct caller, so the helper must be
            // called straight from the test method for the lookup to find that test's name.
            string testMethodName = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name;
            if (_ignoreList.ContainsKey(testMethodName))
            {
                // Assert.Ignore throws, so the rest of the calling test does not run and the test
                // is reported as ignored, with the reason stored in the dictionary.
                Assert.Ignore("The developer has chosen to ignore this test: " + testMethodName + ", Reason: " + _ignoreList[testMethodName]);
            }
        }

        /// <summary>
        /// Maps a test method name to the reason for skipping it, as read by
        /// CheckIfTestShouldBeIgnored.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, string> _ignoreList =
            new System.Collections.Generic.Dictionary<string, string>();

		[Test]
		public void Test_CreatePackageWithDefaults()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			UseCaseManager.BO.Package package = new UseCaseManager.BO.Package();
			//---------------Test Result -----------------------
			Assert.IsNotNull(package.PackageID);
			// Checks that the generated ID has the type declared for the PackageID property.
			Assert.IsInstanceOfType(package.Props["PackageID"].PropertyType, package.PackageID);
			// A new Package leaves its name and project link unset.
			Assert.IsNull(package.PackageName);
			Assert.IsNull(package.ProjectID);
		}

		[Test]
		public void Test_SavePackage()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			UseCaseManager.BO.Package package = 
                TestUtilsPackage.CreateUnsavedValidPackage();
            // A helper-built package has not been persisted yet.
            Assert.IsTrue(package.Status.IsNew);
            BusinessObjectCollection<UseCaseManager.BO.Package> col = new BusinessObjectCollection<UseCaseManager.BO.Package>();
            col.LoadAll();
            // Assumes no Package is stored when the test starts; one left over from another test
            // would make this check and the count of 1 after saving fail.
            Assert.AreEqual(0, col.Count);

			//---------------Execute Test ----------------------
            package.Save();
            //---------------Test Result -----------------------
            Assert.IsFalse(package.Status.IsNew);
            // Reloads the same collection from the data store, so the count now includes the newly
            // saved package.
            col.LoadAll();
            Assert.AreEqual(1, col.Count);
		}

		[Test]
		public void Test_LoadPackage()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			UseCaseManager.BO.Package package = 
                TestUtilsPackage.CreateSavedPackage();
			// Fetches by the object's ID and compares each property with the saved package.
			UseCaseManager.BO.Package fetchedPackage = Broker.GetBusinessObject<UseCaseManager.BO.Package>(package.ID);
		    //---------------Test Result -----------------------
			Assert.AreEqual(package.PackageID, fetchedPackage.PackageID);
			Assert.AreEqual(package.PackageName, fetchedPackage.PackageName);
			Assert.AreEqual(package.ProjectID, fetchedPackage.ProjectID);
		}

		[Test]
		public void Test_DeletePackage()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			UseCaseManager.BO.Package package = TestUtilsPackage.CreateSavedPackage();

			//---------------Execute Test ----------------------
			package.MarkForDelete();
			package.Save();
			// After deletion, fetching by ID is expected to throw; Assert.Fail throws an assertion
			// exception that this catch does not handle, so a successful fetch fails the test.
			try
			{

				UseCaseManager.BO.Package fetchedPackage = Broker.GetBusinessObject<UseCaseManager.BO.Package>(package.ID);
				Assert.Fail("expected Err");
			} catch (Habanero.BO.BusObjDeleteConcurrencyControlException ex) {
                // The message must say that the object was deleted and that no Package record
                // exists.
                StringAssert.Contains("A Error has occured since the object you are trying to refresh has been deleted by another user", ex.Message);
				//---------------Test Result -----------------------
                StringAssert.Contains("There are no records in the database for the Class: Package" , ex.Message);

			}

		}

		[Test]
		public void Test_UpdatePackage()
		{
            CheckIfTestShouldBeIgnored();
		    UseCaseManager.BO.Package package = TestUtilsPackage.CreateSavedPackage();
			// Sets a fresh random name so that the reloaded value can only match if the update was
			// written.
			string newValue = TestUtils.GetRandomString(); 			package.PackageName = newValue;
            //---------------Execute Test ----------------------
			package.Save();
			// Clearing the loaded objects and collecting garbage makes the following fetch read
			// the package from the data store instead of reusing the instance just changed.
			BusinessObjectManager.Instance.ClearLoadedObjects();
			GC.Collect();
		    TestUtils.WaitForGC();
            UseCaseManager.BO.Package retrievedPackage = Broker.GetBusinessObject<UseCaseManager.BO.Package>(package.ID);

			//---------------Test Result -----------------------
			Assert.AreEqual(newValue, retrievedPackage.PackageName);

		}

		[Test]
		public void Test_PropertyGetters()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			Package package = new Package();
			// Round-trips each value through the typed setter and getter.
			string packageName = TestUtils.GetRandomString(); 			package.PackageName = packageName;
            // A Project is saved so that ProjectID holds the ID of a stored project.
            Guid? projectID = TestUtilsProject.CreateSavedProject().ProjectID; 			package.ProjectID = projectID;

            //---------------Test Result -----------------------
			Assert.AreEqual(packageName, package.PackageName);
			Assert.AreEqual(projectID, package.ProjectID);
		}

		[Test]
		public void Test_PropertyGettersUseCorrectPropertyNames()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			Package package = new Package();
			// Sets values through the typed properties and reads them back by property name, so a
			// getter that maps to the wrong name fails here.
			string packageName = TestUtils.GetRandomString(); 			package.PackageName = packageName;
            Guid? projectID = TestUtilsProject.CreateSavedProject().ProjectID; 			package.ProjectID = projectID;

            //---------------Test Result -----------------------
			Assert.AreEqual(packageName, package.GetPropertyValue("PackageName"));
			Assert.AreEqual(projectID, package.GetPropertyValue("ProjectID"));
		}

		[Test]
		public void Test_PropertySettersUseCorrectPropertyNames()
		{
            CheckIfTestShouldBeIgnored();
		    //---------------Set up test pack-------------------
			Package package = new Package();
			// The reverse of the previous test: sets values by property name and reads them
			// through the typed getters.
			string newPackageName = TestUtils.GetRandomString(); 			package.SetPropertyValue("PackageName", newPackageName);
            Guid? projectID = TestUtilsProject.CreateSavedProject().ProjectID; 			package.SetPropertyValue("ProjectID", projectID);

			//---------------Test Result -----------------------
			Assert.AreEqual(newPackageName, package.PackageName);
			Assert.AreEqual(projectID, package.ProjectID);
		}

		[Test]
		public void Test_SetPropertyValue_Null()
		{
            CheckIfTestShouldBeIgnored();
			// Saves a second time, then drops the in-memory copy and reloads it; the test passes
			// as long as none of these calls throws.
			Package package = TestUtilsPackage.CreateSavedPackage();
			package.Save();
			BusinessObjectManager.Instance.ClearLoadedObjects();
			GC.Collect();
		    TestUtils.WaitForGC();
            Package retrievedPackage = Broker.GetBusinessObject<Package>(package.ID);
		}

        [Test]
        public void Test_NotSettingCompulsoryPropertiesThrowsException()
        {
            CheckIfTestShouldBeIgnored();
            //---------------Set up test pack-------------------
            BORegistry.DataAccessor = new DataAccessorInMemory();
            Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            //---------------Assert Precondition----------------
            //---------------Execute Test ----------------------
            package.PackageID = null;
            package.PackageName = null;
            package.ProjectID = null;
            //---------------Test Result -----------------------
            try
            {
                package.Save();
                // Reached only if Save did not throw.
                Assert.Fail("Should throw an exception when compulsory properties are null");
            }catch(BusObjectInAnInvalidStateException ex)
            {
                // A single exception must list all three compulsory fields that were cleared, with
                // PackageID among them.
                StringAssert.Contains("Package ID' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Package Name' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Project ID' is a compulsory field and has no value", ex.Message);
            }

        }

        [Test]
        public void Test_ReadWriteRules()
        {
            CheckIfTestShouldBeIgnored();
            // Reads the rules from the class definition, including inherited properties, and
            // compares their names as strings.
            ClassDef def = ClassDef.Get<Package>();
            Assert.AreEqual("WriteNew", def.PropDefColIncludingInheritance["PackageID"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["PackageName"].ReadWriteRule.ToString());
            Assert.AreEqual("WriteOnce", def.PropDefColIncludingInheritance["ProjectID"].ReadWriteRule.ToString());
        }

        [Test]
        public void Test_NonIDPrimaryKey_ChecksForUniqueness()
        {
            CheckIfTestShouldBeIgnored();

        }

        [Test]
        public void Test_LoadThroughSingleRelationship_Project()
        {
            CheckIfTestShouldBeIgnored();

            // Reads package.Project before clearing the cache, so the original project instance
            // stays referenced by the test.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            Package package = TestUtilsPackage.CreateSavedPackage();
            UseCaseManager.BO.Project project = package.Project;
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            // Both objects are fetched again after the cache is cleared; the assertions compare
            // the project reached through the original and the refetched package with both the
            // original and the refetched project.
            UseCaseManager.BO.Project foundProject = Broker.GetBusinessObject<UseCaseManager.BO.Project>(project.ID);
            UseCaseManager.BO.Package foundPackage = Broker.GetBusinessObject<Package>(package.ID);
            Assert.AreEqual(project, foundPackage.Project);
            Assert.AreEqual(foundProject, foundPackage.Project);
            Assert.AreEqual(foundProject, package.Project);
        }

        [Test]
        public void Test_LoadThroughMultipleRelationship_UseCases()
        {
            CheckIfTestShouldBeIgnored();

            BORegistry.DataAccessor = new DataAccessorInMemory();
            Package package = TestUtilsPackage.CreateSavedPackage();
            UseCaseManager.BO.UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            // Links the use case by foreign key only and saves it, so the package learns of it
            // only by loading its UseCases relationship.
            useCase.PackageID = package.PackageID;
            useCase.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            //---------------Second load
            Assert.AreEqual(1, package.UseCases.Count);
            UseCaseManager.BO.UseCase foundUseCase = Broker.GetBusinessObject<UseCaseManager.BO.UseCase>(useCase.ID);
            UseCaseManager.BO.Package foundPackage = Broker.GetBusinessObject<Package>(package.ID);
            Assert.AreEqual(1, foundPackage.UseCases.Count);
            // The single use case reached through the refetched package must match both the
            // original and the refetched use case.
            Assert.AreEqual(useCase, foundPackage.UseCases[0]);
            Assert.AreEqual(foundUseCase, foundPackage.UseCases[0]);
            Assert.AreEqual(foundUseCase, package.UseCases[0]);
        }

        [Test]
        public void Test_MultipleRelationshipDeletion_PreventDelete_UseCases()
        {
            CheckIfTestShouldBeIgnored();

            Package package = TestUtilsPackage.CreateSavedPackage();
            UseCaseManager.BO.UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            useCase.PackageID = package.PackageID;
            useCase.Save();
            //---------------Second load
            Assert.AreEqual(1, package.UseCases.Count);
            // The relationship is defined with DeleteParentAction.Prevent, so deleting a package
            // that still has use cases must fail.
            IRelationshipDef relationShip = ClassDef.Get<Package>().RelationshipDefCol["UseCases"];
            Assert.AreEqual(DeleteParentAction.Prevent, relationShip.DeleteParentAction);

            // The exception is captured rather than asserted inside the catch, so a missing
            // exception is reported by the IsNotNull check below.
            BusinessObjectReferentialIntegrityException exceptionExpected = null;
            try
            {
                package.MarkForDelete();
                package.Save();
            }
            catch (BusinessObjectReferentialIntegrityException e)
            {
                exceptionExpected = e;
            }
            Assert.IsNotNull(exceptionExpected, "Should have thrown exception due to deletion prevention");
            // The message gives the number of blocking children, here 1, and the relationship
            // name.
            Assert.IsTrue(exceptionExpected.Message.Contains("There are 1 objects related through the 'UseCases' relationship that need to be deleted first"));
        }

		[Test]
		public void Test_TotalBaselinePoints_UseCaseWithNoBaselineCountsAsZero()
		{
			// Neither object is saved; the use case is only added to the in-memory collection.
			Package package = TestUtilsPackage.CreateUnsavedValidPackage();
			package.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
			// One use case made by the helper adds 0 to the total, so the expected total is 0.
			Assert.AreEqual(0, package.TotalBaselinePoints);
		}

		[Test]
		public void Test_ToString()
		{
			//---------------Set up test pack-------------------
			UseCaseManager.BO.Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            //---------------Execute Test ----------------------
			string toString = package.ToString();
			//---------------Test Result -----------------------
			Assert.AreEqual(package.PackageName, toString);
		}

	}
}
