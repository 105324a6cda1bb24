using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable whose glyph images all have the same size.</summary>
    internal class StoreResolver : ComponentInvoker
    {
        /// <summary>Defines the size of each glyph image.</summary>
        private uint fontInitialized;

        /// <summary>Defines the metrics shared by all glyphs.</summary>
        private ToolboxQueue currentLine;

        /// <summary>Initializes a new instance of the StoreResolver class.</summary>
        internal StoreResolver()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        internal static StoreResolver QuotePackage(Stream lineAvailable)
        {
            StoreResolver a = new StoreResolver();

            // The image size comes before the 8 bytes of big metrics shared by every glyph in the
            // range.
            a.fontInitialized = ViewCollection.ReplaceTreeNode(lineAvailable, ref a.uriToken);
            a.currentLine = ToolboxQueue.QuotePackage(lineAvailable, 8U);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph.</summary>
        /// <param name="lineAvailable">The glyph index.</param>
        /// <param name="managerInitialized">The first glyph index of the range.</param>
        internal override uint DetachProject(ushort lineAvailable, ushort managerInitialized) => (uint)((lineAvailable - managerInitialized) * this.fontInitialized);
    }
}
