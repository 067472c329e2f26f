// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: the modal editor form of a business object, one labelled field per UI form field.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;

namespace Habanero.UI.Win
{
    /// <summary>OK writes the fields to the object and saves it; Cancel (or closing) cancels its edits.</summary>
    internal class DefaultBOEditorFormWin : Form, IDefaultBOEditorForm
    {
        private readonly BusinessObject _bo;
        private readonly PostObjectEditDelegate _postEditAction;
        private readonly List<KeyValuePair<PropDef, Control>> _fields = new List<KeyValuePair<PropDef, Control>>();
        private readonly Dictionary<Control, List<LookupItem>> _lookups = new Dictionary<Control, List<LookupItem>>();

        internal DefaultBOEditorFormWin(BusinessObject bo, string uiDefName, PostObjectEditDelegate postEditAction)
        {
            _bo = bo;
            _postEditAction = postEditAction;
            ClassDef classDef = bo.ClassDef;
            UIDef uiDef = classDef.UIDefCol[uiDefName];
            if (uiDef == null) throw new ArgumentException("Class " + classDef.ClassName + " has no UI definition named " + uiDefName);
            Text = classDef.ClassName;
            StartPosition = FormStartPosition.CenterParent;
            AutoScroll = true;
            TableLayoutPanel table = new TableLayoutPanel {Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(5)};
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            foreach (UIFormField field in uiDef.UIForm)
            {
                PropDef propDef = classDef.PropDefColIncludingInheritance[field.PropertyName];
                if (propDef == null) continue;
                Control control = CreateField(classDef, propDef, bo.GetPropertyValue(propDef.PropertyName));
                control.Enabled = field.Editable && propDef.ReadWriteRule != PropReadWriteRule.ReadOnly;
                table.Controls.Add(new Label {Text = field.Label, AutoSize = true, Anchor = AnchorStyles.Left});
                table.Controls.Add(control);
                _fields.Add(new KeyValuePair<PropDef, Control>(propDef, control));
            }
            Button okButton = new Button {Text = "OK"};
            Button cancelButton = new Button {Text = "Cancel", DialogResult = System.Windows.Forms.DialogResult.Cancel};
            okButton.Click += (sender, e) => SaveAndClose();
            FlowLayoutPanel buttons = new FlowLayoutPanel {Dock = DockStyle.Bottom, Height = 33, FlowDirection = FlowDirection.RightToLeft};
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(450, Math.Min(600, _fields.Count * 29 + 50));
        }

        bool IDefaultBOEditorForm.ShowDialog()
        {
            return ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            bool cancelled = DialogResult != System.Windows.Forms.DialogResult.OK;
            if (cancelled) _bo.CancelEdits();
            base.OnFormClosed(e);
            if (_postEditAction != null) _postEditAction(_bo, cancelled);
        }

        private Control CreateField(ClassDef classDef, PropDef propDef, object value)
        {
            IRelationshipDef relationship = BOValues.LookupRelationship(classDef, propDef.PropertyName);
            if (relationship != null)
            {
                List<LookupItem> lookup = BOValues.LoadLookup(relationship);
                lookup.Insert(0, new LookupItem(null, ""));
                if (BOValues.Find(lookup, value) == null && value != null) lookup.Add(new LookupItem(value, value.ToString()));
                ComboBox comboBox = new ComboBox {DropDownStyle = ComboBoxStyle.DropDownList, Width = 250};
                comboBox.Items.AddRange(lookup.ToArray());
                comboBox.SelectedItem = BOValues.Find(lookup, value) ?? lookup[0];
                _lookups[comboBox] = lookup;
                return comboBox;
            }
            if (propDef.PropertyType == typeof(bool)) return new CheckBox {Checked = Equals(value, true)};
            if (propDef.PropertyType == typeof(DateTime))
            {
                return new DateTimePicker {Format = DateTimePickerFormat.Short, ShowCheckBox = true, Width = 150,
                                           Value = value == null ? DateTime.Today : (DateTime) value, Checked = value != null};
            }
            return new TextBox {Text = value == null ? "" : value.ToString(), Width = 250};
        }

        private object ReadField(PropDef propDef, Control control)
        {
            if (control is ComboBox) return BOValues.Convert(((ComboBox) control).SelectedItem, propDef.PropertyType, _lookups[control]);
            if (control is CheckBox) return ((CheckBox) control).Checked;
            if (control is DateTimePicker) return ((DateTimePicker) control).Checked ? (object) ((DateTimePicker) control).Value : null;
            return BOValues.Convert(control.Text, propDef.PropertyType, null);
        }

        private void SaveAndClose()
        {
            try
            {
                foreach (KeyValuePair<PropDef, Control> field in _fields)
                {
                    if (!field.Value.Enabled) continue;
                    object value = ReadField(field.Key, field.Value);
                    if (!Equals(value, _bo.GetPropertyValue(field.Key.PropertyName))) _bo.SetPropertyValue(field.Key.PropertyName, value);
                }
                _bo.Save();
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception ex)
            {
                GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error");
            }
        }
    }
}
