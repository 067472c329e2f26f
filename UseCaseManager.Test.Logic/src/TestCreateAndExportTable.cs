/*
 * Tests CreateAndExportTable's conversion of a release into a data table and its CSV and Word
 * exports. Each test builds its data through the test utility classes and calls one static method.
 * It then checks either the returned DataTable's columns and rows or the file written to the
 * working directory, which it reads back by a fixed name. The file tests delete that file first,
 * so output left by an earlier run cannot pass the check.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using TableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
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

            // Columns one to six are checked by name and position; column zero is not checked, so
            // only the order from index 1 onward is fixed here.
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
            Release release = TestUtilsRelease.
                CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out drop1, out drop2);
            DataTable table = CreateAndExportTable.GetDataTable(release);

            // The release holds two drops, so two rows means one row per drop.
            Assert.AreEqual(2, table.Rows.Count);
        }
       
        [Test]
        public void Test_NotSettingReleaseThrowsException()
        {
            try
            {
                CreateAndExportTable.ExportToCSV(null);
                // Assert.Fail throws an assertion exception, which the catch below does not take,
                // so a missing exception fails the test; any exception type other than
                // ArgumentNullException also escapes.
                Assert.Fail("Should throw an exception when release is null");
            }
            catch (ArgumentNullException ex)
            {
                // The message must contain the parameter name, so the guard has to pass "release"
                // as its parameter name.
                StringAssert.Contains("release", ex.Message);
            }
        }

        [Test]
        public void Test_ExportToCSV_WritesARowPerDrop()
        {
            Release release = TestUtilsProjectWithUseCases.CreateSavedProject().Releases[0];
            // File.Delete does nothing when the file is absent, so this also works on a first run.
            File.Delete("Drops.csv");
            try
            {
                CreateAndExportTable.ExportToCSV(release);
            }
            catch (Win32Exception)
            {
                // Mono cannot open the written file with a desktop program; the file is written first.
            }

            string[] lines = File.ReadAllLines("Drops.csv");
            // A header line, then a row per drop.
            Assert.AreEqual(1 + 2, lines.Length);
            foreach (Drop drop in release.Drops)
            {
                // Joining both data rows lets each drop name match either row, so the check does
                // not depend on drop order.
                StringAssert.Contains(drop.Name, lines[1] + lines[2]);
            }
        }

        [Test]
        public void Test_ExportDropsToWord_WritesATableOfTheUseCases()
        {
            Project project = TestUtilsProjectWithUseCases.CreateSavedProject();
            File.Delete("UseCases.docx");

            CreateAndExportTable.ExportDropsToWord(project);

            using (WordprocessingDocument document = WordprocessingDocument.Open("UseCases.docx", false))
            {
                // Single throws unless the body holds exactly one table.
                Table table = document.MainDocumentPart.Document.Body.Elements<Table>().Single();
                // One header row plus one row for each of the project's three use cases.
                Assert.AreEqual(1 + 3, table.Elements<TableRow>().Count());
                foreach (UseCase useCase in project.AllUseCases)
                {
                    StringAssert.Contains(useCase.UseCaseName, table.InnerText);
                }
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
            
            DataTable table = CreateAndExportTable.GetCompletionStatusTable(release);

            Assert.AreEqual("UseCaseName", table.Columns[0].ColumnName);
            Assert.AreEqual("PointsAssigned", table.Columns[1].ColumnName);
        }

        [Test]
        public void Test_GetCompletionStatusTable_ReleaseWithNoDrops()
        {
            DataTable table = CreateAndExportTable.GetCompletionStatusTable(TestUtilsRelease.CreateSavedRelease());

            // A release with no drops still gets the same two columns in the same order, so the
            // schema does not depend on the data.
            Assert.AreEqual(new[] {"UseCaseName", "PointsAssigned"}, table.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray());
        }

        #endregion
    }
}
