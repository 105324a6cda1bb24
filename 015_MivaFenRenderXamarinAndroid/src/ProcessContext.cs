/*
 * Holds doubles in a growable array that works as both a stack and a queue: values are pushed at
 * top, removed from top or bottom, and read by offset from bottom. The live range is
 * items[bottom..top], and top starts at -1 so the count is zero. Whenever a removal empties the
 * store, both indices are reset so the array is reused from index 0.
 */
using System;


namespace MivaFen.Render.Xamarin.Android
{

    internal class ProcessContext
    {
        private bool flag;
        private double[] items;
        private int top;
        private int bottom;

        internal ProcessContext() : this(128)
        { }

        internal ProcessContext(int capacity)
            : this(capacity, false)
        { }

        internal ProcessContext(int capacity, bool flag)
        {
            this.items = new double[capacity];
            top = -1;
            bottom = 0;
            this.flag = flag;
        }

        internal int CheckDatabase
        {
            get { return top - bottom + 1; }
        }

        internal void DisconnectAssistant(double value)
        {
            // Grows by 128 slots when the next top index would fall outside the array; slots below
            // bottom that queue removals freed are not reused until the count reaches zero.
            if (top + 1 >= items.Length)
            {
                double[] newItems = new double[items.Length + 128];
                Array.Copy(items, 0, newItems, 0, items.Length);
                items = newItems;
            }

            top++;
            items[top] = value;
        }

        internal double CheckComponent()
        {
            // An empty store returns 0, so callers cannot tell a stored 0 from emptiness by the
            // result alone.
            if (CheckDatabase == 0)
            {
                return 0;
            }

            return items[top];
        }

        internal double Replace()
        {
            if (CheckDatabase == 0)
            {
                return 0;
            }

            double value = items[top];
            top--;
            if (CheckDatabase == 0)
            {
                AttachControl();
            }

            return value;
        }

        internal double CloneDockingPane()
        {
            double value = 0;
            if (CheckDatabase == 0)
            {
                return 0;
            }

            value = items[bottom];
            bottom++;
            if (CheckDatabase == 0)
            {
                AttachControl();
            }

            return value;
        }

        internal void AttachControl()
        {
            top = -1;
            bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("ShowControl")]
        internal double this[int index]
        {
            get { return items[index + bottom]; }
        }

        internal void FormatAssembly(int count, int shift)
        {
            // Rotates the topmost count values by shift positions in place; a zero count, a zero
            // shift or a multiple of count leaves them unchanged, and count is assumed not to
            // exceed the live values.
            if (count == 0 || shift == 0 || (shift % count) == 0)
            {
                return;
            }

            shift = shift % count;
            double[] rolled = new double[count];

            if (shift > 0)
            {
                int target = shift;
                for (int i = 0; i < count; i++)
                {
                    rolled[target] = this.items[top - count + 1 + i];
                    target++;
                    if (target >= rolled.Length)
                    {
                        target = 0;
                    }
                }
            }
            else
            {
                // Negative shifts fill from the end backwards: with a, b, c on top and shift -1,
                // target starts at 1 and rolled becomes b, c, a, while shift 1 would give c, a, b.
                int target = rolled.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    rolled[target] = this.items[top - ((count - 1) - i)];
                    target--;
                    if (target < 0)
                    {
                        target = rolled.Length - 1;
                    }
                }
            }

            Array.Copy(rolled, 0, this.items, top - rolled.Length + 1, rolled.Length);
        }

    }

}
