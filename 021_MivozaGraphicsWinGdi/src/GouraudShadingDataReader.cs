/*
 * Decodes the packed vertex data of a triangle-based PDF shading stream into transformed points
 * with RGB colors in the 0..1 range. Init must succeed before any read: it takes the bit widths
 * and Decode ranges from the stream dictionary and opens the one bit reader that every later read
 * shares. ReadVertex reads a masked flag and then one vertex, while ReadVertices fills a run of
 * array slots without reading flags. For each vertex, raw integers are scaled into the decode
 * ranges, the point is transformed by the caller's matrix, and the components pass through the
 * optional functions and the color space.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
  /// <summary>
  /// Generic gouraud triangle shading datareader.
  /// </summary>
  internal class GouraudShadingDataReader
  {
    private int bitsPerCoordinate;
    private int bitsPerComponent;
    private int bitsPerFlag;
    private int colorComponentCount;
    /// <summary>
    /// For 32 bits this holds -1, which the uint cast in ReadCoordinates turns into 4294967295, the
    /// largest 32-bit value.
    /// </summary>
    private int maxCoordinateValue;
    private int maxComponentValue;
    private double xMin;
    private double xMax;
    private double yMin;
    private double yMax;
    private double[] componentMin;
    private double[] componentMax;
    private PdfColorSpace colorSpace;
    private PdfFunction[] functions;
    private BitStreamReader bitReader;

    /// <summary>
    /// Returns true if no more shading data to use.
    /// </summary>
    internal bool NoMoreData
    {
      get
      {
        return this.bitReader.NoMoreData;
      }
    }

    /// <summary>
    /// Initializes gouraud triangle shading datareader.
    /// </summary>
    /// <param name="graphicShading">Graphic shading.</param>
    /// <returns>True if initialization was success.</returns>
    internal bool Init(GraphicShading graphicShading)
    {
      PdfCosStream stream = graphicShading.CosShading as PdfCosStream;
      if (stream == null)
      {
        return false;
      }
      // A missing BitsPerCoordinate gives 0, so Init fails just below, while a missing
      // BitsPerComponent falls back to 10.
      this.bitsPerCoordinate = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
      bitsPerComponent = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
      bitsPerFlag = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);

      if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
      {
        return false;
      }

      colorComponentCount = graphicShading.ColorSpace.ColorComponentCount;
      // This limit matches the fixed 8-slot buffer that ReadColor fills.
      if (colorComponentCount > 8)
      {
        // Maximum 8 color components.
        return false;
      }

      // With functions present, each vertex carries a single parametric value instead of one value
      // per color component.
      if (graphicShading.Functions.Length != 0)
      {
        colorComponentCount = 1;
      }

      maxCoordinateValue = (this.bitsPerCoordinate == 32 ? -1 : ((1 << this.bitsPerCoordinate) - 1));
      maxComponentValue = (1 << bitsPerComponent) - 1;

      PdfCosArray decode = ((PdfCosDictionary)stream)[PdfNames.Decode] as PdfCosArray;
      // An RGB space without functions needs 4 + 3 * 2 = 10 entries, and any shading with
      // functions needs 6.
      if (decode == null || decode.Length != (4 + colorComponentCount * 2))
      {
        return false;
      }
      xMin = decode.GetElementAsNumber(0);
      xMax = decode.GetElementAsNumber(1);
      yMin = decode.GetElementAsNumber(2);
      yMax = decode.GetElementAsNumber(3);

      componentMin = new double[colorComponentCount];
      componentMax = new double[colorComponentCount];
      for (int i = 0; i < colorComponentCount; i++)
      {
        componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
        componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
      }

      this.bitReader = new BitStreamReader((System.IO.Stream)stream.DecodedStream);
      this.bitReader.Init();

      this.colorSpace = graphicShading.ColorSpace;
      functions = graphicShading.Functions;
      return true;
    }

    private int ReadFlag()
    {
      // Only the low two bits are kept, so the result is always 0 to 3 whatever bitsPerFlag is.
      return bitReader.ReadBits(bitsPerFlag) & 3;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
      // With 16 bits, a raw value of 32768 and an x range of 0 to 100 give 32768 * 100 / 65535,
      // about 50.0; the uint casts keep 32-bit raw values from turning negative.
      x = xMin + ((uint)bitReader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue);
      y = yMin + ((uint)bitReader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue);
    }

    private void ReadColor(ref double red, ref double green, ref double blue, int functionIndex)
    {
      int i;
      double[] components = new double[8];
      for (i = 0; i < this.colorComponentCount; i++)
      {
        components[i] = componentMin[i] + (bitReader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue);
      }
      byte[] rgb = new byte[3];
      if (functions.Length == 1)
      {
        // One function maps the single parametric value to the colour space's components.
        components = functions[0].Calculate(components);
      }
      else if (functions.Length != 0)
      {
        // An array holds one function per colour component.
        double[] input = components;
        // A fresh buffer is needed because input still refers to the old array, and writing into
        // it would change what later functions read.
        components = new double[8];
        for (i = 0; i < functions.Length; i++)
          components[i] = functions[i].Calculate(input)[0];
      }
      // The color space writes bytes, so dividing by 255 maps 128 to about 0.502.
      colorSpace.ConvertToRgb(components, 0, rgb, 0, functionIndex);
      red = rgb[0] / 255.0;
      green = rgb[1] / 255.0;
      blue = rgb[2] / 255.0;
    }

    /// <summary>
    /// Reads next vertex to the ShadingVertex.
    /// </summary>
    /// <param name="vertex">Vertex to read to.</param>
    /// <param name="matrix">matrix used to transform coordinates.</param>
    /// <param name="functionIndex">Function index.</param>
    /// <returns>Flag.</returns>
    internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int functionIndex)
    {
      int flag = ReadFlag(); // Edge flag
      ReadCoordinates(ref vertex.x, ref vertex.y);
      matrix.TransformPoint(ref vertex.x, ref vertex.y);

      ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, functionIndex);

      // Alignment runs after the color, so the next vertex's flag is read from the start of a
      // byte.
      bitReader.ByteAlign();

      return flag;
    }

    /// <summary>
    /// Fills slots startIndex to startIndex + count - 1, which must already hold ShadingVertex
    /// objects, and reads no flags.
    /// </summary>
    internal bool ReadVertices(ShadingVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int functionIndex)
    {
      for (int i = startIndex; i < (startIndex + count); i++)
      {
        // On running out of data, the method returns false and leaves the vertices read so far
        // filled in.
        if (bitReader.NoMoreData)
        {
          return false;
        }

        ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
        matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);

        ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, functionIndex);

        bitReader.ByteAlign();
      }
      return true;
    }
  }
}
