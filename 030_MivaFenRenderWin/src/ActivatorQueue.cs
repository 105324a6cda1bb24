/*
 * Stores doubles in a growable array that serves as both a stack and a queue. Values are pushed at
 * tail, then read or popped from tail or dequeued from head. The indexer and the rotation step
 * both work on the live range from head to tail. Both indices go back to their start whenever a
 * removal empties the range, and that is the only time slots before head are reused.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class ActivatorQueue
    {
        double[] items;
        /// <summary>
        /// tail is the index of the newest value (-1 when empty) and head is the index of the
        /// oldest, so the count is tail - head + 1.
        /// </summary>
        int tail;
        int head;
        private bool clearAfterReset;

        internal ActivatorQueue()
            : this(128)
        {

        }

        internal ActivatorQueue(int length)
            : this(length, false)
        { }

        internal ActivatorQueue(int length, bool clearAfterReset)
        {
            this.items = new double[length];
            tail = -1;
            head = 0;
            this.clearAfterReset = clearAfterReset;
        }

        /// <summary>
        /// 0 right after construction, because tail starts at -1 and head at 0.
        /// </summary>
        internal int InsertMenu
        {
            get{ return (tail - head + 1); }
        }

        internal void LoadTextFile(double value)
        {

            // Growth looks at tail only, so slots freed by dequeuing still take up room: at length
            // 128 the 129th push copies into a 256-slot array.
            if ((tail + 1) >= this.items.Length)
            {
                double[] grown = new double[this.items.Length + 128];
                Array.Copy(this.items, 0, grown, 0, this.items.Length);
                this.items = grown;
            }
            ++tail;
            this.items[tail] = value;
        }

        internal double QuoteVector()
        {
            // An empty queue yields 0, which callers cannot tell apart from a stored 0.
            if (this.InsertMenu == 0)
            {
                return 0;
            }

            return this.items[tail];
        }

        internal double BuildRegistry()
        {
            if (this.InsertMenu == 0)
            {
                return 0;
            }

            double value = this.items[tail];
            tail--;
            // Resetting when the last value leaves lets head start again at slot 0.
            if (this.InsertMenu == 0)
            {
                this.BatchBuildFunction();
            }
            return value;
        }

        internal double ResolveXmlFile()
        {
            if (this.InsertMenu == 0)
            {
                return 0;
            }

            double value = this.items[head];
            head++;
            if (this.InsertMenu == 0)
            {
                this.BatchBuildFunction();
            }
            return value;
        }

        internal void BatchBuildFunction()
        {
            tail = -1;
            head = 0;
        }

        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest value, at head.
                return this.items[index + head];
            }
        }

        internal void RebuildVector(int count, int shift)
        {
            // Rotates the newest count values in place; a shift that is a multiple of count leaves
            // them as they are.
            if (count == 0 || shift == 0 || shift % count == 0)
                return;
            shift %= count;
            double[] rotated = new double[count];
            // A positive shift moves each value shift places toward tail, wrapping around: [a,b,c]
            // with shift 1 becomes [c,a,b].
            if (shift > 0)
            {
                int index = shift;
                for (int copy = 0; copy < count; copy++)
                {
                    rotated[index] = this.items[this.tail - count + 1 + copy];
                    index++;
                    if (index >= rotated.Length)
                        index = 0;
                }
            }
            else
            {
                // A negative shift fills backward from the end: [a,b,c] with shift -1 starts at
                // index 1 and yields [b,c,a].
                int index = rotated.Length + shift - 1;
                for (int copy = count - 1; copy >= 0; copy--)
                {
                    rotated[index] = this.items[this.tail - (count - 1 - copy)];
                    index--;
                    if (index < 0)
                        index = rotated.Length - 1;
                }
            }
            Array.Copy(rotated, 0, this.items, tail - (rotated.Length - 1), rotated.Length);
        }
    }
}
