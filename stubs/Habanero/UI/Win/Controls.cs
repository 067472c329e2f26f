// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: the control factory and the plain controls, forms, buttons and button groups.
using System;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.UI.Base;

namespace Habanero.UI.Win
{
    public class ControlFactoryWin : IControlFactory
    {
        public IEditableGridControl CreateEditableGridControl()
        {
            return new EditableGridControlWin(this);
        }

        public IReadOnlyGridControl CreateReadOnlyGridControl()
        {
            return new ReadOnlyGridControlWin(this);
        }

        public BorderLayoutManager CreateBorderLayoutManager(IControlHabanero managedControl)
        {
            return new BorderLayoutManager((Control) managedControl);
        }

        public IMultiSelector<T> CreateMultiSelector<T>()
        {
            return new MultiSelectorWin<T>();
        }

        public Base.DialogResult ShowMessageBox(string message, string title, Base.MessageBoxButtons buttons, Base.MessageBoxIcon icon)
        {
            System.Windows.Forms.DialogResult result = MessageBox.Show(message, title,
                (System.Windows.Forms.MessageBoxButtons) Enum.Parse(typeof(System.Windows.Forms.MessageBoxButtons), buttons.ToString()),
                (System.Windows.Forms.MessageBoxIcon) Enum.Parse(typeof(System.Windows.Forms.MessageBoxIcon), icon.ToString()));
            return (Base.DialogResult) Enum.Parse(typeof(Base.DialogResult), result.ToString());
        }
    }

    public class UserControlWin : UserControl, IControlHabanero
    {
    }

    /// <summary>Maximized also sizes the form to the screen, for desktops without a window manager.</summary>
    public class FormWin : Form, IFormHabanero
    {
        Base.FormWindowState IFormHabanero.WindowState
        {
            get { return (Base.FormWindowState) WindowState; }
            set
            {
                if (value == Base.FormWindowState.Maximized) Bounds = Screen.PrimaryScreen.WorkingArea;
                WindowState = (System.Windows.Forms.FormWindowState) value;
            }
        }
    }

    /// <summary>
    /// A button whose click errors go to the exception notifier; a default action runs after the click handlers.
    /// </summary>
    internal class ButtonWin : Button, IButton
    {
        internal EventHandler DefaultAction;

        internal ButtonWin(string name, string text)
        {
            Name = name;
            Text = text;
            Height = 23;
            Width = Math.Max(75, TextRenderer.MeasureText(text, Font).Width + 16);
        }

        public new void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            try
            {
                base.OnClick(e);
                if (DefaultAction != null) DefaultAction(this, e);
            }
            catch (Exception ex)
            {
                GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error");
            }
        }
    }

    public class ButtonGroupControlWin : FlowLayoutPanel, IButtonGroupControl
    {
        private string _defaultButtonName;

        public ButtonGroupControlWin(IControlFactory controlFactory)
        {
            Height = 33;
            WrapContents = false;
        }

        public IButton this[string buttonName]
        {
            get
            {
                foreach (Control control in Controls)
                {
                    if (control.Name == buttonName) return control as IButton;
                }
                return null;
            }
        }

        /// <summary>A button of that name already there is shown and returned.</summary>
        public IButton AddButton(string buttonName)
        {
            IButton existing = this[buttonName];
            if (existing == null) return AddButton(buttonName, buttonName, null);
            ((Control) existing).Visible = true;
            return existing;
        }

        public IButton AddButton(string buttonName, string buttonText, EventHandler clickHandler)
        {
            ButtonWin button = new ButtonWin(buttonName, buttonText);
            if (clickHandler != null) button.Click += clickHandler;
            Controls.Add(button);
            return button;
        }

        /// <summary>The button becomes the accept button of the form holding this group.</summary>
        public void SetDefaultButton(string buttonName)
        {
            _defaultButtonName = buttonName;
            ApplyDefaultButton();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            ApplyDefaultButton();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplyDefaultButton();
        }

        private void ApplyDefaultButton()
        {
            Form form = FindForm();
            IButtonControl button = _defaultButtonName == null ? null : this[_defaultButtonName] as IButtonControl;
            if (form != null && button != null) form.AcceptButton = button;
        }
    }

    internal class ReadOnlyGridButtonsControlWin : ButtonGroupControlWin, IReadOnlyGridButtonsControl
    {
        private bool _showDefaultDeleteButton;

        internal ReadOnlyGridButtonsControlWin(IControlFactory controlFactory) : base(controlFactory)
        {
            AddButton("Add", "Add", null);
            AddButton("Edit", "Edit", null);
            AddButton("Delete", "Delete", null);
            ShowDefaultDeleteButton = false;
        }

        public bool ShowDefaultDeleteButton
        {
            get { return _showDefaultDeleteButton; }
            set
            {
                _showDefaultDeleteButton = value;
                ((Control) this["Delete"]).Visible = value;
            }
        }
    }

    /// <summary>
    /// This stub's filter control is an empty panel kept at zero height, so the grid never shows or
    /// applies any filter. Habanero's own filter control instead lets filter fields such as text
    /// boxes be added and applied to the grid.
    /// </summary>
    internal class FilterControlWin : Panel, IFilterControl
    {
        internal FilterControlWin()
        {
            Height = 0;
        }
    }
}
