/*
 * A mutable pair of x and y integers that StreamSerializer uses as the position part of a
 * rectangle.
 */
namespace MivaFen.View.Win
{
    internal struct ActivitySerializer
    {
        #region Lifecycle

        /// <summary>
        /// Chaining to this() zero-initialises both fields first, which C# requires before a struct
        /// constructor may call the property setters.
        /// </summary>
        internal ActivitySerializer(int x, int y)
            : this()
        {
            X = x;

            Y = y;
        }

        #endregion

        #region Properties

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

        #endregion

        #region Private

        private int x;

        private int y;

        #endregion
    }
}
