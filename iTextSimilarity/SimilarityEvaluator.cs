using System.Collections.Generic;
using System.Linq;

namespace iTextSimilarity
{
    /// <summary>
    /// Pairs each sentence of an evaluated document with the sentence of an original that shares
    /// the longest common subsequence of tokens with it, and marks the shared tokens.
    /// </summary>
    public class SimilarityEvaluator
    {
        EvaluationOptions m_opts;

        public SimilarityEvaluator(EvaluationOptions opts)
        {
            m_opts = opts;
        }

        /// <summary>
        /// Returns the number of shared words and numbers in the evaluated document.
        /// </summary>
        public int Evaluate(Document original, Document evaluated)
        {
            int index = m_opts.DocIndex;
            ulong bit = m_opts.SetBit;
            foreach (Sentence sen in original.sentences)
            {
                sen.copiedby = null;
                foreach (Token tok in sen.tokens)
                    tok.commonFlag &= ~bit;
            }
            foreach (Sentence sen in evaluated.sentences)
            {
                sen.similarTo[index] = null;
                sen.SES[index] = null;
                foreach (Token tok in sen.tokens)
                    tok.commonFlag &= ~bit;
            }

            List<Sentence> candidates = original.sentences.Where(m_opts.Counts).ToList();
            int common = 0;
            foreach (Sentence sen in evaluated.sentences.Where(m_opts.Counts))
            {
                int words = sen.tokens.Count(t => t.IsWord);
                Sentence best = null;
                int[,] bestTable = null;
                foreach (Sentence orig in candidates)
                {
                    int[,] table = LcsTable(orig.tokens, sen.tokens);
                    if (bestTable == null || table[0, 0] > bestTable[0, 0])
                    {
                        best = orig;
                        bestTable = table;
                    }
                }
                if (best == null)
                    continue;

                List<Token> matched = new List<Token>();
                List<Token> ses = EditScript(best.tokens, sen.tokens, bestTable, matched);
                int shared = ses.Count(t => t.IsWord && !t.isAdded && !t.isDeleted);
                if (shared == 0 || shared * 2 < words)
                    continue;
                foreach (Token tok in matched)
                    tok.commonFlag |= bit;
                sen.similarTo[index] = best;
                sen.SES[index] = ses;
                best.copiedby = sen;
                common += shared;
            }
            return common;
        }

        /// <summary>
        /// table[i, j] is the length of the longest common subsequence of a[i..] and b[j..].
        /// </summary>
        static int[,] LcsTable(List<Token> a, List<Token> b)
        {
            int[,] table = new int[a.Count + 1, b.Count + 1];
            for (int i = a.Count - 1; i >= 0; i--)
                for (int j = b.Count - 1; j >= 0; j--)
                    table[i, j] = a[i].Matches(b[j]) ? table[i + 1, j + 1] + 1
                        : System.Math.Max(table[i + 1, j], table[i, j + 1]);
            return table;
        }

        /// <summary>
        /// Walks the table from the start: shared tokens go into matched from both sides and a
        /// plain copy into the script, the original's others a deleted copy, the evaluated's
        /// others an added copy.
        /// </summary>
        static List<Token> EditScript(List<Token> a, List<Token> b, int[,] table, List<Token> matched)
        {
            List<Token> ses = new List<Token>();
            int i = 0, j = 0;
            while (i < a.Count || j < b.Count)
            {
                if (i < a.Count && j < b.Count && a[i].Matches(b[j]) && table[i, j] == table[i + 1, j + 1] + 1)
                {
                    matched.Add(a[i]);
                    matched.Add(b[j]);
                    ses.Add(Copy(b[j++]));
                    i++;
                }
                else if (i < a.Count && (j == b.Count || table[i + 1, j] >= table[i, j + 1]))
                {
                    Token tok = Copy(a[i++]);
                    tok.isDeleted = true;
                    ses.Add(tok);
                }
                else
                {
                    Token tok = Copy(b[j++]);
                    tok.isAdded = true;
                    ses.Add(tok);
                }
            }
            return ses;
        }

        static Token Copy(Token tok)
        {
            return new Token { tokenType = tok.tokenType, str = tok.str, chr = tok.chr, isSpaced = tok.isSpaced, carryReturn = tok.carryReturn };
        }
    }
}
