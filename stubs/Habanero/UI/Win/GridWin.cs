// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: a DataGridView showing a collection of business objects through a UI grid definition.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;

namespace Habanero.UI.Win
{
    internal class GridWin : DataGridView, IGridBase
    {
        private class ColumnInfo
        {
            internal string PropertyName;
            internal PropDef PropDef;
            internal IRelationshipDef Relationship;
            internal List<LookupItem> Lookup;
        }

        private readonly bool _editable;
        private readonly List<BusinessObject> _added = new List<BusinessObject>();
        private readonly List<BusinessObject> _deleted = new List<BusinessObject>();
        private IBusinessObjectCollection _collection;
        private IBusinessObject _selected;
        private bool _updating;
        private bool _ownChange;

        public event EventHandler BusinessObjectSelected;

        internal GridWin(bool editable)
        {
            _editable = editable;
            Dock = DockStyle.Fill;
            AutoGenerateColumns = false;
            ReadOnly = !editable;
            AllowUserToAddRows = editable;
            AllowUserToDeleteRows = editable;
            RowHeadersVisible = editable;
            MultiSelect = false;
            SelectionMode = editable ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            SelectionChanged += (sender, e) =>
            {
                if (_updating) return;
                DataGridViewRow row = editable ? CurrentRow : SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
                IBusinessObject bo = row == null ? null : row.Tag as IBusinessObject;
                if (bo != _selected) Select(bo, false);
            };
            CellValueChanged += (sender, e) => StoreRow(e.RowIndex);
            CellEndEdit += (sender, e) => StoreRow(e.RowIndex);
            RowValidated += (sender, e) => StoreRow(e.RowIndex);
            // The row edited last stops being the new row only once the next new row is added.
            UserAddedRow += (sender, e) => StoreRow(e.Row.Index - 1);
            CurrentCellDirtyStateChanged += (sender, e) =>
            {
                if (CurrentCell is DataGridViewCheckBoxCell || CurrentCell is DataGridViewComboBoxCell) CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            UserDeletingRow += (sender, e) => DeleteRowObject(e.Row.Tag as BusinessObject);
            DataError += (sender, e) => e.ThrowException = false;
            BusinessObject.Saved += OnSaved;
        }

        internal void Initialise(ClassDef classDef, string uiDefName)
        {
            UIDef uiDef = classDef.UIDefCol[uiDefName];
            if (uiDef == null) throw new ArgumentException("Class " + classDef.ClassName + " has no UI definition named " + uiDefName);
            Columns.Clear();
            foreach (UIGridColumn gridColumn in uiDef.UIGrid)
            {
                ColumnInfo info = new ColumnInfo {PropertyName = gridColumn.PropertyName};
                info.PropDef = gridColumn.PropertyName.StartsWith("-") ? null : classDef.PropDefColIncludingInheritance[gridColumn.PropertyName];
                info.Relationship = info.PropDef == null ? null : BOValues.LookupRelationship(classDef, gridColumn.PropertyName);
                bool editable = _editable && gridColumn.Editable && info.PropDef != null && info.PropDef.ReadWriteRule != PropReadWriteRule.ReadOnly;
                DataGridViewColumn column;
                if (info.Relationship != null && editable) column = new DataGridViewComboBoxColumn();
                else if (info.PropDef != null && info.PropDef.PropertyType == typeof(bool)) column = new DataGridViewCheckBoxColumn();
                else column = new DataGridViewTextBoxColumn();
                if (info.PropDef != null && info.PropDef.PropertyType == typeof(DateTime)) column.DefaultCellStyle.Format = "d";
                column.HeaderText = gridColumn.Heading;
                column.Width = gridColumn.Width;
                column.ReadOnly = !editable;
                column.Tag = info;
                Columns.Add(column);
            }
        }

        /// <summary>Setting it shows the objects, selects the first and raises BusinessObjectSelected.</summary>
        internal IBusinessObjectCollection Collection
        {
            get { return _collection; }
            set
            {
                Follow(false);
                _collection = value;
                Follow(true);
                _added.Clear();
                _deleted.Clear();
                Reload();
                DataGridViewRow first = Rows.Cast<DataGridViewRow>().FirstOrDefault(row => row.Tag != null);
                Select(first == null ? null : (IBusinessObject) first.Tag, true);
            }
        }

        /// <summary>Objects added to or removed from the collection elsewhere show at once.</summary>
        private void Follow(bool follow)
        {
            ICollectionChanged collection = _collection as ICollectionChanged;
            if (collection == null) return;
            collection.Changed -= OnCollectionChanged;
            if (follow) collection.Changed += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, EventArgs e)
        {
            if (!_ownChange && !IsDisposed) ReloadKeepingSelection();
        }

        /// <summary>Shown values are read again, as a saved object may change values computed from it.</summary>
        private void OnSaved(object sender, EventArgs e)
        {
            if (_updating || IsDisposed || IsCurrentCellInEditMode) return;
            _updating = true;
            try
            {
                foreach (DataGridViewRow row in Rows)
                {
                    if (row.Tag != null) FillRow(row);
                }
            }
            catch (Exception)
            {
                // The save itself must not fail for a grid: values that cannot be read now keep their old text.
            }
            finally
            {
                _updating = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Follow(false);
                BusinessObject.Saved -= OnSaved;
            }
            base.Dispose(disposing);
        }

        public IBusinessObject SelectedBusinessObject
        {
            get { return _selected; }
            set { Select(value, true); }
        }

        /// <summary>
        /// Unlike DataGridView.RowCount, this leaves out the empty new row at the bottom of an
        /// editable grid. An editable grid holding three objects gives 3 here, while DataGridView
        /// gives 4.
        /// </summary>
        int IGridBase.RowCount
        {
            get { return Rows.Cast<DataGridViewRow>().Count(row => !row.IsNewRow); }
        }

        /// <summary>Shows the collection's objects again (deleted ones left out) and reloads the drop-downs.</summary>
        internal void Reload()
        {
            _updating = true;
            try
            {
                Rows.Clear();
                foreach (DataGridViewColumn column in Columns)
                {
                    ColumnInfo info = (ColumnInfo) column.Tag;
                    if (info.Relationship == null) continue;
                    info.Lookup = BOValues.LoadLookup(info.Relationship);
                    DataGridViewComboBoxColumn comboColumn = column as DataGridViewComboBoxColumn;
                    if (comboColumn == null) continue;
                    comboColumn.Items.Clear();
                    comboColumn.Items.AddRange(info.Lookup.ToArray());
                }
                if (_collection == null) return;
                foreach (BusinessObject bo in _collection)
                {
                    if (bo.Status.IsDeleted) continue;
                    DataGridViewRow row = Rows[Rows.Add()];
                    row.Tag = bo;
                    FillRow(row);
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private void FillRow(DataGridViewRow row)
        {
            BusinessObject bo = (BusinessObject) row.Tag;
            foreach (DataGridViewColumn column in Columns)
            {
                ColumnInfo info = (ColumnInfo) column.Tag;
                object value = EditableDataSetProvider.GetValue(bo, info.PropertyName);
                if (info.Lookup != null)
                {
                    LookupItem item = BOValues.Find(info.Lookup, value);
                    value = column is DataGridViewComboBoxColumn ? (object) item : item == null ? "" : item.Text;
                }
                row.Cells[column.Index].Value = value;
            }
        }

        private void Select(IBusinessObject bo, bool moveToRow)
        {
            if (moveToRow)
            {
                _updating = true;
                try
                {
                    ClearSelection();
                    DataGridViewRow row = Rows.Cast<DataGridViewRow>().FirstOrDefault(r => bo != null && r.Tag == bo);
                    if (row != null)
                    {
                        row.Selected = true;
                        DataGridViewCell cell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                        if (cell != null) CurrentCell = cell;
                    }
                    else bo = null;
                }
                finally
                {
                    _updating = false;
                }
            }
            _selected = bo;
            if (BusinessObjectSelected != null) BusinessObjectSelected(this, EventArgs.Empty);
        }

        /// <summary>
        /// A row's edited cells go to its object's properties; typing in the new row makes a new object.
        /// </summary>
        private void StoreRow(int rowIndex)
        {
            if (_updating || rowIndex < 0 || rowIndex >= Rows.Count || _collection == null) return;
            DataGridViewRow row = Rows[rowIndex];
            BusinessObject bo = row.Tag as BusinessObject;
            if (bo == null && row.Cells.Cast<DataGridViewCell>().All(cell => cell.Value == null || cell.Value.ToString() == "")) return;
            try
            {
                if (bo == null)
                {
                    _ownChange = true;
                    bo = (BusinessObject) _collection.CreateBusinessObject();
                    _ownChange = false;
                    row.Tag = bo;
                    _added.Add(bo);
                }
                foreach (DataGridViewColumn column in Columns)
                {
                    ColumnInfo info = (ColumnInfo) column.Tag;
                    if (column.ReadOnly || (info.Lookup != null && row.Cells[column.Index].Value == null)) continue;
                    object value = BOValues.Convert(row.Cells[column.Index].Value, info.PropDef.PropertyType, info.Lookup);
                    if (!Equals(value, bo.GetPropertyValue(info.PropertyName))) bo.SetPropertyValue(info.PropertyName, value);
                }
            }
            catch (Exception ex)
            {
                GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error");
                _updating = true;
                try { FillRow(row); }
                finally { _updating = false; }
            }
        }

        private void DeleteRowObject(BusinessObject bo)
        {
            if (bo == null) return;
            if (_added.Remove(bo))
            {
                _ownChange = true;
                _collection.Remove(bo);
                _ownChange = false;
                return;
            }
            bo.MarkForDelete();
            _deleted.Add(bo);
        }

        internal void SaveAll()
        {
            EndEdit();
            foreach (BusinessObject bo in _deleted.ToList())
            {
                bo.Save();
                _deleted.Remove(bo);
            }
            _collection.SaveAll();
            _added.Clear();
            ReloadKeepingSelection();
        }

        internal void CancelEdits()
        {
            foreach (BusinessObject bo in _added) _collection.Remove(bo);
            foreach (BusinessObject bo in _collection.Cast<BusinessObject>().Concat(_deleted).ToList()) bo.CancelEdits();
            _added.Clear();
            _deleted.Clear();
            ReloadKeepingSelection();
        }

        internal void ReloadKeepingSelection()
        {
            IBusinessObject selected = _selected;
            Reload();
            Select(selected, true);
        }
    }
}
