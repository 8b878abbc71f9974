using System;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig.Exceptions;

namespace iTextSimilarity
{
    /// <summary>
    /// Reads the text of a .pdf file, page by page, into a document.
    /// </summary>
    public static class DocumentLoaderPdf
    {
        public static string LastError = string.Empty;
        /// <summary>
        /// Set by every call: true only when the file is encrypted and the password does not
        /// open it.
        /// </summary>
        public static bool BadPasswordError;

        public static bool LoadFile(Document doc, string path, string password)
        {
            BadPasswordError = false;
            LastError = string.Empty;
            try
            {
                StringBuilder builder = new StringBuilder();
                using (PdfDocument pdf = PdfDocument.Open(path, new ParsingOptions { Password = password }))
                {
                    foreach (var page in pdf.GetPages())
                    {
                        // GetText leaves an empty line where a paragraph likely ends. The printed
                        // lines within a paragraph are joined, so a wrapped sentence stays whole
                        // and a wrapped line is not taken for a heading.
                        string text = ContentOrderTextExtractor.GetText(page, true).Replace("\r\n", "\n");
                        foreach (string paragraph in text.Split(new[] { "\n\n" }, StringSplitOptions.None))
                            builder.AppendLine(paragraph.Replace('\n', ' ')).AppendLine();
                    }
                }
                doc.ParseText(builder.ToString());
                return true;
            }
            catch (PdfDocumentEncryptedException ex)
            {
                BadPasswordError = true;
                LastError = ex.Message;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
            return false;
        }
    }
}
