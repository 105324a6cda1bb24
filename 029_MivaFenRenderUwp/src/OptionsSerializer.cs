/*
 * Builds a table of fixed-point resampling weights from a kernel and keeps each phase normalised.
 * UncheckNetwork sizes the table through SplitTemplate and samples the kernel's right half at 256
 * steps per unit, writing each value on both sides of the centre. Unless told not to, it then
 * calls DeployAddin, which makes the taps of every phase sum to exactly PRECISION and mirrors the
 * table again. CheckEmulator and ExtractSelection give the image samplers the tap count and the
 * table; before UncheckNetwork runs, these are zero and 256 zeros.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class OptionsSerializer
    {
        /// <summary>
        /// Weights are 14-bit fixed point, so PRECISION (16384) stands for a weight of 1.0.
        /// </summary>
        internal const int PRECISION_BITS = 14;
        internal const int PRECISION = (1 << PRECISION_BITS);
        internal const int PRECISION_MASK = PRECISION - 1;
        /// <summary>
        /// The kernel is sampled 256 times per unit (fx_scale), so the table holds fx_scale entries
        /// for each tap.
        /// </summary>
        internal const int fx_bits = 8;
        internal const int fx_scale = (1 << fx_bits);
        internal const int fx_mask = fx_scale - 1;

        private double dDropRatio;
        private uint dwSubFilters;
        private int nDivTableSize;
        /// <summary>
        /// Tap i of phase c is stored at i * fx_scale + c, giving dwSubFilters blocks of fx_scale
        /// entries.
        /// </summary>
        private short[] pResampleRangeH;

        internal OptionsSerializer()
        {
            pResampleRangeH = new short[fx_scale];
        }

        internal uint CheckEmulator => dwSubFilters;
        internal short[] ExtractSelection => pResampleRangeH;

        /// <summary>
        /// For each of the 256 phases, the taps are rescaled to sum to PRECISION, and the rounding
        /// error is then removed one unit at a time; the while loop checks the sum again after
        /// every change.
        /// </summary>
        internal void DeployAddin()
        {
            uint dwChannel;
            int iPinDropDir = 1;
            for (dwChannel = 0; dwChannel < fx_scale; dwChannel++)
            {
                while (true)
                {
                    int nSum = 0;
                    for (uint i = 0; i < dwSubFilters; i++)
                        nSum += pResampleRangeH[i * fx_scale + dwChannel];
                    if (nSum == PRECISION)
                        break;
                    double factor = PRECISION / (double)nSum;
                    nSum = 0;
                    for (uint i = 0; i < dwSubFilters; i++)
                        nSum += pResampleRangeH[i * fx_scale + dwChannel] = (short)(pResampleRangeH[i * fx_scale + dwChannel] * factor + 0.5);
                    // Example: a rounded sum of 16381 leaves -3, so iDropDir is +1 and the centre
                    // tap (index dwSubFilters / 2) gains 1 before the next check.
                    nSum -= PRECISION;
                    int iDropDir = nSum > 0 ? -1 : 1;
                    // One tap changes per pass; nCount grows only when a picked tap has already
                    // reached PRECISION, and later picks then alternate sides outward from the
                    // centre.
                    int nCount = (dwSubFilters != 0 && nSum != 0) ? 1 : 0;
                    for (uint i = 0; i < nCount; i++)
                    {
                        iPinDropDir = iPinDropDir == 1 ? 0 : 1;
                        uint dwPinItem = iPinDropDir != 0 ? dwSubFilters / 2 + i / 2 : dwSubFilters / 2 - i / 2;
                        if (pResampleRangeH[dwPinItem * fx_scale + dwChannel] < PRECISION)
                        {
                            pResampleRangeH[dwPinItem * fx_scale + dwChannel] += (short)iDropDir;
                            nSum += iDropDir;
                        }
                        else if (nCount < dwSubFilters)
                            nCount++;
                    }
                }
            }
            // mirror the table around its centre
            uint dwHalf = dwSubFilters << (fx_bits - 1);
            for (dwChannel = 0; dwChannel < dwHalf; dwChannel++)
            {
                pResampleRangeH[dwHalf + dwChannel] = pResampleRangeH[dwHalf - dwChannel];
            }
            // Mirroring never writes index 0, so index 0 takes the last entry.
            uint dwLast = (dwSubFilters << fx_bits) - 1;
            pResampleRangeH[0] = pResampleRangeH[dwLast];
        }

        /// <summary>
        /// The tap count is twice the ratio rounded up, and the table only ever grows. Example: a
        /// ratio of 1.5 gives 4 taps, a 1024-entry table and an nDivTableSize of -1.
        /// </summary>
        internal void SplitTemplate(double nFilterRatio)
        {
            dDropRatio = nFilterRatio;
            dwSubFilters = ((uint)Math.Ceiling(nFilterRatio) << 1);
            nDivTableSize = -((int)(dwSubFilters >> 1) - 1);
            uint dwSubFilters2 = dwSubFilters << fx_bits;
            if (dwSubFilters2 > pResampleRangeH.Length)
                pResampleRangeH = new short[dwSubFilters2];
        }

        internal void UncheckNetwork(MenuService kernel, bool bPinCollect = true)
        {
            double max_filter = kernel.IncreaseFunction;
            SplitTemplate(max_filter);
            // Half the table, e.g. 512 for 4 taps, which is also the centre index that x = 0 maps
            // to.
            uint table_size = dwSubFilters << fx_bits >> 1;
            uint dwChannel;
            for (dwChannel = 0; dwChannel < table_size; dwChannel++)
            {
                double x = dwChannel / (double)fx_scale;
                double y = kernel.LoadDrive(x);
                pResampleRangeH[table_size + dwChannel] = pResampleRangeH[table_size - dwChannel] = (short)(y * PRECISION);
            }
            uint dwLast = (dwSubFilters << fx_bits) - 1;
            pResampleRangeH[0] = pResampleRangeH[dwLast];

            if (bPinCollect)
            {
                DeployAddin();
            }
        }

    }

}
