// Stand-in for the Habanero framework's Habanero.Util namespace (written from UseCaseManager's calls alone).
using System.Data;
using System.IO;
using System.Linq;

namespace Habanero.Util
{
    /// <summary>Writes a DataTable as comma-separated text: a header of column names, then one line per row.</summary>
    public class CSVFileWriter
    {
        private readonly StreamWriter _writer;

        public CSVFileWriter(string fileName)
        {
            _writer = new StreamWriter(fileName, false);
        }

        public void WriteFromDataTable(DataTable dt)
        {
            WriteLine(dt.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName));
            foreach (DataRow row in dt.Rows)
            {
                WriteLine(row.ItemArray);
            }
        }

        private void WriteLine(System.Collections.Generic.IEnumerable<object> values)
        {
            _writer.WriteLine(string.Join(",", values.Select(v => Quote(System.Convert.ToString(v)))));
        }

        private static string Quote(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        public void Close()
        {
            _writer.Close();
        }
    }
}
