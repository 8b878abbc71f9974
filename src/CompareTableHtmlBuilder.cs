/*
 * Builds a standalone HTML page that shows an evaluated document and a compared document side by
 * side in a two-column table. ToString first numbers the sentences of both documents from 1. It
 * then renders each document through CreateHtmlPart, which wraps headings, quotations and
 * references in tags, paints tokens flagged as common to the chosen comparison in red, and turns
 * each sentence that has a counterpart into a link. Clicking such a link calls the embedded
 * script, which highlights both sentences in yellow and scrolls the other column to the
 * counterpart. The numbering must come before rendering because the link ids are built from it.
 */
using System;
using System.Linq;
using System.Text;
using iTextSimilarity;

namespace DocDiff
{
    public class CompareTableHtmlBuilder
    {
        /// <summary>
        /// Script embedded in the page head. pair clears the yellow background of the previously
        /// highlighted pair and scrolls the container so the target sits 10 pixels below its top
        /// edge. It then highlights both elements and remembers their ids for the next click. The
        /// ids it receives are the anchor ids that CreateHtmlPart emits, and the container is one
        /// of the two column div ids written by ToString.
        /// </summary>
        static readonly string[] m_jscript = {
            "var last_from = 'undefined';\n",
            "var last_to = 'undefined';\n",
            "function pair(from, to, container) {\n",
            "    if (last_from != 'undefined')\n",
            "         document.getElementById(last_from).style.background = '';\n\n",
            "    if (last_to != 'undefined')\n",
            "         document.getElementById(last_to).style.background = '';\n\n",
            "    var ypos = document.getElementById(to).offsetTop;\n",
            "    document.getElementById(container).scrollTop = ypos - 10;\n\n",
            "    document.getElementById(from).style.background = 'yellow';\n",
            "    document.getElementById(to).style.background = 'yellow';\n",
            "    last_from = from;\n",
            "    last_to = to;\n",
            "}\n"
        };

        DocumentForEval m_par;
        DocumentForEval m_orig;
        /// <summary>
        /// Selects which slot of each sentence's similarTo array is followed when linking sentences
        /// of the evaluated document.
        /// </summary>
        int m_docIndex;
        /// <summary>
        /// Mask tested against each token's commonFlag. For example, index 3 gives 1UL &lt;&lt; 3 =
        /// 8, so only tokens whose flag has bit 3 set are painted red.
        /// </summary>
        ulong m_setBit = 1;

