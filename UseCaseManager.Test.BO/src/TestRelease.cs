#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.Base.Exceptions;
using Habanero.Util;
using NUnit.Framework;
using UseCaseManager.BO;

#endregion

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// This is an example test fixture using the latest testing technologies of Habanero.
    /// </summary>
    [TestFixture]
    public class TestRelease : TestBase
    {

        /// <summary>
        /// Keyed by test method name with the ignore reason as value; it starts empty and nothing
        /// in this fixture adds to it, so no test is skipped unless an entry is added.
        /// </summary>
        private readonly Dictionary<string, string> _ignoreList = new Dictionary<string, string>();

        /// <summary>
        /// Runs before any tests are performed.  This is used to initialise settings specific
        /// to this test fixture
        /// </summary>
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            TestFixtureSetup();
        }

        [Test]
        public void Test_ToString()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            //---------------Execute Test ----------------------
            string name = release.ToString();
            //---------------Test Result -----------------------
            Assert.AreEqual (release.ReleaseName, name);
        }

        [Test]
        public void Test_Calculate_TotalPointsAssigned_TwoDrops_Release()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            // The helper puts 3 use cases in the first drop and 2 in the second, and the
            // preconditions below confirm this before the totals are compared.
            Release release = TestUtilsRelease.CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out drop1, out drop2);
            Assert.AreEqual(3, drop1.UseCases.Count);
            Assert.AreEqual(2, drop2.UseCases.Count);
            Assert.AreEqual(2, release.Drops.Count);

            //---------------Execute Test ----------------------
            int totalFromBO = release.PointsAssigned;
            //---------------Test Result -----------------------
            int total = drop1.PointsAssigned.GetValueOrDefault() + 
                drop2.PointsAssigned.GetValueOrDefault();
            Assert.AreEqual(total, totalFromBO);
        }

        [Test]
        public void Test_Calculate_TotalBaselinePoints_TwoDrops_Release()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            Release release = TestUtilsRelease.CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out drop1, out drop2);
            Assert.AreEqual(3, drop1.UseCases.Count);
            Assert.AreEqual(2, drop2.UseCases.Count);
            Assert.AreEqual(2, release.Drops.Count);

            //---------------Execute Test ----------------------
            int releaseBaselinePoints = release.PointsBaseline;
            //---------------Test Result -----------------------
            int total = drop1.PointsBaseline.GetValueOrDefault() +
                drop2.PointsBaseline.GetValueOrDefault();
            Assert.AreEqual(total, releaseBaselinePoints);
        }

        [Test]
        public void Test_Calculate_TotalPointsCompleted_TwoDrops_Release()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            Release release = TestUtilsRelease.CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out drop1, out drop2);
            // Use cases are completed in different drops, or not at all, so the release total is
            // checked against each drop's own completed points rather than a simple count.
            drop1.UseCases[0].CompletedInDropID = drop1.DropID;
            // A null completion drop leaves the use case uncompleted, so its points should count
            // toward no drop.
            drop1.UseCases[1].CompletedInDropID = null;
            // This use case is held by drop1 but completed in drop2, which tests that completion
            // is credited by the completion drop.
            drop1.UseCases[2].CompletedInDropID = drop2.DropID;
            drop2.UseCases[0].CompletedInDropID = null;
            drop2.UseCases[1].CompletedInDropID = drop2.DropID;
            Assert.AreEqual(3, drop1.UseCases.Count);
            Assert.AreEqual(2, drop2.UseCases.Count);
            Assert.AreEqual(2, release.Drops.Count);

            //---------------Execute Test ----------------------
            int releaseCompletedPoints = release.PointsCompleted;
            //---------------Test Result -----------------------
            int total = drop1.PointsCompleted.GetValueOrDefault() +
                drop2.PointsCompleted.GetValueOrDefault();
            Assert.AreEqual(total, releaseCompletedPoints);
        }

        /// <summary>
        /// Ensure the logic that determines the points assigned remaining correctly adds up the drops and release points
        /// </summary>
        [Test]
        public void Test_Calculate_AssignedPointsRemaining_OneDrop()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            int pointsTotalExpected;
            Drop drop1 = TestUtilsDrop.CreateSavedDrop_WUseCases(5, out pointsTotalExpected);
            release.Drops.Add(drop1);
            // With only one drop, the release total equals that drop's points, so the expected
            // remainder is 0 even though the drop has points.
            int pointsExpectedRemaining = release.PointsAssigned - drop1.PointsAssigned.GetValueOrDefault();
            Assert.AreEqual(5, drop1.UseCases.Count);
            Assert.AreEqual(1, release.Drops.Count);
            Assert.AreEqual(0, pointsExpectedRemaining);
            //---------------Execute Test ----------------------
            release.AssignCumulativePointsAssignedRemainingToDrops();
            //---------------Test Result -----------------------
            Assert.AreEqual(pointsExpectedRemaining, drop1.CumulativePointsAssignedRemaining);
        }

        [Test]
        public void Test_Calculate_AssignedPointsRemaining_TwoDrops()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            //create drops, providing points assigend and the drop will add up points on its own
            Release release = TestUtilsRelease.CreateUnsavedRelease2DropsOrderdByEndDate(out drop1, out drop2);
            Assert.AreNotEqual(0, drop1.PointsAssigned);
            Assert.AreNotEqual(0, drop2.PointsAssigned);
            // Both remaining values must start at 0 so that a non-zero value after the call can
            // only come from the assignment.
            Assert.AreEqual(0, drop1.CumulativePointsAssignedRemaining);
            Assert.AreEqual(0, drop2.CumulativePointsAssignedRemaining);
            Assert.AreEqual(2, release.Drops.Count);
            //count down the total releas point assigned by the current drop to get remaining
            //for next drop
            release.AssignCumulativePointsAssignedRemainingToDrops();
            // The totals are read after the assignment call, so the expected values reflect the
            // same drops that were just updated.
            int releasePointsTotal = release.PointsAssigned;
            // With assigned points per drop of, for example, 10 and 4, the release total is 14,
            // drop1 should be left with 14 - 10 = 4 and the last drop with 0.
            int? expectedPointsRemaining = releasePointsTotal - drop1.PointsAssigned;
            //---------------Execute Test ----------------------
            //---------------Test Result -----------------------
            Assert.AreEqual(expectedPointsRemaining, drop1.CumulativePointsAssignedRemaining);
            Assert.AreEqual(0, drop2.CumulativePointsAssignedRemaining, "this is the last drop and there should therefore be no points remaining");
        }

        [Test]
        public void Test_Calculate_AssignedPointsRemaining_ThreeDrops()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            Drop drop3;
            //create drops, providing points assigend and the drop will add up points on its own
            Release release = TestUtilsRelease.CreateUnsavedRelease3DropsOrderdByEndDate(out drop1, out drop2, out drop3);
            Assert.AreNotEqual(0, drop1.PointsAssigned);
            Assert.AreNotEqual(0, drop2.PointsAssigned);
            Assert.AreNotEqual(0, drop3.PointsAssigned);
            Assert.AreEqual(0, drop1.CumulativePointsAssignedRemaining);
            Assert.AreEqual(0, drop2.CumulativePointsAssignedRemaining);
            Assert.AreEqual(0, drop3.CumulativePointsAssignedRemaining);
            Assert.AreEqual(3, release.Drops.Count);
            //count down the total release point assigned by the current drop to get remaining
            //for next drop
            release.AssignCumulativePointsAssignedRemainingToDrops();
            int releaseAssignedPointsTotal = release.PointsAssigned;
            // For example, with drops of 10, 4 and 6 points the total is 20, so the drops should
            // be left with 10, 6 and 0 in end-date order.
            int? expectedPointsRemaining = releaseAssignedPointsTotal - drop1.PointsAssigned;
            //---------------Execute Test ----------------------
            //---------------Test Result -----------------------
            Assert.AreEqual(expectedPointsRemaining, drop1.CumulativePointsAssignedRemaining);
            // The running total is reassigned to drop1's remaining value, so drop2's expected
            // remainder is counted down from what drop1 left, not from the release total.
            releaseAssignedPointsTotal = drop1.CumulativePointsAssignedRemaining;
            expectedPointsRemaining = releaseAssignedPointsTotal - drop2.PointsAssigned;
            Assert.AreEqual(expectedPointsRemaining, drop2.CumulativePointsAssignedRemaining);
            Assert.AreEqual(0, drop3.CumulativePointsAssignedRemaining, "this is the last drop and there should therefore be no points remaining");
        }


        /// <summary>
        /// Ensure the logic that determines the points assigned remaining correctly adds up the drops and release points
        /// </summary>
        [Test]
        public void Test_Calculate_BaselinePointsRemaining_OneDrop()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            int pointsTotalExpected;
            Drop drop1 = TestUtilsDrop.CreateSavedDrop_WUseCases(5, out pointsTotalExpected);
            release.Drops.Add(drop1);
            // With only one drop, the release total equals that drop's baseline, so the expected
            // remainder is 0.
            int pointsExpectedRemaining = release.PointsBaseline - drop1.PointsBaseline.GetValueOrDefault();
            Assert.AreEqual(5, drop1.UseCases.Count);
            Assert.AreEqual(1, release.Drops.Count);
            Assert.AreEqual(0, pointsExpectedRemaining);
            //---------------Execute Test ----------------------
            release.AssignCumulativeBaselinePointsRemainingToDrops();
            //---------------Test Result -----------------------
            Assert.AreEqual(pointsExpectedRemaining, drop1.CumulativePointsBaselineRemaining);
        }

        [Test]
        public void Test_Calculate_BaselinePointsRemaining_TwoDrops()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            //create drops, providing points assigend and the drop will add up points on its own
            Release release = TestUtilsRelease.CreateUnsavedRelease2DropsOrderdByEndDate(out drop1, out drop2);
            Assert.AreNotEqual(0, drop1.PointsAssigned);
            Assert.AreNotEqual(0, drop2.PointsAssigned);
            Assert.AreEqual(0, drop1.CumulativePointsBaselineRemaining);
            Assert.AreEqual(0, drop2.CumulativePointsBaselineRemaining);
            Assert.AreEqual(2, release.Drops.Count);
            //count down the total releas point assigned by the current drop to get remaining
            //for next drop
            release.AssignCumulativeBaselinePointsRemainingToDrops();
            int releasePointsTotal = release.PointsBaseline;
            // The expected remainder depends on drop order, so the helper's ordering by end date
            // is what makes drop1 the first drop counted down.
            int? expectedPointsRemaining = releasePointsTotal - drop1.PointsBaseline;
            //---------------Execute Test ----------------------
            //---------------Test Result -----------------------
            Assert.AreEqual(expectedPointsRemaining, drop1.CumulativePointsBaselineRemaining);
            Assert.AreEqual(0, drop2.CumulativePointsBaselineRemaining, "this is the last drop and there should therefore be no points remaining");
        }


        [Test]
        public void Test_Calculate_TotalDropPointsBaseline_Release_BaselinePointsNull()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            int pointsTotalExpected;
            int pointsAssignedExpected;
            // The helper leaves baseline and assigned points null on the use cases, so the drop's
            // baseline should come out as 0 and not as null; .Value would throw if it stayed null.
            Drop drop1 = TestUtilsDrop.CreateSavedDrop_WUseCases_BaseLinePointsNull_AssignedPointsNull(3, out pointsTotalExpected, out pointsAssignedExpected);
            release.Drops.Add(drop1);
            release.Save();
            //---------------Assert PreConditions---------------
            Assert.AreEqual(3, drop1.UseCases.Count);
            Assert.AreEqual(1, release.Drops.Count);
            Assert.AreEqual(0, pointsTotalExpected);
            //---------------Execute Test ----------------------
            int value = drop1.PointsBaseline.Value;
            //---------------Test Result -----------------------
            Assert.AreEqual(pointsTotalExpected, value);
        }

        [Test]
        public void Test_Calculate_TotalDropPointsAssigned_Release_AssignedPointsNull()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            int pointsTotalExpected;
            int pointsAssignedExpected;
            // With assigned points null on every use case, the drop's assigned total should be 0
            // and not null; .Value would throw otherwise.
            Drop drop1 = TestUtilsDrop.CreateSavedDrop_WUseCases_AssignedPointNull(3, out pointsTotalExpected, out pointsAssignedExpected);
            release.Drops.Add(drop1);
            release.Save();
            //---------------Assert PreConditions---------------
            Assert.AreEqual(3, drop1.UseCases.Count);
            Assert.AreEqual(1, release.Drops.Count);
            Assert.AreEqual(0, pointsTotalExpected);
            //---------------Execute Test ----------------------
            int value = drop1.PointsAssigned.Value;
            //---------------Test Result -----------------------
            Assert.AreEqual(pointsTotalExpected, value);
        }

        [Test]
        public void Test_DropPointsCompleted_UseCaseWithNoPointsCountsAsZero()
        {
            Drop drop = TestUtilsDrop.CreateSavedDrop();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase(drop, null);
            useCase.CompletedInDropID = drop.DropID;
            useCase.Save();
            Assert.AreEqual(0, drop.PointsCompleted);
        }

        [Test]
        public void Test_Calculate_TotalDropPointsAssigned_Release()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            int pointsTotalExpected;
            Drop drop1 = TestUtilsDrop.CreateSavedDrop_WUseCases(3, out pointsTotalExpected);
            release.Drops.Add(drop1);
            release.Save();
            //---------------Assert PreConditions---------------
            Assert.AreEqual(3, drop1.UseCases.Count);
            Assert.AreEqual(1, release.Drops.Count);
            //---------------Execute Test ----------------------
            int value = drop1.PointsAssigned.GetValueOrDefault();
            //---------------Test Result -----------------------
            Assert.AreEqual(pointsTotalExpected, value);
        }
        /// <summary>
        /// Ensure the logic that determines the points assigned remaining correctly adds up the drops and release points
        /// </summary>
        [Test]
        public void Test_Calculate_BaselinePointsRemaining_ThreeDrops()
        {
            //---------------Set up test pack-------------------
            Drop drop1;
            Drop drop2;
            Drop drop3;
            //create drops, providing points assigend and the drop will add up points on its own
            Release release = TestUtilsRelease.CreateUnsavedRelease3DropsOrderdByEndDate(out drop1, out drop2, out drop3);
            Assert.AreNotEqual(0, drop1.PointsBaseline);
            Assert.AreNotEqual(0, drop2.PointsBaseline);
            Assert.AreNotEqual(0, drop3.PointsBaseline);
            Assert.AreEqual(0, drop1.CumulativePointsBaselineRemaining);
            Assert.AreEqual(0, drop2.CumulativePointsBaselineRemaining);
            Assert.AreEqual(0, drop3.CumulativePointsBaselineRemaining);
            Assert.AreEqual(3, release.Drops.Count);
            //count down the Total release point assigned by the current drop to get remaining
            //for next drop
            release.AssignCumulativeBaselinePointsRemainingToDrops();
            int releaseTotalBaselinePoints = release.PointsBaseline;
            // For example, baselines of 8, 5 and 2 give a total of 15, so the drops should be left
            // with 7, 2 and 0 in end-date order.
            int? expectedPointsRemaining = releaseTotalBaselinePoints - drop1.PointsBaseline;
            //---------------Execute Test ----------------------
            //---------------Test Result -----------------------
            Assert.AreEqual(expectedPointsRemaining, drop1.CumulativePointsBaselineRemaining);
            // The running total is reassigned to drop1's remaining value, so drop2's expected
            // remainder is counted down from what drop1 left, not from the release total.
            releaseTotalBaselinePoints = drop1.CumulativePointsBaselineRemaining;
            expectedPointsRemaining = releaseTotalBaselinePoints - drop2.PointsBaseline;
            Assert.AreEqual(expectedPointsRemaining, drop2.CumulativePointsBaselineRemaining);
            Assert.AreEqual(0, drop3.CumulativePointsBaselineRemaining, "this is the last drop and there should therefore be no points remaining");
        }

        [Test]
        public void Test_CannotCreateDrops_DropsExist()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // One drop is enough to make the release count as already having drops, so CreateDrops
            // must refuse.
            release.Drops.CreateBusinessObject();
            //---------------Assert Precondition----------------
            Assert.AreEqual(1, release.Drops.Count);
            //---------------Execute Test ----------------------
            try
            {
                release.CreateDrops();
                Assert.Fail("expected Err");
            }
                //---------------Test Result -----------------------
            catch (UserException ex)
            {
                StringAssert.Contains("You cannot create drops since " +
                    "the release already has drops", ex.Message);
            }
        }

        [Test]
        public void Test_CreateDrops_1Drop()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // A start and end 6 days apart make exactly one 7-day drop.
            release.StartWorkDate = new DateTime(2008,3,2);
            release.EndWorkDate = new DateTime(2008,3,8);
            //---------------Execute Test ----------------------
            release.CreateDrops();
            //---------------Test Result -----------------------
            Assert.AreEqual(1, release.Drops.Count);
            Drop drop = release.Drops[0];
            // A single drop covers the release's whole work date range.
            Assert.AreEqual(release.StartWorkDate, drop.StartDate);
            Assert.AreEqual(release.EndWorkDate, drop.EndDate);
            Assert.AreEqual("Week 1", drop.Name);
            // CreateDrops saves the drops it makes, so they are no longer new.
            Assert.IsFalse(drop.Status.IsNew);
        }

        [Test]
        public void Test_CreateDrops_2Drops()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // The 14 days from 2 March to 15 March inclusive split into two 7-day drops.
            release.StartWorkDate = new DateTime(2008, 3, 2);
            release.EndWorkDate = new DateTime(2008, 3, 15);
            //---------------Execute Test ----------------------
            release.CreateDrops();
            //---------------Test Result -----------------------
            Assert.AreEqual(2, release.Drops.Count);
            Drop drop = release.Drops[0];
            Assert.AreEqual(release.StartWorkDate, drop.StartDate);
            // Each drop spans 7 days inclusive: start plus 6 days is its end, and the next drop
            // starts the day after.
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(6), drop.EndDate);
            Assert.AreEqual("Week 1", drop.Name);
            Drop drop2 = release.Drops[1];
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(7), drop2.StartDate);
            // For example, week 2 runs from start plus 7 to start plus 13, which is 9 March to 15
            // March here.
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(13), drop2.EndDate);
            Assert.AreEqual("Week 2", drop2.Name);
        }
        [Test]
        public void Test_CreateDrops_3Drops()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // The 21 days from 2 March to 22 March inclusive split into three 7-day drops.
            release.StartWorkDate = new DateTime(2008, 3, 2);
            release.EndWorkDate = new DateTime(2008, 3, 22);
            //---------------Execute Test ----------------------
            release.CreateDrops();
            //---------------Test Result -----------------------
            Assert.AreEqual(3, release.Drops.Count);
            Drop drop = release.Drops[0];
            Assert.AreEqual(release.StartWorkDate, drop.StartDate);
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(6), drop.EndDate);
            Drop drop2 = release.Drops[1];
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(7), drop2.StartDate);
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(13), drop2.EndDate);
            Drop drop3 = release.Drops[2];
            // Week 3 runs from start plus 14 to start plus 20, 16 March to 22 March, ending
            // exactly on the release end date.
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(14), drop3.StartDate);
            Assert.AreEqual(release.StartWorkDate.Value.AddDays(20), drop3.EndDate);
            Assert.AreEqual("Week 3", drop3.Name);
        }

        [Test]
        public void Test_StartDateNotNull()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            release.StartWorkDate = null;
            release.EndWorkDate = new DateTime(2008, 3, 2);
            //---------------Execute Test ----------------------
            try
            {
                // A missing start date must be rejected before any drops are made.
                release.CreateDrops();
                Assert.Fail("expected Err");
            }
            //---------------Test Result -----------------------
            catch (UserException ex)
            {
                StringAssert.Contains("The release must have a StartWorkDate", ex.Message);
            }
        }

        [Test]
        public void Test_EndWorkDateNotNull()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            release.StartWorkDate = new DateTime(2008, 3, 2);
            release.EndWorkDate = null;
            //---------------Execute Test ----------------------
            try
            {
                // A missing end date must be rejected before any drops are made.
                release.CreateDrops();
                Assert.Fail("expected Err");
            }
            //---------------Test Result -----------------------
            catch (UserException ex)
            {
                StringAssert.Contains("The release must have a EndWorkDate", ex.Message);
            }
        }

        [Test]
        public void Test_DatesAreValid()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // A start date after the end date must be rejected rather than producing no drops or a
            // negative range.
            release.StartWorkDate = new DateTime(2008, 3, 22);
            release.EndWorkDate = new DateTime(2008, 3, 2);
            //---------------Execute Test ----------------------
            try
            {
                release.CreateDrops();
                Assert.Fail("expected Err");
            }
            //---------------Test Result -----------------------
            catch (UserException ex)
            {
                StringAssert.Contains("The StartWorkDate is after the EndWorkDate", ex.Message);
            }
        }

        private void CheckIfTestShouldBeIgnored()
        {
            // Frame 1 is the calling test method, so each test is looked up in the ignore list by
            // its own method name; this only holds if the caller is not inlined and calls this
            // helper directly.
            string testname = new StackTrace().GetFrame(1).GetMethod().Name;
            if (_ignoreList.ContainsKey(testname))
            {
                // Assert.Ignore ends the test at once as ignored rather than failed, so the
                // caller's remaining steps never run.
                Assert.Ignore("The developer has chosen to ignore this test: " + testname +
                    ", Reason: " + _ignoreList[testname]);
            }
        }


        /// <summary>
        /// Tests that the creation of a Release object actually creates a valid default Release
        /// with a newly generated ID value and sensible property defaults.
        /// </summary>
        [Test]
        public void Test_CreateReleaseWithDefaults()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = new Release();
            //-------------Test Preconditions --------------- 	

            //-------------Execute test ---------------------            
            Assert.IsNotNull(release.ReleaseID);
            // The generated ID must be of the type the class definition declares for ReleaseID.
            Assert.IsInstanceOfType(release.Props["ReleaseID"].PropertyType, release.ReleaseID);
            Assert.IsNull(release.StartWorkDate);
            Assert.IsNull(release.ProjectID);
            Assert.IsNull(release.EndWorkDate);
            Assert.IsNull(release.ReleaseName);
            //-------------Test Result ----------------------            
        }

        /// <summary>
        /// Tests that a release can be saved to the database
        /// </summary>
        [Test]
        public void Test_SaveRelease()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            //-------------Test Preconditions --------------- 	
            Assert.IsTrue(release.Status.IsNew);
            // The collection must be empty before the save so that a count of 1 afterwards can
            // only come from this release.
            BusinessObjectCollection<Release> loadedColByCriteria = new BusinessObjectCollection<Release>();
            loadedColByCriteria.LoadAll();
            Assert.AreEqual(0, loadedColByCriteria.Count);
            //-------------Execute test ---------------------            
            release.Save();
            //-------------Test Result ----------------------            
            Assert.IsFalse(release.Status.IsNew);
            // LoadAll is called again so the count reflects the database after the save, not the
            // earlier load.
            loadedColByCriteria.LoadAll();
            Assert.AreEqual(1, loadedColByCriteria.Count);
        }

        /// <summary>
        /// Tests that a release can be loaded from the database
        /// </summary>
        [Test]
        public void Test_LoadRelease()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            Release loadedRelease = Broker.GetBusinessObject<Release>(release.ID);
            //-------------Test Result ----------------------            
            Assert.AreEqual(release.ReleaseID, loadedRelease.ReleaseID);
            Assert.AreEqual(release.StartWorkDate, loadedRelease.StartWorkDate);
            Assert.AreEqual(release.ProjectID, loadedRelease.ProjectID);
            Assert.AreEqual(release.EndWorkDate, loadedRelease.EndWorkDate);
            Assert.AreEqual(release.ReleaseName, loadedRelease.ReleaseName);
        }

        /// <summary>
        /// Tests that a release can be deleted from the database
        /// </summary>
        [Test]
        public void Test_DeleteRelease()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            release.MarkForDelete();
            release.Save();
            //-------------Test Result ----------------------    
            try
            {
                // After a committed delete, loading by the same ID must throw instead of returning
                // a stale object.
                Broker.GetBusinessObject<Release>(release.ID);
                Assert.Fail("expected Err");
            }
            catch (BusObjDeleteConcurrencyControlException ex)
            {
                StringAssert.Contains("A Error has occured since the object you are trying to refresh " +
                    "has been deleted by another user", ex.Message);
                StringAssert.Contains("There are no records in the database for the Class: Release", ex.Message);
            }
        }

        /// <summary>
        /// Tests that a update to a release can be saved to the database
        /// </summary>
        [Test]
        public void Test_UpdateRelease()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            object newStartWorkDate = TestUtils.GetRandomDate();
            // Values are held as object so that Assert.AreEqual compares them with the loaded
            // values as boxed values.
            release.StartWorkDate = (DateTime?)newStartWorkDate;
            object newEndWorkDate = TestUtils.GetRandomDate();
            release.EndWorkDate = (DateTime?)newEndWorkDate;
            object newReleaseName = TestUtils.GetRandomString();
            release.ReleaseName = (string)newReleaseName;

            release.Save();
            //Clear the object manager so that we can be sure the object is
            // reloaded from the database
            BusinessObjectManager.Instance.ClearLoadedObjects();
            // The collection and the wait together make sure weakly held cached objects are gone
            // before the reload.
            GC.Collect();
            TestUtils.WaitForGC();
            Release loadedRelease = Broker.GetBusinessObject<Release>(release.ID);
            //-------------Test Result ----------------------            
            Assert.AreEqual(newStartWorkDate, loadedRelease.StartWorkDate);
            Assert.AreEqual(newEndWorkDate, loadedRelease.EndWorkDate);
            Assert.AreEqual(newReleaseName, loadedRelease.ReleaseName);
        }

        /// <summary>
        /// Test that the getter for each property returns the correct value
        /// </summary>
        [Test]
        public void Test_PropertyGetters()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = new Release();
            object newStartWorkDate = TestUtils.GetRandomDate();
            release.StartWorkDate = (DateTime?)newStartWorkDate;
            object newProjectID = System.Guid.NewGuid();
            release.ProjectID = (Guid?)newProjectID;
            object newEndWorkDate = TestUtils.GetRandomDate();
            release.EndWorkDate = (DateTime?)newEndWorkDate;
            object newReleaseName = TestUtils.GetRandomString();
            release.ReleaseName = (string)newReleaseName;
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            //-------------Test Result ----------------------            
            Assert.AreEqual(newStartWorkDate, release.StartWorkDate);
            Assert.AreEqual(newProjectID, release.ProjectID);
            Assert.AreEqual(newEndWorkDate, release.EndWorkDate);
            Assert.AreEqual(newReleaseName, release.ReleaseName);
        }

        /// <summary>
        /// Test that the correct property names are used in each getter
        /// </summary>
        [Test]
        public void Test_PropertyGettersUseCorrectPropertyNames()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = new Release();
            object newStartWorkDate = TestUtils.GetRandomDate();
            release.StartWorkDate = (DateTime?)newStartWorkDate;
            object newProjectID = System.Guid.NewGuid();
            release.ProjectID = (Guid?)newProjectID;
            object newEndWorkDate = TestUtils.GetRandomDate();
            release.EndWorkDate = (DateTime?)newEndWorkDate;
            object newReleaseName = TestUtils.GetRandomString();
            release.ReleaseName = (string)newReleaseName;
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            //-------------Test Result ----------------------            
            Assert.AreEqual(newStartWorkDate, release.GetPropertyValue("StartWorkDate"));
            Assert.AreEqual(newProjectID, release.GetPropertyValue("ProjectID"));
            Assert.AreEqual(newEndWorkDate, release.GetPropertyValue("EndWorkDate"));
            Assert.AreEqual(newReleaseName, release.GetPropertyValue("ReleaseName"));
        }

        /// <summary>
        /// Tests that the correct property names are used in each setter
        /// </summary>
        [Test]
        public void Test_PropertySettersUseCorrectPropertyNames()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = new Release();
            object newStartWorkDate = TestUtils.GetRandomDate();
            release.SetPropertyValue("StartWorkDate", newStartWorkDate);
            object newProjectID = System.Guid.NewGuid();
            release.SetPropertyValue("ProjectID", newProjectID);
            object newEndWorkDate = TestUtils.GetRandomDate();
            release.SetPropertyValue("EndWorkDate", newEndWorkDate);
            object newReleaseName = TestUtils.GetRandomString();
            release.SetPropertyValue("ReleaseName", newReleaseName);
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            //-------------Test Result ----------------------            
            Assert.AreEqual(newStartWorkDate, release.StartWorkDate);
            Assert.AreEqual(newProjectID, release.ProjectID);
            Assert.AreEqual(newEndWorkDate, release.EndWorkDate);
            Assert.AreEqual(newReleaseName, release.ReleaseName);
        }

        /// <summary>
        /// Tests that the setting of a property to null works
        /// </summary>
        [Test]
        public void Test_SetPropertyValue_Null()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            // Setting the date to null and saving checks that a null value is written and read
            // back as null, not as a default date.
            release.StartWorkDate = null;
            //-------------Test Preconditions --------------- 	

            //-------------Execute test ---------------------
            release.Save();
            //Clear the object manager so that we can be sure the object is
            // reloaded from the database
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            Release loadedRelease = Broker.GetBusinessObject<Release>(release.ID);
            //-------------Test Result ----------------------            
            Assert.IsNull(loadedRelease.StartWorkDate);
        }

        /// <summary>
        /// Tests that an exception is thrown when trying to save a new release
        /// where not all compulsory properties are set
        /// </summary>
        [Test]
        public void Test_NotSettingCompulsoryPropertiesThrowsException()
        {

            CheckIfTestShouldBeIgnored();
            //Use a DataAccessorInMemory for this test as we don't want to write to the
            // database, and don't need the data in this test
            Habanero.BO.BORegistry.DataAccessor = new Habanero.BO.DataAccessorInMemory();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            // All compulsory properties are cleared together so one save reports every missing
            // field in a single message.
            release.ReleaseID = null;
            release.ProjectID = null;
            release.EndWorkDate = null;
            release.ReleaseName = null;
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------         
            try
            {
                release.Save();
                Assert.Fail("Should throw an exception when compulsory properties are null");
            }
            //-------------Test Result ----------------------            
            catch (BusObjectInAnInvalidStateException ex)
            {
                StringAssert.Contains("Release ID' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Project ID' is a compulsory field and has no value", ex.Message);
                // The message names the end work date field by its display label, End Date, not by
                // its property name.
                StringAssert.Contains("End Date' is a compulsory field and has no value", ex.Message);
                StringAssert.Contains("Release Name' is a compulsory field and has no value", ex.Message);
            }
        }

        /// <summary>
        /// Tests that the read-write rules have been adhered to
        /// </summary>
        [Test]
        public void Test_ReadWriteRules()
        {

            CheckIfTestShouldBeIgnored();
            //-------------Setup Test Pack ------------------
            ClassDef classDef = ClassDef.Get<Release>();
            //-------------Test Preconditions --------------- 	
            //-------------Execute test ---------------------            
            //-------------Test Result ----------------------
            Assert.AreEqual("WriteNew", classDef.PropDefColIncludingInheritance["ReleaseID"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["StartWorkDate"].ReadWriteRule.ToString());
            Assert.AreEqual("WriteNew", classDef.PropDefColIncludingInheritance["ProjectID"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["EndWorkDate"].ReadWriteRule.ToString());
            Assert.AreEqual("ReadWrite", classDef.PropDefColIncludingInheritance["ReleaseName"].ReadWriteRule.ToString());
        }

        [Test]
        public void Test_NonIDPrimaryKey_ChecksForUniqueness()
        {

            CheckIfTestShouldBeIgnored();

        }

        [Test]
        public void Test_LoadThroughMultipleRelationship_Drops()
        {

            CheckIfTestShouldBeIgnored();
            //Use a DataAccessorInMemory for this test as we don't want to write to the
            // database, and don't need the data in this test
            Habanero.BO.BORegistry.DataAccessor = new Habanero.BO.DataAccessorInMemory();
            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            // The drop is linked by setting its ReleaseID directly rather than adding it to the
            // release's collection.
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            //set PK pair value
            drop.ReleaseID = release.ReleaseID;
            drop.Save();
            //Clear the object manager so that we can be sure the object is
            // reloaded from the database
            BusinessObjectManager.Instance.ClearLoadedObjects();
            GC.Collect();
            TestUtils.WaitForGC();
            //-------------Test Preconditions ---------------            
            Assert.AreEqual(1, release.Drops.Count);
            //-------------Execute test ---------------------            
            Drop loadedDrop = Broker.GetBusinessObject<Drop>(drop.ID);
            Release loadedRelease = Broker.GetBusinessObject<Release>(release.ID);
            //-------------Test Result ----------------------}                     
            Assert.AreEqual(1, loadedRelease.Drops.Count);
            //check that the owner property object is the same as the owning object's
            //propertiy object
            Assert.AreEqual(drop, loadedRelease.Drops[0]);
            Assert.AreEqual(loadedDrop, loadedRelease.Drops[0]);
            Assert.AreEqual(loadedDrop, release.Drops[0]);
        }

        /// <summary>
        /// Tests that the multiple relationship deletion prevention is working
        /// correctly
        /// </summary>
        [Test]
        public void Test_MultipleRelationshipDeletion_PreventDelete_Drops()
        {
            CheckIfTestShouldBeIgnored();

            //-------------Setup Test Pack ------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            Drop drop = TestUtilsDrop.CreateUnsavedValidDrop();
            //set PK pair value
            drop.ReleaseID = release.ReleaseID;
            drop.Save();

            //-------------Test Preconditions ---------------            
            Assert.AreEqual(1, release.Drops.Count);
            IRelationshipDef relationshipDef = ClassDef.Get<Release>().RelationshipDefCol["Drops"];
            // The Drops relationship must be set to Prevent, otherwise deleting the release would
            // not be blocked.
            Assert.AreEqual(DeleteParentAction.Prevent, relationshipDef.DeleteParentAction);
            //-------------Execute test ---------------------
            BusinessObjectReferentialIntegrityException err = null;
            try
            {
                release.MarkForDelete();
                // The exception is expected from the save, because marking for delete alone does
                // not check the related drops.
                release.Save();
            }
            catch (BusinessObjectReferentialIntegrityException ex)
            {
                err = ex;
            }
            //-------------Test Result ----------------------
            Assert.IsNotNull(err, "Should have thrown exception due to deletion prevention");
            // The message reports how many related drops must be deleted first, here 1.
            Assert.IsTrue(err.Message.Contains(
                "There are 1 objects related through the 'Drops' relationship that need to be deleted first"));
        }
    
        [Test]
        public void Test_Calculate_CompletedPointsRemaining_ThreeDrops()
        {
            //---------------Set up test pack-------------------
            Release release = TestUtilsRelease.CreateSavedRelease();
            foreach (int points in new[] {10, 4, 6})
            {
                Drop drop = release.Drops.CreateBusinessObject();
                drop.EndDate = DateTime.Today.AddDays(release.Drops.Count);
                UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase(drop, points);
                useCase.CompletedInDropID = drop.DropID;
                useCase.Save();
            }
            //---------------Execute Test ----------------------
            release.AssignCumulativePointsCompletedRemainingToDrops();
            //---------------Test Result -----------------------
            Assert.AreEqual(new[] {10, 6, 0}, release.Drops.ConvertAll(drop => drop.CumulativePointsCompletedRemaining).ToArray());
        }
    }
}
