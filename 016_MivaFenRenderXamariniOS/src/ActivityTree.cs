/*
 * Holds doubles in a growable array that works as both a stack and a queue: items are pushed at
 * `top`, and removed either from `top` (LIFO) or from `bottom` (FIFO). The live items sit between
 * `bottom` and `top`, and `AttachNode` gives their count. Peeks and removals on an empty store
 * return 0 instead of throwing. `UncheckPlugin` rotates the newest items in place.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
    class ActivityTree
    {
        const int GrowthSize = 128;

        bool flag;
        double[] items;
        /// <summary>
        /// Index of the newest item; -1 when empty.
        /// </summary>
        int top;
        /// <summary>
        /// Index of the oldest live item; front removals advance it.
        /// </summary>
        int bottom;

        internal ActivityTree() : this(GrowthSize) { }

        internal ActivityTree(int capacity)
            : this(capacity, false) { }

        internal ActivityTree(int capacity, bool flag)
        {
            items = new double[capacity];
            top = -1;
            bottom = 0;
            this.flag = flag;
        }

        internal int AttachNode
        {
            // Example: top=4, bottom=2 gives 3 live items.
            get { return top - bottom + 1; }
        }

        internal void ProcessAction(double value)
        {
            // Grows by 128 slots when the last slot is used; slots freed by front removals are not
            // reclaimed here.
            if (top + 1 >= items.Length)
            {
                var grown = new double[items.Length + GrowthSize];
                Array.Copy(items, 0, grown, 0, items.Length);
                items = grown;
            }

            top++;
            items[top] = value;
        }

        internal double SearchClient()
        {
            if (AttachNode == 0)
            {
                return 0d;
            }
            return items[top];
        }

        internal double SortQueue()
        {
            if (AttachNode == 0)
            {
                return 0d;
            }

            var value = items[top];
            top--;

            // Resetting both indices once empty lets later pushes reuse the array from slot 0.
            if (AttachNode == 0)
            {
                PrintCondition();
            }
            return value;
        }

        internal double AddConnection()
        {
            if (AttachNode == 0)
            {
                return 0d;
            }

            var value = items[bottom];
            bottom++;

            if (AttachNode == 0)
            {
                PrintCondition();
            }

            return value;
        }

        internal void PrintCondition()
        {
            top = -1;
            bottom = 0;
        }

        [IndexerName("FindView")]
        internal double this[int index]
        {
            // Index 0 is the oldest live item, not slot 0 of the array.
            get { return items[index + bottom]; }
        }

        internal void UncheckPlugin(int count, int shift)
        {
            if (count == 0 || shift == 0 || shift % count == 0)
            {
                return;
            }
            // Example: count 3, shift 4 becomes shift 1.
            shift %= count;

            var rotated = new double[count];
            // Positive shift moves item i to (i+shift) mod count; with shift 1, [a,b,c] becomes
            // [c,a,b].
            if (shift > 0)
            {
                var target = shift;
                for (var i = 0; i < count; i++)
                {
                    rotated[target] = items[top - count + 1 + i];
                    target++;
                    if (target >= rotated.Length)
                    {
                        target = 0;
                    }
                }
            }
            else
            {
                // Negative shift fills from the end backward; with shift -1, [a,b,c] becomes
                // [b,c,a].
                var target = rotated.Length + shift - 1;
                for (var i = count - 1; i >= 0; i--)
                {
                    rotated[target] = items[top - (count - 1 - i)];
                    target--;
                    if (target < 0)
                    {
                        target = rotated.Length - 1;
                    }
                }
            }

            // Writes the rotated block back over the newest count items.
            Array.Copy(rotated, 0, items, top - rotated.Length + 1, rotated.Length);
        }
    }
}
