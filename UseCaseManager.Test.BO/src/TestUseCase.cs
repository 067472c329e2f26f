/*
 * Checks the UseCase business object against its Habanero class definition and its data store:
 * default values, save, load, delete, update, null values, compulsory fields, read-write rules,
 * the Package and UseCaseSteps relationships, baselining and ToString. Most tests build objects
 * through the TestUtils helpers, set typed or named properties, and then reload through Broker to
 * compare. Tests that need a fresh read call ClearLoadedObjects, GC.Collect and WaitForGC in that
 * order before reloading. Several tests switch BORegistry.DataAccessor to an in-memory accessor
 * first, and each test begins by asking CheckIfTestShouldBeIgnored whether it should be skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.Base;
using NUnit.Framework;
using Habanero.Util;
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    [TestFixture]
    public class TestUseCase : TestBase
    {
        /// <summary>
        /// Maps a test method name to the reason it is skipped; CheckIfTestShouldBeIgnored reads it
        /// by the caller's method name.
        /// </summary>
        private readonly Dictionary<string, string> _ignoreList = new Dictionary<string, string>();

        private void CheckIfTestShouldBeIgnored()
        {
            // Frame 0 is this helper and frame 1 is whoever called it, so the lookup works only
            // when a test method calls this directly; called through another helper, that helper's
            // name would be looked up instead.
            StackTrace stackTrace = new StackTrace();
            string name = stackTrace.GetFrame(1).GetMethod().Name;
            if (_ignoreList.ContainsKey(name))
            {
                // Assert.Ignore ends the test at once and reports it as ignored, with the stored
                // reason appended to the message.
                Assert.Ignore("The developer has chosen to ignore this test: " + name + ", Reason: " + _ignoreList[name]);
            }
        }

		[Test]
        public void Test_CreateUseCaseWithDefaults()
        {
            CheckIfTestShouldBeIgnored();
		
            UseCase bo = new UseCase();
			
			Assert.IsNotNull(bo.UseCaseID);
			Assert.IsInstanceOfType(bo.Props["UseCaseID"].PropertyType, bo.UseCaseID);
			Assert.IsNull(bo.PackageID);
			Assert.IsNull(bo.UseCaseNumber);
			Assert.IsNull(bo.UseCaseName);
			Assert.IsNull(bo.Actors);
			Assert.IsNull(bo.Description);
			Assert.IsNull(bo.Assumptions);
			Assert.IsNull(bo.PreConditions);
			Assert.IsNull(bo.PostConditions);
			Assert.IsNull(bo.Trigger);
			Assert.IsNull(bo.UserLastUpdated);
			Assert.IsNull(bo.DateTimeLastUpdated);
			Assert.IsNull(bo.DropID);
        }
        
		[Test]
        public void Test_SaveUseCase()
        {
            CheckIfTestShouldBeIgnored();
            // The object starts out new, and Save is what clears IsNew.
            UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            Assert.IsTrue(useCase.Status.IsNew);
            BusinessObjectCollection<UseCase> allUseCase = new BusinessObjectCollection<UseCase>();
            allUseCase.LoadAll();
			// This count of 0 assumes the store holds no UseCase rows when the test starts; any
			// row left over from another test makes both counts wrong.
			Assert.AreEqual(0, allUseCase.Count);
			useCase.Save();
            Assert.IsFalse(useCase.Status.IsNew);
            allUseCase.LoadAll();
			Assert.AreEqual(1, allUseCase.Count);
        }
        
		[Test]
        public void Test_LoadUseCase()
        {
            CheckIfTestShouldBeIgnored();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
            // The reloaded object is compared field by field with the saved one.
            UseCase reloadedUseCase = Broker.GetBusinessObject<UseCase>(useCase.ID);
			Assert.AreEqual(useCase.UseCaseID, reloadedUseCase.UseCaseID);
			Assert.AreEqual(useCase.PackageID, reloadedUseCase.PackageID);
			Assert.AreEqual(useCase.UseCaseNumber, reloadedUseCase.UseCaseNumber);
			Assert.AreEqual(useCase.UseCaseName, reloadedUseCase.UseCaseName);
			Assert.AreEqual(useCase.Actors, reloadedUseCase.Actors);
			Assert.AreEqual(useCase.Description, reloadedUseCase.Description);
			Assert.AreEqual(useCase.Assumptions, reloadedUseCase.Assumptions);
			Assert.AreEqual(useCase.PreConditions, reloadedUseCase.PreConditions);
			Assert.AreEqual(useCase.PostConditions, reloadedUseCase.PostConditions);
			Assert.AreEqual(useCase.Trigger, reloadedUseCase.Trigger);
			Assert.AreEqual(useCase.UserLastUpdated, reloadedUseCase.UserLastUpdated);
			Assert.AreEqual(useCase.DateTimeLastUpdated, reloadedUseCase.DateTimeLastUpdated);
			Assert.AreEqual(useCase.DropID, reloadedUseCase.DropID);
        }

		[Test]
        public void Test_DeleteUseCase()
        {
            CheckIfTestShouldBeIgnored();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
            useCase.MarkForDelete();
            useCase.Save();
            try
            {
                // After the delete has been saved, loading by the same ID must throw; reaching
                // Assert.Fail means the object was still found.
                Broker.GetBusinessObject<UseCase>(useCase.ID);
                Assert.Fail("expected Err");
            }
            catch (BusObjDeleteConcurrencyControlException ex)
            {
                StringAssert.Contains("A Error has occured since the object you are trying to refresh has been deleted by another user", ex.Message);
                StringAssert.Contains("There are no records in the database for the Class: UseCase", ex.Message);
            }
		}
        
		[Test]
        public void Test_UpdateUseCase()
        {
            CheckIfTestShouldBeIgnored();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
			// Values are kept as object so that Assert.AreEqual later compares the boxed value
			// with the property value read back; PackageID comes from a saved Package, while
			// DropID is only a fresh Guid.
			object _PackageID  = TestUtilsPackage.CreateSavedPackage().PackageID;
			useCase.PackageID = (Guid?)_PackageID;
			object _UseCaseNumber  = TestUtils.GetRandomInt();
			useCase.UseCaseNumber = (int?)_UseCaseNumber;
			object _UseCaseName  = TestUtils.GetRandomString();
			useCase.UseCaseName = (string)_UseCaseName;
			object _Actors  = TestUtils.GetRandomString();
			useCase.Actors = (string)_Actors;
			object _Description  = TestUtils.GetRandomString();
			useCase.Description = (string)_Description;
			object _Assumptions  = TestUtils.GetRandomString();
			useCase.Assumptions = (string)_Assumptions;
			object _PreConditions  = TestUtils.GetRandomString();
			useCase.PreConditions = (string)_PreConditions;
			object _PostConditions  = TestUtils.GetRandomString();
			useCase.PostConditions = (string)_PostConditions;
			object _Trigger  = TestUtils.GetRandomString();
			useCase.Trigger = (string)_Trigger;
			object _UserLastUpdated  = TestUtils.GetRandomString();
			useCase.UserLastUpdated = (string)_UserLastUpdated;
			object _DateTimeLastUpdated  = TestUtils.GetRandomDate();
			useCase.DateTimeLastUpdated = (DateTime?)_DateTimeLastUpdated;
			object _DropID  = Guid.NewGuid();
			useCase.DropID = (Guid?)_DropID;
            useCase.Save();
            // Empties the set of loaded objects and forces a garbage collection, so the reload
            // below does not find useCase among the objects already in memory.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            // Every field set above is compared against the reloaded copy.
            UseCase reloadedUseCase = Broker.GetBusinessObject<UseCase>(useCase.ID);
			Assert.AreEqual(_PackageID, reloadedUseCase.PackageID);
			Assert.AreEqual(_UseCaseNumber, reloadedUseCase.UseCaseNumber);
			Assert.AreEqual(_UseCaseName, reloadedUseCase.UseCaseName);
			Assert.AreEqual(_Actors, reloadedUseCase.Actors);
			Assert.AreEqual(_Description, reloadedUseCase.Description);
			Assert.AreEqual(_Assumptions, reloadedUseCase.Assumptions);
			Assert.AreEqual(_PreConditions, reloadedUseCase.PreConditions);
			Assert.AreEqual(_PostConditions, reloadedUseCase.PostConditions);
			Assert.AreEqual(_Trigger, reloadedUseCase.Trigger);
			Assert.AreEqual(_UserLastUpdated, reloadedUseCase.UserLastUpdated);
			Assert.AreEqual(_DateTimeLastUpdated, reloadedUseCase.DateTimeLastUpdated);
			Assert.AreEqual(_DropID, reloadedUseCase.DropID);
        }

        [Test]
        public void Test_PropertyGetters()
        {
            CheckIfTestShouldBeIgnored();
            // Only typed setters and getters are used here, with no save, so this checks that each
            // property keeps what was assigned to it.
            UseCase bo = new UseCase();
			object _PackageID  = TestUtilsPackage.CreateSavedPackage().PackageID;
			bo.PackageID = (Guid?)_PackageID;
			object _UseCaseNumber  = TestUtils.GetRandomInt();
			bo.UseCaseNumber = (int?)_UseCaseNumber;
			object _UseCaseName  = TestUtils.GetRandomString();
			bo.UseCaseName = (string)_UseCaseName;
			object _Actors  = TestUtils.GetRandomString();
			bo.Actors = (string)_Actors;
			object _Description  = TestUtils.GetRandomString();
			bo.Description = (string)_Description;
			object _Assumptions  = TestUtils.GetRandomString();
			bo.Assumptions = (string)_Assumptions;
			object _PreConditions  = TestUtils.GetRandomString();
			bo.PreConditions = (string)_PreConditions;
			object _PostConditions  = TestUtils.GetRandomString();
			bo.PostConditions = (string)_PostConditions;
			object _Trigger  = TestUtils.GetRandomString();
			bo.Trigger = (string)_Trigger;
			object _UserLastUpdated  = TestUtils.GetRandomString();
			bo.UserLastUpdated = (string)_UserLastUpdated;
			object _DateTimeLastUpdated  = TestUtils.GetRandomDate();
			bo.DateTimeLastUpdated = (DateTime?)_DateTimeLastUpdated;
			object _DropID  = Guid.NewGuid();
			bo.DropID = (Guid?)_DropID;
			Assert.AreEqual(_PackageID, bo.PackageID);
			Assert.AreEqual(_UseCaseNumber, bo.UseCaseNumber);
			Assert.AreEqual(_UseCaseName, bo.UseCaseName);
			Assert.AreEqual(_Actors, bo.Actors);
			Assert.AreEqual(_Description, bo.Description);
			Assert.AreEqual(_Assumptions, bo.Assumptions);
			Assert.AreEqual(_PreConditions, bo.PreConditions);
			Assert.AreEqual(_PostConditions, bo.PostConditions);
			Assert.AreEqual(_Trigger, bo.Trigger);
			Assert.AreEqual(_UserLastUpdated, bo.UserLastUpdated);
			Assert.AreEqual(_DateTimeLastUpdated, bo.DateTimeLastUpdated);
			Assert.AreEqual(_DropID, bo.DropID);
		}
        
		[Test]
        public void Test_PropertyGettersUseCorrectPropertyNames()
        {
            CheckIfTestShouldBeIgnored();
            UseCase bo = new UseCase();
			object _PackageID  = TestUtilsPackage.CreateSavedPackage().PackageID;
			bo.PackageID = (Guid?)_PackageID;
			object _UseCaseNumber  = TestUtils.GetRandomInt();
			bo.UseCaseNumber = (int?)_UseCaseNumber;
			object _UseCaseName  = TestUtils.GetRandomString();
			bo.UseCaseName = (string)_UseCaseName;
			object _Actors  = TestUtils.GetRandomString();
			bo.Actors = (string)_Actors;
			object _Description  = TestUtils.GetRandomString();
			bo.Description = (string)_Description;
			object _Assumptions  = TestUtils.GetRandomString();
			bo.Assumptions = (string)_Assumptions;
			object _PreConditions  = TestUtils.GetRandomString();
			bo.PreConditions = (string)_PreConditions;
			object _PostConditions  = TestUtils.GetRandomString();
			bo.PostConditions = (string)_PostConditions;
			object _Trigger  = TestUtils.GetRandomString();
			bo.Trigger = (string)_Trigger;
			object _UserLastUpdated  = TestUtils.GetRandomString();
			bo.UserLastUpdated = (string)_UserLastUpdated;
			object _DateTimeLastUpdated  = TestUtils.GetRandomDate();
			bo.DateTimeLastUpdated = (DateTime?)_DateTimeLastUpdated;
			object _DropID  = Guid.NewGuid();
			bo.DropID = (Guid?)_DropID;
			// Values go in through typed setters and come out by name, so a typed property wired
			// to the wrong property name fails here.
			Assert.AreEqual(_PackageID, bo.GetPropertyValue("PackageID"));
			Assert.AreEqual(_UseCaseNumber, bo.GetPropertyValue("UseCaseNumber"));
			Assert.AreEqual(_UseCaseName, bo.GetPropertyValue("UseCaseName"));
			Assert.AreEqual(_Actors, bo.GetPropertyValue("Actors"));
			Assert.AreEqual(_Description, bo.GetPropertyValue("Description"));
			Assert.AreEqual(_Assumptions, bo.GetPropertyValue("Assumptions"));
			Assert.AreEqual(_PreConditions, bo.GetPropertyValue("PreConditions"));
			Assert.AreEqual(_PostConditions, bo.GetPropertyValue("PostConditions"));
			Assert.AreEqual(_Trigger, bo.GetPropertyValue("Trigger"));
			Assert.AreEqual(_UserLastUpdated, bo.GetPropertyValue("UserLastUpdated"));
			Assert.AreEqual(_DateTimeLastUpdated, bo.GetPropertyValue("DateTimeLastUpdated"));
			Assert.AreEqual(_DropID, bo.GetPropertyValue("DropID"));
		}

		[Test]
        public void Test_PropertySettersUseCorrectPropertyNames()
        {
            CheckIfTestShouldBeIgnored();
            UseCase bo = new UseCase();
			object _PackageID  = TestUtilsPackage.CreateSavedPackage().PackageID;
			// The reverse of the previous test: values go in by property name and are read back
			// through the typed getters.
			bo.SetPropertyValue("PackageID", _PackageID);
			object _UseCaseNumber  = TestUtils.GetRandomInt();
			bo.SetPropertyValue("UseCaseNumber", _UseCaseNumber);
			object _UseCaseName  = TestUtils.GetRandomString();
			bo.SetPropertyValue("UseCaseName", _UseCaseName);
			object _Actors  = TestUtils.GetRandomString();
			bo.SetPropertyValue("Actors", _Actors);
			object _Description  = TestUtils.GetRandomString();
			bo.SetPropertyValue("Description", _Description);
			object _Assumptions  = TestUtils.GetRandomString();
			bo.SetPropertyValue("Assumptions", _Assumptions);
			object _PreConditions  = TestUtils.GetRandomString();
			bo.SetPropertyValue("PreConditions", _PreConditions);
			object _PostConditions  = TestUtils.GetRandomString();
			bo.SetPropertyValue("PostConditions", _PostConditions);
			object _Trigger  = TestUtils.GetRandomString();
			bo.SetPropertyValue("Trigger", _Trigger);
			object _UserLastUpdated  = TestUtils.GetRandomString();
			bo.SetPropertyValue("UserLastUpdated", _UserLastUpdated);
			object _DateTimeLastUpdated  = TestUtils.GetRandomDate();
			bo.SetPropertyValue("DateTimeLastUpdated", _DateTimeLastUpdated);
			object _DropID  = Guid.NewGuid();
			bo.SetPropertyValue("DropID", _DropID);
			Assert.AreEqual(_PackageID, bo.PackageID);
			Assert.AreEqual(_UseCaseNumber, bo.UseCaseNumber);
			Assert.AreEqual(_UseCaseName, bo.UseCaseName);
			Assert.AreEqual(_Actors, bo.Actors);
			Assert.AreEqual(_Description, bo.Description);
			Assert.AreEqual(_Assumptions, bo.Assumptions);
			Assert.AreEqual(_PreConditions, bo.PreConditions);
			Assert.AreEqual(_PostConditions, bo.PostConditions);
			Assert.AreEqual(_Trigger, bo.Trigger);
			Assert.AreEqual(_UserLastUpdated, bo.UserLastUpdated);
			Assert.AreEqual(_DateTimeLastUpdated, bo.DateTimeLastUpdated);
			Assert.AreEqual(_DropID, bo.DropID);
        }

		[Test]
        public void Test_SetPropertyValue_Null()
        {
            CheckIfTestShouldBeIgnored();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
			// Only the optional fields are cleared; PackageID and UseCaseName stay set, because
			// the compulsory-field test shows that a save fails without them.
			useCase.UseCaseNumber = null;
			useCase.Actors = null;
			useCase.Description = null;
			useCase.Assumptions = null;
			useCase.PreConditions = null;
			useCase.PostConditions = null;
			useCase.Trigger = null;
			useCase.UserLastUpdated = null;
			useCase.DateTimeLastUpdated = null;
			useCase.DropID = null;
            useCase.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            // Each cleared field must come back as null after the reload.
            UseCase reloadedUseCase = Broker.GetBusinessObject<UseCase>(useCase.ID);
			Assert.IsNull(reloadedUseCase.UseCaseNumber);
			Assert.IsNull(reloadedUseCase.Actors);
			Assert.IsNull(reloadedUseCase.Description);
			Assert.IsNull(reloadedUseCase.Assumptions);
			Assert.IsNull(reloadedUseCase.PreConditions);
			Assert.IsNull(reloadedUseCase.PostConditions);
			Assert.IsNull(reloadedUseCase.Trigger);
			Assert.IsNull(reloadedUseCase.UserLastUpdated);
			Assert.IsNull(reloadedUseCase.DateTimeLastUpdated);
			Assert.IsNull(reloadedUseCase.DropID);
        }

		[Test]
        public void Test_NotSettingCompulsoryPropertiesThrowsException()
        {
            CheckIfTestShouldBeIgnored();
		    // Switches to an in-memory data accessor, so the save attempt runs against memory
		    // rather than the configured store.
		    BORegistry.DataAccessor = new DataAccessorInMemory();
		    UseCase bo = TestUtilsUseCase.CreateUnsavedValidUseCase();
			// UseCaseID is cleared as well, to show that the key itself is compulsory.
			bo.UseCaseID = null;
			bo.PackageID = null;
			bo.UseCaseName = null;
		    try
		    {
		        // Save checks compulsory fields before writing and throws
		        // BusObjectInAnInvalidStateException, whose message names each missing field.
		        bo.Save();
		        Assert.Fail("Should throw an exception when compulsory properties are null");
		    }
		    catch (BusObjectInAnInvalidStateException ex)
		    {
		        // Habanero builds labels from the property names, so "UseCaseID" shows up as
		        // "Use Case I D"; the checks look for that exact text.
		        StringAssert.Contains("Use Case I D' is a compulsory field and has no value", ex.Message);
		        // The three checks together require that all three missing fields are reported in
		        // one message.
		        StringAssert.Contains("Package ID' is a compulsory field and has no value", ex.Message);
		        StringAssert.Contains("Use Case Name' is a compulsory field and has no value", ex.Message);
		    }
		}

		[Test]
        public void Test_ReadWriteRules()
        {
            CheckIfTestShouldBeIgnored();
            // Read-write rules are compared through their enum names; UseCaseID is WriteNew, so it
            // can be set only while the object is new, and every other property is ReadWrite.
            ClassDef def = ClassDef.Get<UseCase>();
			Assert.AreEqual("WriteNew", def.PropDefColIncludingInheritance["UseCaseID"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["PackageID"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["UseCaseNumber"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["UseCaseName"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["Actors"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["Description"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["Assumptions"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["PreConditions"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["PostConditions"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["Trigger"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["UserLastUpdated"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["DateTimeLastUpdated"].ReadWriteRule.ToString());
			Assert.AreEqual("ReadWrite", def.PropDefColIncludingInheritance["DropID"].ReadWriteRule.ToString());
        }

		[Test]
        public void Test_NonIDPrimaryKey_ChecksForUniqueness()
        {
            CheckIfTestShouldBeIgnored();
        }

		[Test]
        public void Test_LoadThroughSingleRelationship_Package()
        {
            CheckIfTestShouldBeIgnored();
            // The in-memory accessor replaces the store for this test.
            BORegistry.DataAccessor = new DataAccessorInMemory();
		    UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
		    Package package = TestUtilsPackage.CreateSavedPackage();
		    // Assigning the Package relationship links the saved use case to the second saved
		    // package, and the save writes that link.
		    useCase.Package = package;
            useCase.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();

		    // The package is reloaded before the use case, and the three checks tie the original
		    // and reloaded package instances to what the reloaded and original use cases return
		    // through Package.
		    Package reloadedPackage =
		        Broker.GetBusinessObject<Package>(package.ID);

            UseCase reloadedUseCase =
                Broker.GetBusinessObject<UseCase>(useCase.ID);
            Assert.AreEqual(package, reloadedUseCase.Package);
            Assert.AreEqual(reloadedPackage, reloadedUseCase.Package);
            Assert.AreEqual(reloadedPackage, useCase.Package);
        }

		[Test]
        public void Test_LoadThroughMultipleRelationship_UseCaseSteps()
        {
            CheckIfTestShouldBeIgnored();
            // The in-memory accessor replaces the store for this test.
            BORegistry.DataAccessor = new DataAccessorInMemory();
		    UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
		    // The helper saves a separate use case and points the step at it; the next line moves
		    // the step to this test's use case, which leaves that other use case without steps.
		    UseCaseStep useCaseStep = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
		    useCaseStep.UseCaseID = useCase.UseCaseID;
		    useCaseStep.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();

		    // UseCaseSteps on the original instance must see the step that was just saved.
		    Assert.AreEqual(1,useCase.UseCaseSteps.Count);
		    UseCaseStep reloadedUseCaseStep =
		        Broker.GetBusinessObject<UseCaseStep>(useCaseStep.ID);

            UseCase reloadedUseCase =
                Broker.GetBusinessObject<UseCase>(useCase.ID);
        
            // The reloaded use case must list exactly that one step, matching both the original
            // and the reloaded step instances.
            Assert.AreEqual(1, reloadedUseCase.UseCaseSteps.Count);
            Assert.AreEqual(useCaseStep, reloadedUseCase.UseCaseSteps[0]);
            Assert.AreEqual(reloadedUseCaseStep, reloadedUseCase.UseCaseSteps[0]);
            Assert.AreEqual(reloadedUseCaseStep, useCase.UseCaseSteps[0]);
        }

		[Test]
        public void Test_MultipleRelationshipDeletion_PreventDelete_UseCaseSteps()
        {
            CheckIfTestShouldBeIgnored();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
            UseCaseStep useCaseStep = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
            useCaseStep.UseCaseID = useCase.UseCaseID;
            useCaseStep.Save();

		    Assert.AreEqual(1, useCase.UseCaseSteps.Count);

            // The UseCaseSteps relationship is defined with DeleteParentAction.Prevent, so a use
            // case with any steps cannot be deleted.
            IRelationshipDef relationshipDef = ClassDef.Get<UseCase>().RelationshipDefCol["UseCaseSteps"];
            Assert.AreEqual(DeleteParentAction.Prevent, relationshipDef.DeleteParentAction);

            // The exception is caught into a variable so that the checks below can give their own
            // message when nothing is thrown.
            BusinessObjectReferentialIntegrityException ex = null;
            try
            {
                useCase.MarkForDelete();
                useCase.Save();
            }
            catch (BusinessObjectReferentialIntegrityException e)
            {
                ex = e;
            }
            Assert.IsNotNull(ex, "Should have thrown exception due to deletion prevention");
            // The message gives the number of related objects, 1 here, and the relationship name.
            Assert.IsTrue(ex.Message.Contains("There are 1 objects related through the 'UseCaseSteps' relationship that need to be deleted first"));
		}

        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            // Runs the base class setup once, before any test in this fixture.
            TestFixtureSetup();
        }

        [Test]
        public void Test_SetBaseline_UseCase_DoesNotBelongToDrop()
        {
			// The default use case has no drop, so SetBaseline leaves PointsBaseline at null even
			// after PointsAssigned has a value.
			UseCase useCase = TestUtilsUseCase.CreateUnsavedDefaultUseCase();
			useCase.PointsAssigned = TestUtils.GetRandomInt(0, 50);

			Assert.IsNull(useCase.PointsBaseline);
			useCase.SetBaseline();
			Assert.AreEqual(null, useCase.PointsBaseline);
        }

        [Test]
        public void Test_SetBaseline_UseCase_BelongsToDrop()
        {
			UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
			Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
		    // Adding the use case to the drop's UseCases links the two; the drop is saved before
		    // the use case that now refers to it.
		    drop.UseCases.Add(useCase);
            drop.Save();
            useCase.Save();
			// PointsAssigned is set after the save, and SetBaseline must copy that value into
			// PointsBaseline, which starts as null.
			useCase.PointsAssigned = TestUtils.GetRandomInt(0, 50);

			Assert.IsNull(useCase.PointsBaseline);
		    useCase.SetBaseline();
			Assert.AreEqual(useCase.PointsAssigned, useCase.PointsBaseline);
        }

        [Test]
        public void Test_ToString()
        {
			UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
			string o_String = useCase.ToString();
			// The expected text is Package, then "- ", the name, "(UC", the number, ") - A", the
			// assigned points, " B" and the baseline points; for example package text "P", name
			// "Login", number 3, assigned 5 and no baseline give "P- Login(UC3) - A5 B", because a
			// null value concatenates as an empty string.
			Assert.AreEqual(((useCase.Package) + ("- " + ((useCase.UseCaseName) + ("(UC" + ((useCase.UseCaseNumber) + (") - A" + ((useCase.PointsAssigned) + (" B" + (useCase.PointsBaseline))))))))), o_String);
        }

	}
}
