/*
 * Decodes packed vertex records from a PDF shading stream into DatabaseTree objects. OpenDisk must
 * succeed first: it reads the bit widths and the Decode array from the shading dictionary, keeps
 * the color space and functions, and opens a bit reader over the decoded data. It returns false
 * for a shading that is not a stream or has bad entries. FindVector and TestPath then read
 * vertices, each of which starts on a byte boundary.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class ProcessInvoker
    {
        /// <summary>
        /// Bit widths for coordinates, color components and flags, set by OpenDisk from
        /// BitsPerCoordinate, BitsPerComponent and BitsPerFlag.
        /// </summary>
        int fontHeader;
        int reasonPosition;
        int messageToken;
        /// <summary>
        /// Number of color values per vertex: the color space's component count, or 1 when
        /// functions turn one value into the color.
        /// </summary>
        int outputHeader;
        int dataList;

        /// <summary>
        /// Largest component code, (1 &lt;&lt; bits) - 1; 8 bits gives 255, which is the divisor
        /// when scaling components.
        /// </summary>
        int nodeCollection;

        /// <summary>
        /// Decode range for x (min, max), then for y (min, max).
        /// </summary>
        double variableList;
        double valuesList;
        double childSession;
        double categoryEnabled;

        double[] colorEnabled;
        double[] childData;

        Pdf.Graphics.PdfColorSpace activeFilter;
        Pdf.PdfFunctions.PdfFunction[] reasonCache;

        Pdf.Core.BitStreamReader windowCollection;

        internal ProcessInvoker()
        {
        }

        /// <summary>
        /// True once the reader has used up the data. It can be read only after OpenDisk has
        /// returned true, because the reader is created there.
        /// </summary>
        internal bool ViewTreeNode
        {
            get { return windowCollection.NoMoreData; }
        }

        internal bool OpenDisk(GraphicShading fontHeader)
        {
            PdfCosStream reasonPosition = fontHeader.CosShading as PdfCosStream;

            if (reasonPosition == null)
                return false;

            // A missing BitsPerCoordinate reads as 0 and makes the method return false below; the
            // other two default to 10 and 1.
            this.fontHeader = (int)reasonPosition.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.reasonPosition = (int)reasonPosition.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.messageToken = (int)reasonPosition.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.fontHeader == 0 || this.reasonPosition == 0)
                return false;

            this.outputHeader = fontHeader.ColorSpace.ColorComponentCount;

            // CleanEditor works in 8-element buffers, so more than 8 components is refused.
            if (this.outputHeader > 8)
                return false;

            if (fontHeader.Functions.Length != 0)
                this.outputHeader = 1;

            // -1 stands for the 32-bit maximum because 1 << 32 cannot be used in int; it and the
            // raw values are read back as uint.
            this.dataList = this.fontHeader == 32 ? -1 : (1 << this.fontHeader) - 1;
            this.nodeCollection = (1 << this.reasonPosition) - 1;

            PdfCosArray messageToken = reasonPosition[PdfNames.Decode] as PdfCosArray;

            // Decode needs the x and y ranges plus one range per component, so 3 components need
            // 10 entries.
            if (messageToken == null || messageToken.Length != (4 + this.outputHeader * 2))
                return false;

            variableList = messageToken.GetElementAsNumber(0);
            valuesList = messageToken.GetElementAsNumber(1);
            childSession = messageToken.GetElementAsNumber(2);
            categoryEnabled = messageToken.GetElementAsNumber(3);

            colorEnabled = new double[this.outputHeader];
            childData = new double[this.outputHeader];

            for (int outputHeader = 0; outputHeader < this.outputHeader; outputHeader++)
            {
                colorEnabled[outputHeader] = messageToken.GetElementAsNumber(outputHeader * 2 + 4);
                childData[outputHeader] = messageToken.GetElementAsNumber(outputHeader * 2 + 5);
            }

            this.windowCollection = new BitStreamReader(reasonPosition.DecodedStream);
            this.windowCollection.Init();

            this.activeFilter = fontHeader.ColorSpace;
            this.reasonCache = fontHeader.Functions;

            return true;
        }

        int DisableNetwork()
        {
            // Only the low two bits are kept, so the flag is 0 to 3 whatever BitsPerFlag is.
            int reasonPosition = this.windowCollection.ReadBits(this.messageToken) & 3;

            return reasonPosition;
        }

        void CleanOptions(ref double fontHeader, ref double reasonPosition)
        {
            // Each code maps linearly into its Decode range: with 8 bits (divisor 255) and x from
            // 0 to 100, code 51 gives 20.
            fontHeader = this.variableList + (((uint)this.windowCollection.ReadBits(this.fontHeader) * (this.valuesList - this.variableList)) / (uint)this.dataList);

            reasonPosition = this.childSession + (((uint)this.windowCollection.ReadBits(this.fontHeader) * (this.categoryEnabled - this.childSession)) / (uint)this.dataList);
        }

        void CleanEditor(ref double fontHeader, ref double reasonPosition, ref double messageToken, int outputHeader)
        {
            int dataList;

            double[] nodeCollection = new double[8];
            // Each component code is scaled into its own Decode range, so the 8-bit code 255 with
            // a range of 0 to 1 gives 1.
            for (dataList = 0; dataList < this.outputHeader; dataList++)
            {
                nodeCollection[dataList] = this.colorEnabled[dataList] + ((this.windowCollection.ReadBits(this.reasonPosition) * (this.childData[dataList] - this.colorEnabled[dataList])) / this.nodeCollection);
            }

            byte[] variableList = new byte[3];

            if (reasonCache.Length == 1)
            {
                nodeCollection = reasonCache[0].Calculate(nodeCollection);
            }
            else if (reasonCache.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one.
                double[] input = nodeCollection;
                nodeCollection = new double[8];
                for (dataList = 0; dataList < reasonCache.Length; dataList++)
                    nodeCollection[dataList] = reasonCache[dataList].Calculate(input)[0];
            }

            // ConvertToRgb writes three bytes, and each is scaled to the range 0 to 1 for the
            // vertex.
            activeFilter.ConvertToRgb(nodeCollection, 0, variableList, 0, outputHeader);

            fontHeader = variableList[0] / 255d;
            reasonPosition = variableList[1] / 255d;
            messageToken = variableList[2] / 255d;
        }

        /// <summary>
        /// Reads one flagged vertex in stream order: the flag, then x and y, then the color, then a
        /// skip to the next byte boundary. The point is moved by the matrix in place, and the flag
        /// is returned.
        /// </summary>
        internal int FindVector(DatabaseTree fontHeader, PdfMatrix reasonPosition, int  messageToken)
        {
            int outputHeader = this.DisableNetwork();

            this.CleanOptions(ref fontHeader.fontHeader, ref fontHeader.reasonPosition);
            reasonPosition.TransformPoint(ref fontHeader.fontHeader, ref fontHeader.reasonPosition);
            this.CleanEditor(ref fontHeader.messageToken, ref fontHeader.outputHeader, ref fontHeader.dataList, messageToken);

            this.windowCollection.ByteAlign();

            return outputHeader;
        }

        /// <summary>
        /// Reads one vertex without a flag into each slot, from the start index for the given
        /// count. It returns false as soon as the data runs out before a slot, leaving the earlier
        /// slots filled, and returns true otherwise.
        /// </summary>
        internal bool TestPath(DatabaseTree[] fontHeader, int reasonPosition, int  messageToken, PdfMatrix outputHeader, int dataList)
        {
            for (int nodeCollection= reasonPosition; nodeCollection < (reasonPosition + messageToken); nodeCollection++)
            {
                if (windowCollection.NoMoreData)
                    return false;

                this.CleanOptions(ref fontHeader[nodeCollection].fontHeader, ref fontHeader[nodeCollection].reasonPosition);
                outputHeader.TransformPoint(ref fontHeader[nodeCollection].fontHeader, ref fontHeader[nodeCollection].reasonPosition);
                this.CleanEditor(ref fontHeader[nodeCollection].messageToken, ref fontHeader[nodeCollection].outputHeader, ref fontHeader[nodeCollection].dataList, dataList);

                this.windowCollection.ByteAlign();
            }

            return true;
        }
    }
}
