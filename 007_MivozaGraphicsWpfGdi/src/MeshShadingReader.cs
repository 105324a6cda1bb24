/*
 * Decodes vertex data from a PDF mesh shading stream. Initialize must run first and succeed: it
 * reads the bit widths and Decode ranges from the shading dictionary and opens a bit reader over
 * the decoded stream. ReadVertex and ReadVertices then unpack vertices from that shared reader.
 * They map raw integers into the Decode ranges, transform each point by the matrix, and turn the
 * colour into RGB fractions through the functions and colour space.
 */
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi;

internal class MeshShadingReader
{
  private int bitsPerCoordinate;
  private int bitsPerComponent;
  private int bitsPerFlag;
  private int componentCount;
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
  private BitStreamReader reader;

  internal bool EndOfData => this.reader.NoMoreData;

  internal bool Initialize(GraphicShading shading)
  {
    PdfCosStream cosShading = shading.CosShading as PdfCosStream;
    if (cosShading == null)
      return false;
    this.bitsPerCoordinate = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
    this.bitsPerComponent = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
    this.bitsPerFlag = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
    // A missing BitsPerCoordinate defaults to 0 and so rejects the shading.
    if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
      return false;
    this.componentCount = shading.ColorSpace.ColorComponentCount;
    // More than eight components would not fit the eight-slot buffer in ReadColor.
    if (this.componentCount > 8)
      return false;
    // With functions, each vertex carries one parametric value, so Decode holds a single colour
    // range.
    if (shading.Functions.Length != 0)
      this.componentCount = 1;
    // In C#, 1 << 32 yields 1, so 32 bits uses -1 instead, which reads as 4294967295 once cast to
    // uint. For 8 bits the maximum is 255.
    this.maxCoordinateValue = this.bitsPerCoordinate == 32 /*0x20*/ ? -1 : (1 << this.bitsPerCoordinate) - 1;
    this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
    // Decode needs x and y ranges plus one pair per component: three components need 10 entries, a
    // function-driven shading 6.
    if (!(cosShading[PdfNames.Decode] is PdfCosArray pdfCosArray) || pdfCosArray.Length != 4 + this.componentCount * 2)
      return false;
    this.xMin = pdfCosArray.GetElementAsNumber(0);
    this.xMax = pdfCosArray.GetElementAsNumber(1);
    this.yMin = pdfCosArray.GetElementAsNumber(2);
    this.yMax = pdfCosArray.GetElementAsNumber(3);
    this.componentMin = new double[this.componentCount];
    this.componentMax = new double[this.componentCount];
    for (int index = 0; index < this.componentCount; ++index)
    {
      this.componentMin[index] = pdfCosArray.GetElementAsNumber(index * 2 + 4);
      this.componentMax[index] = pdfCosArray.GetElementAsNumber(index * 2 + 5);
    }
    this.reader = new BitStreamReader((Stream) cosShading.DecodedStream);
    this.reader.Init();
    this.colorSpace = shading.ColorSpace;
    this.functions = shading.Functions;
    return true;
  }

  /// <summary>
  /// Only the two low bits of the flag are kept, giving 0 to 3.
  /// </summary>
  private int ReadFlag() => this.reader.ReadBits(this.bitsPerFlag) & 3;

  private void ReadCoordinates(ref double x, ref double y)
  {
    // Example: 8 bits, raw 128 and x range 0 to 510 give 128 × 510 / 255 = 256. The uint casts
    // keep 32-bit values non-negative.
    x = this.xMin + (double) (uint) this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (double) (uint) this.maxCoordinateValue;
    y = this.yMin + (double) (uint) this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (double) (uint) this.maxCoordinateValue;
  }

  private void ReadColor(
    ref double red,
    ref double green,
    ref double blue,
    int pixelCount)
  {
    double[] numArray = new double[8];
    for (int index = 0; index < this.componentCount; ++index)
      numArray[index] = this.componentMin[index] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[index] - this.componentMin[index]) / (double) this.maxComponentValue;
    byte[] data = new byte[3];
    // The function, or one function per component, maps the single parametric value to colour-space
    // components.
    if (this.functions.Length == 1)
      numArray = this.functions[0].Calculate(numArray);
    else if (this.functions.Length > 1)
    {
      // Each function gets the same input and contributes its first output as one component.
      double[] input = numArray;
      numArray = new double[8];
      for (int index = 0; index < this.functions.Length; ++index)
        numArray[index] = this.functions[index].Calculate(input)[0];
    }
    this.colorSpace.ConvertToRgb(numArray, 0, data, 0, pixelCount);
    // The RGB bytes become fractions, so 255 becomes 1.0.
    red = (double) data[0] / (double) byte.MaxValue;
    green = (double) data[1] / (double) byte.MaxValue;
    blue = (double) data[2] / (double) byte.MaxValue;
  }

  internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int pixelCount)
  {
    int flag = this.ReadFlag();
    this.ReadCoordinates(ref vertex.X, ref vertex.Y);
    matrix.TransformPoint(ref vertex.X, ref vertex.Y);
    this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, pixelCount);
    // Each vertex ends on a byte boundary, so the next read starts at a whole byte.
    this.reader.ByteAlign();
    return flag;
  }

  /// <summary>
  /// Fills vertices[startIndex] through vertices[startIndex + count - 1] without reading flags, so
  /// those elements must already exist. Returns false when data runs out before a vertex, leaving
  /// earlier ones filled.
  /// </summary>
  internal bool ReadVertices(
    MeshVertex[] vertices,
    int startIndex,
    int count,
    PdfMatrix matrix,
    int pixelCount)
  {
    for (int index = startIndex; index < startIndex + count; ++index)
    {
      if (this.reader.NoMoreData)
        return false;
      this.ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
      matrix.TransformPoint(ref vertices[index].X, ref vertices[index].Y);
      this.ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, pixelCount);
      this.reader.ByteAlign();
    }
    return true;
  }
}
