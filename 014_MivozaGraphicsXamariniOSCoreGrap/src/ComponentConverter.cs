using System;
using System.Text;
using CoreGraphics;
using UIKit;
using CoreText;
using CoreImage;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Fonts;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Holds a string table read once from a manifest resource in this assembly, which GetString
    /// then indexes by byte offset.
    /// </summary>
    internal class EmbeddedStrings
    {
        internal static byte[] data;

        static EmbeddedStrings()
        {
            // The static constructor runs once per type, so the resource is read a single time
            // before first use.
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream is processed by ResourceReader, which drops its header bytes
                // before the table is stored.
                data = ResourceReader.ReadResource(97, stream);
            }
        }
        public EmbeddedStrings()
        {
        }
        /// <summary>
        /// Each entry is a big-endian byte length followed by UTF-16 text. A clear top bit means a
        /// 1-byte length of 0 to 127. A top-bit pattern of 10 means a 2-byte length with 14 value
        /// bits, so 0x81 0x02 gives 258 bytes. A pattern of 11 means a 4-byte length with 30 value
        /// bits.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((EmbeddedStrings.data[offset] & 128) == 0)
            {
                length = EmbeddedStrings.data[offset];
                offset = offset + 1;
            }
            else if ((EmbeddedStrings.data[offset] & 64) == 0)
            {
                length = (EmbeddedStrings.data[offset] & ~128) << 8;
                length = length | EmbeddedStrings.data[offset + 1];
                offset = offset + 2;
            }
            else
            {
                length = (EmbeddedStrings.data[offset] & ~192) << 24;
                length = length | EmbeddedStrings.data[offset + 1] << 16;
                length = length | EmbeddedStrings.data[offset + 2] << 8;
                length = length | EmbeddedStrings.data[offset + 3];
                offset = offset + 4;
            }
            // A zero length returns an empty string without reading any text bytes.
            if (length < 1)
            {
                return string.Empty;
            }
            // The length counts bytes, not characters, so 258 bytes give 129 UTF-16 characters.
            string text = Encoding.Unicode.GetString(EmbeddedStrings.data, offset, length);
            return text;
        }
    }

    #region Mesh Shading vertex structures

    /// <summary>
    /// Mesh shading point coordinates.
    /// </summary>
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
        public MeshVertex()
        {
        }
    }

    #endregion

    #region Mesh shading classes

    /// <summary>
    /// Free-Form Triangle Mesh & Lattice-Form Patch Mesh  shading reader class.
    /// </summary>
    internal class MeshShadingReader
    {
        /// <summary>
        /// The number of bits used to represent each vertex coordinate.
        /// </summary>
        private int bitsPerCoordinate;
        /// <summary>
        /// The number of bits used to represent each colour component. 
        /// </summary>
        private int bitsPerComponent;
        /// <summary>
        /// The number of bits used to represent the edge flag for each vertex.
        /// </summary>
        private int bitsPerFlag;
        /// <summary>
        /// Number of color components per vertex.
        /// </summary>
        private int componentCount;
        /// <summary>
        /// The maximum value of each coordinate when packed into an integer.
        /// </summary>
        private int maxCoordinateValue;
        /// <summary>
        /// The maximum value of each component when packed into an integer.
        /// </summary>
        private int maxComponentValue;
        /// <summary>
        /// Decoded value of the minimal X coordinate.
        /// </summary>
        private double xMin;
        /// <summary>
        /// Decoded value of the maximal X coordinate.
        /// </summary>
        private double xMax;
        /// <summary>
        /// Decoded value of the minimal Y coordinate.
        /// </summary>
        private double yMin;
        /// <summary>
        /// Decoded value of the maximal Y coordinate.
        /// </summary>
        private double yMax;
        /// <summary>
        /// Decoded values of minimal colors.
        /// </summary>
        private double[] componentMin;
        /// <summary>
        /// Decoded values of maximal colors.
        /// </summary>
        private double[] componentMax;
        /// <summary>
        /// Color space used for shading.
        /// </summary>
        private PdfColorSpace colorSpace;
        /// <summary>
        /// Functions used to calculate color values.
        /// </summary>
        private MivaFen.PdfFunctions.PdfFunction[] functions;
        /// <summary>
        /// Bit stream reader.
        /// </summary>
        private MivaFen.Core.BitStreamReader reader;
        /// <summary>
        /// Initializes and returns Free-Form or Lattice-Form shading reader instance.
        /// </summary>
        internal MeshShadingReader()
        {
        }
        /// <summary>
        /// Gets a value indicating whether all data has been read.
        /// </summary>
        internal bool NoMoreData
        {
            // Only valid after Init has returned true, because the reader is created there.
            get
            {
                return this.reader.NoMoreData;
            }
        }
        /// <summary>
        /// Inits the Free-Form Triangle Mesh or Lattice-Form Patch Mesh shading.
        /// </summary>
        internal bool Init(GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream == null)
            {
                return false;
            }
            this.bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }
            // The limit of 8 matches the fixed 8-slot buffer that ReadColor decodes into.
            this.componentCount = shading.ColorSpace.ColorComponentCount;
            if (this.componentCount > 8)
            {
                return false;
            }
            // With functions present, each vertex carries a single parametric value instead of
            // full colour components.
            if (shading.Functions.Length != 0)
            {
                this.componentCount = 1;
            }
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? ~0 : (1 << this.bitsPerCoordinate) - 1;
            // A raw component value of 2 to the power of bitsPerComponent minus 1 maps to the
            // component maximum; 8 bits give 255.
            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;
            MivaFen.Core.Cos.PdfCosArray decode = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // Decode holds x and y ranges plus one min and max pair per component, so 3 RGB
            // components need 10 entries and 1 parametric value needs 6.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
            {
                return false;
            }
            this.xMin = decode.GetElementAsNumber(0);
            this.xMax = decode.GetElementAsNumber(1);
            this.yMin = decode.GetElementAsNumber(2);
            this.yMax = decode.GetElementAsNumber(3);
            this.componentMin = new double[this.componentCount];
            this.componentMax = new double[this.componentCount];
            for (int i = 0; i < this.componentCount; i++)
            {
                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }
            this.reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            this.reader.Init();
            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }
        /// <summary>
        /// Reads edge flag.
        /// </summary>
        /// <returns>Edge flag</returns>
        private int ReadFlag()
        {
            // Only the two low bits of the flag are kept, so flag values lie in the range 0 to 3.
            return this.reader.ReadBits(this.bitsPerFlag) & 0x03;
        }
        /// <summary>
        /// Reads coordinates.
        /// </summary>
        private void ReadCoordinates(ref double x, ref double y)
        {
            // Scales the raw value linearly into the Decode range. With 8 bits and a range of 0 to
            // 100, a raw value of 255 gives 100 and 51 gives 20.
            x = this.xMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;
            y = this.yMin + (uint)this.reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;
        }
        /// <summary>
        /// Reads color.
        /// </summary>
        private void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;
            double[] components = new double[8];
            for (i = 0; i < this.componentCount; i++)
            {
                components[i] = this.componentMin[i] + this.reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;
            }
            byte[] rgb = new byte[3];
            // The function, or one function per colour component, turns the decoded components
            // into the colour-space input that ConvertToRgb reads.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                double[] input = components;
                components = new double[8];
                for (i = 0; i < functions.Length; i++)
                {
                    components[i] = functions[i].Calculate(input)[0];
                }
            }
            this.colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            // Converts the RGB bytes to the 0 to 1 range.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }
        /// <summary>
        /// Reads Free-Form Triangle Mesh shading vertex.
        /// </summary>
        internal int ReadTriangleVertex(MeshVertex vertex, PdfMatrix matrix, int colorCount)
        {
            // A triangle vertex is read in the order flag, coordinates, colour; patch vertices
            // have no flag.
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.x, ref vertex.y);
            matrix.TransformPoint(ref vertex.x, ref vertex.y);
            ReadColor(ref vertex.red, ref vertex.green, ref vertex.blue, colorCount);
            // Each vertex starts on a byte boundary, so leftover bits are dropped after every
            // vertex.
            this.reader.ByteAlign();
            return flag;
        }
        /// <summary>
        /// Reads Lattice-Form Patch Mesh shading vertices.
        /// </summary>
        internal bool ReadPatchVertices(MeshVertex[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (this.reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);
                ReadColor(ref vertices[i].red, ref vertices[i].green, ref vertices[i].blue, colorCount);
                this.reader.ByteAlign();
            }
            return true;
        }
    }

    #endregion
}
