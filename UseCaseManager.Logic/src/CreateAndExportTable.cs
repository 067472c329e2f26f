/*
 * Builds DataTables from Habanero business objects, taking the columns from grid definitions in
 * each class's UI definitions, and writes them to CSV or Word files in the working directory. Each
 * table built by EditableDataSetProvider and returned has the provider's HABANERO_OBJECTID column
 * removed. The CSV exports go through CreateExportFile and then open the written file with
 * Process.Start, while UglyGetCompletionStatusTable builds its table by hand and then writes and
 * opens the file itself.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using www.evneren.ro.caltazo.ExportDLL;
using System.Data;
using Habanero.Util;
using Habanero.BO;
using ClassDefinition = Habanero.BO.ClassDefinition;
using Habanero.Base;
using UseCaseManager.BO;

namespace UseCaseManager.Logic
{
    public class CreateAndExportTable
    {
        /// <summary>
        /// Exports the drops of the release to a CSV file and opens it
        /// </summary>
        public static void ExportToCSV(Release release)
        {
            // Checked here because GetDataTable dereferences the release without a check.
            if (release == null) throw new ArgumentNullException("release");
            DataTable dt = GetDataTable(release);
            string fileName = CreateExportFile(dt, "Drops.csv");
            Process.Start(fileName);
        }

        /// <summary>
        /// Writes every row of the table to the named file, relative to the working directory,
        /// closes the writer and returns the same name so the caller opens exactly that file.
        /// </summary>
        private static string CreateExportFile(DataTable dataTable, string name)
        {
            CSVFileWriter csvFileWriter = new CSVFileWriter(name);
            csvFileWriter.WriteFromDataTable(dataTable);
            csvFileWriter.Close();
            return name;
        }


        public static DataTable GetDataTable(Release release)
        {
            // These run before the table is built, so the values they assign to the drops are in
            // place when the provider reads the drops.
            release.AssignCumulativePointsAssignedRemainingToDrops();
            release.AssignCumulativeBaselinePointsRemainingToDrops();
            release.AssignCumulativePointsCompletedRemainingToDrops();
            EditableDataSetProvider dataSetProvider = new EditableDataSetProvider(release.Drops);
            // The column layout comes from the "ExportDropInfo" grid of Drop's UI definitions,
            // with one row per drop.
            DataTable dt = dataSetProvider.GetDataTable(ClassDefinition.ClassDef.Get<Drop>().UIDefCol["ExportDropInfo"].UIGrid);
            // Remove throws ArgumentException if the table lacks this column, so this relies on
            // the provider adding it.
            dt.Columns.Remove("HABANERO_OBJECTID");
            return dt;
        }

        public static DataTable GetDataTable(Project project)
        {
            EditableDataSetProvider dataSetProvider = new EditableDataSetProvider(project.AllUseCases);
            DataTable dt = dataSetProvider.GetDataTable(ClassDefinition.ClassDef.Get<UseCase>().UIDefCol["default"].UIGrid);
            dt.Columns.Remove("HABANERO_OBJECTID");
            return dt;
        }

        public static DataTable GetCompletionStatusTable(Release release)
        {
            // Starts with the grid's columns, so a release with no drops yet still has them.
            DataTable dtTemp = new EditableDataSetProvider(new BusinessObjectCollection<UseCase>()).GetDataTable(ClassDefinition.ClassDef.Get<UseCase>().UIDefCol["CompletionStatus"].UIGrid);
            EditableDataSetProvider dataSetProvider;
            foreach (Drop drop in release.Drops)
            {
                dataSetProvider = new EditableDataSetProvider(drop.UseCases);
                DataTable dropUseCasesTable = dataSetProvider.GetDataTable(ClassDefinition.ClassDef.Get<UseCase>().UIDefCol["CompletionStatus"].UIGrid);
                // Merge adds this drop's use case rows to the combined table, and the drop's own
                // column is added afterwards, so those rows hold no value in it. Columns.Add
                // throws DuplicateNameException if two drops share a name.
                dtTemp.Merge(dropUseCasesTable);
                dtTemp.Columns.Add(drop.Name);
            }
            dtTemp.Columns.Remove("HABANERO_OBJECTID");
            // With three drops, both arrays have length 5: indices 0 and 1 stay null, and indices
            // 2 to 4 hold each drop's end date or assigned points in drop order.
            object[] endDates = new object[release.Drops.Count + 2];
            object[] totalPoints = new object[release.Drops.Count + 2];
            int i = 2;
            foreach (Drop drop in release.Drops)
            {
                endDates[i] = drop.EndDate;
                totalPoints[i] = drop.PointsAssigned;
                i++;
            }
            dtTemp.Rows.Add(endDates);
            dtTemp.Rows.Add(totalPoints);
            return dtTemp;
        }

        public static void ExportStatusToCSV(Release release)
        {
            if (release == null) throw new ArgumentNullException("release");
            DataTable dt = GetCompletionStatusTable(release);
            string fileName = CreateExportFile(dt, "CompletionStatus.csv");
            Process.Start(fileName);
        }

        public static void UglyGetCompletionStatusTable(Release release)
        {
            // Writes CompletionStatus.csv directly instead of returning a table.
            //Create the columns
            DataTable dt = new DataTable();
            // The two label columns need distinct names, so one is a single space and the other is
            // two spaces.
            dt.Columns.Add(" ");
            dt.Columns.Add("  ");
            foreach (Drop drop in release.Drops)
            {
                dt.Columns.Add(drop.Name);
            }
            //Add the first two rows
            object[] endDates = new object[release.Drops.Count + 2];
            object[] totalPoints = new object[release.Drops.Count + 2];
            // "Points" sits above the use cases' points column, and "Total Points" labels the row
            // of drop totals.
            endDates[0] = ("");
            endDates[1] = ("Points");
            totalPoints[0] = ("Total Points");
            totalPoints[1] = ("");
            int i = 2;
            foreach (Drop drop in release.Drops)
            {
                endDates[i] = drop.EndDate;
                totalPoints[i] = drop.PointsAssigned;
                i++;
            }
            dt.Rows.Add(endDates);
            dt.Rows.Add(totalPoints);

            //make each row
            foreach (Drop drop in release.Drops.Clone())
            {
                foreach (UseCase useCase in drop.UseCases)
                {
                    // With three drops and a use case in the second drop, the row is name, points,
                    // empty, "Y", empty, because j advances in the same drop order that was used
                    // to add the columns.
                    object[] row = new object[2 + release.Drops.Count];
                    row[0] = useCase.UseCaseName;
                    row[1] = useCase.PointsAssigned;
                    int j = 2;
                    foreach (Drop d in release.Drops.Clone())
                    {
                        if (useCase.DropID == d.DropID)
                        {
                            row[j] = "Y";
                        }
                        j++;
                    }
                    dt.Rows.Add(row);
                }
            }
            // Opened once the table is built, and closed even when writing fails, so the file is not left locked.
            CSVFileWriter csvFileWriter = new CSVFileWriter("CompletionStatus.csv");
            try
            {
                csvFileWriter.WriteFromDataTable(dt);
            }
            finally
            {
                csvFileWriter.Close();
            }
            Process.Start("CompletionStatus.csv");
        }


        /// <summary>
        /// Exports the use cases of the project to a Word document
        /// </summary>
        public static void ExportDropsToWord(Project project)
        {
            DataTable dt = GetDataTable(project);
            // The project's use case table is passed to the export library with Word as the format
            // and UseCases.docx as the file name.
            CollectionRenderProperties.ExportTo(dt, ExportToFormat.MicrosoftWord, "UseCases.docx");
        }

    }
}
