/*
 * Holds doubles in a growable array used as both a stack and a queue: values are pushed at the
 * top, removed from the top or the bottom, and read by position counted from the bottom. Removing
 * the last value resets both ends, so the array is reused from index zero. A separate routine
 * rotates the topmost values in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StubTable
    {
        private readonly bool fixedSize;
        private double[] items;
        /// <summary>
        /// Index of the newest value; with bottom, the count is top - bottom + 1, so top = -1 and
        /// bottom = 0 mean empty.
        /// </summary>
        private int top;
        private int bottom;

        internal StubTable() : this(128)
        {
        }

        internal StubTable(int capacity) : this(capacity, false)
        {
        }

        internal StubTable(int capacity, bool fixedSize)
        {
            this.items = new double[capacity];
            this.top = -1;
            this.bottom = 0;
            this.fixedSize = fixedSize;
        }

        internal int RemoveTemplate
        {
            get { return (this.top - this.bottom) + 1; }
        }

        internal void UncheckEditor(double value)
        {
            // Growth looks only at top, so slots freed below bottom stay unused until the table
            // empties; each growth adds 128 slots.
            if (this.top + 1 >= this.items.Length)
            {
                double[] newItems = new double[this.items.Length + 128];
                Array.Copy(this.items, 0, newItems, 0, this.items.Length);
                this.items = newItems;
            }

            this.top++;

            this.items[this.top] = value;
        }

        internal double ChangeServer()
        {
            // An empty table yields 0, which callers cannot tell apart from a stored 0.
            if (this.RemoveTemplate == 0)
            {
                return 0;
            }

            return this.items[this.top];
        }

        internal double OpenDrive()
        {
            if (this.RemoveTemplate == 0)
            {
                return 0;
            }

            double value = this.items[this.top];

            this.top--;

            // Once the last value leaves, both indices return to the start of the array.
            if (this.RemoveTemplate == 0)
            {
                this.ClearDeployment();
            }

            return value;
        }

        internal double GenerateQueue()
        {
            if (this.RemoveTemplate == 0)
            {
                return 0;
            }

            double value = this.items[this.bottom];

            this.bottom++;

            if (this.RemoveTemplate == 0)
            {
                this.ClearDeployment();
            }

            return value;
        }

        internal void ClearDeployment()
        {
            this.top = -1;
            this.bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("UnregisterEditor")]
        internal double this[int index]
        {
            // Index 0 is the oldest remaining value; only the array's own bounds are checked.
            get { return this.items[(index + this.bottom)]; }
        }


        /// <summary>
        /// Rotates the top count values by shift places, wrapping around: with a,b,c on top, shift
        /// 1 gives c,a,b and shift -1 gives b,c,a.
        /// </summary>
        internal void UnregisterWindow(int count, int shift)
        {
            if (count == 0 || shift == 0 || (shift % count) == 0)
            {
                return;
            }

            // The C# remainder keeps the sign, so shift -4 with count 3 becomes -1 and takes the
            // second branch.
            shift = shift % count;
            double[] newArray = new double[count];

            if (shift > 0)
            {
                int j = shift;

                for (int i = 0; i < count; i++)
                {
                    newArray[j] = this.items[((this.top - count) + 1) + i];
                    j++;

                    if (j >= newArray.Length)
                    {
                        j = 0;
                    }
                }
            }
            else
            {
                int j = newArray.Length + shift - 1;

                for (int i = count - 1; i >= 0; i--)
                {
                    newArray[j] = this.items[this.top - ((count - 1) - i)];
                    j--;

                    if (j < 0)
                    {
                        j = newArray.Length - 1;
                    }
                }
            }

            // Writes the rotated block back over the same top slots.
            Array.Copy(newArray, 0, this.items, (this.top - newArray.Length) + 1, newArray.Length);
        }
    }
}