        public CompareTableHtmlBuilder(DocumentForEval original, DocumentForEval paraphrase, int index)
        {
            m_par = paraphrase;
            m_orig = original;
            m_docIndex = index;
            // Index 0 keeps the initial mask of 1, which is the value the shift would also give.
            if (index != 0)
                m_setBit = 1UL << index;
        }
        /// <summary>
        /// Renders one document's sentences as an HTML fragment. isHeading, hasQuoted and
        /// hasReference track which wrapper tags are open, so a run of consecutive sentences with
        /// the same attribute shares one tag. Each tag is closed when the attribute changes or at
        /// the end of the document. The first heading run becomes h1 and every later run becomes
        /// h2.
        /// </summary>
        string CreateHtmlPart(iTextSimilarity.Document doc, bool focusedOnOrig)
        {
            bool isHeading = false;
            bool isFirstHeadingDone = false;
            bool hasQuoted = false;
            bool hasReference = false;
            StringBuilder builder = new StringBuilder();

            // Anchors in this column get ids with prefix, their links point at ids with
            // otherPrefix in the opposite column, and otherDiv is that column's div to scroll. For
            // the evaluated document, sentence 5 becomes 'par5', linking to 'orig' plus its
            // counterpart's number inside 'orig_div'.
            string prefix = "par";
            string otherPrefix = "orig";
            string otherDiv = "orig_div";
            if (focusedOnOrig)
            {
                prefix = "orig";
                otherPrefix = "par";
                otherDiv = "par_div";
            }

            foreach (Sentence sen in doc.sentences)
            {
                // Italic and gray wrappers left open are closed before the heading tag opens, so
                // the tags stay properly nested. The current sentence's own wrappers are reopened
                // further below.
                if (sen.isHeading && !isHeading)
                {
                    if (hasQuoted)
                    {
                        builder.Append("</i>");
                        hasQuoted = false;
                    }

                    if (hasReference)
                    {
                        builder.Append("</span>");
                        hasReference = false;
                    }

                    if (!isFirstHeadingDone)
                        builder.Append("<h1>");
                    else builder.Append("<h2>");

                    isHeading = true;
                }

                if (!sen.isHeading)
                {
                    // Inner wrappers opened inside the heading are closed first, so the closing h
                    // tag matches its opening tag.
                    if (isHeading)
                    {
                        if (hasQuoted)
                        {
                            builder.Append("</i>");
                            hasQuoted = false;
                        }

                        if (hasReference)
                        {
                            builder.Append("</span>");
                            hasReference = false;
                        }

                        // isFirstHeadingDone becomes true only when the first heading run closes,
                        // so all sentences of that run share one h1.
                        if (!isFirstHeadingDone)
                        {
                            builder.Append("</h1>");
                            isFirstHeadingDone = true;
                        }
                        else builder.Append("</h2>");

                        isHeading = false;
                    }
                }

                if (sen.isQuotation && !hasQuoted)
                {
                    builder.Append("<i>");
                    hasQuoted = true;
                }

                if (!sen.isQuotation)
                {
                    if (hasQuoted)
                    {
                        builder.Append("</i>");
                        hasQuoted = false;
                    }
                }

                if (sen.isReference && !hasReference)
                {
                    builder.Append("<span style='color:darkgray'>");
                    hasReference = true;
                }

                if (!sen.isReference)
                {
                    if (hasReference)
                    {
                        builder.Append("</span>");
                        hasReference = false;
                    }
                }

                // A sentence without tokens emits no text, but it has already updated the wrapper
                // tags above.
                if (sen.tokens.Count > 0)
                {
                    Sentence targetSen = null;
                    bool hasCommon = false;

                    // The evaluated document follows similarTo at this builder's index, while the
                    // compared document follows copiedby, so links work in both directions.
                    if (!focusedOnOrig)
                    {
                        if (sen.similarTo[m_docIndex] != null)
                            targetSen = sen.similarTo[m_docIndex];
                    }
                    else
                    {
                        if (sen.copiedby != null)
                            targetSen = sen.copiedby;
                    }

                    if (targetSen != null)
                    {
                        // The href calls pair with this anchor's id, the counterpart's id and the
                        // div to scroll, for example pair('par5', 'orig12', 'orig_div').
                        string tagfrom = prefix + sen.SenID;
                        string tagto = otherPrefix + targetSen.SenID;
                        builder.Append("<a id='");
                        builder.Append(tagfrom);
                        builder.Append("' name='");
                        builder.Append(tagfrom);
                        builder.Append("' href=\"javascript: pair('");
                        builder.Append(tagfrom);
                        builder.Append("', '");
                        builder.Append(tagto);
                        builder.Append("', '");
                        builder.Append(otherDiv);
                        builder.Append("')\">");
                    }

                    // Consecutive tokens carrying the mask bit share one red span. It opens on the
                    // first such token and closes on the first token without the bit.
                    foreach (var tok in sen.tokens)
                    {
                        if ((tok.commonFlag & m_setBit) != 0)
                        {
                            if (!hasCommon)
                            {
                                builder.Append("<span style='color:red'>");
                                hasCommon = true;
                            }
                        }
                        else
                        {
                            if (hasCommon)
                            {
                                builder.Append("</span>");
                                hasCommon = false;
                            }
                        }

                        // Word and number text is appended as is. Single-character tokens have the
                        // four HTML-special characters written as entities, and a null character
                        // writes nothing.
                        if (tok.tokenType == Token.Word || tok.tokenType == Token.Number)
                            builder.Append(tok.str);
                        else if (tok.chr.Equals('&'))
                            builder.Append("&amp;");
                        else if (tok.chr.Equals('<'))
                            builder.Append("&lt;");
                        else if (tok.chr.Equals('>'))
                            builder.Append("&gt;");
                        else if (tok.chr.Equals('"'))
                            builder.Append("&quot;");
                        else if (tok.chr != '\0')
                            builder.Append(tok.chr);

                        // Spacing and line breaks come from the token flags as entities and br
                        // elements, so they are not lost to HTML whitespace collapsing.
                        if (tok.isSpaced)
                            builder.Append("&nbsp;");

                        if (tok.carryReturn)
                            builder.Append("<br />\n");
                    }

                    // A red span still open after the last token is closed here, inside the
                    // anchor, so the anchor closes after it.
                    if (hasCommon)
                        builder.Append("</span>");

                    if (targetSen != null)
                    {
                        builder.Append("</a>");
                    }
                }
            }

            // Wrappers still open after the last sentence are closed here.
            if (isHeading)
            {
                if (!isFirstHeadingDone)
                    builder.Append("</h1>\n");
                else builder.Append("</h2>\n");
            }

            if (hasQuoted)
                builder.Append("</i>");

            if (hasReference)
            {
                builder.Append("</span>");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Writes running numbers starting at 1 into the Sentence objects of both documents, which
        /// CreateHtmlPart reads to build ids. Both documents must be numbered before either is
        /// rendered, because each column's links use the other column's numbers.
        /// </summary>
        public override string ToString()
        {
            int senID = 1;
            foreach (var sen in m_par.sentences)
            {
                sen.SenID = senID;
                senID++;
            }
            senID = 1;
            foreach (var sen in m_orig.sentences)
            {
                sen.SenID = senID;
                senID++;
            }

            string parString = CreateHtmlPart(m_par, false);
            string origString = CreateHtmlPart(m_orig, true);

            StringBuilder builder = new StringBuilder("<!doctype html>\n<html><head>\n");
            builder.Append("<meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\" />");
            builder.Append("<style>\n");
            builder.Append("    div { word-break:normal; word-wrap:normal; overflow-wrap: break-word; }\n");
            builder.Append("    a { text-decoration:none; color:black; }\n");
            builder.Append("</style>\n");
            builder.Append("<script type=\"text/javascript\">\n");
            foreach (string s in m_jscript)
                builder.Append(s);
            builder.Append("</script>\n");
            builder.Append("</head>\n");
            // The summary line fills the ResultFmt resource with the evaluated document's word
            // count and the compared document's common word count and percentage.
            string similarity = string.Format(Properties.Resources.ResultFmt, m_par.Words, m_orig.CommonWords, m_orig.Percentage);
            builder.Append("<p style=\"text-align:center\">");
            builder.Append(similarity);
            builder.Append("</p>\n");
            builder.Append("<body><table align=\"center\" width=\"100%\" cellPadding=\"8px\">\n");
            builder.Append("<tr valign=\"top\"><th style=\"width:50%;min-width:400px\">");
            builder.Append(Properties.Resources.EvaluatedDoc);
            builder.Append("&nbsp;(");
            builder.Append(Properties.Resources.Similarity);
            builder.Append("&nbsp;");
            builder.Append(m_orig.Similarity);
            builder.Append(")</th><th style=\"width:50%;min-width:400px\">");
            builder.Append(Properties.Resources.ComparedDoc);
            builder.Append("</th></tr>\n");
            builder.Append("<tr valign=\"top\">\n");
            builder.Append("<td style=\"width:50%;min-width:400px;min-height:500px\">\n");
            // These two div ids must match the otherDiv values chosen in CreateHtmlPart, because
            // the script looks up the container to scroll by id.
            builder.Append("<div id=\"par_div\" style=\"width:100%; height: 100%; overflow:auto\">\n");
            builder.Append(parString);
            builder.Append("</div></td>\n");
            builder.Append("<td style=\"width:50%;min-width:400px;min-height:500px\">\n");
            builder.Append("<div id=\"orig_div\" style=\"width:100%; height: 100%; overflow:auto\">\n");
            builder.Append(origString);
            builder.Append("</div></td>\n");
            builder.Append("</tr></table></body></html>\n");

            return builder.ToString();
        }
    }
}
