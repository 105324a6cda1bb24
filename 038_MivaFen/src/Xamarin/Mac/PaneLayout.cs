/*
 * Holds a character, an integer and a byte array of element widths, and measures the total length
 * of that array under a wide-to-narrow ratio.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class PaneLayout
	{
        protected Char activeOptions;

        protected Int32 parentFilter;

        protected Byte[] messageCount;

        internal PaneLayout()
        {
        }

        internal PaneLayout(Char activeOptions, Int32 parentFilter, Byte[] messageCount)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = messageCount;
        }

        internal Char CheckNode
        {
            get
            {
                return this.activeOptions;
            }
            set
            {
                this.activeOptions = value;
            }
        }

        internal Int32 OrderMenuItem
        {
            get
            {
                return this.parentFilter;
            }
            set
            {
                this.parentFilter = value;
            }
        }

        internal Byte[] BuildAspect
        {
            get
            {
                return this.messageCount;
            }
            set
            {
                this.messageCount = value;
            }
        }

        /// <summary>
        /// With a ratio of exactly 1, the byte values are summed as stored, so {1, 2, 1} gives 4.
        /// With any other ratio, each entry above 1 counts as the ratio and every other entry as 1.
        /// So {1, 2, 1} with ratio 3 gives 1 + 3 + 1 = 5, and an entry of 4 also counts only 3. A
        /// null array gives 0.
        /// </summary>
        internal virtual Double IncreaseDevice(Double panePosition)
        {
            Double length = 0;
            Double cellLength = 1;

            if (this.messageCount != null)
            {
                if (panePosition == 1d)
                {
                    for (int i = 0; i < this.messageCount.Length; i++)
                    {
                        length += this.messageCount[i];
                    }
                }
                else
                {
                    for (int i = 0; i < this.messageCount.Length; i++)
                    {
                        if (this.messageCount[i] > 1)
                        {
                            length += panePosition * cellLength;
                        }
                        else
                        {
                            length += cellLength;
                        }
                    }
                }
            }

            return length;
        }
    }
}
