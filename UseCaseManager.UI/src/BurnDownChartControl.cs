using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Drawing;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Creates a line chart showing assigned and completed points
    /// with a dashed line showing the baseline points
    /// </summary>
    public class BurnDownChartControl : UserControlWin, IFormControl
    {
        private Chart _chart;
        private Button Print;
        private Button PrintPreview;
        /// <summary>
        /// The project is captured when the control is created, so changing the current project
        /// later does not redraw this chart.
        /// </summary>
        private readonly Project _project = UseCaseManagerRegistry.CurrentProject;

        public BurnDownChartControl()
        {
            // The print button must exist before the preview button, whose position is taken from
            // its width.
            CreatePrintButton();
            Controls.Add(Print);
            CreatePrintPreviewButton();
            Controls.Add(PrintPreview);
            
            CreateChart();
            Controls.Add(_chart);
        }

        /// <summary>
        /// Displays the Print Preview for the chart
        /// </summary>
        private void CreatePrintPreviewButton()
        {
            PrintPreview = new Button();
            // Placed just right of the print button with a 10 pixel gap.
            PrintPreview.Location = new Point(Print.Width + 10, 0);
            PrintPreview.Text = "PrintPreview";
            PrintPreview.Click += delegate
                                      {
                                          // Printing uses a black and white copy so the on-screen
                                          // colours are left unchanged.
                                          using (Chart printableChart = PrintChart())
                                          {
                                              printableChart.Printing.PrintPreview();
                                          }
                                      };
        }

        /// <summary>
        /// Prints the chart as the aspect ratio of the current window
        /// </summary>
        private void CreatePrintButton()
        {
            Print = new Button();
            Print.Location = new Point(0, 0);
            Print.Text = "Print";
            Print.Click += delegate
                               {
                                   using (Chart printableChart = PrintChart())
                                   {
                                       // True shows the print dialog before printing.
                                       printableChart.Printing.Print(true);
                                   }
                               };
        }
        /// <summary>
        /// Method that holds all the code required to create the burn-down chart.
        /// </summary>
        public void CreateChart()
        {
            // Create Chart object - this is what is eventually displayed
            _chart = new Chart();

            // Set title for chart
            _chart.Titles.Add("Title");
            _chart.Titles[0].Text = _project.ProjectName + " - " + DateTime.Today.ToLongDateString();
            _chart.Titles[0].Font = new Font("Arial", 14, FontStyle.Bold);

            //Set Default
            _chart.Legends.Add("Default");
            _chart.ChartAreas.Add("Default");

            //Create series for use later
            Series ssAssigned = GetSeriesPoints("Assigned");
            // Series are looked up by these exact names; any other name yields an empty series.
            Series ssBaseline = GetSeriesPoints("Baseline");
            Series ssCompleted = GetSeriesPoints("Completed");
            //Create legend entries for each series
            ssAssigned.LegendText = ("Assigned");
            ssBaseline.LegendText = ("Baseline");
            ssCompleted.LegendText = ("Completed");
            // Set chart type to 'Line'
            ssAssigned.ChartType = SeriesChartType.Line;
            ssBaseline.ChartType = SeriesChartType.Line;
            ssCompleted.ChartType = SeriesChartType.Line;
            //Assign colours to each series
            ssAssigned.BorderWidth = 3;
            ssAssigned.BorderColor = Color.DarkSlateBlue;
            ssAssigned.BorderDashStyle = ChartDashStyle.Dash;
            ssAssigned.MarkerStyle = MarkerStyle.Circle;
            ssAssigned.MarkerSize = 5;
            ssAssigned.MarkerColor = Color.White;
            ssAssigned.MarkerBorderColor = Color.DarkSlateBlue;
            ssAssigned.MarkerBorderWidth = 1;

            ssBaseline.Color = Color.DarkOrange;
            ssBaseline.BorderWidth = 3;
            ssBaseline.BorderColor = Color.DarkOrange;
            ssBaseline.BorderDashStyle = ChartDashStyle.Dot;
            ssBaseline.MarkerStyle = MarkerStyle.Triangle;
            ssBaseline.MarkerSize = 5;
            ssBaseline.MarkerColor = Color.White;
            ssBaseline.MarkerBorderColor = Color.DarkOrange;
            ssBaseline.MarkerBorderWidth = 1;

            ssCompleted.Color = Color.LawnGreen;
            ssCompleted.BorderWidth = 3;
            ssCompleted.BorderColor = Color.LawnGreen;
            ssCompleted.BorderDashStyle = ChartDashStyle.Solid;
            ssCompleted.MarkerStyle = MarkerStyle.Square;
            ssCompleted.MarkerSize = 5;
            ssCompleted.MarkerColor = Color.White;
            ssCompleted.MarkerBorderColor = Color.LawnGreen;
            ssCompleted.MarkerBorderWidth = 1;
            //Add into the chart
            _chart.Series.Add(ssAssigned);
            _chart.Series.Add(ssBaseline);
            _chart.Series.Add(ssCompleted);


            // Set grid lines in X and Y axis
            _chart.ChartAreas["Default"].AxisX.MajorGrid.LineColor = Color.DarkGray;
            _chart.ChartAreas["Default"].AxisY.MajorGrid.LineColor = Color.DarkGray;

            // Rounds up to the next hundred above assigned points, using integer division: 230
            // gives 300, and 300 gives 400, so the top line is never on the limit.
            _chart.ChartAreas["Default"].AxisY.Maximum = ((_project.PointsAssigned / 100) + 1) * 100;
            _chart.ChartAreas["Default"].AxisY.Minimum = 0;
            _chart.ChartAreas["Default"].AxisY.Interval = 50;
            _chart.ChartAreas["Default"].AxisX.Interval = 1;
            // One grid mark per week on a date axis, shifted by one day.
            _chart.ChartAreas["Default"].AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Weeks;
            _chart.ChartAreas["Default"].AxisX.IntervalOffset = 1;
            _chart.ChartAreas["Default"].AxisX.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
            _chart.ChartAreas["Default"].IsSameFontSizeForAllAxes = true;

            _chart.Size = new Size(800, 600);
            // A thin band placed at today's date marks the current position on the date axis.
            StripLine stripLine = new StripLine()
            {
                Interval = 0,
                IntervalOffset = DateTime.Today.ToOADate(),
                StripWidth = .1,
                StripWidthType = DateTimeIntervalType.Days,
                BackColor = Color.CornflowerBlue,
                Text = "Today"
            };

            _chart.ChartAreas[0].AxisX.StripLines.Add(stripLine);
        }
        /// <summary>
        /// Takes Series Name as string input and pulls the matching
        /// data points from the project to plot the chart
        /// </summary>
        /// <param name="seriesName">
        /// Series Name
        /// </param>
        /// <returns></returns>
        public List<DataItem> GetDataPoints(string seriesName)
        {
            List<DataItem> dataItemsList = new List<DataItem>();
            // Names not listed here return an empty list.
            if (seriesName == "Assigned")
            {
                dataItemsList = _project.PlotPointsAssigned();
            }
            if (seriesName == "Baseline")
            {
                dataItemsList = _project.PlotPointsBaseline();
            }
            if (seriesName == "Completed")
            {
                dataItemsList = _project.PlotPointsCompleted();
            }
            return dataItemsList;
        }

        /// <summary>
        /// Assigns all data points to a Series value 
        /// </summary>
        /// <param name="seriesName">
        /// </param>
        /// <returns></returns>
        public Series GetSeriesPoints(string seriesName)
        {
            Series chartSeries = new Series();
            List<Int32> ssPoints = new List<Int32>();
            List<DateTime> ssDates = new List<DateTime>();
            List<DataItem> ssPointsAndDates = GetDataPoints(seriesName);

            foreach (DataItem item in ssPointsAndDates)
            {
                ssDates.Add(item.Date);
                ssPoints.Add(item.Value);
            }
            // Dates become X and points become Y, in the order the project supplies them.
            chartSeries.Points.DataBindXY(ssDates, ssPoints);
            return chartSeries;
        }

        /// <summary>
        /// Method that provides a second chart to pass to the Print()
        /// method so that the original appearance is not altered, since
        /// printing documents in dark details on a light background otherwise print
        /// completely black, so this method alters the color and prints with appearance
        /// to its desire
        /// </summary>
        /// <returns></returns>
        private Chart PrintChart()
        {
            //Creates MemoryStream to hold Chart data
            MemoryStream stream = new MemoryStream();
            // Only data is copied, plus all content by the wildcard, so the copy repeats the
            // series without sharing the on-screen chart.
            _chart.Serializer.Content = SerializationContents.Data;
            // This appends each time a print runs, so the setting grows longer with repeated
            // prints.
            _chart.Serializer.SerializableContent += ", *.*";
            _chart.Serializer.Save(stream);
            //save it and then reinsert the data
            Chart printChart = new Chart();
            // The stream must be rewound after saving or the load reads nothing.
            stream.Seek(0, SeekOrigin.Begin);
            printChart.Serializer.Load(stream);
            stream.Close();

            //replaces all colors and uses a black and white color scheme for printing
            foreach (var series in printChart.Series)
            {
                // Only line and marker border colours turn black; the white marker fills stay.
                series.Color = Color.Black;
                series.MarkerBorderColor = Color.Black;
            }
            //sets default print to landscape
            printChart.Printing.PrintDocument.DefaultPageSettings.Landscape = true;
            return printChart;
        }

        /// <summary>
        /// Sets the form 
        /// </summary>
        /// <param name="form"></param>
        public void SetForm(IFormHabanero form)
        {
        }
    }
}
