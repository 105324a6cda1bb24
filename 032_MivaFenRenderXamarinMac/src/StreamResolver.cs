/*
 * Composites source pixels over destination pixels in place, always halving the source alpha
 * before blending. It handles packed 32-bit ARGB integers, four-byte R,G,B,A bytes, a one-byte
 * destination fed by a two-byte value-plus-alpha source, two-byte value-plus-alpha, and three-byte
 * RGB destinations fed by an R,G,B,A source. Each override takes a destination array with a start
 * offset, a pixel count, either a source array with an offset or one packed colour, and a byte
 * coverage mask with its offset. A pixel whose mask or effective alpha is zero is left untouched.
 * Where the destination stores alpha, the blend merges both alphas into a new destination alpha
 * and rescales the source weight by it. The class reads no fields, so calls are independent and
 * the caller must make every offset plus count fit its arrays.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents a blending service that composes at half opacity.
    /// </summary>
    internal class StreamResolver : TeltanexService
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public StreamResolver() : base()
        {
        }

        /// <summary>
        /// Blends packed ARGB source pixels (alpha in bits 24-31, then red, green, blue) into
        /// packed ARGB destination pixels. dataAvailable and wrapperEnabled are the destination and
        /// its offset, and timerList is the pixel count. syncObjectCollection and
        /// variableCollection are the source and its offset, and queryID and firstReason are the
        /// coverage mask and its offset.
        /// </summary>
        internal override void TestDrive(Int32[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                // Scales source alpha by coverage with (a*m+255)>>8, which approximates a*m/255.
                // Alpha 200 with mask 255 gives (51000+255)>>8 = 200. A mask of 0 gives 255>>8 =
                // 0, so masked-out pixels drop out at the zero check below.
                var srcA = (Byte)((((syncObjectCollection[variableCollection + i] >> 24) & 0xff) * queryID[firstReason + i] + 255) >> 8);
                // Halving is what makes this blend half as strong as normal "over". The 200 from
                // above becomes 100, and integer division rounds down, so a stored alpha of 1
                // becomes 0.
                srcA = (Byte)(srcA / 2);
                // Zero effective alpha means the destination pixel is neither read nor written.
                if (srcA != 0)
                {
                    if (srcA == 255)
                    {
                        dataAvailable[wrapperEnabled + i] = syncObjectCollection[variableCollection + i];
                    }
                    else
                    {
                        // Masking with 0xff after each shift keeps every channel in 0..255, even
                        // though >> on a negative Int32 (alpha of 128 or more) fills the top with
                        // sign bits.
                        var srcR = (Byte)((syncObjectCollection[variableCollection + i] >> 16) & 0xff);
                        var srcG = (Byte)((syncObjectCollection[variableCollection + i] >> 8) & 0xff);
                        var srcB = (Byte)((syncObjectCollection[variableCollection + i] >> 0) & 0xff);
                        var dstA = (Byte)((dataAvailable[wrapperEnabled + i] >> 24) & 0xff);
                        var dstR = (Byte)((dataAvailable[wrapperEnabled + i] >> 16) & 0xff);
                        var dstG = (Byte)((dataAvailable[wrapperEnabled + i] >> 8) & 0xff);
                        var dstB = (Byte)((dataAvailable[wrapperEnabled + i] >> 0) & 0xff);
                        // coef is the source weight in 0..1; an srcA of 100 gives about 0.392.
                        var coef = srcA / 255.0;
                        // An opaque destination stays opaque and keeps the plain weight. Any other
                        // destination needs a new alpha and a renormalised weight.
                        if (dstA != 255)
                        {
                            var srcAA = dstA / 255.0;
                            // Union of the two coverages, d + s - d*s. Destination 0.5 with source
                            // 0.392 gives 0.5 + 0.392 - 0.196 = 0.696.
                            srcAA = srcAA + coef - srcAA * coef;
                            // The Byte cast truncates rather than rounds, so 0.696*255 = 177.5 is
                            // stored as 177.
                            dstA = (Byte)(srcAA * 255);
                            // Dividing by the combined alpha renormalises the source share:
                            // 0.392/0.696 is about 0.563. The combined alpha is never below coef
                            // and is nonzero because srcA is, so coef stays within 0..1. With a
                            // fully transparent destination the combined alpha equals coef, the
                            // weight becomes 1, and the source colour replaces the old one.
                            coef = coef / srcAA;
                        }
                        // f is the destination weight, and f plus coef is 1. Each channel is
                        // therefore a weighted average that stays within 0..255 before its
                        // truncating Byte cast.
                        var  f = 1.0 - coef;
                        dstB = (Byte)(dstB * f + srcB * coef); ;
                        dstG = (Byte)(dstG * f + srcG * coef); ;
                        dstR = (Byte)(dstR * f + srcR * coef); ;
                        // Repacks as ARGB. A stored alpha of 128 or more sets bit 31 and gives a
                        // negative Int32, which the masked unpacking above reads back correctly.
                        dataAvailable[wrapperEnabled + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + (dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but one packed ARGB colour (syncObjectCollection) is
        /// used for every pixel. variableCollection and queryID are the mask and its offset.
        /// </summary>
        internal override void TestDrive(Int32[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            // The colour is split into channels once, because only the mask changes from pixel to
            // pixel.
            var srcA_ = (Byte)((syncObjectCollection >> 24) & 0xff);
            var srcR_ = (Byte)((syncObjectCollection >> 16) & 0xff);
            var srcG_ = (Byte)((syncObjectCollection >> 8) & 0xff);
            var srcB_ = (Byte)((syncObjectCollection >> 0) & 0xff);
            for (Int32 i = 0; i < timerList; i++)
            {
                // Colour alpha 255 with mask 128 gives (32640+255)>>8 = 128, which halves to 64.
                var srcA = (Byte)((srcA_ * variableCollection[queryID + i] + 255) >> 8);
                srcA = (Byte)(srcA / 2);
                if (srcA != 0)
                {
                    if (srcA == 255)
                    {
                        dataAvailable[wrapperEnabled + i] = syncObjectCollection;
                    }
                    else
                    {
                        var dstA = (Byte)((dataAvailable[wrapperEnabled + i] >> 24) & 0xff);
                        var dstR = (Byte)((dataAvailable[wrapperEnabled + i] >> 16) & 0xff);
                        var dstG = (Byte)((dataAvailable[wrapperEnabled + i] >> 8) & 0xff);
                        var dstB = (Byte)((dataAvailable[wrapperEnabled + i] >> 0) & 0xff);
                        // 64 gives a weight of about 0.251. The alpha union and renormalisation
                        // follow as in the array overload.
                        var coef = srcA / 255.0;
                        if (dstA != 255)
                        {
                            var srcAA = dstA / 255.0;
                            srcAA = srcAA + coef - srcAA * coef;
                            dstA = (Byte)(srcAA * 255);
                            coef = coef / srcAA;
                        }
                        var  f = 1.0 - coef;
                        dstB = (Byte)(dstB * f + srcB_ * coef); ;
                        dstG = (Byte)(dstG * f + srcG_ * coef); ;
                        dstR = (Byte)(dstR * f + srcR_ * coef); ;
                        dataAvailable[wrapperEnabled + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + (dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array version in which each pixel is four consecutive bytes in R, G, B, A order, so
        /// pixel i starts at offset + 4*i in both source and destination. queryID and firstReason
        /// give the mask.
        /// </summary>
        internal override void TestDrive(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Byte[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                // A zero mask skips the pixel before any source or destination byte is read.
                if (queryID[firstReason + i] != 0)
                {
                    var srcA = syncObjectCollection[variableCollection + (4 * i) + 3];
                    // Only the stored alpha is halved here; coverage goes into coef below instead
                    // of into srcA.
                    srcA = (Byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        var srcR = syncObjectCollection[variableCollection + (4 * i) + 0];
                        var srcG = syncObjectCollection[variableCollection + (4 * i) + 1];
                        var srcB = syncObjectCollection[variableCollection + (4 * i) + 2];
                        var dstR = dataAvailable[wrapperEnabled + (4 * i) + 0];
                        var dstG = dataAvailable[wrapperEnabled + (4 * i) + 1];
                        var dstB = dataAvailable[wrapperEnabled + (4 * i) + 2];
                        var dstA = dataAvailable[wrapperEnabled + (4 * i) + 3];
                        // Coverage and halved alpha form one weight. mask*srcA is integer
                        // arithmetic, and the two divisions by 255.0 bring it to 0..1. Mask 128
                        // with stored alpha 255 gives 128*127/65025, about 0.25.
                        var coef = queryID[firstReason + i] * srcA / 255.0 / 255.0;
                        // Same alpha union and renormalisation as the packed overload, applied to
                        // the fourth byte of the destination pixel.
                        if (dstA != 255)
                        {
                            var srcAA = dstA / 255.0;
                            srcAA = srcAA + coef - srcAA * coef;
                            dstA = (Byte)(srcAA * 255);
                            coef = coef / srcAA;
                        }
                        var f = 1.0 - coef;
                        dstB = (Byte)(dstB * f + srcB * coef); ;
                        dstG = (Byte)(dstG * f + srcG * coef); ;
                        dstR = (Byte)(dstR * f + srcR * coef); ;
                        // Channels are written back to the same R, G, B, A positions they were
                        // read from.
                        dataAvailable[wrapperEnabled + (4 * i) + 0] = dstR;
                        dataAvailable[wrapperEnabled + (4 * i) + 1] = dstG;
                        dataAvailable[wrapperEnabled + (4 * i) + 2] = dstB;
                        dataAvailable[wrapperEnabled + (4 * i) + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Fills an R,G,B,A byte destination from one packed ARGB colour (alpha in bits 24-31). The
        /// colour's channels are unpacked once and reused for each pixel.
        /// </summary>
        internal override void TestDrive(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            Byte srcR, srcG, srcB;
            var srcA_ = (Byte)((syncObjectCollection >> 24) & 0xff);
            srcR = (Byte)((syncObjectCollection >> 16) & 0xff);
            srcG = (Byte)((syncObjectCollection >> 8) & 0xff);
            srcB = (Byte)((syncObjectCollection >> 0) & 0xff);
            for (Int32 i = 0; i < timerList; i++)
            {
                if (variableCollection[queryID + i] != 0)
                {
                    // Halves before applying coverage, so a stored alpha of 0 or 1 skips every
                    // pixel whatever the mask.
                    var srcA = (Byte)(srcA_ / 2);
                    if (srcA != 0)
                    {
                        // + binds tighter than >>, so this is (srcA*mask + 255) >> 8. A halved
                        // alpha of 127 with mask 255 gives 32640 >> 8 = 127.
                        srcA = (Byte)(srcA * variableCollection[queryID + i] + 255 >> 8);
                        if (srcA == 255)
                        {
                            dataAvailable[wrapperEnabled + (4 * i) + 0] = srcR;
                            dataAvailable[wrapperEnabled + (4 * i) + 1] = srcG;
                            dataAvailable[wrapperEnabled + (4 * i) + 2] = srcB;
                            dataAvailable[wrapperEnabled + (4 * i) + 3] = srcA;
                        }
                        else
                        {
                            var dstR = dataAvailable[wrapperEnabled + (4 * i) + 0];
                            var dstG = dataAvailable[wrapperEnabled + (4 * i) + 1];
                            var dstB = dataAvailable[wrapperEnabled + (4 * i) + 2];
                            var dstA = dataAvailable[wrapperEnabled + (4 * i) + 3];
                            // From here the blend matches the R,G,B,A array overload, with
                            // coverage already folded into srcA rather than into coef.
                            var coef = srcA / 255.0;
                            if (dstA != 255)
                            {
                                var srcAA = dstA / 255.0;
                                srcAA = srcAA + coef - srcAA * coef;
                                dstA = (Byte)(srcAA * 255);
                                coef = coef / srcAA;
                            }
                            var f = 1.0 - coef;
                            dstB = (Byte)(dstB * f + srcB * coef); ;
                            dstG = (Byte)(dstG * f + srcG * coef); ;
                            dstR = (Byte)(dstR * f + srcR * coef); ;
                            dataAvailable[wrapperEnabled + (4 * i) + 0] = dstR;
                            dataAvailable[wrapperEnabled + (4 * i) + 1] = dstG;
                            dataAvailable[wrapperEnabled + (4 * i) + 2] = dstB;
                            dataAvailable[wrapperEnabled + (4 * i) + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a two-byte source (value at 2*i, alpha at 2*i+1) into a one-byte-per-pixel
        /// destination that has no alpha. The result is a plain weighted mix, and no alpha is
        /// computed or written.
        /// </summary>
        internal override void InsertForm(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Byte[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (queryID[firstReason + i] != 0)
                {
                    var srcA = syncObjectCollection[variableCollection + (2 * i) + 1];
                    srcA = (Byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        var color = syncObjectCollection[variableCollection + (2 * i) + 0];
                        // i * 1 is the one-byte destination stride, against the two-byte stride of
                        // the source.
                        var backgroundColor = dataAvailable[wrapperEnabled + (i * 1)];
                        // Same weight as the R,G,B,A path. Mask 255 with stored alpha 200 gives
                        // 255*100/65025, about 0.392, so a value of 0 under a source of 255
                        // becomes about 100.
                        var coef = queryID[firstReason + i] * srcA / 255.0 / 255.0;
                        // Without a destination alpha there is no renormalisation, so f is simply
                        // the remainder of the weight.
                        var f = 1.0 - coef;
                        backgroundColor = (Byte)(backgroundColor * f + color * coef);
                        dataAvailable[wrapperEnabled + (i * 1)] = backgroundColor;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel version with one packed colour. Bits 8-15 hold the alpha and bits 0-7 the
        /// value; higher bits are ignored.
        /// </summary>
        internal override void InsertForm(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            Byte color;
            var srcA_ = (Byte)((syncObjectCollection >> 8) & 0xff);
            color = (Byte)((syncObjectCollection >> 0) & 0xff);
            for (Int32 i = 0; i < timerList; i++)
            {
                if (variableCollection[queryID + i] != 0)
                {
                    var srcA = (Byte)(srcA_ / 2);
                    if (srcA != 0)
                    {
                        var backgroundColor = dataAvailable[wrapperEnabled + (i * 1)];
                        var coef = variableCollection[queryID + i] * srcA / 255.0 / 255.0;
                        var  f = 1.0 - coef;
                        backgroundColor = (Byte)(backgroundColor * f + color * coef);
                        dataAvailable[wrapperEnabled + (i * 1)] = backgroundColor;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-plus-alpha source over a two-byte value-plus-alpha destination. Like the
        /// R,G,B,A path it merges the alphas and renormalises the weight, but for one colour
        /// channel.
        /// </summary>
        internal override void LoadTextFile(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Byte[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (queryID[firstReason + i] != 0)
                {
                    var srcA = syncObjectCollection[variableCollection + (2 * i) + 1];
                    srcA = (Byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        var srcR = syncObjectCollection[variableCollection + (2 * i) + 0];
                        var dstR = dataAvailable[wrapperEnabled + (2 * i) + 0];
                        var dstA = dataAvailable[wrapperEnabled + (2 * i) + 1];
                        var coef = queryID[firstReason + i] * srcA / 255.0 / 255.0;
                        // An opaque destination keeps coef. A destination alpha of 0 makes the
                        // weight 1, so the source value is copied and the new alpha is coef*255,
                        // truncated.
                        if (dstA != 255)
                        {
                            var srcAA = dstA / 255.0;
                            srcAA = srcAA + coef - srcAA * coef;
                            dstA = (Byte)(srcAA * 255);
                            coef = coef / srcAA;
                        }
                        var f = 1.0 - coef;
                        dstR = (Byte)(dstR * f + srcR * coef); ;
                        dataAvailable[wrapperEnabled + (2 * i) + 0] = dstR;
                        // The alpha byte is written back even when the destination was opaque, in
                        // which case it still holds 255.
                        dataAvailable[wrapperEnabled + (2 * i) + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour form of the method above, reading alpha from bits 8-15 and the value from
        /// bits 0-7 of syncObjectCollection.
        /// </summary>
        internal override void LoadTextFile(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            Byte srcR;
            var srcA_ = (Byte)((syncObjectCollection >> 8) & 0xff);
            srcR = (Byte)((syncObjectCollection >> 0) & 0xff);
            for (Int32 i = 0; i < timerList; i++)
            {
                if (variableCollection[queryID + i] != 0)
                {
                    var srcA = (Byte)(srcA_ / 2);
                    if (srcA != 0)
                    {
                        var dstR = dataAvailable[wrapperEnabled + (2 * i) + 0];
                        var dstA = dataAvailable[wrapperEnabled + (2 * i) + 1];
                        var coef = variableCollection[queryID + i] * srcA / 255.0 / 255.0;
                        if (dstA != 255)
                        {
                            var srcAA = dstA / 255.0;
                            srcAA = srcAA + coef - srcAA * coef;
                            dstA = (Byte)(srcAA * 255);
                            coef = coef / srcAA;
                        }
                        var  f = 1.0 - coef;
                        dstR = (Byte)(dstR * f + srcR * coef); ;
                        dataAvailable[wrapperEnabled + (2 * i) + 0] = dstR;
                        dataAvailable[wrapperEnabled + (2 * i) + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// R,G,B,A source with a four-byte stride over an R,G,B destination with a three-byte
        /// stride and no alpha. The blend is a straight mix, and the source alpha only affects the
        /// weight.
        /// </summary>
        internal override void OpenXmlFile(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Byte[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (queryID[firstReason + i] != 0)
                {
                    var srcA = syncObjectCollection[variableCollection + (4 * i) + 3];
                    srcA = (Byte)(srcA / 2);
                    if (srcA != 0)
                    {
                        var srcR = syncObjectCollection[variableCollection + (4 * i) + 0];
                        var srcG = syncObjectCollection[variableCollection + (4 * i) + 1];
                        var srcB = syncObjectCollection[variableCollection + (4 * i) + 2];
                        // Destination indexes use 3*i while source indexes use 4*i. Changing
                        // either stride misaligns every pixel after the first.
                        var dstR = dataAvailable[wrapperEnabled + (3 * i) + 0];
                        var dstG = dataAvailable[wrapperEnabled + (3 * i) + 1];
                        var dstB = dataAvailable[wrapperEnabled + (3 * i) + 2];
                        // Mask 255 with stored alpha 255 gives 255*127/65025, about 0.498, the
                        // largest weight this method can reach.
                        var coef = queryID[firstReason + i] * srcA / 255.0 / 255.0;
                        var  f = 1.0 - coef;
                        dstB = (Byte)(dstB * f + srcB * coef); ;
                        dstG = (Byte)(dstG * f + srcG * coef); ;
                        dstR = (Byte)(dstR * f + srcR * coef); ;
                        dataAvailable[wrapperEnabled + (3 * i) + 0] = dstR;
                        dataAvailable[wrapperEnabled + (3 * i) + 1] = dstG;
                        dataAvailable[wrapperEnabled + (3 * i) + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Packed ARGB colour over a three-byte R,G,B destination. The colour's halved alpha is
        /// used only in the weight and is not stored.
        /// </summary>
        internal override void OpenXmlFile(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            Byte srcR, srcG, srcB;
            var srcA_ = (Byte)((syncObjectCollection >> 24) & 0xff);
            srcR = (Byte)((syncObjectCollection >> 16) & 0xff);
            srcG = (Byte)((syncObjectCollection >> 8) & 0xff);
            srcB = (Byte)((syncObjectCollection >> 0) & 0xff);
            for (Int32 i = 0; i < timerList; i++)
            {
                if (variableCollection[queryID + i] != 0)
                {
                    var srcA = (Byte)(srcA_ / 2);
                    if (srcA != 0)
                    {
                        var dstR = dataAvailable[wrapperEnabled + (3 * i) + 0];
                        var dstG = dataAvailable[wrapperEnabled + (3 * i) + 1];
                        var dstB = dataAvailable[wrapperEnabled + (3 * i) + 2];
                        var coef = variableCollection[queryID + i] * srcA / 255.0 / 255.0;
                        var  f = 1.0 - coef;
                        dstB = (Byte)(dstB * f + srcB * coef); ;
                        dstG = (Byte)(dstG * f + srcG * coef); ;
                        dstR = (Byte)(dstR * f + srcR * coef); ;
                        dataAvailable[wrapperEnabled + (3 * i) + 0] = dstR;
                        dataAvailable[wrapperEnabled + (3 * i) + 1] = dstG;
                        dataAvailable[wrapperEnabled + (3 * i) + 2] = dstB;
                    }
                }
            }
        }
    }
}
