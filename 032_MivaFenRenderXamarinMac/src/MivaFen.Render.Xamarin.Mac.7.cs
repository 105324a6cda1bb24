/*
 * Stores doubles in a growable array that acts as a double-ended buffer. Values are pushed and
 * read at the top end and can be removed from either the top or the bottom end. The indices top
 * and bottom bound the live range, and the indexer counts from bottom. When removals empty it,
 * both indices reset so the array is reused from slot 0.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PageStack
    {
        private bool flag;
        private double[] items;
        /// <summary>
        /// Index of the newest value; -1 when empty.
        /// </summary>
        private int top;
        /// <summary>
        /// Index of the oldest live value; slots below it stay unused until the buffer empties and
        /// resets.
        /// </summary>
        private int bottom;

        internal PageStack() : this(128)
        {
        }

        internal PageStack(int capacity) : this(capacity, false)
        {
        }

        internal PageStack(int capacity, bool flag)
        {
            this.items = new double[capacity];
            this.top = -1;
            this.bottom = 0;
            this.flag = flag;
        }

        internal int UpdateReference
        {
            get
            {
                // Starts at 0 because top is -1 and bottom is 0; for example, top 4 and bottom 2
                // give 3.
                return this.top - this.bottom + 1;
            }
        }

        internal void QuoteForm(double value)
        {
            // Only top is checked against the array end, and each growth adds 128 slots.
            if (this.top + 1 >= this.items.Length)
            {
                double[] destination = new double[this.items.Length + 128];
                Array.Copy(this.items, 0, destination, 0, this.items.Length);
                this.items = destination;
            }

            this.top++;
            this.items[this.top] = value;
        }

        internal double CleanAspect()
        {
            if (this.UpdateReference == 0)
            {
                return 0;
            }

            return this.items[this.top];
        }

        internal double FreeAssistant()
        {
            if (this.UpdateReference == 0)
            {
                return 0;
            }

            double value = this.items[this.top];
            this.top--;
            // Resetting once empty lets later pushes start again from slot 0.
            if (this.UpdateReference == 0)
            {
                this.BuildLine();
            }

            return value;
        }

        internal double ExtractDisk()
        {
            if (this.UpdateReference == 0)
            {
                return 0;
            }

            // Takes the oldest value, so this end behaves like a queue.
            double value = this.items[this.bottom];
            this.bottom++;
            if (this.UpdateReference == 0)
            {
                this.BuildLine();
            }

            return value;
        }

        internal void BuildLine()
        {
            this.top = -1;
            this.bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("AttachNetwork")]
        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest live value.
                return this.items[index + this.bottom];
            }
        }

        /// <summary>
        /// Rotates the topmost count entries so the one at offset i from the deepest moves to (i +
        /// shift) mod count; with a, b, c (c on top), shift 1 gives c, a, b and shift -1 gives b,
        /// c, a.
        /// </summary>
        internal void SelectPage(int count, int shift)
        {
            if (count == 0 || shift == 0)
            {
                return;
            }

            if (shift % count == 0)
            {
                return;
            }

            // The C# remainder keeps the sign of shift, so negative shifts take the second loop.
            shift = shift % count;

            double[] temp = new double[count];

            if (shift > 0)
            {
                int position = shift;
                for (int i = 0; i < count; i++)
                {
                    temp[position] = this.items[this.top - count + 1 + i];

                    position++;
                    if (position >= temp.Length)
                    {
                        position = 0;
                    }
                }
            }
            else if (shift < 0)
            {
                // Fills backwards, placing the top entry at count + shift - 1.
                int position = temp.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    temp[position] = this.items[this.top - (count - 1 - i)];

                    position--;
                    if (position < 0)
                    {
                        position = temp.Length - 1;
                    }
                }
            }

            // Writes the rotated block back over the same topmost count slots.
            Array.Copy(temp, 0, this.items, this.top - temp.Length + 1, temp.Length);
        }
    }
}
