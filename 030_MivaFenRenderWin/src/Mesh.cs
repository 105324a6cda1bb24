/*
 * Decodes the vertices of a PDF mesh shading stream, packed as bit fields, into transformed points
 * with RGB colors. Initialize must succeed first: it reads bit widths and Decode ranges from the
 * stream dictionary, validates them, and opens a bit reader over the decoded data. Each vertex is
 * read as two coordinates scaled into the Decode range and transformed by the caller's matrix,
 * then color components mapped through the last function, if any, and the color space to RGB.
 * ReadVertex also reads a leading flag, ReadVertices does not, and both align to a byte after
 * every vertex.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
  /// <summary>
  /// Coordinates are in the space produced by the caller's matrix; each color channel lies in 0..1.
  /// </summary>
  internal class MeshVertex
  {
    internal double X;
    internal double Y;
    internal double Red;
    internal double Green;
    internal double Blue;
  }

  internal class MeshDataReader
  {
    private int bitsPerCoordinate;
    private int bitsPerComponent;
    private int bitsPerFlag;
    private int componentCount; // the number of color components
    private int maxCoordinateValue; // (2^BitsPerCoordinate) - 1
    private int maxComponentValue; // (2^BitsPerComponent) - 1
    private double xMin;
    private double xMax;
    private double yMin;
    private double yMax;
    private double[] componentMin;
    private double[] componentMax;
    private PdfColorSpace colorSpace;
    private PdfFunction[] functions;
    private BitStreamReader bitReader;

    internal MeshDataReader() { }

    /// <summary>
    /// This reads the bit reader, so it is valid only after a successful Initialize.
    /// </summary>
    internal bool EndOfData { get { return this.bitReader.NoMoreData; } }

    internal bool Initialize(GraphicShading shading)
    {
      PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

      if (shadingStream == null)
        return false;

      this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
      this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
      this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

      if (this.bitsPerCoordinate < 1 || this.bitsPerCoordinate > 32)
        return false;

      if (this.bitsPerComponent < 1 || this.bitsPerComponent > 16)
        return false;

      if (this.bitsPerFlag < 0 || this.bitsPerFlag > 32)
        return false;

      this.componentCount = shading.ColorSpace.ColorComponentCount;

      if (this.componentCount > 8)
        return false;

      // With a function present, each vertex carries a single input value instead of one value per
      // color-space component.
      if (shading.Functions.Length != 0)
        this.componentCount = 1;

      // At 32 bits the shift would wrap, so -1 is stored; scaling reads it as unsigned, i.e. 2^32-1.
      this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
      this.maxComponentValue = (1 << this.bitsPerComponent) - 1;

      PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

      // Decode holds the x range, the y range, then a min/max pair per component, so three
      // components need 4 + 3*2 = 10 numbers and a function needs 6.
      if (decode == null || decode.Length != (4 + this.componentCount * 2))
        return false;

      this.xMin = decode.GetElementAsNumber(0);
      this.xMax = decode.GetElementAsNumber(1);
      this.yMin = decode.GetElementAsNumber(2);
      this.yMax = decode.GetElementAsNumber(3);

      this.componentMin = new double[this.componentCount];
      this.componentMax = new double[this.componentCount];

      for (int i = 0; i < this.componentCount; i++)
      {
        this.componentMin[i] = decode.GetElementAsNumber((i * 2) + 4);
        this.componentMax[i] = decode.GetElementAsNumber((i * 2) + 5);
      }

      this.bitReader = new BitStreamReader(shadingStream.DecodedStream);

      this.bitReader.Init();

      this.colorSpace = shading.ColorSpace;
      this.functions = shading.Functions;

      return true;
    }

    private int ReadFlag()
    {
      // Only the low two bits are kept, so an 8-bit flag that reads 6 yields 2.
      return this.bitReader.ReadBits(this.bitsPerFlag) & 0x03;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
      // Raw values map linearly into the Decode range: with 8 bits, xMin 0 and xMax 100, a raw 255
      // gives 100 and a raw 51 gives 20. The uint casts keep 32-bit raw values, and the stored -1
      // maximum, positive.
      x = this.xMin + (uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
      y = this.yMin + (uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
    }

    private void ReadColor(ref double red, ref double green, ref double blue, int count)
    {
      int i;

      // Eight slots match the component cap that Initialize enforces.
      double[] components = new double[8];

      for (i = 0; i < this.componentCount; i++)
      {
        components[i] = this.componentMin[i] + this.bitReader.ReadBits(this.bitsPerComponent) *
            (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
      }

      byte[] rgb = new byte[3];

      if (this.functions.Length != 0)
      {
        // Only the last function is applied, and its output replaces the decoded components.
        components = this.functions[this.functions.Length - 1].Calculate(components);
      }

      this.colorSpace.ConvertToRgb(components, 0, rgb, 0, count);

      // Each byte 0..255 becomes 0..1, so 128 gives about 0.502.
      red = rgb[0] / 255.0;
      green = rgb[1] / 255.0;
      blue = rgb[2] / 255.0;
    }

    internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int count)
    {
      int flag = this.ReadFlag();
      this.ReadCoordinates(ref vertex.X, ref vertex.Y);
      matrix.TransformPoint(ref vertex.X, ref vertex.Y);
      this.ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
      // Drops any leftover bits so the next vertex starts on a byte boundary.
      this.bitReader.ByteAlign();
      return flag;
    }

    internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int vertexCount, PdfMatrix matrix, int count)
    {
      // Every slot from startIndex to startIndex + vertexCount - 1 must already hold a MeshVertex,
      // because its fields are written through ref.
      for (int i = startIndex; i < startIndex + vertexCount; i++)
      {
        // Returning false leaves the vertices read so far filled and the remaining slots
        // untouched.
        if (this.bitReader.NoMoreData)
          return false;

        this.ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
        matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
        this.ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, count);
        this.bitReader.ByteAlign();
      }

      return true;
    }
  }
}
