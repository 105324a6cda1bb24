/*
 * Reads one ligature entry: the resulting glyph, then a component count that includes the first
 * glyph, then the remaining components.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Substitution.
    /// </summary>
    internal class ProcessEditor : OtfTable
    {
        private int ligatureGlyph;
        private int[] components;

        public ProcessEditor()
        {
        }

        internal int DisconnectDomain { get { return this.ligatureGlyph; } set { this.ligatureGlyph = value; } }
        internal int[] PublishFile { get { return this.components; } set { this.components = value; } }

        internal static ProcessEditor CheckDialog(Stream buffer)
        {
            ProcessEditor table = new ProcessEditor();
            table.ligatureGlyph = OtfTable.DetachMethod(buffer, ref table.isValid);
            ushort substituteCount = OtfTable.DetachMethod(buffer, ref table.isValid);

            // The count includes the first glyph, so 0 cannot be valid; the array is then empty.
            if (substituteCount == 0)
            {
                table.isValid = false;
            }

            // Example: a count of 3 stores 2 components, because StubLayout matches the first
            // glyph through the coverage.
            table.components = new int[substituteCount > 0 ? substituteCount - 1 : 0];
            OtfTable.ReduceImage(buffer, table.components, ref table.isValid);

            return table;
        }
    }
}
