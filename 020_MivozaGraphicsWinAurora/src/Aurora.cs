using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    // Represents a mesh vertex
    internal class DeviceToken
    {
        // X component in device space coordinate units
        internal double outputAvailable;
        // Y component in device space coordinate units
        internal double lastId;
        // Red, green and blue components of the vertex color,
        // in the range 0 to 1.
        internal double lastFilter;
        internal double handlerSet;
        internal double previousFilter;
    }

    // Provides strings stored in an embedded resource.
    internal class DomainAttribute
    {
        // Decoded embedded resource data
        internal static readonly byte[] outputAvailable;

        // Static constructor to initialize the embedded resource
        static DomainAttribute()
        {
            // The field is assigned only here, so the resource is decoded once per type load.
            if (outputAvailable == null)
            {
                // Decode the resource name
                var resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                var nameBytes = Convert.FromBase64String(resourceName);
                // The decoded bytes give the manifest resource name, which is looked up in this
                // assembly.
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                // Open the embedded resource stream
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                // Decode the resource data
                outputAvailable = FileLayout.ReduceProcess(97L, resourceStream);
            }
        }

        // Return the string at the specified position in the embedded resource
        internal static string OrderCondition(int position)
        {
            // Buffer for string length
            int length = 0;
            // Check the first bit to see if
            // the string length is 1, 2 or 4 bytes long.
            if ((outputAvailable[position] & 0x80) == 0)
            {
                // With the top bit clear, the length fits in 0 to 127.
                length = outputAvailable[position];
                // Incremented the byte pointer by 1
                position++;
            }
            // The next bit was 0
            else if ((outputAvailable[position] & 0x40) == 0)
            {
                // Mask the 1st bit
                length = (outputAvailable[position] & 0x7F) << 8;

                // OR with the next byte
                length |= (outputAvailable[position + 1]);

                // Increment the byte pointer by 2
                position += 2;
            }
            // Both leading bits were set
            else
            {
                // Mask the 1st two bits
                length = (outputAvailable[position] & 0x3F) << 24;

                // OR with the next 3 bytes
                length |= (outputAvailable[position + 1] << 16);
                // The four bytes are combined most significant first, leaving 30 bits for the
                // length.
                length |= (outputAvailable[position + 2] << 8);
                length |= outputAvailable[position + 3];

                // Increment the byte pointer by 4
                position += 4;
            }

            // Check for null strings
            if (length < 1)
                return string.Empty;

            // Get the string, stored as unicode
            var text = Encoding.Unicode.GetString(outputAvailable, position, length);

            // Intern the string and return it
            return string.Intern(text);
        }
    }

    // Reads the vertices of a free-form triangle mesh shading
    internal class ConditionQueue
    {
        // Bits per coordinate
        private int bitsPerCoordinate;
        // Bits per component
        private int bitsPerComponent;
        // Bits per flag
        private int bitsPerFlag;
        // Count of color components
        private int componentCount;
        // Range = pow(2, bits per coordinates) - 1
        private int coordinateRange;
        // Range = pow(2, bits per componenet) - 1
        private int componentRange;
        // Minimum X value
        private double xMin;
        // Maximum X value
        private double xMax;
        // Minimum Y value
        private double yMin;
        // Maximum Y value
        private double yMax;
        // Minimum color component values
        private double[] componentMin;
        // Maximum color component values
        private double[] componentMax;
        // Color space, needed to convert a color to RGB
        private PdfColorSpace colorSpace;
        // Decode function
        private PdfFunction[] functions;
        // Mesh stream reader
        private BitStreamReader reader;

        // Constructor
        internal ConditionQueue() { }

        // Returns a value indicating whether the triangle data has
        // been completely read.
        internal bool ResolveNode
        {
            // Valid only after ExitProject has returned true.
            get { return reader.NoMoreData; }
        }

        #region Initialize Methods

        // Initializes this triangle mesh reader
        internal bool ExitProject(GraphicShading shading)
        {
            // Get the shading stream
            var stream = shading.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            // Get BitsPerCoordinate
            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            // Exit if BitsPerCoordinate is zero
            // The shading operator is discarded
            if (bitsPerCoordinate == 0)
                return false;

            // Get BitsPerComponent
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

            // Exit if BitsPerComponent is zero
            // The shading operator is discarded
            if (bitsPerComponent == 0)
                return false;

            // Get BitsPerFlag
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // Get the count of color components
            componentCount = shading.ColorSpace.ColorComponentCount;
            // IncreaseWindow fills a fixed 8-slot buffer, so more than 8 components cannot be
            // read.
            if (componentCount > 8)
                return false;
            // The count of color cmponents in this shading
            // is one because a function is present
            if (shading.Functions.Length != 0)
                componentCount = 1;

            // Initialize the value ranges
            coordinateRange = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            // Unlike coordinates there is no 32-bit case here; with 8 bits the range is 255, so a
            // raw sample of 255 maps to the decode maximum.
            componentRange = (1 << bitsPerComponent) - 1;
            var decode = stream[PdfNames.Decode] as PdfCosArray;
            if (decode == null)
                return false;
            // 4 + |Cl| * 2 decode values are in the range array
            if (decode.Length != 4 + componentCount * 2)
                return false;
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);
            componentMin = new double[componentCount];
            componentMax = new double[componentCount];
            for (int i = 0; i < componentCount; i++)
            {
                // Component pairs start after the four coordinate values, so component i uses
                // elements 2i+4 and 2i+5.
                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            // The reader and the colour data are set only after every check passes; a false return
            // leaves the reader unset, so ResolveNode must not be used then.
            reader = new BitStreamReader(stream.DecodedStream);
            reader.Init();
            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }
        #endregion Initialize Methods

        // Read the edge flag
        private int SelectProject()
        {
            // Only the low two bits of the flag are kept, so the result is always 0 to 3 whatever
            // BitsPerFlag is.
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        // Read point
        private void BuildPackage(ref double x, ref double y)
        {
            // Calculate the X coordinate
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateRange;

            // Calculate the Y coordinate
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateRange;
        }

        // Read color data
        private void IncreaseWindow(ref double red, ref double green, ref double blue, int colorCount)
        {
            int index;

            // Read color components values
            var components = new double[8];
            for (index = 0; index < componentCount; index++)
            {
                // Only the first componentCount slots are filled; the rest of the 8-slot buffer
                // stays zero.
                components[index] = componentMin[index] + reader.ReadBits(bitsPerComponent) * (componentMax[index] - componentMin[index]) / componentRange;
            }

            // Convert the color components that define a color
            // in the shading's color space to RGB
            var rgb = new byte[3];
            if (functions.Length == 1)
            {
                // If the shading has a function, then it has
                // only one color component.
                components = functions[0].Calculate(components);
            }
            else if (functions.Length != 0)
            {
                // An array of functions gives one color
                // component each.
                var input = components;
                components = new double[functions.Length];
                for (index = 0; index < functions.Length; index++)
                {
                    components[index] = functions[index].Calculate(input)[0];
                }
            }
            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            // The colour space yields bytes 0 to 255, which are scaled to the 0 to 1 range that
            // DeviceToken uses.
            red = rgb[0] / 255d;
            green = rgb[1] / 255d;
            blue = rgb[2] / 255d;
        }

        /// <summary>
        /// Reads one vertex in stream order: flag, then coordinates, then colour; the returned flag
        /// is 0 to 3.
        /// </summary>
        internal int SelectAction(DeviceToken vertex, PdfMatrix matrix, int colorCount)
        {

            // Read bit flag
            var flag = SelectProject();

            // Read vertex coordinates
            BuildPackage(ref vertex.outputAvailable, ref vertex.lastId);

            // Transform the coordinate to device space
            matrix.TransformPoint(ref vertex.outputAvailable, ref vertex.lastId);

            // Read color values
            IncreaseWindow(ref vertex.lastFilter, ref vertex.handlerSet, ref vertex.previousFilter, colorCount);

            // The stream is aligned to next BYTE boundary
            // according to BitsPerFlag, BitsPerCoordinate
            // and BitsPerComponent
            reader.ByteAlign();

            return flag;
        }

        // Initialize invisible points for the first edge
        // of a new triangle strip
        internal bool RegisterBookmark(DeviceToken[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            // Unlike SelectAction, these vertices carry no edge flag in the stream, so only
            // coordinates and colour are read.
            for (int i = start; i < start + count; i++)
            {
                // Read coordinates from the mesh stream
                // to initialize the first edge of the initial
                // vertices.
                if (reader.NoMoreData)
                    return false;

                BuildPackage(ref vertices[i].outputAvailable, ref vertices[i].lastId);

                // Transform a vertix to device space
                matrix.TransformPoint(ref vertices[i].outputAvailable, ref vertices[i].lastId);

                // Read color components from the data stream
                IncreaseWindow(ref vertices[i].lastFilter, ref vertices[i].handlerSet, ref vertices[i].previousFilter, colorCount);

                // The stream is aligned to next BYTE boundary
                // according to BitsPerFlag, BitsPerCoordinate
                // and BitsPerComponent
                reader.ByteAlign();
            }

            return true;
        }
    }
}
