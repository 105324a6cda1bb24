using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;
using Xunit;

namespace MivaFen.Tests
{
    public class ImagesTests
    {
        static PdfVisualImageCollection DrawSaveAndExtract(params PdfImage[] images)
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            for (int i = 0; i < images.Length; i++)
            {
                page.Graphics.DrawImage(images[i], 50 + 60 * i, 100, 40, 40);
            }
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            PdfPage loaded = new PdfFixedDocument(new MemoryStream(ms.ToArray())).Pages[0];
            return new PdfContentExtractor(loaded).ExtractImages(true);
        }

        // The IHDR size and the unfiltered pixel bytes of a PNG the library wrote.
        static (int width, int height, byte[] pixels) ReadPng(byte[] png)
        {
            int ihdr = 16, idat = Array.IndexOf(png, (byte)'I', 33);
            Assert.Equal("IDAT", System.Text.Encoding.ASCII.GetString(png, idat, 4));
            int length = (png[idat - 4] << 24) | (png[idat - 3] << 16) | (png[idat - 2] << 8) | png[idat - 1];
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(new MemoryStream(png, idat + 4, length), CompressionMode.Decompress))
            {
                z.CopyTo(pixels);
            }
            return ((png[ihdr + 2] << 8) | png[ihdr + 3], (png[ihdr + 6] << 8) | png[ihdr + 7], pixels.ToArray());
        }

        [Fact]
        public void EveryFormatLoadsDrawsAndComesBackOut()
        {
            PdfImage[] images =
            {
                PdfImage.Load(new MemoryStream(TestImages.Jpeg())),
                PdfImage.Load(new MemoryStream(TestImages.Png(2, 1, 2, new byte[] { 255, 0, 0, 0, 0, 255 }))),
                PdfImage.Load(new MemoryStream(TestImages.Gif())),
                PdfImage.Load(new MemoryStream(TestImages.Bmp())),
                PdfImage.Load(new MemoryStream(TestImages.Tiff(2, 1, new byte[] { 0, 255, 0, 0, 0, 255 }))),
            };
            Assert.Equal(new[] { typeof(PdfJpegImage), typeof(PdfPngImage), typeof(PdfGifImage), typeof(PdfBmpImage), typeof(PdfTiffImage) }, images.Select(i => i.GetType()).ToArray());
            Assert.Equal(new[] { 8, 2, 1, 2, 2 }, images.Select(i => i.Width).ToArray());

            PdfVisualImage[] extracted = DrawSaveAndExtract(images).OrderBy(v => v.ImageCorners[0].X).ToArray();

            Assert.Equal(5, extracted.Length);
            // Pixels as decoded from the page: JPEG mid gray, PNG red|blue, GIF palette index 0 (white), BMP rows
            // red,green / blue,white, TIFF green|blue.
            Assert.All(Bytes(extracted[0]), b => Assert.Equal(128, b));
            Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255 }, Bytes(extracted[1]));
            Assert.Equal(PdfColorSpaceType.Indexed, extracted[2].ColorSpace.Type);
            Assert.Equal(new byte[] { 0 }, Bytes(extracted[2]));
            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 255, 255 }, Bytes(extracted[3]));
            Assert.Equal(new byte[] { 0, 255, 0, 0, 0, 255 }, Bytes(extracted[4]));

            MemoryStream png = new MemoryStream();
            extracted[3].Save(png, PdfVisualImageSaveFormat.Png);
            (int width, int height, byte[] pixels) = ReadPng(png.ToArray());
            Assert.Equal((2, 2), (width, height));
            Assert.Equal(new byte[] { 0, 255, 0, 0, 0, 255, 0, 0, 0, 0, 255, 255, 255, 255 }, pixels);
        }

        static byte[] Bytes(PdfVisualImage image)
        {
            MemoryStream ms = new MemoryStream();
            image.Save(ms, PdfVisualImageSaveFormat.Raw);
            return ms.ToArray();
        }
    }
}
