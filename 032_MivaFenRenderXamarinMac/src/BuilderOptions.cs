/*
 * Turns a glyph's stored byte outline into a drawing path. QuoteXmlFile gets the bytes for a glyph
 * index from the shared ContextEditor. BuildPath decodes them into move, line, curve and close
 * calls on the caller's path. QuoteXmlFile then divides every coordinate by the editor's
 * CloneConnection and adds the finished path to a new GlyphDefinition. Indices of 256 or more, and
 * missing or empty data, give a glyph with no paths.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class BuilderOptions
  {
    private ContextEditor glyphSource;

    internal BuilderOptions(ContextEditor glyphSource)
    {
      this.glyphSource = glyphSource;
    }

    internal GlyphDefinition QuoteXmlFile(int glyphIndex, ExtensibleGraphicPath path)
    {
      var glyph = new GlyphDefinition();
      // Only indices 0 to 255 are looked up; larger ones return the empty definition without
      // touching the path.
      if (glyphIndex >= 256)
      {
        return glyph;
      }

      byte[] glyphData = this.glyphSource.RegisterPane(glyphIndex);
      if (glyphData != null && glyphData.Length > 0)
      {
        // building path
        path.SearchRegistry();

        // render glyph data to create path
        this.BuildPath(glyphData, path);

        path.FreeStub();

        // scale path from the bottom left corner
        var scaleMatrix = new MivaFen.Graphics.PdfMatrix(1d / this.glyphSource.CloneConnection, 0, 0, 1d / this.glyphSource.CloneConnection, 0, 0);
        // Scaling comes after decoding, so it covers every point; with CloneConnection 1000, a
        // point at 500 becomes 0.5.
        path.ResolveProcess(scaleMatrix);

        glyph.QuoteXmlFile.Add(path.DisableStub());
      }

      return glyph;
    }

    private void BuildPath(byte[] glyphData, ExtensibleGraphicPath path)
    {
      int i = 0;
      while (i < glyphData.Length)
      {
        switch (glyphData[i])
        {
          case 109: //move
            // Each command needs its opcode byte plus two bytes per coordinate; if fewer remain,
            // decoding stops and the path keeps the commands already added.
            if (glyphData.Length - i < 5)
            {
              return;
            }
            // Coordinates are big-endian signed 16-bit values: bytes 255 and 56 give 65336, which
            // the short cast turns into -200.
            double moveToX = (short)(glyphData[i + 1] * 256 + glyphData[i + 2]);
            double moveToY = (short)(glyphData[i + 3] * 256 + glyphData[i + 4]);
            path.DisableActivator(moveToX, moveToY);
            i = i + 5;
            break;
          case 108: //line
            if (glyphData.Length - i < 5)
            {
              return;
            }
            double lineToX = (short)(glyphData[i + 1] * 256 + glyphData[i + 2]);
            double lineToY = (short)(glyphData[i + 3] * 256 + glyphData[i + 4]);
            path.LoadTextFile(lineToX, lineToY);
            i = i + 5;
            break;
          case 99: //curve
            if (glyphData.Length - i < 13)
            {
              return;
            }
            double curve_c1X = (short)(glyphData[i + 1] * 256 + glyphData[i + 2]);
            double curve_c1Y = (short)(glyphData[i + 3] * 256 + glyphData[i + 4]);
            double curve_c2X = (short)(glyphData[i + 5] * 256 + glyphData[i + 6]);
            double curve_c2Y = (short)(glyphData[i + 7] * 256 + glyphData[i + 8]);
            double curve_toX = (short)(glyphData[i + 9] * 256 + glyphData[i + 10]);
            double curve_toY = (short)(glyphData[i + 11] * 256 + glyphData[i + 12]);
            path.CleanXmlFile(curve_c1X, curve_c1Y, curve_c2X, curve_c2Y, curve_toX, curve_toY);
            i = i + 13;
            break;
          // Close has no operands, so only the opcode byte is consumed.
          case 104: //close
            path.ClearImage();
            i = i + 1;
            break;
          // An unrecognised byte ends decoding at that point, keeping whatever was built so far.
          default:
            return;
        }
      }
    }
  }
}
