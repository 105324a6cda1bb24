/*
 * Reads one record from the current stream position: two ushort fields, a uint byte count, and
 * then that many raw bytes. The byte count is checked against the bytes left in the stream before
 * the array is allocated, so an oversized count empties the array and marks the record invalid
 * instead of allocating it. All four values have public setters, so callers can change the record
 * after parsing. AssemblyScope reads one of these after seeking to an offset.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class ActivatorCollection : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort namePosition;

        private ushort nodeHeader;

        /// <summary>
        /// Byte count as read from the stream. It keeps that value even when the length check
        /// empties the array, so on an invalid record it can differ from ExtractQueue.Length.
        /// </summary>
        private uint currentOutput;

        private byte[] uriID;

        internal ActivatorCollection()
        {
        }

        internal ushort TestXmlFile
        {
            get
            {
                return namePosition;
            }
            set
            {
                namePosition = value;
            }
        }

        internal ushort BatchBuildDomain
        {
            get
            {
                return nodeHeader;
            }
            set
            {
                nodeHeader = value;
            }
        }

        internal uint NavigatePlugin
        {
            get
            {
                return currentOutput;
            }
            set
            {
                currentOutput = value;
            }
        }

        internal byte[] ExtractQueue
        {
            get
            {
                return uriID;
            }
            set
            {
                uriID = value;
            }
        }

        /// <summary>
        /// managerInitialized is the expected record size in bytes. When it is positive, IsValid
        /// first records whether that many bytes remain; for example, at Position 100 with size 20
        /// and Length 110, 120 is greater than 110, so the record starts invalid. A size of 0 or
        /// less skips this check.
        /// </summary>
        internal static ActivatorCollection UncheckOutline(Stream logPosition, int managerInitialized)
        {
            ActivatorCollection activatorCollection = new ActivatorCollection();
            if (managerInitialized > 0)
            {
                activatorCollection.IsValid = logPosition.Position + managerInitialized <= logPosition.Length;
            }
            // Fields are read in stream order. isValid is passed by reference so each helper can
            // update the same flag.
            activatorCollection.namePosition = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref activatorCollection.isValid);
            activatorCollection.nodeHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref activatorCollection.isValid);
            activatorCollection.currentOutput = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref activatorCollection.isValid);
            uint num = activatorCollection.currentOutput;
            // For example, with 10 bytes left and a count of 50, the record is marked invalid and
            // the array gets length 0. The field keeps 50.
            if (num > logPosition.Length - logPosition.Position)
            {
                activatorCollection.isValid = false;
                num = 0u;
            }
            activatorCollection.uriID = new byte[num];
            // Fills uriID from the stream, so the number of bytes taken follows the array length,
            // which may have been clamped to 0.
            MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTextFile(logPosition, activatorCollection.uriID, ref activatorCollection.isValid);
            return activatorCollection;
        }
    }
}
