/*
 * Blends a run of pixels into a destination buffer using the soft-light formula in its
 * premultiplied-alpha form, weighted per pixel by a coverage mask byte. FileContext overrides four
 * DisconnectGroup variants. They differ only in where the source comes from, either a per-pixel
 * array or one packed color, and in how the destination is stored, either packed ints or four
 * bytes per pixel. Every variant runs the same three-branch per-channel formula and the same
 * integer alpha union. Pixels with a zero mask byte, or with zero source alpha after coverage, are
 * left untouched. The file also declares four delegates and two integer enums.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Colorspace;
using MivaFen.Rendering.Core.Image;
using MivaFen.Rendering.Core.Font.TrueType;
using MivaFen.Rendering;
using MivaFen.FontMapping;
using OpenTK;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Supplies the pixel-blending overrides for ConditionLayout and declares no fields of its own.
    /// </summary>
    internal class FileContext : ConditionLayout 
    {
        public FileContext ()
        {
        }

        /// <summary>
        /// Blends count packed source pixels into packed destination pixels. It reads
        /// src[srcOffset+i], dest[destOffset+i] and mask[maskOffset+i] for i from 0 to count-1, so
        /// each array needs that many entries past its offset. Channels pair by bit position: bits
        /// 16, 8 and 0 of src blend into the same bits of dest, and bits 24 hold alpha in both.
        /// </summary>
        internal override void DisconnectGroup(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
            // S, B, G and R hold the destination alpha and the channels at bits 16, 8 and 0. Sc,
            // Rc, Gc and Bc hold the source values for the same positions.
            byte S;
            byte B;
            byte G;
            byte R;
            byte Sc;
            byte Bc;
            byte Gc;
            byte Rc;

            for (int i = 0; i < count; i++) {
                // A zero mask byte means no coverage, so the pixel is skipped and dest keeps its
                // value.
                if (mask [maskOffset + i] != 0) {

                    // The mask after each shift strips the sign bits that >> copies down when the
                    // top byte is 128 or more.
                    Sc = (byte)(src [srcOffset + i] >> 24 & byte.MaxValue);
                    Rc = (byte)(src [srcOffset + i] >> 16 & byte.MaxValue);
                    Gc = (byte)(src [srcOffset + i] >> 8 & byte.MaxValue);
                    Bc = (byte)(src [srcOffset + i] & byte.MaxValue);

                    // Dividing by 65025 (255 × 255) turns channel × coverage into a 0–1 fraction;
                    // e.g. channel 200 under mask 128 gives 25600 / 65025 ≈ 0.394.
                    double Rcm = Rc * mask [maskOffset + i] / 65025.0;
                    double Gcm = Gc * mask [maskOffset + i] / 65025.0;
                    double Bcm = Bc * mask [maskOffset + i] / 65025.0;
                    double Scm = Sc * mask [maskOffset + i] / 65025.0;

                    // Zero source alpha after coverage means nothing is drawn, so neither the
                    // colour nor the alpha of the pixel changes.
                    if (Scm > 0) {

                        S = (byte)(dest [destOffset + i] >> 24 & 255);
                        B = (byte)(dest [destOffset + i] >> 16 & 255);
                        G = (byte)(dest [destOffset + i] >> 8 & 255);
                        R = (byte)(dest [destOffset + i] & 255);

                        // Destination channels become 0–1 fractions, with Rm, Gm and Bm taken from
                        // bits 16, 8 and 0 so each lines up with the Rcm, Gcm or Bcm of the same
                        // position.
                        double Rm = B / 255.0;
                        double Gm = G / 255.0;
                        double Bm = R / 255.0;

                        // A fully transparent destination alpha is read as 255, giving Sm = 1, so
                        // the divisions by Sm below never divide by zero.
                        double Sm = (S == 0 ? 1 : S) / 255.0;

                        if (mask [maskOffset + i] < 255) {
                            // Scales source alpha by coverage in integer form for the final alpha.
                            // (Sc × mask + 255) >> 8 approximates Sc × mask / 255; e.g. Sc 255 and
                            // mask 128 give 32895 >> 8 = 128. Overwriting Sc affects only this
                            // pixel, because the next pass reloads it from src.
                            Sc = (byte)((Sc * mask [maskOffset + i] + 255) >> 8);
                        }

                        // Each channel takes one of three soft-light branches. The first applies
                        // when the covered source channel is under half the covered source alpha,
                        // the second when the destination channel is at most an eighth of its
                        // alpha, and otherwise the square-root branch. Every branch adds the
                        // source-only term Rcm × (1 − Sm) and the destination-only term Rm × (1 −
                        // Scm).
                        if (2 * Rcm < Scm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else if (8 * Rm <= Sm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm) * (3 - 8 * Rm / Sm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else
                            Rm = Rm * Scm + (Math.Sqrt(Rm / Sm) * Sm - Rm) * (2 * Rcm - Scm) + Rcm * (1 - Sm) + Rm * (1 - Scm);

                        if (2 * Gcm < Scm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else if (8 * Gm <= Sm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm) * (3 - 8 * Gm / Sm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else
                            Gm = Gm * Scm + (Math.Sqrt(Gm / Sm) * Sm - Gm) * (2 * Gcm - Scm) + Gcm * (1 - Sm) + Gm * (1 - Scm);


                        if (2 * Bcm < Scm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else if (8 * Bm <= Sm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm) * (3 - 8 * Bm / Sm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else
                            Bm = Bm * Scm + (Math.Sqrt(Bm / Sm) * Sm - Bm) * (2 * Bcm - Scm) + Bcm * (1 - Sm) + Bm * (1 - Scm);


                        // Adding 0.5 before the byte cast rounds to the nearest level instead of
                        // truncating. Each result goes back to the bit position it was read from.
                        B = (byte)(Rm * 255 + 0.5);
                        G = (byte)(Gm * 255 + 0.5);
                        R = (byte)(Bm * 255 + 0.5);

                        // Alpha union Sc + S − Sc × S / 255 in integer form; e.g. Sc 128 over S
                        // 128 gives 256 − (16639 >> 8) = 192. It uses the raw destination alpha,
                        // not the 255 substitute, so over a transparent pixel the result is just
                        // Sc.
                        S = (byte)(Sc + S - ((Sc * S + 255) >> 8));

                        // Repacks with alpha in the top byte, the same layout that was unpacked at
                        // the top of the loop.
                        dest [destOffset + i] = (S << 24) + (B << 16) + (G << 8) + R;
                    }

                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, except that every covered pixel takes its source from
        /// one packed color. That color is unpacked once, before the loop, since it is the same for
        /// every pixel.
        /// </summary>
        internal override void DisconnectGroup(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset) {
            byte S;
            byte B;
            byte G;
            byte R;

            byte Sc = (byte)(color >> 24 & 255);
            byte Rc = (byte)(color >> 16 & 255);
            byte Gc = (byte)(color >> 8 & 255);
            byte Bc = (byte)(color & 255);

            for (int i = 0; i < count; i++) {
                if (mask [maskOffset + i] != 0) {


                    double Rcm = Rc * mask [maskOffset + i] / 65025.0;
                    double Gcm = Gc * mask [maskOffset + i] / 65025.0;
                    double Bcm = Bc * mask [maskOffset + i] / 65025.0;
                    double Scm = Sc * mask [maskOffset + i] / 65025.0;

                    if (Scm > 0) {

                        S = (byte)(dest [destOffset + i] >> 24 & 255);
                        B = (byte)(dest [destOffset + i] >> 16 & 255);
                        G = (byte)(dest [destOffset + i] >> 8 & 255);
                        R = (byte)(dest [destOffset + i] & 255);

                        double Rm = B / 255.0;
                        double Gm = G / 255.0;
                        double Bm = R / 255.0;

                        double Sm = (S == 0 ? 1 : S) / 255.0;

                        // The coverage-scaled alpha goes into Sa rather than Sc because Sc is set
                        // once outside the loop. Overwriting it would compound the scaling from
                        // one pixel to the next.
                        byte Sa = Sc;
                        if (mask [maskOffset + i] < 255) {
                            Sa = (byte)((Sc * mask [maskOffset + i] + 255) >> 8);
                        }


                        if (2 * Rcm < Scm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else if (8 * Rm <= Sm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm) * (3 - 8 * Rm / Sm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else
                            Rm = Rm * Scm + (Math.Sqrt(Rm / Sm) * Sm - Rm) * (2 * Rcm - Scm) + Rcm * (1 - Sm) + Rm * (1 - Scm);

                        if (2 * Gcm < Scm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else if (8 * Gm <= Sm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm) * (3 - 8 * Gm / Sm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else
                            Gm = Gm * Scm + (Math.Sqrt(Gm / Sm) * Sm - Gm) * (2 * Gcm - Scm) + Gcm * (1 - Sm) + Gm * (1 - Scm);


                        if (2 * Bcm < Scm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else if (8 * Bm <= Sm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm) * (3 - 8 * Bm / Sm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else
                            Bm = Bm * Scm + (Math.Sqrt(Bm / Sm) * Sm - Bm) * (2 * Bcm - Scm) + Bcm * (1 - Sm) + Bm * (1 - Scm);

                        B = (byte)(Rm * 255 + 0.5);
                        G = (byte)(Gm * 255 + 0.5);
                        R = (byte)(Bm * 255 + 0.5);

                        // The alpha union uses Sa, the coverage-scaled alpha, with the raw
                        // destination alpha.
                        S = (byte)(Sa + S - ((Sa * S + 255) >> 8));

                        dest [destOffset + i] = (S << 24) + (B << 16) + (G << 8) + R;
                    }

                }
            }
        }


        /// <summary>
        /// Byte-buffer variant in which each pixel is four consecutive bytes at offset + 4 × i,
        /// while the mask still advances one byte per pixel. Source and destination bytes pair by
        /// position, with byte 3 as alpha in both.
        /// </summary>
        internal override void DisconnectGroup(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            byte S;
            byte B;
            byte G;
            byte R;

            byte Sc;
            byte Bc;
            byte Gc;
            byte Rc;

            for (int i = 0; i < count; i++) {
                if (mask [maskOffset + i] != 0) {

                    Rc = src [srcOffset + 4 * i];
                    Gc = src [srcOffset + 4 * i + 1];
                    Bc = src [srcOffset + 4 * i + 2];
                    Sc = src [srcOffset + 4 * i + 3];

                    double Rcm = Rc * mask [maskOffset + i] / 65025.0;
                    double Gcm = Gc * mask [maskOffset + i] / 65025.0;
                    double Bcm = Bc * mask [maskOffset + i] / 65025.0;
                    double Scm = Sc * mask [maskOffset + i] / 65025.0;

                    if (Scm > 0) {

                        // Destination bytes are read in the same order as the source bytes, so
                        // dest byte 0 (B) becomes Rm and blends with src byte 0 (Rcm), and so on.
                        B = dest [destOffset + 4 * i];
                        G = dest [destOffset + 4 * i + 1];
                        R = dest [destOffset + 4 * i + 2];
                        S = dest [destOffset + 4 * i + 3];

                        double Rm = B / 255.0;
                        double Gm = G / 255.0;
                        double Bm = R / 255.0;

                        // As in the packed variant, a zero destination alpha becomes 1.0 here only
                        // to keep the divisions finite.
                        double Sm = (S == 0 ? 1 : S) / 255.0;

                        if (mask [maskOffset + i] < 255) {
                            Sc = (byte)((Sc * mask [maskOffset + i] + 255) >> 8);
                        }


                        if (2 * Rcm < Scm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else if (8 * Rm <= Sm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm) * (3 - 8 * Rm / Sm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else
                            Rm = Rm * Scm + (Math.Sqrt(Rm / Sm) * Sm - Rm) * (2 * Rcm - Scm) + Rcm * (1 - Sm) + Rm * (1 - Scm);

                        if (2 * Gcm < Scm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else if (8 * Gm <= Sm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm) * (3 - 8 * Gm / Sm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else
                            Gm = Gm * Scm + (Math.Sqrt(Gm / Sm) * Sm - Gm) * (2 * Gcm - Scm) + Gcm * (1 - Sm) + Gm * (1 - Scm);

                        if (2 * Bcm < Scm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else if (8 * Bm <= Sm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm) * (3 - 8 * Bm / Sm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else
                            Bm = Bm * Scm + (Math.Sqrt(Bm / Sm) * Sm - Bm) * (2 * Bcm - Scm) + Bcm * (1 - Sm) + Bm * (1 - Scm);

                        B = (byte)(Rm * 255 + 0.5);
                        G = (byte)(Gm * 255 + 0.5);
                        R = (byte)(Bm * 255 + 0.5);

                        S = (byte)(Sc + S - ((Sc * S + 255) >> 8));

                        // Results are written back to the byte positions they were read from, with
                        // alpha in byte 3.
                        dest [destOffset + 4 * i] = B;
                        dest [destOffset + 4 * i + 1] = G;
                        dest [destOffset + 4 * i + 2] = R;
                        dest [destOffset + 4 * i + 3] = S;

                    }

                }
            }
        }

        /// <summary>
        /// Single-color variant for byte buffers. Bits 16, 8 and 0 of the packed color blend into
        /// destination bytes 0, 1 and 2, and its top byte is the alpha set against destination byte
        /// 3.
        /// </summary>
        internal override void DisconnectGroup(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset) {
            byte S;
            byte B;
            byte G;
            byte R;

            byte Sc = (byte)(color >> 24 & 255);
            byte Rc = (byte)(color >> 16 & 255);
            byte Gc = (byte)(color >> 8 & 255);
            byte Bc = (byte)(color & 255);

            for (int i = 0; i < count; i++) {
                if (mask [maskOffset + i] != 0) {


                    double Rcm = Rc * mask [maskOffset + i] / 65025.0;
                    double Gcm = Gc * mask [maskOffset + i] / 65025.0;
                    double Bcm = Bc * mask [maskOffset + i] / 65025.0;
                    double Scm = Sc * mask [maskOffset + i] / 65025.0;

                    if (Scm > 0) {

                        B = dest [destOffset + 4 * i];
                        G = dest [destOffset + 4 * i + 1];
                        R = dest [destOffset + 4 * i + 2];
                        S = dest [destOffset + 4 * i + 3];

                        double Rm = B / 255.0;
                        double Gm = G / 255.0;
                        double Bm = R / 255.0;

                        double Sm = (S == 0 ? 1 : S) / 255.0;


                        // As in the packed single-color overload, Sa keeps Sc intact for the
                        // following pixels.
                        byte Sa = Sc;
                        if (mask [maskOffset + i] < 255) {
                            Sa = (byte)((Sc * mask [maskOffset + i] + 255) >> 8);
                        }


                        if (2 * Rcm < Scm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else if (8 * Rm <= Sm)
                            Rm = Rm * (Scm + (1 - Rm / Sm) * (2 * Rcm - Scm) * (3 - 8 * Rm / Sm)) + Rcm * (1 - Sm) + Rm * (1 - Scm);
                        else
                            Rm = Rm * Scm + (Math.Sqrt(Rm / Sm) * Sm - Rm) * (2 * Rcm - Scm) + Rcm * (1 - Sm) + Rm * (1 - Scm);

                        if (2 * Gcm < Scm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else if (8 * Gm <= Sm)
                            Gm = Gm * (Scm + (1 - Gm / Sm) * (2 * Gcm - Scm) * (3 - 8 * Gm / Sm)) + Gcm * (1 - Sm) + Gm * (1 - Scm);
                        else
                            Gm = Gm * Scm + (Math.Sqrt(Gm / Sm) * Sm - Gm) * (2 * Gcm - Scm) + Gcm * (1 - Sm) + Gm * (1 - Scm);

                        if (2 * Bcm < Scm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else if (8 * Bm <= Sm)
                            Bm = Bm * (Scm + (1 - Bm / Sm) * (2 * Bcm - Scm) * (3 - 8 * Bm / Sm)) + Bcm * (1 - Sm) + Bm * (1 - Scm);
                        else
                            Bm = Bm * Scm + (Math.Sqrt(Bm / Sm) * Sm - Bm) * (2 * Bcm - Scm) + Bcm * (1 - Sm) + Bm * (1 - Scm);

                        B = (byte)(Rm * 255 + 0.5);
                        G = (byte)(Gm * 255 + 0.5);
                        R = (byte)(Bm * 255 + 0.5);

                        // The union takes Sa together with the unsubstituted destination alpha
                        // from byte 3.
                        S = (byte)(Sa + S - ((Sa * S + 255) >> 8));

                        dest [destOffset + 4 * i] = B;
                        dest [destOffset + 4 * i + 1] = G;
                        dest [destOffset + 4 * i + 2] = R;
                        dest [destOffset + 4 * i + 3] = S;

                    }

                }
            }
        }

    }
    /// <summary>
    /// Delegate over a shading and a graphics state. The other three delegates in this file take
    /// only the graphics state.
    /// </summary>
    internal delegate void DatabaseManager(GraphicShading sh, PdfRenderingGraphicsState gs);
    internal delegate void DialogService(PdfRenderingGraphicsState gs);
    internal delegate void DiskLoader(PdfRenderingGraphicsState gs);
    /// <summary>
    /// Four-member enum whose names and values match the first four members of FunctionTable.
    /// </summary>
    internal enum DiskStream
    {
        queryPosition = 0,
        lastFont = 1,
        activeSyncObject = 2,
        previousGenerator = 3
    }
    /// <summary>
    /// Values run contiguously from 0 to 23, and the first four names and values are the same as
    /// DiskStream's.
    /// </summary>
    internal enum FunctionTable
    {
        queryPosition = 0,
        lastFont = 1,
        activeSyncObject = 2,
        previousGenerator = 3,
        firstHandler = 4,
        syncObjectAvailable = 5,
        syncObjectToken = 6,
        uriEnabled = 7,
        nodeCache = 8,
        lastPath = 9,
        wrapperToken = 10,
        lockHandle = 11,
        valuesCount = 12,
        outputSet = 13,
        rootLog = 14,
        managerToken = 15,
        rootCancel = 16,
        nextValues = 17,
        categoryAvailable = 18,
        syncObjectHandle = 19,
        addressCollection = 20,
        windowToken = 21,
        lastCategory = 22,
        currentNames = 23
    }
    internal delegate void NodeConverter(PdfRenderingGraphicsState gs);

}
