/*
 * Decodes vertex records from a PDF shading stream. GenerateResource must succeed first: it reads
 * the bit widths and the Decode array and opens the bit reader that every later call uses. A
 * vertex is an optional flag, then x and y mapped into their Decode ranges and transformed by a
 * caller matrix, then colour components that may pass through the shading's functions before
 * conversion to RGB in 0..1. JoinPage reads one flagged vertex and ListPane a run of unflagged
 * ones; both realign to a byte after each vertex.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ToolbarTable
    {
        /// <summary>
        /// Bit widths set by GenerateResource: coordinate (this field), then component and flag.
        /// </summary>
        private int activeName;
        private int keywordsDisposed;

        private int filterID;
        private int cancelCollection;
        /// <summary>
        /// Largest raw coordinate value; -1 stands for 32 bits and is read as a uint.
        /// </summary>
        private int handlerCollection;

        private int activeVariable;

        /// <summary>
        /// Decode ranges: x runs lockCount..lockID and y valuesHandle..address, while timerSet and
        /// queryCollection hold each component's minimum and maximum.
        /// </summary>
        private double lockCount;
        private double lockID;
        private double valuesHandle;
        private double address;

        private double[] timerSet;
        private double[] queryCollection;

        private PdfColorSpace nameSet;
        private PdfFunction[] userDataID;

        private BitStreamReader previousPath;

        internal ToolbarTable()
        {
        }

        /// <summary>
        /// True once the bit reader is exhausted; usable only after GenerateResource has succeeded.
        /// </summary>
        internal bool CloneOptions
        {
            get
            {
                return previousPath.NoMoreData;
            }

        }
    
        #region Initialization

        internal bool GenerateResource(GraphicShading activeName)
        {
            PdfCosStream cosShading = activeName.CosShading as PdfCosStream;

            if (cosShading == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate gives 0, which is rejected below.
            this.activeName = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            keywordsDisposed = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            filterID = (int)cosShading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.activeName == 0 || keywordsDisposed == 0)
            {
                return false;
            }

            cancelCollection = activeName.ColorSpace.ColorComponentCount;

            if (cancelCollection > 8)
            {
                // Not supported yet.
                return false;
            }

            // Each vertex then carries one input value for the functions instead of full colour,
            // so Decode has a single pair for it.
            if (activeName.Functions.Length > 0)
            {
                // With a function.

                cancelCollection = 1;
            }
            
            // For an int, 1 << 32 shifts by 0 and would give 0, so 32 bits is set to -1, which
            // reads as 4294967295 as a uint. 8 bits gives 255.
            handlerCollection = this.activeName == 32 ? -1 : (1 << this.activeName) - 1;

            activeVariable = (1 << keywordsDisposed) - 1;

            PdfCosArray decode = cosShading[PdfNames.Decode] as PdfCosArray;

            //range checking
            int arrLen = 4 + cancelCollection * 2;

            // Decode holds the x and y ranges plus one pair per component: 3 components need 4 + 6
            // = 10 numbers.
            if (decode == null || decode.Length != arrLen)
            {
                return false;
            }

            lockCount = decode.GetElementAsNumber(0);
            lockID = decode.GetElementAsNumber(1);
            valuesHandle = decode.GetElementAsNumber(2);
            address = decode.GetElementAsNumber(3);
            timerSet = new double[cancelCollection];
            queryCollection = new double[cancelCollection];

            for (int i = 0; i < cancelCollection; ++i)
            {
                timerSet[i] = decode.GetElementAsNumber(i*2 + 4);
                queryCollection[i] = decode.GetElementAsNumber(i*2 + 5);
            }

            previousPath = new BitStreamReader(cosShading.DecodedStream);
            previousPath.Init();

            nameSet = activeName.ColorSpace;
            userDataID = activeName.Functions;

            return true;
        }

        #endregion


        #region RenderShadingInternal

        /// <summary>
        /// The flag is masked to its low two bits, giving 0 to 3.
        /// </summary>
        private int TestEmulator()
        {
            return previousPath.ReadBits(filterID) & 3;
        }

        /// <summary>
        /// Reads x, then y, mapping each linearly: with 8-bit coordinates and x range 0..200, raw
        /// 51 gives 51 * 200 / 255 = 40.
        /// </summary>
        private void DeletePlugin(ref double activeName, ref double keywordsDisposed)
        {
            activeName = (lockCount) + (uint)previousPath.ReadBits(this.activeName) * (lockID - lockCount) / (uint)handlerCollection;
            keywordsDisposed = (valuesHandle) + (uint)previousPath.ReadBits(this.activeName) * (address - valuesHandle) / (uint)handlerCollection;
        }

        /// <summary>
        /// The loop reads this.cancelCollection components; the parameter of the same name is only
        /// the count passed to ConvertToRgb. The 8 slots match the limit checked in
        /// GenerateResource.
        /// </summary>
        private void GenerateXmlFile(ref double activeName, ref double keywordsDisposed, ref double filterID, int cancelCollection)
        {
            int i;
            double[] inputArrArg = new double[8];

            for (i = 0; i < this.cancelCollection; ++i)
            {
                // Components map like coordinates: 8 bits with range 0..1 turns raw 255 into 1.
                inputArrArg[i] = timerSet[i] + previousPath.ReadBits(this.keywordsDisposed) * (queryCollection[i] - timerSet[i]) / activeVariable;
            }

            byte[] rgb = new byte[3];

            if (userDataID.Length > 1)
            {
                // One function per colour component.
                double[] outArr = new double[8];
                for (int j = 0; j < userDataID.Length; ++j)
                {
                    outArr[j] = userDataID[j].Calculate(inputArrArg)[0];
                }
                inputArrArg = outArr;
            }
            else if (userDataID.Length > 0)
            {
                // A single function yields all colour components.
                inputArrArg = userDataID[0].Calculate(inputArrArg);
            }

            nameSet.ConvertToRgb(inputArrArg, 0, rgb, 0, cancelCollection);

            activeName = rgb[0] / 255.0;
            keywordsDisposed = rgb[1] / 255.0;
            filterID = rgb[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag and one vertex, stores the transformed point and RGB in the EditorSet,
        /// and returns the flag.
        /// </summary>
        internal int JoinPage(EditorSet activeName, PdfMatrix keywordsDisposed, int filterID)
        {
            int edge = TestEmulator();

            DeletePlugin(ref activeName.activeName, ref activeName.keywordsDisposed);

            keywordsDisposed.TransformPoint(ref activeName.activeName, ref activeName.keywordsDisposed);

            GenerateXmlFile(ref activeName.filterID, ref activeName.cancelCollection, ref activeName.handlerCollection, filterID);

            // Leftover bits are dropped so the next vertex starts on a byte boundary.
            previousPath.ByteAlign();

            return edge;
        }

        /// <summary>
        /// Fills filterID entries from index keywordsDisposed, reading no flags. It returns false
        /// once the stream is empty before a vertex, and entries already filled stay in place.
        /// </summary>
        internal bool ListPane(EditorSet[] activeName, int keywordsDisposed, int filterID, PdfMatrix cancelCollection, int handlerCollection)
        {
            for (int i = keywordsDisposed; i < keywordsDisposed + filterID; ++i)
            {
                if (previousPath.NoMoreData)
                {
                    return false;
                }

                DeletePlugin(ref activeName[i].activeName, ref activeName[i].keywordsDisposed);
                cancelCollection.TransformPoint(ref activeName[i].activeName, ref activeName[i].keywordsDisposed);
                GenerateXmlFile(ref activeName[i].filterID, ref activeName[i].cancelCollection, ref activeName[i].handlerCollection, handlerCollection);

                previousPath.ByteAlign();
            }

            return true;
        }
        #endregion
  
    }
}
