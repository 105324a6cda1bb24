/*
 * Reads the vertices of a PDF mesh shading from its decoded stream and scales the packed integers
 * into coordinates and RGB colours. CloseActivity must succeed first. It parses the bit widths and
 * the Decode array, builds the bit reader, and captures the colour space and functions. After
 * that, BatchBuildServer reads one flagged vertex, JoinConfig reads a run of vertices that have no
 * flags, and EnablePath reports when the stream has no more data. Every vertex read is followed by
 * a byte alignment.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
  internal class OptionsInfo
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

    internal OptionsInfo ()
    {
    }

    internal bool EnablePath
    {
      get
      {
        return reader.NoMoreData;
      }
    }

    internal bool CloseActivity (GraphicShading shading)
    {
      var cosStream = shading.CosShading as PdfCosStream;

      if (cosStream == null)
      {
        return false;
      }

      bitsPerCoordinate = (int) cosStream.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate, 0);
      bitsPerComponent = (int) cosStream.GetKeyValueAsNumber (PdfNames.BitsPerComponent, 10);
      bitsPerFlag = (int) cosStream.GetKeyValueAsNumber (PdfNames.BitsPerFlag, 1);

      // A missing BitsPerCoordinate reads as 0 and is rejected here. Zero widths would also make
      // the scale divisors zero.
      if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
      {
        return false;
      }

      componentCount = shading.ColorSpace.ColorComponentCount;
      // ReadColor decodes into a fixed eight-element buffer, so more components are refused.
      if (componentCount > 8)
      {
        return false;
      }

      // When functions are present, each vertex carries a single input value that ReadColor later
      // passes through the functions.
      if (shading.Functions.Length != 0)
      {
        componentCount = 1;
      }

      // In C#, 1 << 32 wraps to 1 for an int, so -1 is stored instead. Cast to uint in
      // ReadCoordinates, it becomes 4294967295. For example, 8 bits gives 255.
      maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
      maxComponent = (1 << bitsPerComponent) - 1;

      var decode = cosStream[PdfNames.Decode] as PdfCosArray;
      // Decode holds the x range, the y range, then one min/max pair per component. Three
      // components therefore need 10 entries.
      if (decode == null || decode.Length != 4 + componentCount * 2)
      {
        return false;
      }

      xMin = decode.GetElementAsNumber (0);
      xMax = decode.GetElementAsNumber (1);
      yMin = decode.GetElementAsNumber (2);
      yMax = decode.GetElementAsNumber (3);

      componentMin = new double[componentCount];
      componentMax = new double[componentCount];

      for (int i = 0; i < componentCount; i++)
      {
        componentMin[i] = decode.GetElementAsNumber (i * 2 + 4);
        componentMax[i] = decode.GetElementAsNumber (i * 2 + 5);
      }

      reader = new BitStreamReader (cosStream.DecodedStream);
      reader.Init ();

      colorSpace = shading.ColorSpace;
      functions = shading.Functions;

      return true;
    }

    private int ReadFlag ()
    {
      return reader.ReadBits (bitsPerFlag) & 3;
    }

    private void ReadCoordinates (ref double x, ref double y)
    {
      // The raw value is scaled linearly. With xMin 0, xMax 100 and 8 bits, a read of 51 gives 0 +
      // 51 * 100 / 255 = 20. The uint casts keep 32-bit reads and the -1 maximum unsigned.
      x = xMin + (uint) reader.ReadBits (bitsPerCoordinate) * (xMax - xMin) / (uint) maxCoordinate;
      y = yMin + (uint) reader.ReadBits (bitsPerCoordinate) * (yMax - yMin) / (uint) maxCoordinate;
    }

    private void ReadColor (ref double red, ref double green, ref double blue, int colorComponentCount)
    {
      int index;
      var values = new double[8];

      for (index = 0; index < componentCount; index++)
      {
        // Each component is scaled the same way into its own Decode range.
        values[index] = componentMin[index] + reader.ReadBits (bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponent;
      }

      // perform potential color transformation.
      var rgb = new byte[3];
      if (functions.Length == 1)
      {
        // A single function yields all colour components.
        values = functions[0].Calculate (values);
      }
      else if (functions.Length > 1)
      {
        // One function per colour component, each giving a single output.
        var input = values;
        // A new buffer is needed because every function must still see the original input, which
        // writing into values would overwrite.
        values = new double[8];
        for (index = 0; index < functions.Length; index++)
        {
          values[index] = functions[index].Calculate (input)[0];
        }
      }
      // The component count passed here comes from the caller, not from componentCount. The RGB
      // bytes (0–255) are then divided down to 0–1.
      colorSpace.ConvertToRgb (values, 0, rgb, 0, colorComponentCount);

      red = rgb[0] / 255.0;
      green = rgb[1] / 255.0;
      blue = rgb[2] / 255.0;
    }

    /// <summary>
    /// Reads a flag, keeping only its low two bits, then the matrix-transformed position and the
    /// colour of one vertex, and returns the flag.
    /// </summary>
    internal int BatchBuildServer (MenuItemSite vertex, PdfMatrix matrix, int colorComponentCount)
    {
      int flag = ReadFlag ();

      ReadCoordinates (ref vertex.urlList, ref vertex.colorHeader);
      matrix.TransformPoint (ref vertex.urlList, ref vertex.colorHeader);

      ReadColor (ref vertex.propStoreAvailable, ref vertex.nodeCount, ref vertex.activeVersion, colorComponentCount);

      // Leftover bits are skipped so that the next vertex starts on a byte boundary.
      reader.ByteAlign ();

      return flag;
    }

    /// <summary>
    /// Fills vertices from start to start + count - 1 without reading flags. If the data runs out
    /// before some vertex, it returns false and leaves the earlier vertices filled.
    /// </summary>
    internal bool JoinConfig (MenuItemSite[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
    {
      for (int index = start; index < start + count; index++)
      {
        if (reader.NoMoreData)
        {
          return false;
        }

        ReadCoordinates (ref vertices[index].urlList, ref vertices[index].colorHeader);
        matrix.TransformPoint (ref vertices[index].urlList, ref vertices[index].colorHeader);

        ReadColor (ref vertices[index].propStoreAvailable, ref vertices[index].nodeCount, ref vertices[index].activeVersion, colorComponentCount);

        reader.ByteAlign ();
      }

      return true;
    }
  }
}
