// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Base), written from this
// project's calls alone: a description of a menu (sub-menus and items) that a menu builder turns into controls.
using System;
using System.Collections.Generic;

namespace Habanero.UI.Base
{
    public class HabaneroMenu
    {
        private readonly List<object> _entries = new List<object>();

        public HabaneroMenu(string name, IFormHabanero form, IControlFactory controlFactory)
        {
            Name = name;
            Form = form;
            ControlFactory = controlFactory;
        }

        internal string Name { get; private set; }
        internal IFormHabanero Form { get; private set; }
        internal IControlFactory ControlFactory { get; private set; }

        /// <summary>Sub-menus and items in the order they were added.</summary>
        internal IEnumerable<object> Entries
        {
            get { return _entries; }
        }

        public HabaneroMenu AddSubMenu(string menuName)
        {
            HabaneroMenu subMenu = new HabaneroMenu(menuName, Form, ControlFactory);
            _entries.Add(subMenu);
            return subMenu;
        }

        public Item AddMenuItem(string menuItemName)
        {
            Item item = new Item(menuItemName);
            _entries.Add(item);
            return item;
        }

        /// <summary>
        /// A menu item runs its CustomHandler, or shows the control its FormControlCreator makes.
        /// </summary>
        public class Item
        {
            internal Item(string name)
            {
                Name = name;
            }

            internal string Name { get; private set; }
            public EventHandler CustomHandler { get; set; }
            public FormControlCreator FormControlCreator { get; set; }
        }
    }
}
