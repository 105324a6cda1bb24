/*
 * Decodes vertices of a mesh-based PDF shading from the shading's stream, packed at the bit widths
 * given in the stream dictionary. IncreaseSelection must succeed first: it stores the bit widths,
 * the Decode ranges, the color space, the functions and a bit reader, which every later read uses.
 * DisposeSymbol reads one vertex with its edge flag and UpdateTemplate reads a run of vertices
 * without flags; both fill a ServerQueue with a matrix-transformed point and an RGB color scaled
 * to 0..1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Represents the NodeService class.
    /// </summary>
    internal class NodeService
    {
        private int lastFont;
        private int lastPath;
        private int wrapperCount;
        private int propStoreHeader;
        private uint handlerHandle;
        private uint wrapperMap;
        private double rootUrl;
        private double urlHandle;
        private double previousNode;
        private double handlerInstance;
        private double[] nameHandle;
        private double[] pathSet;
        private PdfColorSpace lockEnabled;
        private PdfFunction[] versionEnabled;
        private BitStreamReader userDataCollection;

        /// <summary>
        /// Gets a value indicating whether there is no more data.
        /// </summary>
        internal bool OrderEditor { get { return userDataCollection.NoMoreData; } }

        /// <summary>
        /// Initializes the reader from the shading.
        /// </summary>
        internal bool IncreaseSelection(GraphicShading lastFont)
        {
            var stream = lastFont.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            // configure shading coordinate and color read
            this.lastFont = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.lastPath = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.wrapperCount = (int)((PdfCosDictionary)stream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            // The coordinate width defaults to 0, so a dictionary without BitsPerCoordinate is
            // rejected here.
            if (this.lastFont == 0 || this.lastPath == 0)
                return false;

            // configure shading color parameters
            this.propStoreHeader = lastFont.ColorSpace.ColorComponentCount;
            // EditDatabase holds components in a fixed array of 8, so larger color spaces are
            // refused.
            if (this.propStoreHeader > 8)
                return false;
            // With functions present, each vertex carries a single input value instead of one
            // value per color component.
            if (lastFont.Functions.Length > 0)
                this.propStoreHeader = 1;
            // The largest coded coordinate value, used as the divisor when scaling; 16 bits gives
            // 65535. Width 32 is special-cased because C# masks an int shift count to five bits,
            // so 1 << 32 would yield 1.
            this.handlerHandle = (uint)(this.lastFont == 32 ? -1 : (1 << this.lastFont) - 1);
            this.wrapperMap = (uint)((1 << this.lastPath) - 1);

            var decode = ((PdfCosDictionary)stream)[PdfNames.Decode] as PdfCosArray;
            // Four coordinate bounds plus a min/max pair per component; with three components the
            // array must hold 10 numbers.
            if (decode == null || decode.Length != 4 + this.propStoreHeader * 2)
                return false;

            this.rootUrl = decode.GetElementAsNumber(0);
            this.urlHandle = decode.GetElementAsNumber(1);
            this.previousNode = decode.GetElementAsNumber(2);
            this.handlerInstance = decode.GetElementAsNumber(3);

            this.nameHandle = new double[this.propStoreHeader];
            this.pathSet = new double[this.propStoreHeader];

            for (var i = 0; i < this.propStoreHeader; i++)
            {
                this.nameHandle[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.pathSet[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            this.userDataCollection = new BitStreamReader(stream.DecodedStream);
            this.userDataCollection.Init();

            this.lockEnabled = lastFont.ColorSpace;
            this.versionEnabled = lastFont.Functions;

            return true;
        }

        /// <summary>
        /// Reads the edge flag.
        /// </summary>
        private int ConnectMemory()
        {
            // Only the low two bits of the flag are kept, so the result is always 0 to 3.
            return this.userDataCollection.ReadBits(this.wrapperCount) & 0x03;
        }

        /// <summary>
        /// Performs the coord action.
        /// </summary>
        private void ChangePlugin(ref double lastFont, ref double lastPath)
        {
            var x = (uint)this.userDataCollection.ReadBits(this.lastFont);
            var y = (uint)this.userDataCollection.ReadBits(this.lastFont);

            // Linear map from the coded range to the Decode range: 8-bit coordinates with x bounds
            // 0 and 100 turn a coded 51 into 51 * 100 / 255 = 20.
            lastFont = this.rootUrl + x * (this.urlHandle - this.rootUrl) / this.handlerHandle;
            lastPath = this.previousNode + y * (this.handlerInstance - this.previousNode) / this.handlerHandle;
        }

        /// <summary>
        /// Performs the color action.
        /// </summary>
        private void EditDatabase(ref double lastFont, ref double lastPath, ref double wrapperCount, int propStoreHeader)
        {
            int i;

            var components = new double[8];
            for (i = 0; i < this.propStoreHeader; i++)
            {
                // A coded value of 0 gives the component's Decode minimum and the full-scale value
                // gives its maximum.
                components[i] = this.nameHandle[i] + this.userDataCollection.ReadBits(this.lastPath) * (this.pathSet[i] - this.nameHandle[i]) / this.wrapperMap;
            }

            var possibleValues = new byte[3];

            // One function gives all components; an array gives one function per component.
            if (this.versionEnabled.Length == 1)
            {
                components = this.versionEnabled[0].Calculate(components);
            }
            else if (this.versionEnabled.Length > 0)
            {
                // Each function gets the same decoded input, and only its first output is kept.
                var input = components;
                components = new double[8];
                for (i = 0; i < this.versionEnabled.Length; i++)
                    components[i] = this.versionEnabled[i].Calculate(input)[0];
            }

            // The last argument is the caller's value, passed through unchanged.
            this.lockEnabled.ConvertToRgb(components, 0, possibleValues, 0, propStoreHeader);
            lastFont = possibleValues[0] / 255.0;
            lastPath = possibleValues[1] / 255.0;
            wrapperCount = possibleValues[2] / 255.0;
        }

        /// <summary>
        /// Performs the edge action.
        /// </summary>
        internal int DisposeSymbol(ServerQueue lastFont, PdfMatrix lastPath, int wrapperCount)
        {
            var edgeFlag = this.ConnectMemory();
            // The point lands in the first two ServerQueue fields; the next three receive red,
            // green and blue.
            this.ChangePlugin(ref lastFont.lastFont, ref lastFont.lastPath);

            lastPath.TransformPoint(ref lastFont.lastFont, ref lastFont.lastPath);

            this.EditDatabase(ref lastFont.wrapperCount, ref lastFont.propStoreHeader, ref lastFont.handlerHandle, wrapperCount);

            // Skips leftover bits so the next vertex starts on a byte boundary.
            this.userDataCollection.ByteAlign();

            return edgeFlag;
        }

        /// <summary>
        /// Reads a range of vertices.
        /// </summary>
        internal bool UpdateTemplate(ServerQueue[] lastFont, int lastPath, int wrapperCount, PdfMatrix propStoreHeader, int handlerHandle)
        {
            // Fills indexes lastPath through lastPath + wrapperCount - 1 of the array, so the
            // array must be at least that long.
            for (var i = lastPath; i < lastPath + wrapperCount; i++)
            {
                // Running out of data returns false, but vertices read before that stay written in
                // the array.
                if (this.userDataCollection.NoMoreData)
                    return false;

                this.ChangePlugin(ref lastFont[i].lastFont, ref lastFont[i].lastPath);

                propStoreHeader.TransformPoint(ref lastFont[i].lastFont, ref lastFont[i].lastPath);

                this.EditDatabase(ref lastFont[i].wrapperCount, ref lastFont[i].propStoreHeader, ref lastFont[i].handlerHandle, handlerHandle);

                this.userDataCollection.ByteAlign();
            }

            return true;
        }
    }
}
