using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace MivaFen.Tests
{
    // Tiny images written byte by byte, for the image, extraction and flow-document tests.
    static class TestImages
    {
        // 2x2 24-bit BMP, bottom-up rows: red, green / blue, white.
        public static byte[] Bmp()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)'B'); w.Write((byte)'M'); w.Write(54 + 16); w.Write(0); w.Write(54);
            w.Write(40); w.Write(2); w.Write(2); w.Write((short)1); w.Write((short)24); w.Write(0); w.Write(16);
            w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
            w.Write(new byte[] { 255, 0, 0, 255, 255, 255, 0, 0 }); // bottom row: blue, white (BGR) + pad
            w.Write(new byte[] { 0, 0, 255, 0, 255, 0, 0, 0 });     // top row: red, green
            return ms.ToArray();
        }

        // PNG of the given colour type (2 = RGB, 0 = gray) and 8-bit samples; rows get filter byte 0.
        public static byte[] Png(int width, int height, int colorType, byte[] samples)
        {
            int channels = colorType == 2 ? 3 : 1;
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

        // 1x1 GIF, one white pixel.
        public static byte[] Gif() => new byte[] {
            0x47, 0x49, 0x46, 0x38, 0x39, 0x61, 1, 0, 1, 0, 0x80, 0, 0, 0xFF, 0xFF, 0xFF, 0, 0, 0,
            0x2C, 0, 0, 0, 0, 1, 0, 1, 0, 0, 0x02, 0x02, 0x44, 0x01, 0, 0x3B };

        // Little-endian baseline TIFF, uncompressed 8-bit RGB, one strip.
        public static byte[] Tiff(int width, int height, byte[] rgb)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int entries = 10, ifd = 8, bps = ifd + 2 + entries * 12 + 4, data = bps + 6;
            w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(ifd);
            w.Write((short)entries);
            void Tag(int tag, int type, int count, int value)
            {
                w.Write((short)tag); w.Write((short)type); w.Write(count);
                if (type == 3 && count == 1) { w.Write((short)value); w.Write((short)0); } else w.Write(value);
            }
            Tag(256, 3, 1, width); Tag(257, 3, 1, height); Tag(258, 3, 3, bps); Tag(259, 3, 1, 1);
            Tag(262, 3, 1, 2); Tag(273, 4, 1, data); Tag(277, 3, 1, 3); Tag(278, 3, 1, height);
            Tag(279, 4, 1, rgb.Length); Tag(284, 3, 1, 1);
            w.Write(0);
            w.Write((short)8); w.Write((short)8); w.Write((short)8);
            w.Write(rgb);
            return ms.ToArray();
        }

        // 8x8 baseline grayscale JPEG of one flat block: every coefficient is 0 (mid gray),
        // one-code Huffman tables (DC category 0, AC end-of-block).
        public static byte[] Jpeg()
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[] { 0xFF, 0xD8 });
            ms.Write(new byte[] { 0xFF, 0xDB, 0, 67, 0 }); for (int i = 0; i < 64; i++) ms.WriteByte(1);
            ms.Write(new byte[] { 0xFF, 0xC0, 0, 11, 8, 0, 8, 0, 8, 1, 1, 0x11, 0 });
            ms.Write(new byte[] { 0xFF, 0xC4, 0, 20, 0x00, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            ms.Write(new byte[] { 0xFF, 0xC4, 0, 20, 0x10, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            ms.Write(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 63, 0 });
            ms.Write(new byte[] { 0x3F, 0xFF, 0xD9 });
            return ms.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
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
