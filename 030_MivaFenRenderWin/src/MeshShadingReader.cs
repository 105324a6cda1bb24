/*
 * Decodes the vertices of a mesh shading from the bit-packed data of its stream. Init must succeed
 * before any read, because it sets the bit widths and the Decode ranges. It also checks both,
 * keeps the color space and functions, and opens the bit reader over the decoded data. Each vertex
 * read maps raw coordinates linearly into the Decode box and applies the caller's matrix. It then
 * decodes the color components, passes them through any functions and converts them to RGB in
 * 0..1. Finally it realigns to a byte boundary, so the next vertex starts on a whole byte.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Render.Win
{
  internal class MeshShadingReader
  {
    int bitsPerCoordinate;
    int bitsPerComponent;
    int bitsPerFlag;
    int componentCount;
    /// <summary>
    /// Largest raw coordinate, 2^bits - 1; for 32 bits it is held as -1, which reads as 4294967295
    /// once cast to uint.
    /// </summary>
    int coordinateMax;
    int componentMax;
    double xMin;
    double xMax;
    double yMin;
    double yMax;
    /// <summary>
    /// Per-component Decode ranges, filled pairwise from the Decode array after the four coordinate
    /// entries.
    /// </summary>
    double[] componentMins;
    double[] componentMaxs;
    PdfColorSpace colorSpace;
    PdfFunction[] functions;
    BitStreamReader reader;

    internal MeshShadingReader()
    {
    }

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
      // Accepted widths: 1 to 32 bits per coordinate, 1 to 16 per component and 0 to 8 per flag;
      // anything else rejects the shading.
      if (bitsPerCoordinate < 1 || bitsPerCoordinate > 32 ||
          bitsPerComponent < 1 || bitsPerComponent > 16 ||
          bitsPerFlag < 0 || bitsPerFlag > 8)
      {
        return false;
      }
      componentCount = shading.ColorSpace.ColorComponentCount;
      // ReadColor decodes into a fixed 8-slot buffer, so more than 8 components are refused.
      if (componentCount > 8)
      {
        return false;
      }
      // With functions the data holds one parametric value per vertex, so only one component is
      // read and one Decode pair is expected.
      if (shading.Functions.Length != 0)
      {
        componentCount = 1;
      }
      // In C# 1 << 32 wraps to 1 because the shift count is masked, so 32 bits is special-cased;
      // with 8 bits the max is 255.
      coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
      componentMax = (1 << bitsPerComponent) - 1;
      PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
      // Decode needs x and y ranges plus one pair per component: 3 components need 4 + 6 = 10
      // entries.
      if (decode == null || decode.Length != 4 + componentCount * 2)
      {
        return false;
      }
      xMin = decode.GetElementAsNumber(0);
      xMax = decode.GetElementAsNumber(1);
      yMin = decode.GetElementAsNumber(2);
      yMax = decode.GetElementAsNumber(3);
      componentMins = new double[componentCount];
      componentMaxs = new double[componentCount];
      for (int j = 0; j < componentCount; ++j)
      {
        componentMins[j] = decode.GetElementAsNumber(j * 2 + 4);
        componentMaxs[j] = decode.GetElementAsNumber(j * 2 + 5);
      }
      reader = new BitStreamReader(stream.DecodedStream);
      reader.Init();
      colorSpace = shading.ColorSpace;
      functions = shading.Functions;
      return true;
    }

    private int ReadFlag()
    {
      // Only the low two bits are kept, so the returned flag is always 0 to 3.
      return reader.ReadBits(bitsPerFlag) & 0x03;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
      // Linear map from 0..coordinateMax onto xMin..xMax: with 8 bits and Decode 0 100, raw 51
      // gives 51 * 100 / 255 = 20. The uint casts keep 32-bit values non-negative.
      x = xMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateMax;
      y = yMin + (double)(uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateMax;
    }

    private void ReadColor(ref double red, ref double green, ref double blue, int count)
    {
      // Slots past componentCount stay 0 and are still handed to the color space.
      double[] components = new double[8];
      for (int i = 0; i < this.componentCount; ++i)
      {
        // With 8 bits and Decode 0 1, raw 255 gives 1.0 and raw 0 gives 0.0.
        components[i] = componentMins[i] + (double)reader.ReadBits(this.bitsPerComponent) *
                                     (componentMaxs[i] - componentMins[i]) / componentMax;
      }
      byte[] rgb = new byte[3];

      if (functions.Length != 0)
      {
        // One function maps the decoded input to all color components; several functions each
        // yield one component from the same value.
        if (functions.Length == 1)
        {
          components = functions[0].Calculate(components);
        }
        else
        {
          // The parametric value is taken before the array is replaced, since the new array starts
          // zeroed.
          double t = components[0];
          components = new double[8];
          for (int i = 0; i < functions.Length; ++i)
          {
            components[i] = functions[i].Calculate(new double[] { t })[0];
          }
        }
      }

      colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
      // The RGB bytes are scaled to 0..1, so 255 gives 1.0.
      red = rgb[0] / 255.0;
      green = rgb[1] / 255.0;
      blue = rgb[2] / 255.0;
    }

    /// <summary>
    /// Reads one flagged vertex: flag, then x and y, then color, in that order, and returns the
    /// flag to the caller.
    /// </summary>
    internal int ReadVertex(DirectoryInfo vertex, PdfMatrix matrix, int count)
    {
      int flag = ReadFlag();
      ReadCoordinates(ref vertex.queryEnabled, ref vertex.optionsInitialized);
      // The matrix applies to decoded coordinates, not raw values.
      matrix.TransformPoint(ref vertex.queryEnabled, ref vertex.optionsInitialized);
      ReadColor(ref vertex.windowHandle, ref vertex.lockLength, ref vertex.filterAvailable, count);
      // Padding bits after each vertex are skipped; without this, every later vertex would be read
      // from a shifted bit position.
      reader.ByteAlign();
      return flag;
    }

    /// <summary>
    /// Fills vertices[start] to vertices[start + length - 1] without flags; returns false if data
    /// ends before a vertex, leaving earlier entries filled.
    /// </summary>
    internal bool ReadVertices(DirectoryInfo[] vertices, int start, int length, PdfMatrix matrix, int count)
    {
      for (int i = start; i < start + length; ++i)
      {
        if (reader.NoMoreData)
        {
          return false;
        }
        ReadCoordinates(ref vertices[i].queryEnabled, ref vertices[i].optionsInitialized);
        matrix.TransformPoint(ref vertices[i].queryEnabled, ref vertices[i].optionsInitialized);
        ReadColor(ref vertices[i].windowHandle, ref vertices[i].lockLength, ref vertices[i].filterAvailable, count);
        reader.ByteAlign();
      }
      return true;
    }
  }
}
