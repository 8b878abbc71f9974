/*
 * xUnit tests that build DocumentForEval objects from sample texts, count their words, compare
 * them with SimilarityEvaluator and check the pairs, marks, edit scripts and reports. Each test
 * makes its own documents, so no test depends on another's state.
 */
using System.Linq;
using DocDiff;
using iTextSimilarity;
using NPOI.XWPF.UserModel;
using Xunit;

public class ComparisonTests
{
    const string Evaluated = "The quick brown fox jumps over the lazy dog. Cats sleep all day long.";
    const string Original = "A quick brown fox jumped over the lazy dog. Nothing else matters here.";

    /// <summary>
    /// Pasted or loaded text as MainWindow makes it, with its words counted under the options.
    /// </summary>
    static DocumentForEval Load(string text, EvaluationOptions opts)
    {
        var doc = new DocumentForEval(text);
        doc.Words = doc.CountWords(opts);
        return doc;
    }

    /// <summary>
    /// What CompareDocsButton_Click does below the window.
    /// </summary>
    static void Compare(DocumentForEval doc, DocumentForEval compared, EvaluationOptions opts)
    {
        var evaluator = new SimilarityEvaluator(opts);
        // compared is passed as the original, so pairs and edit scripts land on doc's sentences
        // and copiedby on compared's.
        doc.CommonWords = evaluator.Evaluate(compared, doc);
        // Integer division rounds down, and zero counted words gives 0 instead of dividing by
        // zero; the samples give 7 * 100 / 14 = 50.
        int pct = doc.Words > 0 ? doc.CommonWords * 100 / doc.Words : 0;
        doc.Percentage = pct;
        compared.CommonWords = doc.CommonWords;
        compared.Percentage = pct;
    }

    /// <summary>
    /// The two sample texts loaded and compared under default options.
    /// </summary>
    static (DocumentForEval doc, DocumentForEval compared, EvaluationOptions opts) CompareSamples()
    {
        var opts = new EvaluationOptions();
        var doc = Load(Evaluated, opts);
        var compared = Load(Original, opts);
        Compare(doc, compared, opts);
        return (doc, compared, opts);
    }

    static Token Find(iTextSimilarity.Document doc, string word)
    {
        return doc.sentences.SelectMany(s => s.tokens).First(t => t.str == word);
    }

    [Fact]
    public void Compare_MarksSharedWordsOnBothSidesAndGivesThePercentage()
    {
        var (doc, compared, opts) = CompareSamples();

        // The evaluated sample has 9 + 5 words. Only the first sentence pairs, sharing quick,
        // brown, fox, over, the, lazy and dog; the second shares only the full stop.
        Assert.Equal(14, doc.Words);
        Assert.Equal(7, doc.CommonWords);
        Assert.Equal("50%", doc.Similarity);
        Assert.Equal(opts.SetBit, Find(doc, "quick").commonFlag);
        Assert.Equal(opts.SetBit, Find(compared, "quick").commonFlag);
        Assert.Equal(0UL, Find(doc, "jumps").commonFlag);
        Assert.Equal(0UL, Find(compared, "jumped").commonFlag);
    }

    [Fact]
    public void ClickedSentence_HasItsPairAndTheEditScriptFromTheOriginal()
    {
        var (doc, compared, opts) = CompareSamples();

        var sentence = doc.sentences[0];
        Assert.Same(compared.sentences[0], sentence.similarTo[opts.DocIndex]);
        Assert.Same(sentence, compared.sentences[0].copiedby);
        var script = string.Join(" ", sentence.SES[opts.DocIndex].Select(t =>
            (t.isAdded ? "+" : t.isDeleted ? "-" : "") + (t.str ?? t.chr.ToString())));
        // Where the table ties, the original's token is deleted before the evaluated one is added,
        // hence -A before +The and -jumped before +jumps.
        Assert.Equal("-A +The quick brown fox -jumped +jumps over the lazy dog .", script);
        Assert.Null(doc.sentences[1].similarTo[opts.DocIndex]);
        Assert.Null(compared.sentences[1].copiedby);
    }

