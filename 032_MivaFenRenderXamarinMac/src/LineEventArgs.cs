/*
 * Holds per-font data for a font whose glyphs are content streams. ExitLine fills a map from code
 * to decoded stream out of a glyph procedure dictionary, and QuoteEmulator reads that map. The
 * matrix and box can be read and replaced through properties. Glyph-name lookup gives -1 and
 * CleanPlugin gives null.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  using System.Collections.Generic;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.Graphics;
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.Core.Fonts;

  internal class LineEventArgs : PluginOptions
  {                                                     
    #region Fields
                                                                            
    private Dictionary<int, PdfStream> glyphStreams;
    private PdfMatrix fontMatrix;
    private double[] fontBox;
    private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingTables;
    #endregion
    #region Constructors

    internal LineEventArgs()
    {
      this.previousHandler = CommandTree.propStoreList;
      this.fontMatrix = new PdfMatrix();
      // Defaults to the unit square until a caller sets UpdateOutline.
      this.fontBox = new double[] {0.0, 0.0, 1.0, 1.0};
      this.glyphStreams = new Dictionary<int, PdfStream>();
      // A one-slot array whose entry stays null. DeleteServer returns this same array.
      this.encodingTables = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
    }
    #endregion

    #region Properties
                        
    internal PdfMatrix TogglePartition
    {
      get { return this.fontMatrix; }
      set { this.fontMatrix = value; }
    }

    internal double[] UpdateOutline
    {
      get { return this.fontBox; }
      set { this.fontBox = value; }
    }

    internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeleteServer
    {
      get { return encodingTables; }
    }
    #endregion

    #region  Methods

    internal PdfStream QuoteEmulator(int code)
    {
      PdfStream result = null;

      // A code that ExitLine never loaded yields null instead of throwing.
      if (glyphStreams.ContainsKey(code))
      {
        result = glyphStreams[code];
      }

      return result;
    }

    internal override int EnableAssistant(int code)
    {
      // Only 0xF000 is remapped, to 0. Every other code passes through unchanged.
      if (code == 0xF000)
        code = 0;

      return code;
    }

    protected override GlyphDefinition CleanPlugin(int code, double fontSize, ExtensibleGraphicPath path)
    {
      return null;
    }

    internal override int AllocateEmulator(string glyphName)
    {
      // Always -1, so no glyph name resolves to a code here.
      int result = -1;
      return result;
    }  

    internal void ExitLine(PdfCosDictionary glyphProcedures)
    {
      // The array index i becomes the glyph code, and null entries are skipped.
      for (int i = 0; i < this.parentFont.Length; i++)
      {
        if (this.parentFont[i] != null)
        {
          // The key joins the string from TemplateDesigner.AllocateStore(1) with the entry. A
          // value that is not a PdfCosStream becomes null and is left out of the map.
          var stream = glyphProcedures[TemplateDesigner.AllocateStore(1) + this.parentFont[i]] as PdfCosStream;

          if (stream != null)
          {
            // Indexed assignment overwrites any stream stored earlier for this code.
            glyphStreams[i] = stream.DecodedStream;
          }
        }
      }
    }
    #endregion
  }
}
