using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    // This class maintains a resizable array of values used both as a stack and as a queue.
    internal class ReferenceFactory
    {
        /// <summary>
        /// Live values occupy values[startIndex..endIndex]; the slots before startIndex are left
        /// behind by UpdateStream and reused only after the collection empties and SaveView resets
        /// both indexes.
        /// </summary>
        private double[] values;                    // The stored values.
        private bool canGrow;
        private int endIndex;                       // index of current end point.
        private int startIndex;                     // Index for a starting point.

        #region Constructors

        // Default constructor.
        internal ReferenceFactory()
            : this(128)
        {
        }

        // Constructor with starting size.
        // <param name="size">beginning size of the array of values.
        internal ReferenceFactory(int size)
            : this(size, false)
        {
        }

        // Constructor with starting size and grow availability flag.
        // <param name="size">beginning size of the array of values.
        // <param name="canGrow">grow availability flag.
        internal ReferenceFactory(int size, bool canGrow)
        {
            values = new double[size];
            // -1 with startIndex 0 makes the count zero, so the first TogglePath writes slot 0.
            endIndex = -1;
            startIndex = 0;
            this.canGrow = canGrow;
        }

        #endregion

        // Number of values in the array.
        internal int ToggleReference
        {
            get
            {
                // Example: startIndex 2 and endIndex 4 give a count of 3.
                return endIndex - startIndex + 1;
            }
        }

        // Insert this value into the collection.
        // <param name="value">the value to include in the collection.
        internal void TogglePath(double value)
        {
            // Growth happens whether or not canGrow is set, always by 128 slots; space freed at
            // the front by UpdateStream is not reclaimed here.
            if (endIndex + 1 >= values.Length)
            {
                double[] grown = new double[values.Length + 128];
                System.Array.Copy(values, 0, grown, 0, values.Length);
                values = grown;
            }

            endIndex++;
            values[endIndex] = value;
        }

        // Get the last set value stored.
        internal double SaveReference()
        {
            // Returns 0 rather than throwing when empty, so an empty collection cannot be told
            // apart from a stored zero.
            return ToggleReference == 0 ? 0 : values[endIndex];
        }

        // Remove and return the last value from this collection.
        internal double DisableQueue()
        {
            double value = 0;
            if (ToggleReference == 0)
            {
                return 0;
            }

            value = values[endIndex];
            endIndex--;

            // Resetting once the last value is removed lets the array be refilled from slot 0
            // instead of creeping toward its end.
            if (ToggleReference == 0)
            {
                SaveView();
            }

            return value;
        }

        // Remove and return the first value from this collection.
        internal double UpdateStream()
        {
            double value = 0;
            if (ToggleReference == 0)
            {
                return 0;
            }

            value = values[startIndex];
            startIndex++;

            // Repeated UpdateStream calls move startIndex forward; only emptying the collection
            // brings it back to 0.
            if (ToggleReference == 0)
            {
                SaveView();
            }
            return value;
        }

        // Clear this collection.
        internal void SaveView()
        {
            endIndex = -1;
            startIndex = 0;
        }

        // Gets the element at specified index.
        [System.Runtime.CompilerServices.IndexerName("ReduceAssistant")]
        internal double this[int index]
        {
            get
            {
                // The index is relative to the first live value, not to the raw array; nothing
                // checks it against the count.
                return values[index + startIndex];
            }
        }

        // Rotate the last values by the given shift.
        internal void DisableDisk(int count, int shift)
        {
            // A shift that is a multiple of count leaves the order unchanged, so nothing is done;
            // count must not exceed the number of stored values.
            if (count == 0 || shift == 0 || shift % count == 0)
            {
                return;
            }

            // Example: count 3 and shift 4 reduce to shift 1, so values a,b,c become c,a,b.
            shift = shift % count;
            double[] rotated = new double[count];

            int target;
            if (shift > 0)
            {
                target = shift;
                for (int i = 0; i < count; i++)
                {
                    rotated[target] = values[endIndex - count + 1 + i];
                    target++;
                    if (target >= rotated.Length)
                    {
                        target = 0;
                    }
                }
            }
            else
            {
                // For a negative shift the start is counted back from the end: count 3 and shift
                // -1 give target 1, so a,b,c become b,c,a.
                target = rotated.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    rotated[target] = values[endIndex - (count - 1 - i)];
                    target--;
                    if (target < 0)
                    {
                        target = rotated.Length - 1;
                    }
                }
            }

            System.Array.Copy(rotated, 0, values, endIndex - rotated.Length + 1, rotated.Length);
        }
    }
}
