/*
 * Parses a record made of a format, two signed values and format-specific extras. CheckMemory
 * hands the two signed values back as doubles.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class Toolbox : OtfTable
    {
        private ushort pathToken; 
        private short namesPosition; 
        private short activeVariable;
        private ushort outputLength;  
        public Toolbox() { }
        internal short HideClient { get { return namesPosition; } }
        internal short EditEmulator { get { return activeVariable; } }

        internal new static Toolbox OrderDirectory(System.IO.Stream versionID)
        {
            Toolbox pathInstance = new Toolbox();
            pathInstance.pathToken = OtfTable.QuoteFile(versionID, ref pathInstance.isValid);
            pathInstance.namesPosition = OtfTable.ProcessStore(versionID, ref pathInstance.isValid);
            pathInstance.activeVariable = OtfTable.ProcessStore(versionID, ref pathInstance.isValid);
            // Format 2 adds one ushort, which is kept in outputLength.
            if (pathInstance.pathToken == 2)
            {
                pathInstance.outputLength = OtfTable.QuoteFile(versionID, ref pathInstance.isValid);
            }

            // Format 3 adds two ushorts that are read into locals and not kept, so parsing them
            // only moves the stream past them.
            if (pathInstance.pathToken == 3)
            {
                ushort namesPosition = OtfTable.QuoteFile(versionID, ref pathInstance.isValid);
                ushort activeVariable = OtfTable.QuoteFile(versionID, ref pathInstance.isValid);
            }

            return pathInstance;
        }

        /// <summary>
        /// Formats 1, 2 and 3 all yield the two signed values read after the format, so a Toolbox
        /// read with 120 and -40 gives 120.0 and -40.0. Any other format throws
        /// NotSupportedException.
        /// </summary>
        internal new void CheckMemory(OtfFont versionID, out double lastData, out double colorInitialized)
        {
            switch (this.pathToken)
            {
                case 0x1:
                    lastData = this.namesPosition;
                    colorInitialized = this.activeVariable;
                    break;
                case 0x2:
                    lastData = this.namesPosition;
                    colorInitialized = this.activeVariable;
                    break;
                case 0x3:
                    lastData = this.namesPosition;
                    colorInitialized = this.activeVariable;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
