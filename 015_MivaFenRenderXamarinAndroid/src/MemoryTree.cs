/*
 * Stores doubles in a growable array that serves as both a stack and a queue. Values are pushed at
 * top, removed from top or from bottom, and read by position relative to bottom. The live range is
 * bottom..top, and when it empties both ends are reset so the array fills again from index 0.
 * GenerateSymbol rotates the topmost values in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    class MemoryTree
    {
        #region Private Members

        private bool flag;
        private double[] data;
        /// <summary>
        /// top is the index of the newest value and is -1 when empty; bottom is the index of the
        /// oldest value.
        /// </summary>
        private int   top;
        private int bottom;

        #endregion

        #region Constructors

        internal MemoryTree()
            : this(128)
        {
        }

        internal MemoryTree(int capacity)
            : this(capacity, false)
        {
        }

        internal MemoryTree(int capacity, bool flag)
        {
            this.data = new double[capacity];
            this.top = -1;
            this.bottom = 0;
            this.flag = flag;
        }

        #endregion

        #region Internal Properties

        internal int JoinAction
        {
            // Number of live values; it is 0 after a reset because top is -1 and bottom is 0.
            get { return top - bottom + 1; }
        }

        #endregion

        #region Internal Methods

        internal void OpenMenuItem(double value)
        {
            // Grows by 128 slots when the next push would pass the end; slots below bottom are not
            // reused until a reset.
            if (top + 1 >= data.Length)
            {
                double[] newData = new double[data.Length + 128];
                Array.Copy(data, 0, newData, 0, data.Length);
                data = newData;
            }

            top++;
            data[top] = value;
        }

        internal double ResolveDialog()
        {
            // An empty store returns 0, which cannot be told apart from a stored 0.
            if (JoinAction == 0)
                return 0;

            return data[top];
        }

        internal double SelectImage()
        {
            if (JoinAction == 0)
                return 0;

            double value = data[top];
            top--;

            // Resetting when the last value is removed lets later pushes start again at index 0.
            if (JoinAction == 0)
                ShowForm();

            return value;
        }

        internal double TestToolbar()
        {
            double value = 0;

            if (JoinAction == 0)
                return 0;

            // Removes from the oldest end, so values leave in the order they were pushed.
            value = data[bottom];
            bottom++;

            if (JoinAction == 0)
                ShowForm();

            return value;
        }

        internal void ShowForm()
        {
            top = -1;
            bottom = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("OpenTeltanex")]
        internal double this[int index]
        {
            get
            {
                // Index 0 is the oldest live value; the index is not checked against top.
                return data[index + bottom];
            }
        }

        /// <summary>
        /// Rotates the top count values up by shift with wrap-around, and a negative shift rotates
        /// them down. For a,b,c with c on top, shift 1 gives c,a,b and shift -1 gives b,c,a.
        /// </summary>
        internal void GenerateSymbol(int count, int shift)
        {
            if (count == 0 || shift == 0)
                return;

            if (shift % count == 0)
                return;

            // The C# remainder keeps the sign, so a shift of -4 with a count of 3 becomes -1 and
            // takes the downward branch.
            shift = shift % count;

            double[] temp = new double[count];
            if (shift > 0)
            {
                int index = shift;
                for (int i = 0; i < count; i++)
                {
                    temp[index] = this.data[top - count + 1 + i];
                    index++;
                    if (index >= temp.Length)
                        index = 0;
                }
            }
            else
            {
                int index = temp.Length + shift - 1;
                for (int i = count - 1; i >= 0; i--)
                {
                    temp[index] = this.data[top - (count - 1 - i)];
                    index--;
                    if (index < 0)
                        index = temp.Length - 1;
                }
            }

            Array.Copy(temp, 0, this.data, top - temp.Length + 1, temp.Length);
        }

        #endregion
    }
}
