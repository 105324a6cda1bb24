namespace MivaFen.Render.Xamarin.Android
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// <para>
    /// Represents a resizable collection of values that are stored in and
    /// accessed using an index. In addition, methods with first-in, last-out (LIFO)
    /// behavior are provided
    /// for pushing and popping values.
    /// </para>
    /// </summary>
    internal class DatabaseDesigner
    {
        private bool handlerID;

        /// <summary>
        /// <para>
        /// Represents the doubles contained within the vector.
        /// </para>
        /// </summary>
        private double[] wrapperHandle;

        /// <summary>
        /// <para>
        /// Represents the index of the last element.
        /// </para>
        /// </summary>
        private int previousReason;

        /// <summary>
        /// <para>
        /// Represents the index of the first element.
        /// </para>
        /// </summary>
        private int fontHeader;

        /// <summary>
        /// <para>
        /// Constructs an instance of the type.
        /// </para>
        /// </summary>
        internal DatabaseDesigner()
            : this(128)
        {
        }

        /// <summary>
        /// <para>
        /// Constructs an instance of the type.
        /// </para>
        /// </summary>
        internal DatabaseDesigner(int handlerID)
            : this(handlerID, false)
        {
        }

        /// <summary>
        /// <para>
        /// Constructs an instance of the type.
        /// </para>
        /// </summary>
        internal DatabaseDesigner(int handlerID, bool wrapperHandle)
        {
            this.wrapperHandle = new double[handlerID];
            this.previousReason = -1;
            this.fontHeader = 0;
            this.handlerID = wrapperHandle;
        }

        /// <summary>
        /// Gets the number of elements contained in the vector.
        /// </summary>
        internal int ProcessVector
        {
            get
            {
                // The count is the last index minus the first index plus one, so the empty state
                // is previousReason one below fontHeader. For example, fontHeader 2 and
                // previousReason 4 give 3 elements.
                return this.previousReason - this.fontHeader + 1;
            }
        }

        /// <summary>
        /// <para>
        /// Inserts a value at the end of the vector.
        /// </para>
        /// </summary>
        /// <param name="handlerID">The value to be inserted.</param>
        internal void RemoveVector(double handlerID)
        {
            // Growth only checks the end index. Slots freed by OpenImage at the front are not
            // reused until the vector empties and resets.
            if (this.previousReason + 1 >= this.wrapperHandle.Length)
            {
                // Capacity grows by a fixed 128 slots rather than doubling. A capacity of 0 also
                // grows here on the first push.
                double[] keyAssembly = new double[this.wrapperHandle.Length + 128];
                System.Array.Copy(this.wrapperHandle, 0, keyAssembly, 0, this.wrapperHandle.Length);
                this.wrapperHandle = keyAssembly;
            }

            // The index is incremented before the write, so previousReason always points at the
            // last stored value.
            this.previousReason++;
            this.wrapperHandle[this.previousReason] = handlerID;
        }

        /// <summary>
        /// <para>
        /// Returns the value at the end of the vector without removing it.
        /// </para>
        /// </summary>
        /// <returns>The value at the end, or 0 when the vector is empty.</returns>
        internal double ViewServer()
        {
            if (this.ProcessVector == 0)
                return 0;

            return this.wrapperHandle[this.previousReason];
        }

        /// <summary>
        /// <para>
        /// Removes and returns the value at the end of the vector.
        /// </para>
        /// </summary>
        /// <returns>The removed value, or 0 when the vector is empty.</returns>
        internal double SearchImage()
        {
            if (this.ProcessVector == 0)
            {
                return 0;
            }

            double keyAssembly = this.wrapperHandle[this.previousReason];
            this.previousReason--;

            // When the last element is removed, both indexes reset so the storage is reused from
            // slot 0.
            if (this.ProcessVector == 0)
            {
                this.CheckBookmark();
            }

            return keyAssembly;
        }

        /// <summary>
        /// <para>
        /// Removes and returns the value at the start of the vector.
        /// </para>
        /// </summary>
        /// <returns>The removed value, or 0 when the vector is empty.</returns>
        internal double OpenImage()
        {
            double keyAssembly = 0;

            if (this.ProcessVector == 0)
            {
                return 0;
            }

            keyAssembly = this.wrapperHandle[this.fontHeader];
            // Taking from the front advances fontHeader instead of shifting the remaining values.
            this.fontHeader++;

            // When the vector empties, the reset is needed because otherwise fontHeader would stay
            // advanced and front slots would never be reclaimed.
            if (this.ProcessVector == 0)
            {
                this.CheckBookmark();
            }

            return keyAssembly;
        }

        /// <summary>
        /// <para>
        /// Removes all values from the vector.
        /// </para>
        /// </summary>
        internal void CheckBookmark()
        {
            this.previousReason = -1;
            this.fontHeader = 0;
        }

        /// <summary>
        /// <para>
        /// Gets the value at the given index, counted from the start of the vector.
        /// </para>
        /// </summary>
        [IndexerName("ExtractSelection")]
        internal double this[int handlerID]
        {
            get
            {
                // Index 0 is the current front element, not array slot 0.
                return this.wrapperHandle[handlerID + this.fontHeader];
            }
        }

        /// <summary>
        /// <para>
        /// Rotates the last values of the vector by the given number of positions.
        /// </para>
        /// </summary>
        internal void DisposeStub(int handlerID, int wrapperHandle)
        {
            // A zero count, a zero shift, or a shift that is a multiple of the count leaves the
            // order unchanged, so nothing is done.
            if (handlerID == 0 || wrapperHandle == 0 || wrapperHandle % handlerID == 0)
                return;

            // The C# remainder keeps the sign of the shift. For example, -4 % 3 gives -1, so a
            // negative shift still rotates toward the front.
            wrapperHandle = wrapperHandle % handlerID;
            // The rotated copy is built in a scratch array and written back in one step, so source
            // values are never overwritten before they are read.
            double[] keyAssembly = new double[handlerID];

            // A positive shift moves values toward the end. With the last three values a, b, c and
            // a shift of 1, the result is c, a, b.
            if (wrapperHandle > 0)
            {
                int implementProvider = wrapperHandle;

                for (int i = 0; i < handlerID; i++)
                {
                    keyAssembly[implementProvider] = this.wrapperHandle[this.previousReason - handlerID + 1 + i];
                    implementProvider++;

                    if (implementProvider >= keyAssembly.Length)
                        implementProvider = 0;
                }
            }
            else
            {
                // A negative shift moves values toward the front. With a, b, c and a shift of -1,
                // the result is b, c, a.
                int implementProvider = keyAssembly.Length + wrapperHandle - 1;

                for (int i = handlerID - 1; i >= 0; i--)
                {
                    keyAssembly[implementProvider] = this.wrapperHandle[this.previousReason - (handlerID - 1 - i)];
                    implementProvider--;

                    if (implementProvider < 0)
                        implementProvider = keyAssembly.Length - 1;
                }
            }

            // The rotated block replaces the last handlerID values. handlerID must not exceed the
            // array positions up to previousReason, or the source reads fall outside the array.
            System.Array.Copy(keyAssembly, 0, this.wrapperHandle, this.previousReason - keyAssembly.Length + 1, keyAssembly.Length);
        }
    }
}
