using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable that locates glyph images.</summary>
    internal class ComponentInvoker : ViewCollection
    {
        /// <summary>Defines the header of the subtable.</summary>
        protected NetworkEventArgs currentUrl;

        /// <summary>Initializes a new instance of the ComponentInvoker class.</summary>
        internal ComponentInvoker()
        {
        }

        /// <summary>Gets the header of the subtable.</summary>
        internal NetworkEventArgs RegisterAssembly => this.currentUrl;

        /// <summary>Reads an index subtable of the format given by its header from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The number of entries in the subtable.</param>
        internal static ComponentInvoker QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            ComponentInvoker a = null;
            // The 8-byte header comes first for every format and decides which reader handles the
            // rest.
            NetworkEventArgs b = NetworkEventArgs.QuotePackage(lineAvailable, 8U);

            // Index formats 1 to 5 map to cases 0 to 4; any other format leaves the result null.
            switch (b.SelectAssembly - 1)
            {
                case 0:

                    a = ActionSerializer.QuotePackage(lineAvailable, managerInitialized);

                    break;

                case 1:

                    a = StoreResolver.QuotePackage(lineAvailable);

                    break;

                case 2:

                    a = ProcessStream.QuotePackage(lineAvailable, managerInitialized);

                    break;

                case 3:

                    a = MenuItemService.QuotePackage(lineAvailable);

                    break;

                case 4:

                    a = PluginTree.QuotePackage(lineAvailable);

                    break;
            }

            // The header is attached only when a subtable was built, so an unknown format returns
            // null with no header.
            if (a != null)
            {
                a.currentUrl = b;
            }

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="lineAvailable">The glyph index.</param>
        /// <param name="managerInitialized">The first glyph index of the range.</param>
        internal virtual uint DetachProject(ushort lineAvailable, ushort managerInitialized) => 0xFFFFFFFF;
    }
}
