// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: the read-only grid (Add/Edit through an editor form, Delete) and the editable grid
// (Save, Cancel), each a grid with a hidden filter panel above and a button bar below.
using System;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;

namespace Habanero.UI.Win
{
    public abstract class GridControlWin : UserControl, IGridControl
    {
        internal readonly GridWin GridView;
        private readonly FilterControlWin _filterControl = new FilterControlWin();
        private readonly ButtonGroupControlWin _buttons;

        internal GridControlWin(bool editable, ButtonGroupControlWin buttons)
        {
            GridView = new GridWin(editable);
            _buttons = buttons;
            _filterControl.Dock = DockStyle.Top;
            _buttons.Dock = DockStyle.Bottom;
            Controls.Add(GridView);
            Controls.Add(_filterControl);
            Controls.Add(_buttons);
        }

        internal ClassDef ClassDef { get; private set; }
        internal string UIDefName { get; private set; }

        public void Initialise(ClassDef classDef, string uiDefName)
        {
            ClassDef = classDef;
            UIDefName = uiDefName;
            GridView.Initialise(classDef, uiDefName);
        }

        public IBusinessObjectCollection BusinessObjectCollection
        {
            get { return GridView.Collection; }
            set { GridView.Collection = value; }
        }

        public IBusinessObject SelectedBusinessObject
        {
            get { return GridView.SelectedBusinessObject; }
            set { GridView.SelectedBusinessObject = value; }
        }

        public IGridBase Grid
        {
            get { return GridView; }
        }

        public IFilterControl FilterControl
        {
            get { return _filterControl; }
        }

        IButtonGroupControl IGridControl.Buttons
        {
            get { return _buttons; }
        }
    }

    public class ReadOnlyGridControlWin : GridControlWin, IReadOnlyGridControl
    {
        private readonly ReadOnlyGridButtonsControlWin _buttons;
        private readonly IControlFactory _controlFactory;

        public ReadOnlyGridControlWin(IControlFactory controlFactory) : this(controlFactory, new ReadOnlyGridButtonsControlWin(controlFactory))
        {
        }

        private ReadOnlyGridControlWin(IControlFactory controlFactory, ReadOnlyGridButtonsControlWin buttons) : base(false, buttons)
        {
            _controlFactory = controlFactory;
            _buttons = buttons;
            ((ButtonWin) buttons["Add"]).DefaultAction = (sender, e) => AddObject();
            ((ButtonWin) buttons["Edit"]).DefaultAction = (sender, e) => EditObject();
            ((ButtonWin) buttons["Delete"]).DefaultAction = (sender, e) => DeleteObject();
            GridView.CellDoubleClick += (sender, e) =>
            {
                try
                {
                    if (e.RowIndex >= 0) EditObject();
                }
                catch (Exception ex)
                {
                    GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error");
                }
            };
        }

        public IReadOnlyGridButtonsControl Buttons
        {
            get { return _buttons; }
        }

        /// <summary>A new object (added to the collection) is edited; Cancel takes it out again.</summary>
        private void AddObject()
        {
            IBusinessObjectCollection collection = BusinessObjectCollection;
            BusinessObject bo = collection == null
                ? (BusinessObject) Activator.CreateInstance(ClassDef.ClassType)
                : (BusinessObject) collection.CreateBusinessObject();
            if (!new DefaultBOEditor(_controlFactory).EditObject(bo, UIDefName))
            {
                if (collection != null) collection.Remove(bo);
                return;
            }
            GridView.Reload();
            SelectedBusinessObject = bo;
        }

        private void EditObject()
        {
            IBusinessObject bo = SelectedBusinessObject;
            if (bo == null) return;
            new DefaultBOEditor(_controlFactory).EditObject(bo, UIDefName);
            GridView.ReloadKeepingSelection();
        }

        /// <summary>The selected object is deleted from the store; if that fails it is left as it was.</summary>
        private void DeleteObject()
        {
            BusinessObject bo = SelectedBusinessObject as BusinessObject;
            if (bo == null) return;
            try
            {
                bo.MarkForDelete();
                bo.Save();
            }
            catch
            {
                bo.CancelEdits();
                throw;
            }
            BusinessObjectCollection = BusinessObjectCollection;
        }
    }

    public class EditableGridControlWin : GridControlWin, IEditableGridControl
    {
        public EditableGridControlWin(IControlFactory controlFactory) : this(new ButtonGroupControlWin(controlFactory))
        {
        }

        private EditableGridControlWin(ButtonGroupControlWin buttons) : base(true, buttons)
        {
            buttons.AddButton("Save", "Save", (sender, e) => GridView.SaveAll());
            buttons.AddButton("Cancel", "Cancel", (sender, e) => GridView.CancelEdits());
        }
    }
}
