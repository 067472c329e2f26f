/*
 * Turns a Project into documents in separate steps that callers chain through file names: the
 * project is serialized to an XML file, an XSL stylesheet transforms XML into another file, and
 * Word then copies the whole of one document into a template at a bookmark and saves the result
 * under a new name. The methods share no state; each reads or writes only the files named by its
 * arguments. Relative names given to the Word step are resolved against the current working
 * directory.
 */
using System.IO;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Microsoft.Office.Interop.Word;
using UseCaseManager.BO;

namespace UseCaseManager.Logic
{
    public class WriteDocuments
    {
        public static void WriteToXmlFile(Project project, string xmlFileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof (Project));
            // StreamWriter opened on a path overwrites any existing file there rather than
            // appending.
            StreamWriter stream = new StreamWriter(xmlFileName);
            try
            {
                serializer.Serialize(stream, project);
            }
            finally
            {
                // Closing in finally releases the file handle even when Serialize throws.
                stream.Close();
            }
        }

        public static void WriteProjectToWordDocument(string xmlFileName, string xslFileName, string docFileName)
        {
            XslCompiledTransform transformer = new XslCompiledTransform();
            transformer.Load(xslFileName);
            // Load must run before Transform; Transform reads the XML from xmlFileName and writes
            // the stylesheet's output to docFileName.
            transformer.Transform(xmlFileName, docFileName);
        }

        public static void WriteRequirementsToWordDocument(string projectDocName, string requirementsTemplateName, string generatedDocName, string insertionPointBookmark)
        {
            // Type.Missing is passed for every optional COM parameter so Word applies its own
            // default for each.
            object missing = System.Type.Missing;

            _Application application = new ApplicationClass();
            application.Visible = false;

            try
            {
                // Path.Combine makes a relative name absolute for Word, while an absolute
                // requirementsTemplateName is returned unchanged.
                object fileName = Path.Combine(System.Environment.CurrentDirectory, requirementsTemplateName);
                _Document template = application.Documents.Open(ref fileName, ref missing, ref missing,
                                                                ref missing, ref missing, ref missing, ref missing,
                                                                ref missing, ref missing, ref missing, ref missing,
                                                                ref missing, ref missing, ref missing, ref missing,
                                                                ref missing);

                fileName = Path.Combine(System.Environment.CurrentDirectory, projectDocName);
                _Document document = application.Documents.Open(ref fileName, ref missing, ref missing,
                                                                ref missing, ref missing, ref missing, ref missing,
                                                                ref missing, ref missing, ref missing, ref missing,
                                                                ref missing, ref missing, ref missing, ref missing,
                                                                ref missing);

                // The project document is activated first so WholeStory selects all of its content
                // before it is copied to the clipboard.
                document.Activate();
                application.Selection.WholeStory();
                application.Selection.Copy();

                template.Activate();
                object bookmark = insertionPointBookmark;
                object goToBookmark = WdGoToItem.wdGoToBookmark;
                // GoTo a bookmark jumps to the one named by insertionPointBookmark, so the paste
                // lands there rather than at the template's start.
                application.Selection.GoTo(ref goToBookmark, ref missing, ref missing, ref bookmark);
                application.Selection.Paste();

                // SaveAs writes the pasted result under generatedDocName, so the template file
                // opened above is left unchanged on disk.
                object newDoc = Path.Combine(System.Environment.CurrentDirectory, generatedDocName);
                template.SaveAs(ref newDoc, ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing, ref missing,
                                ref missing);
            }
            finally
            {
                // Quit runs in finally so the hidden Word instance is closed even when opening,
                // pasting or saving throws.
                application.Quit(ref missing, ref missing, ref missing);
            }
        }
    }
}
