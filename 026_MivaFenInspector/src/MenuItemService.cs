using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable of glyph index and offset pairs.</summary>
    internal class MenuItemService : ComponentInvoker
    {
        /// <summary>Defines the offsets keyed by glyph index.</summary>
        private Dictionary<ushort, ushort> containerCache;

        /// <summary>Initializes a new instance of the MenuItemService class.</summary>
        internal MenuItemService()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        internal static MenuItemService QuotePackage(Stream lineAvailable)
        {
            MenuItemService a = new MenuItemService();

            uint b = ViewCollection.ReplaceTreeNode(lineAvailable, ref a.uriToken);

            // Pairs are read for count plus 1 entries, capped at the 4-byte pairs left in the
            // stream.
            long f = Math.Min((long)b + 1L, Math.Max(0L, (lineAvailable.Length - lineAvailable.Position) / 4L));

            // Each pair holds a glyph index then an offset, so the flat array is twice the pair
            // count.
            ushort[] e = new ushort[f * 2L];

            ViewCollection.ReplaceVector(lineAvailable, e, ref a.uriToken);

            a.containerCache = new Dictionary<ushort, ushort>();

            for (int m = 0; m < e.Length; m += 2)
            {
                // A duplicate glyph index keeps the offset of its last pair.
                a.containerCache[e[m]] = e[m + 1];
            }

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="lineAvailable">The glyph index.</param>
        /// <param name="managerInitialized">The first glyph index of the range.</param>
        internal override uint DetachProject(ushort lineAvailable, ushort managerInitialized) => this.containerCache.ContainsKey(lineAvailable) ? this.containerCache[lineAvailable] : 0xFFFFFFFF;
    }
}
