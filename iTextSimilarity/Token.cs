namespace iTextSimilarity
{
    /// <summary>
    /// One token of a sentence: a word, a number, or any other single character.
    /// </summary>
    public class Token
    {
        public const int Word = 1;
        public const int Number = 2;
        public const int Symbol = 3;

        public int tokenType;
        /// <summary>
        /// The text of a Word or Number.
        /// </summary>
        public string str;
        /// <summary>
        /// The character of a Symbol.
        /// </summary>
        public char chr;
        /// <summary>
        /// White space followed the token in the text.
        /// </summary>
        public bool isSpaced;
        /// <summary>
        /// A line break followed the token in the text.
        /// </summary>
        public bool carryReturn;
        /// <summary>
        /// Bit n is set when the token is shared in the comparison of index n.
        /// </summary>
        public ulong commonFlag;
        public object visualObj;
        /// <summary>
        /// Used only on the tokens of an edit script.
        /// </summary>
        public bool isAdded;
        public bool isDeleted;

        internal bool IsWord { get { return tokenType == Word || tokenType == Number; } }

        /// <summary>
        /// Words are compared without case; other tokens by their character.
        /// </summary>
        internal bool Matches(Token other)
        {
            if (tokenType != other.tokenType)
                return false;
            if (IsWord)
                return string.Equals(str, other.str, System.StringComparison.OrdinalIgnoreCase);
            return chr == other.chr;
        }
    }
}
