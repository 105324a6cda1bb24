/*
 * Mutable width and height pair, used as the size part of TextFileDictionary.
 */
namespace MivaFen.View.Win
{
    internal struct WindowDictionary
    {
        private int width;
        private int height;

        public WindowDictionary(int width, int height)
        {
            // The fields are assigned first because a struct constructor must assign every field
            // before it can call a property setter on this.
            this.width = 0;
            this.height = 0;
            this.Width = width;
            this.Height = height;
        }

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
    }
}
