/*
 * Builds a table of filter weights in fixed point, where 16384 means 1.0, with 256 entries per
 * tap. CloneQueue sizes the table from the filter's radius with EnableStub and samples the filter
 * symmetrically around the middle. Then, by default, HideControl rescales each of the 256 phases
 * so that its taps sum to exactly 16384. RemoveImage gives the tap count and QuoteBookmark the
 * table.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class OptionsStack
    {
        internal const int lockInstance = 14;

        internal const int firstCancel = 16384;

        internal const int childSession = 16383;

        internal const int versionList = 8;

        internal const int parentColor = 256;

        internal const int childFilter = 255;

        private double windowInstance;

        private uint activeName;

        private int currentQuery;

        private short[] childName;

        internal uint RemoveImage => activeName;

        internal short[] QuoteBookmark => childName;

        internal OptionsStack()
        {
            childName = new short[parentColor];
        }

        internal void HideControl()
        {
            int flip = 1;
            // The table is read as activeName rows of 256: entry row * 256 + column is tap row at
            // phase column.
            for (uint column = 0u; column < parentColor; column++)
            {
                while (true)
                {
                    int sum = 0;
                    for (uint row = 0u; row < activeName; row++)
                    {
                        sum += childName[row * parentColor + column];
                    }

                    if (sum == firstCancel)
                    {
                        break;
                    }

                    // Each pass scales the column to the target and rounds, then nudges one tap by
                    // one unit toward it.
                    double scale = 16384.0 / sum;
                    sum = 0;
                    for (uint row = 0u; row < activeName; row++)
                    {
                        sum += (childName[row * parentColor + column] = (short)(childName[row * parentColor + column] * scale + 0.5));
                    }

                    sum -= firstCancel;
                    int increment = ((sum > 0) ? (-1) : 1);
                    // At most one tap moves by one unit per pass (the next tap out when the middle
                    // one is full), so the outer loop repeats until the sum is exact; flip
                    // alternates which side of the middle tap is tried.
                    int adjustCount = (activeName != 0 && sum != 0) ? 1 : 0;
                    for (uint i = 0u; i < adjustCount; i++)
                    {
                        flip ^= 1;
                        uint index = (flip != 0) ? (activeName / 2 + i / 2) : (activeName / 2 - i / 2);
                        if (childName[index * parentColor + column] < firstCancel)
                        {
                            childName[index * parentColor + column] += (short)increment;
                            sum += increment;
                        }
                        else if (adjustCount < activeName)
                        {
                            adjustCount++;
                        }
                    }
                }
            }

            // Normalizing can break symmetry, so the upper half is copied again from the lower
            // half about the middle.
            uint pivot = activeName << 7;
            for (uint i = 0u; i < pivot; i++)
            {
                childName[pivot + i] = childName[pivot - i];
            }

            uint end = (activeName << 8) - 1;
            // The mirror never reaches index 0, so it is copied from the last entry.
            childName[0] = childName[end];
        }

        internal void EnableStub(double lockInstance)
        {
            windowInstance = lockInstance;
            // Two taps per unit of radius, rounded up: radius 1.5 gives 4 taps, a 1024-entry table
            // and currentQuery -1.
            activeName = (uint)System.Math.Ceiling(lockInstance) << 1;
            currentQuery = -((int)(activeName / 2) - 1);
            uint size = activeName << 8;
            // The array only grows, so it can be longer than activeName * 256.
            if (size > childName.Length)
            {
                childName = new short[size];
            }
        }

        internal void CloneQueue(VectorToken lockInstance, bool firstCancel = true)
        {
            double radius = lockInstance.ToggleAction;
            EnableStub(radius);
            uint pivot = activeName << 7;
            uint i = 0u;
            while (i < pivot)
            {
                // Entry pivot ± i holds the filter at distance i / 256, so a 4-tap table spans
                // distances from 0 to just under 2.
                double x = (double)i / 256.0;
                double weight = lockInstance.ShowSymbol(x);
                childName[pivot + i] = (childName[pivot - i] = (short)(weight * 16384.0));
                i++;
            }

            uint end = (activeName << 8) - 1;
            childName[0] = childName[end];
            if (firstCancel)
            {
                HideControl();
            }
        }

    }
}
