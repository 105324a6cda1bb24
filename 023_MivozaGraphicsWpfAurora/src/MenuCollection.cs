/*
 * Reads vertex data for a PDF mesh shading from a shading stream's bit-packed data.
 * UncheckSelection must succeed first, because it reads the bit widths and Decode ranges, captures
 * the colour space and functions, and opens the bit reader that every other member uses.
 * ToggleAction then reads one flagged vertex, DisconnectReference fills a run of vertices without
 * flags, and RemoveNode reports when the data is exhausted.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
  internal class MenuCollection
  {
    private int bitsPerCoordinate;

    private int bitsPerComponent;

    private int bitsPerFlag;

    private int componentCount;

    private int maxCoordinate;

    private int maxComponent;

    private double xMin;

    private double xMax;

    private double yMin;

    private double yMax;

    private double[] componentMin;

    private double[] componentMax;

    private PdfColorSpace colorSpace;

    private PdfFunction[] functions;

    private BitStreamReader reader;

    internal MenuCollection()
    {
    }

    internal bool RemoveNode
    {
      get
      {
        return reader.NoMoreData;
      }
    }

    internal bool UncheckSelection(GraphicShading shading)
    {
      PdfCosStream stream = shading.CosShading as PdfCosStream;

      if (stream == null)
      {
        return false;
      }

      bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
      bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
      bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);

      // BitsPerCoordinate defaults to 0, so a shading without that key is rejected here.
      if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
      {
        return false;
      }

      componentCount = shading.ColorSpace.ColorComponentCount;

      // ReadColor decodes into a fixed 8-slot array, so colour spaces with more components are
      // refused.
      if (componentCount > 8)
      {
        return false;
      }

      // With functions, each vertex carries one parametric value that the functions later map to
      // colour components.
      if (shading.Functions.Length != 0)
      {
        componentCount = 1;
      }

      // In C#, shifting 1 by 32 wraps to a shift of 0, so 32 bits is special-cased as -1, which
      // ReadCoordinates casts to uint as 0xFFFFFFFF; 16 bits gives 65535.
      maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
      maxComponent = (1 << bitsPerComponent) - 1;

      PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

      // Decode holds the x and y ranges, then a min/max pair per component, so one parametric
      // value needs 4 + 2 = 6 numbers.
      if (decode == null || decode.Length != 4 + componentCount * 2)
      {
        return false;
      }

      xMin = decode.GetElementAsNumber(0);
      xMax = decode.GetElementAsNumber(1);
      yMin = decode.GetElementAsNumber(2);
      yMax = decode.GetElementAsNumber(3);

      componentMin = new double[componentCount];
      componentMax = new double[componentCount];

      for (int i = 0; i < componentCount; i++)
      {
        componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
        componentMax[i] = decode.GetElementAsNumber((i * 2) + 5);
      }

      reader = new BitStreamReader(stream.DecodedStream);
      reader.Init();

      colorSpace = shading.ColorSpace;
      functions = shading.Functions;

      return true;
    }

    private int ReadFlag()
    {
      // Only the low two bits are kept, so the flag is always 0 to 3.
      return reader.ReadBits(bitsPerFlag) & 3;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
      // Each raw value maps linearly onto its Decode range: with 16 bits, 32768 over 0..612 gives
      // about 306.0.
      x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
      y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
    }

    private void ReadColor(ref double red, ref double green, ref double blue, int count)
    {
      int i;
      double[] components = new double[8];

      for (i = 0; i < this.componentCount; i++)
      {
        components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
      }

      byte[] rgb = new byte[3];

      if (functions.Length == 1)
      {
        components = functions[0].Calculate(components);
      }
      else if (functions.Length != 0)
      {
        // An array of functions gives one component each, all evaluated on the decoded
        // parametric value.
        double[] input = components;
        components = new double[functions.Length];
        for (i = 0; i < functions.Length; i++)
        {
          components[i] = functions[i].Calculate(input)[0];
        }
      }

      colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

      // The converter fills bytes, scaled here to 0..1, so 255 becomes 1.0.
      red = rgb[0] / 255d;
      green = rgb[1] / 255d;
      blue = rgb[2] / 255d;
    }

    internal int ToggleAction(BitmapService vertex, PdfMatrix matrix, int count)
    {
      int flag = ReadFlag();

      ReadCoordinates(ref vertex.cancelList, ref vertex.wrapperID);
      matrix.TransformPoint(ref vertex.cancelList, ref vertex.wrapperID);

      ReadColor(ref vertex.addressList, ref vertex.activeLog, ref vertex.firstFont, count);

      // Leftover bits after a vertex are skipped, so the next vertex starts on a byte boundary.
      reader.ByteAlign();

      return flag;
    }

    internal bool DisconnectReference(BitmapService[] vertices, int start, int length, PdfMatrix matrix,
      int count)
    {
      for (int i = start; i < start + length; i++)
      {
        // Running out of data stops the run and returns false, leaving the vertices already read
        // in place.
        if (reader.NoMoreData)
        {
          return false;
        }

        ReadCoordinates(ref vertices[i].cancelList, ref vertices[i].wrapperID);
        matrix.TransformPoint(ref vertices[i].cancelList, ref vertices[i].wrapperID);

        ReadColor(ref vertices[i].addressList, ref vertices[i].activeLog, ref vertices[i].firstFont,
          count);

        reader.ByteAlign();
      }

      return true;
    }
  }
}
