/*
 * Turns a DataTable into a Word (.docx) file with the Open XML SDK. ExportTo builds one table in
 * memory: for each DataColumn it adds a grid column and a header cell, and for each DataRow it
 * adds a row of cells. CreateCell wraps each text in the paragraph, run and text elements a cell
 * needs. The package is saved when the using block disposes it.
 */
using System.Data;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace www.evneren.ro.caltazo.ExportDLL
{
    public class CollectionRenderProperties
    {
        /// <summary>
        /// Writes the table to filePath (replacing any file there) as a Word document holding one bordered table:
        /// a header row of column names, then one row per data row.
        /// </summary>
        public static void ExportTo(DataTable dt, ExportToFormat format, string filePath)
        {
            using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document))
            {
                // Each border is a single line of size 4, and Open XML measures border width in
                // eighths of a point, so every line is half a point wide.
                Table table = new Table(new TableProperties(new TableBorders(
                    new TopBorder { Val = BorderValues.Single, Size = 4 },
                    new LeftBorder { Val = BorderValues.Single, Size = 4 },
                    new BottomBorder { Val = BorderValues.Single, Size = 4 },
                    new RightBorder { Val = BorderValues.Single, Size = 4 },
                    new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4 },
                    new InsideVerticalBorder { Val = BorderValues.Single, Size = 4 })));
                // The grid holds one GridColumn per data column, and it is appended before any row
                // because the schema orders table properties, then grid, then rows.
                TableGrid grid = new TableGrid();
                TableRow header = new TableRow();
                foreach (DataColumn column in dt.Columns)
                {
                    grid.Append(new GridColumn());
                    header.Append(CreateCell(column.ColumnName));
                }
                table.Append(grid);
                table.Append(header);
                foreach (DataRow row in dt.Rows)
                {
                    TableRow tableRow = new TableRow();
                    foreach (object value in row.ItemArray)
                    {
                        // Database nulls arrive as DBNull, whose ToString gives an empty string,
                        // so they become empty cells.
                        tableRow.Append(CreateCell(value.ToString()));
                    }
                    table.Append(tableRow);
                }
                // The body gets an empty paragraph after the table, matching the paragraph mark
                // Word always keeps after a table.
                document.AddMainDocumentPart().Document = new Document(new Body(table, new Paragraph()));
            }
        }

        private static TableCell CreateCell(string text)
        {
            // Preserve keeps leading and trailing spaces, so " 12 " stays as " 12 " and is not
            // trimmed to "12".
            return new TableCell(new Paragraph(new Run(new Text(text) { Space = SpaceProcessingModeValues.Preserve })));
        }
    }
}
