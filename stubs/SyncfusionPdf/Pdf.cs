// Stand-in for Syncfusion PDF (its packages need a paid licence): documents and pages are PDFsharp's.
using PdfSharp.Fonts;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        private readonly PdfSharp.Pdf.PdfDocument _document = new PdfSharp.Pdf.PdfDocument();

        static PdfDocument()
        {
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        }

        public PdfPageCollection Pages
        {
            get { return new PdfPageCollection(_document); }
        }

        public void Save(string fileName)
        {
            _document.Save(fileName);
        }

        /// <summary>
        /// The completely flag is ignored. The PDFsharp document is closed the same way whatever
        /// value is passed.
        /// </summary>
        public void Close(bool completely)
        {
            _document.Close();
        }
    }

    public class PdfPageCollection
    {
        private readonly PdfSharp.Pdf.PdfDocument _document;

        internal PdfPageCollection(PdfSharp.Pdf.PdfDocument document)
        {
            _document = document;
        }

        public PdfPage Add()
        {
            return new PdfPage(_document.AddPage());
        }
    }

    public class PdfPage
    {
        internal PdfPage(PdfSharp.Pdf.PdfPage page)
        {
            Page = page;
        }

        internal PdfSharp.Pdf.PdfPage Page { get; private set; }
    }
}
