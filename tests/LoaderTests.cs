/*
 * Runs each loader (DocumentLoaderW2007 for .docx, DocumentLoaderW2003 for .doc,
 * DocumentLoaderPdf) into a fresh DocumentForEval and checks its bool result, the static LastError
 * and, for PDF, BadPasswordError. The sample files must all yield SampleSentences. Other inputs
 * are built at run time in temp files: a minimal Word 97 file through NPOI's POIFS and a PDF
 * through PdfPig's builder. Because LastError and BadPasswordError are static, each test reads
 * them right after the call they describe.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DocDiff;
using iTextSimilarity;
using NPOI.POIFS.FileSystem;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

/// <summary>
/// The files in data/ were made with LibreOffice from one text (a heading, two sentences, a table
/// of two cells and a last line); protected.pdf with qpdf, user password "user-pw".
/// </summary>
public class LoaderTests
{
    /// <summary>
    /// Every sample file must give exactly these sentences. The two table cells come out as
    /// separate sentences between the body and the last line.
    /// </summary>
    static readonly string[] SampleSentences = {
        "Sample Heading", "The quick brown fox jumps over the lazy dog.", "It was a sunny day.",
        "Cell one text.", "Cell two text.", "Last line of the sample."
    };

    static string[] Texts(Document doc)
    {
        return doc.sentences.Select(s => s.ToString().Trim()).ToArray();
    }

    [Fact]
    public void Docx_GivesParagraphsAndTableCellsInOrder()
    {
        var doc = new DocumentForEval();
        // LastError is the assertion message, so a failed load shows the loader's reason.
        Assert.True(DocumentLoaderW2007.LoadFile(doc, "data/sample.docx"), DocumentLoaderW2007.LastError);
        Assert.Equal(SampleSentences, Texts(doc));
        Assert.True(doc.sentences[0].isHeading);
    }

    [Fact]
    public void Doc_GivesTheMainTextOfItsUnicodePieces()
    {
        var doc = new DocumentForEval();
        Assert.True(DocumentLoaderW2003.LoadFile(doc, "data/sample.doc"), DocumentLoaderW2003.LastError);
        Assert.Equal(SampleSentences, Texts(doc));
    }

    /// <summary>
    /// A Word 97 file with one 8-bit piece, written here: FIB, 1Table stream and the text.
    /// </summary>
    static string WriteDoc(string text, int ccpText)
    {
        byte[] chars = Encoding.Latin1.GetBytes(text);
        // The header block fills the first 0x400 bytes, and the text follows it at offset 0x400.
        byte[] word = new byte[0x400 + chars.Length];
        BitConverter.GetBytes((ushort)0xA5EC).CopyTo(word, 0);
        BitConverter.GetBytes((ushort)0xC1).CopyTo(word, 2);
        BitConverter.GetBytes((ushort)0x0200).CopyTo(word, 0x0A);
        BitConverter.GetBytes((ushort)14).CopyTo(word, 0x20);
        BitConverter.GetBytes((ushort)22).CopyTo(word, 0x3E);
        // The caller passes only the main text's length here, so any text beyond it falls outside
        // ccpText.
        BitConverter.GetBytes(ccpText).CopyTo(word, 0x4C);
        BitConverter.GetBytes((ushort)93).CopyTo(word, 0x98);
        BitConverter.GetBytes(0).CopyTo(word, 0x1A2);
        BitConverter.GetBytes(21).CopyTo(word, 0x1A6);
        chars.CopyTo(word, 0x400);

        // The table is 21 bytes, matching the 21 written into the header at 0x1A6. Resizing one
        // means changing the other.
        byte[] table = new byte[21];
        table[0] = 0x02;
        BitConverter.GetBytes(16).CopyTo(table, 1);
        // The piece length covers all written characters, including any text past ccpText.
        BitConverter.GetBytes(chars.Length).CopyTo(table, 9);
        BitConverter.GetBytes(0x400 * 2 | 0x40000000).CopyTo(table, 15);

        var fs = new POIFSFileSystem();
        fs.CreateDocument(new MemoryStream(word), "WordDocument");
        fs.CreateDocument(new MemoryStream(table), "1Table");
        // A unique temp name is used, and the caller deletes the file.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".doc");
        using (var stream = File.Create(path))
            fs.WriteFileSystem(stream);
        return path;
    }

    [Fact]
    public void Doc_ReadsEightBitPiecesAndDropsFieldCodes()
    {
        const string main = "Caf\u00e9 \u0093ok\u0094.\rSee \u0013 HYPERLINK \"x\" \u0014the site\u0015 now.\r";
        // "Footnote text." lies past ccpText and is absent from the expected sentences.
        string path = WriteDoc(main + "Footnote text.\r", main.Length);
        var doc = new DocumentForEval();
        Assert.True(DocumentLoaderW2003.LoadFile(doc, path), DocumentLoaderW2003.LastError);
        // The file is deleted before comparing, so a mismatch in the sentences does not leave it
        // behind.
        File.Delete(path);

        Assert.Equal(new[] { "Café “ok”.", "See the site now." }, Texts(doc));
    }

    [Fact]
    public void Pdf_GivesEachPagesText()
    {
        var doc = new DocumentForEval();
        Assert.True(DocumentLoaderPdf.LoadFile(doc, "data/sample.pdf", string.Empty), DocumentLoaderPdf.LastError);
        Assert.Equal(SampleSentences, Texts(doc));
        Assert.False(DocumentLoaderPdf.BadPasswordError);
    }

    [Fact]
    public void Pdf_JoinsTheWrappedLinesOfAParagraph()
    {
        var builder = new PdfDocumentBuilder();
        var page = builder.AddPage(PageSize.A4);
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        // Lines sit 14 points apart from y = 780. The skipped empty entry leaves a 28-point gap
        // under the title, which separates it from the body. The body lines are joined and then
        // split at sentence ends.
        string[] lines = { "Mills on the River", "", "The old mill stood by", "the river for a hundred", "years. Its wheel turned", "every day." };
        for (int i = 0; i < lines.Length; i++)
            if (lines[i].Length > 0)
                page.AddText(lines[i], 12, new PdfPoint(50, 780 - 14 * i), font);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        File.WriteAllBytes(path, builder.Build());
        var doc = new DocumentForEval();
        Assert.True(DocumentLoaderPdf.LoadFile(doc, path, string.Empty), DocumentLoaderPdf.LastError);
        File.Delete(path);

        Assert.Equal(new[] { "Mills on the River", "The old mill stood by the river for a hundred years.", "Its wheel turned every day." }, Texts(doc));
        Assert.Equal(new[] { true, false, false }, doc.sentences.Select(s => s.isHeading));
    }

    [Fact]
    public void ProtectedPdf_OpensOnlyWithItsPassword()
    {
        // Both the empty and the wrong password must fail with BadPasswordError set and a message.
        foreach (var password in new[] { string.Empty, "wrong" })
        {
            Assert.False(DocumentLoaderPdf.LoadFile(new DocumentForEval(), "data/protected.pdf", password));
            Assert.True(DocumentLoaderPdf.BadPasswordError);
            Assert.NotEmpty(DocumentLoaderPdf.LastError);
        }
        var doc = new DocumentForEval();
        Assert.True(DocumentLoaderPdf.LoadFile(doc, "data/protected.pdf", "user-pw"), DocumentLoaderPdf.LastError);
        // The flag clears on a later successful call, so it reflects only the last load.
        Assert.False(DocumentLoaderPdf.BadPasswordError);
        Assert.Equal(SampleSentences, Texts(doc));
    }

    [Fact]
    public void Loaders_FailWithAMessageOnMissingOrDamagedFiles()
    {
        // The damaged file holds plain text. All three loaders must fail with a message, and the
        // PDF loader must not blame a password.
        string damaged = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
        File.WriteAllText(damaged, "not a document");
        foreach (var path in new[] { "data/missing.file", damaged })
        {
            Assert.False(DocumentLoaderW2007.LoadFile(new DocumentForEval(), path));
            Assert.NotEmpty(DocumentLoaderW2007.LastError);
            Assert.False(DocumentLoaderW2003.LoadFile(new DocumentForEval(), path));
            Assert.NotEmpty(DocumentLoaderW2003.LastError);
            Assert.False(DocumentLoaderPdf.LoadFile(new DocumentForEval(), path, string.Empty));
            Assert.NotEmpty(DocumentLoaderPdf.LastError);
            Assert.False(DocumentLoaderPdf.BadPasswordError);
        }
        File.Delete(damaged);
    }
}
