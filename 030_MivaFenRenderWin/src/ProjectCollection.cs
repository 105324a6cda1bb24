using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Resampling weight table: 256 phases per unit, with weights in fixed point where 1.0 = 1
    /// &lt;&lt; 14 = 16384.
    /// </summary>
    internal class ProjectCollection
    {
        internal const int activeManager = 14;
        internal const int dataPosition = 1 << 14;
        internal const int nextFilter = dataPosition - 1;
        internal const int managerToken = (1 << 3);
        internal const int parentVersion = (1 << 8);
        internal const int currentLock = parentVersion - 1;

        private double filterHandle;
        private uint dataSet;
        private int previousCaption;

        private short[] optionsLength;

        internal ProjectCollection()
        {
            this.optionsLength = new short[ProjectCollection.parentVersion];
        }

        internal uint ExtractContext
        {
            get
            {
                return this.dataSet;
            }
        }
        internal short[] DisconnectToolbox
        {
            get
            {
                return this.optionsLength;
            }
        }

        /// <summary>
        /// Normalises every phase so its taps sum to exactly 16384.
        /// </summary>
        internal void AddBuilder()
        {
            uint i;
            int reverse = 1;
            for (i = 0; i < ProjectCollection.parentVersion; i++)
            {
                int s = 0;
                uint j;
                // A phase's taps are 256 entries apart.
                for (j = 0; j < this.dataSet; j++)
                {
                    s += this.optionsLength[j * ProjectCollection.parentVersion + i];
                }
                if (s != ProjectCollection.dataPosition)
                {
                    // Scales every tap by 16384 / sum and rounds. For example, taps 8000 and 8000
                    // become 8192 each.
                    double f = ProjectCollection.dataPosition / (double)s;
                    s = 0;
                    for (j = 0; j < this.dataSet; j++)
                    {
                        s += this.optionsLength[j * ProjectCollection.parentVersion + i] = (short)((this.optionsLength[j * ProjectCollection.parentVersion + i] * f) + 0.5);
                    }
                    s -= ProjectCollection.dataPosition;
                    int d = (s > 0) ? -1 : 1;
                    // At most one correction is made per pass: the centre tap moves by 1 toward
                    // the target.
                    for (j = 0; j < (this.dataSet == 0 || s == 0 ? 0 : 1); j++)
                    {
                        reverse ^= 1;
                        uint n = (reverse != 0) ? (this.dataSet >> 1) + (j >> 1) : (this.dataSet >> 1) - (j >> 1);
                        if (this.optionsLength[n * ProjectCollection.parentVersion + i] < ProjectCollection.dataPosition)
                        {
                            this.optionsLength[n * ProjectCollection.parentVersion + i] += (short)d;
                            s += d;
                        }
                    }
                    // Repeats the same phase until its sum is exact. At i = 0 the unsigned
                    // decrement wraps, and the loop increment brings it back to 0.
                    i--;
                }
            }

            // Rounding can break symmetry, so the second half is copied back from the first.
            uint half = this.dataSet << 7, last = (this.dataSet << 8) - 1;

            for (i = 0; i < half; i++)
            {
                this.optionsLength[half + i] = this.optionsLength[half - i];
            }

            this.optionsLength[0] = this.optionsLength[last];
        }

        /// <summary>
        /// Sets the radius, and the tap count as twice the rounded-up radius. For example, radius
        /// 2.5 gives 6 taps, first tap offset -2, and 1536 entries. The array only ever grows.
        /// </summary>
        internal void ProcessDisk(double activeManager)
        {
            this.filterHandle = activeManager;
            this.dataSet = (uint)Math.Ceiling(activeManager) << 1;
            this.previousCaption = -((int)(this.dataSet >> 1) - 1);
            uint newSize = this.dataSet << 8;
            if (newSize > this.optionsLength.Length) this.optionsLength = new short[newSize];
        }

        internal void BuildContext(PackageTree activeManager, bool dataPosition = true)
        {
            double r = activeManager.BuildMenu;
            this.ProcessDisk(r);

            uint n, i;
            // Samples the kernel every 1/256 outward from the centre index, writing both sides at
            // once. Values are truncated to fixed point.
            for (i = this.dataSet << 7, n = 0; n < i; n++)
            {
                double x = n / (double)ProjectCollection.parentVersion;
                double f = activeManager.ConnectStream(x);
                this.optionsLength[i + n] = this.optionsLength[i - n] = (short)(f * ProjectCollection.dataPosition);
            }

            uint m = (this.dataSet << 8) - 1;

            // The loop never writes index 0, so it takes the value of the last entry.
            this.optionsLength[0] = this.optionsLength[m];

            // Callers can skip normalisation to keep the raw kernel values.
            if (dataPosition)
            {
                this.AddBuilder();
            }
        }
    }
}
