/*
 * Reads a variable-length block whose fields are chosen by a bit mask. Each of the eight low bits,
 * from 0x0001 upward, adds one two-byte field in that order. The first four fields are signed and
 * the last four unsigned. Fields whose bit is clear stay zero, and bits above 0x0080 read nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class TreeNodeStack : OtfTable
    {
        /// <summary>
        /// The mask the block was read with, so callers can tell which fields are present.
        /// </summary>
        private short outputHeader;

        /// <summary>
        /// Bit values tested by ShowStore; their order fixes the field order in the stream.
        /// </summary>
        internal const short reasonDisposed = 0x0001;
        internal const short categoryAvailable = 0x0002;
        internal const short versionCount = 0x0004;
        internal const short valuesID = 0x0008;
        internal const short nameCount = 0x0010;
        internal const short firstFilter = 0x0020;
        internal const short namesCount = 0x0040;
        internal const short session = 0x0080;

        private short lastPropStore;
        private short queryCollection;
        private short currentColor;
        private short categoryHeader;
        /// <summary>
        /// Fields for bits 0x0010 through 0x0080, read as unsigned values and not exposed by any
        /// property here.
        /// </summary>
        private ushort lastCategory;
        private ushort childFont;
        private ushort rootKeywords;
        private ushort propStoreSet;

        internal short ViewProject
        {
            get
            {
                return outputHeader;
            }
        }

        internal short ReplaceAspect
        {
            get
            {
                return lastPropStore;
            }
        }

        internal short FormatRegistry
        {
            get
            {
                return queryCollection;
            }
        }

        internal short DisposeVector
        {
            get
            {
                return currentColor;
            }
        }

        internal short DisconnectCommand
        {
            get
            {
                return categoryHeader;
            }
        }

        /// <summary>
        /// The block takes two bytes per set low bit. For example, mask 0x0005 reads two shorts,
        /// first into lastPropStore and then into currentColor, 4 bytes in all. Callers read blocks
        /// back to back, so a wrong mask shifts every read that follows.
        /// </summary>
        internal static TreeNodeStack ShowStore(Stream valuesEnabled, short optionsCollection)
        {
            TreeNodeStack structure = new TreeNodeStack();

            structure.outputHeader = optionsCollection;

            if ((optionsCollection & reasonDisposed) == reasonDisposed)
            {
                structure.lastPropStore = GenerateReference(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & categoryAvailable) == categoryAvailable)
            {
                structure.queryCollection = GenerateReference(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & versionCount) == versionCount)
            {
                structure.currentColor = GenerateReference(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & valuesID) == valuesID)
            {
                structure.categoryHeader = GenerateReference(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & nameCount) == nameCount)
            {
                structure.lastCategory = ExtractLine(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & firstFilter) == firstFilter)
            {
                structure.childFont = ExtractLine(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & namesCount) == namesCount)
            {
                structure.rootKeywords = ExtractLine(valuesEnabled, ref structure.isValid);
            }

            if ((optionsCollection & session) == session)
            {
                structure.propStoreSet = ExtractLine(valuesEnabled, ref structure.isValid);
            }

            return structure;
        }
    }
}
