/*
 * Reads a block of length uint values and returns the value at a glyph's offset from the start of
 * its range.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class BuilderFactory : QueueCollection
    {
        private uint[] variableID;

        internal BuilderFactory()
        {
        }

        internal static BuilderFactory PublishMenuItem(Stream mdsf, uint length)
        {
            BuilderFactory f = new BuilderFactory();

            f.variableID = new uint[length];

            OtfTable.SplitSelection(mdsf, f.variableID, ref f.isValid);

            return f;
        }

        internal override uint AddAssembly(ushort choice, ushort range)
        {
            // Glyph 105 with range 100 reads entry 5; an offset at or past the array length
            // returns 0.
            if ((choice - range) >= variableID.Length)
            {
                return 0;
            }

            return variableID[choice - range];
        }
    }
}
