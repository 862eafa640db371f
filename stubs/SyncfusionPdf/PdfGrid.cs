// Stand-in for Syncfusion PDF's grid (its packages need a paid licence): draws a DataTable's header
// and rows as bordered cells through PDFsharp, going on to new pages as a page fills.
using System;
using System.Data;
using System.Drawing;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Grid
{
    public class PdfPaddings
    {
        public PdfPaddings(float left, float right, float top, float bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public float Left { get; private set; }
        public float Right { get; private set; }
        public float Top { get; private set; }
        public float Bottom { get; private set; }
    }

    public class PdfGridStyle
    {
        public PdfPaddings CellPadding { get; set; }
    }

    public class PdfGrid
    {
        public object DataSource { get; set; }

        public PdfGridStyle Style { get; set; }

        /// <summary>
        /// DataSource is cast to DataTable, so any other kind of source throws here, whereas
        /// Syncfusion also accepts lists. The stub returns no layout result, always uses Arial at 8
        /// points, and gives every column the same share of the page width.
        /// </summary>
        public void Draw(PdfPage page, PointF location)
        {
            DataTable table = (DataTable)DataSource;
            PdfPaddings padding = Style != null && Style.CellPadding != null ? Style.CellPadding : new PdfPaddings(0, 0, 0, 0);
            XFont font = new XFont("Arial", 8);
            PdfSharp.Pdf.PdfPage pdfPage = page.Page;
            double width = (pdfPage.Width.Point - 2 * location.X) / Math.Max(1, table.Columns.Count);
            double height = font.GetHeight() + padding.Top + padding.Bottom;
            XGraphics gfx = XGraphics.FromPdfPage(pdfPage);
            double y = location.Y;
            for (int r = -1; r < table.Rows.Count; r++)
            {
                if (y + height > pdfPage.Height.Point - location.Y)
                {
                    gfx.Dispose();
                    pdfPage = pdfPage.Owner.AddPage();
                    gfx = XGraphics.FromPdfPage(pdfPage);
                    y = location.Y;
                }
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    XRect cell = new XRect(location.X + c * width, y, width, height);
                    string text = r < 0 ? table.Columns[c].ColumnName : Convert.ToString(table.Rows[r][c]);
                    gfx.DrawRectangle(XPens.Black, cell);
                    gfx.DrawString(text, font, XBrushes.Black, new XRect(cell.X + padding.Left, cell.Y + padding.Top, width - padding.Left - padding.Right, font.GetHeight()), XStringFormats.TopLeft);
                }
                y += height;
            }
            gfx.Dispose();
        }
    }
}
