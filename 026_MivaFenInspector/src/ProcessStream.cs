using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents an index subtable with 16-bit offsets.</summary>
    internal class ProcessStream : ComponentInvoker
    {
        /// <summary>Defines the offsets of the glyph images.</summary>
        private ushort[] variableCollection;

        /// <summary>Initializes a new instance of the ProcessStream class.</summary>
        internal ProcessStream()
        {
        }

        /// <summary>Reads the subtable from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The number of offsets.</param>
        internal static ProcessStream QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            ProcessStream a = new ProcessStream();

            // The array is capped at the 2-byte offsets left in the stream, so a large declared
            // count cannot over-allocate.
            a.variableCollection = new ushort[Math.Min((long)managerInitialized, Math.Max(0L, (lineAvailable.Length - lineAvailable.Position) / 2L))];

            ViewCollection.ReplaceVector(lineAvailable, a.variableCollection, ref a.uriToken);

            return a;
        }

        /// <summary>Returns the image data offset of a glyph, or 0xFFFFFFFF when it is not found.</summary>
        /// <param name="lineAvailable">The glyph index.</param>
        /// <param name="managerInitialized">The first glyph index of the range.</param>
        internal override uint DetachProject(ushort lineAvailable, ushort managerInitialized) => lineAvailable - managerInitialized < this.variableCollection.Length ? this.variableCollection[lineAvailable - managerInitialized] : 0xFFFFFFFF;
    }
}
