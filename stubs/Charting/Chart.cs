// Stands in for System.Windows.Forms.DataVisualization.Charting (Chart), written from this project's calls;
// drawing goes through ZedGraph.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("UseCaseManager.Test.UI")]

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick };

        public Chart()
        {
            Titles = new TitleCollection();
            Legends = new LegendCollection();
            ChartAreas = new ChartAreaCollection();
            Series = new SeriesCollection();
            Serializer = new ChartSerializer(this);
            Printing = new PrintingManager(this);
            Size = new Size(300, 300);
            // The library's Chart paints itself and has no child controls; this stub draws through
            // a child ZedGraph control docked to fill it.
            Controls.Add(new ChartView(this) { Dock = DockStyle.Fill });
        }

        public TitleCollection Titles { get; internal set; }
        public LegendCollection Legends { get; internal set; }
        public ChartAreaCollection ChartAreas { get; internal set; }
        public SeriesCollection Series { get; internal set; }
        public ChartSerializer Serializer { get; private set; }
        public PrintingManager Printing { get; private set; }

        /// <summary>Lays the chart's titles, legend, first chart area and series out on a ZedGraph pane.</summary>
        internal void Apply(GraphPane pane, Graphics g)
        {
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            pane.IsFontsScaled = false;
            pane.Fill = new Fill(Color.White);
            pane.Chart.Fill = new Fill(Color.White);
            pane.Border.IsVisible = false;
            pane.Title.IsVisible = Titles.Count > 0;
            pane.Title.Text = string.Join(Environment.NewLine, Titles.Select(t => t.Text).ToArray());
            // Every title's text is joined into one title drawn in the first title's font; the
            // library's Chart draws each title separately in its own font.
            Font font = Titles.Count > 0 ? Titles[0].Font : null;
            if (font != null)
            {
                pane.Title.FontSpec = new FontSpec(font.FontFamily.Name, font.SizeInPoints, Color.Black,
                    font.Bold, font.Italic, font.Underline) { Border = { IsVisible = false } };
            }
            pane.Legend.IsVisible = Legends.Count > 0;
            pane.Legend.Position = LegendPos.Right;
            pane.XAxis.Title.IsVisible = false;
            pane.YAxis.Title.IsVisible = false;

            bool dates = false;
            for (int i = 0; i < Series.Count; i++)
            {
                Series s = Series[i];
                dates |= s.Points.XIsDate;
                Color lineColor = s.Color != Color.Empty ? s.Color
                    : s.BorderColor != Color.Empty ? s.BorderColor : Palette[i % Palette.Length];
                LineItem curve = pane.AddCurve(s.LegendText ?? "Series" + (i + 1), s.Points.XValues.ToArray(),
                    s.Points.YValues.ToArray(), lineColor, ToSymbol(s.MarkerStyle));
                curve.Line.Width = s.BorderWidth;
                curve.Line.Style = ToDash(s.BorderDashStyle);
                curve.Symbol.Size = s.MarkerSize;
                curve.Symbol.Fill = new Fill(s.MarkerColor != Color.Empty ? s.MarkerColor : lineColor);
                curve.Symbol.Border.Color = s.MarkerBorderColor != Color.Empty ? s.MarkerBorderColor : lineColor;
                curve.Symbol.Border.Width = s.MarkerBorderWidth;
            }

            // Only the first chart area is laid out, and a default area is used when there is
            // none; the library's Chart draws every chart area in its collection.
            ChartArea area = ChartAreas.Count > 0 ? ChartAreas[0] : new ChartArea();
            pane.XAxis.Type = dates ? AxisType.Date : AxisType.Linear;
            area.AxisX.Apply(pane.XAxis, dates);
            area.AxisY.Apply(pane.YAxis, false);
            if (area.IsSameFontSizeForAllAxes)
            {
                pane.YAxis.Scale.FontSpec.Size = pane.XAxis.Scale.FontSpec.Size;
            }
            pane.AxisChange(g);
            area.AxisX.PlaceTics(pane.XAxis, dates);
            area.AxisY.PlaceTics(pane.YAxis, false);
            area.AxisX.AddStrips(pane, true);
            area.AxisY.AddStrips(pane, false);
        }

        /// <summary>Draws the chart at its size into a picture <paramref name="zoom"/> times as large.</summary>
        internal Bitmap GetImage(float zoom)
        {
            Bitmap image = new Bitmap((int)(Width * zoom), (int)(Height * zoom));
            using (Graphics g = Graphics.FromImage(image))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // ZedGraph enlarges fonts and pens itself: under mono a ScaleTransform loses the horizontal grid lines.
                GraphPane pane = new GraphPane(new RectangleF(0, 0, Width * zoom, Height * zoom), "", "", "");
                Apply(pane, g);
                pane.IsFontsScaled = true;
                pane.IsPenWidthScaled = true;
                pane.BaseDimension = 1;
                pane.BaseDimension = pane.CalcScaleFactor() / zoom;
                pane.AxisChange(g);
                pane.Draw(g);
            }
            return image;
        }

        private static SymbolType ToSymbol(MarkerStyle style)
        {
            switch (style)
            {
                case MarkerStyle.Circle: return SymbolType.Circle;
                case MarkerStyle.Triangle: return SymbolType.Triangle;
                case MarkerStyle.Square: return SymbolType.Square;
                default: return SymbolType.None;
            }
        }

        private static DashStyle ToDash(ChartDashStyle style)
        {
            switch (style)
            {
                case ChartDashStyle.Dash: return DashStyle.Dash;
                case ChartDashStyle.Dot: return DashStyle.Dot;
                default: return DashStyle.Solid;
            }
        }

        /// <summary>The ZedGraph control showing the chart; it lays the chart out afresh at each paint.</summary>
        private class ChartView : ZedGraphControl
        {
            private readonly Chart _chart;

            public ChartView(Chart chart)
            {
                _chart = chart;
                IsAntiAlias = true;
                IsShowContextMenu = false;
                IsEnableZoom = false;
                IsEnableWheelZoom = false;
                IsEnableHPan = false;
                IsEnableVPan = false;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                _chart.Apply(GraphPane, e.Graphics);
                base.OnPaint(e);
            }
        }
    }
}
