// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Base), written from this
// project's calls alone: the options of a multi-selector and the changes made since they were set.
using System.Collections.Generic;
using System.Linq;

namespace Habanero.UI.Base
{
    public class MultiSelectorModel<T>
    {
        private List<T> _allOptions = new List<T>();
        private List<T> _selectedOptions = new List<T>();
        private readonly List<T> _added = new List<T>();
        private readonly List<T> _removed = new List<T>();

        /// <summary>Setting it clears Added and Removed.</summary>
        public List<T> AllOptions
        {
            get { return _allOptions; }
            set { _allOptions = value == null ? new List<T>() : new List<T>(value); ClearChanges(); }
        }

        /// <summary>Setting it clears Added and Removed.</summary>
        public List<T> SelectedOptions
        {
            get { return _selectedOptions; }
            set { _selectedOptions = value == null ? new List<T>() : new List<T>(value); ClearChanges(); }
        }

        public List<T> AvailableOptions
        {
            get { return _allOptions.Where(option => !_selectedOptions.Contains(option)).ToList(); }
        }

        /// <summary>Options selected since the options were set that were not selected then.</summary>
        public IEnumerable<T> Added
        {
            get { return _added; }
        }

        /// <summary>Options deselected since the options were set that were selected then.</summary>
        public IEnumerable<T> Removed
        {
            get { return _removed; }
        }

        internal void Select(T option)
        {
            if (_selectedOptions.Contains(option)) return;
            _selectedOptions.Add(option);
            if (!_removed.Remove(option)) _added.Add(option);
        }

        internal void Deselect(T option)
        {
            if (!_selectedOptions.Remove(option)) return;
            if (!_added.Remove(option)) _removed.Add(option);
        }

        private void ClearChanges()
        {
            _added.Clear();
            _removed.Clear();
        }
    }
}
