/*
 * Holds a mutable pair of integer X and Y values; as a struct, copies are independent.
 */
namespace MivaFen.View.Win
{
    internal struct BuilderResolver
    {
        private int x;
        private int y;

        internal BuilderResolver(int x, int y)
            : this()
        {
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
