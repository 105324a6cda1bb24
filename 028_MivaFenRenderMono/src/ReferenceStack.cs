/*
 * Holds doubles in a growable array that is used from both ends: items are pushed and popped at
 * the top index and can also be taken off the bottom index. The live items are the slots from the
 * bottom index up to the top index. When a pop or a bottom take empties it, both indices reset, so
 * the array is filled again from slot zero. Reads on an empty instance return 0. It can also
 * rotate its topmost items in place.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ReferenceStack
    {
        private bool rootManager = false;
        private double[] fontHeader = null;
        /// <summary>
        /// Index of the top item; -1 when empty.
        /// </summary>
        private int fontList = -1;
        /// <summary>
        /// Index of the lowest live item; slots below it have already been taken.
        /// </summary>
        private int lastHandler = 0;

        internal ReferenceStack()
            : this(128)
        {
        }

        internal ReferenceStack(int rootManager)
            : this(rootManager, false)
        {
        }

        internal ReferenceStack(int rootManager, bool fontHeader)
        {
            this.fontHeader = new double[rootManager];
            this.fontList = -1;
            this.lastHandler = 0;
            this.rootManager = fontHeader;
        }

        internal int UnregisterIcon
        {
            get
            {
                // Live count; for example, top 4 and bottom 2 gives 3.
                return (this.fontList - this.lastHandler + 1);
            }
        }

        internal void GenerateMenuItem(double rootManager)
        {
            // Grows by 128 slots when the top reaches the array end; taken slots below the bottom
            // index are kept, not compacted.
            if (this.fontList + 1 >= this.fontHeader.Length)
            {
                double[] tempEntries = new double[this.fontHeader.Length + 128];
                Array.Copy(this.fontHeader, 0, tempEntries, 0, this.fontHeader.Length);
                this.fontHeader = tempEntries;
            }

            this.fontList++;
            this.fontHeader[this.fontList] = rootManager;
        }

        internal double FindDevice()
        {
            if (this.UnregisterIcon == 0)
            {
                return 0;
            }

            double result = this.fontHeader[this.fontList];
            return result;
        }

        internal double TestActivator()
        {
            if (this.UnregisterIcon == 0)
            {
                return 0;
            }

            double result = this.fontHeader[this.fontList];
            this.fontList--;

            // Resetting on empty lets later pushes start again at slot zero.
            if (this.UnregisterIcon == 0)
            {
                this.SelectPage();
            }

            return result;
        }

        internal double ToggleContext()
        {
            if (this.UnregisterIcon == 0)
            {
                return 0;
            }

            // Takes from the bottom, so together with GenerateMenuItem this gives
            // first-in-first-out order.
            double result = this.fontHeader[this.lastHandler];
            this.lastHandler++;

            if (this.UnregisterIcon == 0)
            {
                this.SelectPage();
            }

            return result;
        }

        internal void SelectPage()
        {
            this.fontList = -1;
            this.lastHandler = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("QuoteMenu")]
        internal double this[int rootManager]
        {
            get
            {
                // Index 0 is the lowest live item, not the array start.
                return this.fontHeader[rootManager + this.lastHandler];
            }
        }

        internal void Find(int rootManager, int fontHeader)
        {
            // Rotating by zero or by a multiple of the count changes nothing.
            if ((rootManager == 0) || (fontHeader == 0) || ((fontHeader % rootManager) == 0))
            {
                return;
            }

            // The C# remainder keeps the sign, so a negative shift stays negative.
            fontHeader %= rootManager;

            double[] temp = new double[rootManager];
            // A positive shift moves each of the top n items k places toward the top, wrapping;
            // n=3, k=1 turns a,b,c (c on top) into c,a,b.
            if (fontHeader > 0)
            {
                int tempIndex = fontHeader;
                for (int i = 0; i < rootManager; i++)
                {
                    temp[tempIndex] = this.fontHeader[this.fontList - rootManager + 1 + i];
                    tempIndex++;
                    if (tempIndex >= temp.Length)
                    {
                        tempIndex = 0;
                    }
                }
            }
            else
            {
                // A negative shift moves items down; n=3, k=-1 fills from slot n+k-1=1 downward,
                // giving b,c,a.
                int tempIndex = temp.Length + fontHeader - 1;
                for (int i = rootManager - 1; i >= 0; i--)
                {
                    temp[tempIndex] = this.fontHeader[this.fontList - (rootManager - 1 - i)];
                    tempIndex--;
                    if (tempIndex < 0)
                    {
                        tempIndex = temp.Length - 1;
                    }
                }
            }

            // Writes the rotated block back over the same top n slots.
            Array.Copy(temp, 0, this.fontHeader, this.fontList - temp.Length + 1, temp.Length);
        }
    }
}
