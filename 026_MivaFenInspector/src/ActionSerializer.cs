using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable with 32-bit offsets.</summary>
    internal class ActionSerializer : ComponentInvoker
    {
        /// <summary>Defines the offsets of the glyph images.</summary>
        private uint[] variableCollection;

        /// <summary>Initializes a new instance of the ActionSerializer class.</summary>
        internal ActionSerializer()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The number of offsets.</param>
        internal static ActionSerializer QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            ActionSerializer a = new ActionSerializer();

            // The array is capped at the 4-byte offsets left in the stream, so a large declared
            // count on a short stream cannot over-allocate; never negative.
            a.variableCollection = new uint[Math.Min((long)managerInitialized, Math.Max(0L, (lineAvailable.Length - lineAvailable.Position) / 4L))];

            ViewCollection.CleanAssembly(lineAvailable, a.variableCollection, ref a.uriToken);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="lineAvailable">The glyph index.</param>
        /// <param name="managerInitialized">The first glyph index of the range.</param>
        internal override uint DetachProject(ushort lineAvailable, ushort managerInitialized) => lineAvailable - managerInitialized < this.variableCollection.Length ? this.variableCollection[lineAvailable - managerInitialized] : 0xFFFFFFFF;
    }
}
