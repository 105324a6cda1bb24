/*
 * Applies a difference blend of source pixels onto destination pixels, in place, for packed 32-bit
 * ARGB and four-byte R,G,B,A buffers. Each buffer type has one version taking a source array and
 * one taking a single packed colour. Pixels with a nonzero mask below 255 first have all four
 * source channels scaled by the mask. If the resulting alpha is nonzero, each colour channel
 * becomes s + d minus twice the smaller of s*dA and d*sA, divided by about 256, and alpha becomes
 * sA + dA - sA*dA. The methods use no fields, so calls do not affect each other.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents a difference blending service.
    /// </summary>
    internal class ToolboxService : TeltanexService
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ToolboxService() : base()
        {
        }

        /// <summary>
        /// Difference blend between packed ARGB arrays. The parameters are the destination and its
        /// offset, the count, the source and its offset, and the mask and its offset.
        /// </summary>
        internal override void TestDrive(Int32[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (queryID[firstReason + i] != 0)
                {
                    var srcA = (Byte)((syncObjectCollection[variableCollection + i] >> 24) & 0xff);
                    var srcR = (Byte)((syncObjectCollection[variableCollection + i] >> 16) & 0xff);
                    var srcG = (Byte)((syncObjectCollection[variableCollection + i] >> 8) & 0xff);
                    var srcB = (Byte)((syncObjectCollection[variableCollection + i] >> 0) & 0xff);

                    // Coverage below 255 scales colour together with alpha, which keeps the
                    // channels in the alpha-weighted form the formula below uses. Mask 128 turns
                    // red 200 into (25600+255)>>8 = 100.
                    if (queryID[firstReason + i] < 255)
                    {
                        srcR = (Byte)(((srcR * queryID[firstReason + i]) + 255) >> 8);
                        srcG = (Byte)(((srcG * queryID[firstReason + i]) + 255) >> 8);
                        srcB = (Byte)(((srcB * queryID[firstReason + i]) + 255) >> 8);
                        srcA = (Byte)(((srcA * queryID[firstReason + i]) + 255) >> 8);
                    }

                    // A scaled alpha of zero leaves the destination pixel unchanged.
                    if (srcA != 0)
                    {
                        var dstA = (Byte)((dataAvailable[wrapperEnabled + i] >> 24) & 0xff);
                        var dstR = (Byte)((dataAvailable[wrapperEnabled + i] >> 16) & 0xff);
                        var dstG = (Byte)((dataAvailable[wrapperEnabled + i] >> 8) & 0xff);
                        var dstB = (Byte)((dataAvailable[wrapperEnabled + i] >> 0) & 0xff);

                        // With both alphas 255, red 200 over 50 gives min(51000, 12750) = 12750,
                        // then (2*12750+255)>>8 = 100, and 200 + 50 - 100 = 150, the absolute
                        // difference. Min picks whichever channel is smaller once each is weighted
                        // by the other pixel's alpha.
                        dstR = (Byte)(srcR + dstR - ((((2 * Math.Min(srcR * dstA, dstR * srcA)) + 255) >> 8)));
                        dstG = (Byte)(srcG + dstG - ((((2 * Math.Min(srcG * dstA, dstG * srcA)) + 255) >> 8)));
                        dstB = (Byte)(srcB + dstB - ((((2 * Math.Min(srcB * dstA, dstB * srcA)) + 255) >> 8)));
                        // Alpha is the union of coverages: 128 over 128 gives 128 + 128 -
                        // ((16384+255)>>8 = 64) = 192.
                        dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                        // Repacks as ARGB; an alpha of 128 or more gives a negative Int32, which
                        // the masked unpacking reads back correctly.
                        dataAvailable[wrapperEnabled + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + (dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour version. The colour is unpacked again inside the loop because mask scaling
        /// overwrites the local channels, and reusing them would compound the scaling across
        /// pixels.
        /// </summary>
        internal override void TestDrive(Int32[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (variableCollection[queryID + i] != 0)
                {
                    var srcA = (Byte)((syncObjectCollection >> 24) & 0xff);
                    var srcR = (Byte)((syncObjectCollection >> 16) & 0xff);
                    var srcG = (Byte)((syncObjectCollection >> 8) & 0xff);
                    var srcB = (Byte)((syncObjectCollection >> 0) & 0xff);

                    if (variableCollection[queryID + i] < 255)
                    {
                        srcR = (Byte)(((srcR * variableCollection[queryID + i]) + 255) >> 8);
                        srcG = (Byte)(((srcG * variableCollection[queryID + i]) + 255) >> 8);
                        srcB = (Byte)(((srcB * variableCollection[queryID + i]) + 255) >> 8);
                        srcA = (Byte)(((srcA * variableCollection[queryID + i]) + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        var dstA = (Byte)((dataAvailable[wrapperEnabled + i] >> 24) & 0xff);
                        var dstR = (Byte)((dataAvailable[wrapperEnabled + i] >> 16) & 0xff);
                        var dstG = (Byte)((dataAvailable[wrapperEnabled + i] >> 8) & 0xff);
                        var dstB = (Byte)((dataAvailable[wrapperEnabled + i] >> 0) & 0xff);

                        dstR = (Byte)(srcR + dstR - ((((2 * Math.Min(srcR * dstA, dstR * srcA)) + 255) >> 8)));
                        dstG = (Byte)(srcG + dstG - ((((2 * Math.Min(srcG * dstA, dstG * srcA)) + 255) >> 8)));
                        dstB = (Byte)(srcB + dstB - ((((2 * Math.Min(srcB * dstA, dstB * srcA)) + 255) >> 8)));
                        dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                        dataAvailable[wrapperEnabled + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + (dstB);
                    }
                }
            }
        }

        /// <summary>
        /// R,G,B,A byte-array version, with four bytes per pixel in R, G, B, A order for both
        /// source and destination, so pixel i starts at offset + 4*i.
        /// </summary>
        internal override void TestDrive(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Byte[] syncObjectCollection, Int32 variableCollection, Byte[] queryID, Int32 firstReason)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (queryID[firstReason + i] != 0)
                {
                    var srcR = syncObjectCollection[variableCollection + (4 * i) + 0];
                    var srcG = syncObjectCollection[variableCollection + (4 * i) + 1];
                    var srcB = syncObjectCollection[variableCollection + (4 * i) + 2];
                    var srcA = syncObjectCollection[variableCollection + (4 * i) + 3];

                    if (queryID[firstReason + i] < 255)
                    {
                        srcR = (Byte)(((srcR * queryID[firstReason + i]) + 255) >> 8);
                        srcG = (Byte)(((srcG * queryID[firstReason + i]) + 255) >> 8);
                        srcB = (Byte)(((srcB * queryID[firstReason + i]) + 255) >> 8);
                        srcA = (Byte)(((srcA * queryID[firstReason + i]) + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The destination alpha is read before any channel is rewritten, because
                        // each colour formula needs both original alphas.
                        var dstR = dataAvailable[wrapperEnabled + (4 * i) + 0];
                        var dstG = dataAvailable[wrapperEnabled + (4 * i) + 1];
                        var dstB = dataAvailable[wrapperEnabled + (4 * i) + 2];
                        var dstA = dataAvailable[wrapperEnabled + (4 * i) + 3];

                        dstR = (Byte)(srcR + dstR - ((((2 * Math.Min(srcR * dstA, dstR * srcA)) + 255) >> 8)));
                        dstG = (Byte)(srcG + dstG - ((((2 * Math.Min(srcG * dstA, dstG * srcA)) + 255) >> 8)));
                        dstB = (Byte)(srcB + dstB - ((((2 * Math.Min(srcB * dstA, dstB * srcA)) + 255) >> 8)));
                        dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                        dataAvailable[wrapperEnabled + (4 * i) + 0] = dstR;
                        dataAvailable[wrapperEnabled + (4 * i) + 1] = dstG;
                        dataAvailable[wrapperEnabled + (4 * i) + 2] = dstB;
                        dataAvailable[wrapperEnabled + (4 * i) + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour over an R,G,B,A byte destination. As in the Int32 overload, the
        /// channels are unpacked per pixel because the mask scaling modifies them.
        /// </summary>
        internal override void TestDrive(Byte[] dataAvailable, Int32 wrapperEnabled, Int32 timerList, Int32 syncObjectCollection, Byte[] variableCollection, Int32 queryID)
        {
            for (Int32 i = 0; i < timerList; i++)
            {
                if (variableCollection[queryID + i] != 0)
                {
                    var srcA = (Byte)((syncObjectCollection >> 24) & 0xff);
                    var srcR = (Byte)((syncObjectCollection >> 16) & 0xff);
                    var srcG = (Byte)((syncObjectCollection >> 8) & 0xff);
                    var srcB = (Byte)((syncObjectCollection >> 0) & 0xff);

                    if (variableCollection[queryID + i] < 255)
                    {
                        srcR = (Byte)(((srcR * variableCollection[queryID + i]) + 255) >> 8);
                        srcG = (Byte)(((srcG * variableCollection[queryID + i]) + 255) >> 8);
                        srcB = (Byte)(((srcB * variableCollection[queryID + i]) + 255) >> 8);
                        srcA = (Byte)(((srcA * variableCollection[queryID + i]) + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        var dstR = dataAvailable[wrapperEnabled + (4 * i) + 0];
                        var dstG = dataAvailable[wrapperEnabled + (4 * i) + 1];
                        var dstB = dataAvailable[wrapperEnabled + (4 * i) + 2];
                        var dstA = dataAvailable[wrapperEnabled + (4 * i) + 3];

                        // Same difference formula as above: channels that are equal and fully
                        // opaque cancel to about 0, and a fully transparent destination leaves the
                        // scaled source colour.
                        dstR = (Byte)(srcR + dstR - ((((2 * Math.Min(srcR * dstA, dstR * srcA)) + 255) >> 8)));
                        dstG = (Byte)(srcG + dstG - ((((2 * Math.Min(srcG * dstA, dstG * srcA)) + 255) >> 8)));
                        dstB = (Byte)(srcB + dstB - ((((2 * Math.Min(srcB * dstA, dstB * srcA)) + 255) >> 8)));
                        dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                        dataAvailable[wrapperEnabled + (4 * i) + 0] = dstR;
                        dataAvailable[wrapperEnabled + (4 * i) + 1] = dstG;
                        dataAvailable[wrapperEnabled + (4 * i) + 2] = dstB;
                        dataAvailable[wrapperEnabled + (4 * i) + 3] = dstA;

                    }
                }
            }
        }
    }
}
