/*
 * Reads RGB image samples of 16, 8 or 4 bits per component from the image stream and writes them
 * into the buffer as four-byte entries, with alpha set to zero where a pixel falls inside the
 * chroma key ranges. DeployMenuItem handles one pixel through RegisterResource.
 */
using MivaFen.Content;
using MivaFen.Rendering.Core.PixelProviders;

namespace MivaFen.Render.Xamarin.Android
{
    internal class NodeStack : PixelProvider
    {
        internal NodeStack(PdfVisualImage image)
            : base(image)
        {
        }

        internal override void DeployMenuItem(int x, int y, byte[] buffer, int offset)
        {
            RegisterResource(x, y, 1, buffer, offset);
        }

        internal override void RegisterResource(int x, int y, int count, byte[] buffer, int offset)
        {
            // Holds count RGB triples at one byte per sample, filled by the branch for the image's
            // depth.
            byte[] bits = new byte[3 * count];

            if (image.BitsPerComponent == 16)
            {
                byte[] wideBits = new byte[6 * count];

                // Each pixel spans six bytes, three big-endian 16-bit samples.
                int imageOffset = (y * image.Width + x) * 6;

                image.ImageStream.Position = imageOffset;
                image.ImageStream.Read(wideBits, 0, 6 * count);

                for (int i = 0; i < bits.Length; i++)
                {
                    // Keeps the high byte: 0x12,0x34 gives 4660/256 = 18.
                    bits[i] = (byte)((wideBits[2 * i] * 256 + wideBits[2 * i + 1]) / 256);
                }
            }
            else if (image.BitsPerComponent == 8)
            {
                int imageOffset = (y * image.Width + x) * 3;

                image.ImageStream.Position = imageOffset;
                image.ImageStream.Read(bits, 0, 3 * count);
            }
            else if (image.BitsPerComponent == 4)
            {
                // Rows are padded to whole bytes: width 5 gives (60+7)/8 = 8 bytes.
                int rowLength = (image.Width * 3 * image.BitsPerComponent + 7) / 8;

                // For odd x the byte offset is floored: x=1 gives byte 1, whose high nibble still
                // belongs to pixel 0.
                int imageOffset = (y * rowLength) + ((x * 3) / 2);

                image.ImageStream.Position = imageOffset;
                bool readNext = true;
                int shift = 4;
                int packed = 0;
                int sampleIndex = 0;

                if ((x % 2) == 1)
                {
                    // Starting at -1 reads that leftover nibble without storing it.
                    sampleIndex = -1;
                }

                for (; sampleIndex < bits.Length; sampleIndex++)
                {
                    if (readNext)
                    {
                        packed = image.ImageStream.ReadByte();
                        shift = 4;
                    }

                    if (sampleIndex >= 0)
                    {
                        // Scales 0–15 to 0–255, so 8 becomes 136.
                        bits[sampleIndex] = (byte)((255 * ((packed >> shift) & 15)) / 15);
                    }

                    // A byte is read every other pass, high nibble first, then the low nibble with
                    // shift 0.
                    readNext = !readNext;
                    shift = 0;
                }
            }

            byte alpha = 255;

            int[] chromaKeyMask = image.ChromaKeyMask;

            for (int i = 0; i < count; i++)
            {
                alpha = 255;

                // The mask holds inclusive min/max pairs for R, G and B; a null or shorter mask
                // leaves pixels opaque.
                if ((chromaKeyMask != null) && chromaKeyMask.Length >= 6)
                {
                    if (bits[3 * i] >= chromaKeyMask[0] && bits[3 * i] <= chromaKeyMask[1] && bits[3 * i + 1] >= chromaKeyMask[2] && bits[3 * i + 1] <= chromaKeyMask[3] && bits[3 * i + 2] >= chromaKeyMask[4] && bits[3 * i + 2] <= chromaKeyMask[5])
                    {
                        alpha = 0;
                    }
                }

                buffer[offset + 4 * i] = bits[3 * i];
                buffer[offset + 4 * i + 1] = bits[3 * i + 1];
                buffer[offset + 4 * i + 2] = bits[3 * i + 2];
                buffer[offset + 4 * i + 3] = alpha;
            }
        }
    }
}
