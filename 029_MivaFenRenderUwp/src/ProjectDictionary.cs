using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Reads mesh shading vertices from the stream; IncreaseXmlFile must succeed before any read.
    /// </summary>
    internal class ProjectDictionary
    {
        private int keywordsToken;
        private int idInitialized;

        private int pathAvailable;
        private int handler;

        private int nodeMap;
        private int wrapperAvailable;

        private double childGenerator;
        private double filterCollection;
        private double optionsList;
        private double rootCategory;


        private double[] messageEnabled;
        private double[] dataLength;

        private PdfColorSpace firstLine;
        private PdfFunction[] previousManager;

        private BitStreamReader previousUri;

        internal ProjectDictionary()
        {
        }

        internal bool RegisterOutline
        {
            get
            {
                return previousUri.NoMoreData;
            }
        }

        internal bool IncreaseXmlFile(GraphicShading keywordsToken)
        {
            var service = keywordsToken.CosShading as PdfCosStream;

            if (service == null)
            {
                return false;
            }

            // BitsPerCoordinate has no usable default here; zero makes setup fail.
            this.keywordsToken = (int)service.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            idInitialized = (int)service.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            pathAvailable = (int)service.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.keywordsToken == 0 || idInitialized == 0)
            {
                return false;
            }

            handler = keywordsToken.ColorSpace.ColorComponentCount;

            if (handler > 8)
            {
                return false;
            }

            // With functions present, each vertex carries a single parametric value instead of
            // full color.
            if (keywordsToken.Functions.Length != 0)
            {
                handler = 1;
            }



            // At 32 bits the shift would wrap, so -1 stands in for the all-ones mask; read as
            // unsigned it is 2^32 - 1.
            nodeMap = (this.keywordsToken == 32) ? -1 : (1 << this.keywordsToken) - 1;
            // Largest component code, e.g. 8 bits gives 255, used to scale codes into the Decode
            // range.
            wrapperAvailable = (1 << idInitialized) - 1;

            var coord = service[PdfNames.Decode] as PdfCosArray;

            // Decode holds x and y ranges plus one range per component, e.g. 3 components need 10
            // numbers.
            if (coord == null || coord.Length != (4 + (handler * 2)))
            {
                return false;
            }

            childGenerator = coord.GetElementAsNumber(0);
            filterCollection = coord.GetElementAsNumber(1);
            optionsList = coord.GetElementAsNumber(2);
            rootCategory = coord.GetElementAsNumber(3);

            messageEnabled = new double[handler];
            dataLength = new double[handler];

            for (int i = 0; i < handler; i++)
            {
                messageEnabled[i] = coord.GetElementAsNumber(i * 2 + 4);
                dataLength[i] = coord.GetElementAsNumber(i * 2 + 5);
            }

            previousUri = new BitStreamReader(service.DecodedStream);
            previousUri.Init();

            firstLine = keywordsToken.ColorSpace;
            previousManager = keywordsToken.Functions;

            return true;
        }

        private int InsertActivity()
        {
            // Only the low two bits are kept, so flags run from 0 to 3.
            return previousUri.ReadBits(pathAvailable) & 3;
        }

        private void CopyDevice(ref double keywordsToken, ref double idInitialized)
        {
            // Maps a code linearly onto the Decode range: 8 bits, range 0 to 10, code 51 gives 2.
            keywordsToken = childGenerator + (((uint)previousUri.ReadBits(this.keywordsToken) * (filterCollection - childGenerator)) / (uint)nodeMap);
            idInitialized = optionsList + (((uint)previousUri.ReadBits(this.keywordsToken) * (rootCategory - optionsList)) / (uint)nodeMap);
        }

        private void FormatMemory(ref double keywordsToken, ref double idInitialized, ref double pathAvailable, int handler)
        {
            // Sized for the eight-component limit checked during setup.
            var components = new double[8];

            for (int i = 0; i < this.handler; i++)
            {
                components[i] = messageEnabled[i] + ((previousUri.ReadBits(this.idInitialized) * (dataLength[i] - messageEnabled[i])) / wrapperAvailable);
            }

            var jumpTrigger = new byte[3];

            // One function gives all components; an array gives one function per component.
            if (previousManager.Length == 1)
            {
                components = previousManager[0].Calculate(components);
            }
            else if (previousManager.Length != 0)
            {
                var input = components;
                components = new double[8];
                for (int i = 0; i < previousManager.Length; i++)
                {
                    components[i] = previousManager[i].Calculate(input)[0];
                }
            }

            // The count passed in comes from the caller, not from the component count read above.
            firstLine.ConvertToRgb(components, 0, jumpTrigger, 0, handler);

            keywordsToken = jumpTrigger[0] / 255.0;
            idInitialized = jumpTrigger[1] / 255.0;
            pathAvailable = jumpTrigger[2] / 255.0;
        }

        /// <summary>
        /// Reads one flagged vertex; returns its edge flag.
        /// </summary>
        internal int EnableControl(TeltanexFactory keywordsToken, PdfMatrix idInitialized, int pathAvailable)
        {
            var requestHelper = InsertActivity();

            CopyDevice(ref keywordsToken.keywordsToken, ref keywordsToken.idInitialized);

            idInitialized.TransformPoint(ref keywordsToken.keywordsToken, ref keywordsToken.idInitialized);

            FormatMemory(ref keywordsToken.pathAvailable, ref keywordsToken.handler, ref keywordsToken.nodeMap, pathAvailable);

            // Every vertex starts on a byte boundary, so leftover bits are skipped.
            previousUri.ByteAlign();
            return requestHelper;
        }

        /// <summary>
        /// Reads unflagged vertices into a run of the array; false when the stream ends early,
        /// leaving later entries unchanged.
        /// </summary>
        internal bool ResolveControl(TeltanexFactory[] keywordsToken, int idInitialized, int pathAvailable, PdfMatrix handler, int nodeMap)
        {
            for (int i = idInitialized; i < idInitialized + pathAvailable; i++)
            {
                if (previousUri.NoMoreData)
                {
                    return false;
                }

                CopyDevice(ref keywordsToken[i].keywordsToken, ref keywordsToken[i].idInitialized);

                handler.TransformPoint(ref keywordsToken[i].keywordsToken, ref keywordsToken[i].idInitialized);

                FormatMemory(ref keywordsToken[i].pathAvailable, ref keywordsToken[i].handler, ref keywordsToken[i].nodeMap, nodeMap);

                previousUri.ByteAlign();
            }

            return true;
        }
    }
}
