/*
 * Blends source pixels into a destination row with the soft-light formula, worked out per channel
 * in double precision and gated by an 8-bit coverage mask. PackageEventArgs covers four layout
 * pairs: packed ARGB int or 4-byte RGBA destinations, each fed by a per-pixel source array or by
 * one solid ARGB colour. Channels are normalised to the range 0 to 1, combined by a three-branch
 * formula, and rounded back to bytes. Alpha is the integer union of the masked source alpha and
 * the old destination alpha. The file also declares two delegate types, one taking a path with its
 * graphics state, fill mode and text flag, and one taking a shading with its graphics state.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields; each method changes only its first array argument and skips any pixel whose
    /// mask byte or masked source alpha is zero.
    /// </summary>
    internal class PackageEventArgs : DiskConverter
    {
        public PackageEventArgs() { }

        /// <summary>
        /// Per-pixel ARGB ints on both sides, with alpha in bits 24 to 31. The mask byte at
        /// idCollection + i weights pixel i, and a 0 leaves that pixel untouched.
        /// </summary>
        internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    byte srcA = (byte)((userDataEnabled[optionsInstance + i] >> 24) & 0xff);
                    byte srcR = (byte)((userDataEnabled[optionsInstance + i] >> 16) & 0xff);
                    byte srcG = (byte)((userDataEnabled[optionsInstance + i] >> 8) & 0xff);
                    byte srcB = (byte)((userDataEnabled[optionsInstance + i]) & 0xff);
                    // Dividing by 65025 (255 * 255) scales each source channel by the mask and
                    // normalises it to 0 to 1 in one step. Example: srcR 255 under mask 128 gives
                    // 32640 / 65025, about 0.502.
                    double Rs = ((double)(srcR * nextVersion[idCollection + i])) / 65025;
                    double Gs = ((double)(srcG * nextVersion[idCollection + i])) / 65025;
                    double Bs = ((double)(srcB * nextVersion[idCollection + i])) / 65025;
                    double As = ((double)(srcA * nextVersion[idCollection + i])) / 65025;
                    // The zero test uses the masked alpha as a double, so any nonzero source alpha
                    // under nonzero coverage goes on to the blend.
                    if (As > 0)
                    {
                        byte dstA = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xff);
                        byte dstR = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xff);
                        byte dstG = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xff);
                        byte dstB = (byte)((syncObjectCollection[nodeInitialized + i]) & 0xff);
                        double Rb = ((double)dstR) / 0xff;
                        double Gb = ((double)dstG) / 0xff;
                        double Bb = ((double)dstB) / 0xff;
                        // A zero destination alpha is replaced by 1/255 so that the Rb / Ab and
                        // Math.Sqrt(Rb / Ab) terms below stay finite.
                        double Ab = (dstA == 0 ? 1 : ((double)dstA)) / 0xff;
                        if (nextVersion[idCollection + i] < 0xff)
                        {
                            // The byte srcA is rescaled by the mask here only for the alpha union
                            // at the end; the colour formulas already use the masked As.
                            srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                        }
                        // Three branches per channel. A source below half its alpha takes this
                        // first form. Otherwise, a backdrop at most an eighth of its alpha takes
                        // the polynomial form, and a brighter one takes the square-root form. The
                        // last two terms of each line add the source where the backdrop is
                        // uncovered and the backdrop where the source is uncovered. Example: an
                        // opaque black source over an opaque backdrop of 0.5 gives 0.5 * (1 + 0.5
                        // * -1) = 0.25.
                        if (2 * Rs < As)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else if (8 * Rb <= Ab)
                        {
                            // The (3 - 8 * Rb / Ab) factor falls from 3 at a zero backdrop to 2 at
                            // the one-eighth boundary, where it meets the expression used above
                            // that boundary.
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As) * (3 - 8 * Rb / Ab)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else
                        {
                            // Example: an opaque white source over an opaque backdrop of 0.5 gives
                            // 0.5 + (0.7071 - 0.5) * 1 = 0.7071.
                            Rb = Rb * As + (Math.Sqrt(Rb / Ab) * Ab - Rb) * (2 * Rs - As) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        if (2 * Gs < As)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else if (8 * Gb <= Ab)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As) * (3 - 8 * Gb / Ab)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else
                        {
                            Gb = Gb * As + (Math.Sqrt(Gb / Ab) * Ab - Gb) * (2 * Gs - As) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        if (2 * Bs < As)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else if (8 * Bb <= Ab)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As) * (3 - 8 * Bb / Ab)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else
                        {
                            Bb = Bb * As + (Math.Sqrt(Bb / Ab) * Ab - Bb) * (2 * Bs - As) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        // Adds 0.5 before the truncating cast to round to nearest; the 0.7071
                        // result above becomes 180.31 + 0.5 and stores 180.
                        dstR = (byte)(Rb * 255 + 0.5);
                        dstG = (byte)(Gb * 255 + 0.5);
                        dstB = (byte)(Bb * 255 + 0.5);
                        // Integer alpha union a + b - a * b / 255 of the masked source alpha and
                        // the old destination alpha.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                        // Repacks the result as alpha, red, green, blue from the high byte down.
                        syncObjectCollection[nodeInitialized + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a solid ARGB colour over ARGB ints: the colour is unpacked once before the loop,
        /// and only the mask varies per pixel.
        /// </summary>
        internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte srcA = (byte)((userDataEnabled >> 24) & 0xff);
            byte srcR = (byte)((userDataEnabled >> 16) & 0xff);
            byte srcG = (byte)((userDataEnabled >> 8) & 0xff);
            byte srcB = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    // The same normalisation as the per-pixel overload, applied to the solid
                    // colour's channels under this pixel's mask byte.
                    double Rs = ((double)(srcR * optionsInstance[nextVersion + i])) / 65025;
                    double Gs = ((double)(srcG * optionsInstance[nextVersion + i])) / 65025;
                    double Bs = ((double)(srcB * optionsInstance[nextVersion + i])) / 65025;
                    double As = ((double)(srcA * optionsInstance[nextVersion + i])) / 65025;
                    if (As > 0)
                    {
                        byte dstA = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xff);
                        byte dstR = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xff);
                        byte dstG = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xff);
                        byte dstB = (byte)((syncObjectCollection[nodeInitialized + i]) & 0xff);
                        double Rb = ((double)dstR) / 0xff;
                        double Gb = ((double)dstG) / 0xff;
                        double Bb = ((double)dstB) / 0xff;
                        // As above, 1/255 keeps the divisions by Ab finite when the destination is
                        // fully transparent.
                        double Ab = (dstA == 0 ? 1 : ((double)dstA)) / 0xff;
                        // A separate maskedA keeps srcA unchanged for later pixels; writing the
                        // scaled alpha back into srcA would compound the mask across the row.
                        byte maskedA = srcA;
                        if (optionsInstance[nextVersion + i] < 0xff)
                        {
                            maskedA = (byte)((maskedA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                        }
                        if (2 * Rs < As)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else if (8 * Rb <= Ab)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As) * (3 - 8 * Rb / Ab)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else
                        {
                            Rb = Rb * As + (Math.Sqrt(Rb / Ab) * Ab - Rb) * (2 * Rs - As) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        if (2 * Gs < As)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else if (8 * Gb <= Ab)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As) * (3 - 8 * Gb / Ab)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else
                        {
                            Gb = Gb * As + (Math.Sqrt(Gb / Ab) * Ab - Gb) * (2 * Gs - As) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        if (2 * Bs < As)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else if (8 * Bb <= Ab)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As) * (3 - 8 * Bb / Ab)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else
                        {
                            Bb = Bb * As + (Math.Sqrt(Bb / Ab) * Ab - Bb) * (2 * Bs - As) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        dstR = (byte)(Rb * 255 + 0.5);
                        dstG = (byte)(Gb * 255 + 0.5);
                        dstB = (byte)(Bb * 255 + 0.5);
                        // Uses maskedA, so a partly covered pixel raises destination alpha less
                        // than a fully covered one.
                        dstA = (byte)(maskedA + dstA - ((maskedA * dstA + 0xff) >> 8));
                        syncObjectCollection[nodeInitialized + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA bytes on both sides, four per pixel in red, green, blue, alpha order. srcA is read
        /// fresh for every pixel, so rescaling it in place affects only that pixel.
        /// </summary>
        internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    byte srcR = userDataEnabled[optionsInstance + (4 * i) + 0];
                    byte srcG = userDataEnabled[optionsInstance + (4 * i) + 1];
                    byte srcB = userDataEnabled[optionsInstance + (4 * i) + 2];
                    byte srcA = userDataEnabled[optionsInstance + (4 * i) + 3];
                    double Rs = ((double)(srcR * nextVersion[idCollection + i])) / 65025;
                    double Gs = ((double)(srcG * nextVersion[idCollection + i])) / 65025;
                    double Bs = ((double)(srcB * nextVersion[idCollection + i])) / 65025;
                    double As = ((double)(srcA * nextVersion[idCollection + i])) / 65025;
                    if (As > 0)
                    {
                        byte dstR = syncObjectCollection[nodeInitialized + (4 * i) + 0];
                        byte dstG = syncObjectCollection[nodeInitialized + (4 * i) + 1];
                        byte dstB = syncObjectCollection[nodeInitialized + (4 * i) + 2];
                        byte dstA = syncObjectCollection[nodeInitialized + (4 * i) + 3];
                        double Rb = ((double)dstR) / 0xff;
                        double Gb = ((double)dstG) / 0xff;
                        double Bb = ((double)dstB) / 0xff;
                        // The same zero-alpha substitution keeps the Rb / Ab and square-root terms
                        // finite.
                        double Ab = (dstA == 0 ? 1 : ((double)dstA)) / 0xff;
                        if (nextVersion[idCollection + i] < 0xff)
                        {
                            srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                        }
                        if (2 * Rs < As)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else if (8 * Rb <= Ab)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As) * (3 - 8 * Rb / Ab)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else
                        {
                            Rb = Rb * As + (Math.Sqrt(Rb / Ab) * Ab - Rb) * (2 * Rs - As) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        if (2 * Gs < As)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else if (8 * Gb <= Ab)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As) * (3 - 8 * Gb / Ab)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else
                        {
                            Gb = Gb * As + (Math.Sqrt(Gb / Ab) * Ab - Gb) * (2 * Gs - As) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        if (2 * Bs < As)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else if (8 * Bb <= Ab)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As) * (3 - 8 * Bb / Ab)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else
                        {
                            Bb = Bb * As + (Math.Sqrt(Bb / Ab) * Ab - Bb) * (2 * Bs - As) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        // The channels are rounded back to bytes and stored in the RGBA positions
                        // they were read from.
                        dstR = (byte)(Rb * 255 + 0.5);
                        dstG = (byte)(Gb * 255 + 0.5);
                        dstB = (byte)(Bb * 255 + 0.5);
                        // The union uses srcA as rescaled by this pixel's mask a few lines
                        // earlier.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                        syncObjectCollection[nodeInitialized + (4 * i) + 0] = dstR;
                        syncObjectCollection[nodeInitialized + (4 * i) + 1] = dstG;
                        syncObjectCollection[nodeInitialized + (4 * i) + 2] = dstB;
                        syncObjectCollection[nodeInitialized + (4 * i) + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a solid ARGB colour onto RGBA bytes, pairing the colour unpacked by bit position
        /// with destination pixels read in byte order.
        /// </summary>
        internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte srcA = (byte)((userDataEnabled >> 24) & 0xff);
            byte srcR = (byte)((userDataEnabled >> 16) & 0xff);
            byte srcG = (byte)((userDataEnabled >> 8) & 0xff);
            byte srcB = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    double Rs = ((double)(srcR * optionsInstance[nextVersion + i])) / 65025;
                    double Gs = ((double)(srcG * optionsInstance[nextVersion + i])) / 65025;
                    double Bs = ((double)(srcB * optionsInstance[nextVersion + i])) / 65025;
                    double As = ((double)(srcA * optionsInstance[nextVersion + i])) / 65025;
                    if (As > 0)
                    {
                        // Destination pixel i starts 4 * i bytes after nodeInitialized, while the
                        // mask advances one byte per pixel.
                        byte dstR = syncObjectCollection[nodeInitialized + (4 * i) + 0];
                        byte dstG = syncObjectCollection[nodeInitialized + (4 * i) + 1];
                        byte dstB = syncObjectCollection[nodeInitialized + (4 * i) + 2];
                        byte dstA = syncObjectCollection[nodeInitialized + (4 * i) + 3];
                        double Rb = ((double)dstR) / 0xff;
                        double Gb = ((double)dstG) / 0xff;
                        double Bb = ((double)dstB) / 0xff;
                        double Ab = (dstA == 0 ? 1 : ((double)dstA)) / 0xff;
                        // Kept separate from srcA for the same reason as in the packed solid
                        // overload: srcA must stay unscaled for the next pixel.
                        byte maskedA = srcA;
                        if (optionsInstance[nextVersion + i] < 0xff)
                        {
                            maskedA = (byte)((maskedA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                        }
                        if (2 * Rs < As)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else if (8 * Rb <= Ab)
                        {
                            Rb = Rb * (As + (1 - Rb / Ab) * (2 * Rs - As) * (3 - 8 * Rb / Ab)) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        else
                        {
                            Rb = Rb * As + (Math.Sqrt(Rb / Ab) * Ab - Rb) * (2 * Rs - As) + Rs * (1 - Ab) + Rb * (1 - As);
                        }
                        if (2 * Gs < As)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else if (8 * Gb <= Ab)
                        {
                            Gb = Gb * (As + (1 - Gb / Ab) * (2 * Gs - As) * (3 - 8 * Gb / Ab)) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        else
                        {
                            Gb = Gb * As + (Math.Sqrt(Gb / Ab) * Ab - Gb) * (2 * Gs - As) + Gs * (1 - Ab) + Gb * (1 - As);
                        }
                        if (2 * Bs < As)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else if (8 * Bb <= Ab)
                        {
                            Bb = Bb * (As + (1 - Bb / Ab) * (2 * Bs - As) * (3 - 8 * Bb / Ab)) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        else
                        {
                            Bb = Bb * As + (Math.Sqrt(Bb / Ab) * Ab - Bb) * (2 * Bs - As) + Bs * (1 - Ab) + Bb * (1 - As);
                        }
                        dstR = (byte)(Rb * 255 + 0.5);
                        dstG = (byte)(Gb * 255 + 0.5);
                        dstB = (byte)(Bb * 255 + 0.5);
                        // Alpha union with the masked alpha, written back as the fourth byte of
                        // the pixel.
                        dstA = (byte)(maskedA + dstA - ((maskedA * dstA + 0xff) >> 8));
                        syncObjectCollection[nodeInitialized + (4 * i) + 0] = dstR;
                        syncObjectCollection[nodeInitialized + (4 * i) + 1] = dstG;
                        syncObjectCollection[nodeInitialized + (4 * i) + 2] = dstB;
                        syncObjectCollection[nodeInitialized + (4 * i) + 3] = dstA;
                    }
                }
            }
        }
    }
}

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Signature for callbacks that receive a GraphicPath, its PdfRenderingGraphicsState, a
    /// PdfFillMode and a flag set for text paths.
    /// </summary>
    internal delegate void DatabaseList(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    /// <summary>
    /// Signature for callbacks that receive a GraphicShading together with its
    /// PdfRenderingGraphicsState.
    /// </summary>
    internal delegate void MemoryEventArgs(GraphicShading sh, PdfRenderingGraphicsState gs);
}
