// Stands in for System.Windows.Forms.DataVisualization.Charting (PrintingManager), written from this project's
// calls; drawing goes through ZedGraph.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Prints the chart, drawn as a picture, on one page within the margins through a WinForms PrintDocument
    /// (text measured on a printer surface under mono comes out clipped).</summary>
    public class PrintingManager
    {
        private readonly Chart _chart;

        internal PrintingManager(Chart chart)
        {
            _chart = chart;
            PrintDocument = new PrintDocument();
            PrintDocument.PrintPage += PrintPage;
        }

        public PrintDocument PrintDocument { get; }

        public void PrintPreview()
        {
            PageSettings settings = PrintDocument.DefaultPageSettings;
            PaperSize paper = settings.PaperSize;
            bool landscape = settings.Landscape;
            // Mono's preview keeps the sheet upright for a landscape page, so it is shown the paper turned instead.
            if (landscape)
            {
                settings.Landscape = false;
                settings.PaperSize = new PaperSize(paper.PaperName, paper.Height, paper.Width);
            }
            try
            {
                using (PrintPreviewDialog preview = new PrintPreviewDialog { Document = PrintDocument })
                {
                    preview.ShowDialog();
                }
            }
            finally
            {
                settings.Landscape = landscape;
                settings.PaperSize = paper;
            }
        }

        public void Print(bool showPrintDialog)
        {
            if (showPrintDialog)
            {
                using (PrintDialog dialog = new PrintDialog { Document = PrintDocument, UseEXDialog = true })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            PrintDocument.Print();
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            RectangleF page = e.MarginBounds;
            float scale = Math.Min(page.Width / _chart.Width, page.Height / _chart.Height);
            using (Image image = _chart.GetImage(2))
            {
                e.Graphics.DrawImage(image, page.X, page.Y, _chart.Width * scale, _chart.Height * scale);
            }
        }
    }
}
