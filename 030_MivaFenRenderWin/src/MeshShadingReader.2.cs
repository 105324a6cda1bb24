/*
 * Decodes the packed vertex data of a mesh shading stream into device-space points, each with an
 * RGB color. Init reads the bit widths and Decode ranges from the stream dictionary and opens a
 * BitStreamReader over the decoded data. Init must succeed before NoMoreData or any read method is
 * used, since only a successful Init sets the reader. For each vertex, the coordinates are mapped
 * into the Decode ranges and transformed by the given matrix. The color values go through the
 * optional function and the color space to 0-1 RGB. The reader is byte-aligned after every vertex.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win;

internal class MeshShadingReader
{
    int bitsPerCoordinate;
    int bitsPerComponent;
    int bitsPerFlag;
    int colorComponentCount;
    /// <summary>
    /// Raw maximum for a coordinate; -1 marks the 32-bit case and is read back as the uint
    /// 4294967295.
    /// </summary>
    int maxCoordinateValue;
    int maxComponentValue;

    double xMin;
    double xMax;
    double yMin;
    double yMax;

    double[] componentMin;
    double[] componentMax;

    PdfColorSpace colorSpace;
    PdfFunctions.PdfFunction[] functions;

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

    /// <summary>
    /// Returns false, leaving the reader unset, in four cases: the shading is not a stream; a bit
    /// width is 0 (BitsPerCoordinate defaults to 0, so the key must be present); the color space
    /// has more than 8 components; or Decode does not hold 4 + 2n numbers (10 for three
    /// components).
    /// </summary>
    internal bool Init(GraphicShading shading)
    {

        PdfCosStream tmpStream = shading.CosShading as PdfCosStream;
        if (tmpStream == null)
            return false;

        bitsPerCoordinate = (int)tmpStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
        bitsPerComponent = (int)tmpStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
        bitsPerFlag = (int)tmpStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);


        if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            return false;

        colorComponentCount = shading.ColorSpace.ColorComponentCount;

        // sanity:
        if (colorComponentCount > 8)
            return false;

        // With functions, each vertex carries one input value for the function instead of one
        // value per color component.
        if (shading.Functions.Length > 0)
            colorComponentCount = 1;

        // In C#, 1 << 32 equals 1 because an int shift count is taken modulo 32, so the 32-bit
        // case is handled separately.
        maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
        maxComponentValue = (1 << bitsPerComponent) - 1;

        PdfCosArray tmpDecodeArray = tmpStream[PdfNames.Decode] as PdfCosArray;
        if (tmpDecodeArray == null || tmpDecodeArray.Length != 4 + colorComponentCount * 2)
            return false;

        xMin = tmpDecodeArray.GetElementAsNumber(0);
        xMax = tmpDecodeArray.GetElementAsNumber(1);
        yMin = tmpDecodeArray.GetElementAsNumber(2);
        yMax = tmpDecodeArray.GetElementAsNumber(3);

        componentMin = new double[colorComponentCount];
        componentMax = new double[colorComponentCount];

        for (int i = 0; i < colorComponentCount; i++)
        {
            componentMin[i] = tmpDecodeArray.GetElementAsNumber(i * 2 + 4);
            componentMax[i] = tmpDecodeArray.GetElementAsNumber(i * 2 + 5);
        }

        reader = new BitStreamReader(tmpStream.DecodedStream);
        reader.Init();

        colorSpace = shading.ColorSpace;
        functions = shading.Functions;

        return true;
    }

    /// <summary>
    /// Only the low two bits of the flag are kept, so the result is 0 to 3.
    /// </summary>
    int ReadFlag()
    {
        return reader.ReadBits(bitsPerFlag) & 3;
    }

    /// <summary>
    /// Maps each raw value linearly into its Decode range. For example, with 8 bits, raw 255 gives
    /// xMax and raw 0 gives xMin.
    /// </summary>
    void ReadCoordinates(ref double x, ref double y)
    {
        x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (double)(uint)maxCoordinateValue;
        y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (double)(uint)maxCoordinateValue;
    }

    void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
    {
        // Sized 8 to match the component limit checked in Init.
        double[] tmpColorValues = new double[8];

        for (int i = 0; i < colorComponentCount; i++)
            tmpColorValues[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i])) / maxComponentValue;

        byte[] tmpRGB = new byte[3];
        // Only the last function in the array is applied to the decoded values.
        if (functions.Length > 0)
            tmpColorValues = functions[functions.Length - 1].Calculate(tmpColorValues);

        colorSpace.ConvertToRgb(tmpColorValues, 0, tmpRGB, 0, colorCount);
        red = ((double)tmpRGB[0]) / 255.0;
        green = ((double)tmpRGB[1]) / 255.0;
        blue = ((double)tmpRGB[2]) / 255.0;

    }

    /// <summary>
    /// Reads one flagged vertex. X and y go into outputToken and idInstance; red, green and blue go
    /// into valuesEnabled, rootUrl and firstPath. Returns the flag.
    /// </summary>
    internal int ReadVertex(ContextSite vertex, PdfMatrix matrix, int colorCount)
    {
        int flag = ReadFlag();

        ReadCoordinates(ref vertex.outputToken, ref vertex.idInstance);

        matrix.TransformPoint(ref vertex.outputToken, ref vertex.idInstance);

        ReadColor(ref vertex.valuesEnabled, ref vertex.rootUrl, ref vertex.firstPath, colorCount);

        reader.ByteAlign();

        return flag;
    }

    /// <summary>
    /// Reads count vertices into vertices from index start onward, without flags. Returns false if
    /// data runs out before a vertex starts; vertices already read keep their values.
    /// </summary>
    internal bool ReadVertices(ContextSite[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
    {
        for (int i = start; i < start + count; i++)
        {
            if (reader.NoMoreData)
                return false;

            ReadCoordinates(ref vertices[i].outputToken, ref vertices[i].idInstance);

            matrix.TransformPoint(ref vertices[i].outputToken, ref vertices[i].idInstance);

            ReadColor(ref vertices[i].valuesEnabled, ref vertices[i].rootUrl, ref vertices[i].firstPath, colorCount);

            reader.ByteAlign();
        }

        return true;
    }
}
