/*
 * Unit tests for the UseCaseStep business object, covering its defaults, save, load, update and
 * delete round trips, property access by name, required-field validation, the read-write rules in
 * its class definition, loading through its UseCase relationship and ToString. Each test runs
 * after TestBase.SetupTest has installed a fresh in-memory data accessor and cleared the tables
 * and the loaded-object cache. Every test except Test_ToString first calls
 * CheckIfTestShouldBeIgnored, which can skip the test by name and reloads the class definitions.
 * The round-trip tests clear BusinessObjectManager before reading back through Broker, so values
 * come from the data store rather than from the instance still held in memory.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using UseCaseManager.BO;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.DB;
using Habanero.Util;
using Is=NUnit.Framework.Is;

namespace UseCaseManager.Test.BO
{

	/// <summary>
	///
	/// UseCaseStep unit tests
	/// 
	/// </summary> 
	/// 
	[TestFixture]
	public class TestUseCaseStep : TestBase
	{	
        /// <summary>
        /// Skips the calling test if its name is a key in _ignoreList, using the value as the
        /// reason; otherwise it reloads the class definitions from BOBroker's XML through the base
        /// fixture setup, so each test body starts from freshly loaded definitions.
        /// </summary>
        private void CheckIfTestShouldBeIgnored()
        {
            // Frame 0 is this helper and frame 1 is its caller, so this must be called directly
            // from the test method; calling it through another helper would look up that helper's
            // name instead.
            var methodName = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name;
            // Assert.Ignore throws to end the test, so the class definition reload below runs only
            // for tests that are not ignored.
            if (_ignoreList.ContainsKey(methodName))
                Assert.Ignore("The developer has chosen to ignore this test: " + methodName + ", Reason: " + _ignoreList[methodName]);
            base.TestFixtureSetup();
        }
        /// <summary>
        /// Keys are exact test method names and values are the reasons written into the ignore
        /// message.
        /// </summary>
        private readonly Dictionary<string, string> _ignoreList = new Dictionary<string, string>();

        #region Tests

        [Test]
        public void Test_CreateUseCaseStepWithDefaults()
        {
            CheckIfTestShouldBeIgnored();
            var businessObject = new UseCaseStep();
            
            // The ID is generated on construction, while every other property stays null until it
            // is set.
            Assert.IsNotNull(businessObject.UseCaseStepID);
            // Checks that the generated ID's runtime type matches the type declared for the
            // UseCaseStepID property in the class definition.
            Assert.IsInstanceOfType(businessObject.Props["UseCaseStepID"].PropertyType, businessObject.UseCaseStepID);
            Assert.IsNull(businessObject.UseCaseID);
            Assert.IsNull(businessObject.StepNumber);
            Assert.IsNull(businessObject.StepDescription);
            Assert.IsNull(businessObject.UserLastUpdated);
            Assert.IsNull(businessObject.DateTimeLastUpdated);
        }

        [Test]
        public void Test_SaveUseCaseStep()
        {
            CheckIfTestShouldBeIgnored();
            var businessObject = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
            Assert.IsTrue(businessObject.Status.IsNew);
            var boCol = new BusinessObjectCollection<UseCaseStep>();
            boCol.LoadAll();
            // The count is zero here because SetupTest cleared all tables and installed an empty
            // in-memory accessor before this test ran.
            Assert.AreEqual(0, boCol.Count);
            businessObject.Save();
            Assert.IsFalse(businessObject.Status.IsNew);
            boCol.LoadAll();
            Assert.AreEqual(1, boCol.Count);                       
        }
        
		[Test]
		public void Test_LoadUseCaseStep()
		{
            CheckIfTestShouldBeIgnored();
            var businessObject = TestUtilsUseCaseStep.CreateSavedUseCaseStep();
        
                
            // Cleared first, so the step is rebuilt from the store rather than the cached instance
            // returned.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            // Each persisted property of the reloaded step must equal the original's, which shows
            // every field made the round trip through the store.
            UseCaseStep loadedClassA = Broker.GetBusinessObject<UseCaseStep>(businessObject.ID);
            Assert.AreEqual(businessObject.UseCaseStepID, loadedClassA.UseCaseStepID);
            Assert.AreEqual(businessObject.UseCaseID, loadedClassA.UseCaseID);
            Assert.AreEqual(businessObject.StepNumber, loadedClassA.StepNumber);
            Assert.AreEqual(businessObject.StepDescription, loadedClassA.StepDescription);
            Assert.AreEqual(businessObject.UserLastUpdated, loadedClassA.UserLastUpdated);
            Assert.AreEqual(businessObject.DateTimeLastUpdated, loadedClassA.DateTimeLastUpdated);
        
		}

		[Test]
		public void Test_DeleteUseCaseStep()
		{
            CheckIfTestShouldBeIgnored();
            var businessObject = TestUtilsUseCaseStep.CreateSavedUseCaseStep();
            
            businessObject.MarkForDelete();
            businessObject.Save();
            
            try
            {
                // Assert.Fail throws an NUnit assertion exception that the catch below does not
                // handle, so the test fails if loading a deleted step does not throw.
                Broker.GetBusinessObject<UseCaseStep>(businessObject.ID);
                Assert.Fail("expected Err");
            }
            catch (BusObjDeleteConcurrencyControlException e)
            {
                StringAssert.Contains("A Error has occured since the object you are trying to refresh has been deleted by another user", e.Message);
                // The message must name the class, which shows the failure comes from the missing
                // UseCaseStep row and not from some other lookup.
                StringAssert.Contains("There are no records in the database for the Class: UseCaseStep", e.Message);
            }           
		}

        [Test]
        public void Test_UpdateUseCaseStep()
        {
            CheckIfTestShouldBeIgnored();
            var originalObject = TestUtilsUseCaseStep.CreateSavedUseCaseStep();
            
            // Expected values are kept as object and cast to each property's type only when
            // assigned; UseCaseID is left alone because its read-write rule is WriteOnce.
            object expectedStepNumber = TestUtils.GetRandomInt();
            originalObject.StepNumber = (int)expectedStepNumber;
            object expectedStepDescription = TestUtils.GetRandomString();
            originalObject.StepDescription = (string)expectedStepDescription;
            object expectedUserLastUpdated = TestUtils.GetRandomString();
            originalObject.UserLastUpdated = (string)expectedUserLastUpdated;
            object expectedDateTimeLastUpdated = TestUtils.GetRandomDate();
            originalObject.DateTimeLastUpdated = (DateTime)expectedDateTimeLastUpdated;
            
            originalObject.Save();

            // Dropping the cached objects and waiting for collection means the load below has to
            // rebuild the step from what Save wrote, so unsaved changes cannot make the test pass.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            
            UseCaseStep loadedClassA = Broker.GetBusinessObject<UseCaseStep>(originalObject.ID);

            Assert.AreEqual(expectedStepNumber, loadedClassA.StepNumber);
            Assert.AreEqual(expectedStepDescription, loadedClassA.StepDescription);
            Assert.AreEqual(expectedUserLastUpdated, loadedClassA.UserLastUpdated);
            Assert.AreEqual(expectedDateTimeLastUpdated, loadedClassA.DateTimeLastUpdated);
        }

		[Test]
        public void Test_PropertyGetters() 
		{
            CheckIfTestShouldBeIgnored();
            UseCaseStep businessObject = new UseCaseStep();

            // The ID is taken from a saved UseCase, so the step points at a use case that really
            // exists in the store.
            object expectedUseCaseID = TestUtilsUseCase.CreateSavedUseCase().UseCaseID;
            businessObject.UseCaseID = (Guid)expectedUseCaseID;
            object expectedStepNumber = TestUtils.GetRandomInt();
            businessObject.StepNumber = (int)expectedStepNumber;
            object expectedStepDescription = TestUtils.GetRandomString();
            businessObject.StepDescription = (string)expectedStepDescription;
            object expectedUserLastUpdated = TestUtils.GetRandomString();
            businessObject.UserLastUpdated = (string)expectedUserLastUpdated;
            object expectedDateTimeLastUpdated = TestUtils.GetRandomDate();
            businessObject.DateTimeLastUpdated = (DateTime)expectedDateTimeLastUpdated;

            Assert.AreEqual(expectedUseCaseID, businessObject.UseCaseID);
            Assert.AreEqual(expectedStepNumber, businessObject.StepNumber);
            Assert.AreEqual(expectedStepDescription, businessObject.StepDescription);
            Assert.AreEqual(expectedUserLastUpdated, businessObject.UserLastUpdated);
            Assert.AreEqual(expectedDateTimeLastUpdated, businessObject.DateTimeLastUpdated);
		}

        [Test]
        public void Test_PropertyGettersUseCorrectPropertyNames()
        {
            CheckIfTestShouldBeIgnored();
            UseCaseStep businessObject = new UseCaseStep();

            object expectedUseCaseID = TestUtilsUseCase.CreateSavedUseCase().UseCaseID;
            businessObject.UseCaseID = (Guid)expectedUseCaseID;
            object expectedStepNumber = TestUtils.GetRandomInt();
            businessObject.StepNumber = (int)expectedStepNumber;
            object expectedStepDescription = TestUtils.GetRandomString();
            businessObject.StepDescription = (string)expectedStepDescription;
            object expectedUserLastUpdated = TestUtils.GetRandomString();
            businessObject.UserLastUpdated = (string)expectedUserLastUpdated;
            object expectedDateTimeLastUpdated = TestUtils.GetRandomDate();
            businessObject.DateTimeLastUpdated = (DateTime)expectedDateTimeLastUpdated;

            // Reading by string name checks that the typed setters write to the properties named
            // in the class definition.
            Assert.AreEqual(expectedUseCaseID, businessObject.GetPropertyValue("UseCaseID"));
            Assert.AreEqual(expectedStepNumber, businessObject.GetPropertyValue("StepNumber"));
            Assert.AreEqual(expectedStepDescription, businessObject.GetPropertyValue("StepDescription"));
            Assert.AreEqual(expectedUserLastUpdated, businessObject.GetPropertyValue("UserLastUpdated"));
            Assert.AreEqual(expectedDateTimeLastUpdated, businessObject.GetPropertyValue("DateTimeLastUpdated"));
        }


        [Test]
        public void Test_PropertySettersUseCorrectPropertyNames()
        {
            CheckIfTestShouldBeIgnored();
            UseCaseStep businessObject = new UseCaseStep();

            object expectedUseCaseID = TestUtilsUseCase.CreateSavedUseCase().UseCaseID;
            // This reverses the previous test: writing by name and reading through the typed
            // getters checks that the getters use the same property names.
            businessObject.SetPropertyValue("UseCaseID", expectedUseCaseID);
            object expectedStepNumber = TestUtils.GetRandomInt();
            businessObject.SetPropertyValue("StepNumber", expectedStepNumber);
            object expectedStepDescription = TestUtils.GetRandomString();
            businessObject.SetPropertyValue("StepDescription", expectedStepDescription);
            object expectedUserLastUpdated = TestUtils.GetRandomString();
            businessObject.SetPropertyValue("UserLastUpdated", expectedUserLastUpdated);
            object expectedDateTimeLastUpdated = TestUtils.GetRandomDate();
            businessObject.SetPropertyValue("DateTimeLastUpdated", expectedDateTimeLastUpdated);

            Assert.AreEqual(expectedUseCaseID, businessObject.UseCaseID);
            Assert.AreEqual(expectedStepNumber, businessObject.StepNumber);
            Assert.AreEqual(expectedStepDescription, businessObject.StepDescription);
            Assert.AreEqual(expectedUserLastUpdated, businessObject.UserLastUpdated);
            Assert.AreEqual(expectedDateTimeLastUpdated, businessObject.DateTimeLastUpdated);
        }


        [Test]
        public void Test_SetPropertyValue_Null() {
            CheckIfTestShouldBeIgnored();
            // Despite its name, this test sets nothing to null; it saves an already saved step,
            // empties the cache and reloads it, and passes as long as no step throws.
            UseCaseStep businessObject = TestUtilsUseCaseStep.CreateSavedUseCaseStep();
		    
            businessObject.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            Broker.GetBusinessObject<UseCaseStep>(businessObject.ID);
        }

        [Test]
        public void Test_NotSettingCompulsoryPropertiesThrowsException()
        {
            CheckIfTestShouldBeIgnored();
            // A second fresh in-memory accessor replaces the one SetupTest installed, so Save has
            // nothing existing to run against.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            var businessObject = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
            // Every property, including the generated key, is cleared, so validation should report
            // all six properties as missing at once.
            businessObject.UseCaseStepID = null;
                businessObject.UseCaseID = null;
                businessObject.StepNumber = null;
                businessObject.StepDescription = null;
                businessObject.UserLastUpdated = null;
                businessObject.DateTimeLastUpdated = null;
            
            try
            {
                businessObject.Save();
                Assert.Fail("Should throw an exception when compulsory properties are null");
            }
            catch (BusObjectInAnInvalidStateException ex)
            {
                // Each fragment starts part-way into the message and uses the display label, which
                // puts spaces into the property name, for example Use Case Step ID for
                // UseCaseStepID.
                StringAssert.Contains("Use Case Step ID' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Use Case ID' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Step Number' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Step Description' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("User Last Updated' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Date Time Last Updated' is a compulsory field and has no value", ex.Message);
            }
        }

        [Test]
        public void Test_ReadWriteRules() {
            CheckIfTestShouldBeIgnored();
            // The collection that includes inheritance is used, so the lookups also find
            // properties defined on a parent class definition.
            ClassDef classDef = ClassDef.Get<UseCaseStep>();
		    
            // The key can be written only while the object is new and UseCaseID only once; the
            // other four properties can be changed at any time.
            Assert.AreEqual("WriteNew", classDef.PropDefColIncludingInheritance["UseCaseStepID"].ReadWriteRule.ToString());
            Assert.AreEqual("WriteOnce", classDef.PropDefColIncludingInheritance["UseCaseID"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["StepNumber"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["StepDescription"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["UserLastUpdated"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["DateTimeLastUpdated"].ReadWriteRule.ToString()); 
        }

        [Test]
        public void Test_NonIDPrimaryKey_ChecksForUniqueness()
        {
            CheckIfTestShouldBeIgnored();
        }

		#endregion

		[Test]
		public void Test_LoadThroughSingleRelationship_UseCase()
		{
            CheckIfTestShouldBeIgnored();
            BORegistry.DataAccessor = new DataAccessorInMemory();
            var useCaseStep = TestUtilsUseCaseStep.CreateSavedUseCaseStep();
            // The related UseCase is read before the cache is cleared, so the first assertion
            // compares an instance from before the reload with the one reached afterwards.
            var relatedUseCase = useCaseStep.UseCase;

            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();

            // Loading the use case and the step separately, and then following the step's
            // relationship, checks that the relationship finds the same use case by its key.
            var loadedUseCase = Broker.GetBusinessObject<UseCase>(relatedUseCase.ID);
            var loadedUseCaseStep = Broker.GetBusinessObject<UseCaseStep>(useCaseStep.ID);
            // All three comparisons use Assert.AreEqual, so the use case from before the reload,
            // the one loaded directly and the one reached through the reloaded step must all be
            // equal.
            Assert.AreEqual(relatedUseCase, loadedUseCaseStep.UseCase);
            Assert.AreEqual(loadedUseCase, loadedUseCaseStep.UseCase);
            Assert.AreEqual(loadedUseCase, useCaseStep.UseCase);
		}


	[TestFixtureSetUp]
	public  void SetupTestFixture(){
	}
	
	
	/// <summary>
	///  Test ToString
	/// </summary>
	[Test]
	public void Test_ToString()
	{
		
		// Unlike the other tests, this one does not consult the ignore list or reload the class
		// definitions, so it relies on those loaded by the fixture setup.
		UseCaseStep UseCaseStep = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
		string toString = UseCaseStep.ToString();

		// ToString is expected to return StepDescription exactly, with no other text added.
		Assert.AreEqual(UseCaseStep.StepDescription, toString);
	}

	}
}
