/*
 * Blends source pixels into destination pixel rows in place, under a per-pixel coverage mask.
 * Colors combine by the separable multiply form: the source-times-destination product, plus each
 * side weighted by the other's transparency. Each pair of overloads handles one destination
 * layout: packed 32-bit ARGB ints, 4-byte, 3-byte opaque, 1-byte gray, or 2-byte gray-plus-alpha
 * pixels. One overload of each pair reads a source row, and the other takes a single solid int
 * color. Every method walks the count of pixels from the given offsets, skips pixels whose mask
 * byte or mask-scaled alpha is zero, and has no shared state, so calls are independent.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Has no fields; each override works only on the arrays and offsets passed in.
    /// </summary>
    internal class SelectionCollection : BuilderTable
    {
        #region Constructors

        public SelectionCollection()
        {
        }
        #endregion

        #region Functions

        /// <summary>
        /// The destination is packed ARGB ints from nextOptions, the source is packed ARGB ints
        /// from captionList, and the mask is bytes from currentCaption, all advanced by the same i.
        /// Each array needs pathMap entries past its offset, or indexing throws; pathMap of zero or
        /// less does nothing.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            for (int i = 0; i < pathMap; i++)
            {
                if (currentUrl[currentCaption + i] != 0)
                {
                    // The & 0xFF is needed because >> on an int sign-extends, and any alpha of 128
                    // or more makes the packed int negative.
                    byte sA = (byte)((sessionCollection[captionList + i] >> 24) & 0xFF);
                    byte sR = (byte)((sessionCollection[captionList + i] >> 16) & 0xFF);
                    byte sG = (byte)((sessionCollection[captionList + i] >> 8) & 0xFF);
                    byte sB = (byte)(sessionCollection[captionList + i] & 0xFF);
                    // A mask of 255 keeps alpha as is; for example, sA 200 under mask 128 becomes
                    // (25600 + 255) >> 8 = 100.
                    if (currentUrl[currentCaption + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * currentUrl[currentCaption + i] + 0xFF) >> 0x8);
                    }
                    // A fully transparent result leaves the destination pixel untouched.
                    if (sA != 0)
                    {
                        // Premultiplies color by alpha; (x * a + 255) >> 8 approximates x * a /
                        // 255, with + binding tighter than >>, so 255 * 255 gives 255 and 200 *
                        // 100 gives (20000 + 255) >> 8 = 79.
                        byte sBa = (byte)(sB * sA + 0xFF >> 0x8);
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        byte sRa = (byte)(sR * sA + 0xFF >> 0x8);

                        byte dA, dR, dG, dB, dBa, dGa, dRa;
                        dA = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xFF);
                        dR = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xFF);
                        dG = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xFF);
                        dB = (byte)(optionsDisposed[nextOptions + i] & 0xFF);

                        // A destination alpha of zero goes to the else branch, which copies the
                        // source instead of blending.
                        if (dA != 0)
                        {
                            dBa = (byte)(dB * dA + 0xFF >> 0x8);
                            dGa = (byte)(dG * dA + 0xFF >> 0x8);
                            dRa = (byte)(dR * dA + 0xFF >> 0x8);

                            byte sAInv = (byte)(0xFF - sA);
                            byte dAInv = (byte)(0xFF - dA);
                            // Sums the premultiplied product, source times destination
                            // transparency and destination times source transparency. The sum
                            // never exceeds 255 * 255, so it fits a byte; with sA = dA = 128 and
                            // both channels 255, it is 16384 + 16256 + 16256 + 255 = 49151, which
                            // gives 191.
                            dB = (byte)(sBa * dBa + sBa * dAInv + dBa * sAInv + 0xFF >> 0x8);
                            dG = (byte)(sGa * dGa + sGa * dAInv + dGa * sAInv + 0xFF >> 0x8);
                            dR = (byte)(sRa * dRa + sRa * dAInv + dRa * sAInv + 0xFF >> 0x8);
                            // Alpha is the union sA + dA - sA * dA / 255; 128 and 128 give 256 -
                            // 64 = 192.
                            dA = (byte)(sA + dA - (sA * dA + 0xFF >> 0x8));
                        }
                        else
                        {
                            // An empty destination takes the straight source color and the
                            // mask-scaled alpha, with no premultiplying.
                            dB = sB;
                            dG = sG;
                            dR = sR;
                            dA = sA;
                        }

                        // The fields do not overlap, so + acts like |; an alpha of 128 or more
                        // yields a negative int with the intended bits.
                        optionsDisposed[nextOptions + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;

                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form: the color's R, G and B are split out once before the loop, since they
        /// do not change across pixels.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {

            byte sR = (byte)((sessionCollection >> 16) & 0xFF);
            byte sG = (byte)((sessionCollection >> 8) & 0xFF);
            byte sB = (byte)(sessionCollection & 0xFF);

            for (int i = 0; i < pathMap; i++)
            {
                if (captionList[currentUrl + i] != 0)
                {
                    // Alpha is re-read from the color for each pixel, so one pixel's mask scaling
                    // does not carry into the next.
                    byte sA = (byte)((sessionCollection >> 24) & 0xFF);

                    if (captionList[currentUrl + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * captionList[currentUrl + i] + 0xFF) >> 0x8);
                    }

                    if (sA != 0)
                    {
                        byte dA, dR, dG, dB, dBa, dGa, dRa;

                        byte sBa = (byte)(sB * sA + 0xFF >> 0x8);
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        byte sRa = (byte)(sR * sA + 0xFF >> 0x8);

                        dA = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xFF);
                        dR = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xFF);
                        dG = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xFF);
                        dB = (byte)(optionsDisposed[nextOptions + i] & 0xFF);

                        if (dA != 0)
                        {
                            dBa = (byte)(dB * dA + 0xFF >> 0x8);
                            dGa = (byte)(dG * dA + 0xFF >> 0x8);
                            dRa = (byte)(dR * dA + 0xFF >> 0x8);

                            byte sAInv = (byte)(0xFF - sA);
                            byte dAInv = (byte)(0xFF - dA);
                            dB = (byte)(sBa * dBa + sBa * dAInv + dBa * sAInv + 0xFF >> 0x8);
                            dG = (byte)(sGa * dGa + sGa * dAInv + dGa * sAInv + 0xFF >> 0x8);
                            dR = (byte)(sRa * dRa + sRa * dAInv + dRa * sAInv + 0xFF >> 0x8);
                            dA = (byte)(sA + dA - (sA * dA + 0xFF >> 0x8));
                        }
                        else
                        {
                            // Same empty-destination copy as the row form, using the solid color's
                            // channels.
                            dR = sR;
                            dG = sG;
                            dB = sB;
                            dA = sA;
                        }
                        optionsDisposed[nextOptions + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte rows with four bytes per pixel in B, G, R, A order at offset 4 * i, for both source
        /// and destination; the mask stays one byte per pixel at i. The destination needs 4 *
        /// pathMap bytes past nextOptions.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            for (int i = 0; i < pathMap; i++)
            {
                if (currentUrl[currentCaption + i] != 0)
                {
                    byte sB = sessionCollection[captionList + 4 * i];
                    byte sG = sessionCollection[captionList + 4 * i + 1];
                    byte sR = sessionCollection[captionList + 4 * i + 2];
                    byte sA = sessionCollection[captionList + 4 * i + 3];
                    if (currentUrl[currentCaption + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * currentUrl[currentCaption + i] + 0xFF) >> 0x8);
                    }
                    if (sA != 0)
                    {
                        byte sBa = (byte)(sB * sA + 0xFF >> 0x8);
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        byte sRa = (byte)(sR * sA + 0xFF >> 0x8);

                        byte dA, dR, dG, dB, dBa, dGa, dRa;
                        // Reads the destination in the same B, G, R, A order as the source.
                        dB = (byte)(optionsDisposed[nextOptions + 4 * i]);
                        dG = (byte)(optionsDisposed[nextOptions + 4 * i + 1]);
                        dR = (byte)(optionsDisposed[nextOptions + 4 * i + 2]);
                        dA = (byte)(optionsDisposed[nextOptions + 4 * i + 3]);

                        if (dA != 0)
                        {
                            dBa = (byte)(dB * dA + 0xFF >> 0x8);
                            dGa = (byte)(dG * dA + 0xFF >> 0x8);
                            dRa = (byte)(dR * dA + 0xFF >> 0x8);

                            byte sAInv = (byte)(0xFF - sA);
                            byte dAInv = (byte)(0xFF - dA);
                            dB = (byte)(sBa * dBa + sBa * dAInv + dBa * sAInv + 0xFF >> 0x8);
                            dG = (byte)(sGa * dGa + sGa * dAInv + dGa * sAInv + 0xFF >> 0x8);
                            dR = (byte)(sRa * dRa + sRa * dAInv + dRa * sAInv + 0xFF >> 0x8);
                            dA = (byte)(sA + dA - (sA * dA + 0xFF >> 0x8));
                        }
                        else
                        {
                            dB = sB;
                            dG = sG;
                            dR = sR;
                            dA = sA;
                        }

                        // Writes back in the order it was read, so the layout is preserved.
                        optionsDisposed[nextOptions + 4 * i] = dB;
                        optionsDisposed[nextOptions + 4 * i + 1] = dG;
                        optionsDisposed[nextOptions + 4 * i + 2] = dR;
                        optionsDisposed[nextOptions + 4 * i + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes destination bytes as R, G, B, A, while the row-source byte overload
        /// above uses B, G, R, A; callers must pass the layout each one expects.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte sR = (byte)((sessionCollection >> 16) & 0xFF);
            byte sG = (byte)((sessionCollection >> 8) & 0xFF);
            byte sB = (byte)(sessionCollection & 0xFF);
            byte sA;
            byte sBa, sGa, sRa;
            for (int i = 0; i < pathMap; i++)
            {
                if (captionList[currentUrl + i] != 0)
                {
                    // Restored from the color each pixel, because the mask step overwrites sA.
                    sA = (byte)((sessionCollection >> 24) & 0xFF);
                    if (captionList[currentUrl + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * captionList[currentUrl + i] + 0xFF) >> 0x8);
                    }
                    if (sA != 0)
                    {
                        byte dA, dR, dG, dB, dBa, dGa, dRa;

                        sBa = (byte)(sB * sA + 0xFF >> 0x8);
                        sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        sRa = (byte)(sR * sA + 0xFF >> 0x8);
                        // Index 0 is taken as red here, matching the write-back below.
                        dR = (byte)(optionsDisposed[nextOptions + 4 * i]);
                        dG = (byte)(optionsDisposed[nextOptions + 4 * i + 1]);
                        dB = (byte)(optionsDisposed[nextOptions + 4 * i + 2]);
                        dA = (byte)(optionsDisposed[nextOptions + 4 * i + 3]);

                        if (dA != 0)
                        {
                            dBa = (byte)(dB * dA + 0xFF >> 0x8);
                            dGa = (byte)(dG * dA + 0xFF >> 0x8);
                            dRa = (byte)(dR * dA + 0xFF >> 0x8);

                            byte sAInv = (byte)(0xFF - sA);
                            byte dAInv = (byte)(0xFF - dA);
                            dB = (byte)(sBa * dBa + sBa * dAInv + dBa * sAInv + 0xFF >> 0x8);
                            dG = (byte)(sGa * dGa + sGa * dAInv + dGa * sAInv + 0xFF >> 0x8);
                            dR = (byte)(sRa * dRa + sRa * dAInv + dRa * sAInv + 0xFF >> 0x8);
                            dA = (byte)(sA + dA - (sA * dA + 0xFF >> 0x8));
                        }
                        else
                        {
                            dR = sR;
                            dG = sG;
                            dB = sB;
                            dA = sA;
                        }
                        // Same R, G, B, A order as the reads.
                        optionsDisposed[nextOptions + 4 * i] = dR;
                        optionsDisposed[nextOptions + 4 * i + 1] = dG;
                        optionsDisposed[nextOptions + 4 * i + 2] = dB;
                        optionsDisposed[nextOptions + 4 * i + 3] = dA;
                    }
                }
            }
        }

        /// <summary>
        /// Destination has three bytes per pixel and no alpha, so dA is fixed at 255. That makes
        /// dAInv zero and dB * 255 / 255 equal dB (100 gives 25755 &gt;&gt; 8 = 100). Each channel
        /// reduces to (sBa * d + d * (255 - sA)) / 255.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            byte dA = 0xFF;

            for (int i = 0; i < pathMap; i++)
            {
                if (currentUrl[currentCaption + i] != 0)
                {
                    byte sB = sessionCollection[captionList + 4 * i];
                    byte sG = sessionCollection[captionList + 4 * i + 1];
                    byte sR = sessionCollection[captionList + 4 * i + 2];
                    byte sA = sessionCollection[captionList + 4 * i + 3];
                    if (currentUrl[currentCaption + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * currentUrl[currentCaption + i] + 0xFF) >> 0x8);
                    }
                    if (sA != 0)
                    {
                        byte sBa = (byte)(sB * sA + 0xFF >> 0x8);
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        byte sRa = (byte)(sR * sA + 0xFF >> 0x8);

                        byte dR, dG, dB, dBa, dGa, dRa;

                        // The destination steps by 3 * i in B, G, R order, while the source still
                        // steps by 4 * i with alpha in its fourth byte.
                        dB = (byte)(optionsDisposed[nextOptions + 3 * i]);
                        dG = (byte)(optionsDisposed[nextOptions + 3 * i + 1]);
                        dR = (byte)(optionsDisposed[nextOptions + 3 * i + 2]);

                        dBa = (byte)(dB * dA + 0xFF >> 0x8);
                        dGa = (byte)(dG * dA + 0xFF >> 0x8);
                        dRa = (byte)(dR * dA + 0xFF >> 0x8);

                        byte sAInv = (byte)(0xFF - sA);
                        byte dAInv = (byte)(0xFF - dA);
                        // The sBa * dAInv term is always zero here; opaque black (sB 0, sA 255)
                        // gives 0, and opaque white leaves the destination nearly unchanged.
                        dB = (byte)(sBa * dBa + sBa * dAInv + dBa * sAInv + 0xFF >> 0x8);
                        dG = (byte)(sGa * dGa + sGa * dAInv + dGa * sAInv + 0xFF >> 0x8);
                        dR = (byte)(sRa * dRa + sRa * dAInv + dRa * sAInv + 0xFF >> 0x8);

                        // Only color is written back; the source alpha only weights the blend and
                        // is never stored.
                        optionsDisposed[nextOptions + 3 * i] = dB;
                        optionsDisposed[nextOptions + 3 * i + 1] = dG;
                        optionsDisposed[nextOptions + 3 * i + 2] = dR;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form for the three-byte layout; the destination bytes are read and written
        /// as R, G, B.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte dA = 0xFF;

            byte sR = (byte)((sessionCollection >> 16) & 0xFF);
            byte sG = (byte)((sessionCollection >> 8) & 0xFF);
            byte sB = (byte)(sessionCollection & 0xFF);

            for (int i = 0; i < pathMap; i++)
            {
                if (captionList[currentUrl + i] != 0)
                {
                    byte sA = (byte)((sessionCollection >> 24) & 0xFF);

                    if (captionList[currentUrl + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * captionList[currentUrl + i] + 0xFF) >> 0x8);
                    }

                    if (sA != 0)
                    {
                        byte dR, dG, dB, dBa, dGa, dRa;
                        byte sBa = (byte)(sB * sA + 0xFF >> 0x8);
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        byte sRa = (byte)(sR * sA + 0xFF >> 0x8);

                        // Index 0 is red here, unlike the B, G, R order of the row-source
                        // overload.
                        dR = (byte)(optionsDisposed[nextOptions + 3 * i]);
                        dG = (byte)(optionsDisposed[nextOptions + 3 * i + 1]);
                        dB = (byte)(optionsDisposed[nextOptions + 3 * i + 2]);

                        dBa = (byte)(dB * dA + 0xFF >> 0x8);
                        dGa = (byte)(dG * dA + 0xFF >> 0x8);
                        dRa = (byte)(dR * dA + 0xFF >> 0x8);

                        byte sAInv = (byte)(0xFF - sA);
                        byte dAInv = (byte)(0xFF - dA);
                        dB = (byte)(sBa * dBa + sBa * dAInv + dBa * sAInv + 0xFF >> 0x8);
                        dG = (byte)(sGa * dGa + sGa * dAInv + dGa * sAInv + 0xFF >> 0x8);
                        dR = (byte)(sRa * dRa + sRa * dAInv + dRa * sAInv + 0xFF >> 0x8);

                        optionsDisposed[nextOptions + 3 * i] = dR;
                        optionsDisposed[nextOptions + 3 * i + 1] = dG;
                        optionsDisposed[nextOptions + 3 * i + 2] = dB;
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination with one byte per pixel, treated as opaque (dA 255). The source has two
        /// bytes per pixel, gray then alpha, at 2 * i.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {

            byte dA = 0xFF;

            for (int i = 0; i < pathMap; i++)
            {
                if (currentUrl[currentCaption + i] != 0)
                {
                    byte sG = sessionCollection[captionList + 2 * i];
                    byte sA = sessionCollection[captionList + 2 * i + 1];
                    if (currentUrl[currentCaption + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * currentUrl[currentCaption + i] + 0xFF) >> 0x8);
                    }
                    if (sA != 0)
                    {
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);

                        byte dG, dDefault;

                        // dDefault keeps the original gray while dG is overwritten; with dA at 255
                        // it equals the premultiplied destination value.
                        dG = (byte)(optionsDisposed[nextOptions + i]);
                        dDefault = dG;

                        byte sAInv = (byte)(0xFF - sA);
                        byte dAInv = (byte)(0xFF - dA);
                        // White at half alpha (sGa 128, sA 128) over gray 200 gives (25600 + 25400
                        // + 255) >> 8 = 200, so white leaves gray unchanged, as multiply does.
                        dG = (byte)(sGa * dDefault + sGa * dAInv + dDefault * sAInv + 0xFF >> 0x8);

                        optionsDisposed[nextOptions + i] = dG;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray is taken from bits 0 to 7 and its alpha from bits 8 to 15; higher bits are
        /// ignored.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {

            byte dA = 0xFF;

            byte sG = (byte)(sessionCollection & 0xFF);

            for (int i = 0; i < pathMap; i++)
            {
                if (captionList[currentUrl + i] != 0)
                {
                    // Re-read per pixel so mask scaling from the previous pixel does not
                    // accumulate.
                    byte sA = (byte)((sessionCollection >> 8) & 0xFF);

                    if (captionList[currentUrl + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * captionList[currentUrl + i] + 0xFF) >> 0x8);
                    }

                    if (sA != 0)
                    {
                        byte dG, dDefault;

                        // Computed only after the alpha check, so skipped pixels cost no multiply.
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);

                        dG = (byte)(optionsDisposed[nextOptions + i]);
                        dDefault = dG;

                        byte sAInv = (byte)(0xFF - sA);
                        byte dAInv = (byte)(0xFF - dA);
                        dG = (byte)(sGa * dDefault + sGa * dAInv + dDefault * sAInv + 0xFF >> 0x8);

                        optionsDisposed[nextOptions + i] = dG;
                    }
                }
            }
        }

        /// <summary>
        /// Destination has two bytes per pixel, gray then alpha at 2 * i, and both are updated. The
        /// source uses the same two-byte layout, and the mask is one byte per pixel.
        /// </summary>
        internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            for (int i = 0; i < pathMap; i++)
            {
                if (currentUrl[currentCaption + i] != 0)
                {
                    byte sG = sessionCollection[captionList + 2 * i];
                    byte sA = sessionCollection[captionList + 2 * i + 1];
                    if (currentUrl[currentCaption + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * currentUrl[currentCaption + i] + 0xFF) >> 0x8);
                    }
                    if (sA != 0)
                    {
                        byte sGa = (byte)(sG * sA + 0xFF >> 0x8);

                        byte dG, dAU, dDefault;

                        dG = (byte)(optionsDisposed[nextOptions + 2 * i]);
                        dAU = (byte)(optionsDisposed[nextOptions + 2 * i + 1]);

                        // The destination gray enters the formula without being scaled by dAU.
                        // There is no zero-alpha branch: with dAU 0, dG 0, sG 200 and sA 255, dG
                        // becomes (200 * 255 + 255) >> 8 = 200 and dAU becomes 255.
                        dDefault = dG;

                        byte sAInv = (byte)(0xFF - sA);
                        byte dAInv = (byte)(0xFF - dAU);
                        dG = (byte)(sGa * dDefault + sGa * dAInv + dDefault * sAInv + 0xFF >> 0x8);
                        // Alpha union as in the ARGB forms; it can only grow or stay the same.
                        dAU = (byte)(sA + dAU - (sA * dAU + 0xFF >> 0x8));

                        optionsDisposed[nextOptions + 2 * i] = dG;
                        optionsDisposed[nextOptions + 2 * i + 1] = dAU;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form of the gray-plus-alpha blend: gray from bits 0 to 7, alpha from bits 8 to 15.
        /// </summary>
        internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {

            byte sG = (byte)(sessionCollection & 0xFF);
            byte sA, dAU, sGa;

            for (int i = 0; i < pathMap; i++)
            {
                if (captionList[currentUrl + i] != 0)
                {

                    // Reset from the color for each pixel before mask scaling.
                    sA = (byte)((sessionCollection >> 8) & 0xFF);
                    if (captionList[currentUrl + i] < 255)
                    {
                        // adjust source color alpha with coverage (mask) value
                        sA = (byte)((sA * captionList[currentUrl + i] + 0xFF) >> 0x8);
                    }
                    if (sA != 0)
                    {
                        sGa = (byte)(sG * sA + 0xFF >> 0x8);
                        byte dG, dDefault;

                        dG = (byte)(optionsDisposed[nextOptions + 2 * i]);
                        dAU = (byte)(optionsDisposed[nextOptions + 2 * i + 1]);

                        dDefault = dG;

                        byte sAInv = (byte)(0xFF - sA);
                        byte dAInv = (byte)(0xFF - dAU);
                        // A zero destination alpha makes dAInv 255, so the source gray carries
                        // through in full.
                        dG = (byte)(sGa * dDefault + sGa * dAInv + dDefault * sAInv + 0xFF >> 0x8);
                        dAU = (byte)(sA + dAU - (sA * dAU + 0xFF >> 0x8));

                        // Both gray and the updated alpha are stored, keeping the two-byte layout.
                        optionsDisposed[nextOptions + 2 * i] = dG;
                        optionsDisposed[nextOptions + 2 * i + 1] = dAU;
                    }
                }
            }
        }

        #endregion
    }
}
