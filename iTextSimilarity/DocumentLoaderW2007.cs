/*
 * Reads a .docx file through NPOI and walks its body elements in document order. Each paragraph's
 * text, and each table cell's text row by row, becomes its own line of one string, which is then
 * handed to Document.ParseText. Any exception leaves its message in LastError and makes the call
 * return false; body elements that are neither paragraphs nor tables add no text.
 */
using System;
using System.IO;
using System.Text;
using NPOI.XWPF.UserModel;

namespace iTextSimilarity
{
    /// <summary>
    /// Reads the paragraphs and table cells of a .docx file, in order, into a document.
    /// </summary>
    public static class DocumentLoaderW2007
    {
        public static string LastError = string.Empty;

        public static bool LoadFile(Document doc, string path)
        {
            LastError = string.Empty;
            try
            {
                StringBuilder builder = new StringBuilder();
                using (FileStream stream = File.OpenRead(path))
                {
                    XWPFDocument docx = new XWPFDocument(stream);
                    foreach (IBodyElement element in docx.BodyElements)
                    {
                        if (element is XWPFParagraph para)
                        {
                            // ParseText splits on line breaks, so no sentence spans two paragraphs
                            // or cells, and a short paragraph with no closing mark can become a
                            // heading.
                            builder.AppendLine(para.Text);
                        }
                        else if (element is XWPFTable table)
                        {
                            foreach (XWPFTableRow row in table.Rows)
                                foreach (XWPFTableCell cell in row.GetTableCells())
                                    builder.AppendLine(cell.GetText());
                        }
                    }
                }
                doc.ParseText(builder.ToString());
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }
    }
}
