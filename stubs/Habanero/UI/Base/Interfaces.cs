// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Base), written from this
// project's calls alone: the registry, enums and interfaces the project's controls, menus and tests use.
using System;
using System.Collections.Generic;
using Habanero.Base;
using Habanero.BO.ClassDefinition;

namespace Habanero.UI.Base
{
    /// <summary>
    /// Unlike the Windows Forms enum, which FormWindowState below matches, this has no Abort, Retry
    /// or Ignore, so Yes is 3 and No is 4 rather than 6 and 7, and an integer cast between the two
    /// enums gives the wrong member.
    /// </summary>
    public enum DialogResult { None, OK, Cancel, Yes, No }

    public enum MessageBoxButtons { OK, OKCancel, YesNoCancel }

    public enum MessageBoxIcon { None, Error, Information, Question }

    /// <summary>Same values as the Windows Forms enum.</summary>
    public enum FormWindowState { Normal, Minimized, Maximized }

    public enum MultiSelectorButton { Select, Deselect }

    public delegate IFormControl FormControlCreator();

    public delegate void PostObjectEditDelegate(IBusinessObject editedBusinessObject, bool cancelled);

    public static class GlobalUIRegistry
    {
        public static IControlFactory ControlFactory { get; set; }
    }

    public interface IControlFactory
    {
        IEditableGridControl CreateEditableGridControl();
        IReadOnlyGridControl CreateReadOnlyGridControl();
        BorderLayoutManager CreateBorderLayoutManager(IControlHabanero managedControl);
        IMultiSelector<T> CreateMultiSelector<T>();
        DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon);
    }

    public interface IControlHabanero
    {
        int Width { get; set; }
        int Height { get; set; }
        int Left { get; }
        int Top { get; }
    }

    public interface IFormControl
    {
        void SetForm(IFormHabanero form);
    }

    public interface IFormHabanero
    {
        string Text { get; set; }
        FormWindowState WindowState { get; set; }
        void Close();
    }

    public interface IButton : IControlHabanero
    {
        string Name { get; }
        void PerformClick();
        event EventHandler Click;
    }

    public interface IButtonGroupControl : IControlHabanero
    {
        System.Windows.Forms.Control.ControlCollection Controls { get; }
        IButton this[string buttonName] { get; }
        IButton AddButton(string buttonName);
        IButton AddButton(string buttonName, string buttonText, EventHandler clickHandler);
        void SetDefaultButton(string buttonName);
    }

    public interface IReadOnlyGridButtonsControl : IButtonGroupControl
    {
        bool ShowDefaultDeleteButton { get; set; }
    }

    public interface IFilterControl
    {
        bool Visible { get; set; }
    }

    public interface IGridBase
    {
        event EventHandler BusinessObjectSelected;
        IBusinessObject SelectedBusinessObject { get; }
        int RowCount { get; }
    }

    public interface IGridControl : IControlHabanero
    {
        void Initialise(ClassDef classDef, string uiDefName);
        IBusinessObjectCollection BusinessObjectCollection { get; set; }
        IBusinessObject SelectedBusinessObject { get; set; }
        IGridBase Grid { get; }
        IFilterControl FilterControl { get; }
        IButtonGroupControl Buttons { get; }
    }

    public interface IReadOnlyGridControl : IGridControl
    {
        new IReadOnlyGridButtonsControl Buttons { get; }
    }

    public interface IEditableGridControl : IGridControl
    {
    }

    public interface IMultiSelector<T> : IControlHabanero
    {
        List<T> AllOptions { get; set; }
        List<T> SelectedOptions { get; set; }
        MultiSelectorModel<T> Model { get; }
        System.Windows.Forms.ListBox AvailableOptionsListBox { get; }
        System.Windows.Forms.ListBox SelectedOptionsListBox { get; }
        IButton GetButton(MultiSelectorButton buttonType);
    }

    public interface IDefaultBOEditorForm
    {
        bool ShowDialog();
    }

    public interface IMainMenuHabanero
    {
        void DockInForm(IFormHabanero form);
    }

    public interface IMenuBuilder
    {
        IMainMenuHabanero BuildMainMenu(HabaneroMenu menu);
    }
}
