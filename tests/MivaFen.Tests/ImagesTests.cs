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
            return new PdfContentExtractor(ExtractionTests.Reload(doc).Pages[0]).ExtractImages(true);
        }

        internal static byte[] Bytes(PdfVisualImage image)
        {
            MemoryStream ms = new MemoryStream();
            image.Save(ms, PdfVisualImageSaveFormat.Raw);
            return ms.ToArray();
        }

        // The IHDR size and the inflated IDAT bytes (filter byte + row) of a PNG the library wrote.
        static (int width, int height, byte[] pixels) ReadPng(byte[] png)
        {
            int Int(int at) => (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            MemoryStream idat = new MemoryStream();
            for (int at = 8; at < png.Length; at += 12 + Int(at))
            {
                if (System.Text.Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT")
                {
                    idat.Write(png, at + 8, Int(at));
                }
            }
            idat.Position = 0;
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                z.CopyTo(pixels);
            }
            return (Int(16), Int(20), pixels.ToArray());
        }

        [Fact]
        public void EveryFormatLoadsDrawsAndComesBackOut()
        {
            PdfImage[] images =
            {
                PdfImage.Load(new MemoryStream(TestImages.JpegRed())),
                PdfImage.Load(new MemoryStream(TestImages.Png(2, 1, 2, new byte[] { 255, 0, 0, 0, 0, 255 }))),
                PdfImage.Load(new MemoryStream(TestImages.Gif(2, 1, new byte[] { 3, 1 }))),
                PdfImage.Load(new MemoryStream(TestImages.Bmp())),
                PdfImage.Load(new MemoryStream(TestImages.Tiff(2, 1, new byte[] { 0, 255, 0, 0, 0, 255 }))),
            };
            Assert.Equal(new[] { typeof(PdfJpegImage), typeof(PdfPngImage), typeof(PdfGifImage), typeof(PdfBmpImage), typeof(PdfTiffImage) }, images.Select(i => i.GetType()).ToArray());
            Assert.Equal(new[] { 8, 2, 2, 2, 2 }, images.Select(i => i.Width).ToArray());

            PdfVisualImage[] extracted = DrawSaveAndExtract(images).OrderBy(v => v.ImageCorners[0].X).ToArray();

            Assert.Equal(5, extracted.Length);
            // Pixels as decoded from the page: JPEG red (YCbCr 76, 85, 255), PNG red|blue,
            // GIF palette indexes white|green, BMP rows red,green / blue,white, TIFF green|blue.
            Assert.Equal(Enumerable.Repeat(new byte[] { 254, 0, 0 }, 64).SelectMany(p => p), Bytes(extracted[0]));
            Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255 }, Bytes(extracted[1]));
            Assert.Equal(PdfColorSpaceType.Indexed, extracted[2].ColorSpace.Type);
            Assert.Equal(new byte[] { 3, 1 }, Bytes(extracted[2]));
            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 255, 255 }, Bytes(extracted[3]));
            Assert.Equal(new byte[] { 0, 255, 0, 0, 0, 255 }, Bytes(extracted[4]));

            MemoryStream png = new MemoryStream();
            extracted[3].Save(png, PdfVisualImageSaveFormat.Png);
            (int width, int height, byte[] pixels) = ReadPng(png.ToArray());
            Assert.Equal((2, 2), (width, height));
            Assert.Equal(new byte[] { 0, 255, 0, 0, 0, 255, 0, 0, 0, 0, 255, 255, 255, 255 }, pixels);
        }

        [Fact]
        public void BmpRowOrderAndPaletteAreRead()
        {
            // Top-down 24-bit: red, green / blue, white; bottom-up 1-bit palette: index 1 (white) on top.
            PdfImage topDown = new PdfBmpImage(new MemoryStream(TestImages.Bmp(-2, 24, new byte[0],
                new byte[] { 0, 0, 255, 0, 255, 0, 0, 0 }, new byte[] { 255, 0, 0, 255, 255, 255, 0, 0 })));
            PdfImage paletted = new PdfBmpImage(new MemoryStream(TestImages.Bmp(2, 1, new byte[] { 0, 0, 0, 0, 255, 255, 255, 0 },
                new byte[] { 0x00, 0, 0, 0 }, new byte[] { 0xC0, 0, 0, 0 })));

            PdfVisualImage[] extracted = DrawSaveAndExtract(topDown, paletted).OrderBy(v => v.ImageCorners[0].X).ToArray();

            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 255, 255 }, Bytes(extracted[0]));
            Assert.Equal(PdfColorSpaceType.Indexed, extracted[1].ColorSpace.Type);
            Assert.Equal(new byte[] { 0xC0, 0x00 }, Bytes(extracted[1]));
        }

        [Fact]
        public void GifInterlacedRowsAndTransparentIndex()
        {
            // Rows 0..3 stored in interlace order 0, 2, 1, 3; index 3 transparent.
            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfGifImage(new MemoryStream(TestImages.Gif(1, 4, new byte[] { 0, 2, 1, 3 }, 3, true)))));

            Assert.Equal(new byte[] { 0, 1, 2, 3 }, Bytes(image));
            Assert.Equal(new[] { 3, 3 }, image.ChromaKeyMask);
        }

        [Fact]
        public void PngAlphaBecomesTheSoftMask()
        {
            // Colour type 6: red opaque, blue transparent.
            byte[] rgba = { 255, 0, 0, 255, 0, 0, 255, 0 };
            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfPngImage(new MemoryStream(TestImages.Png(2, 1, 6, rgba)))));

            Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255 }, Bytes(image));
            Assert.Equal(new byte[] { 255, 0 }, Bytes(image.Mask));
        }

        [Fact]
        public void SavedTiffReadsBackWithTheSamePixels()
        {
            PdfImage[] sources = { PdfImage.Load(new MemoryStream(TestImages.Png(2, 1, 0, new byte[] { 0, 255 }))), PdfImage.Load(new MemoryStream(TestImages.Bmp())) };
            foreach (PdfVisualImage image in DrawSaveAndExtract(sources))
            {
                foreach (PdfVisualImageSaveFormat format in new[] { PdfVisualImageSaveFormat.Tiff, PdfVisualImageSaveFormat.TiffLzwCompressed, PdfVisualImageSaveFormat.TiffZipCompressed })
                {
                    MemoryStream tiff = new MemoryStream();
                    image.Save(tiff, format);
                    // Tag 262, PhotometricInterpretation: 1 black is zero (as DeviceGray), 2 RGB.
                    byte[] t = tiff.ToArray();
                    int ifd = BitConverter.ToInt32(t, 4);
                    int entry = Enumerable.Range(0, BitConverter.ToInt16(t, ifd)).Select(i => ifd + 2 + 12 * i).Single(e => BitConverter.ToInt16(t, e) == 262);
                    Assert.Equal(image.ColorSpace.Type == PdfColorSpaceType.Gray ? 1 : 2, BitConverter.ToInt16(t, entry + 8));
                    tiff.Position = 0;
                    Assert.Equal(Bytes(image), Bytes(Assert.Single(DrawSaveAndExtract(new PdfTiffImage(tiff)))));
                }
            }
        }

        [Fact]
        public void UnknownDataIsNoImage()
        {
            Assert.Null(PdfImage.Load(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("not an image at all"))));
        }
    }
}
