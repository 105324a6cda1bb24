/*
 * Holds a mutable pair of integers, set through the constructor or the X and Y properties over two
 * backing fields.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal struct MenuItemEditor
    {
        /// <summary>
        /// Chaining to this() zeroes both fields first, which lets the body assign through the
        /// properties.
        /// </summary>
        internal MenuItemEditor(int x, int y) : this()
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Hidden from the debugger so only X and Y appear.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never )]
        int x;
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        int y;

        /// <summary>
        /// As a struct, each copy has its own values.
        /// </summary>
        internal int X 
        {
            get { return x; }
            set { x = value; }
        }

        internal int Y
        {
            get { return y; }
            set { y = value; }
        }
   }
}
