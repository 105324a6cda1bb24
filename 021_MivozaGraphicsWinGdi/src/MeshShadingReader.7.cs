using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
  /// <summary>
  /// Reads packed mesh-shading vertices in order; Init must return true before any read, and each
  /// vertex starts on a byte boundary.
  /// </summary>
  internal class MeshShadingReader
  {
    private int bitsPerCoordinate;

    private int bitsPerComponent;

    private int bitsPerFlag;

    private int componentCount;

    private int maxCoordinateValue;

    private int maxComponentValue;

    private double minX;

    private double maxX;

    private double minY;

    private double maxY;

    private double[] minComponents;

    private double[] maxComponents;

    private PdfColorSpace colorSpace;

    private PdfFunction[] functions;

    private BitStreamReader reader;

    internal MeshShadingReader()
    {
    }

    internal bool NoMoreData
    {
      get
      {
        return this.reader.NoMoreData;
      }
    }

    internal bool Init(GraphicShading shading)
    {
      PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
      if (pdfCosStream == null)
      {
        return false;
      }
      PdfCosDictionary pdfDictionary = (PdfCosDictionary) pdfCosStream;
      this.bitsPerCoordinate = (int) pdfDictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
      this.bitsPerComponent = (int) pdfDictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
      this.bitsPerFlag = (int) pdfDictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
      if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
      {
        return false;
      }
      this.componentCount = shading.ColorSpace.ColorComponentCount;
      // ReadColor fills a fixed eight-slot input buffer, so wider colour spaces are refused.
      if (this.componentCount > 8)
      {
        return false;
      }
      // With shading functions each vertex carries a single parametric value, so Decode holds only
      // one range after x and y.
      if (shading.Functions.Length != 0)
      {
        this.componentCount = 1;
      }
      // A 32-bit shift would wrap to 1 << 0, so -1 is kept; read as unsigned it is 2^32 - 1.
      this.maxCoordinateValue = this.bitsPerCoordinate != 32 ? (1 << this.bitsPerCoordinate) - 1 : -1;
      this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
      PdfCosArray pdfCosArray = pdfDictionary[PdfNames.Decode] as PdfCosArray;
      // Decode must hold exactly xmin, xmax, ymin, ymax and then one min/max pair per component;
      // for three components that is 10 numbers.
      if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
      {
        return false;
      }
      this.minX = pdfCosArray.GetElementAsNumber(0);
      this.maxX = pdfCosArray.GetElementAsNumber(1);
      this.minY = pdfCosArray.GetElementAsNumber(2);
      this.maxY = pdfCosArray.GetElementAsNumber(3);
      this.minComponents = new double[this.componentCount];
      this.maxComponents = new double[this.componentCount];
      for (int index = 0; index < this.componentCount; ++index)
      {
        this.minComponents[index] = pdfCosArray.GetElementAsNumber(index * 2 + 4);
        this.maxComponents[index] = pdfCosArray.GetElementAsNumber(index * 2 + 5);
      }
      this.reader = new BitStreamReader(pdfCosStream.DecodedStream);
      this.reader.Init();
      this.colorSpace = shading.ColorSpace;
      this.functions = shading.Functions;
      return true;
    }

    private int ReadFlag()
    {
      // Only the low two bits are kept, so the flag is always 0 to 3.
      return this.reader.ReadBits(this.bitsPerFlag) & 3;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
      // Maps the raw integer linearly onto the decode range; with 8 bits, 255 gives maxX and 0
      // gives minX.
      x = this.minX + (double) (uint) this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / (double) (uint) this.maxCoordinateValue;
      y = this.minY + (double) (uint) this.reader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / (double) (uint) this.maxCoordinateValue;
    }

    private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
    {
      double[] input = new double[8];
      for (int index = 0; index < this.componentCount; ++index)
        input[index] = this.minComponents[index] + (double) this.reader.ReadBits(this.bitsPerComponent) * (this.maxComponents[index] - this.minComponents[index]) / (double) this.maxComponentValue;
      byte[] buf = new byte[3];
      if (this.functions.Length == 1)
        input = this.functions[0].Calculate(input);
      else if (this.functions.Length != 0)
      {
        double[] values = input;
        input = new double[8];
        for (int index = 0; index < this.functions.Length; ++index)
          input[index] = this.functions[index].Calculate(values)[0];
      }
      this.colorSpace.ConvertToRgb(input, 0, buf, 0, colorCount);
      // Bytes from the colour space are scaled to 0..1, so 255 becomes 1.0.
      red = (double) buf[0] / (double) byte.MaxValue;
      green = (double) buf[1] / (double) byte.MaxValue;
      blue = (double) buf[2] / (double) byte.MaxValue;
    }

    internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int colorCount)
    {
      int num = this.ReadFlag();
      this.ReadCoordinates(ref vertex.x, ref vertex.y);
      matrix.TransformPoint(ref vertex.x, ref vertex.y);
      this.ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);
      // The next vertex begins at a byte boundary, so leftover bits are skipped.
      this.reader.ByteAlign();
      return num;
    }

    /// <summary>
    /// Reads vertices without flags into the slots from start to start + count - 1; returns false
    /// if data runs out, leaving the remaining slots unchanged.
    /// </summary>
    internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
    {
      for (int index = start; index < start + count; ++index)
      {
        if (this.reader.NoMoreData)
          return false;
        this.ReadCoordinates(ref vertices[index].x, ref vertices[index].y);
        matrix.TransformPoint(ref vertices[index].x, ref vertices[index].y);
        this.ReadColor(ref vertices[index].red, ref vertices[index].green, ref vertices[index].blue, colorCount);
        this.reader.ByteAlign();
      }
      return true;
    }
  }
}
