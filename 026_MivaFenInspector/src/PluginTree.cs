using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable of same-size glyph images listed by glyph index.</summary>
    internal class PluginTree : ComponentInvoker
    {
        /// <summary>Defines the size of each glyph image.</summary>
        private uint fontInitialized;

        /// <summary>Defines the metrics shared by all glyphs.</summary>
        private ToolboxQueue currentLine;

        /// <summary>Defines the glyph indices.</summary>
        private ushort[] caption;

        /// <summary>Initializes a new instance of the PluginTree class.</summary>
        internal PluginTree()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        internal static PluginTree QuotePackage(Stream lineAvailable)
        {
            PluginTree a = new PluginTree();

            // The image size and 8 bytes of big metrics come before the glyph count.
            a.fontInitialized = ViewCollection.ReplaceTreeNode(lineAvailable, ref a.uriToken);
            a.currentLine = ToolboxQueue.QuotePackage(lineAvailable, 8U);

            uint b = ViewCollection.ReplaceTreeNode(lineAvailable, ref a.uriToken);

            // The glyph list is capped at the 2-byte entries left in the stream.
            a.caption = new ushort[Math.Min((long)b, Math.Max(0L, (lineAvailable.Length - lineAvailable.Position) / 2L))];

            ViewCollection.ReplaceVector(lineAvailable, a.caption, ref a.uriToken);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="lineAvailable">The glyph index.</param>
        /// <param name="managerInitialized">The first glyph index of the range.</param>
        internal override uint DetachProject(ushort lineAvailable, ushort managerInitialized)
        {
            // The offset is the glyph's position in the list times the image size; for a duplicate
            // glyph only its first position counts.
            int a = Array.IndexOf(this.caption, lineAvailable);

            return a != -1 ? (uint)a * this.fontInitialized : 0xFFFFFFFF;
        }
    }
}
