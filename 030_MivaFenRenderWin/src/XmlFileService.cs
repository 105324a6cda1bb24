/*
 * A growable array of doubles holds a window of values from startIndex to endIndex. Values are
 * added at the end and can be taken from either end, so it serves as a stack or a queue.
 * UnregisterPartition appends, RebuildXmlFile reads the last value, RemoveContext pops it and
 * BuildSelection takes the first. When a removal empties the window, QuoteRegistry resets both
 * indexes so the array is reused from slot zero. Reads on an empty window return 0.0.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class XmlFileService
    {
        internal XmlFileService()
            : this(128)
        {
        }

        internal XmlFileService(int capacity)
            : this(capacity, false)
        {
        }

        internal XmlFileService(int capacity, bool flag)
        {
            this.values = new double[capacity];
            // An endIndex of -1 with a startIndex of 0 gives a FormatReference count of zero, and
            // QuoteRegistry restores the same pair to mark the window empty.
            this.endIndex = -1;
            this.startIndex = 0;
            this.flag = flag;
        }

        internal int FormatReference
        {
            get
            {
                return (this.endIndex - this.startIndex) + 1;
            }
        }

        internal void UnregisterPartition(double value)
        {
            // When the next slot would fall past the array, the array grows by a fixed 128 slots
            // and existing values are copied over. Slots before startIndex are kept rather than
            // compacted.
            if (this.endIndex + 1 >= this.values.Length)
            {
                double[] numArray = new double[this.values.Length + 128];
                Array.Copy(this.values, 0, numArray, 0, this.values.Length);
                this.values = numArray;
            }
            this.endIndex++;
            this.values[this.endIndex] = value;
        }

        internal double RebuildXmlFile()
        {
            if (this.FormatReference == 0)
            {
                return 0.0;
            }
            return this.values[this.endIndex];
        }

        internal double RemoveContext()
        {
            if (this.FormatReference == 0)
            {
                return 0.0;
            }
            double value = this.values[this.endIndex];
            this.endIndex--;
            // Emptying the window from this end resets both indexes, so later appends start again
            // at slot zero.
            if (this.FormatReference == 0)
            {
                this.QuoteRegistry();
            }
            return value;
        }

        internal double BuildSelection()
        {
            if (this.FormatReference == 0)
            {
                return 0.0;
            }
            double value = this.values[this.startIndex];
            this.startIndex++;
            if (this.FormatReference == 0)
            {
                this.QuoteRegistry();
            }
            return value;
        }

        internal void QuoteRegistry()
        {
            this.endIndex = -1;
            this.startIndex = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("UncheckConfig")]
        internal double this[int index]
        {
            // The index counts from startIndex, so 0 is the oldest value still present. Only the
            // array's own bounds are checked.
            get { return this.values[index + this.startIndex]; }
        }

        /// <summary>
        /// Rotates the last capacity values ending at endIndex by src places, to the right for
        /// positive src and to the left for negative src. src is reduced modulo capacity, and a
        /// zero shift or a full turn returns early. For example, with a,b,c and src 1 the result is
        /// c,a,b, and with src -1 it is b,c,a. At least capacity values must exist up to endIndex.
        /// </summary>
        internal void TestEditor(int capacity, int src)
        {
            if (capacity == 0 || (src == 0 || (src % capacity) == 0))
            {
                return;
            }
            src = src % capacity;
            var samples = new double[capacity];
            if (src > 0)
            {
                int startA = src;
                for (int i = 0; i < capacity; i++)
                {
                    samples[startA] = this.values[this.endIndex - capacity + 1 + i];
                    startA++;
                    if (startA >= samples.Length)
                    {
                        startA = 0;
                    }
                }
            }
            else
            {
                // For negative src, slots are filled from length+src-1 going backward, starting
                // with the newest value and wrapping to the last slot below zero.
                int startA = samples.Length + src - 1;
                for (int i = capacity - 1; i >= 0; i--)
                {
                    samples[startA] = this.values[this.endIndex - (capacity - 1 - i)];
                    startA--;
                    if (startA < 0)
                    {
                        startA = samples.Length - 1;
                    }
                }
            }
            Array.Copy(samples, 0, this.values, this.endIndex - samples.Length + 1, samples.Length);
        }

        private bool flag;
        private double[] values;
        private int endIndex;
        private int startIndex;
    }
}
