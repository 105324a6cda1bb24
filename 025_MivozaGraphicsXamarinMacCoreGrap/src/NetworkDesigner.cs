/*
 * Reads the vertices of a PDF mesh shading from its decoded stream. ResolveNetwork must succeed
 * first: it reads the bit widths and the Decode ranges and opens the shared bit reader. After
 * that, ReplaceDevice reads one vertex with its flag, and FindImage reads a run of vertices
 * without flags, both into FormList entries. Each vertex is two coordinates scaled into the Decode
 * ranges and transformed by the given matrix, then color components scaled, passed through any
 * shading functions, and converted to RGB in 0..1.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class NetworkDesigner
    {
        int lineInstance;  // bits per coordinate
        int sessionMap;    // bits per color component
        int versionInitialized;     // bits per flags
        int messageLength;  // number of color components
        int uriCount;  // (2 ^ this->bitsPerCoord) - 1
        int firstCancel;  // (2 ^ this->bitsPerComponent) - 1
        /// <summary>
        /// Coordinate ranges from the first four Decode entries: x minimum, x maximum, y minimum, y
        /// maximum.
        /// </summary>
        double logInstance;
        double timerMap;
        double propStoreCollection;
        double managerAvailable;
        double[] nodeID;
        double[] childFilter;
        PdfColorSpace dataID;
        PdfFunction[] filterHandle;
        BitStreamReader syncObjectEnabled;

        internal NetworkDesigner()
        {
        }

        /// <summary>
        /// True once the shared bit reader is exhausted; usable only after ResolveNetwork has
        /// created that reader.
        /// </summary>
        internal bool FormatClient
        {
            get
            {
                return syncObjectEnabled.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false if the shading is not a stream, a bit width is zero, there are more than
        /// eight components, or Decode is missing or the wrong length; fields set before the
        /// failure stay changed.
        /// </summary>
        internal bool ResolveNetwork(GraphicShading lineInstance)
        {
            PdfCosStream stream = lineInstance.CosShading as PdfCosStream;
            if (stream == null)
                return false;

            // BitsPerCoordinate defaults to 0, so a shading without it is rejected below;
            // BitsPerComponent defaults to 10 and BitsPerFlag to 1.
            this.lineInstance = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0));
            sessionMap = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10));
            versionInitialized = (int)(stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1));

            if (this.lineInstance == 0 || sessionMap == 0)
                return false;

            // Patch Mesh color components count is ignored barred if function is specified
            messageLength = lineInstance.ColorSpace.ColorComponentCount;
            // ReduceView keeps components in a fixed array of eight, so larger counts are refused.
            if (messageLength > 8)
                return false;
            if (lineInstance.Functions.Length > 0)
                messageLength = 1;

            // An int shift by 32 acts as a shift by 0, so 32 bits is special-cased to -1, which
            // the uint casts in ConnectCommand read as 4294967295; 16 bits gives 65535.
            uriCount = this.lineInstance == 32 ? (-1) : (1 << this.lineInstance) - 1;
            firstCancel = (1 << sessionMap) - 1;

            PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
            if (decode == null)
                return false;

            // Four coordinate bounds plus a minimum and maximum per component: three components
            // need 10 entries.
            if (decode.Length != 4 + messageLength * 2)
                return false;

            logInstance = decode.GetElementAsNumber(0);
            timerMap = decode.GetElementAsNumber(1);
            propStoreCollection = decode.GetElementAsNumber(2);
            managerAvailable = decode.GetElementAsNumber(3);

            nodeID = new double[messageLength];
            childFilter = new double[messageLength];
            for (int i = 0; i < messageLength; i++)
            {
                nodeID[i] = decode.GetElementAsNumber(i * 2 + 4);
                childFilter[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            // Init must run before any ReadBits call.
            syncObjectEnabled = new BitStreamReader(stream.DecodedStream);
            syncObjectEnabled.Init();

            dataID = lineInstance.ColorSpace;
            filterHandle = lineInstance.Functions;
            return true;
        }

        private int ConnectWindow()
        {
            // Reads BitsPerFlag bits and keeps the low two, giving 0 to 3.
            return syncObjectEnabled.ReadBits(versionInitialized) & 3;
        }

        private void ConnectCommand(ref double lineInstance, ref double sessionMap)
        {
            // Linear mapping into the Decode range: with 8 bits, raw 255 and range 0 to 100, x is
            // 100. The uint casts keep 32-bit raw values and the divisor from going negative.
            lineInstance = logInstance + (uint)syncObjectEnabled.ReadBits(this.lineInstance) * (timerMap - logInstance) / (uint)uriCount;
            sessionMap = propStoreCollection + (uint)syncObjectEnabled.ReadBits(this.lineInstance) * (managerAvailable - propStoreCollection) / (uint)uriCount;
        }

        private void ReduceView(ref double lineInstance, ref double sessionMap, ref double versionInitialized, int messageLength)
        {
            int i;
            double[] x = new double[8];
            // The loop count is the field; the parameter only limits ConvertToRgb.
            for (i = 0; i < this.messageLength; i++)
            {
                // Same mapping per component: 8 bits, raw 128 and range 0 to 1 give about 0.502.
                x[i] = nodeID[i] + syncObjectEnabled.ReadBits(this.sessionMap) * (childFilter[i] - nodeID[i]) / firstCancel;
            }
            byte[] rgbColor = new byte[3];
            // With functions present there is one input component. A single function gives all
            // components; otherwise each function gives one.
            if (filterHandle.Length == 1)
                x = filterHandle[0].Calculate(x);
            else if (filterHandle.Length != 0)
            {
                // Every function gets the same input vector and contributes the first value of its
                // result.
                double[] input = x;
                x = new double[8];
                for (i = 0; i < filterHandle.Length; i++)
                    x[i] = filterHandle[i].Calculate(input)[0];
            }

            dataID.ConvertToRgb(x, 0, rgbColor, 0, messageLength);

            // ConvertToRgb fills three bytes, scaled here so 255 becomes 1.0.
            lineInstance = ((double)rgbColor[0]) / 255d;
            sessionMap = ((double)rgbColor[1]) / 255d;
            versionInitialized = ((double)rgbColor[2]) / 255d;
        }

        internal int ReplaceDevice(FormList lineInstance, PdfMatrix sessionMap, int versionInitialized)
        {
            // Reads flag, then coordinates, then color; the reads must stay in this order.
            int flag = ConnectWindow();

            ConnectCommand(ref lineInstance.lineInstance, ref lineInstance.sessionMap);
            sessionMap.TransformPoint(ref lineInstance.lineInstance, ref lineInstance.sessionMap);
            ReduceView(ref lineInstance.versionInitialized, ref lineInstance.messageLength, ref lineInstance.uriCount, versionInitialized);

            // Skips to a byte boundary so the next vertex starts on a whole byte.
            syncObjectEnabled.ByteAlign();
            return flag;
        }

        /// <summary>
        /// Fills entries from start to start plus count without flags; returns false once data runs
        /// out, keeping entries already filled.
        /// </summary>
        internal bool FindImage(FormList[] lineInstance, int sessionMap, int versionInitialized, PdfMatrix messageLength, int uriCount)
        {
            for (int i = sessionMap; i < sessionMap + versionInitialized; i++)
            {
                if (syncObjectEnabled.NoMoreData)
                    return false;
                ConnectCommand(ref lineInstance[i].lineInstance, ref lineInstance[i].sessionMap);
                messageLength.TransformPoint(ref lineInstance[i].lineInstance, ref lineInstance[i].sessionMap);
                ReduceView(ref lineInstance[i].versionInitialized, ref lineInstance[i].messageLength, ref lineInstance[i].uriCount, uriCount);

                syncObjectEnabled.ByteAlign();
            }
            return true;
        }
    }
}
