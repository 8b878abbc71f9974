/*
 * A WPF Span that displays one Sentence. The constructor links sentence and span to each other,
 * applies sentence-level styling and adds one Run per token, recording each Run on its token.
 * SetRunStyles later recolors those runs for common tokens, so it relies on the runs the
 * constructor stored.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using iTextSimilarity;

namespace DocDiff
{
    public class SentenceSpan : Span
    {
        public static readonly double TextSize = 14;
        public static readonly double HeadingTextSize = 18;
        public static readonly double FileNameTextSize = 10;

        public Sentence m_sentence;
        public Sentence Sentence { get { return m_sentence; } }
        public Paragraph Para;

        /// <summary>
        /// Every property is set in both branches, so calling this again after a sentence's flags
        /// change fully resets the style.
        /// </summary>
        public void SetSpanStyle()
        {
            if (m_sentence.isHeading)
            {
                FontSize = HeadingTextSize;
                FontWeight = FontWeights.Bold;
            }
            else
            {
                FontSize = TextSize;
                FontWeight = FontWeights.Normal;
            }

            if (m_sentence.isQuotation)
            {
                FontStyle = FontStyles.Italic;
            }
            else FontStyle = FontStyles.Normal;

            if (m_sentence.isReference)
            {
                Foreground = Brushes.DarkGray;
            }
            else Foreground = Brushes.Black;
        }

        /// <summary>
        /// Sets visualObj on the sentence and on each token to the objects created here, so code
        /// holding a Sentence or Token can reach its visual element.
        /// </summary>
        public SentenceSpan(Sentence sentence)
        {
            m_sentence = sentence;
            m_sentence.visualObj = this;
            SetSpanStyle();

            StringBuilder builder = new StringBuilder();
            for (int i = 0, cnt = m_sentence.tokens.Count - 1; i <= cnt; i++)
            {
                Token tok = m_sentence.tokens[i];
                builder.Clear();
                if (tok.tokenType == Token.Word || tok.tokenType == Token.Number)
                    builder.Append(tok.str);
                else if (tok.chr != '\0')
                    builder.Append(tok.chr);

                if (tok.isSpaced)
                    builder.Append(" ");

                Run run = new Run(builder.ToString());
                tok.visualObj = run;
                Inlines.Add(run);

                // A LineBreak follows each token with carryReturn except the last token, so the
                // span never ends with a break.
                if (tok.carryReturn && i != cnt)
                    Inlines.Add(new LineBreak());
            }
        }

        /// <summary>
        /// opts.SetBit selects one comparison, and with null options any nonzero commonFlag paints
        /// a token red. Non-common tokens take the span's own Foreground, which restores the gray
        /// or black set by SetSpanStyle. Tokens whose visualObj is not a Run are skipped.
        /// </summary>
        public void SetRunStyles(EvaluationOptions opts)
        {
            foreach (Token tok in m_sentence.tokens)
            {
                Run run = tok.visualObj as Run;
                if (run != null)
                {
                    if (opts != null)
                    {
                        if ((tok.commonFlag & opts.SetBit) != 0)
                            run.Foreground = Brushes.Red;
                        else run.Foreground = Foreground;
                    }
                    else
                    {
                        if (tok.commonFlag != 0)
                            run.Foreground = Brushes.Red;
                        else run.Foreground = Foreground;
                    }
                }
            }
        }
    }
}
