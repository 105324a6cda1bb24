/*
 * Parses a lookup subtable variant that holds a uint multiplier, a ComponentTable and a list of
 * ushort glyph IDs. It answers a lookup by the glyph's position in that list.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class AssistantLayout : QueueCollection
    {
        private uint idEnabled;
        private ComponentTable colorHeader;
        private ushort[] parentLog;

        internal AssistantLayout()
        {
        }

        internal static AssistantLayout PublishMenuItem(Stream mdsf)
        {
            AssistantLayout f = new AssistantLayout();
            f.idEnabled = OtfTable.ReplaceDeployment(mdsf, ref f.isValid);
            f.colorHeader = ComponentTable.PublishMenuItem(mdsf, 0);

            uint glyphCount = OtfTable.ReplaceDeployment(mdsf, ref f.isValid);
            long remaining = mdsf.Length - mdsf.Position;
            // Each glyph ID takes two bytes, so 10 glyphs need 20 bytes. A count that needs more
            // bytes than remain marks the table invalid and leaves an empty list, so nothing is
            // allocated or read. The 2L keeps the product in long arithmetic.
            if (glyphCount * 2L > remaining)
            {
                f.isValid = false;
                f.parentLog = new ushort[0];
            }
            else
            {
                f.parentLog = new ushort[glyphCount];
                OtfTable.ProcessSolution(mdsf, f.parentLog, ref f.isValid);
            }

            return f;
        }

        internal override uint AddAssembly(ushort choice, ushort startGlyphID)
        {
            int index = Array.IndexOf(this.parentLog, choice);
            // Returns the glyph's position in the list times idEnabled, or 0 when the glyph is
            // absent; position 3 with idEnabled 4 gives 12. startGlyphID is not used.
            return (uint)(index != -1 ? index * idEnabled : 0);
        }
    }
}
