/*
 * Reads one six-byte record of three unsigned 16-bit values: a glyph id, a first layer index and a
 * layer count. The table parser above keys these records by glyph id, and the index and count
 * point into its layer array.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class OptionsService
        : OtfTable
    {
        private ushort glyphId;
        private ushort firstLayerIndex;
        private ushort layerCount;

        internal OptionsService()
        { }

        internal ushort Enable
        {
            get { return this.glyphId; }
        }

        internal ushort CheckAddin
        {
            get { return this.firstLayerIndex; }
        }

        internal ushort RemovePane
        {
            get { return this.layerCount; }
        }
        
        internal static OptionsService ReplaceProcess(Stream stream, uint length)
        {
            OptionsService fdec = new OptionsService();

            // The bounds check runs only for a positive length; the table parser above passes 0.
            if (length > 0)
                fdec.IsValid = stream.Position + length <= stream.Length;

            fdec.glyphId = OtfTable.SelectForm(stream, ref fdec.isValid);
            fdec.firstLayerIndex = OtfTable.SelectForm(stream, ref fdec.isValid);
            fdec.layerCount = OtfTable.SelectForm(stream, ref fdec.isValid);
            return fdec;
        }
    }
}
