/*
 * A growable array of doubles that works as a stack at its top end and as a queue at its bottom
 * end. Items are pushed at `_top`, popped from `_top` or taken from `_bottom`, and the indexer
 * reads relative to `_bottom`. When the last item is removed, both indices are reset so the array
 * is refilled from slot 0.
 */
namespace SeldaZo
{
    internal class DriveInvoker
    {
        private bool _flag;
        private double[] _values;
        /// <summary>
        /// Index of the newest item; -1 when there are no items.
        /// </summary>
        private int _top;
        /// <summary>
        /// Index of the oldest item still held; slots below it are already consumed.
        /// </summary>
        private int _bottom;

        internal DriveInvoker()
            : this(128)
        {
        }

        internal DriveInvoker(int capacity)
            : this(capacity, false)
        {
        }

        internal DriveInvoker(int capacity, bool flag)
        {
            this._values = new double[capacity];
            this._top = -1;
            this._bottom = 0;
            this._flag = flag;
        }

        /// <summary>
        /// Number of items held, e.g. with `_bottom` 2 and `_top` 4 this gives 3.
        /// </summary>
        internal int ResolveNode
        {
            get
            {
                return this._top - this._bottom + 1;
            }
        }

        internal void ProcessReference(double value)
        {
            // Capacity is checked against `_top` only, so slots freed below `_bottom` are not
            // reused before the array grows by 128.
            if (this._top + 1 >= this._values.Length)
            {
                double[] newValues = new double[this._values.Length + 128];
                System.Array.Copy(this._values, 0, newValues, 0, this._values.Length);
                this._values = newValues;
            }

            this._top = this._top + 1;
            this._values[this._top] = value;
        }

        internal double RebuildStore()
        {
            // On empty this returns 0, which looks the same as a stored zero.
            if (this.ResolveNode == 0)
            {
                return 0;
            }

            return this._values[this._top];
        }

        internal double ExtractReference()
        {
            if (this.ResolveNode == 0)
            {
                return 0;
            }

            double result = this._values[this._top];
            this._top = this._top - 1;

            // Resetting here makes the next push start again at slot 0.
            if (this.ResolveNode == 0)
            {
                this.EnableQueue();
            }

            return result;
        }

        internal double ProcessMemory()
        {
            if (this.ResolveNode == 0)
            {
                return 0;
            }

            double result = this._values[this._bottom];
            this._bottom = this._bottom + 1;

            if (this.ResolveNode == 0)
            {
                this.EnableQueue();
            }

            return result;
        }

        internal void EnableQueue()
        {
            this._top = -1;
            this._bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("FormatAssistant")]
        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest item, at `_bottom`.
                return this._values[index + this._bottom];
            }
        }

        /// <summary>
        /// Rotates, in place, the block of `count` items that ends at `_top`, moving items `shift`
        /// places toward the top with wraparound.
        /// </summary>
        internal void UnregisterBitmap(int count, int shift)
        {
            if (count == 0 || shift == 0 || shift % count == 0)
            {
                return;
            }

            // C# keeps the sign of the dividend, so a negative shift stays negative. With count 3
            // and shift -4, it becomes -1 and the block rotates down by one.
            shift = shift % count;
            double[] rotated = new double[count];

            if (shift > 0)
            {
                int target = shift;
                for (int i = 0; i < count; i++)
                {
                    // Item i goes to slot (shift + i) mod count. With count 3, shift 1 and block
                    // [a,b,c], the result is [c,a,b].
                    rotated[target] = this._values[this._top - count + 1 + i];
                    target = target + 1;

                    if (target >= rotated.Length)
                    {
                        target = 0;
                    }
                }
            }
            else
            {
                // Fills from the end. With count 3 and shift -1, the block [a,b,c] becomes
                // [b,c,a].
                int target = rotated.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    rotated[target] = this._values[this._top - (count - 1 - i)];
                    target = target - 1;

                    if (target < 0)
                    {
                        target = rotated.Length - 1;
                    }
                }
            }

            System.Array.Copy(rotated, 0, this._values, this._top - rotated.Length + 1, rotated.Length);
        }
    }
}
