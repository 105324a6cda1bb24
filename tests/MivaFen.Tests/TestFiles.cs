using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Tests
{
    // Small inputs the tests make themselves: documents with one line of text a page, and a PNG image.
    static class TestFiles
    {
        public static readonly string DejaVuSans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        public static MemoryStream Document(params string[] pageTexts)
        {
            var doc = new PdfFixedDocument();
            var font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);
            foreach (var text in pageTexts)
                doc.Pages.Add().Graphics.DrawString(text, font, new PdfBrush(new PdfRgbColor(0, 0, 0)), 50, 50);
            var ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            return ms;
        }

        public static string[] PageTexts(Stream pdf)
        {
            pdf.Position = 0;
            var doc = new PdfFixedDocument(pdf);
            return Enumerable.Range(0, doc.Pages.Count).Select(i => new PdfContentExtractor(doc.Pages[i]).ExtractText().Trim()).ToArray();
        }

        // An 8-bit RGB PNG of one colour.
        public static byte[] Png(int width, int height, byte r, byte g, byte b)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BigEndian(data.Length));
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var c in body)
            {
                crc ^= c;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian((int)~crc));
        }
    }
}
