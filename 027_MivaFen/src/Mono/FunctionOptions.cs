/*
 * Parses a subtable that stores a list of value records plus a coverage table. SplitTextFile reads
 * the header, then every value record in sequence using the single value format from the header.
 * Only after that does it seek to the coverage table at its offset from the subtable start,
 * leaving the stream after the coverage data.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class FunctionOptions : FunctionQueue
    {
        private ContextProvider[] valueRecords;

        internal FunctionOptions()
        {
        }

        internal ContextProvider[] ReduceBitmap
        {
            get
            {
                return this.valueRecords;
            }
        }

        internal static FunctionOptions SplitTextFile(Stream stream)
        {
            long position = stream.Position;
            FunctionOptions result = new FunctionOptions();
            result.currentUri = OtfTable.TestMenu(stream, ref result.isValid);
            ushort coverageOffset = OtfTable.PrintView(stream, ref result.isValid);
            result.previousUserData = OtfTable.TestMenu(stream, ref result.isValid);
            ushort valueCount = OtfTable.PrintView(stream, ref result.isValid);
            result.valueRecords = new ContextProvider[(int) valueCount];
            for (int i = 0; i < valueCount; i++) {
                // Records are read back to back before any seek, since seeking first would lose
                // the read position.
                result.valueRecords[i] = ContextProvider.OpenDevice(stream, result.previousUserData);
            }
            // A zero offset leaves idPosition unset.
            if (coverageOffset > 0) {
                long realPos = stream.Seek(position + coverageOffset, SeekOrigin.Begin);
                result.idPosition = DockingPaneLoader.QuoteActivator(stream);
            }
            return 
                result;
        }

        public override string ToString()
        {
            return OutlineManager.ExitXmlFile(131878);
        }
    }
}
