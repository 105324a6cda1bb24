/*
 * A mutable pair of width and height integers that StreamSerializer uses as the size part of a
 * rectangle.
 */
namespace MivaFen.View.Win
{
    internal struct StubDictionary
    {
        /// <summary>
        /// Chaining to this() zero-initialises both fields first, which C# requires before a struct
        /// constructor may call the property setters.
        /// </summary>
        public StubDictionary(int width, int height)
            : this()
        {
            Width = width;

            Height = height;
        }

        #region Properties

        internal int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        internal int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        #endregion

        #region Private

        private int width;

        private int height;

        #endregion
    }
}
