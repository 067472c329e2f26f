// Stands in for System.Windows.Forms.DataVisualization.Charting (series, titles, legends, enums), written from
// this project's calls; drawing goes through ZedGraph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line }

    public enum ChartDashStyle { Solid, Dash, Dot }

    public enum MarkerStyle { None, Circle, Triangle, Square }

    [Serializable]
    public class Series
    {
        public Series()
        {
            Points = new DataPointCollection();
            BorderWidth = 1;
            MarkerSize = 5;
            MarkerBorderWidth = 1;
        }

        public DataPointCollection Points { get; private set; }
        public string LegendText { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public int BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; }
        public Color MarkerColor { get; set; }
        public Color MarkerBorderColor { get; set; }
        public int MarkerBorderWidth { get; set; }
    }

    [Serializable]
    public class DataPointCollection
    {
        /// <summary>
        /// Points are kept as two parallel internal lists of doubles. The library's
        /// DataPointCollection instead holds DataPoint objects, each with its own XValue and
        /// YValues.
        /// </summary>
        internal readonly List<double> XValues = new List<double>();
        internal readonly List<double> YValues = new List<double>();
        internal bool XIsDate;

        /// <summary>Replaces the points with pairs of xs and ys; dates become OLE automation dates.</summary>
        public void DataBindXY(IEnumerable xValues, IEnumerable yValues)
        {
            XValues.Clear();
            YValues.Clear();
            XIsDate = false;
            IEnumerator ys = yValues.GetEnumerator();
            foreach (object x in xValues)
            {
                if (!ys.MoveNext())
                {
                    break;
                }
                XIsDate |= x is DateTime;
                XValues.Add(x is DateTime ? ((DateTime)x).ToOADate() : Convert.ToDouble(x));
                YValues.Add(Convert.ToDouble(ys.Current));
            }
        }
    }

    [Serializable]
    public class SeriesCollection : List<Series>
    {
    }

    [Serializable]
    public class Title
    {
        public string Text { get; set; }
        public Font Font { get; set; }
    }

    [Serializable]
    public class TitleCollection : List<Title>
    {
        public Title Add(string name)
        {
            Title title = new Title { Text = name };
            Add(title);
            return title;
        }
    }

    [Serializable]
    public class Legend
    {
        internal string Name;
    }

    [Serializable]
    public class LegendCollection : List<Legend>
    {
        public Legend Add(string name)
        {
            Legend legend = new Legend { Name = name };
            Add(legend);
            return legend;
        }
    }
}
