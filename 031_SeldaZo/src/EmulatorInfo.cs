using System;
using System.Linq;

namespace SeldaZo
{
    /// <summary>
    /// Represents a class for storing operations params.
    /// </summary>
    internal class EmulatorInfo
    {
        #region Internal methods.

        /// <summary>
        /// Initializes a new instance of the <see cref="EmulatorInfo" /> class.
        /// </summary>
        internal EmulatorInfo() :
            this(128)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmulatorInfo" /> class.
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        internal EmulatorInfo(int capacity) :
            this(capacity, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmulatorInfo" /> class.
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        /// <param name="loop">Capacity loop.</param>
        internal EmulatorInfo(int capacity, bool loop)
        {
            this.doubles = new double[capacity];
            // A top of -1 with a bottom of 0 makes the count start at zero.
            this.hDoublesTop = -1;
            this.hDoublesBottom = 0;
            this.loop = loop;
        }

        /// <summary>
        /// Gets count of added doubles.
        /// </summary>
        internal int DoublesCount
        {
            // Top sits one below bottom when the buffer is empty, so this gives 0.
            get { return (this.hDoublesTop - this.hDoublesBottom) + 1; }
        }

        /// <summary>
        /// Adds double to buffer.
        /// </summary>
        /// <param name="value">Value.</param>
        internal void AddDouble(double value)
        {
            // The array grows by 128 slots at a time. The whole array is copied, so existing
            // indices stay valid.
            if (this.hDoublesTop + 1 >= this.doubles.Length)
            {
                double[] newDoubles = new double[this.doubles.Length + 128];
                Array.Copy(this.doubles, 0, newDoubles, 0, this.doubles.Length);
                this.doubles = newDoubles;
            }
            this.hDoublesTop += 1;
            this.doubles[this.hDoublesTop] = value;
        }

        /// <summary>
        /// Gets last added double.
        /// </summary>
        /// <returns>Double value.</returns>
        internal double PeekDouble()
        {
            // An empty buffer yields zero instead of throwing.
            if (this.DoublesCount == 0)
                return 0;
            return this.doubles[this.hDoublesTop];
        }

        /// <summary>
        /// Gets last added double and removes it from buffer.
        /// </summary>
        /// <returns>Double value.</returns>
        internal double GetDouble()
        {
            if (this.DoublesCount == 0)
                return 0;
            double result = this.doubles[this.hDoublesTop];
            this.hDoublesTop -= 1;
            // When the buffer becomes empty, both indices are reset so the slots already used are
            // written again.
            if (this.DoublesCount == 0)
                this.ClearDoubles();
            return result;
        }

        /// <summary>
        /// Gets first added double and removes it from buffer.
        /// </summary>
        /// <returns>Double value.</returns>
        internal double GetFirstDouble()
        {
            if (this.DoublesCount == 0)
                return 0;
            double result = this.doubles[this.hDoublesBottom];
            this.hDoublesBottom += 1;
            // Taking from the bottom leaves used slots behind, and resetting here when empty lets
            // them be reused.
            if (this.DoublesCount == 0)
                this.ClearDoubles();
            return result;
        }

        /// <summary>
        /// Gets double at specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>Double value.</returns>
        internal double this[int index]
        {
            // Index 0 is the oldest value still in the buffer, not the start of the array.
            get { return this.doubles[index + this.hDoublesBottom]; }
        }

        /// <summary>
        /// Clears buffer.
        /// </summary>
        internal void ClearDoubles()
        {
            this.hDoublesTop = -1;
            this.hDoublesBottom = 0;
        }

        /// <summary>
        /// Change the order of last values in stack.
        /// </summary>
        /// <param name="cnt">Count of members witch we want to switch and their order.</param>
        /// <param name="jj">Shift of the order.</param>
        internal void ChangeOrder(int cnt, int jj)
        {
            if (cnt == 0 || jj == 0) return;

            // C# keeps the sign of the dividend, so jj = 4 with cnt = 3 gives 1 and jj = -4 gives
            // -1. A shift that is a whole multiple of cnt leaves the order unchanged and returns
            // early.
            int newJj = jj % cnt;

            if (newJj == 0) return;

            double[] tmpTb = new double[cnt];

            if (newJj < 0)
            {
                // This walks from the top down and puts each value newJj places lower, wrapping at
                // the start. For a, b, c with jj = -1, the result is b, c, a.
                for (int i = cnt - 1, h = tmpTb.Length + newJj - 1; i >= 0; i--)
                {
                    tmpTb[h] = this.doubles[this.hDoublesTop - (cnt - 1 - i)];

                    h--;
                    if (h < 0)
                        h = tmpTb.Length - 1;
                }
            }
            else
            {
                // Each of the last cnt values moves newJj places toward the top, and values past
                // the top wrap to the start. For a, b, c with c on top and jj = 1, the result is
                // c, a, b.
                for (int i = 0, h = newJj; i < cnt; i++)
                {
                    tmpTb[h] = this.doubles[this.hDoublesTop - cnt + 1 + i];

                    h++;
                    if (h >= tmpTb.Length)
                        h = 0;
                }
            }
            // The rotated values are written back over the same top cnt slots, so the count and
            // indices stay the same.
            Array.Copy(tmpTb, 0, this.doubles, this.hDoublesTop - tmpTb.Length + 1, tmpTb.Length);
        }

        #endregion Internal methods.

        #region Fields

        private bool loop;

        /// <summary>
        /// Operations params.
        /// </summary>
        private double[] doubles;

        /// <summary>
        /// Index od last operand param.
        /// </summary>
        private int hDoublesTop;

        /// <summary>
        /// Index od first operand param.
        /// </summary>
        private int hDoublesBottom;

        #endregion

    }
}
