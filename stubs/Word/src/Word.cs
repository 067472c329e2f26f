// Plain stand-in for Microsoft Word's interop types (Microsoft.Office.Interop.Word). Word is a host program that
// cannot run here, so documents are text files: open, select all, copy, go to a bookmark, paste and save as.
// A bookmark is a marker "[bookmark:Name]" in the text; going to it selects the marker, so a paste replaces it.
using System;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public enum WdGoToItem
    {
        wdGoToBookmark = -1
    }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Selection Selection { get; }
        void Quit(ref object ignored1, ref object ignored2, ref object ignored3);
    }

    public interface _Document
    {
        void Activate();
        void SaveAs(ref object fileName, ref object ignored2, ref object ignored3, ref object ignored4,
                    ref object ignored5, ref object ignored6, ref object ignored7, ref object ignored8,
                    ref object ignored9, ref object ignored10, ref object ignored11, ref object ignored12,
                    ref object ignored13, ref object ignored14, ref object ignored15, ref object ignored16);
    }

    public class ApplicationClass : _Application
    {
        internal TextDocument ActiveDocument;
        internal string Clipboard = "";

        public ApplicationClass()
        {
            Documents = new Documents(this);
            Selection = new Selection(this);
        }

        public bool Visible { get; set; }
        public Documents Documents { get; private set; }
        public Selection Selection { get; private set; }

        /// <summary>Closes every document without saving.</summary>
        public void Quit(ref object ignored1, ref object ignored2, ref object ignored3)
        {
            ActiveDocument = null;
            Clipboard = "";
        }
    }

    public class Documents
    {
        private readonly ApplicationClass _application;

        internal Documents(ApplicationClass application)
        {
            _application = application;
        }

        /// <summary>Reads the text file and makes it the active document.</summary>
        public _Document Open(ref object fileName, ref object ignored2, ref object ignored3, ref object ignored4,
                              ref object ignored5, ref object ignored6, ref object ignored7, ref object ignored8,
                              ref object ignored9, ref object ignored10, ref object ignored11, ref object ignored12,
                              ref object ignored13, ref object ignored14, ref object ignored15, ref object ignored16)
        {
            TextDocument document = new TextDocument(_application, File.ReadAllText((string) fileName));
            document.Activate();
            return document;
        }
    }

    internal class TextDocument : _Document
    {
        private readonly ApplicationClass _application;
        internal string Text;
        internal int SelectionStart;
        internal int SelectionEnd;

        internal TextDocument(ApplicationClass application, string text)
        {
            _application = application;
            Text = text;
        }

        public void Activate()
        {
            _application.ActiveDocument = this;
        }

        public void SaveAs(ref object fileName, ref object ignored2, ref object ignored3, ref object ignored4,
                           ref object ignored5, ref object ignored6, ref object ignored7, ref object ignored8,
                           ref object ignored9, ref object ignored10, ref object ignored11, ref object ignored12,
                           ref object ignored13, ref object ignored14, ref object ignored15, ref object ignored16)
        {
            File.WriteAllText((string) fileName, Text);
        }
    }

    /// <summary>The selection in the active document; Copy and Paste go through the application's own clipboard.</summary>
    public class Selection
    {
        private readonly ApplicationClass _application;

        internal Selection(ApplicationClass application)
        {
            _application = application;
        }

        private TextDocument Document
        {
            get { return _application.ActiveDocument ?? throw new InvalidOperationException("No document is active."); }
        }

        public void WholeStory()
        {
            Document.SelectionStart = 0;
            Document.SelectionEnd = Document.Text.Length;
        }

        public void Copy()
        {
            _application.Clipboard = Document.Text.Substring(Document.SelectionStart, Document.SelectionEnd - Document.SelectionStart);
        }

        /// <summary>Selects the marker of the bookmark given by name; any other kind of item (Word's default is a page)
        /// goes to the start of the text, its one page.</summary>
        public void GoTo(ref object what, ref object which, ref object count, ref object name)
        {
            if (!WdGoToItem.wdGoToBookmark.Equals(what))
            {
                Document.SelectionStart = Document.SelectionEnd = 0;
                return;
            }
            string marker = "[bookmark:" + name + "]";
            int index = Document.Text.IndexOf(marker, StringComparison.Ordinal);
            if (index < 0)
            {
                throw new ArgumentException("The document has no bookmark '" + name + "'.");
            }
            Document.SelectionStart = index;
            Document.SelectionEnd = index + marker.Length;
        }

        /// <summary>Replaces the selection with the copied text and leaves the cursor after it.</summary>
        public void Paste()
        {
            TextDocument document = Document;
            document.Text = document.Text.Substring(0, document.SelectionStart) + _application.Clipboard
                            + document.Text.Substring(document.SelectionEnd);
            document.SelectionStart = document.SelectionEnd = document.SelectionStart + _application.Clipboard.Length;
        }
    }
}
