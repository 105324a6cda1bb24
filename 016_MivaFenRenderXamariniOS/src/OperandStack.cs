/*
 * Holds doubles in a growable array between a bottom and a top index, so values leave from either
 * end: Pop takes the newest, Dequeue the oldest. Reading when empty returns 0 instead of throwing.
 * Once the last entry leaves, both indices reset and the array is reused from slot zero. The
 * indexer counts from the oldest entry, and Roll rotates the newest entries in place.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class OperandStack
    {
        private bool option;
        private double[] items;
        /// <summary>
        /// Index of the newest entry, or -1 when empty.
        /// </summary>
        private int top;
        /// <summary>
        /// Index of the oldest entry; Dequeue advances it, and slots below it are not reused until
        /// Clear.
        /// </summary>
        private int bottom;
        internal OperandStack()
            :
            this(128)
        {
        }

        internal OperandStack(int capacity)
            :
            this(capacity, false)
        {
        }

        internal OperandStack(int capacity, bool option)
        {
            this.items = new double[capacity];
            top = -1;
            bottom = 0;
            this.option = option;
        }

        internal int Count
        {
            get
            {
                return top - bottom + 1;
            }
        }

        internal void Push(double value)
        {
            // Growth is judged by top rather than Count, and entries are copied to the same
            // positions so top and bottom stay valid.
            if (top + 1 >= items.Length)
            {
                double[] grown = new double[items.Length + 128];
                System.Array.Copy(items, 0, grown, 0, items.Length);
                items = grown;
            }

            top++;
            items[top] = value;
        }

        internal double Peek()
        {
            if (Count == 0)
            {
                return 0;
            }

            return items[top];
        }

        internal double Pop()
        {
            if (Count == 0)
            {
                return 0;
            }

            double value = items[top];
            top--;
            if (Count == 0)
            {
                Clear();
            }

            return value;
        }

        internal double Dequeue()
        {
            if (Count == 0)
            {
                return 0;
            }

            double value = items[bottom];
            bottom++;
            if (Count == 0)
            {
                Clear();
            }

            return value;
        }

        internal void Clear()
        {
            top = -1;
            bottom = 0;
        }

        internal double this[int index]
        {
            get
            {
                return items[index + bottom];
            }
        }

        internal void Roll(int count, int shift)
        {
            if (count == 0 || shift == 0 || shift % count == 0)
            {
                return;
            }

            // The C# remainder keeps the sign, so shift -4 with count 3 becomes -1.
            shift = shift % count;
            double[] rolled = new double[count];
            // With count 3 and a,b,c (c newest), shift 1 gives c,a,b and shift -1 gives b,c,a.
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
                int target = rolled.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    rolled[target] = this.items[top - (count - 1 - i)];
                    target--;
                    if (target < 0)
                    {
                        target = rolled.Length - 1;
                    }
                }
            }

            // The rotated run overwrites the same top count slots.
            System.Array.Copy(rolled, 0, this.items, top - rolled.Length + 1, rolled.Length);
        }
    }
}
