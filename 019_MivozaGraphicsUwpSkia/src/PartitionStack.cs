/*
 * Decodes packed vertices from a stream-based shading into MenuTable entries, each holding a
 * transformed position and RGB values from 0 to 1. SelectCommand must succeed first: it reads the
 * bit widths and the Decode array and creates the BitStreamReader that all the other members
 * share. ResolveNetwork reads one vertex that begins with a flag, DisconnectFunction reads a run
 * of vertices without flags, and InsertDialog reports when the data has run out. Coordinates are
 * scaled linearly into the Decode bounds and then transformed by the matrix. Color components are
 * decoded, optionally passed through the shading functions, and then converted to RGB.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class PartitionStack
    {
        private int bitsPerCoordinate = 0;
        private int bitsPerComponent = 0;
        private int bitsPerFlag = 0;
        private int componentCount = 0;
        private int coordinateRange = 0;
        private int componentRange = 0;

        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;

        private double[] componentMin;
        private double[] componentMax;
        private PdfColorSpace colorSpace;
        private PdfFunction[] functions;
        private BitStreamReader reader;

        /// <summary>
        /// Reports true once the reader has no data left. It depends on a successful SelectCommand,
        /// because that is where the reader is created.
        /// </summary>
        internal bool InsertDialog
        {
            get { return reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false, without creating the reader, when the shading is not a stream, a bit
        /// width is zero, there are more than 8 components, or the Decode array has the wrong
        /// length.
        /// </summary>
        internal bool SelectCommand(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = (int)shading.ColorSpace.ColorComponentCount;

            if (componentCount > 8)
            {
                // we don't support more than 8 color components
                return false;
            }

            // When functions are present, each vertex carries a single parametric value, so only
            // one component range is decoded.
            if (shading.Functions.Length != 0)
            {
                componentCount = 1;
            }

            // For a 32-bit width the shift would overflow, so -1 is used; ShowDrive casts it to
            // uint, giving 0xFFFFFFFF. An 8-bit width gives 255.
            coordinateRange = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            componentRange = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;

            // For example, RGB without functions needs 4+3*2=10 entries, and with functions it
            // needs 4+2=6.
            if (decodeArray == null || decodeArray.Length != 4 + (componentCount * 2))
            {
                return false;
            }

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;
            return true;
        }

        /// <summary>
        /// Reads BitsPerFlag bits and keeps only the low two.
        /// </summary>
        private int AddTeltanex()
        {
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        /// <summary>
        /// For example, with 8-bit coordinates and an x range of 0 to 100, a raw value of 255 gives
        /// 100 and a raw value of 51 gives 20.
        /// </summary>
        private void ShowDrive(ref double x, ref double y)
        {
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateRange);
            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateRange);
        }

        /// <summary>
        /// pOut holds 8 slots, matching the 8-component limit enforced in SelectCommand. For
        /// example, with 8-bit components and a range of 0 to 1, a raw value of 128 gives about
        /// 0.502. When there are several functions, each receives the same input and supplies its
        /// first output. The converted bytes are divided by 255 to give 0 to 1.
        /// </summary>
        private void OpenDockingPane(ref double r, ref double g, ref double b, int count)
        {
            double[] pOut = new double[8];
            int i;

            for (i = 0; i < componentCount; i++)
            {
                pOut[i] = componentMin[i] + (reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / componentRange);
            }

            byte[] cOut = new byte[3];

            if (functions.Length != 0)
            {
                if (functions.Length == 1)
                {
                    pOut = functions[0].Calculate(pOut);
                }
                else
                {
                    double[] pIn = pOut;
                    pOut = new double[8];

                    for (i = 0; i < functions.Length && i < pOut.Length; i++)
                    {
                        pOut[i] = functions[i].Calculate(pIn)[0];
                    }
                }
            }

            colorSpace.ConvertToRgb(pOut, 0, cOut, 0, count);

            r = cOut[0] / 255d;
            g = cOut[1] / 255d;
            b = cOut[2] / 255d;
        }

        /// <summary>
        /// Reads the flag first, then the position and color. The reader is then aligned to the
        /// next byte, so every vertex starts on a whole byte. The flag is returned to the caller.
        /// </summary>
        internal int ResolveNetwork(MenuTable item, PdfMatrix matrix, int count)
        {
            int flag = AddTeltanex();

            ShowDrive(ref item.x, ref item.y);
            matrix.TransformPoint(ref item.x, ref item.y);

            OpenDockingPane(ref item.red, ref item.green, ref item.blue, count);
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills dttValues from offset to offset+count with vertices that have no flag, aligning to
        /// a byte after each one. If the data runs out before a vertex, it returns false and keeps
        /// the entries already filled. The entries must already exist.
        /// </summary>
        internal bool DisconnectFunction(MenuTable[] dttValues, int offset, int count, PdfMatrix matrix, int dttCount)
        {
            for (int i = offset; i < offset + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ShowDrive(ref dttValues[i].x, ref dttValues[i].y);
                matrix.TransformPoint(ref dttValues[i].x, ref dttValues[i].y);

                OpenDockingPane(ref dttValues[i].red, ref dttValues[i].green, ref dttValues[i].blue, dttCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}
