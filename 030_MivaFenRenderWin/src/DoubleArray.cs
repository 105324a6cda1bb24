using System.Drawing.Drawing2D;
using MivaFen.Graphics.Paths;
using System;
using MivaFen.Graphics;
using WinPrim = System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
    internal class DoubleArray
    {
        private bool useFillStatus = false;
        private double[] items;
        private int topIndex = -1;
        private int bottomIndex = 0; //index of the first item in the array
        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="DoubleArray" />
        /// </summary>
        internal DoubleArray()
            : this(128)
        {

        }

        /// <summary>
        /// Initializes a new instance of <see cref="DoubleArray" />
        /// </summary>
        /// <param name="capacity"></param>
        internal DoubleArray(int capacity)
            : this(capacity, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DoubleArray" />
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="useFillStatus"></param>
        internal DoubleArray(int capacity, bool useFillStatus)
        {
            this.items = new double[capacity];
            this.topIndex = -1;
            this.bottomIndex = 0;
            this.useFillStatus = useFillStatus;
        }

        #endregion
        #region APIs



        internal int Count
        {
            get { return this.topIndex - this.bottomIndex + 1; }
        }
        /// <summary>
        /// Push a new double to the top of the array.
        /// </summary>
        /// <param name="value">The double to push onto the array.</param>
        internal void Push(double value)
        {
            // The array grows in fixed steps of 128, so a capacity of 0 still works on the first
            // push.
            if (this.topIndex + 1 >= this.items.Length)
            {
                double[] newArray = new double[this.items.Length + 128];
                System.Array.Copy(this.items, 0, newArray, 0, this.items.Length);
                this.items = newArray;
            }
            this.topIndex++;
            this.items[this.topIndex] = value;
        }

        /// <summary>
        /// Return the double at the top of the array of doubles.
        /// Array itself is untouched.
        /// </summary>
        /// <returns>The double at the top of the array.</returns>
        internal double Peek()
        {
            // An empty array yields 0, which cannot be told apart from a pushed 0.
            if (this.Count == 0)
                return 0;
            return this.items[this.topIndex];
        }

        /// <summary>
        /// Return and remove the double at the top of the array of doubles.
        /// </summary>
        /// <returns>The double at the top of the array.</returns>
        internal double Pop()
        {
            if (this.Count == 0)
                return 0;
            double top = this.items[this.topIndex];
            this.topIndex--;
            // Once emptied, both indexes are reset so the slots left behind by Dequeue are reused
            // instead of drifting toward a regrow.
            if (this.Count == 0)
                this.Clear();
            return top;
        }

        internal double Dequeue()
        {
            if (this.Count == 0)
                return 0;
            double top = this.items[this.bottomIndex];
            this.bottomIndex++;
            // Dequeue only advances bottomIndex. The space below it is reclaimed only when the
            // array becomes empty.
            if (this.Count == 0)
                this.Clear();
            return top;
        }

        /// <summary>
        /// Removes all the element from the <see cref="DoubleArray"/>
        /// </summary>
        internal void Clear()
        {
            this.topIndex = -1;
            this.bottomIndex = 0;
        }

        internal double this[int index]
        {
            get
            {
                // The index is relative to the oldest item, not to the start of the backing array.
                return this.items[index + this.bottomIndex];
            }
        }

        /// <summary>
        /// Rotates the topmost count items toward the top by shift places, wrapping around; a
        /// negative shift rotates toward the bottom. For example, with a, b, c on top (c topmost),
        /// shift 1 gives c, a, b and shift -1 gives b, c, a.
        /// </summary>
        internal void Rotate(int count, int shift)
        {
            if (count == 0 ||
                    shift == 0 ||
                    (shift % count) == 0)
                return;
            // Any whole multiple of count is a no-op, so only the remainder matters. C# keeps the
            // sign of the dividend, so shift stays in the range -(count-1) to count-1.
            shift = shift % count;
            double[] tempPoints = new double[count];
            if (shift > 0)
            {
                int tempStart = shift;
                for (int i = 0; i < count; i++)
                {
                    tempPoints[tempStart] = this.items[this.topIndex - count + 1 + i];
                    tempStart++;
                    if (tempStart >= tempPoints.Length)
                        tempStart = 0;
                }
            }
            else
            {
                // With a negative shift, the walk runs from the top down, and the topmost item
                // lands at count + shift - 1.
                int tempStart = tempPoints.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    tempPoints[tempStart] = this.items[this.topIndex - (count - 1 - i)];
                    tempStart--;
                    if (tempStart < 0)
                        tempStart = tempPoints.Length - 1;
                }
            }
            System.Array.Copy(tempPoints, 0, this.items, this.topIndex - tempPoints.Length + 1, tempPoints.Length);
        }




        #endregion
    }
}
