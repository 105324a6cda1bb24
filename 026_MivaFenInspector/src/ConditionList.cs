/*
 * Blends a source color into a destination pixel buffer in place, pixel by pixel, under an 8-bit
 * coverage mask, using the screen combination. The four AddProcess overloads cover two destination
 * layouts, one int per pixel or four bytes per pixel, each fed either by a parallel source buffer
 * or by one constant packed color. A pixel is skipped when its mask byte is 0. Below 255 the
 * source is scaled by the mask, and the destination is read and rewritten only when the scaled
 * source alpha byte stays above zero. Color channels become S + D − S·D/255 and alpha becomes Sa +
 * Da − Sa·Da/255.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Overrides only the pixel loops of AssemblyScope and declares no state of its own, so each
    /// call depends only on its arguments and the arrays they name.
    /// </summary>
    internal class ConditionList : AssemblyScope
    {
        public ConditionList()
        { }

        /// <summary>
        /// Source and destination are packed ints whose bits 24–31 act as alpha. x walks
        /// userDataDisposed pixels and offsets activeAddress in the destination, addressSet in the
        /// source and addressMap in the mask by the same amount. A count of 0 or less writes
        /// nothing.
        /// </summary>
        internal override void AddProcess(int[] firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap)
        {
            for (int x = 0; x < userDataDisposed; x += 1)
            {
                // A mask byte of 0 means no coverage, so the destination pixel keeps its value.
                if (queryHeader[addressMap + x] > 0x0000)
                {
                    byte argb_B = (byte)((currentNode[addressSet + x] >> 24) & 0xFF);
                    byte argb_G = (byte)((currentNode[addressSet + x] >> 16) & 0xFF);
                    byte argb_R = (byte)((currentNode[addressSet + x] >> 8) & 0xFF);
                    byte argb_A = (byte)(currentNode[addressSet + x] & 0xFF);

                    // Scales all four source bytes by the mask with rounding, dividing by 256
                    // rather than 255. For example, channel 200 under mask 128 gives
                    // (25600+128)>>8 = 100. Mask 255 bypasses this, so full coverage keeps the
                    // source exact.
                    if (queryHeader[addressMap + x] < 0xFF)
                    {
                        argb_G = (byte)(((argb_G * queryHeader[addressMap + x]) + 0x80) >> 8);
                        argb_R = (byte)(((argb_R * queryHeader[addressMap + x]) + 0x80) >> 8);
                        argb_A = (byte)(((argb_A * queryHeader[addressMap + x]) + 0x80) >> 8);
                        argb_B = (byte)(((argb_B * queryHeader[addressMap + x]) + 0x80) >> 8);
                    }

                    // The test uses the scaled top byte, so a faint source can fall to 0 and leave
                    // the pixel untouched. For example, top byte 1 under mask 100 gives
                    // (100+128)>>8 = 0.
                    if (argb_B > 0x00)
                    {
                        byte argb_b = (byte)((firstContainer[activeAddress + x] >> 24) & 0xFF);
                        byte argb_g = (byte)((firstContainer[activeAddress + x] >> 16) & 0xFF);
                        byte argb_r = (byte)((firstContainer[activeAddress + x] >> 8) & 0xFF);
                        byte argb_a = (byte)(firstContainer[activeAddress + x] & 0xFF);

                        // These complement terms cancel in the sums below. S·Da + S·(255−Da) is
                        // 255·S, and likewise for D, so each channel reduces to (255S + 255D − S·D
                        // + 127)/255, which is the screen blend.
                        byte argb_1_B = (byte)(0xFF - argb_b);
                        byte argb_1_B1 = (byte)(0xFF - argb_B);

                        // For example, S=200 and D=100 give (51000+25500−20000+127)/255 = 222. S +
                        // D − S·D/255 never exceeds 255, so the byte cast does not wrap.
                        argb_g = (byte)(((argb_G * argb_b) + (argb_g * argb_B) - (0x0001 * argb_G * argb_g) + (argb_G * argb_1_B) + (argb_g * argb_1_B1) + 0x7F) / 0xFF);
                        argb_r = (byte)(((argb_R * argb_b) + (argb_r * argb_B) - (0x0001 * argb_R * argb_r) + (argb_R * argb_1_B) + (argb_r * argb_1_B1) + 0x7F) / 0xFF);
                        argb_a = (byte)(((argb_A * argb_b) + (argb_a * argb_B) - (0x0001 * argb_A * argb_a) + (argb_A * argb_1_B) + (argb_a * argb_1_B1) + 0x7F) / 0xFF);
                        
                        // Alpha follows the same union rule. Sa=128 and Da=128 give 256 −
                        // (16384+127)/255 = 256 − 64 = 192, and a fully opaque source always
                        // yields 255.
                        argb_b = (byte)(argb_B + argb_b - (((argb_B * argb_b) + 0x7F) / 0xFF));

                        // Repacks the bytes in the order they were read, so the destination keeps
                        // its layout.
                        firstContainer[activeAddress + x] = (argb_b << 24) | (argb_g << 16) | (argb_r << 8) | argb_a;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the buffer overload, but one packed color applies to every pixel and only
        /// the mask varies. The color is unpacked again on each iteration, so mask scaling never
        /// accumulates across pixels.
        /// </summary>
        internal override void AddProcess(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader)
        {
            for (int x = 0; x < userDataDisposed; x += 1)
            {
                if (addressSet[queryHeader + x] > 0x0000)
                {
                    byte argb_B = (byte)((currentNode >> 24) & 0xFF);
                    byte argb_G = (byte)((currentNode >> 16) & 0xFF);
                    byte argb_R = (byte)((currentNode >> 8) & 0xFF);
                    byte argb_A = (byte)(currentNode & 0xFF);

                    if (addressSet[queryHeader + x] < 0xFF)
                    {
                        argb_G = (byte)(((argb_G * addressSet[queryHeader + x]) + 0x80) >> 8);
                        argb_R = (byte)(((argb_R * addressSet[queryHeader + x]) + 0x80) >> 8);
                        argb_A = (byte)(((argb_A * addressSet[queryHeader + x]) + 0x80) >> 8);
                        argb_B = (byte)(((argb_B * addressSet[queryHeader + x]) + 0x80) >> 8);
                    }

                    if (argb_B > 0x00)
                    {
                        byte argb_b = (byte)((firstContainer[activeAddress + x] >> 24) & 0xFF);
                        byte argb_g = (byte)((firstContainer[activeAddress + x] >> 16) & 0xFF);
                        byte argb_r = (byte)((firstContainer[activeAddress + x] >> 8) & 0xFF);
                        byte argb_a = (byte)(firstContainer[activeAddress + x] & 0xFF);

                        byte argb_1_B = (byte)(0xFF - argb_b);
                        byte argb_1_B1 = (byte)(0xFF - argb_B);

                        argb_g = (byte)(((argb_G * argb_b) + (argb_g * argb_B) - (0x0001 * argb_G * argb_g) + (argb_G * argb_1_B) + (argb_g * argb_1_B1) + 0x7F) / 0xFF);
                        argb_r = (byte)(((argb_R * argb_b) + (argb_r * argb_B) - (0x0001 * argb_R * argb_r) + (argb_R * argb_1_B) + (argb_r * argb_1_B1) + 0x7F) / 0xFF);
                        argb_a = (byte)(((argb_A * argb_b) + (argb_a * argb_B) - (0x0001 * argb_A * argb_a) + (argb_A * argb_1_B) + (argb_a * argb_1_B1) + 0x7F) / 0xFF);
                        
                        argb_b = (byte)(argb_B + argb_b - (((argb_B * argb_b) + 0x7F) / 0xFF));

                        firstContainer[activeAddress + x] = (argb_b << 24) | (argb_g << 16) | (argb_r << 8) | argb_a;
                    }
                }
            }
        }
        
        /// <summary>
        /// Each pixel spans four bytes, stepped by 4·x from activeAddress and addressSet, while the
        /// mask still advances one byte per pixel. Offset 3 plays the alpha role for both the skip
        /// test and the alpha formula, and offsets 0–2 get the screen blend.
        /// </summary>
        internal override void AddProcess(byte[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode, int addressSet, byte[] queryHeader, int addressMap)
        {
            for (int x = 0; x < userDataDisposed; x += 1)
            {
                if (queryHeader[addressMap + x] > 0x0000)
                {
                    byte argb_B = currentNode[addressSet + (4 * x)];
                    byte argb_G = currentNode[addressSet + (4 * x) + 1];
                    byte argb_R = currentNode[addressSet + (4 * x) + 2];
                    byte argb_A = currentNode[addressSet + (4 * x) + 3];

                    if (queryHeader[addressMap + x] < 0xFF)
                    {
                        argb_B = (byte)(((argb_B * queryHeader[addressMap + x]) + 0x80) >> 8);
                        argb_G = (byte)(((argb_G * queryHeader[addressMap + x]) + 0x80) >> 8);
                        argb_R = (byte)(((argb_R * queryHeader[addressMap + x]) + 0x80) >> 8);
                        argb_A = (byte)(((argb_A * queryHeader[addressMap + x]) + 0x80) >> 8);
                    }

                    // Offset 3 of the mask-scaled source decides whether the destination is read
                    // and rewritten at all.
                    if (argb_A > 0x00)
                    {
                        byte argb_b = firstContainer[activeAddress + (4 * x)];
                        byte argb_g = firstContainer[activeAddress + (4 * x) + 1];
                        byte argb_r = firstContainer[activeAddress + (4 * x) + 2];
                        byte argb_a = firstContainer[activeAddress + (4 * x) + 3];

                        byte argb_1_B = (byte)(0xFF - argb_a);
                        byte argb_1_B1 = (byte)(0xFF - argb_A);

                        // The same cancellation holds here with offset-3 bytes as the alphas, so
                        // each color byte is again S + D − S·D/255, rounded.
                        argb_b = (byte)(((argb_B * argb_a) + (argb_b * argb_A) - (0x0001 * argb_B * argb_b) + (argb_B * argb_1_B) + (argb_b * argb_1_B1) + 0x7F) / 0xFF);
                        argb_g = (byte)(((argb_G * argb_a) + (argb_g * argb_A) - (0x0001 * argb_G * argb_g) + (argb_G * argb_1_B) + (argb_g * argb_1_B1) + 0x7F) / 0xFF);
                        argb_r = (byte)(((argb_R * argb_a) + (argb_r * argb_A) - (0x0001 * argb_R * argb_r) + (argb_R * argb_1_B) + (argb_r * argb_1_B1) + 0x7F) / 0xFF);

                        argb_a = (byte)(argb_A + argb_a - (((argb_A * argb_a) + 0x7F) / 0xFF));

                        // Writes all four bytes back in place. The source buffer and the mask are
                        // only read.
                        firstContainer[activeAddress + (4 * x)] = argb_b;
                        firstContainer[activeAddress + (4 * x) + 1] = argb_g;
                        firstContainer[activeAddress + (4 * x) + 2] = argb_r;
                        firstContainer[activeAddress + (4 * x) + 3] = argb_a;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a constant packed color into a four-byte-per-pixel buffer. The color's top byte
        /// acts as alpha and lands at offset 3, while its bits 16–23, 8–15 and 0–7 are blended into
        /// offsets 0, 1 and 2 in that order.
        /// </summary>
        internal override void AddProcess(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader)
        {
            for (int x = 0; x < userDataDisposed; x += 1)
            {
                if (addressSet[queryHeader + x] > 0x0000)
                {
                    byte argb_B = (byte)((currentNode >> 24) & 0xFF);
                    byte argb_G = (byte)((currentNode >> 16) & 0xFF);
                    byte argb_R = (byte)((currentNode >> 8) & 0xFF);
                    byte argb_A = (byte)(currentNode & 0xFF);

                    if (addressSet[queryHeader + x] < 0xFF)
                    {
                        argb_G = (byte)(((argb_G * addressSet[queryHeader + x]) + 0x80) >> 8);
                        argb_R = (byte)(((argb_R * addressSet[queryHeader + x]) + 0x80) >> 8);
                        argb_A = (byte)(((argb_A * addressSet[queryHeader + x]) + 0x80) >> 8);
                        argb_B = (byte)(((argb_B * addressSet[queryHeader + x]) + 0x80) >> 8);
                    }

                    // The skip test uses the color's mask-scaled top byte, the same byte that
                    // later feeds the offset-3 alpha result.
                    if (argb_B > 0x00)
                    {
                        byte argb_b = firstContainer[activeAddress + (4 * x)];
                        byte argb_g = firstContainer[activeAddress + (4 * x) + 1];
                        byte argb_r = firstContainer[activeAddress + (4 * x) + 2];
                        byte argb_a = firstContainer[activeAddress + (4 * x) + 3];

                        // Destination alpha comes from offset 3, so these complements pair the
                        // buffer's fourth byte with the color's top byte and cancel as in the
                        // other overloads.
                        byte argb_1_B = (byte)(0xFF - argb_a);
                        byte argb_1_B1 = (byte)(0xFF - argb_B);

                        argb_b = (byte)(((argb_G * argb_a) + (argb_b * argb_B) - (0x0001 * argb_G * argb_b) + (argb_G * argb_1_B) + (argb_b * argb_1_B1) + 0x7F) / 0xFF);
                        argb_g = (byte)(((argb_R * argb_a) + (argb_g * argb_B) - (0x0001 * argb_R * argb_g) + (argb_R * argb_1_B) + (argb_g * argb_1_B1) + 0x7F) / 0xFF);
                        argb_r = (byte)(((argb_A * argb_a) + (argb_r * argb_B) - (0x0001 * argb_A * argb_r) + (argb_A * argb_1_B) + (argb_r * argb_1_B1) + 0x7F) / 0xFF);

                        // The union of the color's scaled top byte and the existing offset-3 byte,
                        // rounded, becomes the new alpha.
                        argb_a = (byte)(argb_B + argb_a - (((argb_B * argb_a) + 0x7F) / 0xFF));

                        firstContainer[activeAddress + (4 * x)] = argb_b;
                        firstContainer[activeAddress + (4 * x) + 1] = argb_g;
                        firstContainer[activeAddress + (4 * x) + 2] = argb_r;
                        firstContainer[activeAddress + (4 * x) + 3] = argb_a;
                    }
                }
            }
        }
    }
}
