/*
 * Subtable variant like LineCollection but holding ushort entries, filled by ReduceImage.
 * TestMethod returns the entry at the element's offset from lookup.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ToolboxToken : AssemblyContext
    {

        private ushort[] childNames;

        internal ToolboxToken()
        {
        }

        internal static ToolboxToken CheckDialog(Stream value, uint length)
        {
            ToolboxToken result = new ToolboxToken();
            result.childNames = new ushort[length];
            OtfTable.ReduceImage(value, result.childNames, ref result.isValid);
            return result;
        }

        internal override uint TestMethod(ushort element, ushort lookup)
        {
            // Example: with lookup 4 and length 3, element 6 gives index 2 and element 7 returns
            // 0. Callers keep element ≥ lookup.
            if (element - lookup >= childNames.Length)
            {
                return 0;
            }

            return childNames[element - lookup];
        }
    }
}
