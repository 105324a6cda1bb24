/*
 * Parses a lookup subtable variant holding a uint multiplier and a ComponentTable. Its per-glyph
 * value is the glyph's distance from the range start.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class PartitionAttribute : QueueCollection
    {
        private uint idEnabled;
        private ComponentTable colorHeader;

        internal PartitionAttribute()
        {
        }

        internal static PartitionAttribute PublishMenuItem(Stream mdsf)
        {
            PartitionAttribute f = new PartitionAttribute();
            f.idEnabled = OtfTable.ReplaceDeployment(mdsf, ref f.isValid);
            f.colorHeader = ComponentTable.PublishMenuItem(mdsf, 0);

            return f;
        }

        internal override uint AddAssembly(ushort choice, ushort startGlyphID)
        {
            // The value is (choice - startGlyphID) times idEnabled; glyph 105 with start 100 and
            // idEnabled 4 gives 20.
            return (uint)((choice - startGlyphID) * idEnabled);
        }
    }
}
