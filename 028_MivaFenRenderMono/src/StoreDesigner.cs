/*
 * Decodes packed vertex records from the bit data of a shading stream. SaveDisk must succeed
 * first: it reads the bit widths, value count and Decode ranges, and it opens the bit reader that
 * every later call uses. Each vertex is read as x and y mapped into their Decode ranges and
 * transformed by a matrix, then as colour values mapped the same way, passed through any shading
 * functions and converted to RGB in 0..1. GenerateXmlFile reads one vertex that is preceded by a
 * flag, while SortEditor reads a run of vertices without flags.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using Core = MivaFen.Core;
using Rendering = MivaFen.Rendering;
using IO = System.IO;

namespace MivaFen.Render.Mono
{
    internal class StoreDesigner
    {
        /// <summary>
        /// Bit widths taken from the stream: this one per coordinate, the next per colour value,
        /// the third per flag.
        /// </summary>
        private int dataEnabled;
        private int wrapperDisposed;
        private int wrapperHandle;
        /// <summary>
        /// Colour values per vertex: the colour space's component count, or 1 when functions are
        /// present.
        /// </summary>
        private int wrapperList;
        /// <summary>
        /// Largest raw coordinate and colour values (2^bits - 1), used as divisors when mapping
        /// into Decode ranges.
        /// </summary>
        private int address;
        private int previousOutput;
        /// <summary>
        /// Decode bounds for x (min, max) and then y (min, max); nextQuery and childMessage hold
        /// the min and max of each colour value.
        /// </summary>
        private double variableID;
        private double timerList;
        private double nextName;
        private double fontToken;
        private double[] nextQuery;
        private double[] childMessage;
        private PdfColorSpace activeSyncObject;
        private PdfFunction[] rootCategory;
        private BitStreamReader previousPath;

        internal StoreDesigner()
        {
        }

        /// <summary>
        /// Reports the end of the bit data; it is usable only after a successful SaveDisk.
        /// </summary>
        internal bool TestCommand {
            get {
                return previousPath.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, either width is zero, there are more
        /// than 8 components or Decode has the wrong length; in those cases the reader is not
        /// created.
        /// </summary>
        internal bool SaveDisk(Rendering.Core.GraphicShading dataEnabled)
        {
            Core.Cos.PdfCosStream cosShadingStream = dataEnabled.CosShading as Core.Cos.PdfCosStream;
            if (cosShadingStream == null) {
                return false;
            }

            this.dataEnabled = (int)cosShadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            // Missing keys default to 0 bits per coordinate (rejected just below), 10 bits per
            // component and 1 bit per flag.
            wrapperDisposed = (int)cosShadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            wrapperHandle = (int)cosShadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            if (this.dataEnabled == 0 || wrapperDisposed == 0) {
                return false;
            }
            wrapperList = dataEnabled.ColorSpace.ColorComponentCount;
            if (wrapperList > 8) {
                return false;
            }
            if (dataEnabled.Functions.Length > 0) {
                wrapperList = 1;
            }

            // For 32 bits the shift would wrap, so -1 is stored; read as unsigned this is the
            // coordinate divisor 2^32-1.
            address = this.dataEnabled == 32 ? -1 : (1 << this.dataEnabled) - 1;
            previousOutput = (1 << wrapperDisposed) - 1;

            Core.Cos.PdfCosArray cosDecode = cosShadingStream[PdfNames.Decode] as Core.Cos.PdfCosArray;
            // Decode needs 4 coordinate bounds plus a pair per value: 3 components need 10
            // entries, and with functions it needs exactly 6.
            if (cosDecode == null || cosDecode.Length != 4 + wrapperList * 2) {
                return false;
            }

            variableID = cosDecode.GetElementAsNumber(0);
            timerList = cosDecode.GetElementAsNumber(1);
            nextName = cosDecode.GetElementAsNumber(2);
            fontToken = cosDecode.GetElementAsNumber(3);
            nextQuery = new double[wrapperList];
            childMessage = new double[wrapperList];
            for (int i = 0; i < wrapperList; i++) {
                nextQuery[i] = cosDecode.GetElementAsNumber(i * 2 + 4);
                childMessage[i] = cosDecode.GetElementAsNumber(i * 2 + 5);
            }

            previousPath = new BitStreamReader(cosShadingStream.DecodedStream);
            previousPath.Init();
            activeSyncObject = dataEnabled.ColorSpace;
            rootCategory = dataEnabled.Functions;

            return true;
        }

        private int DeployControl()
        {
            // Only the low two bits of the flag are kept, giving 0 to 3; a raw flag of 6 gives 2.
            return previousPath.ReadBits(wrapperHandle) & 3;
        }

        private void SelectNode(ref double dataEnabled, ref double wrapperDisposed)
        {
            // The unsigned casts make a 32-bit raw value and the stored -1 divisor act as 2^32-1.
            // With 8 bits, raw 255 and Decode 0..100, x = 0 + 255 * 100 / 255 = 100. x is always
            // read before y.
            dataEnabled = variableID + (uint)previousPath.ReadBits(this.dataEnabled) * (timerList - variableID) / (uint)address;
            wrapperDisposed = nextName + (uint)previousPath.ReadBits(this.dataEnabled) * (fontToken - nextName) / (uint)address;
        }

        private void SelectMenu(ref double dataEnabled, ref double wrapperDisposed, ref double wrapperHandle, int wrapperList)
        {
            int i;
            double[] fls = new double[8];
            // The loop reads the field's value count, not the wrapperList argument; the 8-slot
            // buffer matches SaveDisk's limit of 8. With 8 bits, raw 51 and Decode 0..1, a value
            // is 0.2.
            for (i = 0; i < this.wrapperList; i++) {
                fls[i] = nextQuery[i] + previousPath.ReadBits(this.wrapperDisposed) * (childMessage[i] - nextQuery[i]) / previousOutput;
            }

            byte[] bs = new byte[3];
            if (rootCategory.Length == 1) {
                // A single function yields all colour values.
                fls = rootCategory[0].Calculate(fls);
            } else if (rootCategory.Length > 1) {
                // One function per colour component, each giving one value.
                double[] outs = new double[rootCategory.Length];
                for (i = 0; i < rootCategory.Length; i++) {
                    outs[i] = rootCategory[i].Calculate(fls)[0];
                }
                fls = outs;
            }
            // The count passed here is the caller's wrapperList argument; the three output bytes
            // are then scaled to 0..1.
            activeSyncObject.ConvertToRgb(fls, 0, bs, 0, wrapperList);
            dataEnabled = bs[0] / 255.0;
            wrapperDisposed = bs[1] / 255.0;
            wrapperHandle = bs[2] / 255.0;
        }

        internal int GenerateXmlFile(FormService dataEnabled, PdfMatrix wrapperDisposed, int wrapperHandle)
        {
            // Reads in stream order (flag, then coordinates, then colour) and then skips to the
            // next byte boundary; it returns the flag. There is no end-of-data check here, which
            // is what TestCommand is for.
            int result = DeployControl();
            SelectNode(ref dataEnabled.dataEnabled, ref dataEnabled.wrapperDisposed);
            wrapperDisposed.TransformPoint(ref dataEnabled.dataEnabled, ref dataEnabled.wrapperDisposed);
            SelectMenu(ref dataEnabled.wrapperHandle, ref dataEnabled.wrapperList, ref dataEnabled.address, wrapperHandle);

            previousPath.ByteAlign();

            return result;
        }

        /// <summary>
        /// Fills wrapperHandle entries starting at index wrapperDisposed, reading no flags; it
        /// returns false as soon as the data runs out, leaving the entries read so far filled.
        /// </summary>
        internal bool SortEditor(FormService[] dataEnabled, int wrapperDisposed, int wrapperHandle, PdfMatrix wrapperList, int address)
        {
            for (int i = wrapperDisposed; i < wrapperDisposed + wrapperHandle; i++) {
                if (previousPath.NoMoreData)
                    return false;
                SelectNode(ref dataEnabled[i].dataEnabled, ref dataEnabled[i].wrapperDisposed);
                wrapperList.TransformPoint(ref dataEnabled[i].dataEnabled, ref dataEnabled[i].wrapperDisposed);
                SelectMenu(ref dataEnabled[i].wrapperHandle, ref dataEnabled[i].wrapperList, ref dataEnabled[i].address, address);
                previousPath.ByteAlign();
            }
            return true;
        }
    }
}
