using System.Collections.Generic;
using System.Text;

namespace iTextSimilarity
{
    /// <summary>
    /// One sentence of a document, with its kind and its pairs in up to 64 comparisons.
    /// </summary>
    public class Sentence
    {
        public const int MaxComparisons = 64;

        public List<Token> tokens = new List<Token>();
        public bool isHeading;
        public bool isQuotation;
        public bool isReference;
        public bool isIgnored;
        /// <summary>
        /// The sentence ends its line.
        /// </summary>
        public bool carryReturn;
        /// <summary>
        /// The paired sentence of the original, one slot per comparison index.
        /// </summary>
        public Sentence[] similarTo = new Sentence[MaxComparisons];
        /// <summary>
        /// The edit script from the paired original sentence to this one, one slot per comparison
        /// index.
        /// </summary>
        public List<Token>[] SES = new List<Token>[MaxComparisons];
        /// <summary>
        /// On an original sentence, the evaluated sentence paired with it.
        /// </summary>
        public Sentence copiedby;
        public object visualObj;
        public int SenID;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (Token tok in tokens)
            {
                if (tok.IsWord)
                    builder.Append(tok.str);
                else
                    builder.Append(tok.chr);
                if (tok.isSpaced)
                    builder.Append(' ');
            }
            return builder.ToString();
        }
    }
}
