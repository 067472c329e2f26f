/*
 * Exercises the Project business object through the Habanero persistence layer with NUnit. Each
 * test builds objects through the TestUtils factories, saves them, then reloads or queries them
 * and asserts on stored values, class-definition rules, relationship behaviour, baselining and
 * plotted point series. Tests that call CheckIfTestShouldBeIgnored first look up their own method
 * name in _ignoreList and are skipped when it is listed. Several tests clear BusinessObjectManager
 * and force a garbage collection between saving and loading. Some tests swap
 * BORegistry.DataAccessor for an in-memory store before building any objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.DB;
using NUnit.Framework;
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// This is a test class for <see cref="Project"/> class
    /// This test class attempts to test the generated code for 
    /// the <see cref="Project"/> class.
    /// </summary>
    [TestFixture]
    public class TestProject : TestBase
    {
        /// <summary>
        /// Maps a test method name to the reason that test is skipped. CheckIfTestShouldBeIgnored
        /// reads it by the caller's method name, so keys must match test method names exactly.
        /// </summary>
        private readonly Dictionary<string, string> _ignoreList = new Dictionary<string, string>();

        /// <summary>
        /// Runs once before any test in the fixture and hands over to the base class setup.
        /// </summary>
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            TestFixtureSetup();
        }

        

		/// <summary>
		/// ToString is expected to return the project name unchanged.
		/// </summary>
		[Test]
        public void Test_ToString()
        {
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateUnsavedValidProject();
            // ----------
            // Execute
            // ----------
            string projectStr = project.ToString();
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(project.ProjectName, projectStr);
        }

        /// <summary>
        /// Builds the chain Project, Release, Drop and UseCase in memory and saves it from the
        /// project. It then checks that baselining copies the use case's assigned points into its
        /// baseline.
        /// </summary>
        [Test]
        public void Test_SetBaseline_NoPreviousBaseline_OneInstanceOfEachClass()
        {
            // ---------------
            // Test set-up
            // ---------------
            Project aProject = TestUtilsProject.CreateUnsavedValidProject();
            Release aRelease = TestUtilsRelease.CreateUnsavedValidRelease();
            Drop aDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            UseCase aUseCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            // The points are random between 0 and 50, so the assertion compares whatever
            // SetBaseline copied against a value that changes from run to run.
            int random = TestUtils.GetRandomInt(0, 50);
            aUseCase.PointsAssigned = random;
            // Children are attached bottom up by adding each one to its parent's relationship
            // collection, all before the single project save.
            aDrop.UseCases.Add(aUseCase);
            aRelease.Drops.Add(aDrop);
            aProject.Releases.Add(aRelease);
            aProject.Save();
            // These counts confirm that each collection holds exactly the one child added before
            // baselining is tested.
            Assert.AreEqual(1, aProject.Releases.Count);
            Assert.AreEqual(1, aRelease.Drops.Count);
            Assert.AreEqual(1, aDrop.UseCases.Count);
            //---------------
            // Set up Baseline 
            //---------------
            aProject.SetBaseline();
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(aUseCase.PointsAssigned, aUseCase.PointsBaseline);
        }

        /// <summary>
        /// Applies the same baseline rule to a saved drop carrying two saved use cases, and checks
        /// each use case separately.
        /// </summary>
        [Test]
        public void Test_SetBaseline_NoPreviousBaseline_ComplexCase()
        {
            // ---------------
            // Test set-up
            // ---------------
            Project aProject = TestUtilsProject.CreateSavedProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // The helper saves the drop under an unrelated ReleaseID. It is only relinked here by
            // adding it to release.Drops, before the project is saved.
            Drop drop = TestUtilsDrop.CreateSavedDrop_WUseCases(2);
            release.Drops.Add(drop);
            aProject.Releases.Add(release);
            aProject.Save();
            //---------------
            // Set up Baseline 
            //---------------
            aProject.SetBaseline();
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(drop.UseCases[0].PointsAssigned, drop.UseCases[0].PointsBaseline);
            // Indexing 0 and 1 relies on the helper's two use cases appearing in drop.UseCases
            // through their DropID.
            Assert.AreEqual(drop.UseCases[1].PointsAssigned, drop.UseCases[1].PointsBaseline);
        }

        /// <summary>
        /// Baselines twice. After the first baseline is saved, the assigned points change and a
        /// second SetBaseline must overwrite the old baseline. For example, random 20 gives
        /// baseline 20; the points then become 15 and the baseline becomes 15.
        /// </summary>
        [Test]
        public void Test_SetBaseline_HasPreviousBaseline_OneInstanceOfEachClass()
        {
            // ---------------
            // Test set-up
            // ---------------
            Project aProject = TestUtilsProject.CreateUnsavedValidProject();
            Release aRelease = TestUtilsRelease.CreateUnsavedValidRelease();
            Drop aDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            UseCase aUseCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            int random = TestUtils.GetRandomInt(0, 50);
            aUseCase.PointsAssigned = random;
            aDrop.UseCases.Add(aUseCase);
            aRelease.Drops.Add(aDrop);
            aProject.Releases.Add(aRelease);
            aProject.Save();
            //---------------
            // Set up Baseline 
            //---------------
            aProject.SetBaseline();
            // Saving between the two SetBaseline calls makes the first baseline part of the stored
            // state, so the second call works on a project that was already baselined.
            aProject.Save();
            Assert.AreEqual(1, aProject.Releases.Count);
            Assert.AreEqual(1, aRelease.Drops.Count);
            Assert.AreEqual(1, aDrop.UseCases.Count);
            // Lowering the points by 5 ensures the new value differs from the first baseline.
            aUseCase.PointsAssigned = random - 5;
            //---------------
            // Set up Baseline 
            //---------------
            aProject.SetBaseline();
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(aUseCase.PointsAssigned, aUseCase.PointsBaseline);
        }

        /// <summary>
        /// Checks the reverse case: a baseline is a snapshot. With random 20 the baseline stays 20
        /// while the assigned points become 15.
        /// </summary>
        [Test]
        public void Test_SetBaseline_HasPreviousBaseline_IsNotChangingPointsAssigned()
        {
            // ---------------
            // Test set-up
            // ---------------
            Project aProject = TestUtilsProject.CreateUnsavedValidProject();
            Release aRelease = TestUtilsRelease.CreateUnsavedValidRelease();
            Drop aDrop = TestUtilsDrop.CreateUnsavedValidDrop();
            UseCase aUseCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            int random = TestUtils.GetRandomInt(0, 50);
            aUseCase.PointsAssigned = random;
            aDrop.UseCases.Add(aUseCase);
            aRelease.Drops.Add(aDrop);
            aProject.Releases.Add(aRelease);
            aProject.Save();
            Assert.AreEqual(1, aProject.Releases.Count);
            Assert.AreEqual(1, aRelease.Drops.Count);
            Assert.AreEqual(1, aDrop.UseCases.Count);
            //---------------
            // Set up Baseline 
            //---------------
            aProject.SetBaseline();
            // The points change after SetBaseline, and no new baseline is taken.
            aUseCase.PointsAssigned = random - 5;
            // ----------
            // Test Assert
            // ----------
            Assert.AreNotEqual(aUseCase.PointsAssigned, aUseCase.PointsBaseline);
            // The project's own assigned and baseline figures are also expected to differ once its
            // single use case has changed.
            Assert.AreNotEqual(aProject.PointsAssigned, aProject.PointsBaseline);
        }

        /// <summary>
        /// Skips the calling test when its name is in _ignoreList. It uses Assert.Ignore, so NUnit
        /// reports the test as ignored together with the stored reason.
        /// </summary>
        private void CheckIfTestShouldBeIgnored()
        {
            // Frame 0 is this helper and frame 1 is its caller, so it must be called directly from
            // the test method. Calling it through another helper would look up that helper's name
            // instead.
            string callingMethod = new StackTrace().GetFrame(1).GetMethod().Name;
            if (_ignoreList.ContainsKey(callingMethod))
            {
                Assert.Ignore("The developer has chosen to ignore this test: " +
                              callingMethod + ", Reason: " + _ignoreList[callingMethod]);
            }
        }

        /// <summary>
        /// A new Project must already hold a ProjectID of the type declared for that property,
        /// while its name and customer start as null.
        /// </summary>
        [Test]
        public void Test_CreateProjectWithDefaults()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            // ----------
            // Execute
            // ----------
            Project project = new Project();
            // ----------
            // Test Assert
            // ----------
            Assert.IsNotNull(project.ProjectID);
            // Compares against the PropertyType recorded in the class definition, so a change to
            // the ID's declared type is caught here.
            Assert.IsInstanceOfType(project.Props["ProjectID"].PropertyType, project.ProjectID);
            Assert.IsNull(project.ProjectName);
            Assert.IsNull(project.Customer);
        }

        /// <summary>
        /// Saving must clear Status.IsNew and add exactly one Project row to the store.
        /// </summary>
        [Test]
        public void Test_SaveProject()
        {
            CheckIfTestShouldBeIgnored();
            Project project = TestUtilsProject.CreateUnsavedValidProject();
            // ---------------
            // Test set-up
            // ---------------
            Assert.IsTrue(project.Status.IsNew);
            // The count of 0 before saving requires the store to hold no Project rows when the
            // test starts.
            BusinessObjectCollection<Project> col = new BusinessObjectCollection<Project>();
            col.LoadAll();
            Assert.AreEqual(0, col.Count);
            // ----------
            // Execute
            // ----------
            project.Save();
            // ----------
            // Test Assert
            // ----------
            Assert.IsFalse(project.Status.IsNew);
            // LoadAll runs again on the same collection to pick up the newly saved row, and the
            // count must then be exactly 1.
            col.LoadAll();
            Assert.AreEqual(1, col.Count);
        }

        /// <summary>
        /// Loads the saved project by its ID through Broker and checks that each persisted property
        /// comes back unchanged.
        /// </summary>
        [Test]
        public void Test_LoadProject()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            // ----------
            // Execute
            // ----------
            Project loadedBO = Broker.GetBusinessObject<Project>(project.ID);
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(project.ProjectID, loadedBO.ProjectID);
            Assert.AreEqual(project.ProjectName, loadedBO.ProjectName);
            Assert.AreEqual(project.Customer, loadedBO.Customer);
        }

        /// <summary>
        /// After the delete is saved, loading the project by ID must raise
        /// BusObjDeleteConcurrencyControlException. Its message must contain both text fragments
        /// checked below.
        /// </summary>
        [Test]
        public void Test_DeleteProject()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            // ----------
            // Execute
            // ----------
            project.MarkForDelete();
            project.Save();
            // ----------
            // Test Assert
            // ----------
            try
            {
                Broker.GetBusinessObject<Project>(project.ID);
                // Reached only if the load succeeds, which means the delete did not take effect.
                Assert.Fail("expected Err");
            }
            catch (BusObjDeleteConcurrencyControlException ex)
            {
				StringAssert.Contains("A Error has occured since the object you are trying to refresh has been deleted by another user", ex.Message);
				StringAssert.Contains("There are no records in the database for the Class: Project", ex.Message);
            }
        }

        /// <summary>
        /// Changes both editable properties on a saved project, saves it, and checks that the
        /// reloaded copy carries the new values.
        /// </summary>
        [Test]
        public void Test_UpdateProject()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            // ----------
            // Execute
            // ----------
            object newValue = TestUtils.GetRandomString();
            project.ProjectName = ((string) (newValue));
            object newValue2 = TestUtils.GetRandomString();
            project.Customer = ((string) (newValue2));
            project.Save();
            // Clearing the loaded objects and forcing a collection before the lookup aims the load
            // at the stored data rather than at the edited instance.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            Project loadedBO = Broker.GetBusinessObject<Project>(project.ID);
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(newValue, loadedBO.ProjectName);
            Assert.AreEqual(newValue2, loadedBO.Customer);
        }


        /// <summary>
        /// A plain round trip through the typed properties on an unsaved project.
        /// </summary>
        [Test]
        public void Test_PropertyGetters()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = new Project();
            // ----------
            // Execute
            // ----------
            object newValue = TestUtils.GetRandomString();
            project.ProjectName = ((string) (newValue));
            object newValue2 = TestUtils.GetRandomString();
            project.Customer = ((string) (newValue2));
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(newValue, project.ProjectName);
            Assert.AreEqual(newValue2, project.Customer);
        }

        /// <summary>
        /// Values set through the typed properties must be readable through GetPropertyValue under
        /// "ProjectName" and "Customer". This ties each property to its name in the class
        /// definition.
        /// </summary>
        [Test]
        public void Test_PropertyGettersUseCorrectPropertyNames()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = new Project();
            // ----------
            // Execute
            // ----------
            object newValue = TestUtils.GetRandomString();
            project.ProjectName = ((string) (newValue));
            object newValue2 = TestUtils.GetRandomString();
            project.Customer = ((string) (newValue2));
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(newValue, project.GetPropertyValue("ProjectName"));
            Assert.AreEqual(newValue2, project.GetPropertyValue("Customer"));
        }

        /// <summary>
        /// The inverse check: values set by name must appear through the typed properties.
        /// </summary>
        [Test]
        public void Test_PropertySettersUseCorrectPropertyNames()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = new Project();
            // ----------
            // Execute
            // ----------
            object newValue = TestUtils.GetRandomString();
            project.SetPropertyValue("ProjectName", newValue);
            object newValue2 = TestUtils.GetRandomString();
            project.SetPropertyValue("Customer", newValue2);
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(newValue, project.ProjectName);
            Assert.AreEqual(newValue2, project.Customer);
        }

        /// <summary>
        /// Customer can be saved as null and must read back as null after a fresh load, unlike the
        /// compulsory fields checked in the next test.
        /// </summary>
        [Test]
        public void Test_SetPropertyValue_Null()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            // ----------
            // Execute
            // ----------
            project.Customer = null;
            project.Save();
            // Uses the same clearing steps as Test_UpdateProject, so the null is read back from
            // the stored data.
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            Project loadedBO = Broker.GetBusinessObject<Project>(project.ID);
            // ----------
            // Test Assert
            // ----------
            Assert.IsNull(loadedBO.Customer);
        }

        /// <summary>
        /// Clearing both compulsory fields must make Save throw BusObjectInAnInvalidStateException.
        /// Its message must name both fields, so all failures are reported in one exception.
        /// </summary>
        [Test]
        public void Test_NotSettingCompulsoryPropertiesThrowsException()
        {
            CheckIfTestShouldBeIgnored();
            // Switches this test to an in-memory data accessor before any object is created.
            BORegistry.DataAccessor = new DataAccessorInMemory();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateUnsavedValidProject();
            project.ProjectID = null;
            project.ProjectName = null;
            // ----------
            // Execute
            // ----------
            try
            {
                project.Save();
                // Reached only if Save accepted the invalid object.
                Assert.Fail("Should throw an exception when compulsory properties are null");
            }
            catch (BusObjectInAnInvalidStateException ex)
            {
                // ----------
                // Test Assert
                // ----------
                StringAssert.Contains("Project I D' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Project Name' is a compulsory field and has no value", ex.Message);
            }    
        }



        /// <summary>
        /// ProjectID must be WriteNew, meaning it can be set only while the object is new, while
        /// ProjectName and Customer must be ReadWrite.
        /// </summary>
        [Test]
        public void Test_ReadWriteRules()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            // ----------
            // Execute
            // ----------
            ClassDef classDef = ClassDef.Get<Project>();
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual("WriteNew", classDef.PropDefColIncludingInheritance["ProjectID"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["ProjectName"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["Customer"].ReadWriteRule.ToString());
        }


        [Test]
        public void Test_NonIDPrimaryKey_ChecksForUniqueness()
        {
            CheckIfTestShouldBeIgnored();
        }

        /// <summary>
        /// A package linked only by ProjectID and saved on its own must appear in project.Packages.
        /// The original and reloaded objects must compare equal across the relationship.
        /// </summary>
        [Test]
        public void Test_LoadThroughMultipleRelationship_Packages()
        {
            CheckIfTestShouldBeIgnored();
            // Uses an in-memory store for this test.
            BORegistry.DataAccessor = new DataAccessorInMemory();

            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            package.ProjectID = project.ProjectID;
            package.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            // The count is read through the project's relationship, so it depends only on the
            // ProjectID stored on the package.
            Assert.AreEqual(1, project.Packages.Count);
            // ----------
            // Execute
            // ----------
            Package packageReloaded = Broker.GetBusinessObject<Package>(package.ID);
            Project projectReloaded = Broker.GetBusinessObject<Project>(project.ID);
        
            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(1, projectReloaded.Packages.Count);
            // Equality must hold between the original package, the reloaded package and the
            // entries in both project instances' collections.
            Assert.AreEqual(package, projectReloaded.Packages[0]);
            Assert.AreEqual(packageReloaded, projectReloaded.Packages[0]);
            Assert.AreEqual(packageReloaded, project.Packages[0]);
        }

        /// <summary>
        /// Runs the same checks as the Packages test, for the Releases relationship.
        /// </summary>
        [Test]
        public void Test_LoadThroughMultipleRelationship_Releases()
        {
            CheckIfTestShouldBeIgnored();
            BORegistry.DataAccessor = new DataAccessorInMemory();

            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            release.ProjectID = project.ProjectID;
            release.Save();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            Assert.AreEqual(1, project.Releases.Count);
            // ----------
            // Execute
            // ----------
            Release releaseReloaded = Broker.GetBusinessObject<Release>(release.ID);
            Project projectReloaded = Broker.GetBusinessObject<Project>(project.ID);

            // ----------
            // Test Assert
            // ----------
            Assert.AreEqual(1, projectReloaded.Releases.Count);
            Assert.AreEqual(release, projectReloaded.Releases[0]);
            Assert.AreEqual(releaseReloaded, projectReloaded.Releases[0]);
            Assert.AreEqual(releaseReloaded, project.Releases[0]);
        }

        /// <summary>
        /// The Packages relationship must be defined with DeleteParentAction.Prevent. Deleting a
        /// project that still has one package must then fail on Save with a referential-integrity
        /// exception that reports the count of 1.
        /// </summary>
        [Test]
        public void Test_MultipleRelationshipDeletion_PreventDelete_Packages()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            package.ProjectID = project.ProjectID;
            package.Save();
            Assert.AreEqual(1, project.Packages.Count);

            // ----------
            // Execute
            // ----------
            IRelationshipDef randomRelationship = ClassDef.Get<Project>().RelationshipDefCol["Packages"];
            Assert.AreEqual(DeleteParentAction.Prevent, randomRelationship.DeleteParentAction);
            // Declared outside the try, so the assertions can tell a missing exception apart from
            // an exception with the wrong message.
            BusinessObjectReferentialIntegrityException exAfterDeletion = null;
            try
            {
                project.MarkForDelete();
                project.Save();
            }
            catch (BusinessObjectReferentialIntegrityException ex)
            {
                exAfterDeletion = ex;
            }
            // ----------
            // Test Assert
            // ----------
            Assert.IsNotNull(exAfterDeletion, "Should have thrown exception due to deletion prevention");
			Assert.IsTrue(exAfterDeletion.Message.Contains("There are 1 objects related through the 'Packages' relationship that need to be deleted first"));
        }

        /// <summary>
        /// Runs the same prevention check for the Releases relationship.
        /// </summary>
        [Test]
        public void Test_MultipleRelationshipDeletion_PreventDelete_Releases()
        {
            CheckIfTestShouldBeIgnored();
            // ---------------
            // Test set-up
            // ---------------
            Project project = TestUtilsProject.CreateSavedProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            release.ProjectID = project.ProjectID;
            release.Save();
            Assert.AreEqual(1, project.Releases.Count);

            // ----------
            // Execute
            // ----------
            IRelationshipDef randomRelationship = ClassDef.Get<Project>().RelationshipDefCol["Releases"];
            Assert.AreEqual(DeleteParentAction.Prevent, randomRelationship.DeleteParentAction);
            BusinessObjectReferentialIntegrityException exAfterDeletion = null;
            try
            {
                project.MarkForDelete();
                project.Save();
            }
            catch (BusinessObjectReferentialIntegrityException ex)
            {
                exAfterDeletion = ex;
            }
            // ----------
            // Test Assert
            // ----------
            Assert.IsNotNull(exAfterDeletion, "Should have thrown exception due to deletion prevention");
			Assert.IsTrue(exAfterDeletion.Message.Contains("There are 1 objects related through the 'Releases' relationship that need to be deleted first"));
        }
    
        /// <summary>
        /// AllUseCases is read twice in a row and must stay at 1, so reading it must not add the
        /// same use case again. A second use case then raises the count to 2.
        /// </summary>
        [Test]
        public void Test_AllUseCases_ReadTwice_ListsEachUseCaseOnce()
        {
            Project project = TestUtilsProject.CreateSavedProject();
            Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            // The helper's package already points at a different saved project. Adding it to
            // project.Packages is what attaches it to this one.
            project.Packages.Add(package);
            package.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            Assert.AreEqual(1, project.AllUseCases.Count);
            Assert.AreEqual(1, project.AllUseCases.Count);
            package.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase());
            Assert.AreEqual(2, project.AllUseCases.Count);
        }

        /// <summary>
        /// AllUseCases must include packages that are linked only by ProjectID and saved directly.
        /// It must fall back to 0 once the use case and its package are deleted.
        /// </summary>
        [Test]
        public void Test_AllUseCases_FollowsPackagesSavedOutsideTheRelationship()
        {
            Project project = TestUtilsProject.CreateSavedProject();
            Assert.AreEqual(0, project.AllUseCases.Count);
            Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            package.ProjectID = project.ProjectID;
            UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase();
            package.UseCases.Add(useCase);
            package.Save();
            // The array comparison checks both the count and that this exact use case is returned.
            Assert.AreEqual(new[] {useCase}, project.AllUseCases.ToArray());
            useCase.MarkForDelete();
            useCase.Save();
            package.MarkForDelete();
            package.Save();
            Assert.AreEqual(0, project.AllUseCases.Count);
        }

        /// <summary>
        /// A release created through project.Releases and removed again before saving must leave no
        /// Release row behind once the project is saved.
        /// </summary>
        [Test]
        public void Test_Save_DropsANewReleaseRemovedFromReleases()
        {
            Project project = TestUtilsProject.CreateSavedProject();
            Release release = project.Releases.CreateBusinessObject();
            project.Releases.Remove(release);
            project.Save();
            BusinessObjectCollection<Release> col = new BusinessObjectCollection<Release>();
            col.LoadAll();
            Assert.AreEqual(0, col.Count);
        }

        [Test]
        public void Test_PlotPoints_PastDrops_BurnDownToZero()
        {
            // Two past drops with one use case of 10 and 4 points each, completed in its drop.
            Project project = TestUtilsProject.CreateUnsavedValidProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            project.Releases.Add(release);
            foreach (int points in new[] {10, 4})
            {
                Drop drop = release.Drops.CreateBusinessObject();
                // CreateBusinessObject has already added the drop, so Count is 1 and then 2. The
                // first drop ends 14 days before today and starts 20 days before; the second ends
                // 7 days before today and starts 13 days before.
                drop.EndDate = DateTime.Today.AddDays(7 * (release.Drops.Count - 3));
                drop.StartDate = drop.EndDate.Value.AddDays(-6);
                UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase(drop, points);
                // Each use case is marked as completed in its own drop, so the completed series
                // falls in step with the assigned one.
                useCase.CompletedInDropID = drop.DropID;
                drop.UseCases.Add(useCase);
            }
            project.Save();
            // There are three points for two drops. 14 is 10 plus 4, before either drop ends; 4
            // remains after the first drop's 10 points; 0 remains after the second drop's 4. The
            // baseline series matches because the use-case helper baselines each use case from its
            // assigned points.
            int[] expected = {14, 4, 0};
            Assert.AreEqual(expected, project.PlotPointsAssigned().Select(item => item.Value).ToArray());
            Assert.AreEqual(expected, project.PlotPointsBaseline().Select(item => item.Value).ToArray());
            Assert.AreEqual(expected, project.PlotPointsCompleted().Select(item => item.Value).ToArray());
        }

        /// <summary>
        /// A project with no releases must give empty series, not a single zero point.
        /// </summary>
        [Test]
        public void Test_PlotPoints_NoDrops_EmptySeries()
        {
            Project project = TestUtilsProject.CreateSavedProject();
            Assert.AreEqual(0, project.PlotPointsAssigned().Count);
            Assert.AreEqual(0, project.PlotPointsBaseline().Count);
            Assert.AreEqual(0, project.PlotPointsCompleted().Count);
        }
    }
}
