// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Base), written from this
// project's calls alone: lays out controls at the borders and centre of a control, again on every resize.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Habanero.UI.Base
{
    /// <summary>
    /// North and South span the full width, West and East the height between them, Centre the rest.
    /// A splitter takes no room.
    /// </summary>
    public class BorderLayoutManager
    {
        public enum Position { Centre, North, South, East, West, Main = Centre, Top = North }

        private readonly Control _managedControl;
        private readonly List<KeyValuePair<Control, Position>> _controls = new List<KeyValuePair<Control, Position>>();

        internal BorderLayoutManager(Control managedControl)
        {
            _managedControl = managedControl;
            _managedControl.Resize += (sender, e) => DoLayout();
        }

        public IControlHabanero AddControl(IControlHabanero control, Position pos)
        {
            Control ctl = (Control) control;
            _controls.Add(new KeyValuePair<Control, Position>(ctl, pos));
            if (!_managedControl.Controls.Contains(ctl)) _managedControl.Controls.Add(ctl);
            DoLayout();
            return control;
        }

        public IControlHabanero AddControl(IControlHabanero control, Position pos, bool includeSplitter)
        {
            return AddControl(control, pos);
        }

        private void DoLayout()
        {
            int width = _managedControl.ClientSize.Width, top = 0, bottom = _managedControl.ClientSize.Height;
            foreach (var pair in _controls)
            {
                Control ctl = pair.Key;
                if (pair.Value == Position.North)
                {
                    ctl.SetBounds(0, top, width, ctl.Height);
                    top += ctl.Height;
                }
                else if (pair.Value == Position.South)
                {
                    bottom -= ctl.Height;
                    ctl.SetBounds(0, bottom, width, ctl.Height);
                }
            }
            int left = 0, right = width, height = System.Math.Max(0, bottom - top);
            foreach (var pair in _controls)
            {
                Control ctl = pair.Key;
                if (pair.Value == Position.West)
                {
                    ctl.SetBounds(left, top, ctl.Width, height);
                    left += ctl.Width;
                }
                else if (pair.Value == Position.East)
                {
                    right -= ctl.Width;
                    ctl.SetBounds(right, top, ctl.Width, height);
                }
            }
            foreach (var pair in _controls)
            {
                if (pair.Value == Position.Centre) pair.Key.SetBounds(left, top, System.Math.Max(0, right - left), height);
            }
        }
    }
}
