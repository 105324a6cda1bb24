using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Manage RPN functions.
    /// </summary>
    class FunctionInvoker
    {
        #region Internal Constructors

        /// <summary>
        /// Creates new instance of the FunctionInvoker class.
        /// </summary>
        internal FunctionInvoker()
            :
            this(128)
        {
        }

        /// <summary>
        /// Creates new instance of the FunctionInvoker class.
        /// </summary>
        /// <param name="buffersize">Initial buffer size.</param>
        internal FunctionInvoker(int buffersize)
            :
            this(buffersize, false)
        {
        }

        /// <summary>
        /// Creates new instance of the FunctionInvoker class.
        /// </summary>
        /// <param name="buffersize">Initial buffer size.</param>
        /// <param name="allowbuffergrow">True to allow buffer grow.</param>
        internal FunctionInvoker(int buffersize, bool allowbuffergrow)
        {
            //create buffer
            this.buffer = new double[buffersize];

            //set top index
            this.topindex = -1;
            this.baseindex = 0;

            //initialize settings
            this.allowbuffergrow = allowbuffergrow;
        }

        #endregion Internal Constructors

        #region Internal Methods

        /// <summary>
        /// Puts item to the top of buffer.
        /// </summary>
        /// <param name="item">Item to put on top of buffer.</param>
        internal void SearchImage(double item)
        {
            //if buffer top reached
            if (this.topindex + 1 >= this.buffer.Length)
            {
                //create new buffer
                double[] buffer = new double[this.buffer.Length + (1 * 128)];

                //copy buffer content
                Array.Copy(this.buffer, 0, buffer, 0, this.buffer.Length);

                //set new buffer
                this.buffer = buffer;
            }

            // topindex starts at -1, so it is moved before the store.
            ++this.topindex;

            this.buffer[this.topindex] = item;
        }

        /// <summary>
        /// Look resulting value without removing it from the top of the buffer.
        /// </summary>
        /// <returns>Resulting value.</returns>
        internal double ToggleDockingPane()
        {
            //if no values
            if (this.QuoteDomain == 0)
            {
                return 0;
            }

            return this.buffer[this.topindex];
        }

        /// <summary>
        /// Get resulting value and remove it from the top of the buffer.
        /// </summary>
        internal double CleanNode()
        {
            //if no values
            if (this.QuoteDomain == 0)
            {
                return 0;
            }

            double value = this.buffer[this.topindex];

            //decrement index
            --this.topindex;

            //if no value
            if (this.QuoteDomain == 0)
            {
                //reset indexes
                this.DisposeResource();
            }

            return value;
        }

        /// <summary>
        /// Get input value and remove it from the top of the buffer.
        /// </summary>
        internal double ProcessTemplate()
        {
            //if no values
            if (this.QuoteDomain == 0)
            {
                return 0;
            }

            // Reads from the bottom, not the top; slots below baseindex stay allocated until the
            // stack empties.
            double value = this.buffer[baseindex];

            //increment base index
            ++baseindex;

            //if no value
            if (this.QuoteDomain == 0)
            {
                //reset indexes
                this.DisposeResource();
            }

            return value;
        }

        /// <summary>
        /// Reset top and base indexes.
        /// </summary>
        internal void DisposeResource()
        {
            //reset indexes
            this.topindex = -1;
            this.baseindex = 0;
        }

        /// <summary>
        /// Get count or resulting values.
        /// </summary>
        internal int QuoteDomain
        {
            get
            {
                // Live values sit between baseindex and topindex inclusive, so top 4 and base 2
                // give 3 values; the empty state top -1, base 0 gives 0.
                return this.topindex - this.baseindex + 1;
            }
        }

        /// <summary>
        /// Get value by index.
        /// </summary>
        /// <param name="index">Index of value.</param>
        /// <returns>Value at given index.</returns>
        [System.Runtime.CompilerServices.IndexerName("CloneVector")]
        internal double this[int index]
        {
            get
            {
                // Index 0 is the bottom-most live value, not slot 0 of the buffer.
                return this.buffer[index + this.baseindex];
            }
        }

        /// <summary>
        /// Rotate items left or right on given number of positions.
        /// </summary>
        /// <param name="count">Number of items to rotate.</param>
        /// <param name="quantity">Positions to rotate. Positive value rotate left and negative value rotate right.</param>
        internal void SelectBookmark(int count, int quantity)
        {
            //get actual quantity
            if (count <= 0 || count > this.QuoteDomain || quantity == 0 || quantity % count == 0)
            {
                return;
            }

            // C# remainder keeps the sign of quantity, so it stays nonzero and inside (-count,
            // count) with its direction intact.
            quantity %= count;

            double[] tempbuffer = new double[count];

            //if rotate left
            if (quantity > 0)
            {
                int index = quantity;

                for (int i = 0; i < count; ++i)
                {
                    // Item i of the top count goes to slot (i + quantity) mod count; count 3,
                    // quantity 1 turns a b c (c on top) into c a b.
                    tempbuffer[index] = this.buffer[this.topindex - count + 1 + i];

                    ++index;

                    if (index >= tempbuffer.Length)
                    {
                        index = 0;
                    }
                }
            }
            //if rotate right
            else
            {
                // The same mapping walked from the top down; count 3, quantity -1 starts at slot 1
                // and turns a b c into b c a.
                int index = tempbuffer.Length + quantity - 1;

                for (int i = count - 1; i >= 0; --i)
                {
                    tempbuffer[index] = this.buffer[this.topindex - (count - 1 - i)];

                    --index;

                    if (index < 0)
                    {
                        index = tempbuffer.Length - 1;
                    }
                }
            }

            // Writes the rotated items back over the same top count slots.
            Array.Copy(tempbuffer, 0, this.buffer, this.topindex - tempbuffer.Length + 1, tempbuffer.Length);
        }

        #endregion Internal Methods

        #region Private Fields

        /// <summary>
        /// Allow buffer grow.
        /// </summary>
        private bool allowbuffergrow;

        /// <summary>
        /// Buffer.
        /// </summary>
        private double[] buffer;

        /// <summary>
        /// Base index: 0.
        /// </summary>
        private int baseindex;

        /// <summary>
        /// Top index.
        /// </summary>
        private int topindex;

        #endregion Private Fields
    }
}
