/*
 * Reads the vertices of a stream-based mesh shading. Init checks the bit widths and Decode ranges
 * and opens a bit reader over the decoded stream. ReadVertex or ReadVertices then fill vertices in
 * turn: coordinates are scaled and mapped through the matrix, and colors are scaled, optionally
 * run through the functions, and converted to RGB. Init must return true before any read.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  class MeshShadingReader
  {
    internal MeshShadingReader() { }

    private int bitsPerCoordinate;

    private int bitsPerComponent;

    private int bitsPerFlag;

    private int colorComponentCount;

    private int maxCoordinateValue;

    private int maxComponentValue;

    private double xMin, xMax, yMin, yMax;

    private double[] componentMin;

    private double[] componentMax;

    private PdfColorSpace colorSpace;

    private PdfFunction[] functions;

    private BitStreamReader reader;

    internal bool NoMoreData
    {
      get
      {
        return reader.NoMoreData;
      }
    }

    internal bool Init(GraphicShading shading)
    {
      PdfCosStream stream = shading.CosShading as PdfCosStream;
      if (stream == null)
      {
        return false;
      }

      bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
      bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
      bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
      if (bitsPerCoordinate < 1 || bitsPerCoordinate > 32 ||
          bitsPerComponent < 1 || bitsPerComponent > 16 ||
          bitsPerFlag < 0 || bitsPerFlag > 8)
      {
        return false;
      }
      colorComponentCount = shading.ColorSpace.ColorComponentCount;
      if (colorComponentCount > 8)
      {
        return false; //COLOR_COMPONENTS_MAX
      }
      // With functions, each vertex carries a single input value for the functions in place of
      // full color components.
      if (shading.Functions.Length != 0)
      {
        colorComponentCount = 1;
      }

      // A 32-bit shift would overflow, so -1 is stored here, which reads as 4294967295 once cast
      // to uint. For 8 bits the value is 255.
      maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
      maxComponentValue = (1 << bitsPerComponent) - 1;

      PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
      // The array needs a min/max pair for each axis and for each component, so with functions it
      // has 4 + 1 * 2 = 6 entries.
      if (decode == null || decode.Length != 4 + colorComponentCount * 2)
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

      reader = new BitStreamReader(stream.DecodedStream);
      reader.Init();

      colorSpace = shading.ColorSpace;
      functions = shading.Functions;

      return true;
    }

    private int ReadFlag()
    {
      // Only the low two bits are kept, so the flag is 0 to 3.
      return reader.ReadBits(bitsPerFlag) & 0x3;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
      // The uint casts keep a full 32-bit raw value non-negative. Example: range 0..100, 8 bits,
      // raw 51 gives 0 + 51 * 100 / 255 = 20.
      x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
      y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
    }

    private void ReadColor(ref double red, ref double green, ref double blue, int pixelCount)
    {
      int i;
      //Transform it with all components.
      double[] components = new double[8]; //COLOR_COMPONENTS_MAX
      // Init allows at most eight components, which matches this array's size.
      for (i = 0; i < colorComponentCount; i++)
      {
        components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
      }
      byte[] rgb = new byte[3];
      // A single function gives all components; otherwise each function gives one.
      if (functions.Length == 1)
      {
        components = functions[0].Calculate(components);
      }
      else if (functions.Length != 0)
      {
        double[] input = components;
        components = new double[8];
        for (i = 0; i < functions.Length; i++)
        {
          components[i] = functions[i].Calculate(input)[0];
        }
      }
      colorSpace.ConvertToRgb(components, 0, rgb, 0, pixelCount);
      // For example, a byte of 128 becomes about 0.502.
      red = (double)rgb[0] / 255;
      green = (double)rgb[1] / 255;
      blue = (double)rgb[2] / 255;
    }

    internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int pixelCount)
    {
      int flag = ReadFlag();
      ReadCoordinates(ref vertex.x, ref vertex.y);
      matrix.TransformPoint(ref vertex.x, ref vertex.y);
      ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, pixelCount);
      // The next vertex starts on a byte boundary.
      reader.ByteAlign();

      return flag;
    }

    internal bool ReadVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
    {
      for (int i = start; i < start + count; i++)
      {
        // Returns false when data runs out; slots already read keep their values.
        if (reader.NoMoreData)
        {
          return false;
        }
        // No flag is read here, and each slot must already hold a MeshVertex.
        ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
        matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
        ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, pixelCount);
        reader.ByteAlign();
      }
      return true;
    }
  }
}
