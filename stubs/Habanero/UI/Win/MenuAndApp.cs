// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: the main menu built from a HabaneroMenu, and the application start-up.
using System;
using System.Linq;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using Habanero.UI.Base;

namespace Habanero.UI.Win
{
    public class MenuBuilderWin : IMenuBuilder
    {
        public MenuBuilderWin(IControlFactory controlFactory)
        {
        }

        public IMainMenuHabanero BuildMainMenu(HabaneroMenu menu)
        {
            MainMenuWin mainMenu = new MainMenuWin();
            AddEntries(mainMenu.Items, menu);
            return mainMenu;
        }

        private static void AddEntries(ToolStripItemCollection items, HabaneroMenu menu)
        {
            foreach (object entry in menu.Entries)
            {
                HabaneroMenu subMenu = entry as HabaneroMenu;
                if (subMenu != null)
                {
                    ToolStripMenuItem subMenuItem = new ToolStripMenuItem(subMenu.Name);
                    AddEntries(subMenuItem.DropDownItems, subMenu);
                    items.Add(subMenuItem);
                    continue;
                }
                HabaneroMenu.Item item = (HabaneroMenu.Item) entry;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Name);
                menuItem.Click += (sender, e) =>
                {
                    try
                    {
                        if (item.CustomHandler != null) item.CustomHandler(sender, e);
                        else if (item.FormControlCreator != null) ShowControl(menu.Form, item.FormControlCreator());
                    }
                    catch (Exception ex)
                    {
                        GlobalRegistry.UIExceptionNotifier.Notify(ex, "", "Error");
                    }
                };
                items.Add(menuItem);
            }
        }

        /// <summary>The control fills the form, replacing the one shown before.</summary>
        private static void ShowControl(IFormHabanero form, IFormControl formControl)
        {
            Form winForm = (Form) form;
            Control control = (Control) formControl;
            foreach (Control previous in winForm.Controls.Cast<Control>().Where(c => !(c is MenuStrip)).ToList())
            {
                winForm.Controls.Remove(previous);
                previous.Dispose();
            }
            formControl.SetForm(form);
            control.Dock = DockStyle.Fill;
            winForm.Controls.Add(control);
            control.BringToFront();
        }
    }

    internal class MainMenuWin : MenuStrip, IMainMenuHabanero
    {
        public void DockInForm(IFormHabanero form)
        {
            Form winForm = (Form) form;
            Dock = DockStyle.Top;
            winForm.Controls.Add(this);
            winForm.MainMenuStrip = this;
        }
    }

    public class HabaneroAppMemoryWin
    {
        private readonly string _appName;
        private readonly string _appVersion;

        public HabaneroAppMemoryWin(string appName, string appVersion)
        {
            _appName = appName;
            _appVersion = appVersion;
        }

        public string ClassDefsXml { private get; set; }

        /// <summary>
        /// Loads the class definitions and sets the control factory, a message-box exception notifier and an
        /// in-memory data accessor.
        /// </summary>
        public bool Startup()
        {
            GlobalRegistry.ApplicationName = _appName;
            GlobalRegistry.ApplicationVersion = _appVersion;
            GlobalRegistry.UIExceptionNotifier = new MessageBoxExceptionNotifier();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(ClassDefsXml, new DtdLoader()));
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
            BORegistry.DataAccessor = new DataAccessorInMemory();
            return true;
        }
    }

    internal class MessageBoxExceptionNotifier : IExceptionNotifier
    {
        public void Notify(Exception ex, string furtherMessage, string title)
        {
            string message = string.IsNullOrEmpty(furtherMessage) ? "" : furtherMessage + Environment.NewLine;
            for (Exception inner = ex; inner != null; inner = inner.InnerException) message += inner.Message + Environment.NewLine;
            MessageBox.Show(message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}
