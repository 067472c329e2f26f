// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: two list boxes (available, selected) with Select and Deselect buttons between them.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Habanero.UI.Base;

namespace Habanero.UI.Win
{
    internal class MultiSelectorWin<T> : UserControl, IMultiSelector<T>
    {
        private const int ButtonColumnWidth = 50;
        private const int LabelHeight = 20;
        private readonly MultiSelectorModel<T> _model = new MultiSelectorModel<T>();
        private readonly ListBox _availableListBox = new ListBox {IntegralHeight = false};
        private readonly ListBox _selectedListBox = new ListBox {IntegralHeight = false};
        private readonly Label _availableLabel = new Label {Text = "Available"};
        private readonly Label _selectedLabel = new Label {Text = "Selected"};
        private readonly ButtonWin _selectButton = new ButtonWin("Select", ">");
        private readonly ButtonWin _deselectButton = new ButtonWin("Deselect", "<");

        internal MultiSelectorWin()
        {
            _selectButton.Click += (sender, e) => Move(_availableListBox, _model.Select);
            _deselectButton.Click += (sender, e) => Move(_selectedListBox, _model.Deselect);
            _availableListBox.DoubleClick += (sender, e) => _selectButton.PerformClick();
            _selectedListBox.DoubleClick += (sender, e) => _deselectButton.PerformClick();
            Controls.AddRange(new Control[] {_availableLabel, _availableListBox, _selectButton, _deselectButton, _selectedLabel, _selectedListBox});
            Resize += (sender, e) => DoLayout();
            DoLayout();
        }

        public List<T> AllOptions
        {
            get { return _model.AllOptions; }
            set { _model.AllOptions = value; ShowOptions(); }
        }

        public List<T> SelectedOptions
        {
            get { return _model.SelectedOptions; }
            set { _model.SelectedOptions = value; ShowOptions(); }
        }

        public MultiSelectorModel<T> Model
        {
            get { return _model; }
        }

        public ListBox AvailableOptionsListBox
        {
            get { return _availableListBox; }
        }

        public ListBox SelectedOptionsListBox
        {
            get { return _selectedListBox; }
        }

        public IButton GetButton(MultiSelectorButton buttonType)
        {
            return buttonType == MultiSelectorButton.Select ? _selectButton : _deselectButton;
        }

        private void Move(ListBox from, Action<T> move)
        {
            int index = from.SelectedIndex;
            if (index < 0) return;
            move((T) from.Items[index]);
            ShowOptions();
            if (from.Items.Count > 0) from.SelectedIndex = Math.Min(index, from.Items.Count - 1);
        }

        private void ShowOptions()
        {
            Fill(_availableListBox, _model.AvailableOptions);
            Fill(_selectedListBox, _model.SelectedOptions);
        }

        private static void Fill(ListBox listBox, IEnumerable<T> options)
        {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            foreach (T option in options) listBox.Items.Add(option);
            listBox.EndUpdate();
        }

        private void DoLayout()
        {
            int listWidth = Math.Max(0, (ClientSize.Width - ButtonColumnWidth) / 2);
            int listHeight = Math.Max(0, ClientSize.Height - LabelHeight);
            int right = listWidth + ButtonColumnWidth;
            _availableLabel.SetBounds(0, 0, listWidth, LabelHeight);
            _availableListBox.SetBounds(0, LabelHeight, listWidth, listHeight);
            _selectButton.SetBounds(listWidth + 5, LabelHeight + listHeight / 2 - 28, ButtonColumnWidth - 10, 23);
            _deselectButton.SetBounds(listWidth + 5, LabelHeight + listHeight / 2 + 5, ButtonColumnWidth - 10, 23);
            _selectedLabel.SetBounds(right, 0, Math.Max(0, ClientSize.Width - right), LabelHeight);
            _selectedListBox.SetBounds(right, LabelHeight, Math.Max(0, ClientSize.Width - right), listHeight);
        }
    }
}
