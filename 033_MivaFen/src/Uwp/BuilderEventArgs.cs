/*
 * Reads a table of ushort values from a stream and answers lookups keyed by the difference of two
 * ushort arguments, returning 0 outside the stored range.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class BuilderEventArgs : ActivityDesigner
    {
        internal BuilderEventArgs()
        {
        }

        internal static BuilderEventArgs ClearDirectory(Stream captionPosition, uint syncObject)
        {
            BuilderEventArgs table = new BuilderEventArgs();
            // The caller's count fixes the array length, and that length bounds every later
            // lookup.
            table.variableAvailable = new ushort[syncObject];
            OtfTable.QuoteAssistant(captionPosition, table.variableAvailable, ref table.isValid);
            return table;
        }

        internal override uint JoinSelection(ushort captionPosition, ushort syncObject)
        {
            unchecked
            {
                // Example: syncObject 10 and captionPosition 12 read entry 2 if the array holds at
                // least three entries, while captionPosition 9 returns 0.
                if (captionPosition < syncObject || (captionPosition - syncObject) >= this.variableAvailable.Length)
                {
                    return 0U;
                }
            }

            return this.variableAvailable[captionPosition - syncObject];
        }

        private ushort[] variableAvailable;
    }
}
