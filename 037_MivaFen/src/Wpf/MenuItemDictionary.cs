/*
 * Holds four integer measures, named origin, width, height and extent, with read/write properties.
 * The copy constructor and SearchGroup both copy all four fields. SearchGroup overwrites this
 * instance in place, so every holder of the reference sees the new values.
 */
namespace MivaFen.Wpf
{
    internal class MenuItemDictionary
    {
        private int origin;
        private int width;
        private int height;
        private int extent;

        internal MenuItemDictionary()
        { }

        internal MenuItemDictionary(MenuItemDictionary that)
        {
            origin = that.origin;
            width = that.width;
            height = that.height;
            extent = that.extent;
        }

        internal int FindVector
        {
            get { return this.origin; }
            set { this.origin = value; }
        }

        internal int OpenAssistant
        {
            get { return this.width; }
            set { this.width = value; }
        }

        internal int RegisterSymbol
        {
            get { return this.height; }
            set { this.height = value; }
        }

        internal int RemoveStream
        {
            get { return this.extent; }
            set { this.extent = value; }
        }

        internal void SearchGroup(MenuItemDictionary source)
        {
            this.origin = source.origin;
            this.width = source.width;
            this.height = source.height;
            this.extent = source.extent;
        }
    }
}
