/*
 * Holds three 32-bit values that are read as one 12-byte group. It converts between doubles and
 * 16.16 fixed-point ints, and writes the three values to a stream.
 */
using System;
using System.IO;
namespace MivaFen.Uwp
{
    internal class EditorOptions
    {
        /// <summary>
        /// Size in bytes of the three stored ints, set to 12 by the static constructor.
        /// </summary>
        internal static readonly int activeCategory;

        internal int nextLine;

        internal int manager;

        internal int idToken;

        internal EditorOptions(int incomingName, int objectMap, int browserList)
        {
            this.nextLine = incomingName;
            this.manager = objectMap;
            this.idToken = browserList;
        }

        static EditorOptions()
        {
            EditorOptions.activeCategory = 12;
        }

        /// <summary>
        /// Converts to 16.16 fixed point, rounding to nearest with halves going up: 1.0 gives 65536
        /// and 0.5 gives 32768.
        /// </summary>
        internal static int DeleteNetwork(double incomingName)
        {
            return (int)Math.Floor(incomingName * 65536.0 + 0.5);
        }

        /// <summary>
        /// Inverse of DeleteNetwork: 98304 gives 1.5.
        /// </summary>
        internal static double NavigateEditor(int incomingName)
        {
            return (double)incomingName / 65536.0;
        }

        /// <summary>
        /// BinaryWriter writes each int as 4 little-endian bytes, 12 bytes in all, in field order.
        /// The writers are not disposed, so the stream stays open.
        /// </summary>
        internal virtual void SaveIcon(Stream incomingName)
        {
            new BinaryWriter(incomingName).Write(this.nextLine);
            new BinaryWriter(incomingName).Write(this.manager);
            new BinaryWriter(incomingName).Write(this.idToken);
        }
    }
}
