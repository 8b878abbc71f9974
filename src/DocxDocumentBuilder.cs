/*
 * Writes a Document's sentences into Word paragraphs through NPOI, one run per token. Font size,
 * bold, italic and color come from each sentence's heading, quotation and reference flags, with
 * common tokens in red. Where each paragraph comes from is left to an IParagraphProvider, so the
 * same output can go into a new document body or into an existing table cell. A new paragraph
 * starts when the heading state changes and after each sentence marked with carryReturn except the
 * last one.
 */
using System;
using System.Text;
using NPOI.XWPF.UserModel;
using iTextSimilarity;
using System.Linq;

namespace DocDiff
{
    /// <summary>
    /// NPOIで作成する.docxファイルの構造に関する情報は、
    /// http://pic.dhe.ibm.com/infocenter/iseries/v7r1m0/topic/rzaiw/rzaiwwordxmlshapes.htm
    /// を参照して下さい。
    /// </summary>
    public class DocxDocumentBuilder
    {
        public int TextSize = 10;
        public int HeadingTextSize = 14;
        /// <summary>
        /// Colors are six-digit hexadecimal RGB strings passed to XWPFRun.SetColor.
        /// </summary>
        private string TextColor = "404040";
        private string HeadingTextColor = "000000";
        private string CommonTextColor = "FF0000";
        private string GrayTextColor = "A9A9A9";

        private iTextSimilarity.Document m_doc;
        /// <summary>
        /// Stays zero with the one-argument constructor, which makes the color test accept any
        /// common bit. Otherwise it holds the single bit for index.
        /// </summary>
        private ulong m_setBit;

        /// <summary>
        /// ターゲットとなる、一つのXWPFParagraphを戦闘分割して提供するinterface
        /// 作成するファイルの種類によって新しい段落を作成する方法を切り替えるための仕組み
        /// </summary>
        public interface IParagraphProvider
        {
            XWPFParagraph CreateParagraph();
        }

        public DocxDocumentBuilder(iTextSimilarity.Document doc)
        {
            m_doc = doc;
        }

        public DocxDocumentBuilder(iTextSimilarity.Document doc, int index)
        {
            m_doc = doc;
            m_setBit = 1UL;
            if (index != 0)
                m_setBit = 1UL << index;
        }

        /// <summary>
        /// One paragraph is requested up front. Further paragraphs are requested only on a heading
        /// change or after a sentence-level line break.
        /// </summary>
        public void ToXWPFDocument(IParagraphProvider provider)
        {
            bool isHeading = false;
            XWPFParagraph para = provider.CreateParagraph();
            foreach (var sen in m_doc.sentences)
            {
                StringBuilder builder = new StringBuilder();
                int fsize = TextSize;
                string color = TextColor;
                bool isBold = false;
                bool isItalic = false;

                // When the heading state flips, a new paragraph is started unless the current one
                // has no runs yet. An empty paragraph is reused instead; for example, a document
                // that starts with a heading writes it into the first paragraph.
                if (sen.isHeading != isHeading)
                {
                    if (para.Runs.Count > 0)
                        para = provider.CreateParagraph();
                    
                    isHeading = sen.isHeading;
                }

                if (sen.isHeading)
                {
                    fsize = HeadingTextSize;
                    color = HeadingTextColor;
                    isBold = true;
                }

                if (sen.isQuotation)
                    isItalic = true;

                if (sen.isReference)
                    color = GrayTextColor;

                foreach (var tok in sen.tokens)
                {
                    builder.Clear();
                    if (tok.tokenType == Token.Word || tok.tokenType == Token.Number)
                        builder.Append(tok.str);
                    else if (tok.chr != '\0')
                        builder.Append(tok.chr);

                    if (tok.isSpaced)
                        builder.Append(" ");

                    XWPFRun run = para.CreateRun();
                    run.SetText(builder.ToString());
                    run.FontSize = fsize;
                    run.IsBold = isBold;
                    run.IsItalic = isItalic;
                    // With a mask, a token is red only if it has the mask's bit. With a zero mask,
                    // any nonzero commonFlag makes it red.
                    if (m_setBit != 0)
                    {
                        if ((tok.commonFlag & m_setBit) != 0)
                            run.SetColor(CommonTextColor);
                        else run.SetColor(color);
                    }
                    else
                    {
                        if (tok.commonFlag != 0)
                            run.SetColor(CommonTextColor);
                        else run.SetColor(color);
                    }

                    // A line break inside a sentence becomes a carriage return in the run, but not
                    // after a token equal to the sentence's last one. A break at the end of a
                    // sentence starts a new paragraph below instead, except after the last
                    // sentence.
                    if (tok.carryReturn && !tok.Equals(sen.tokens.Last()))
                        run.AddCarriageReturn();
                }

                if (sen.carryReturn && !sen.Equals(m_doc.sentences.Last()))
                {
                    para = provider.CreateParagraph();
                }
            }
        }
    }

    /// <summary>
    /// .docxファイルを新しく作成する場合のための段落パーサー
    /// </summary>
    public class DocxDocumentProvider : DocxDocumentBuilder.IParagraphProvider
    {
        private XWPFDocument m_doc;
        public DocxDocumentProvider(XWPFDocument doc)
        {
            m_doc = doc;
        }

        public XWPFParagraph CreateParagraph()
        {
            return m_doc.CreateParagraph();
        }
    }

    /// <summary>
    /// 既存の.docxファイルの中にある、Tableのセルに文書を差し込むための段落パーサー
    /// </summary>
    public class DocxTableCellProvider : DocxDocumentBuilder.IParagraphProvider
    {
        XWPFTableCell m_cell;
        bool m_isFirstPara = true;

        public DocxTableCellProvider(XWPFTableCell cell)
        {
            m_cell = cell;
        }

        /// <summary>
        /// The first request returns the cell's existing first paragraph, so output starts there
        /// instead of under an empty line. This assumes the cell already holds at least one
        /// paragraph. Later requests append new paragraphs.
        /// </summary>
        public XWPFParagraph CreateParagraph()
        {
            if (m_isFirstPara)
            {
                m_isFirstPara = false;
                return m_cell.Paragraphs[0];
            }
            return m_cell.AddParagraph();
        }
    }
}
