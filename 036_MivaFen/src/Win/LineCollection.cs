/*
 * Subtable variant holding one uint per element of a range, filled by CopyLine. TestMethod returns
 * the entry at the element's offset from lookup.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class LineCollection : AssemblyContext
    {

        private uint[] childNames;

        internal LineCollection()
        {
        }

        internal static LineCollection CheckDialog(Stream value, uint length)
        {
            LineCollection value1 = new LineCollection();
            value1.childNames = new uint[length];
            OtfTable.CopyLine(value, value1.childNames, ref value1.isValid);
            return value1;
        }

        internal override uint TestMethod(ushort element, ushort lookup)
        {
            // Example: with lookup 10 and length 5, element 13 gives index 3, while element 15 is
            // past the end and returns 0. Callers keep element ≥ lookup.
            if (element - lookup >= childNames.Length)
            {
                return 0;
            }

            return childNames[element - lookup];
        }
    }
}
