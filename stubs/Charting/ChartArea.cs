// Stands in for System.Windows.Forms.DataVisualization.Charting (chart areas, axes, strip lines), written from
// this project's calls; drawing goes through ZedGraph.
using System;
using System.Collections.Generic;
using System.Drawing;
using ZedGraph;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// This stub's enum has only Days and Weeks, so unset interval types here read as Days. The
    /// library's DateTimeIntervalType has further members such as Auto, Months and Hours.
    /// </summary>
    public enum DateTimeIntervalType { Days, Weeks }

    [Serializable]
    public class ChartArea
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
        }

        internal string Name;
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public bool IsSameFontSizeForAllAxes { get; set; }
    }

    [Serializable]
    public class ChartAreaCollection : List<ChartArea>
    {
        public ChartArea Add(string name)
        {
            ChartArea area = new ChartArea { Name = name };
            Add(area);
            return area;
        }

        public ChartArea this[string name]
        {
            // An unknown name gives null here through List.Find, whereas the library's
            // named-element collections throw an ArgumentException.
            get { return Find(a => a.Name == name); }
        }
    }

    [Serializable]
    public class Grid
    {
        public Color LineColor { get; set; }
    }

    [Serializable]
    public class StripLine
    {
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public double StripWidth { get; set; }
        public DateTimeIntervalType StripWidthType { get; set; }
        public Color BackColor { get; set; }
        public string Text { get; set; }
    }

    [Serializable]
    public class StripLinesCollection : List<StripLine>
    {
    }

    [Serializable]
    public class Axis
    {
        public Axis()
        {
            MajorGrid = new Grid { LineColor = Color.Black };
            StripLines = new StripLinesCollection();
            Maximum = double.NaN;
            Minimum = double.NaN;
        }

        public Grid MajorGrid { get; private set; }
        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public StripLinesCollection StripLines { get; private set; }

        private static double Days(double value, DateTimeIntervalType type)
        {
            return type == DateTimeIntervalType.Weeks ? value * 7 : value;
        }

        /// <summary>Sets the ZedGraph axis' range, steps and grid before its scale is computed.</summary>
        internal void Apply(ZedGraph.Axis axis, bool dates)
        {
            Scale scale = axis.Scale;
            scale.MinAuto = double.IsNaN(Minimum);
            scale.MaxAuto = double.IsNaN(Maximum);
            if (!scale.MinAuto)
            {
                scale.Min = Minimum;
            }
            if (!scale.MaxAuto)
            {
                scale.Max = Maximum;
            }
            scale.BaseTic = double.MaxValue;
            scale.MajorStepAuto = Interval <= 0;
            scale.MinorStepAuto = Interval <= 0;
            if (Interval > 0)
            {
                scale.MajorStep = dates ? Days(Interval, IntervalType) : Interval;
                scale.MinorStep = scale.MajorStep;
            }
            if (dates)
            {
                scale.Format = "d";
                scale.MajorUnit = DateUnit.Day;
                scale.MinorUnit = DateUnit.Day;
            }
            axis.MinorTic.IsAllTics = false;
            axis.MajorGrid.IsVisible = true;
            axis.MajorGrid.Color = MajorGrid.LineColor;
            axis.MajorGrid.DashOff = 0;
        }

        /// <summary>Once the range is known, puts the first tic at the start of a week (or at the minimum)
        /// moved on by the interval offset.</summary>
        internal void PlaceTics(ZedGraph.Axis axis, bool dates)
        {
            if (Interval <= 0 || IntervalOffset == 0 && !dates)
            {
                return;
            }
            Scale scale = axis.Scale;
            double start = Math.Floor(scale.Min);
            if (dates && IntervalType == DateTimeIntervalType.Weeks)
            {
                start -= (int)DateTime.FromOADate(start).DayOfWeek;
            }
            double first = start + (dates ? Days(IntervalOffset, IntervalOffsetType) : IntervalOffset);
            while (first < scale.Min)
            {
                first += scale.MajorStep;
            }
            scale.BaseTic = first;
        }

        /// <summary>Adds each strip line as a shaded band across the chart, labelled with its text.</summary>
        internal void AddStrips(GraphPane pane, bool isX)
        {
            Scale scale = isX ? pane.XAxis.Scale : pane.YAxis.Scale;
            bool dates = isX && pane.XAxis.Type == AxisType.Date;
            foreach (StripLine strip in StripLines)
            {
                double width = dates ? Days(strip.StripWidth, strip.StripWidthType) : strip.StripWidth;
                for (double at = strip.IntervalOffset; at <= scale.Max; at += strip.Interval)
                {
                    if (at + width >= scale.Min)
                    {
                        AddStrip(pane, strip, at, width, isX);
                    }
                    if (strip.Interval <= 0)
                    {
                        break;
                    }
                }
            }
        }

        private static void AddStrip(GraphPane pane, StripLine strip, double at, double width, bool isX)
        {
            BoxObj box = isX
                ? new BoxObj(at, 0, width, 1, Color.Empty, strip.BackColor)
                : new BoxObj(0, at + width, 1, width, Color.Empty, strip.BackColor);
            box.Location.CoordinateFrame = isX ? CoordType.XScaleYChartFraction : CoordType.XChartFractionYScale;
            box.Border.IsVisible = false;
            box.ZOrder = ZOrder.E_BehindCurves;
            box.IsClippedToChartRect = true;
            pane.GraphObjList.Add(box);
            if (!string.IsNullOrEmpty(strip.Text))
            {
                TextObj text = new TextObj(strip.Text, isX ? at + width : 0, isX ? 0 : at + width,
                    box.Location.CoordinateFrame, AlignH.Left, AlignV.Top);
                text.FontSpec.Border.IsVisible = false;
                text.FontSpec.Fill.IsVisible = false;
                text.FontSpec.Size = 10;
                text.IsClippedToChartRect = true;
                pane.GraphObjList.Add(text);
            }
        }
    }
}
