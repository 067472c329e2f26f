using System;
using System.Data;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;

namespace UseCaseManager.Test.Logic
{
    [TestFixture]
    public class TestCreateAndExportTable : TestBase
    {
        [Test]
        public void Test_GetDataTableReturnsValidTable()
        {
            Release release = TestUtilsRelease.CreateSavedRelease();
            DataTable table = CreateAndExportTable.GetDataTable(release);

            // Column 0 is not checked here; only columns 1 to 6 have their names fixed by this
            // test.
            Assert.AreEqual("StartDate", table.Columns[1].ColumnName);
            Assert.AreEqual("EndDate", table.Columns[2].ColumnName);
            Assert.AreEqual("-PointsBaseline-", table.Columns[3].ColumnName);
            Assert.AreEqual("-CumulativePointsBaselineRemaining-", table.Columns[4].ColumnName);
            Assert.AreEqual("-PointsAssigned-", table.Columns[5].ColumnName);
            Assert.AreEqual("-CumulativePointsAssignedRemaining-", table.Columns[6].ColumnName);
        }

        [Test]
        public void Test_GetDataTableReturnsValidTableWithTwoRows()
        {
            Drop drop1;
            Drop drop2;
            // This release has two drops, so the table is expected to hold one row per drop.
            Release release = TestUtilsRelease.
                CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out drop1, out drop2);
            DataTable table = CreateAndExportTable.GetDataTable(release);

            Assert.AreEqual(2, table.Rows.Count);
        }
       
        [Test]
        public void Test_NotSettingReleaseThrowsException()
        {
            try
            {
                // Passing null must raise ArgumentNullException whose message names the release
                // parameter; any other exception type escapes the catch and fails the test.
                CreateAndExportTable.ExportToCSV(null);
                Assert.Fail("Should throw an exception when release is null");
            }
            catch (ArgumentNullException ex)
            {
                StringAssert.Contains("release", ex.Message);
            }
        }

        #region Complex Tests

        /// <summary>
        /// Verify what the complete status table contains
        /// </summary>
        [Test]
        public void Test_GetCompletionStatusTableReturnsValidTable()
        {
            Drop drop1;
            Drop drop2;
            Release release = TestUtilsRelease.
                CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out drop1, out drop2 );
            
            // The completion table starts with the use case name followed by its assigned points.
            DataTable table = CreateAndExportTable.GetCompletionStatusTable(release);

            Assert.AreEqual("UseCaseName", table.Columns[0].ColumnName);
            Assert.AreEqual("PointsAssigned", table.Columns[1].ColumnName);
        }

        #endregion
    }
}
