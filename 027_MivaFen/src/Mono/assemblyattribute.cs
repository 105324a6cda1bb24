/*
 * A FormTable variant that holds one image size shared by all glyphs and a metrics record, read
 * without a length check.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class AssemblyAttribute : FormTable
  {
    private uint imageSize;
    private PartitionResolver bigMetrics;

    internal AssemblyAttribute()
    {
    }

    internal static AssemblyAttribute LoadGroup(Stream stream)
    {
      AssemblyAttribute assemblyAttribute = new AssemblyAttribute();
      assemblyAttribute.imageSize = OtfTable.CloneVector(stream, ref assemblyAttribute.isValid);
      assemblyAttribute.bigMetrics = PartitionResolver.LoadGroup(stream, 0U);
      return assemblyAttribute;
    }

    internal override uint ExitDeployment(ushort glyphIndex, ushort firstGlyphIndex)
    {
      // Because every glyph has the same size, the offset is a product: glyph 12, first 10 and
      // size 40 give 80.
      return (uint) ((long) ((int) glyphIndex - (int) firstGlyphIndex) * (long) this.imageSize);
    }
  }
}
