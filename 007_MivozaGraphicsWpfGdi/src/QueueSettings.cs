using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Reads mesh-shading vertices from a shading stream; ListAssembly must return true before any
    /// other method is called.
    /// </summary>
    class QueueSettings
    {
        #region Fields

        private Int32 bitsPerCoordinate;
        private Int32 bitsPerComponent;
        private Int32 bitsPerFlag;
        private Int32 componentCount;
        private Int32 maxCoordinateValue;
        private Int32 maxComponentValue;
        private Double minX;
        private Double maxX;
        private Double minY;
        private Double maxY;

        private Double[] minComponents;
        private Double[] maxComponents;

        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;

        private BitStreamReader reader;

        #endregion

        #region Constructors

        internal QueueSettings()
        {
        }

        #endregion

        #region Properties

        internal Boolean LoadPackage { get { return reader.NoMoreData; } }

        #endregion

        #region Methods

        internal Boolean ListAssembly(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
            {
                return false;
            }
            bitsPerCoordinate = (Int32)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (Int32)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (Int32)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // There is no usable default for BitsPerCoordinate, so the stream is rejected if the
            // key is missing or zero.
            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed buffer of 8 slots, so colour spaces with more
            // components are rejected.
            if (componentCount > 8)
            {
                return false;
            }

            // With a function, each vertex carries one parametric value, which the function turns
            // into colour components.
            if (shading.Functions.Length > 0)
            {
                componentCount = 1;
            }

            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            // For 8 bits this gives 255, so a raw value of 255 decodes to the top of the Decode
            // range.
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;
            // Decode holds the x pair, the y pair, then one min/max pair per component. For
            // example, 3 components need 10 numbers.
            if (decodeArray == null || decodeArray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            minX = decodeArray.GetElementAsNumber(0);
            maxX = decodeArray.GetElementAsNumber(1);
            minY = decodeArray.GetElementAsNumber(2);
            maxY = decodeArray.GetElementAsNumber(3);

            minComponents = new Double[componentCount];
            maxComponents = new Double[componentCount];

            for (Int32 i = 0; i < componentCount; i++)
            {
                minComponents[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                maxComponents[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);

            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }
        private Int32 ReadFlag()
        {
            Int32 flag = reader.ReadBits(bitsPerFlag);
            return flag & 3; //first 2 bits used only
        }
        private void ReadCoordinates(ref Double x, ref Double y)
        {
            // This is a linear map: raw 0 gives minX and the raw maximum gives maxX. With 8 bits,
            // Decode [0 100] and raw 51, x is 20.
            x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
            y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
        }
        private void ReadColor(ref Double red, ref Double green, ref Double blue, Int32 colorCount)
        {
            Int32 i;
            Double[] components = new Double[8];

            for (i = 0; i < componentCount; i++)
            {
                components[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
            }

            Byte[] rgb = new Byte[3] { 0, 0, 0 };
            if(functions.Length > 0)
            {
                // Only the last function is applied, and its output replaces the decoded
                // components.
                components = functions[functions.Length - 1].Calculate(components);
            }

            colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
            // ConvertToRgb gives bytes from 0 to 255, which are scaled here to 0 to 1.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }
        internal Int32 EditTemplate(ServerLayout vertex, PdfMatrix matrix, Int32 colorCount)
        {
            // The stream order is flag, coordinates, colour. Each vertex then starts on a byte
            // boundary, so ByteAlign must follow the colour.
            Int32 flag = ReadFlag();
            ReadCoordinates(ref vertex.windowToken, ref vertex.childAddress);
            matrix.TransformPoint(ref vertex.windowToken, ref vertex.childAddress);

            ReadColor(ref vertex.nodeList, ref vertex.lockCollection, ref vertex.versionAvailable, colorCount);
            reader.ByteAlign();
            return flag;
        }
        internal Boolean ReduceSymbol(ServerLayout[] vertices, Int32 start, Int32 count, PdfMatrix matrix, Int32 colorCount)
        {
            // Reads count vertices that carry no flag. vertices must have at least start + count
            // entries. If the data runs out, it returns false and later entries are left
            // unchanged.
            for (Int32 i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }
                ReadCoordinates(ref vertices[i].windowToken, ref vertices[i].childAddress);
                matrix.TransformPoint(ref vertices[i].windowToken, ref vertices[i].childAddress);
                ReadColor(ref vertices[i].nodeList, ref vertices[i].lockCollection, ref vertices[i].versionAvailable, colorCount);
                reader.ByteAlign();
            }
            return true;
        }
        #endregion
    }
}
