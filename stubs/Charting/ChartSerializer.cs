// Stands in for System.Windows.Forms.DataVisualization.Charting (ChartSerializer), written from this project's
// calls; drawing goes through ZedGraph.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SerializationContents { Data = 1 }

    /// <summary>Saves the chart's series (Content Data) and, when SerializableContent holds "*.*", its titles,
    /// legends, chart areas and size too; Load puts what was saved into its chart.</summary>
    public class ChartSerializer
    {
        private readonly Chart _chart;

        internal ChartSerializer(Chart chart)
        {
            _chart = chart;
            SerializableContent = "";
        }

        public SerializationContents Content { get; set; }
        public string SerializableContent { get; set; }

        public void Save(Stream stream)
        {
            bool all = SerializableContent.Contains("*.*");
            object[] saved =
            {
                Content == SerializationContents.Data ? _chart.Series : null,
                all ? _chart.Titles : null,
                all ? _chart.Legends : null,
                all ? _chart.ChartAreas : null,
                all ? (object)_chart.Size : null
            };
            new BinaryFormatter().Serialize(stream, saved);
        }

        public void Load(Stream stream)
        {
            object[] saved = (object[])new BinaryFormatter().Deserialize(stream);
            _chart.Series = (SeriesCollection)saved[0] ?? _chart.Series;
            _chart.Titles = (TitleCollection)saved[1] ?? _chart.Titles;
            _chart.Legends = (LegendCollection)saved[2] ?? _chart.Legends;
            _chart.ChartAreas = (ChartAreaCollection)saved[3] ?? _chart.ChartAreas;
            if (saved[4] != null)
            {
                _chart.Size = (System.Drawing.Size)saved[4];
            }
        }
    }
}