    [Fact]
    public void Compare_PairsNoSentenceThatSharesLessThanHalfItsWords()
    {
        var opts = new EvaluationOptions();
        var doc = Load("Dogs bark loudly at night in the city.", opts);
        var compared = Load("Birds sing at night.", opts);

        Compare(doc, compared, opts);

        // "at night" is shared, but 2 words are fewer than half of 8, so nothing is paired or
        // marked.
        Assert.Equal(0, doc.CommonWords);
        Assert.Null(doc.sentences[0].similarTo[opts.DocIndex]);
        Assert.Null(doc.sentences[0].SES[opts.DocIndex]);
        Assert.Equal(0UL, Find(doc, "night").commonFlag);
        Assert.Equal(0UL, Find(compared, "night").commonFlag);
    }

    [Fact]
    public void SecondComparison_LeavesNoPairOrMarkFromTheFirstOriginal()
    {
        var opts = new EvaluationOptions();
        var doc = Load(Evaluated, opts);
        Compare(doc, Load(Original, opts), opts);

        var other = Load("Nothing like it at all.", opts);
        Compare(doc, other, opts);

        // The new original shares only "all" with the second sentence, which is 1 of 5 words.
        // Evaluate's reset of slot DocIndex clears the first comparison's pair, script and bit.
        Assert.Equal(0, doc.CommonWords);
        Assert.All(doc.sentences, s => Assert.Null(s.similarTo[opts.DocIndex]));
        Assert.All(doc.sentences, s => Assert.Null(s.SES[opts.DocIndex]));
        Assert.Equal(0UL, Find(doc, "quick").commonFlag);
    }

    [Fact]
    public void Compare_LeavesOutSentencesThatDoNotCountOnEitherSide()
    {
        const string text = "“The quick brown fox jumps over the lazy dog.” Cats sleep.";
        var opts = new EvaluationOptions();
        var doc = Load(text, opts);
        var compared = Load(text, opts);

        Compare(doc, compared, opts);

        // The opening curly quotation mark makes the first sentence a quotation, which is ignored
        // by default, so only "Cats sleep" counts.
        Assert.Equal(2, doc.Words);
        Assert.Equal(2, doc.CommonWords);
        Assert.Null(doc.sentences[0].similarTo[opts.DocIndex]);

        opts.IgnoreQuotation = false;
        compared.sentences[1].isIgnored = true;
        // Compare uses doc.Words as stored, so the count is redone after the option changes: 9 + 2
        // = 11.
        doc.Words = doc.CountWords(opts);
        Compare(doc, compared, opts);

        // "Cats sleep" has only the quotation left as a candidate and shares no word with it.
        Assert.Equal(9, doc.CommonWords);
        Assert.Same(compared.sentences[0], doc.sentences[0].similarTo[opts.DocIndex]);
        Assert.Null(doc.sentences[1].similarTo[opts.DocIndex]);
    }

    [Fact]
    public void HtmlReport_ShowsTheResultLinksThePairAndMarksSharedWordsRed()
    {
        var (doc, compared, opts) = CompareSamples();

        var html = new CompareTableHtmlBuilder(compared, doc, opts.DocIndex).ToString();

        Assert.Contains(string.Format(DocDiff.Properties.Resources.ResultFmt, 14, 7, 50), html);
        Assert.Contains("<a id='par1' name='par1' href=\"javascript: pair('par1', 'orig1', 'orig_div')\">", html);
        Assert.Contains("<a id='orig1' name='orig1' href=\"javascript: pair('orig1', 'par1', 'par_div')\">", html);
        Assert.Contains("The&nbsp;<span style='color:red'>quick&nbsp;brown&nbsp;fox&nbsp;</span>jumps", html);
        Assert.DoesNotContain("'par2'", html);
    }

    [Fact]
    public void DocxReport_ColoursTheSharedWordsRedInTheTableCell()
    {
        var (doc, compared, opts) = CompareSamples();

        var docx = new XWPFDocument();
        var table = docx.CreateTable(2, 2);
        var cell = table.GetRow(1).GetCell(0);
        new DocxDocumentBuilder(doc).ToXWPFDocument(new DocxTableCellProvider(cell));

        var runs = cell.Paragraphs.SelectMany(p => p.Runs).ToList();
        // The test expects one run per token, 10 + 6, each word's run carrying its following
        // space.
        Assert.Equal(doc.sentences.Sum(s => s.tokens.Count), runs.Count);
        Assert.Equal("FF0000", runs.First(r => r.Text == "quick ").GetColor());
        Assert.Equal("404040", runs.First(r => r.Text == "The ").GetColor());
        Assert.Equal("404040", runs.First(r => r.Text == "Cats ").GetColor());
    }
}
