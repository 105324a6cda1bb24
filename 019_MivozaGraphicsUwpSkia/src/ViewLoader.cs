/*
 * Reads mesh vertices from a bit-packed PDF shading stream. SelectIcon must run first and return
 * true, because it creates the stream reader and stores the decode ranges, component count and
 * functions that the other methods use. Each vertex is read as two coordinates and the color
 * components, and ListCommand also reads a flag first. The reader then moves to the next byte
 * boundary. Coordinates are scaled into the Decode range and transformed by the caller's matrix.
 * Colors are mapped through any functions and converted to RGB values from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
  internal class ViewLoader
  {
    #region Fields

    private int bitsPerCoordinate;
    private int bitsPerComponent;
    private int bitsPerFlag;
    private int nComps;
    private int maxCoord;
    private int maxComp;

    private double xMin;
    private double xMax;
    private double yMin;
    private double yMax;

    private double[] decode;
    private double[] colorComps;

    private PdfColorSpace colorSpace;
    private PdfFunction[] funcs;

    private BitStreamReader shadingStream;

    #endregion // Fields

    #region Methods

    internal ViewLoader()
    {
    }

    /// <summary>
    /// Reports whether the stream is used up. It only works after SelectIcon has succeeded.
    /// </summary>
    internal bool OpenFunction
    {
      get { return shadingStream.NoMoreData; }
    }

    /// <summary>
    /// Returns false for a shading that is not a stream, has a zero or missing BitsPerCoordinate or
    /// BitsPerComponent, has more than 8 components, or has a Decode array of the wrong length.
    /// </summary>
    internal bool SelectIcon(GraphicShading shading)
    {
      var cosStream = shading.CosShading as PdfCosStream;
      if (cosStream == null)
        return false;

      bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
      bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
      bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);

      if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
        return false;

      nComps = shading.ColorSpace.ColorComponentCount;
      // JoinReference uses a fixed 8-slot buffer, so larger component counts are rejected here.
      if (nComps > 8)
        return false;

      if (shading.Functions.Length != 0)
        nComps = 1;

      // At 32 bits, -1 becomes 4294967295 when ReplaceSolution casts it to uint. At 16 bits the
      // value is 65535.
      maxCoord = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
      maxComp = (1 << bitsPerComponent) - 1;

      var decodeArray = cosStream[PdfNames.Decode] as PdfCosArray;
      // The array needs 4 coordinate bounds plus a min/max pair per component: 10 for three
      // components, or 6 with functions.
      if (decodeArray == null || decodeArray.Length != 4 + nComps * 2)
        return false;

      xMin = decodeArray.GetElementAsNumber(0);
      xMax = decodeArray.GetElementAsNumber(1);
      yMin = decodeArray.GetElementAsNumber(2);
      yMax = decodeArray.GetElementAsNumber(3);

      decode = new double[nComps];
      colorComps = new double[nComps];

      for (int i = 0; i < nComps; i++)
      {
        // decode holds each component's minimum, and colorComps holds its maximum.
        decode[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
        colorComps[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
      }

      shadingStream = new BitStreamReader(cosStream.DecodedStream);
      shadingStream.Init();

      colorSpace = shading.ColorSpace;
      funcs = shading.Functions;

      return true;
    }

    private int BuildToolbox()
    {
      // Keeps only the low two bits, so the flag is always between 0 and 3.
      return shadingStream.ReadBits(bitsPerFlag) & 0x03;
    }

    private void ReplaceSolution(ref double x, ref double y)
    {
      // For 16 bits, a raw value of 32768 in the range 0 to 100 gives about 50.0008. The uint
      // casts keep 32-bit values unsigned.
      x = xMin + (uint)shadingStream.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoord;
      y = yMin + (uint)shadingStream.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoord;
    }

    private void JoinReference(ref double c0, ref double c1, ref double c2, int bitsPerColor)
    {
      double[] s = new double[8];

      for (int i = 0; i < nComps; i++)
      {
        // For example, with 8 bits a raw value of 255 maps to the maximum and 0 maps to the
        // minimum.
        s[i] = decode[i] + shadingStream.ReadBits(bitsPerComponent) * (colorComps[i] - decode[i]) / maxComp;
      }

      byte[] colorComponents = new byte[3];

      if (funcs.Length == 1)
      {
        // A single function maps the whole input array to the output array.
        s = funcs[0].Calculate(s);
      }
      else if (funcs.Length > 1)
      {
        // Each function gives one component.
        double[] input = s;
        s = new double[funcs.Length];
        for (int i = 0; i < funcs.Length; i++)
        {
          s[i] = funcs[i].Calculate(input)[0];
        }
      }

      // bitsPerColor is passed through unchanged. The three resulting bytes are scaled to the
      // range 0 to 1 below.
      colorSpace.ConvertToRgb(s, 0, colorComponents, 0, bitsPerColor);

      c0 = colorComponents[0] / 255d;
      c1 = colorComponents[1] / 255d;
      c2 = colorComponents[2] / 255d;
    }

    internal int ListCommand(ConfigTable config, PdfMatrix ctm, int nComps)
    {
      int flag;

      flag = BuildToolbox();

      ReplaceSolution(ref config.x, ref config.y);
      ctm.TransformPoint(ref config.x, ref config.y);

      JoinReference(ref config.c0, ref config.c1, ref config.c2, nComps);

      // Vertex data starts at a byte boundary, so leftover bits are skipped before the next read.
      shadingStream.ByteAlign();

      return flag;
    }

    /// <summary>
    /// Fills config[firstVertex] through config[firstVertex + nVertices - 1] without reading flags.
    /// It returns false if the stream runs out first, and entries filled before that point keep
    /// their new values.
    /// </summary>
    internal bool ShowPackage(ConfigTable[] config, int firstVertex, int nVertices, PdfMatrix ctm, int nComps)
    {
      for (int i = firstVertex; i < firstVertex + nVertices; i++)
      {
        if (shadingStream.NoMoreData)
          return false;

        ReplaceSolution(ref config[i].x, ref config[i].y);
        ctm.TransformPoint(ref config[i].x, ref config[i].y);

        JoinReference(ref config[i].c0, ref config[i].c1, ref config[i].c2, nComps);

        shadingStream.ByteAlign();
      }
      return true;
    }
    #endregion
  }
}
