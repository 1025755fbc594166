// Stand-in for DevExpress: DevExpress.Xpf.RichEdit and DevExpress.XtraRichEdit types (rich text control, its
// document and view) as the program uses them, on WPF's Control.
using System.Windows.Controls;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Xpf.RichEdit
{
    /// <summary>Shows a rich text document loaded from a file; Content is its plain text.</summary>
    public class RichEditControl : Control
    {
        public RichEditControl()
        {
            Document = new Document();
            ActiveView = new RichEditView();
        }

        public Document Document { get; }
        public RichEditView ActiveView { get; }

        public object Content => Document.Text;

        public void LoadDocument(string path, DocumentFormat format)
        {
            Document.Text = System.IO.File.Exists(path) ? ReadText(path, format) : string.Empty;
        }

        public void ScrollToCaret(float relativeVerticalPosition) { }

        private static string ReadText(string path, DocumentFormat format)
        {
            if (format != DocumentFormat.OpenXml) return System.IO.File.ReadAllText(path);
            // An .docx file: the text of its w:t runs, paragraph by paragraph.
            using var zip = System.IO.Compression.ZipFile.OpenRead(path);
            var entry = zip.GetEntry("word/document.xml");
            if (entry == null) return string.Empty;
            using var stream = entry.Open();
            var xml = System.Xml.Linq.XDocument.Load(stream);
            System.Xml.Linq.XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            return string.Join(Environment.NewLine, xml.Descendants(w + "p").Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))));
        }
    }

    public class RichEditView
    {
        public float ZoomFactor { get; set; } = 1f;
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat
    {
        Undefined,
        PlainText,
        Rtf,
        Html,
        OpenXml
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>The text of a rich edit document and its caret.</summary>
    public class Document
    {
        public string Text { get; set; } = string.Empty;

        public DocumentPosition CaretPosition { get; set; }

        public DocumentPosition CreatePosition(int start) => new DocumentPosition(Math.Max(0, Math.Min(start, Text.Length)));
    }

    public class DocumentPosition
    {
        public DocumentPosition(int toInt)
        {
            ToInt = toInt;
        }

        public int ToInt { get; }
    }
}
