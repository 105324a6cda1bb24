/*
 * Answers key lookups by arithmetic instead of a table: the key difference times the uint read
 * first. The PageResolver read after that uint is stored but not used here.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class ToolbarConverter : PartitionService
    {
        private uint nextLine;
        private PageResolver cancelHeader;

        internal ToolbarConverter()
        {
        }
        internal static ToolbarConverter FreeDrive(Stream keywordsSet)
        {
            ToolbarConverter format2 = new ToolbarConverter();

            format2.nextLine = IncreaseAction(keywordsSet, ref format2.isValid);

            format2.cancelHeader = PageResolver.FreeDrive(keywordsSet, 0);

            return format2;
        }

        internal override uint UnregisterCondition(ushort keywordsSet, ushort handlerInstance)
        {
            // Example: keys 10 and 4 with nextLine 8 give 6 × 8 = 48.
            return (uint)((keywordsSet - handlerInstance) * (uint)this.nextLine);
        }
    }
}
