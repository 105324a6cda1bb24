/*
 * Blends a run of pixels into a destination buffer in place as a weighted average. Each
 * destination channel becomes dst*(1-t) + src*t, where t is source alpha times coverage over
 * 255*255, computed in double and truncated back to a byte. Where the destination has alpha, it is
 * merged as a + t - a*t, and t is divided by that merged alpha. Three-byte and one-byte
 * destinations have no alpha and take the plain average. The methods mirror ViewCollection:
 * per-pixel source arrays or one packed color, each with a coverage byte array.
 */
using System;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides every virtual of ViewCollection and has no fields.
    /// </summary>
    internal class FunctionHelper : ViewCollection
    {
        public FunctionHelper()
        {
        }

        /// <summary>
        /// Both buffers are packed ARGB ints. Alpha and coverage combine into srcA as (A*coverage +
        /// 255) &gt;&gt; 8 with no separate coverage test, because coverage 0 yields (0 + 255)
        /// &gt;&gt; 8 = 0 and the pixel is skipped.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            unchecked
            {
                Byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;
                double fT, _fInvT;

                for (int i = 0; i < queryID; i++)
                {
                    srcA = (Byte)((((containerHeader[valuesSet + i] >> 24) & 0xff) * dataPosition[messageMap + i] + 0xff) >> 8);
                    if (srcA != 0)
                    {
                        // An opaque result copies the source int unchanged and skips the float
                        // math. Since A*coverage + 255 must reach 65280, this happens only when
                        // both A and the coverage are 255.
                        if (srcA == 255)
                        {
                            reasonSet[wrapperSet + i] = containerHeader[valuesSet + i];
                        }
                        else
                        {
                            srcR = (Byte)((containerHeader[valuesSet + i] >> 16) & 0xff);
                            srcG = (Byte)((containerHeader[valuesSet + i] >> 8) & 0xff);
                            srcB = (Byte)(containerHeader[valuesSet + i] & 0xff);
                            dstA = (Byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                            dstR = (Byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                            dstG = (Byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                            dstB = (Byte)(reasonSet[wrapperSet + i] & 0xff);

                            fT = srcA / 255.0;

                            // Over a destination that is not opaque, the new alpha is the union a
                            // + t - a*t. Then t is divided by that union, which is never 0 here
                            // because t is positive. Over a destination alpha of 0 this makes t
                            // exactly 1, so the pixel takes the source color. An opaque
                            // destination keeps alpha 255 and the plain t.
                            if (dstA != 255)
                            {
                                double fTa = dstA / (double)255;
                                fTa = fTa + fT - (fTa * fT);
                                // The cast truncates, so the stored alpha can fall one step below
                                // the exact union.
                                dstA = (Byte)(fTa * 255);

                                fT = fT / fTa;
                            }
                            // The float literal 1.0f widens exactly to double. Over an opaque
                            // pixel, srcA 51 gives t = 0.2, so dstR 100 and srcR 200 blend to
                            // about 100*0.8 + 200*0.2 = 120, truncated to a byte.
                            _fInvT = (1.0f - fT);
                            dstB = (Byte)(dstB * _fInvT + srcB * fT);
                            dstG = (Byte)(dstG * _fInvT + srcG * fT);
                            dstR = (Byte)(dstR * _fInvT + srcR * fT);
                            reasonSet[wrapperSet + i] = unchecked((Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends one packed color through a coverage array. A scaled alpha of 255 writes the color
        /// int as is.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstA, dstR, dstG, dstB, srcA;

            Byte containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);
            Byte containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);
            Byte containerHeader_srcB = (Byte)(containerHeader & 0xff);
            Byte srcB;
            // The color alpha is read once; each pixel's scaled value goes into srcB, so srcA
            // itself never changes and needs no reset.
            srcA = (Byte)((containerHeader >> 24) & 0xff);
            unchecked
            {
                double fT, _fInvT;

                for (int i = 0; i < queryID; i++)
                {
                    srcB = (Byte)((srcA * valuesSet[dataPosition + i] + 0xff) >> 8);
                    if (srcB != 0)
                    {
                        if (srcB == 255)
                        {
                            reasonSet[wrapperSet + i] = containerHeader;
                        }
                        else
                        {
                            dstA = (Byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                            dstR = (Byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                            dstG = (Byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                            dstB = (Byte)(reasonSet[wrapperSet + i] & 0xff);

                            fT = srcB / 255.0;

                            if (dstA != 255)
                            {
                                double fTa = dstA / (double)255;
                                fTa = fTa + fT - (fTa * fT);
                                dstA = (Byte)(fTa * 255);

                                fT = fT / fTa;
                            }
                            _fInvT = (1.0f - fT);
                            dstB = (Byte)(dstB * _fInvT + containerHeader_srcB * fT);
                            dstG = (Byte)(dstG * _fInvT + containerHeader_srcG * fT);
                            dstR = (Byte)(dstR * _fInvT + containerHeader_srcR * fT);
                            reasonSet[wrapperSet + i] = unchecked((Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Both buffers hold R, G, B, A bytes at 4*i. There is no opaque shortcut, and a source
        /// alpha of 0 skips the pixel before any destination byte is read.
        /// </summary>
        internal override void AttachEditor(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            unchecked
            {
                Byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;
                double fT, _fInvT;

                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        srcA = containerHeader[valuesSet + 4 * i + 3];
                        if (srcA != 0)
                        {
                            srcR = containerHeader[valuesSet + 4 * i];
                            srcG = containerHeader[valuesSet + 4 * i + 1];
                            srcB = containerHeader[valuesSet + 4 * i + 2];
                            dstR = reasonSet[wrapperSet + 4 * i];
                            dstG = reasonSet[wrapperSet + 4 * i + 1];
                            dstB = reasonSet[wrapperSet + 4 * i + 2];
                            dstA = reasonSet[wrapperSet + 4 * i + 3];

                            // The int product coverage*srcA is formed first and then divided by
                            // 255.0 twice, so coverage 255 with alpha 255 gives t exactly 1.
                            fT = dataPosition[messageMap + i] * srcA / 255.0 / 255.0;

                            if (dstA != 255)
                            {
                                double fTa = dstA / (double)255;
                                fTa = fTa + fT - (fTa * fT);
                                dstA = (Byte)(fTa * 255);

                                fT = fT / fTa;
                            }
                            _fInvT = (1.0f - fT);
                            dstB = (Byte)(dstB * _fInvT + srcB * fT);
                            dstG = (Byte)(dstG * _fInvT + srcG * fT);
                            dstR = (Byte)(dstR * _fInvT + srcR * fT);
                            reasonSet[wrapperSet + 4 * i] = dstR;
                            reasonSet[wrapperSet + 4 * i + 1] = dstG;
                            reasonSet[wrapperSet + 4 * i + 2] = dstB;
                            reasonSet[wrapperSet + 4 * i + 3] = dstA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a solid color into R, G, B, A bytes. When the scaled alpha is 255, the color
        /// bytes and an alpha of 255 are stored directly; otherwise the same merge as the packed
        /// form applies.
        /// </summary>
        internal override void AttachEditor(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            unchecked
            {
                Byte dstA, dstR, dstG, dstB, srcA;

                Byte containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);
                Byte containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);
                Byte containerHeader_srcB = (Byte)(containerHeader & 0xff);
                Byte srcB;
                double fT, _fInvT;
                for (int i = 0; i < queryID; i++)
                {
                    if (valuesSet[dataPosition + i] != 0)
                    {

                        srcA = (Byte)((containerHeader >> 24) & 0xff);
                        if (srcA != 0)
                        {
                            srcB = (Byte)((srcA * valuesSet[dataPosition + i] + 0xff) >> 8);
                            if (srcB == 255)
                            {
                                reasonSet[wrapperSet + 4 * i] = containerHeader_srcR;
                                reasonSet[wrapperSet + 4 * i + 1] = containerHeader_srcG;
                                reasonSet[wrapperSet + 4 * i + 2] = containerHeader_srcB;
                                reasonSet[wrapperSet + 4 * i + 3] = srcB;
                            }
                            else
                            {
                                dstR = reasonSet[wrapperSet + 4 * i];
                                dstG = reasonSet[wrapperSet + 4 * i + 1];
                                dstB = reasonSet[wrapperSet + 4 * i + 2];
                                dstA = reasonSet[wrapperSet + 4 * i + 3];

                                fT = srcB / 255.0;

                                if (dstA != 255)
                                {
                                    double fTa = dstA / (double)255;
                                    fTa = fTa + fT - (fTa * fT);
                                    dstA = (Byte)(fTa * 255);

                                    fT = fT / fTa;
                                }
                                _fInvT = (1.0f - fT);
                                dstB = (Byte)(dstB * _fInvT + containerHeader_srcB * fT);
                                dstG = (Byte)(dstG * _fInvT + containerHeader_srcG * fT);
                                dstR = (Byte)(dstR * _fInvT + containerHeader_srcR * fT);
                                reasonSet[wrapperSet + 4 * i] = dstR;
                                reasonSet[wrapperSet + 4 * i + 1] = dstG;
                                reasonSet[wrapperSet + 4 * i + 2] = dstB;
                                reasonSet[wrapperSet + 4 * i + 3] = dstA;
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// The destination is one byte per pixel with no alpha. Source pairs are value then alpha,
        /// and the destination byte moves toward the value by t = coverage*alpha/65025. Coverage
        /// and alpha both at 255 give t exactly 1, so the byte is replaced by the value.
        /// </summary>
        internal override void JoinLine(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            unchecked
            {
                Byte dstA;
                double fTa, _fInvT;
                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        Byte srcA = containerHeader[valuesSet + 2 * i + 1];
                        if (srcA != 0)
                        {
                            Byte srcRG = containerHeader[valuesSet + 2 * i];
                            dstA = reasonSet[wrapperSet + i];

                            fTa = (dataPosition[messageMap + i] * srcA) / 255.0 / 255.0;
                            _fInvT = 1.0f - fTa;
                            // The result is truncated; t stays within 0..1 because coverage and
                            // alpha are both bytes.
                            dstA = (Byte)(dstA * _fInvT + srcRG * fTa);
                            reasonSet[wrapperSet + i] = dstA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The value comes from bits 0-7 and the alpha from bits 8-15. A zero alpha skips every
        /// pixel.
        /// </summary>
        internal override void JoinLine(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstA;
            Byte srcA = (Byte)((containerHeader >> 8) & 0xff);
            Byte srcRG = (Byte)(containerHeader & 0xff);
            unchecked
            {
                double fTa, _fInvT;

                for (int i = 0; i < queryID; i++)
                {
                    if ((valuesSet[dataPosition + i] != 0) && (srcA != 0))
                    {

                        dstA = reasonSet[wrapperSet + i];

                        fTa = (valuesSet[dataPosition + i] * srcA) / 255.0 / 255.0;
                        _fInvT = 1.0f - fTa;
                        dstA = (Byte)(dstA * _fInvT + srcRG * fTa);
                        reasonSet[wrapperSet + i] = dstA;

                    }
                }
            }
        }
        /// <summary>
        /// Both buffers hold two-byte value/alpha pixels. The destination alpha is merged and the
        /// value is weighted by t over the merged alpha, as in the four-byte form.
        /// </summary>
        internal override void SortTeltanex(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {
            unchecked
            {
                Byte dstW, dstA, srcA, srcW;
                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        srcA = containerHeader[valuesSet + 2 * i + 1];
                        if (srcA != 0)
                        {
                            srcW = containerHeader[valuesSet + 2 * i];
                            dstW = reasonSet[wrapperSet + 2 * i];
                            dstA = reasonSet[wrapperSet + 2 * i + 1];


                            double fT = (dataPosition[messageMap + i] * srcA) / 255.0 / 255.0;

                            if (dstA != 255)
                            {
                                double fTa = dstA / (double)255;
                                fTa = fTa + fT - (fTa * fT);
                                dstA = (Byte)(fTa * 255);

                                fT = fT / fTa;
                            }
                            double _fInvT = 1.0f - fT;

                            dstW = (Byte)(dstW * _fInvT + srcW * fT);

                            reasonSet[wrapperSet + 2 * i] = dstW;
                            reasonSet[wrapperSet + 2 * i + 1] = dstA;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid form of the value/alpha blend, with the value in bits 0-7 and the alpha in bits
        /// 8-15 of the packed int.
        /// </summary>
        internal override void SortTeltanex(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {

            Byte dstW, dstA;
            Byte srcA = (Byte)((containerHeader >> 8) & 0xff);
            Byte srcW = (Byte)(containerHeader & 0xff);
            unchecked
            {
                for (int i = 0; i < queryID; i++)
                {

                    if ((valuesSet[dataPosition + i] != 0) && (srcA != 0))
                    {
                        dstW = reasonSet[wrapperSet + 2 * i];
                        dstA = reasonSet[wrapperSet + 2 * i + 1];

                        double fT = (valuesSet[dataPosition + i] * srcA) / 255.0 / 255.0;

                        if (dstA != 255)
                        {
                            double fTa = dstA / (double)255;
                            fTa = fTa + fT - (fTa * fT);
                            dstA = (Byte)(fTa * 255);

                            fT = fT / fTa;
                        }
                        double _fInvT = 1.0f - fT;

                        dstW = (Byte)(dstW * _fInvT + srcW * fT);

                        reasonSet[wrapperSet + 2 * i] = dstW;
                        reasonSet[wrapperSet + 2 * i + 1] = dstA;

                    }
                }
            }
        }
        /// <summary>
        /// Blends an R, G, B, A source into a three-byte R, G, B destination. There is no
        /// destination alpha, so each channel is the plain weighted average and nothing else is
        /// written.
        /// </summary>
        internal override void CloneStore(Byte[] reasonSet, int wrapperSet, int queryID, Byte[] containerHeader, int valuesSet, Byte[] dataPosition, int messageMap)
        {


            unchecked
            {
                Byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB;
                double fT, _fInvT;

                for (int i = 0; i < queryID; i++)
                {
                    if (dataPosition[messageMap + i] != 0)
                    {
                        srcA = containerHeader[valuesSet + 4 * i + 3];
                        if (srcA != 0)
                        {
                            srcR = containerHeader[valuesSet + 4 * i];
                            srcG = containerHeader[valuesSet + 4 * i + 1];
                            srcB = containerHeader[valuesSet + 4 * i + 2];
                            dstR = reasonSet[wrapperSet + 3 * i];
                            dstG = reasonSet[wrapperSet + 3 * i + 1];
                            dstB = reasonSet[wrapperSet + 3 * i + 2];

                            fT = dataPosition[messageMap + i] * srcA / 255.0 / 255.0;

                            _fInvT = (1.0f - fT);
                            dstB = (Byte)(dstB * _fInvT + srcB * fT);
                            dstG = (Byte)(dstG * _fInvT + srcG * fT);
                            dstR = (Byte)(dstR * _fInvT + srcR * fT);
                            reasonSet[wrapperSet + 3 * i] = dstR;
                            reasonSet[wrapperSet + 3 * i + 1] = dstG;
                            reasonSet[wrapperSet + 3 * i + 2] = dstB;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a solid color into the three-byte destination. All four channels are split once
        /// since the loop never changes them, and a zero color alpha skips every pixel.
        /// </summary>
        internal override void CloneStore(Byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, Byte[] valuesSet, int dataPosition)
        {
            Byte dstR, dstG, dstB;

            Byte containerHeader_srcA = (Byte)((containerHeader >> 24) & 0xff);
            Byte containerHeader_srcR = (Byte)((containerHeader >> 16) & 0xff);
            Byte containerHeader_srcG = (Byte)((containerHeader >> 8) & 0xff);
            Byte containerHeader_srcB = (Byte)(containerHeader & 0xff);
            double fT, _fInvT;
            unchecked
            {


                for (int i = 0; i < queryID; i++)
                {
                    if ((valuesSet[dataPosition + i] != 0) && (containerHeader_srcA != 0))
                    {
                        dstR = reasonSet[wrapperSet + 3 * i];
                        dstG = reasonSet[wrapperSet + 3 * i + 1];
                        dstB = reasonSet[wrapperSet + 3 * i + 2];

                        fT = valuesSet[dataPosition + i] * containerHeader_srcA / 255.0 / 255.0;

                        _fInvT = (1.0f - fT);
                        dstB = (Byte)(dstB * _fInvT + containerHeader_srcB * fT);
                        dstG = (Byte)(dstG * _fInvT + containerHeader_srcG * fT);
                        dstR = (Byte)(dstR * _fInvT + containerHeader_srcR * fT);
                        reasonSet[wrapperSet + 3 * i] = dstR;
                        reasonSet[wrapperSet + 3 * i + 1] = dstG;
                        reasonSet[wrapperSet + 3 * i + 2] = dstB;
                    }
                }
            }
        }

    }
}
