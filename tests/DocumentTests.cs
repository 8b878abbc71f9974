/*
 * Checks how DocumentForEval splits pasted text into sentences, how it flags each one as a line
 * end, heading, quotation or reference, and how CountWords totals words under EvaluationOptions.
 * Each test builds a document from one string, then compares the sentence texts through Texts or
 * reads one flag from every sentence.
 */
using System.Linq;
using DocDiff;
using iTextSimilarity;
using Xunit;

public class DocumentTests
{
    /// <summary>
    /// Sentence text is trimmed, so the expected strings carry no surrounding whitespace or line
    /// breaks.
    /// </summary>
    static string[] Texts(Document doc)
    {
        return doc.sentences.Select(s => s.ToString().Trim()).ToArray();
    }

    [Fact]
    public void PastedText_IsSplitIntoSentencesWithTitleAndWordCount()
    {
        var doc = new DocumentForEval("Introduction\nIt rains. Does it?! Yes\n\nThe end.");

        Assert.Equal(new[] { "Introduction", "It rains.", "Does it?!", "Yes", "The end." }, Texts(doc));
        // Only a sentence that ends its line is true: "Introduction", "Yes" before the blank line,
        // and "The end." at the end of the input. "It rains." and "Does it?!" share a line and so
        // are false.
        Assert.Equal(new[] { true, false, false, true, true }, doc.sentences.Select(s => s.carryReturn));
        Assert.Equal("Introduction", doc.FindTitle());
        // Default options give 8: Introduction, It, rains, Does, it, Yes, The, end.
        Assert.Equal(8, doc.CountWords(new EvaluationOptions()));
    }

    [Fact]
    public void Parser_MarksShortLinesWithoutClosingMarkAsHeadings()
    {
        var doc = new DocumentForEval("Chapter 1 Methods\nA short line ends here.\nthis line has far too many words to be taken as any heading\nIt. Two");

        // The first line is short and has no closing mark, so it is a heading. The second ends
        // with a period, and the third has too many words. "Two" also ends its line unmarked, yet
        // it is not a heading because it follows "It." on the same line.
        Assert.Equal(new[] { true, false, false, false, false }, doc.sentences.Select(s => s.isHeading));
    }

    [Fact]
    public void Parser_MarksSentencesThatStartInsideQuotationMarks()
    {
        var doc = new DocumentForEval("He said “Go now.” Then “One. Two.” And \"Three.\" 「四。」五。");

        // Closing quotation marks stay with the sentence they end. The split after "One." falls
        // inside the quotation.
        Assert.Equal(new[] { "He said “Go now.”", "Then “One.", "Two.”", "And \"Three.\"", "「四。」", "五。" }, Texts(doc));
        // Only a sentence that starts inside a quotation is flagged: "Two.”" begins after the
        // quote opened in "Then “One.", and "「四。」" starts with its bracket. A quote that opens
        // mid-sentence does not set the flag.
        Assert.Equal(new[] { false, false, true, false, true, false }, doc.sentences.Select(s => s.isQuotation));
    }

    [Fact]
    public void Parser_MarksEverySentenceAfterAReferencesHeading()
    {
        var doc = new DocumentForEval("Body text.\nReferences:\nSmith, J. Work.\nNotes\n參考文獻\nMore.");

        // There are seven sentences because "Smith, J. Work." splits after "J.". The heading
        // itself is false, and every sentence after it is true, including the later headings.
        Assert.Equal(new[] { false, false, true, true, true, true, true }, doc.sentences.Select(s => s.isReference));
        // "My References" does not open the section, unlike the bare heading, with or without a
        // colon.
        Assert.False(new DocumentForEval("Body text.\nMy References\nSmith.").sentences[2].isReference);
    }

    [Fact]
    public void Parser_CountsEachCjkCharacterAsOneWord()
    {
        var doc = new DocumentForEval("我們今天去東京。ひらがな abc123 ok");

        Assert.Equal(new[] { "我們今天去東京。", "ひらがな abc123 ok" }, Texts(doc));
        // The total is seven Han characters, then four kana, then three for "abc123 ok".
        // Sentence-final 。 adds nothing.
        Assert.Equal(7 + 4 + 3, doc.CountWords(new EvaluationOptions()));
    }

    [Fact]
    public void CountWords_LeavesOutIgnoredQuotedAndReferenceSentencesAsTheOptionsSay()
    {
        var doc = new DocumentForEval("One two three.\n“Four five.”\nReferences\nSix seven.");
        var opts = new EvaluationOptions();

        // By default quotations and references are left out: "One two three." (3) plus the heading
        // "References" (1) gives 4.
        Assert.Equal(4, doc.CountWords(opts));
        opts.IgnoreQuotation = false;
        // Counting quotations adds "Four five." for 6.
        Assert.Equal(6, doc.CountWords(opts));
        opts.IgnoreReference = false;
        // Counting references adds "Six seven." for 8.
        Assert.Equal(8, doc.CountWords(opts));
        doc.sentences[0].isIgnored = true;
        // An ignored sentence drops out whatever the options say: 8 − 3 = 5.
        Assert.Equal(5, doc.CountWords(opts));
    }
}
