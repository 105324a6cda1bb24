using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    /// <summary>Represents a font table kept as raw bytes.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ControlDictionary : ViewCollection
    {
        /// <summary>Initializes a new instance of the ControlDictionary class.</summary>
        internal ControlDictionary()
        {
            // 16 bytes is the declared size below which the length is not checked.
            this.dataLength = 16;
        }

        /// <summary>Reads the table bytes from the stream.</summary>
        /// <param name="lineAvailable">The stream to read from.</param>
        /// <param name="managerInitialized">The length of the table.</param>
        internal static ControlDictionary QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long a = lineAvailable.Position;

            ControlDictionary b = new ControlDictionary();

            if (managerInitialized > 16)
            {
                b.BatchBuild = a + managerInitialized > lineAvailable.Length ? false : true;
            }

            // The read is capped at the bytes left in the stream and never negative, so a short
            // stream gives a shorter array, not an error.
            long d = Math.Min((long)managerInitialized, Math.Max(0L, lineAvailable.Length - a));

            b.previousGenerator = new byte[d];

            int c = lineAvailable.Read(b.previousGenerator, 0, (int)d);

            return b;
        }
    }
}
