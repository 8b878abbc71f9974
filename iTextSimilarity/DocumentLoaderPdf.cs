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
                        builder.AppendLine(ContentOrderTextExtractor.GetText(page));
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
