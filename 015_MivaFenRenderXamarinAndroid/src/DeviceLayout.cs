/*
 * Blends source colour into a destination pixel buffer in place, using the premultiplied
 * soft-light formula, with an 8-bit coverage mask weighting each pixel. Each overload walks a run
 * of pixels: it skips pixels whose mask or scaled source alpha is zero, unpacks both colours into
 * 0..1 doubles, picks one of three soft-light branches per channel, and packs the rounded result
 * back. The overloads differ only in buffer layout (packed ARGB ints, 4-byte RGBA, or 3-byte RGB)
 * and in whether the source is a per-pixel array or one constant colour. The enums and delegates
 * after the class are declarations with no logic here.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds no state of its own; each override works only on the arrays and offsets it is given,
    /// so calls can be made in any order.
    /// </summary>
    internal class DeviceLayout : StoreSettings
    {
        public DeviceLayout()
        {
        }

        /// <summary>
        /// Per-pixel source, packed ARGB ints on both sides: firstWindow from currentSession is the
        /// destination, valuesToken from queryInitialized is the source, propStoreHeader from
        /// childWrapper is the mask, and valuesMap pixels are processed. All three arrays must hold
        /// valuesMap entries past their offsets.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            {
                byte sa, ssr, sg, sb, da, dr, dg, db;
                // Each index addresses the same pixel in destination, source and mask, so the
                // three runs advance in lockstep.
                for (int index = 0; index < valuesMap; index++)
                {
                    // A zero mask byte means no coverage, so the destination pixel is left exactly
                    // as it was.
                    if (propStoreHeader[childWrapper + index] != 0)
                    {
                        // Alpha sits in the top byte of the packed int, then red, green and blue
                        // in descending byte order.
                        sa = (byte)((valuesToken[queryInitialized + index] >> 24) & 0xff);

                        ssr = (byte)((valuesToken[queryInitialized + index] >> 16) & 0xff);
                        sg = (byte)((valuesToken[queryInitialized + index] >> 8) & 0xff);
                        sb = (byte)((valuesToken[queryInitialized + index]) & 0xff);
                        // Dividing by 65025 (255 × 255) normalises both the channel and the mask
                        // at once, giving the source already multiplied by coverage; for example
                        // ssr = 128 with mask 255 gives about 0.502, and with mask 128 about
                        // 0.252.
                        double fsr = ((double)ssr * propStoreHeader[childWrapper + index]) / 65025;
                        double fsg = ((double)sg * propStoreHeader[childWrapper + index]) / 65025;
                        double fsb = ((double)sb * propStoreHeader[childWrapper + index]) / 65025;
                        double fsa = ((double)sa * propStoreHeader[childWrapper + index]) / 65025;

                        // A source with zero effective alpha leaves the destination untouched,
                        // which also keeps the formulas from running on an invisible source.
                        if (fsa > 0)
                        {
                            da = (byte)((firstWindow[currentSession + index] >> 24) & 0xff);
                            dr = (byte)((firstWindow[currentSession + index] >> 16) & 0xff);
                            dg = (byte)((firstWindow[currentSession + index] >> 8) & 0xff);
                            db = (byte)((firstWindow[currentSession + index]) & 0xff);
                            // Destination channels are taken as already premultiplied, so they are
                            // only scaled to 0..1 and not divided by alpha here.
                            double fdr = ((double)dr) / 255.0;
                            double fdg = ((double)dg) / 255.0;
                            double fdb = ((double)db) / 255.0;
                            // A zero destination alpha is treated as 1/255 so that the later
                            // divisions by fda never divide by zero.
                            double fda = ((double)((da == 0) ? 1 : da)) / 255.0;

                            // Composite
                            if (propStoreHeader[childWrapper + index] < 255)
                            {
                                // Scales the byte alpha by coverage with rounding, for use only in
                                // the final alpha; at full coverage the step is skipped so sa
                                // stays exact. Example: sa = 200, mask 128 gives (25600 + 255) >>
                                // 8 = 100.
                                sa = (byte)(((sa * propStoreHeader[childWrapper + index]) + 0xff) >> 8);
                            }

                            // First branch, taken when the source channel is less than half its
                            // alpha; it darkens. Example with fsa = fda = 1, fdr = 0.5, fsr =
                            // 0.25: 0.5 × (1 + 0.5 × −0.5) = 0.375, stored as 96.
                            if (2 * fsr < fsa)
                            {
                                fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa)) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }
                            else if (8 * fdr <= fda)
                            {
                                // Second branch, for a light source over a dark destination (8 ×
                                // Cb/Ab ≤ 1), uses the cubic term. Example with alphas 1, fdr =
                                // 0.1, fsr = 1: 0.1 × (1 + 0.9 × 2.2) = 0.298, stored as 76.
                                fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa) * (3 - 8 * fdr / fda)) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }
                            else
                            {
                                // Third branch, for a light source over a lighter destination,
                                // uses the square root. Example with alphas 1, fdr = 0.25, fsr =
                                // 1: 0.25 + (0.5 − 0.25) × 1 = 0.5, stored as 128.
                                fdr = (fdr * fsa + (System.Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsr - fsa) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }

                            // Green runs through the same three branches as red, chosen
                            // independently from its own values.
                            if (2 * fsg < fsa)
                            {
                                fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }
                            else if (8 * fdg <= fda)
                            {
                                fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }
                            else
                            {
                                fdg = (fdg * fsa + (System.Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }

                            // Blue likewise chooses its branch independently, so one pixel can mix
                            // branches across its channels.
                            if (2 * fsb < fsa)
                            {
                                fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }
                            else if (8 * fdb <= fda)
                            {
                                fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }
                            else
                            {
                                fdb = (fdb * fsa + (System.Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }

                            // Adding 0.5 before the cast rounds to the nearest byte instead of
                            // truncating.
                            dr = (byte)(fdr * 255 + 0.5);
                            dg = (byte)(fdg * 255 + 0.5);
                            db = (byte)(fdb * 255 + 0.5);
                            // Result alpha is the union sa + da − sa·da/255, computed in integers
                            // with a rounding bias. Example: sa = 100, da = 200 gives 100 + 200 −
                            // 79 = 221.
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            // Repacks in the same ARGB byte order it was read in; an alpha of 128
                            // or more makes the int negative, which still holds the intended bits.
                            firstWindow[currentSession + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form for packed ARGB ints: valuesToken is one ARGB colour applied to
        /// every pixel, queryInitialized from propStoreHeader is the mask, and firstWindow from
        /// currentSession is the destination for valuesMap pixels.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte sa, da, dr, dg, db;

            // The colour is unpacked once outside the loop because it is the same for every pixel.
            byte valuesTokena = (byte)((valuesToken >> 24) & 0xff);
            byte valuesTokenr = (byte)((valuesToken >> 16) & 0xff);
            byte valuesTokeng = (byte)((valuesToken >> 8) & 0xff);
            byte valuesTokenb = (byte)((valuesToken) & 0xff);

            for (int index = 0; index < valuesMap; index++)
            {
                if (queryInitialized[propStoreHeader + index] != 0)
                {
                    // Same 65025 normalisation as the per-pixel form, here applying only the mask
                    // to the fixed colour.
                    double fsr = ((double)valuesTokenr * queryInitialized[propStoreHeader + index]) / 65025;
                    double fsg = ((double)valuesTokeng * queryInitialized[propStoreHeader + index]) / 65025;
                    double fsb = ((double)valuesTokenb * queryInitialized[propStoreHeader + index]) / 65025;
                    double fsa = ((double)valuesTokena * queryInitialized[propStoreHeader + index]) / 65025;

                    if (fsa > 0)
                    {
                        da = (byte)((firstWindow[currentSession + index] >> 24) & 0xff);
                        dr = (byte)((firstWindow[currentSession + index] >> 16) & 0xff);
                        dg = (byte)((firstWindow[currentSession + index] >> 8) & 0xff);
                        db = (byte)((firstWindow[currentSession + index]) & 0xff);
                        double fdr = ((double)dr) / 255.0;
                        double fdg = ((double)dg) / 255.0;
                        double fdb = ((double)db) / 255.0;
                        double fda = ((double)((da == 0) ? 1 : da)) / 255.0;

                        // Composite
                        sa = valuesTokena;
                        // sa was reset to the colour's own alpha just before this, so the coverage
                        // scaling from one pixel never carries over to the next.
                        if (queryInitialized[propStoreHeader + index] < 255)
                        {
                            sa = (byte)(((sa * queryInitialized[propStoreHeader + index]) + 0xff) >> 8);
                        }

                        // Same three-branch soft-light choice per channel as the per-pixel ARGB
                        // overload.
                        if (2 * fsr < fsa)
                        {
                            fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa)) + fsr * (1 - fda) + fdr * (1 - fsa));
                        }
                        else if (8 * fdr <= fda)
                        {
                            fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa) * (3 - 8 * fdr / fda)) + fsr * (1 - fda) + fdr * (1 - fsa));
                        }
                        else
                        {
                            fdr = (fdr * fsa + (System.Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsr - fsa) + fsr * (1 - fda) + fdr * (1 - fsa));
                        }

                        if (2 * fsg < fsa)
                        {
                            fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa));
                        }
                        else if (8 * fdg <= fda)
                        {
                            fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa));
                        }
                        else
                        {
                            fdg = (fdg * fsa + (System.Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa));
                        }

                        if (2 * fsb < fsa)
                        {
                            fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa));
                        }
                        else if (8 * fdb <= fda)
                        {
                            fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa));
                        }
                        else
                        {
                            fdb = (fdb * fsa + (System.Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa));
                        }

                        // Rounds each channel to the nearest byte before repacking.
                        dr = (byte)(fdr * 255 + 0.5);
                        dg = (byte)(fdg * 255 + 0.5);
                        db = (byte)(fdb * 255 + 0.5);
                        // Alpha union uses the mask-scaled sa and the destination's stored alpha,
                        // not the 1/255 substitute used in the division.
                        da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        firstWindow[currentSession + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel source for byte buffers in R, G, B, A order, four bytes per pixel; offsets
        /// count bytes for the colour arrays but pixels for the mask.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            {
                byte sa, ssr, sg, sb, da, dr, dg, db;
                for (int index = 0; index < valuesMap; index++)
                {
                    if (propStoreHeader[childWrapper + index] != 0)
                    {
                        // Source bytes for pixel index start at queryInitialized + 4 × index, read
                        // in R, G, B, A order.
                        ssr = valuesToken[queryInitialized + 4 * index];
                        sg = valuesToken[queryInitialized + 4 * index + 1];
                        sb = valuesToken[queryInitialized + 4 * index + 2];
                        sa = valuesToken[queryInitialized + 4 * index + 3];
                        // Mask scaling is identical to the packed-int form; only the way the bytes
                        // are read differs.
                        double fsr = ((double)ssr * propStoreHeader[childWrapper + index]) / 65025;
                        double fsg = ((double)sg * propStoreHeader[childWrapper + index]) / 65025;
                        double fsb = ((double)sb * propStoreHeader[childWrapper + index]) / 65025;
                        double fsa = ((double)sa * propStoreHeader[childWrapper + index]) / 65025;

                        if (fsa > 0)
                        {
                            // Destination uses the same four-byte R, G, B, A layout as the source.
                            dr = firstWindow[currentSession + 4 * index];
                            dg = firstWindow[currentSession + 4 * index + 1];
                            db = firstWindow[currentSession + 4 * index + 2];
                            da = firstWindow[currentSession + 4 * index + 3];
                            double fdr = ((double)dr) / 255.0;
                            double fdg = ((double)dg) / 255.0;
                            double fdb = ((double)db) / 255.0;
                            double fda = ((double)((da == 0) ? 1 : da)) / 255.0;

                            // Composite
                            if (propStoreHeader[childWrapper + index] < 255)
                            {
                                // Coverage-scaled alpha feeds only the final alpha, as in the
                                // packed form.
                                sa = (byte)(((sa * propStoreHeader[childWrapper + index]) + 0xff) >> 8);
                            }

                            // Same soft-light branch selection, applied channel by channel.
                            if (2 * fsr < fsa)
                            {
                                fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa)) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }
                            else if (8 * fdr <= fda)
                            {
                                fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa) * (3 - 8 * fdr / fda)) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }
                            else
                            {
                                fdr = (fdr * fsa + (System.Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsr - fsa) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }

                            if (2 * fsg < fsa)
                            {
                                fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }
                            else if (8 * fdg <= fda)
                            {
                                fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }
                            else
                            {
                                fdg = (fdg * fsa + (System.Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }

                            if (2 * fsb < fsa)
                            {
                                fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }
                            else if (8 * fdb <= fda)
                            {
                                fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }
                            else
                            {
                                fdb = (fdb * fsa + (System.Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }

                            // Results are rounded to bytes and written back in the same R, G, B, A
                            // positions they were read from.
                            dr = (byte)(fdr * 255 + 0.5);
                            dg = (byte)(fdg * 255 + 0.5);
                            db = (byte)(fdb * 255 + 0.5);
                            // Alpha union, as in the other overloads.
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            firstWindow[currentSession + 4 * index] = dr;
                            firstWindow[currentSession + 4 * index + 1] = dg;
                            firstWindow[currentSession + 4 * index + 2] = db;
                            firstWindow[currentSession + 4 * index + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form for four-byte R, G, B, A destinations; the colour still arrives
        /// packed as an ARGB int and is split into bytes once.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte sa, da, dr, dg, db;

            byte valuesTokena = (byte)((valuesToken >> 24) & 0xff);
            byte valuesTokenr = (byte)((valuesToken >> 16) & 0xff);
            byte valuesTokeng = (byte)((valuesToken >> 8) & 0xff);
            byte valuesTokenb = (byte)((valuesToken) & 0xff);

            for (int index = 0; index < valuesMap; index++)
            {
                // Pixels with no coverage are skipped, leaving their four bytes unchanged.
                if (queryInitialized[propStoreHeader + index] != 0)
                {
                    double fsr = ((double)valuesTokenr * queryInitialized[propStoreHeader + index]) / 65025;
                    double fsg = ((double)valuesTokeng * queryInitialized[propStoreHeader + index]) / 65025;
                    double fsb = ((double)valuesTokenb * queryInitialized[propStoreHeader + index]) / 65025;
                    double fsa = ((double)valuesTokena * queryInitialized[propStoreHeader + index]) / 65025;

                    if (fsa > 0)
                    {
                        // Destination is read as four bytes per pixel even though the colour came
                        // in as ARGB.
                        dr = firstWindow[currentSession + 4 * index];
                        dg = firstWindow[currentSession + 4 * index + 1];
                        db = firstWindow[currentSession + 4 * index + 2];
                        da = firstWindow[currentSession + 4 * index + 3];
                        double fdr = ((double)dr) / 255.0;
                        double fdg = ((double)dg) / 255.0;
                        double fdb = ((double)db) / 255.0;
                        double fda = ((double)((da == 0) ? 1 : da)) / 255.0;

                        // Composite
                        sa = valuesTokena;
                        if (queryInitialized[propStoreHeader + index] < 255)
                        {
                            // Scales the per-pixel copy of the colour's alpha; full coverage keeps
                            // it exact.
                            sa = (byte)(((sa * queryInitialized[propStoreHeader + index]) + 0xff) >> 8);
                        }

                        // Three-branch soft-light per channel, as in the other overloads.
                        if (2 * fsr < fsa)
                        {
                            fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa)) + fsr * (1 - fda) + fdr * (1 - fsa));
                        }
                        else if (8 * fdr <= fda)
                        {
                            fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa) * (3 - 8 * fdr / fda)) + fsr * (1 - fda) + fdr * (1 - fsa));
                        }
                        else
                        {
                            fdr = (fdr * fsa + (System.Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsr - fsa) + fsr * (1 - fda) + fdr * (1 - fsa));
                        }

                        if (2 * fsg < fsa)
                        {
                            fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa));
                        }
                        else if (8 * fdg <= fda)
                        {
                            fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa));
                        }
                        else
                        {
                            fdg = (fdg * fsa + (System.Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa));
                        }

                        if (2 * fsb < fsa)
                        {
                            fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa));
                        }
                        else if (8 * fdb <= fda)
                        {
                            fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa));
                        }
                        else
                        {
                            fdb = (fdb * fsa + (System.Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa));
                        }

                        dr = (byte)(fdr * 255 + 0.5);
                        dg = (byte)(fdg * 255 + 0.5);
                        db = (byte)(fdb * 255 + 0.5);
                        da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                        // Writes back in R, G, B, A order at four bytes per pixel.
                        firstWindow[currentSession + 4 * index] = dr;
                        firstWindow[currentSession + 4 * index + 1] = dg;
                        firstWindow[currentSession + 4 * index + 2] = db;
                        firstWindow[currentSession + 4 * index + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel source of four-byte R, G, B, A blended into a three-byte R, G, B destination
        /// with no alpha channel, weighted by the mask.
        /// </summary>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            {
                byte sa, ssr, sg, sb, da, dr, dg, db;
                for (int index = 0; index < valuesMap; index++)
                {
                    if (propStoreHeader[childWrapper + index] != 0)
                    {
                        // Source stride is four bytes per pixel while the destination stride is
                        // three, so the two offsets grow at different rates.
                        ssr = valuesToken[queryInitialized + 4 * index];
                        sg = valuesToken[queryInitialized + 4 * index + 1];
                        sb = valuesToken[queryInitialized + 4 * index + 2];
                        sa = valuesToken[queryInitialized + 4 * index + 3];
                        double fsr = ((double)ssr * propStoreHeader[childWrapper + index]) / 65025;
                        double fsg = ((double)sg * propStoreHeader[childWrapper + index]) / 65025;
                        double fsb = ((double)sb * propStoreHeader[childWrapper + index]) / 65025;
                        double fsa = ((double)sa * propStoreHeader[childWrapper + index]) / 65025;

                        if (fsa > 0)
                        {
                            // Destination pixels are three bytes apart; only colour is read.
                            dr = firstWindow[currentSession + 3 * index];
                            dg = firstWindow[currentSession + 3 * index + 1];
                            db = firstWindow[currentSession + 3 * index + 2];
                            // With no stored alpha the destination is treated as fully opaque, so
                            // fda is 1 and the fsr × (1 − fda) terms vanish.
                            da = 255;
                            double fdr = ((double)dr) / 255.0;
                            double fdg = ((double)dg) / 255.0;
                            double fdb = ((double)db) / 255.0;
                            double fda = ((double)((da == 0) ? 1 : da)) / 255.0;

                            // Composite
                            if (propStoreHeader[childWrapper + index] < 255)
                            {
                                // sa is recomputed here but, because no alpha is written to this
                                // buffer, it does not reach the output.
                                sa = (byte)(((sa * propStoreHeader[childWrapper + index]) + 0xff) >> 8);
                            }

                            // Same branch choice, simplified in effect because fda is 1.
                            if (2 * fsr < fsa)
                            {
                                fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa)) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }
                            else if (8 * fdr <= fda)
                            {
                                fdr = (fdr * (fsa + (1 - fdr / fda) * (2 * fsr - fsa) * (3 - 8 * fdr / fda)) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }
                            else
                            {
                                fdr = (fdr * fsa + (System.Math.Sqrt(fdr / fda) * fda - fdr) * (2 * fsr - fsa) + fsr * (1 - fda) + fdr * (1 - fsa));
                            }

                            if (2 * fsg < fsa)
                            {
                                fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa)) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }
                            else if (8 * fdg <= fda)
                            {
                                fdg = (fdg * (fsa + (1 - fdg / fda) * (2 * fsg - fsa) * (3 - 8 * fdg / fda)) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }
                            else
                            {
                                fdg = (fdg * fsa + (System.Math.Sqrt(fdg / fda) * fda - fdg) * (2 * fsg - fsa) + fsg * (1 - fda) + fdg * (1 - fsa));
                            }

                            if (2 * fsb < fsa)
                            {
                                fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa)) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }
                            else if (8 * fdb <= fda)
                            {
                                fdb = (fdb * (fsa + (1 - fdb / fda) * (2 * fsb - fsa) * (3 - 8 * fdb / fda)) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }
                            else
                            {
                                fdb = (fdb * fsa + (System.Math.Sqrt(fdb / fda) * fda - fdb) * (2 * fsb - fsa) + fsb * (1 - fda) + fdb * (1 - fsa));
                            }

                            // Only the three colour bytes are written back; the buffer gains no
                            // alpha.
                            dr = (byte)(fdr * 255 + 0.5);
                            dg = (byte)(fdg * 255 + 0.5);
                            db = (byte)(fdb * 255 + 0.5);
                            firstWindow[currentSession + 3 * index] = dr;
                            firstWindow[currentSession + 3 * index + 1] = dg;
                            firstWindow[currentSession + 3 * index + 2] = db;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Four named values numbered 0 to 3; no behaviour is attached in this code.
    /// </summary>
    internal enum ActivityInvoker
    {
        firstWindow = 0,
        currentSession = 1,
        valuesMap = 2,
        valuesToken = 3,
    }

    /// <summary>
    /// Three named values numbered 0 to 2, with no logic attached here.
    /// </summary>
    internal enum AssistantStack
    {
        firstWindow = 0,
        currentSession = 1,
        valuesMap = 2,
    }

    /// <summary>
    /// Callback signature taking a path, graphics state, fill mode and a flag marking text paths.
    /// </summary>
    internal delegate void BookmarkLoader(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Same parameter list as BookmarkLoader but a separate delegate type, so the two are not
    /// interchangeable without conversion.
    /// </summary>
    internal delegate void ContextType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Callback signature taking a pattern dictionary, the graphics state and a flag choosing
    /// stroke over fill.
    /// </summary>
    internal delegate void DiskFactory(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    /// <summary>
    /// Path callback without a fill mode, otherwise matching the two path delegates above.
    /// </summary>
    internal delegate void DockingPaneList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    /// <summary>
    /// Callback taking only the graphics state.
    /// </summary>
    internal delegate void OptionsEditor(PdfRenderingGraphicsState gs);

    /// <summary>
    /// Same signature as OptionsEditor, declared as a distinct type.
    /// </summary>
    internal delegate void RegistryService(PdfRenderingGraphicsState gs);

    /// <summary>
    /// Callback taking a shading object and the graphics state.
    /// </summary>
    internal delegate void SolutionSerializer(GraphicShading sh, PdfRenderingGraphicsState gs);

    /// <summary>
    /// Twenty-four values numbered 0 to 23 with no gaps, so each value can be used as an index.
    /// </summary>
    internal enum StoreScope
    {
        firstWindow = 0,
        currentSession = 1,
        valuesMap = 2,
        valuesToken = 3,
        queryInitialized = 4,
        propStoreHeader = 5,
        childWrapper = 6,
        childColor = 7,
        nameEnabled = 8,
        managerHeader = 9,
        previousUrl = 10,
        containerAvailable = 11,
        activeAddress = 12,
        colorSet = 13,
        uriDisposed = 14,
        lineToken = 15,
        rootKeywords = 16,
        rootWindow = 17,
        lineMap = 18,
        rootColor = 19,
        firstLine = 20,
        reasonLength = 21,
        generatorCache = 22,
        handlerDisposed = 23,
    }

    /// <summary>
    /// Callback taking a form stream, the graphics state and a flag marking Type 3 glyph content.
    /// </summary>
    internal delegate void TextFileInfo(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
