using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NPOI.POIFS.FileSystem;
using NPOI.Util;

namespace iTextSimilarity
{
    /// <summary>
    /// Reads the main text of a Word 97-2003 .doc file into a document: the FIB of the
    /// WordDocument stream names the table stream and the place of the piece table, whose pieces
    /// hold the text as 8-bit (Windows-1252) or UTF-16 characters.
    /// </summary>
    public static class DocumentLoaderW2003
    {
        public static string LastError = string.Empty;

        const ushort WordIdent = 0xA5EC;
        const ushort MinWord97Fib = 0x00C1;
        const ushort FlagEncrypted = 0x0100;
        const ushort FlagWhichTableStream = 0x0200;
        /// <summary>
        /// fcClx is the 34th fc/lcb pair of FibRgFcLcb97.
        /// </summary>
        const int ClxPairIndex = 33;

        public static bool LoadFile(Document doc, string path)
        {
            LastError = string.Empty;
            try
            {
                byte[] word;
                byte[] table;
                using (FileStream stream = File.OpenRead(path))
                {
                    POIFSFileSystem fs = new POIFSFileSystem(stream);
                    word = ReadStream(fs, "WordDocument");
                    if (word.Length < 0x20 || BitConverter.ToUInt16(word, 0) != WordIdent)
                    {
                        LastError = "Not a Word 97-2003 document: " + path;
                        return false;
                    }
                    ushort flags = BitConverter.ToUInt16(word, 0x0A);
                    if (BitConverter.ToUInt16(word, 0x02) < MinWord97Fib)
                    {
                        LastError = "Documents older than Word 97 are not supported: " + path;
                        return false;
                    }
                    if ((flags & FlagEncrypted) != 0)
                    {
                        LastError = "The document is encrypted: " + path;
                        return false;
                    }
                    table = ReadStream(fs, (flags & FlagWhichTableStream) != 0 ? "1Table" : "0Table");
                }
                doc.ParseText(CleanText(ReadMainText(word, table)));
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        static byte[] ReadStream(POIFSFileSystem fs, string name)
        {
            using (DocumentInputStream input = fs.CreateDocumentInputStream(name))
                return IOUtils.ToByteArray(input);
        }

        /// <summary>
        /// The characters of the main text (the first ccpText character positions), piece by
        /// piece.
        /// </summary>
        static string ReadMainText(byte[] word, byte[] table)
        {
            // FibBase (32 bytes), then csw and fibRgW, cslw and fibRgLw, cbRgFcLcb and the fc/lcb
            // pairs.
            int pos = 0x20;
            int csw = BitConverter.ToUInt16(word, pos);
            pos += 2 + csw * 2;
            int cslw = BitConverter.ToUInt16(word, pos);
            int rgLw = pos + 2;
            int ccpText = BitConverter.ToInt32(word, rgLw + 3 * 4);
            pos = rgLw + cslw * 4 + 2 + ClxPairIndex * 8;
            int fcClx = BitConverter.ToInt32(word, pos);
            int lcbClx = BitConverter.ToInt32(word, pos + 4);

            // The Clx is any number of Prc (0x01) followed by one Pcdt (0x02) holding the PlcPcd.
            int clx = fcClx;
            while (clx < fcClx + lcbClx && table[clx] == 0x01)
                clx += 3 + BitConverter.ToUInt16(table, clx + 1);
            if (clx >= fcClx + lcbClx || table[clx] != 0x02)
                throw new InvalidDataException("The piece table of the document is damaged.");
            int lcb = BitConverter.ToInt32(table, clx + 1);
            int plc = clx + 5;
            int pieces = (lcb - 4) / 12;

            Encoding ansi = CodePagesEncodingProvider.Instance.GetEncoding(1252);
            StringBuilder builder = new StringBuilder();
            for (int k = 0; k < pieces; k++)
            {
                int cpStart = BitConverter.ToInt32(table, plc + k * 4);
                int cpEnd = Math.Min(BitConverter.ToInt32(table, plc + (k + 1) * 4), ccpText);
                if (cpStart >= cpEnd)
                    continue;
                uint fc = BitConverter.ToUInt32(table, plc + (pieces + 1) * 4 + k * 8 + 2);
                if ((fc & 0x40000000) != 0)
                    builder.Append(ansi.GetString(word, (int)(fc & 0x3FFFFFFF) / 2, cpEnd - cpStart));
                else
                    builder.Append(Encoding.Unicode.GetString(word, (int)fc, (cpEnd - cpStart) * 2));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Paragraph, cell, line and page marks become line breaks; field codes and other control
        /// characters are dropped, field results kept.
        /// </summary>
        static string CleanText(string text)
        {
            StringBuilder builder = new StringBuilder();
            // One entry a field open at this point: true while in its code, false in its result.
            Stack<bool> fields = new Stack<bool>();
            foreach (char c in text)
            {
                if (c == '\x13')
                    fields.Push(true);
                else if (c == '\x14' && fields.Count > 0)
                {
                    fields.Pop();
                    fields.Push(false);
                }
                else if (c == '\x15' && fields.Count > 0)
                    fields.Pop();
                else if (fields.Contains(true))
                    continue;
                else if (c == '\r' || c == '\x07' || c == '\x0B' || c == '\x0C')
                    builder.Append('\n');
                else if (c >= ' ' || c == '\t')
                    builder.Append(c);
            }
            return builder.ToString();
        }
    }
}
