/*
 * Blends a run of source pixels into a destination buffer in place, one pixel at a time, using a
 * darken rule. Each colour channel becomes min(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa), scaled
 * back by 255, which is the standard premultiplied darken. Alpha becomes the source-over union.
 * Every overload follows the same steps: skip pixels with zero coverage, scale the source channels
 * when coverage is below 255, skip if the scaled source alpha is zero, then read, blend and write
 * back the destination pixel. The overloads differ only in pixel layout (packed ARGB ints, 4-byte
 * RGBA, 3-byte RGB with implied opaque alpha, or one grey byte) and in whether the source is an
 * array read at its own offset or one packed value used for every pixel.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields. Every override works only on the arrays and offsets passed to it, so
    /// nothing carries over between calls.
    /// </summary>
    internal class ComponentHelper : NetworkScope
    {
        #region Methods

        /// <summary>
        /// Packed-int source array onto packed-int destination. captionLength from previousUrl and
        /// wrapperDisposed from childCategory each hold childCancel ARGB ints with alpha in bits
        /// 24–31. filterLength from managerCache holds one coverage byte per pixel. A childCancel
        /// of zero or less leaves the destination unchanged.
        /// </summary>
        internal override void SelectToolbar(int[] captionLength, int previousUrl, int childCancel, int[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            byte mA;
            byte mR;
            byte mG;
            byte mB;

            byte sA;
            byte sR;
            byte sG;
            byte sB;

            byte tempA;
            byte saA;

            int index;
            // The loop index counts pixels, not array elements; each overload multiplies it by its
            // own stride where a pixel spans several bytes.
            for (index = 0; index < childCancel; index++)
            {
                // Zero coverage leaves the pixel exactly as it is, without reading either source
                // or destination.
                if (filterLength[managerCache + index] != 0)
                {
                    // Unpacks ARGB with alpha in the top byte. The mask keeps eight bits per
                    // channel, since >> on a negative int shifts in sign bits.
                    sA = (byte)((wrapperDisposed[childCategory + index] >> 24) & 0xFF);
                    sR = (byte)((wrapperDisposed[childCategory + index] >> 16) & 0xFF);
                    sG = (byte)((wrapperDisposed[childCategory + index] >> 8) & 0xFF);
                    sB = (byte)((wrapperDisposed[childCategory + index]) & 0xFF);
                    // Coverage 255 means full, so scaling is skipped. Below that, every channel,
                    // alpha included, is multiplied by coverage/255, approximated as (x·c + 255)
                    // >> 8. Example: sR 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (filterLength[managerCache + index] < 255)
                    {
                        sR = (byte)((sR * filterLength[managerCache + index] + 255) >> 8);
                        sG = (byte)((sG * filterLength[managerCache + index] + 255) >> 8);
                        sB = (byte)((sB * filterLength[managerCache + index] + 255) >> 8);
                        sA = (byte)((sA * filterLength[managerCache + index] + 255) >> 8);
                    }
                    // A source made fully transparent by scaling cannot change the destination, so
                    // the read and write are skipped.
                    if (sA != 0)
                    {
                        mA = (byte)((captionLength[previousUrl + index] >> 24) & 0xFF);
                        mR = (byte)((captionLength[previousUrl + index] >> 16) & 0xFF);
                        mG = (byte)((captionLength[previousUrl + index] >> 8) & 0xFF);
                        mB = (byte)((captionLength[previousUrl + index]) & 0xFF);

                        // tempA and saA are the inverse alphas, 255 − destination alpha and 255 −
                        // source alpha. They weight the part of each layer that the other layer
                        // does not cover.
                        tempA = (byte)(255 - mA);
                        saA = (byte)(255 - sA);

                        // In the overlap, each channel keeps the smaller of the two alpha-weighted
                        // colours; elsewhere, each layer's colour shows through where the other is
                        // transparent. Example with both alphas 255: both inverse terms are 0, so
                        // sR 100 over mR 200 gives (min(25500, 51000) + 255) >> 8 = 100, the
                        // darker value.
                        mR = (byte)((System.Math.Min(sR * mA, mR * sA) + sR * tempA + mR * saA + 255) >> 8);
                        mG = (byte)((System.Math.Min(sG * mA, mG * sA) + sG * tempA + mG * saA + 255) >> 8);
                        mB = (byte)((System.Math.Min(sB * mA, mB * sA) + sB * tempA + mB * saA + 255) >> 8);
                        // Alpha is sA + mA − sA·mA/255. It is computed after the colour lines
                        // because they still need the old mA. Example: 128 and 128 give 256 −
                        // ((16384 + 255) >> 8) = 256 − 64 = 192.
                        mA = (byte)(sA + mA - ((sA * mA + 255) >> 8));

                        // Repacks in the same ARGB order the pixel was read in. An alpha of 128 or
                        // more lands in bit 31 and makes the int negative, the same bit pattern
                        // the read side unpacks.
                        captionLength[previousUrl + index] = ((mA << 24) + (mR << 16) + (mG << 8) + mB);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but wrapperDisposed is one packed ARGB colour applied
        /// to every pixel. Here childCategory is the coverage array and filterLength its offset.
        /// </summary>
        internal override void SelectToolbar(int[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte mA;
            byte mR;
            byte mG;
            byte mB;

            byte sA;
            byte sR;
            byte sG;
            byte sB;

            byte tempA;
            byte saA;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (childCategory[filterLength + index] != 0)
                {
                    // The solid colour is unpacked again for each pixel because coverage scaling
                    // below overwrites these locals.
                    sA = (byte)((wrapperDisposed >> 24) & 0xFF);
                    sR = (byte)((wrapperDisposed >> 16) & 0xFF);
                    sG = (byte)((wrapperDisposed >> 8) & 0xFF);
                    sB = (byte)((wrapperDisposed) & 0xFF);
                    if (childCategory[filterLength + index] < 255)
                    {
                        sR = (byte)((sR * childCategory[filterLength + index] + 255) >> 8);
                        sG = (byte)((sG * childCategory[filterLength + index] + 255) >> 8);
                        sB = (byte)((sB * childCategory[filterLength + index] + 255) >> 8);
                        sA = (byte)((sA * childCategory[filterLength + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        mA = (byte)((captionLength[previousUrl + index] >> 24) & 0xFF);
                        mR = (byte)((captionLength[previousUrl + index] >> 16) & 0xFF);
                        mG = (byte)((captionLength[previousUrl + index] >> 8) & 0xFF);
                        mB = (byte)((captionLength[previousUrl + index]) & 0xFF);

                        tempA = (byte)(255 - mA);
                        saA = (byte)(255 - sA);

                        mR = (byte)((System.Math.Min(sR * mA, mR * sA) + sR * tempA + mR * saA + 255) >> 8);
                        mG = (byte)((System.Math.Min(sG * mA, mG * sA) + sG * tempA + mG * saA + 255) >> 8);
                        mB = (byte)((System.Math.Min(sB * mA, mB * sA) + sB * tempA + mB * saA + 255) >> 8);
                        mA = (byte)(sA + mA - ((sA * mA + 255) >> 8));

                        captionLength[previousUrl + index] = ((mA << 24) + (mR << 16) + (mG << 8) + mB);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array overload: destination and source both hold 4 bytes per pixel in R, G, B, A
        /// order, so a pixel starts at offset + index·4. Coverage stays one byte per pixel at
        /// managerCache + index.
        /// </summary>
        internal override void SelectToolbar(byte[] captionLength, int previousUrl, int childCancel, byte[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            byte mA;
            byte mR;
            byte mG;
            byte mB;

            byte sA;
            byte sR;
            byte sG;
            byte sB;

            byte tempA;
            byte saA;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (filterLength[managerCache + index] != 0)
                {
                    // Source alpha is byte 3 of each pixel here, whereas the packed overloads take
                    // it from bits 24–31.
                    sR = wrapperDisposed[childCategory + index * 4 + 0];
                    sG = wrapperDisposed[childCategory + index * 4 + 1];
                    sB = wrapperDisposed[childCategory + index * 4 + 2];
                    sA = wrapperDisposed[childCategory + index * 4 + 3];
                    if (filterLength[managerCache + index] < 255)
                    {
                        sR = (byte)((sR * filterLength[managerCache + index] + 255) >> 8);
                        sG = (byte)((sG * filterLength[managerCache + index] + 255) >> 8);
                        sB = (byte)((sB * filterLength[managerCache + index] + 255) >> 8);
                        sA = (byte)((sA * filterLength[managerCache + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        // Destination alpha is read from byte 3 so the same formula as the packed
                        // overload applies unchanged.
                        mR = captionLength[previousUrl + index * 4 + 0];
                        mG = captionLength[previousUrl + index * 4 + 1];
                        mB = captionLength[previousUrl + index * 4 + 2];
                        mA = captionLength[previousUrl + index * 4 + 3];

                        tempA = (byte)(255 - mA);
                        saA = (byte)(255 - sA);

                        mR = (byte)((System.Math.Min(sR * mA, mR * sA) + sR * tempA + mR * saA + 255) >> 8);
                        mG = (byte)((System.Math.Min(sG * mA, mG * sA) + sG * tempA + mG * saA + 255) >> 8);
                        mB = (byte)((System.Math.Min(sB * mA, mB * sA) + sB * tempA + mB * saA + 255) >> 8);
                        mA = (byte)(sA + mA - ((sA * mA + 255) >> 8));

                        // All four bytes are written back in the order they were read; this layout
                        // needs no packing.
                        captionLength[previousUrl + index * 4 + 0] = mR;
                        captionLength[previousUrl + index * 4 + 1] = mG;
                        captionLength[previousUrl + index * 4 + 2] = mB;
                        captionLength[previousUrl + index * 4 + 3] = mA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour onto a 4-byte R, G, B, A destination. The colour's channels are
        /// taken from the int by shifts, so its bit order differs from the destination's byte
        /// order.
        /// </summary>
        internal override void SelectToolbar(byte[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte mA;
            byte mR;
            byte mG;
            byte mB;

            byte sA;
            byte sR;
            byte sG;
            byte sB;

            byte tempA;
            byte saA;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (childCategory[filterLength + index] != 0)
                {
                    sA = (byte)((wrapperDisposed >> 24) & 0xFF);
                    sR = (byte)((wrapperDisposed >> 16) & 0xFF);
                    sG = (byte)((wrapperDisposed >> 8) & 0xFF);
                    sB = (byte)((wrapperDisposed) & 0xFF);
                    if (childCategory[filterLength + index] < 255)
                    {
                        sR = (byte)((sR * childCategory[filterLength + index] + 255) >> 8);
                        sG = (byte)((sG * childCategory[filterLength + index] + 255) >> 8);
                        sB = (byte)((sB * childCategory[filterLength + index] + 255) >> 8);
                        sA = (byte)((sA * childCategory[filterLength + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        mR = captionLength[previousUrl + index * 4 + 0];
                        mG = captionLength[previousUrl + index * 4 + 1];
                        mB = captionLength[previousUrl + index * 4 + 2];
                        mA = captionLength[previousUrl + index * 4 + 3];

                        tempA = (byte)(255 - mA);
                        saA = (byte)(255 - sA);

                        mR = (byte)((System.Math.Min(sR * mA, mR * sA) + sR * tempA + mR * saA + 255) >> 8);
                        mG = (byte)((System.Math.Min(sG * mA, mG * sA) + sG * tempA + mG * saA + 255) >> 8);
                        mB = (byte)((System.Math.Min(sB * mA, mB * sA) + sB * tempA + mB * saA + 255) >> 8);
                        mA = (byte)(sA + mA - ((sA * mA + 255) >> 8));

                        captionLength[previousUrl + index * 4 + 0] = mR;
                        captionLength[previousUrl + index * 4 + 1] = mG;
                        captionLength[previousUrl + index * 4 + 2] = mB;
                        captionLength[previousUrl + index * 4 + 3] = mA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R, G, B, A source pixels into a 3-byte R, G, B destination with no alpha
        /// channel. The source index advances by 4 per pixel and the destination index by 3.
        /// </summary>
        internal override void ExitDialog(byte[] captionLength, int previousUrl, int childCancel, byte[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            byte mA;
            byte mR;
            byte mG;
            byte mB;

            byte sA;
            byte sR;
            byte sG;
            byte sB;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (filterLength[managerCache + index] != 0)
                {
                    sR = wrapperDisposed[childCategory + index * 4 + 0];
                    sG = wrapperDisposed[childCategory + index * 4 + 1];
                    sB = wrapperDisposed[childCategory + index * 4 + 2];
                    sA = wrapperDisposed[childCategory + index * 4 + 3];
                    if (filterLength[managerCache + index] < 255)
                    {
                        sR = (byte)((sR * filterLength[managerCache + index] + 255) >> 8);
                        sG = (byte)((sG * filterLength[managerCache + index] + 255) >> 8);
                        sB = (byte)((sB * filterLength[managerCache + index] + 255) >> 8);
                        sA = (byte)((sA * filterLength[managerCache + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        mR = captionLength[previousUrl + index * 3 + 0];
                        mG = captionLength[previousUrl + index * 3 + 1];
                        mB = captionLength[previousUrl + index * 3 + 2];
                        // With no stored alpha the destination is treated as opaque, so tempA is 0
                        // and each channel reduces to min(sC·255, mC·sA) + mC·(255 − sA), scaled
                        // back by >> 8. Example: sA 128, sR 50, mR 200 gives (12750 + 25400 + 255)
                        // >> 8 = 150.
                        mA = 255;

                        byte tempA = (byte)(255 - mA);
                        byte saA = (byte)(255 - sA);

                        mR = (byte)((System.Math.Min(sR * mA, mR * sA) + sR * tempA + mR * saA + 255) >> 8);
                        mG = (byte)((System.Math.Min(sG * mA, mG * sA) + sG * tempA + mG * saA + 255) >> 8);
                        mB = (byte)((System.Math.Min(sB * mA, mB * sA) + sB * tempA + mB * saA + 255) >> 8);

                        // No alpha is written; the 3-byte layout keeps the destination opaque.
                        captionLength[previousUrl + index * 3 + 0] = mR;
                        captionLength[previousUrl + index * 3 + 1] = mG;
                        captionLength[previousUrl + index * 3 + 2] = mB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour onto a 3-byte R, G, B destination, with coverage read from
        /// childCategory starting at filterLength.
        /// </summary>
        internal override void ExitDialog(byte[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte mA;
            byte mR;
            byte mG;
            byte mB;

            byte sA;
            byte sR;
            byte sG;
            byte sB;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (childCategory[filterLength + index] != 0)
                {
                    sA = (byte)((wrapperDisposed >> 24) & 0xFF);
                    sR = (byte)((wrapperDisposed >> 16) & 0xFF);
                    sG = (byte)((wrapperDisposed >> 8) & 0xFF);
                    sB = (byte)((wrapperDisposed) & 0xFF);
                    if (childCategory[filterLength + index] < 255)
                    {
                        sR = (byte)((sR * childCategory[filterLength + index] + 255) >> 8);
                        sG = (byte)((sG * childCategory[filterLength + index] + 255) >> 8);
                        sB = (byte)((sB * childCategory[filterLength + index] + 255) >> 8);
                        sA = (byte)((sA * childCategory[filterLength + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        // Destination stride is 3 bytes, while the solid colour needs no source
                        // index at all.
                        mR = captionLength[previousUrl + index * 3 + 0];
                        mG = captionLength[previousUrl + index * 3 + 1];
                        mB = captionLength[previousUrl + index * 3 + 2];
                        mA = 255;

                        byte tempA = (byte)(255 - mA);
                        byte saA = (byte)(255 - sA);

                        mR = (byte)((System.Math.Min(sR * mA, mR * sA) + sR * tempA + mR * saA + 255) >> 8);
                        mG = (byte)((System.Math.Min(sG * mA, mG * sA) + sG * tempA + mG * saA + 255) >> 8);
                        mB = (byte)((System.Math.Min(sB * mA, mB * sA) + sB * tempA + mB * saA + 255) >> 8);

                        captionLength[previousUrl + index * 3 + 0] = mR;
                        captionLength[previousUrl + index * 3 + 1] = mG;
                        captionLength[previousUrl + index * 3 + 2] = mB;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel overload: the source holds 2 bytes per pixel, grey then alpha. The
        /// destination holds one grey byte per pixel, treated as opaque.
        /// </summary>
        internal override void FindBitmap(byte[] captionLength, int previousUrl, int childCancel, byte[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            // resultA is a fixed destination alpha of 255, so tempA is always 0 and the sR·tempA
            // term adds nothing.
            byte resultA = 255;

            byte mA;

            byte sA;
            byte sR;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (filterLength[managerCache + index] != 0)
                {
                    sR = wrapperDisposed[childCategory + index * 2 + 0];
                    sA = wrapperDisposed[childCategory + index * 2 + 1];
                    // Grey and alpha are both scaled by coverage here, as the colour overloads
                    // scale every channel.
                    if (filterLength[managerCache + index] < 255)
                    {
                        sR = (byte)((sR * filterLength[managerCache + index] + 255) >> 8);
                        sA = (byte)((sA * filterLength[managerCache + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        // The destination byte is its grey value; there is no destination alpha to
                        // read.
                        mA = captionLength[previousUrl + index];

                        byte tempA = (byte)(255 - resultA);
                        byte saA = (byte)(255 - sA);

                        // Same darken rule as the colour overloads, on one channel with
                        // destination alpha 255. Only grey is written back. Example: sA 255, sR 60
                        // over mA 90 gives (min(15300, 22950) + 255) >> 8 = 60.
                        mA = (byte)((System.Math.Min(sR * resultA, mA * sA) + sR * tempA + mA * saA + 255) >> 8);

                        captionLength[previousUrl + index] = mA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-value overload for a one-byte destination: wrapperDisposed packs alpha in bits
        /// 8–15 and grey in bits 0–7, and higher bits are ignored.
        /// </summary>
        internal override void FindBitmap(byte[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte resultA = 255;

            byte mA;

            byte sA;
            byte sR;

            int index;
            for (index = 0; index < childCancel; index++)
            {
                if (childCategory[filterLength + index] != 0)
                {
                    // Alpha comes from the second byte here, not the top byte as in the ARGB
                    // overloads, so the value passed in is packed differently from those colours.
                    sA = (byte)((wrapperDisposed >> 8) & 0xFF);
                    sR = (byte)((wrapperDisposed) & 0xFF);
                    if (childCategory[filterLength + index] < 255)
                    {
                        sR = (byte)((sR * childCategory[filterLength + index] + 255) >> 8);
                        sA = (byte)((sA * childCategory[filterLength + index] + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        mA = captionLength[previousUrl + index];

                        byte tempA = (byte)(255 - resultA);
                        byte saA = (byte)(255 - sA);

                        // Identical to the array overload's blend; only the source of sR and sA
                        // differs.
                        mA = (byte)((System.Math.Min(sR * resultA, mA * sA) + sR * tempA + mA * saA + 255) >> 8);

                        captionLength[previousUrl + index] = mA;
                    }
                }
            }
        }

        #endregion Methods
    }
}
