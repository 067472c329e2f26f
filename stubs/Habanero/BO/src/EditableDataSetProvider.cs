// Stand-in for the Habanero framework's EditableDataSetProvider (Habanero.BO), written from UseCaseManager's calls alone.
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Habanero.Base;
using Habanero.BO.ClassDefinition;

namespace Habanero.BO
{
    /// <summary>Turns a collection into a DataTable with one column per grid column (named by its property).</summary>
    public class EditableDataSetProvider
    {
        private readonly IBusinessObjectCollection _collection;

        public EditableDataSetProvider(IBusinessObjectCollection col)
        {
            _collection = col;
        }

        public DataTable GetDataTable(UIGrid grid)
        {
            DataTable table = new DataTable();
            table.Columns.Add("HABANERO_OBJECTID", typeof(string));
            foreach (UIGridColumn column in grid)
            {
                table.Columns.Add(column.PropertyName, typeof(object)).Caption = column.Heading;
            }
            foreach (BusinessObject bo in _collection)
            {
                table.Rows.Add(new object[] { bo.ID.ToString() }.Concat(grid.Select(c => GetValue(bo, c.PropertyName) ?? DBNull.Value)).ToArray());
            }
            return table;
        }

        /// <summary>A name in dashes ("-PointsAssigned-") is a .NET property read by reflection.</summary>
        internal static object GetValue(BusinessObject bo, string propertyName)
        {
            if (!propertyName.StartsWith("-")) return bo.GetPropertyValue(propertyName);
            PropertyInfo property = bo.GetType().GetProperty(propertyName.Trim('-'));
            return property == null ? null : property.GetValue(bo, null);
        }
    }
}
