/*
 * A mutable value type holding two integers, which the constructor sets together and the
 * properties read or replace unchecked.
 */
using MivaFen;

namespace MivaFen.Inspector
{
    internal struct ConnectionManager
    {
        private int _x;
        private int _y;

        /// <summary>
        /// Chaining to this() zero-fills both fields first, so the struct constructor may assign
        /// through the properties without a definite-assignment error.
        /// </summary>
        internal ConnectionManager(int firstContainer, int activeAddress) : this()
        {
            this.X = firstContainer;
            this.Y = activeAddress;
        }

        internal int X
        {
            get
            {
                return this._x;
            }
            set
            {
                this._x = value;
            }
        }

        internal int Y
        {
            get
            {
                return this._y;
            }
            set
            {
                this._y = value;
            }
        }

    }
}
