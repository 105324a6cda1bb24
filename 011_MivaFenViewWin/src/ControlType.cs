/*
 * Holds a mutable pair of integers, X and Y; as a struct, each copy keeps its own values.
 */
namespace MivaFen.View.Win
{
    internal struct ControlType
    {
        private int x;

        private int y;

        internal ControlType(int x, int y)
        {
            // A struct's fields must all be assigned before its property setters may be called.
            this.x = 0;
            this.y = 0;
            X = x;
            Y = y;
        }

        internal int X
        {
            get
            {
                return x;
            }

            set
            {
                x = value;
            }
        }

        internal int Y
        {
            get
            {
                return y;
            }

            set
            {
                y = value;
            }
        }
    }
}
