/*
 * Keeps decoded PDF streams by code, alongside a font matrix, a bounding box (default 0, 0, 1, 1)
 * and a one-slot encoding table array. JoinBuilder fills the stream map from a PDF dictionary. For
 * each non-null userDataMap entry, it looks up a stream stored under a prefixed name and keys that
 * stream's decoded data by the entry's index. RegisterDomain then returns the stream for a code.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class ActivitySerializer : ReferenceHelper
  {
    private Dictionary<int, PdfStream> glyphStreams;
    private PdfMatrix fontMatrix;
    private double[] boundingBox;
    private OtfEncodingRecordTable[] encodingTables;

    internal ActivitySerializer()
    {
      activeVariable = SolutionConverter.activeUrl;
      fontMatrix = new PdfMatrix();
      boundingBox = new double[] { 0, 0, 1, 1 };
      glyphStreams = new Dictionary<int, PdfStream>();
      encodingTables = new OtfEncodingRecordTable[1];
    }

    internal PdfMatrix GenerateContext
    {
      get
      {
        return fontMatrix;
      }

      set
      {
        fontMatrix = value;
      }
    }

    internal double[] AddStub
    {
      get
      {
        return boundingBox;
      }

      set
      {
        boundingBox = value;
      }
    }

    internal override OtfEncodingRecordTable[] LoadConnection
    {
      get
      {
        return encodingTables;
      }
    }

    /// <summary>
    /// Returns null for any code JoinBuilder did not fill, including every code before JoinBuilder
    /// has run.
    /// </summary>
    internal PdfStream RegisterDomain(int code)
    {
      PdfStream result = null;

      if (glyphStreams.ContainsKey(code))
      {
        result = glyphStreams[code];
      }

      return result;
    }

    /// <summary>
    /// Only 61440 is remapped, to 0; every other code comes back unchanged.
    /// </summary>
    internal override int CloseDomain(int code)
    {
      if (code == 61440)
      {
        code = 0;
      }

      return code;
    }

    protected override GlyphDefinition EditAspect(int code, double size, ExtensibleGraphicPath path)
    {
      return null;
    }

    internal override int HidePage(string name)
    {
      return -1;
    }

    internal void JoinBuilder(PdfCosDictionary dictionary)
    {
      for (int i = 0; i < userDataMap.Length; i++)
      {
        if (userDataMap[i] != null)
        {
          PdfCosStream stream = dictionary[MethodInvoker.ExtractTreeNode(1) + userDataMap[i]] as PdfCosStream;

          if (stream != null)
          {
            glyphStreams[i] = stream.DecodedStream;
          }
        }
      }
    }
  }
}
