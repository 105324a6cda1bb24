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
            // 8-bit whose header declares a palette of only two colours, so the file ends well before 256 entries.
            PdfImage shortPalette = new PdfBmpImage(new MemoryStream(TestImages.Bmp(1, 8, new byte[] { 0, 0, 255, 0, 255, 0, 0, 0 },
                new byte[] { 1, 0, 0, 0 })));

            PdfVisualImage[] extracted = DrawSaveAndExtract(topDown, paletted, shortPalette).OrderBy(v => v.ImageCorners[0].X).ToArray();

            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 255, 255 }, Bytes(extracted[0]));
            Assert.Equal(PdfColorSpaceType.Indexed, extracted[1].ColorSpace.Type);
            Assert.Equal(new byte[] { 0xC0, 0x00 }, Bytes(extracted[1]));
            Assert.Equal(new byte[] { 1, 0 }, Bytes(extracted[2]));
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
        public void IccBasedRgbImageWithSoftMaskSavesAsPngWithAlpha()
        {
            // The image of PngAlphaBecomesTheSoftMask in an ICC-based space whose alternate is RGB.
            PdfPngImage source = new PdfPngImage(new MemoryStream(TestImages.Png(2, 1, 6, new byte[] { 255, 0, 0, 255, 0, 0, 255, 0 })));
            source.ColorSpace = new PdfIccColorSpace { IccProfile = new byte[16] };
            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(source));

            MemoryStream png = new MemoryStream();
            image.Save(png, PdfVisualImageSaveFormat.Png);
            Assert.Equal(6, png.ToArray()[25]);
            Assert.Equal(new byte[] { 0, 255, 0, 0, 255, 0, 0, 255, 0 }, ReadPng(png.ToArray()).pixels);
        }

        [Fact]
        public void OneBitIndexedPngTransparencyBecomesTheSoftMask()
        {
            // 3x2, 1-bit indices into black, white; tRNS makes index 0 transparent. Rows 0 1 0 / 1 1 0.
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(new byte[] { 0, 0x40, 0, 0xC0 });
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            void Chunk(string type, byte[] data) => TestImages.Chunk(png, type, data);
            Chunk("IHDR", new byte[] { 0, 0, 0, 3, 0, 0, 0, 2, 1, 3, 0, 0, 0 });
            Chunk("PLTE", new byte[] { 0, 0, 0, 255, 255, 255 });
            Chunk("tRNS", new byte[] { 0 });
            Chunk("IDAT", idat.ToArray());
            Chunk("IEND", new byte[0]);
            png.Position = 0;
            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfPngImage(png)));

            Assert.Equal(new byte[] { 0, 255, 0, 255, 255, 0 }, Bytes(image.Mask));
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
        public void ProgressiveJpegRefinementGrowsANegativeCoefficient()
        {
            // 8x8 gray, quantisation 16, only AC coefficient 1 set to -33: sent as -16 at point
            // transform 1, then a refinement scan whose correction bit is 1.
            byte[] jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 }
                .Concat(Enumerable.Repeat((byte)16, 64))
                .Concat(new byte[] { 0xFF, 0xC2, 0, 11, 8, 0, 8, 0, 8, 1, 1, 0x11, 0 })
                .Concat(new byte[] { 0xFF, 0xC4, 0, 20, 0x00, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 })
                .Concat(new byte[] { 0xFF, 0xC4, 0, 21, 0x10, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x00, 0x05 })
                .Concat(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 0, 0x00, 0x7F })
                .Concat(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 1, 1, 0x01, 0x9F })
                .Concat(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 1, 1, 0x10, 0x7F, 0xFF, 0xD9 }).ToArray();

            byte[] pixels = Bytes(Assert.Single(DrawSaveAndExtract(PdfImage.Load(new MemoryStream(jpeg)))));

            Assert.Equal(new byte[] { 36, 50, 76, 110, 146, 180, 206, 220 }, pixels.Take(8).ToArray());
        }

        [Fact]
        public void UnknownDataIsNoImage()
        {
            Assert.Null(PdfImage.Load(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("not an image at all"))));
        }

        // A one-row image XObject with the given width, bits per component, colour space and samples.
        static Core.Cos.PdfCosStream ImageObject(int width, int bits, Core.Cos.PdfCosName colorSpace, byte[] samples)
        {
            var image = new Core.Cos.PdfCosStream();
            image[Core.PdfNames.Width] = new Core.Cos.PdfCosNumber(width);
            image[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(1);
            image[Core.PdfNames.BitsPerComponent] = new Core.Cos.PdfCosNumber(bits);
            image[Core.PdfNames.ColorSpace] = colorSpace;
            image.InternalStream = new Core.PdfBlockStream(new MemoryStream(samples));
            return image;
        }

        [Fact]
        public void ColorKeyMaskHidesOnlyTheKeyedPixelsWhenDecodedForSpeed()
        {
            // Two RGB pixels; the key [5 15 150 250 0 255] covers the first one only.
            var image = ImageObject(2, 8, Core.PdfNames.DeviceRGB, new byte[] { 10, 200, 30, 200, 10, 30 });
            image[Core.PdfNames.Mask] = new Core.Cos.PdfCosArray(5, 15, 150, 250, 0, 255);

            var decoded = Imaging.PdfImageDecoder.Decode(image, true, false, new Imaging.PdfImageDecoderContext { DecodeForSpeed = true });
            byte[] rgba = ((Core.PdfImageStream)decoded.ImageStream).Strips[0];
            Assert.Equal(new byte[] { 0, 255 }, new[] { rgba[3], rgba[7] });
        }

        [Fact]
        public void GrayAndCmykColorKeysHideOnlyTheKeyedPixelsWhenDecodedForSpeed()
        {
            // 8-bit gray 10, 200 with the key [5 15]; CMYK white, black with the key of no ink (white).
            var gray = ImageObject(2, 8, Core.PdfNames.DeviceGray, new byte[] { 10, 200 });
            gray[Core.PdfNames.Mask] = new Core.Cos.PdfCosArray(5, 15);
            var cmyk = ImageObject(2, 8, Core.PdfNames.DeviceCMYK, new byte[] { 0, 0, 0, 0, 255, 255, 255, 255 });
            cmyk[Core.PdfNames.Mask] = new Core.Cos.PdfCosArray(0, 0, 0, 0, 0, 0, 0, 0);

            foreach (var image in new[] { gray, cmyk })
            {
                var decoded = Imaging.PdfImageDecoder.Decode(image, true, false, new Imaging.PdfImageDecoderContext { DecodeForSpeed = true });
                byte[] rgba = ((Core.PdfImageStream)decoded.ImageStream).Strips[0];
                Assert.Equal(new byte[] { 0, 255 }, new[] { rgba[3], rgba[7] });
            }
        }

        [Fact]
        public void TwoBitGrayWithSoftMaskBecomesRgbaWhenDecodedForSpeed()
        {
            // Three 2-bit gray pixels 0, 1, 3 and a soft mask 255, 128, 0.
            var image = ImageObject(3, 2, Core.PdfNames.DeviceGray, new byte[] { 0x1C });
            image[Core.PdfNames.SMask] = ImageObject(3, 8, Core.PdfNames.DeviceGray, new byte[] { 255, 128, 0 });

            var decoded = Imaging.PdfImageDecoder.Decode(image, true, false, new Imaging.PdfImageDecoderContext { DecodeForSpeed = true });
            Assert.Equal(new byte[] { 0, 0, 0, 255, 85, 85, 85, 128, 255, 255, 255, 0 }, ((Core.PdfImageStream)decoded.ImageStream).Strips[0]);
        }

        [Fact]
        public void SixteenBitRgbWithSoftMaskBecomesRgbaWhenDecodedAligned()
        {
            var image = ImageObject(1, 16, Core.PdfNames.DeviceRGB, new byte[] { 16, 0, 32, 0, 48, 0 });
            image[Core.PdfNames.SMask] = ImageObject(1, 8, Core.PdfNames.DeviceGray, new byte[] { 128 });

            var decoded = Imaging.PdfImageDecoder.Decode(image, true, false, new Imaging.PdfImageDecoderContext { DecodeForSpeed = true, AlignStrideTo4Bytes = true });
            Assert.Equal(new byte[] { 16, 32, 48, 128 }, ((Core.PdfImageStream)decoded.ImageStream).Strips[0]);
        }

        [Fact]
        public void SixteenBitGrayRowsArePaddedOnceWhenDecodedAligned()
        {
            var image = ImageObject(1, 16, Core.PdfNames.DeviceGray, new byte[] { 0xAA, 0, 0xBB, 0 });
            image[Core.PdfNames.Height] = new Core.Cos.PdfCosNumber(2);

            var decoded = Imaging.PdfImageDecoder.Decode(image, true, false, new Imaging.PdfImageDecoderContext { DecodeForSpeed = true, AlignStrideTo4Bytes = true });
            Assert.Equal(new byte[] { 0xAA, 0, 0, 0, 0xBB, 0, 0, 0 }, ((Core.PdfImageStream)decoded.ImageStream).Strips[0]);
        }

        [Fact]
        public void TwoBitGrayColorKeyClearsItsPaletteEntryWhenDecodedForSpeed()
        {
            // Four 2-bit gray pixels 0, 0, 0, 1; the key [1 1] hides value 1.
            var image = ImageObject(4, 2, Core.PdfNames.DeviceGray, new byte[] { 0x01 });
            image[Core.PdfNames.Mask] = new Core.Cos.PdfCosArray(1, 1);

            var decoded = Imaging.PdfImageDecoder.Decode(image, true, false, new Imaging.PdfImageDecoderContext { DecodeForSpeed = true });
            Assert.Equal(new byte[] { 0xFF, 0 }, new[] { decoded.Palette[3], decoded.Palette[7] });
        }

        [Fact]
        public void TiffAlphaOverSeveralStripsStaysInTheSoftMask()
        {
            // 1x2 RGBA TIFF (ExtraSamples 2), one row per strip: one row opaque, the other
            // transparent, in both orders.
            foreach (byte first in new byte[] { 0, 255 })
            {
                byte second = (byte)(255 - first);
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                int entries = 11, ifd = 8, bps = ifd + 2 + entries * 12 + 4, offsets = bps + 8, counts = offsets + 8, data = counts + 8;
                w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
                w.Write((short)entries);
                void Tag(int tag, int type, int count, int value)
                {
                    w.Write((short)tag); w.Write((short)type); w.Write(count);
                    if (type == 3 && count == 1) { w.Write((short)value); w.Write((short)0); } else w.Write(value);
                }
                Tag(256, 3, 1, 1); Tag(257, 3, 1, 2); Tag(258, 3, 4, bps); Tag(259, 3, 1, 1); Tag(262, 3, 1, 2); Tag(273, 4, 2, offsets);
                Tag(277, 3, 1, 4); Tag(278, 3, 1, 1); Tag(279, 4, 2, counts); Tag(284, 3, 1, 1); Tag(338, 3, 1, 2);
                w.Write(0);
                w.Write((short)8); w.Write((short)8); w.Write((short)8); w.Write((short)8);
                w.Write(data); w.Write(data + 4); w.Write(4); w.Write(4);
                w.Write(new byte[] { 255, 0, 0, first, 0, 0, 255, second });
                ms.Position = 0;

                PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfTiffImage(ms)));
                Assert.Equal(new byte[] { 255, 0, 0, 0, 0, 255 }, Bytes(image));
                Assert.Equal(new byte[] { first, second }, Bytes(image.Mask));
            }
        }

        [Fact]
        public void GrayTiffWithAlphaKeepsItsPixels()
        {
            // 2x1 grey + alpha TIFF (ExtraSamples 2), one strip: dark transparent, light opaque.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int entries = 11, ifd = 8, bps = ifd + 2 + entries * 12 + 4, data = bps + 4;
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
            w.Write((short)entries);
            void Tag(int tag, int type, int count, int value) => TestImages.TiffTag(w, tag, type, count, value);
            Tag(256, 3, 1, 2); Tag(257, 3, 1, 1); Tag(258, 3, 2, bps); Tag(259, 3, 1, 1); Tag(262, 3, 1, 1); Tag(273, 4, 1, data);
            Tag(277, 3, 1, 2); Tag(278, 3, 1, 1); Tag(279, 4, 1, 4); Tag(284, 3, 1, 1); Tag(338, 3, 1, 2);
            w.Write(0);
            w.Write((short)8); w.Write((short)8);
            w.Write(new byte[] { 0x40, 0, 0xC0, 255 });
            ms.Position = 0;

            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfTiffImage(ms)));
            Assert.Equal(new byte[] { 0x40, 0xC0 }, Bytes(image));
            Assert.Equal(new byte[] { 0, 255 }, Bytes(image.Mask));
        }

        [Fact]
        public void LittleEndianTiffPaletteIsReadInItsByteOrder()
        {
            // 1x1 8-bit palette TIFF in Intel byte order; entry 0 is red 0x1234, green 0x5678, blue 0x9ABC.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int entries = 10, ifd = 8, map = ifd + 2 + entries * 12 + 4, data = map + 768 * 2;
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
            w.Write((short)entries);
            void Tag(int tag, int type, int count, int value) => TestImages.TiffTag(w, tag, type, count, value);
            Tag(256, 3, 1, 1); Tag(257, 3, 1, 1); Tag(258, 3, 1, 8); Tag(259, 3, 1, 1); Tag(262, 3, 1, 3); Tag(273, 4, 1, data);
            Tag(277, 3, 1, 1); Tag(278, 3, 1, 1); Tag(279, 4, 1, 1); Tag(320, 3, 768, map);
            w.Write(0);
            ushort[] colorMap = new ushort[768];
            colorMap[0] = 0x1234; colorMap[256] = 0x5678; colorMap[512] = 0x9ABC;
            foreach (ushort c in colorMap) w.Write(c);
            w.Write((byte)0);
            ms.Position = 0;

            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfTiffImage(ms)));
            Assert.Equal(new byte[] { 0x12, 0x56, 0x9A }, ((PdfIndexedColorSpace)image.ColorSpace).ColorTable.Take(3).ToArray());
        }

        [Fact]
        public void Ccitt1DTiffWithoutBitsPerSampleLoads()
        {
            // 8x1 CCITT 1D (compression 2) with no BitsPerSample tag, whose default is one bit:
            // a white run of 4 (1011) and a black run of 4 (011); white is zero.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int entries = 8, ifd = 8, data = ifd + 2 + entries * 12 + 4;
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
            w.Write((short)entries);
            void Tag(int tag, int type, int count, int value) => TestImages.TiffTag(w, tag, type, count, value);
            Tag(256, 3, 1, 8); Tag(257, 3, 1, 1); Tag(259, 3, 1, 2); Tag(262, 3, 1, 0);
            Tag(273, 4, 1, data); Tag(277, 3, 1, 1); Tag(278, 3, 1, 1); Tag(279, 4, 1, 1);
            w.Write(0);
            w.Write((byte)0xB6);
            ms.Position = 0;

            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfTiffImage(ms)));
            Assert.Equal(new byte[] { 0x0F }, Bytes(image));
        }

        [Fact]
        public void TiffStripTagsWithTwoShortsAreReadFromTheEntry()
        {
            // 1x2 8-bit grey, one row per strip; StripOffsets and StripByteCounts are two SHORTs each,
            // which sit inside their entries.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int entries = 9, ifd = 8, data = ifd + 2 + entries * 12 + 4;
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
            w.Write((short)entries);
            void Tag(int tag, int type, int count, int value) => TestImages.TiffTag(w, tag, type, count, value);
            Tag(256, 3, 1, 1); Tag(257, 3, 1, 2); Tag(258, 3, 1, 8); Tag(259, 3, 1, 1); Tag(262, 3, 1, 1);
            Tag(273, 3, 2, data | ((data + 1) << 16)); Tag(277, 3, 1, 1); Tag(278, 3, 1, 1); Tag(279, 3, 2, 1 | (1 << 16));
            w.Write(0);
            w.Write(new byte[] { 0x40, 0xC0 });
            ms.Position = 0;

            PdfVisualImage image = Assert.Single(DrawSaveAndExtract(new PdfTiffImage(ms)));
            Assert.Equal(new byte[] { 0x40, 0xC0 }, Bytes(image));
        }

        [Fact]
        public void BmpRunLengthAnd565PixelsAreRead()
        {
            // RLE4 (compression 2): bottom row indices 1, 2, top row 3, 0. 16-bit 5-6-5 bitfields (compression 3): red, green.
            byte[] rle = TestImages.Bmp(2, 4, new byte[64], new byte[] { 2, 0x12, 0, 0 }, new byte[] { 2, 0x30, 0, 0, 0, 1 });
            byte[] rgb565 = TestImages.Bmp(1, 16, new byte[] { 0, 0xF8, 0, 0, 0xE0, 0x07, 0, 0, 0x1F, 0, 0, 0 }, new byte[] { 0x00, 0xF8, 0xE0, 0x07 });
            rle[30] = 2;
            rgb565[30] = 3;

            PdfVisualImage[] extracted = DrawSaveAndExtract(new PdfBmpImage(new MemoryStream(rle)), new PdfBmpImage(new MemoryStream(rgb565)))
                .OrderBy(v => v.ImageCorners[0].X).ToArray();

            Assert.Equal(new byte[] { 0x30, 0x12 }, Bytes(extracted[0]));
            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0 }, Bytes(extracted[1]));
        }

        [Fact]
        public void ThirtyTwoBitBmpTakesItsFourthByteAsAlphaOnlyWhenOneIsSet()
        {
            // Red, green: the fourth byte unused (0) in one file, 255 and 0 in the other.
            byte[] unused = TestImages.Bmp(1, 32, new byte[0], new byte[] { 0, 0, 255, 0, 0, 255, 0, 0 });
            byte[] alpha = TestImages.Bmp(1, 32, new byte[0], new byte[] { 0, 0, 255, 255, 0, 255, 0, 0 });

            PdfVisualImage[] extracted = DrawSaveAndExtract(new PdfBmpImage(new MemoryStream(unused)), new PdfBmpImage(new MemoryStream(alpha)))
                .OrderBy(v => v.ImageCorners[0].X).ToArray();

            Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0 }, Bytes(extracted[0]));
            Assert.Null(extracted[0].Mask);
            Assert.Equal(new byte[] { 255, 0 }, Bytes(extracted[1].Mask));
        }

        [Fact]
        public void GifWhoseCodeTableFillsUpDecodes()
        {
            // 64 x 64 pixels of index 1, one literal code each and no clear code before the end code, so the code table reaches 4096 entries.
            MemoryStream lzw = new MemoryStream();
            int bits = 0, count = 0, size = 3, next = 6;
            for (int i = 0; i < 4096; i++)
            {
                bits |= 1 << count;
                for (count += size; count >= 8; count -= 8, bits >>= 8) lzw.WriteByte((byte)bits);
                if (i > 0 && next < 4096 && ++next == 1 << size && next < 4096) size++;
            }
            bits |= 5 << count;
            for (count += size; count > 0; count -= 8, bits >>= 8) lzw.WriteByte((byte)bits);
            // The helper's header and image descriptor, then the data in sub-blocks of up to 255 bytes.
            byte[] header = TestImages.Gif(64, 64, new byte[0]);
            MemoryStream gif = new MemoryStream();
            gif.Write(header, 0, header.Length - 4);
            byte[] data = lzw.ToArray();
            for (int at = 0; at < data.Length; at += 255)
            {
                gif.WriteByte((byte)Math.Min(255, data.Length - at));
                gif.Write(data, at, Math.Min(255, data.Length - at));
            }
            gif.Write(new byte[] { 0, 0x3B });
            gif.Position = 0;

            Assert.Equal(Enumerable.Repeat((byte)1, 4096), Bytes(Assert.Single(DrawSaveAndExtract(new PdfGifImage(gif)))));
        }

        [Fact]
        public void GifWithoutTrailerLoadsItsFrame()
        {
            // The stream ends after the frame, before the trailer byte.
            byte[] gif = TestImages.Gif(2, 1, new byte[] { 3, 1 });
            System.Threading.Tasks.Task<PdfGifImage> load = System.Threading.Tasks.Task.Run(() => new PdfGifImage(new MemoryStream(gif, 0, gif.Length - 1)));

            Assert.True(load.Wait(10000));
            Assert.Equal(1, load.Result.FrameCount);
        }

        [Fact]
        public void GifCommentBeforeTheFrameIsSkipped()
        {
            // A comment extension whose text holds ';', the trailer byte, sits before the frame.
            byte[] gif = TestImages.Gif(2, 1, new byte[] { 3, 1 });
            byte[] comment = { 0x21, 0xFE, 2, (byte)'a', (byte)';', 0 };

            Assert.Equal(1, new PdfGifImage(new MemoryStream(gif.Take(25).Concat(comment).Concat(gif.Skip(25)).ToArray())).FrameCount);
        }
    }
}
