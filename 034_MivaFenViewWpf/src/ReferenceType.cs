/*
 * Mutable value-type pair of integers, X and Y, copied on assignment.
 */
namespace MivaFen.View.Wpf
{
    internal struct ReferenceType
    {
        /// <summary>
        /// Chaining to this() initialises the struct so its auto-properties can be assigned.
        /// </summary>
        internal ReferenceType(int x, int y) : this()
        {
            X = x;
            Y = y;
        }

        internal int X { get; set; }

        internal int Y { get; set; }
    }
}
