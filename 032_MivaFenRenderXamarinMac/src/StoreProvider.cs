/*
 * Blends a run of pixels onto a destination buffer in place with a multiply formula on 8-bit
 * channels, for five layouts: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte opaque RGB, 1-byte
 * opaque gray, and 2-byte gray plus alpha. Each layout has two overloads, one reading a per-pixel
 * source array from its own start index and one taking a single packed colour int. Every overload
 * follows the same per-pixel path: skip when the mask byte is 0, scale the source alpha by the
 * mask when the mask is below 255, skip when that alpha is 0, premultiply, combine with the
 * destination, and write back. The overloads keep no state between calls.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Linq;
    using CoreGraphics;
    using CoreText;
    using Foundation;
    using AppKit;
    /// <summary>
    /// Overrides AssemblyToken's blend entry points; each overload handles variableSet pixels from
    /// the given start offsets, and every array must reach its offset plus variableSet times its
    /// stride, otherwise indexing throws IndexOutOfRangeException and pixels handled before that
    /// point stay written.
    /// </summary>
    internal class StoreProvider : AssemblyToken
    {
        public StoreProvider()
        {
        }
        /// <Description>
        /// Blends 'variableSet' packed ARGB pixels from one source onto the
        /// destination (multiply) with opacity and source (u32 array), with mask (byte) --> (packed ARGB)
        /// </Description>
        internal override void SplitToolbox(int[] firstFilter, int activeUrl, int variableSet, int[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            {
                // Locals
                byte sa; byte da; byte dr; byte dg; byte db;
                // sa, sr, sg and sb hold the current source pixel; da, dr, dg and db first hold
                // the destination pixel and are then overwritten with the blended result before
                // being packed back.
                byte sr; byte sg; byte sb;

                // The names ending in a hold channels premultiplied by their alpha, each rounded
                // as (c * a + 255) >> 8, so c = 255 with a = 255 gives 65280 >> 8 = 255, and c = 0
                // gives 0.
                byte sra; byte sga; byte sba; byte dra; byte dga; byte dba;

                int sourceX = 0;
                // A count of zero or less runs no iterations and leaves the destination untouched;
                // sourceX selects the same pixel in destination, source and mask, each counted
                // from its own start offset.
                for (; sourceX < variableSet; sourceX++)
                {
                    // A zero mask byte skips the pixel entirely, so the destination keeps its old
                    // value.
                    if (namesPosition[rootReason + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized[propStoreList + sourceX] >> 24) & 0xff);
                        // Alpha sits in bits 24 to 31 and red, green and blue in the lower bytes;
                        // the & 0xff is needed because >> on a negative int, which any alpha of
                        // 128 or more makes, is an arithmetic shift that fills with ones.
                        sr = (byte)((valuesInitialized[propStoreList + sourceX] >> 16) & 0xff);
                        sg = (byte)((valuesInitialized[propStoreList + sourceX] >> 8) & 0xff);
                        sb = (byte)(valuesInitialized[propStoreList + sourceX] & 0xff);

                        // Mask 255 leaves the source alpha as it is; a partial mask scales it,
                        // e.g. sa = 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                        if (namesPosition[rootReason + sourceX] < 255)
                        {
                            sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                        }

                        // A source alpha of 0, whether stored or produced by the mask scaling,
                        // contributes nothing, so the pixel is skipped without reading the
                        // destination.
                        if (sa != 0)
                        {
                            // Calculate s factor
                            sra = (byte)((sr * sa + 255) >> 8);
                            sga = (byte)((sg * sa + 255) >> 8);
                            sba = (byte)((sb * sa + 255) >> 8);

                            // The destination pixel
                            da = (byte)((firstFilter[activeUrl + sourceX] >> 24) & 0xff);
                            dr = (byte)((firstFilter[activeUrl + sourceX] >> 16) & 0xff);
                            dg = (byte)((firstFilter[activeUrl + sourceX] >> 8) & 0xff);
                            db = (byte)(firstFilter[activeUrl + sourceX] & 0xff);

                            // When da is 0 the formula is bypassed and the source colour is copied
                            // without premultiplying, together with the masked alpha; e.g. sr 200
                            // with sa 128 onto da 0 writes red 200 and alpha 128.
                            if (da != 0)
                            {
                                // Calculate d factor
                                dra = (byte)((dr * da + 255) >> 8);
                                dga = (byte)((dg * da + 255) >> 8);
                                dba = (byte)((db * da + 255) >> 8);

                                // this is 1 - s.a
                                byte invSa = (byte)(255 - sa);
                                // this is 1 - d.a
                                byte invDa = (byte)(255 - da);

                                // Multiply in premultiplied terms, s*d + s*(1 - da) + d*(1 - sa),
                                // with the sum divided by 256 rounding up. Because sra never
                                // exceeds sa and dra never exceeds da, the sum is at most 65025 +
                                // 255 = 65280, reached when all inputs are 255, and 65280 >> 8 =
                                // 255, so the byte cast never truncates.
                                dr = (byte)((sra * dra + sra * invDa + dra * invSa + 255) >> 8);
                                dg = (byte)((sga * dga + sga * invDa + dga * invSa + 255) >> 8);
                                db = (byte)((sba * dba + sba * invDa + dba * invSa + 255) >> 8);

                                // Union of the two alphas, sa + da - sa*da: sa 128 over da 128
                                // gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192. The result is
                                // packed with alpha in the top byte, so an alpha of 128 or more
                                // lands in the int's sign bit.
                                da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            }
                            else
                            {
                                dr = sr;
                                dg = sg;
                                db = sb;
                                // The pixel takes the masked source alpha, so an opaque source
                                // under mask 128 is stored with alpha (32640 + 255) >> 8 = 128.
                                da = sa;
                            }
                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] =
                                (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' packed ARGB pixels onto the
        /// destination (multiply) with opacity and source (u32 solid color), with mask (byte) --> (packed ARGB)
        /// </Description>
        internal override void SplitToolbox(int[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // The colour's red, green and blue never change across the run, so they are unpacked
            // once here, while alpha is re-read inside the loop because the mask scaling
            // overwrites sa for each pixel.
            byte sa; byte da; byte dr; byte dg; byte db;
            // Get the source from color
            byte sr = (byte)((valuesInitialized >> 16) & 0xff);
            byte sg = (byte)((valuesInitialized >> 8) & 0xff);
            byte sb = (byte)(valuesInitialized & 0xff);

            byte sra; byte sga; byte sba; byte dra; byte dga; byte dba;

            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    // With no source array, the mask bytes come from propStoreList starting at
                    // namesPosition, the roles that namesPosition and rootReason play in the array
                    // overload.
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 24) & 0xff);

                        // Reloading alpha from valuesInitialized for each pixel keeps one pixel's
                        // mask from carrying into the next; e.g. colour alpha 255 with masks 128
                        // then 255 yields 128 then 255.
                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Calculate s factor
                            sra = (byte)((sr * sa + 255) >> 8);
                            // The premultiplied channels are recomputed for each pixel because sa
                            // depends on that pixel's mask, even though sr, sg and sb are fixed.
                            sga = (byte)((sg * sa + 255) >> 8);
                            sba = (byte)((sb * sa + 255) >> 8);

                            // The destination pixel
                            da = (byte)((firstFilter[activeUrl + sourceX] >> 24) & 0xff);
                            dr = (byte)((firstFilter[activeUrl + sourceX] >> 16) & 0xff);
                            dg = (byte)((firstFilter[activeUrl + sourceX] >> 8) & 0xff);
                            db = (byte)(firstFilter[activeUrl + sourceX] & 0xff);

                            // Same transparent-destination shortcut as the array overload: the
                            // unpremultiplied colour and the masked alpha replace the pixel.
                            if (da != 0)
                            {
                                // Calculate d factor
                                dra = (byte)((dr * da + 255) >> 8);
                                dga = (byte)((dg * da + 255) >> 8);
                                dba = (byte)((db * da + 255) >> 8);

                                // this is 1 - s.a
                                byte invSa = (byte)(255 - sa);
                                // this is 1 - d.a
                                byte invDa = (byte)(255 - da);

                                // Same formula and bound as the array overload; only where sr, sg,
                                // sb and sa come from differs.
                                dr = (byte)((sra * dra + sra * invDa + dra * invSa + 255) >> 8);
                                dg = (byte)((sga * dga + sga * invDa + dga * invSa + 255) >> 8);
                                db = (byte)((sba * dba + sba * invDa + dba * invSa + 255) >> 8);

                                da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            }
                            else
                            {
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sa;
                            }
                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] =
                                (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }


        /// <Description>
        /// Blends 'variableSet' RGBA pixels from one source onto the
        /// destination (multiply) with opacity and source (byte array), with mask (byte) --> (RGBA)
        /// </Description>
        internal override void SplitToolbox(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            {
                // Locals
                byte sa;
                byte da;
                byte dr;
                byte dg;
                byte db;
                byte sr;
                byte sg;
                byte sb;

                byte sra; byte sga; byte sba; byte dra; byte dga; byte dba;

                // Copy the destination
                {
                    int sourceX = 0;
                    // Both buffers hold R, G, B, A bytes at 4 * sourceX from their start offsets,
                    // so unlike the packed overloads nothing needs shifting or masking, while the
                    // mask still steps one byte per pixel.
                    for (; sourceX < variableSet; sourceX++)
                    {
                        if (namesPosition[rootReason + sourceX] != 0)
                        {
                            // Calculate the source
                            sr = valuesInitialized[propStoreList + (4 * sourceX)];
                            sg = valuesInitialized[propStoreList + (4 * sourceX) + 1];
                            sb = valuesInitialized[propStoreList + (4 * sourceX) + 2];
                            sa = valuesInitialized[propStoreList + (4 * sourceX) + 3];

                            // Same mask scaling as the packed overloads, e.g. sa 255 with mask 64
                            // becomes (16320 + 255) >> 8 = 64.
                            if (namesPosition[rootReason + sourceX] < 255)
                            {
                                sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                            }

                            if (sa != 0)
                            {
                                // Calculate s factor
                                sra = (byte)((sr * sa + 255) >> 8);
                                sga = (byte)((sg * sa + 255) >> 8);
                                sba = (byte)((sb * sa + 255) >> 8);

                                // The destination pixel
                                dr = firstFilter[activeUrl + 4 * sourceX];
                                dg = firstFilter[activeUrl + 4 * sourceX + 1];
                                db = firstFilter[activeUrl + 4 * sourceX + 2];
                                da = firstFilter[activeUrl + 4 * sourceX + 3];

                                // A destination alpha byte of 0 takes the copy path, so whatever
                                // colour bytes that pixel held are discarded.
                                if (da != 0)
                                {
                                    // Calculate d factor
                                    dra = (byte)((dr * da + 255) >> 8);
                                    dga = (byte)((dg * da + 255) >> 8);
                                    dba = (byte)((db * da + 255) >> 8);

                                    // this is 1 - s.a
                                    byte invSa = (byte)(255 - sa);
                                    // this is 1 - d.a
                                    byte invDa = (byte)(255 - da);

                                    // Each result stays within 0..255 by the same bound as the
                                    // packed overload, so the byte cast drops no bits.
                                    dr = (byte)((sra * dra + sra * invDa + dra * invSa + 255) >> 8);
                                    dg = (byte)((sga * dga + sga * invDa + dga * invSa + 255) >> 8);
                                    db = (byte)((sba * dba + sba * invDa + dba * invSa + 255) >> 8);

                                    da = (byte)(sa + da - ((sa * da + 255) >> 8));
                                }
                                else
                                {
                                    dr = sr;
                                    dg = sg;
                                    db = sb;
                                    da = sa;
                                }
                                // Write the destination pixel
                                firstFilter[activeUrl + 4 * sourceX] = dr;
                                // Results go back to the four offsets they were read from; the
                                // destination buffer is both input and output, and each pixel is
                                // read in full before any of its bytes is overwritten.
                                firstFilter[activeUrl + 4 * sourceX + 1] = dg;
                                firstFilter[activeUrl + 4 * sourceX + 2] = db;
                                firstFilter[activeUrl + 4 * sourceX + 3] = da;
                            }
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' RGBA pixels onto the
        /// destination (multiply) with opacity and source (u32 color), with mask (byte) --> (RGBA)
        /// </Description>
        internal override void SplitToolbox(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // Pairs the RGBA byte layout with a packed colour: the colour is decoded by shifts,
            // alpha from bits 24 to 31, while the destination is read and written as four separate
            // bytes.
            byte sa; byte da; byte dr; byte dg; byte db;
            // Get the source from color
            byte sr = (byte)((valuesInitialized >> 16) & 0xff);
            byte sg = (byte)((valuesInitialized >> 8) & 0xff);
            byte sb = (byte)(valuesInitialized & 0xff);

            byte sra; byte sga; byte sba; byte dra; byte dga; byte dba;

            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    // The mask array and its start index are propStoreList and namesPosition here,
                    // as in the other solid-colour overloads.
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 24) & 0xff);

                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Calculate s factor
                            sra = (byte)((sr * sa + 255) >> 8);
                            sga = (byte)((sg * sa + 255) >> 8);
                            sba = (byte)((sb * sa + 255) >> 8);


                            // The destination pixel
                            dr = firstFilter[activeUrl + 4 * sourceX];
                            dg = firstFilter[activeUrl + 4 * sourceX + 1];
                            db = firstFilter[activeUrl + 4 * sourceX + 2];
                            da = firstFilter[activeUrl + 4 * sourceX + 3];

                            // Destination alpha 0 again bypasses the formula and stores the
                            // colour's own channels with the masked alpha.
                            if (da != 0)
                            {
                                // Calculate d factor
                                dra = (byte)((dr * da + 255) >> 8);
                                dga = (byte)((dg * da + 255) >> 8);
                                dba = (byte)((db * da + 255) >> 8);

                                // this is 1 - s.a
                                byte invSa = (byte)(255 - sa);
                                // this is 1 - d.a
                                byte invDa = (byte)(255 - da);

                                dr = (byte)((sra * dra + sra * invDa + dra * invSa + 255) >> 8);
                                dg = (byte)((sga * dga + sga * invDa + dga * invSa + 255) >> 8);
                                db = (byte)((sba * dba + sba * invDa + dba * invSa + 255) >> 8);

                                // An opaque destination stays opaque: sa 64 over da 255 gives 64 +
                                // 255 - ((16320 + 255) >> 8) = 319 - 64 = 255.
                                da = (byte)(sa + da - ((sa * da + 255) >> 8));
                            }
                            else
                            {
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sa;
                            }
                            // Write the destination pixel
                            firstFilter[activeUrl + 4 * sourceX] = dr;
                            firstFilter[activeUrl + 4 * sourceX + 1] = dg;
                            firstFilter[activeUrl + 4 * sourceX + 2] = db;
                            firstFilter[activeUrl + 4 * sourceX + 3] = da;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' RGBA pixels from one source onto the opaque
        /// destination (multiply) with opacity and source (byte array), with mask (byte) --> (RGB)
        /// </Description>
        internal override void CloseTemplate(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            // The destination is opaque RGB with no alpha byte, so da is fixed at 255 for the
            // whole run and never read from the buffer.
            byte da = 255; byte sa; byte sra; byte sga; byte sba;
            byte dr; byte dg; byte db; byte sr; byte sg; byte sb;
            byte dra; byte dga; byte dba;

            // Copy the destination

            int sourceX = 0;
            // The source advances 4 bytes per pixel (RGBA) while the destination advances 3 (RGB),
            // so the two buffers move at different rates for the same sourceX.
            for (; sourceX < variableSet; sourceX++)
            {
                if (namesPosition[rootReason + sourceX] != 0)
                {
                    // Calculate the source
                    sr = valuesInitialized[propStoreList + (4 * sourceX)];
                    sg = valuesInitialized[propStoreList + (4 * sourceX) + 1];
                    sb = valuesInitialized[propStoreList + (4 * sourceX) + 2];
                    sa = valuesInitialized[propStoreList + (4 * sourceX) + 3];

                    if (namesPosition[rootReason + sourceX] < 255)
                    {
                        sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // Calculate s factor
                        sra = (byte)((sr * sa + 255) >> 8);
                        sga = (byte)((sg * sa + 255) >> 8);
                        sba = (byte)((sb * sa + 255) >> 8);

                        // The destination pixel
                        dr = firstFilter[activeUrl + (3 * sourceX)];
                        dg = firstFilter[activeUrl + (3 * sourceX) + 1];
                        db = firstFilter[activeUrl + (3 * sourceX) + 2];

                        // Calculate d factor
                        dra = dr;
                        // With da fixed at 255, premultiplying would give (d * 255 + 255) >> 8 = d
                        // for every d, so the destination channels are used as read.
                        dga = dg;
                        dba = db;

                        // this is 1 - s.a
                        byte invSa = (byte)(255 - sa);
                        // this is 1 - d.a
                        byte invDa = (byte)(255 - da);
                        // invDa is 0 here, so the middle term drops out and each channel is (s*d +
                        // d*(1 - sa) + 255) >> 8; e.g. sr 255, sa 255, dr 100 gives (25500 + 0 + 0
                        // + 255) >> 8 = 100, leaving the destination as it was.
                        dr = (byte)((sra * dra + sra * invDa + dra * invSa + 255) >> 8);
                        dg = (byte)((sga * dga + sga * invDa + dga * invSa + 255) >> 8);
                        db = (byte)((sba * dba + sba * invDa + dba * invSa + 255) >> 8);

                        // Write the destination pixel
                        firstFilter[activeUrl + (3 * sourceX)] = dr;
                        // No alpha is written, since the layout has none; the masked source alpha
                        // shows only through the blended colour.
                        firstFilter[activeUrl + (3 * sourceX) + 1] = dg;
                        firstFilter[activeUrl + (3 * sourceX) + 2] = db;
                    }
                }
            }
        }
        /// <Description>
        /// Blends 'variableSet' pixels onto the opaque
        /// destination (multiply) with opacity and source (u32 solid color), with mask (byte) --> (RGB)
        /// </Description>
        internal override void CloseTemplate(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            // Opaque RGB destination with a packed colour source; as in the array overload, da
            // stays 255, so neither CloseTemplate overload has a transparent-destination branch.
            byte da = 255; byte sa; byte sra; byte sga; byte sba; byte dr; byte dg; byte db;

            // Get the source from color
            byte sr = (byte)((valuesInitialized >> 16) & 0xff);
            byte sg = (byte)((valuesInitialized >> 8) & 0xff);
            byte sb = (byte)(valuesInitialized & 0xff);

            byte dra; byte dga; byte dba;

            // Copy the destination
            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    // Mask bytes come from propStoreList at namesPosition, one per pixel, while
                    // the destination advances 3 bytes per pixel.
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 24) & 0xff);

                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Calculate s factor
                            sra = (byte)((sr * sa + 255) >> 8);
                            sga = (byte)((sg * sa + 255) >> 8);
                            sba = (byte)((sb * sa + 255) >> 8);

                            // The destination pixel
                            dr = firstFilter[activeUrl + (3 * sourceX)];
                            dg = firstFilter[activeUrl + (3 * sourceX) + 1];
                            db = firstFilter[activeUrl + (3 * sourceX) + 2];

                            // Calculate d factor
                            dra = dr;
                            dga = dg;
                            dba = db;

                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);

                            // A black colour with full alpha gives black: sr 0 makes sra 0, and
                            // over dr 200 the result is (0 + 0 + 200 * 0 + 255) >> 8 = 0.
                            dr = (byte)((sra * dra + sra * invDa + dra * invSa + 255) >> 8);
                            dg = (byte)((sga * dga + sga * invDa + dga * invSa + 255) >> 8);
                            db = (byte)((sba * dba + sba * invDa + dba * invSa + 255) >> 8);

                            // Write the destination pixel
                            firstFilter[activeUrl + (3 * sourceX)] = dr;
                            firstFilter[activeUrl + (3 * sourceX) + 1] = dg;
                            firstFilter[activeUrl + (3 * sourceX) + 2] = db;
                        }
                    }
                }
            }
        }


        /// <Description>
        /// Blends 'variableSet' gray+alpha pixels from one source onto the opaque gray
        /// destination (multiply) with opacity and source (byte array), with mask (byte) --> (gray)
        /// </Description>
        internal override void AllocateStore(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            // The gray destination is one byte per pixel and treated as opaque, so da is fixed at
            // 255 and invDa is always 0; the source is two bytes per pixel, gray then alpha.
            byte da = 255; byte sa; byte sc; byte dc; byte sca;
            int sourceX = 0;
            for (; sourceX < variableSet; sourceX++)
            {
                if (namesPosition[rootReason + sourceX] != 0)
                {
                    // Calculate the source
                    sc = valuesInitialized[propStoreList + (2 * sourceX)];
                    sa = valuesInitialized[propStoreList + (2 * sourceX) + 1];

                    // Mask scaling as in the colour overloads, applied to the source's own alpha
                    // byte.
                    if (namesPosition[rootReason + sourceX] < 255)
                    {
                        sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // Calculate s factor
                        sca = (byte)((sc * sa + 255) >> 8);

                        // The destination pixel
                        dc = firstFilter[activeUrl + sourceX];

                        // this is 1 - s.a
                        byte invSa = (byte)(255 - sa);
                        // this is 1 - d.a
                        byte invDa = (byte)(255 - da);

                        // Single-channel form of the opaque formula, (sca * dc + dc * (1 - sa) +
                        // 255) >> 8; e.g. sc 128, sa 255, dc 200: sca = (32640 + 255) >> 8 = 128,
                        // then (25600 + 255) >> 8 = 100.
                        dc = (byte)((sca * dc + sca * invDa + dc * invSa + 255) >> 8);

                        // Write the destination pixel
                        firstFilter[activeUrl + sourceX] = dc;
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' pixels onto the opaque gray
        /// destination (multiply) with opacity and source (u32 color), with mask (byte) --> (gray)
        /// </Description>
        internal override void AllocateStore(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            byte da = 255; byte sa; byte dc; byte sca;
            // This colour int is read differently from the RGB overloads: gray comes from the
            // lowest byte and alpha from bits 8 to 15, so only the low 16 bits of
            // valuesInitialized are used.
            byte sc = (byte)(valuesInitialized & 0xff);

            {
                int sourceX = 0;
                for (; sourceX < variableSet; sourceX++)
                {
                    if (propStoreList[namesPosition + sourceX] != 0)
                    {
                        // Calculate the source
                        sa = (byte)((valuesInitialized >> 8) & 0xff);

                        // Alpha from bits 8 to 15 is reloaded for each pixel before its own mask
                        // scaling.
                        if (propStoreList[namesPosition + sourceX] < 255)
                        {
                            sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Calculate s factor
                            sca = (byte)((sc * sa + 255) >> 8);

                            // The destination pixel
                            dc = firstFilter[activeUrl + sourceX];

                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);

                            // Same single-channel formula as the array overload, with sca
                            // recomputed for each pixel because sa depends on the mask.
                            dc = (byte)((sca * dc + sca * invDa + dc * invSa + 255) >> 8);

                            // Write the destination pixel
                            firstFilter[activeUrl + sourceX] = dc;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' gray+alpha pixels from one source onto the
        /// destination (multiply) with opacity and source (byte array), with mask (byte) --> (gray+alpha)
        /// </Description>
        internal override void BuildPlugin(byte[] firstFilter, int activeUrl, int variableSet, byte[] valuesInitialized, int propStoreList, byte[] namesPosition, int rootReason)
        {
            {
                // Locals
                byte sa; byte da; byte sc; byte dc; byte sca;

                // The destination here is gray plus alpha, two bytes per pixel at 2 * sourceX,
                // matching the source's stride, and both bytes are rewritten for each blended
                // pixel.
                int sourceX = 0;

                for (; sourceX < variableSet; sourceX++)
                {
                    if (namesPosition[rootReason + sourceX] != 0)
                    {
                        // Calculate the source
                        sc = valuesInitialized[propStoreList + 2 * sourceX];
                        sa = valuesInitialized[propStoreList + 2 * sourceX + 1];

                        if (namesPosition[rootReason + sourceX] < 255)
                        {
                            sa = (byte)((sa * namesPosition[rootReason + sourceX] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Calculate s factor
                            sca = (byte)((sc * sa + 255) >> 8);

                            // The destination pixel
                            dc = firstFilter[activeUrl + 2 * sourceX];
                            // dc enters the formula as read from the buffer and there is no branch
                            // for da 0; with da 0, invDa is 255 and the sca * invDa term carries
                            // the source gray into the result.
                            da = firstFilter[activeUrl + 2 * sourceX + 1];

                            // this is 1 - s.a
                            byte invSa = (byte)(255 - sa);
                            // this is 1 - d.a
                            byte invDa = (byte)(255 - da);

                            dc = (byte)((sca * dc + sca * invDa + dc * invSa + 255) >> 8);

                            // Alpha union as in the colour overloads; e.g. sa 64 over da 0 gives
                            // 64 + 0 - ((0 + 255) >> 8) = 64.
                            da = (byte)(sa + da - ((sa * da + 255) >> 8));

                            // Write the destination pixel
                            firstFilter[activeUrl + 2 * sourceX] = dc;
                            firstFilter[activeUrl + 2 * sourceX + 1] = da;
                        }
                    }
                }
            }
        }

        /// <Description>
        /// Blends 'variableSet' pixels onto the
        /// destination (multiply) with opacity and source (u32 color), with mask (byte) --> (gray+alpha)
        /// </Description>
        internal override void BuildPlugin(byte[] firstFilter, int activeUrl, int variableSet, int valuesInitialized, byte[] propStoreList, int namesPosition)
        {
            byte sa; byte da; byte dc; byte sca;
            // As in the gray AllocateStore colour overload, gray comes from the low byte and alpha
            // from bits 8 to 15 of valuesInitialized.
            byte sc = (byte)(valuesInitialized & 0xff);

            // Copy the destination
            int sourceX = 0;
            for (; sourceX < variableSet; sourceX++)
            {
                // A zero mask byte leaves both destination bytes untouched.
                if (propStoreList[namesPosition + sourceX] != 0)
                {
                    // Calculate the source
                    sa = (byte)((valuesInitialized >> 8) & 0xff);

                    if (propStoreList[namesPosition + sourceX] < 255)
                    {
                        sa = (byte)((sa * propStoreList[namesPosition + sourceX] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // Calculate s factor
                        sca = (byte)((sc * sa + 255) >> 8);

                        // The destination pixel
                        dc = firstFilter[activeUrl + 2 * sourceX];
                        da = firstFilter[activeUrl + 2 * sourceX + 1];

                        // this is 1 - s.a
                        byte invSa = (byte)(255 - sa);
                        // this is 1 - d.a
                        byte invDa = (byte)(255 - da);

                        // Same gray-plus-alpha formula as the array overload, with sca recomputed
                        // for each pixel's masked alpha.
                        dc = (byte)((sca * dc + sca * invDa + dc * invSa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        // Write the destination pixel
                        firstFilter[activeUrl + 2 * sourceX] = dc;
                        // Gray and alpha go back to the offsets they came from, 2 * sourceX and 2
                        // * sourceX + 1.
                        firstFilter[activeUrl + 2 * sourceX + 1] = da;
                    }
                }
            }
        }
    }
}
