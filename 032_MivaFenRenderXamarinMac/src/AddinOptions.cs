/*
 * Builds a table of short filter weights in which 16384 stands for 1.0, sampled 256 times per unit
 * of distance across a width of twice the rounded-up radius. EnableAspect sizes the table through
 * DeployConfig and samples the filter symmetrically around its centre. By default it then runs
 * FindForm, which adjusts the taps so that for each of the 256 sub-positions they sum to 16384.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    class AddinOptions
    {
        internal const int lineInstance = 14;
        /// <summary>
        /// 1 &lt;&lt; 14 = 16384, the weight for a full contribution.
        /// </summary>
        internal const int sessionMap = (1 << lineInstance);
        internal const int versionInitialized = (sessionMap - 1);
        internal const int messageLength = 8;
        /// <summary>
        /// 1 &lt;&lt; 8 = 256 samples per unit step.
        /// </summary>
        internal const int uriCount = (1 << messageLength);
        internal const int firstCancel = (uriCount - 1);

        double radius;
        uint diameter;
        int start;
        short[] weights;
        internal AddinOptions() { weights = new short[uriCount]; }
        internal uint ListImage { get { return diameter; } }
        internal short[] NavigateBuilder { get { return weights; } }

        /// <summary>
        /// For each sub-position j it sums the taps one unit apart, at i * 256 + j. If the sum is
        /// not 16384, it rescales them by 16384 / sum with rounding and nudges tap diameter
        /// &gt;&gt; 1 by one toward the target, repeating until the sum matches. Afterwards
        /// weights[h - j] is copied onto weights[h + j].
        /// </summary>
        internal void FindForm()
        {
            uint j;

            int f = 1;

            for (j = 0; j < AddinOptions.uriCount; j++)
            {
                while (true)
                {
                    int t = 0;
                    uint i;
                    for (i = 0; i < diameter; i++)
                        t += weights[(i * uriCount) + j];

                    if (t == sessionMap)
                        break;

                    double k = (double)sessionMap / t;

                    t = 0;
                    for (i = 0; i < diameter; i++)
                        t += weights[((i * 256) + j)] = (short)(weights[(i * uriCount) + j] * k + 0.5);
                    t -= sessionMap;
                    int b = ((t > 0) ? -1 : 1);
                    // At most one nudge per pass, because v is 0 or 1 and so i only takes the
                    // value 0.
                    int v = (diameter != 0 && t != 0) ? 1 : 0;
                    for (i = 0; i < v; i++)
                    {
                        f ^= 1;
                        uint n = ((f != 0) ? (diameter >> 1) + (i >> 1) : (diameter >> 1) - (i >> 1));
                        if (weights[(n * uriCount) + j] < sessionMap)
                        {
                            weights[(n * uriCount) + j] += (short)b;
                            t += b;
                        }
                    }
                }
            }

            uint h = diameter << (messageLength - 1);

            for (j = 0; j < h; j++)
                weights[h + j] = weights[h - j];

            uint d = ((diameter << messageLength) - 1);
            weights[0] = weights[d];
        }

        internal void DeployConfig(double filterRadius)
        {
            radius = filterRadius;
            // Example: radius 1.5 gives diameter 4, start -1 and a table of 4 << 8 = 1024 entries;
            // the array only ever grows.
            diameter = (uint)Math.Ceiling(filterRadius) * 2;
            start = -((int)(diameter >> 1) - 1);
            uint n = diameter << messageLength;
            if (n > weights.Length)
                weights = new short[n];
        }

        internal void EnableAspect(OutlineStream filter, bool normalize = true)
        {
            double filterRadius = filter.UpdateSolution;
            DeployConfig(filterRadius);
            uint i, h, d;
            for (h = diameter << (messageLength - 1), i = 0; i < h; i++)
            {
                double delta = i / 256.0;
                double alpha = filter.SaveOptions(delta);

                // Example: with diameter 4, h = 512, so the sample at distance i / 256 fills
                // entries 512 + i and 512 - i.
                weights[h + i] = weights[h - i] = (short)(alpha * sessionMap);
            }
            d = (diameter << messageLength) - 1;
            weights[0] = weights[d];
            if (normalize)
                FindForm();
        }
    }
}
