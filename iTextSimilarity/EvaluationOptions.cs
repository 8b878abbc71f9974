namespace iTextSimilarity
{
    /// <summary>
    /// Options shared by counting and comparison.
    /// </summary>
    public class EvaluationOptions
    {
        public bool IgnoreQuotation { get; set; } = true;
        public bool IgnoreReference { get; set; } = true;
        /// <summary>
        /// The comparison slot (0 to 63) that similarTo, SES and commonFlag use.
        /// </summary>
        public int DocIndex { get; set; } = 0;
        public ulong SetBit { get { return 1UL << DocIndex; } }

        /// <summary>
        /// Whether a sentence takes part in counting and comparison.
        /// </summary>
        internal bool Counts(Sentence sentence)
        {
            if (sentence.isIgnored)
                return false;
            if (sentence.isQuotation && IgnoreQuotation)
                return false;
            if (sentence.isReference && IgnoreReference)
                return false;
            return true;
        }
    }
}
