/*
 * Reads vertices from the bit-packed data stream of a PDF mesh shading. CheckSolution must succeed
 * first: it checks the shading dictionary, stores the Decode ranges, colour space and functions,
 * and opens a bit reader over the decoded stream. EditDomain then reads one vertex with its flag,
 * and ToggleGroup reads a run of vertices without flags into an array. Both map coordinates
 * through the Decode ranges and the matrix, turn the colour into RGB through the optional
 * functions and colour space, and skip to the next byte after each vertex. ReduceWindow reports
 * when the stream has no more data.
 */
namespace Mivoza.Graphics.Win.Aurora;

internal class DeviceTable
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
    private double[] colorMin;
    private double[] colorMax;
    private MivaFen.Graphics.PdfColorSpace colorSpace;
    private MivaFen.PdfFunctions.PdfFunction[] functions;
    private MivaFen.Core.BitStreamReader streamReader;

    /// <summary>
    /// Needs a successful CheckSolution first, since the reader is created there.
    /// </summary>
    internal bool ReduceWindow
    {
        get { return streamReader.NoMoreData; }
    }
    
    internal bool CheckSolution(MivaFen.Rendering.Core.GraphicShading shading)
    {
        MivaFen.Core.Cos.PdfCosStream cosStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
        if (cosStream == null)
        {
            return false;
        }
        
        // A missing BitsPerCoordinate becomes 0 and fails the check below; the other two keys fall
        // back to the given defaults.
        this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
        this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
        this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);
        
        if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
        {
            return false;
        }
        
        this.componentCount = shading.ColorSpace.ColorComponentCount;
        // More than eight components would not fit the fixed eight-slot buffer in ReadColor.
        if (this.componentCount > 8)
        {
            return false;
        }
        
        // With functions, each vertex carries a single input value, so Decode and ReadColor cover
        // one component.
        if (shading.Functions.Length > 0)
        {
            this.componentCount = 1;
        }
        
        // A 32-bit width would overflow the shift, so -1 is stored; scaling reads it unsigned, as
        // 2^32-1. For 8 bits the maximum is 255.
        this.maxCoordinate = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
        // For 10 bits this gives 1023, the divisor that maps a raw component onto its Decode
        // range.
        this.maxComponent  = (1 << this.bitsPerComponent) - 1;
        
        MivaFen.Core.Cos.PdfCosArray decodeArray = cosStream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
        // Decode holds x and y ranges plus a min/max pair per component, so three components need
        // 4 + 6 = 10 entries.
        if (decodeArray == null || decodeArray.Length != 4 + (this.componentCount << 1))
        {
            return false;
        }
        
        this.xMin      = decodeArray.GetElementAsNumber(0);
        this.xMax      = decodeArray.GetElementAsNumber(1);
        this.yMin      = decodeArray.GetElementAsNumber(2);
        this.yMax      = decodeArray.GetElementAsNumber(3);
        
        this.colorMin   = new double[this.componentCount];
        this.colorMax     = new double[this.componentCount];
        for (int i = 0; i < this.componentCount; i++)
        {
            // Component i uses entries 4+2i and 5+2i, so component 1 uses entries 6 and 7.
            this.colorMin[i]   = decodeArray.GetElementAsNumber((i << 1) + 4);
            this.colorMax[i]     = decodeArray.GetElementAsNumber((i << 1) + 5);
        }
        
        this.streamReader = new MivaFen.Core.BitStreamReader(cosStream.DecodedStream);
        this.streamReader.Init();
        
        this.colorSpace    = shading.ColorSpace;
        this.functions  = shading.Functions;
        
        return true;
    }

    private int ReadFlag()
    {
        // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
        return this.streamReader.ReadBits(this.bitsPerFlag) & 3;
    }

    private void ReadCoordinates(ref double x, ref double y)
    {
        // Linear map onto the Decode range, x read before y: with 8 bits, xMin 0 and xMax 100, a
        // raw 51 gives 20 and 255 gives 100.
        x = this.xMin + (uint)this.streamReader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinate;
        y = this.yMin + (uint)this.streamReader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinate;
    }

    private void ReadColor(ref double r, ref double g, ref double b, int count)
    {
        int i;
        // Eight slots match the component limit checked in CheckSolution.
        double[] color = new double[8];
        for (i = 0; i < this.componentCount; i++)
        {
            color[i] = this.colorMin[i] + this.streamReader.ReadBits(this.bitsPerComponent) * (this.colorMax[i] - this.colorMin[i]) / this.maxComponent;
        }
        
        byte[] rgb = new byte[3];
        
        // A single function maps the decoded value(s) straight to the full colour.
        if (this.functions.Length == 1)
        {
            color = this.functions[0].Calculate(color);
        }
        else if (this.functions.Length > 1)
        {
            // Each function gives one component from the decoded value.
            double[] input = color;
            color = new double[this.functions.Length];
            for (i = 0; i < this.functions.Length; i++)
            {
                color[i] = this.functions[i].Calculate(input)[0];
            }
        }

        // The first three bytes of rgb are scaled to 0..1, so 255 gives 1.0 and 51 gives 0.2.
        this.colorSpace.ConvertToRgb(color, 0, rgb, 0, count);
        
        r = rgb[0] / 255.0;
        g = rgb[1] / 255.0;
        b = rgb[2] / 255.0;
    }
    
    /// <summary>
    /// Reads in stream order (flag, x and y, colour) into the given vertex; the point is
    /// transformed before the colour is read, and the 0 to 3 flag is returned.
    /// </summary>
    internal int EditDomain(ControlQueue vertex, MivaFen.Graphics.PdfMatrix matrix, int count)
    {
        int flag = this.ReadFlag();
        this.ReadCoordinates(ref vertex.captionLength, ref vertex.previousUrl);
        matrix.TransformPoint(ref vertex.captionLength, ref vertex.previousUrl);
        
        this.ReadColor(ref vertex.childCancel, ref vertex.wrapperDisposed, ref vertex.childCategory, count);

        // Skips the rest of the current byte so the next vertex starts on a byte boundary.
        this.streamReader.ByteAlign();
        return flag;
    }
    
    /// <summary>
    /// Fills vertices[start] to vertices[start + length - 1] without reading flags; returns false
    /// as soon as data runs out, leaving the vertices already read filled in.
    /// </summary>
    internal bool ToggleGroup(ControlQueue[] vertices, int start, int length, MivaFen.Graphics.PdfMatrix matrix, int count)
    {
        for (int j = start; j < start + length; j++)
        {
            if (this.streamReader.NoMoreData)
            {
                return false;
            }

            this.ReadCoordinates(ref vertices[j].captionLength, ref vertices[j].previousUrl);
            matrix.TransformPoint(ref vertices[j].captionLength, ref vertices[j].previousUrl);
            
            this.ReadColor(ref vertices[j].childCancel, ref vertices[j].wrapperDisposed, ref vertices[j].childCategory, count);
            this.streamReader.ByteAlign();
        }
        return true;
    }
}
