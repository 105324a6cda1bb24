using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace MivaFen.Tests
{
    // Tiny images written byte by byte, for the image, extraction and flow-document tests.
    static class TestImages
    {
        // 2x2 24-bit BMP, bottom-up rows: red, green / blue, white.
        public static byte[] Bmp() => Bmp(2, 24, new byte[0],
            new byte[] { 255, 0, 0, 255, 255, 255, 0, 0 },  // bottom row: blue, white (BGR) + pad
            new byte[] { 0, 0, 255, 0, 255, 0, 0, 0 });     // top row: red, green

        // 2-pixel-wide BMP; a negative height stores the rows top-down.
        public static byte[] Bmp(int height, int bitsPerPixel, byte[] palette, params byte[][] rows)
        {
            int offset = 54 + palette.Length, size = rows.Sum(r => r.Length);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)'B'); w.Write((byte)'M'); w.Write(offset + size); w.Write(0); w.Write(offset);
            w.Write(40); w.Write(2); w.Write(height); w.Write((short)1); w.Write((short)bitsPerPixel); w.Write(0); w.Write(size);
            w.Write(2835); w.Write(2835); w.Write(palette.Length / 4); w.Write(0);
            w.Write(palette);
            foreach (byte[] row in rows) w.Write(row);
            return ms.ToArray();
        }

        // PNG of the given colour type (0 gray, 2 RGB, 6 RGBA) and 8-bit samples; rows get filter byte 0.
        public static byte[] Png(int width, int height, int colorType, byte[] samples)
        {
            int channels = colorType == 6 ? 4 : colorType == 2 ? 3 : 1;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(samples, y * width * channels, width * channels);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = (byte)colorType;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // GIF with the palette red, green, blue, white. The LZW data sends a clear code before
        // every pixel, so all codes stay 3 bits wide. Optional transparent index and interlacing.
        public static byte[] Gif(int width, int height, byte[] pixels, int transparent = -1, bool interlaced = false)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("GIF89a")); w.Write((short)width); w.Write((short)height); w.Write(new byte[] { 0x81, 0, 0 });
            w.Write(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 255, 255 });
            if (transparent >= 0) w.Write(new byte[] { 0x21, 0xF9, 4, 1, 0, 0, (byte)transparent, 0 });
            w.Write((byte)0x2C); w.Write(0); w.Write((short)width); w.Write((short)height); w.Write((byte)(interlaced ? 0x40 : 0));
            MemoryStream lzw = new MemoryStream();
            int bits = 0, count = 0;
            foreach (int code in pixels.SelectMany(p => new[] { 4, (int)p }).Append(4).Append(5))
            {
                bits |= code << count;
                for (count += 3; count >= 8; count -= 8, bits >>= 8) lzw.WriteByte((byte)bits);
            }
            if (count > 0) lzw.WriteByte((byte)bits);
            w.Write((byte)2); w.Write((byte)lzw.Length); w.Write(lzw.ToArray()); w.Write(new byte[] { 0, 0x3B });
            return ms.ToArray();
        }

        // Little-endian baseline TIFF, uncompressed 8-bit RGB, one strip.
        public static byte[] Tiff(int width, int height, byte[] rgb)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int entries = 10, ifd = 8, bps = ifd + 2 + entries * 12 + 4, data = bps + 6;
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
            w.Write((short)entries);
            void Tag(int tag, int type, int count, int value) => TiffTag(w, tag, type, count, value);
            Tag(256, 3, 1, width); Tag(257, 3, 1, height); Tag(258, 3, 3, bps); Tag(259, 3, 1, 1);
            Tag(262, 3, 1, 2); Tag(273, 4, 1, data); Tag(277, 3, 1, 3); Tag(278, 3, 1, height);
            Tag(279, 4, 1, rgb.Length); Tag(284, 3, 1, 1);
            w.Write(0);
            w.Write((short)8); w.Write((short)8); w.Write((short)8);
            w.Write(rgb);
            return ms.ToArray();
        }

        // One 12-byte IFD entry; a single SHORT value sits in the entry's first two bytes.
        public static void TiffTag(BinaryWriter w, int tag, int type, int count, int value)
        {
            w.Write((short)tag); w.Write((short)type); w.Write(count);
            if (type == 3 && count == 1) { w.Write((short)value); w.Write((short)0); } else w.Write(value);
        }

        // 8x8 baseline YCbCr JPEG, one flat red block: DC values Y -416, Cb -344, Cr +1016
        // (samples 76, 85, 255), DC codes 00 = category 9, 01 = category 10.
        public static byte[] JpegRed() => Jpeg(3, new byte[] { 0, 2 }, new byte[] { 9, 10 }, new byte[] { 0x0B, 0xE1, 0x4E, 0x7F, 0x87 });

        // Baseline JPEG: quantisation all 1s, every component 1x1 on tables 0, AC table holding only end-of-block.
        static byte[] Jpeg(int components, byte[] dcCounts, byte[] dcSymbols, byte[] scan)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[] { 0xFF, 0xD8 });
            ms.Write(new byte[] { 0xFF, 0xDB, 0, 67, 0 }); for (int i = 0; i < 64; i++) ms.WriteByte(1);
            ms.Write(new byte[] { 0xFF, 0xC0, 0, (byte)(8 + 3 * components), 8, 0, 8, 0, 8, (byte)components });
            for (int c = 1; c <= components; c++) ms.Write(new byte[] { (byte)c, 0x11, 0 });
            ms.Write(new byte[] { 0xFF, 0xC4, 0, (byte)(19 + dcSymbols.Length), 0x00 });
            ms.Write(dcCounts); ms.Write(new byte[16 - dcCounts.Length]); ms.Write(dcSymbols);
            ms.Write(new byte[] { 0xFF, 0xC4, 0, 20, 0x10, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            ms.Write(new byte[] { 0xFF, 0xDA, 0, (byte)(6 + 2 * components), (byte)components });
            for (int c = 1; c <= components; c++) ms.Write(new byte[] { (byte)c, 0 });
            ms.Write(new byte[] { 0, 63, 0 });
            ms.Write(scan);
            ms.Write(new byte[] { 0xFF, 0xD9 });
            return ms.ToArray();
        }

        public static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[4];
            BigEndian(head, 0, data.Length);
            s.Write(head);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body);
            BigEndian(head, 0, (int)Crc32(body));
            s.Write(head);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
