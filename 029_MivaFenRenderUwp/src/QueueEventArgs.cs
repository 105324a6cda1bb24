/*
 * Keeps a growable array of doubles with a head index and a tail index, so values can be appended
 * at the tail, taken back from the tail like a stack or taken from the head like a queue. Both
 * removals return 0 on an empty buffer, and whichever empties it resets both indices so the array
 * is reused from slot 0. The indexer and Rotate read relative to those indices, with Rotate
 * reordering the most recent values in place.
 */
namespace MivaFen.Render.Uwp
{
    using System;

    internal class QueueEventArgs
    {
        private bool reverse;
        private double[] entries;
        /// <summary>
        /// Index of the last stored value; -1 when empty, so Length is tolerance - position + 1.
        /// </summary>
        private int tolerance;
        /// <summary>
        /// Index of the oldest value still held; Dequeue advances it.
        /// </summary>
        private int position;

        internal QueueEventArgs() : this(128) { }

        internal QueueEventArgs(int arraySize) : this(arraySize, false) { }

        internal QueueEventArgs(int arraySize, bool reverse)
        {
            entries = new double[arraySize];
            tolerance = -1;
            position = 0;
            this.reverse = reverse;
        }

        internal int Length
        {
            get { return tolerance - position + 1; }
        }

        /// <summary>
        /// Adds an item to the end of the queue.
        /// </summary>
        /// <param name="item">
        /// The value to add at the end of the queue.
        /// </param>
        internal void Add(double item)
        {
            // Growth depends only on the tail, so slots before position that Dequeue has freed are
            // not reclaimed until the buffer empties; a full 128-slot array (tolerance 127) grows
            // to 256.
            if (tolerance + 1 >= entries.Length)
            {
                double[] newArray = new double[entries.Length + 128];
                Array.Copy(entries, 0, newArray, 0, entries.Length);
                entries = newArray;
            }
            tolerance++;
            entries[tolerance] = item;
        }

        internal double Peek()
        {
            if (Length == 0)
            {
                return 0;
            }
            return entries[tolerance];
        }

        /// <summary>
        /// Removes and returns the object at the end of the queue.
        /// </summary>
        /// <returns>
        /// The object that is removed from the end of the queue.
        /// </returns>
        internal double Get()
        {
            if (Length == 0)
            {
                return 0;
            }
            double item = entries[tolerance];
            tolerance--;
            if (Length == 0)
            {
                Reset();
            }
            return item;
        }

        internal double Dequeue()
        {
            if (Length == 0)
            {
                return 0;
            }
            double item = entries[position];
            position++;
            if (Length == 0)
            {
                Reset();
            }
            return item;
        }

        internal void Reset()
        {
            tolerance = -1;
            position = 0;
        }

        internal double this[int index]
        {
            // Index 0 is the head, and the index is not checked against the tail.
            get { return entries[index + position]; }
        }

        /// <summary>
        /// Rotates the last arraySize values toward the tail by pivot slots, wrapping around; for
        /// example a,b,c,d becomes d,a,b,c with pivot 1 and b,c,d,a with pivot -1.
        /// </summary>
        internal void Rotate(int arraySize, int pivot)
        {
            if (arraySize == 0 || pivot == 0 || pivot % arraySize == 0)
            {
                return;
            }

            // In C# the remainder keeps the sign of pivot, so a negative pivot stays negative and
            // takes the second branch.
            pivot %= arraySize;
            double[] buffer = new double[arraySize];
            if (pivot > 0)
            {
                int pos = pivot;
                for (int i = 0; i < arraySize; i++)
                {
                    buffer[pos] = entries[tolerance - arraySize + 1 + i];
                    pos++;
                    if (pos >= buffer.Length)
                    {
                        pos = 0;
                    }
                }
            }
            else
            {
                // Filling from the end moves each value to its index plus pivot, the same mapping
                // as the positive branch.
                int pos = buffer.Length + pivot - 1;
                for (int i = arraySize - 1; i >= 0; i--)
                {
                    buffer[pos] = entries[tolerance - (arraySize - 1 - i)];
                    pos--;
                    if (pos < 0)
                    {
                        pos = buffer.Length - 1;
                    }
                }
            }
            // Writes the rotated block back over the same tail span it was read from.
            Array.Copy(buffer, 0, entries, tolerance - buffer.Length + 1, buffer.Length);
        }
    }
}
