using System.Collections.Generic;
using System.Linq;

namespace iTextSimilarity
{
    /// <summary>
    /// A text split into sentences of tokens, with headings, quotations and references marked.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// A line of one sentence with no closing mark and at most this many words is a heading.
        /// </summary>
        const int MaxHeadingWords = 10;
        static readonly string[] ReferenceHeadings = {
            "References", "Bibliography", "Works Cited", "參考文獻", "参考文献"
        };

        public List<Sentence> sentences = new List<Sentence>();

        public Document()
        {
        }

        public Document(string text)
        {
            ParseText(text);
        }

        /// <summary>
        /// Splits the text into sentences and appends them. Each line is split on its own, so a
        /// sentence never crosses a line break.
        /// </summary>
        internal void ParseText(string text)
        {
            bool inReferences = false;
            string[] lines = text.Replace("\r\n", "\n").Split('\n', '\r', '\v', '\f');
            foreach (string line in lines)
            {
                List<Token> toks = Tokenize(line);
                if (toks.Count == 0)
                    continue;
                toks[toks.Count - 1].carryReturn = true;

                int first = sentences.Count;
                bool inQuote = false;
                bool ending = false;
                Sentence sen = null;
                for (int i = 0; i < toks.Count; i++)
                {
                    Token tok = toks[i];
                    if (sen == null)
                    {
                        sen = new Sentence();
                        sen.isQuotation = inQuote || IsOpeningQuote(tok, inQuote);
                        sen.isReference = inReferences;
                        sentences.Add(sen);
                    }
                    sen.tokens.Add(tok);
                    // A sentence ends after its closing marks and a closing quotation mark that
                    // follows them.
                    ending = IsSentenceEnd(tok) || (ending && IsClosingQuote(tok, inQuote));
                    inQuote = IsOpeningQuote(tok, inQuote) || (inQuote && !IsClosingQuote(tok, inQuote));
                    Token next = i + 1 < toks.Count ? toks[i + 1] : null;
                    if (ending && (next == null || !(IsSentenceEnd(next) || IsClosingQuote(next, inQuote))))
                        sen = null;
                }
                Sentence last = sentences[sentences.Count - 1];
                last.carryReturn = true;

                int words = last.tokens.Count(t => t.IsWord);
                if (sentences.Count - first == 1 && !ending && words > 0 && words <= MaxHeadingWords)
                {
                    last.isHeading = true;
                    string title = last.ToString().Trim().TrimEnd(':', '：');
                    if (ReferenceHeadings.Any(h => string.Equals(h, title, System.StringComparison.OrdinalIgnoreCase)))
                        inReferences = true;
                }
            }
        }

        /// <summary>
        /// A run of letters is a Word and a run of digits a Number; each CJK ideograph or kana is
        /// a Word by itself. White space only sets isSpaced on the token before it.
        /// </summary>
        static List<Token> Tokenize(string line)
        {
            List<Token> toks = new List<Token>();
            int i = 0;
            while (i < line.Length)
            {
                char c = line[i];
                if (char.IsWhiteSpace(c))
                {
                    if (toks.Count > 0)
                        toks[toks.Count - 1].isSpaced = true;
                    i++;
                    continue;
                }
                Token tok = new Token();
                if (IsCjk(c))
                {
                    tok.tokenType = Token.Word;
                    tok.str = c.ToString();
                    i++;
                }
                else if (char.IsLetter(c) || char.IsDigit(c))
                {
                    bool digits = char.IsDigit(c);
                    int start = i;
                    while (i < line.Length && !IsCjk(line[i]) && (digits ? char.IsDigit(line[i])
                        : char.IsLetter(line[i]) || char.GetUnicodeCategory(line[i]) == System.Globalization.UnicodeCategory.NonSpacingMark))
                        i++;
                    tok.tokenType = digits ? Token.Number : Token.Word;
                    tok.str = line.Substring(start, i - start);
                }
                else
                {
                    tok.tokenType = Token.Symbol;
                    tok.chr = c;
                    i++;
                }
                toks.Add(tok);
            }
            return toks;
        }

        static bool IsCjk(char c)
        {
            return (c >= '\u3040' && c <= '\u30FF') || (c >= '\u3400' && c <= '\u4DBF')
                || (c >= '\u4E00' && c <= '\u9FFF') || (c >= '\uF900' && c <= '\uFAFF');
        }

        static bool IsSentenceEnd(Token tok)
        {
            return tok.tokenType == Token.Symbol && ".!?。！？".IndexOf(tok.chr) >= 0;
        }

        static bool IsOpeningQuote(Token tok, bool inQuote)
        {
            return tok.tokenType == Token.Symbol && ("“「『".IndexOf(tok.chr) >= 0 || (tok.chr == '"' && !inQuote));
        }

        static bool IsClosingQuote(Token tok, bool inQuote)
        {
            return tok.tokenType == Token.Symbol && ("”」』".IndexOf(tok.chr) >= 0 || (tok.chr == '"' && inQuote));
        }

        /// <summary>
        /// The text of the first heading, else of the first sentence, else empty.
        /// </summary>
        public string FindTitle()
        {
            Sentence sen = sentences.FirstOrDefault(s => s.isHeading) ?? sentences.FirstOrDefault();
            return sen == null ? string.Empty : sen.ToString().Trim();
        }

        /// <summary>
        /// The words and numbers of the sentences that count under the options.
        /// </summary>
        public int CountWords(EvaluationOptions opts)
        {
            return sentences.Where(opts.Counts).Sum(s => s.tokens.Count(t => t.IsWord));
        }
    }
}
