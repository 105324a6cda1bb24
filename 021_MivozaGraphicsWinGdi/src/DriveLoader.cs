/*
 * Decodes the vertex data of a PDF mesh shading stream into WindowSet records. SelectView must
 * succeed first: it reads the bit widths and the Decode ranges from the stream dictionary and
 * opens a bit reader over the decoded data. GenerateResource then reads one flagged vertex, and
 * EnablePlugin reads a run of vertices without flags. Each vertex read takes its coordinates from
 * the stream, scales them to the Decode range, transforms them by the given matrix and converts
 * its colour to RGB in the range 0 to 1.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    using System;

    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    using ColorComponent = System.Byte;

    internal class DriveLoader
    {
        /// <summary>
        /// Bits per coordinate, component and flag, then colour values per vertex, then the largest
        /// coordinate code and the largest component code.
        /// </summary>
        private int outputToken;
        private int idInstance;
        private int valuesEnabled;
        private int rootUrl;
        private int firstPath;
        private int variableCount;

        /// <summary>
        /// Coordinate ranges from Decode: x minimum, x maximum, y minimum, y maximum.
        /// </summary>
        private double idSet;
        private double captionID;
        private double syncObject;
        private double valuesInitialized;

        /// <summary>
        /// Minimum and maximum for each colour value, from Decode entries 4 onward.
        /// </summary>
        private double[] syncObjectCollection;
        private double[] valuesCollection;

        private MivaFen.Graphics.PdfColorSpace nextFilter;
        private MivaFen.PdfFunctions.PdfFunction[] currentReason;

        private BitStreamReader userDataCount;

        internal DriveLoader()
        {
        }

        internal bool OrderPartition
        {
            get
            {
                return userDataCount.NoMoreData;
            }
        }

        internal bool SelectView(MivaFen.Rendering.Core.GraphicShading outputToken)
        {
            PdfCosStream stream = outputToken.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, and the check below then rejects the
            // stream.
            this.outputToken = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0d);
            idInstance = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10d);
            valuesEnabled = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1d);

            if (this.outputToken == 0 || idInstance == 0)
            {
                return false;
            }

            rootUrl = outputToken.ColorSpace.ColorComponentCount;

            if (rootUrl > 8) // max supported 8 components
            {
                return false;
            }

            if (outputToken.Functions.Length > 0)
            {
                // With functions there is one parametric value per vertex instead of one value per
                // colour component.
                rootUrl = 1;
            }

            // In C# a shift count of 32 is taken as 0, so 1 << 32 gives 1 and the code would be 0.
            // Using -1 instead yields 0xFFFFFFFF when it is cast to uint later. For 8 bits the
            // code is 255.
            firstPath = this.outputToken == 32 ? -1 : (1 << this.outputToken) - 1;
            variableCount = (1 << idInstance) - 1;

            PdfCosArray decode = stream[MivaFen.Core.PdfNames.Decode] as PdfCosArray;

            // Four coordinate bounds plus a pair per colour value. For example, 3 components need
            // 10 entries and a function-based shading needs 6.
            if ((decode == null) || (decode.Length != (4 + (rootUrl * 2))))
            {
                return false;
            }

            idSet = decode.GetElementAsNumber(0);
            captionID = decode.GetElementAsNumber(1);
            syncObject = decode.GetElementAsNumber(2);
            valuesInitialized = decode.GetElementAsNumber(3);

            syncObjectCollection = new double[rootUrl];
            valuesCollection = new double[rootUrl];

            for (int i = 0; i < rootUrl; ++i)
            {
                syncObjectCollection[i] = decode.GetElementAsNumber(i * 2 + 4);
                valuesCollection[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            userDataCount = new BitStreamReader(stream.DecodedStream);
            userDataCount.Init();

            nextFilter = outputToken.ColorSpace;
            currentReason = outputToken.Functions;

            return true;
        }

        private int JoinDialog()
        {
            // Only the two low bits of the flag are kept, so the result is 0 to 3.
            return userDataCount.ReadBits(valuesEnabled) & 3;
        }

        private void DeployMemory(ref double outputToken, ref double idInstance)
        {
            // Maps the raw code linearly onto the Decode range. With 8 bits and x from 0 to 100, a
            // code of 51 gives 51 × 100 / 255 = 20.
            outputToken = idSet + (double)(uint)userDataCount.ReadBits(this.outputToken) * (captionID - idSet) / (double)(uint)firstPath;
            idInstance = syncObject + (double)(uint)userDataCount.ReadBits(this.outputToken) * (valuesInitialized - syncObject) / (double)(uint)firstPath;
        }

        /// <summary>
        /// The loop uses the field this.rootUrl. The parameter of the same name is only handed to
        /// ConvertToRgb as the component count.
        /// </summary>
        private void QuoteMenu(ref double outputToken, ref double idInstance, ref double valuesEnabled, int rootUrl)
        {
            int index;
            // Sized 8 to match the 8-component limit enforced in SelectView.
            double[] components = new double[8];

            for (index = 0; index < this.rootUrl; ++index)
            {
                components[index] = syncObjectCollection[index] + (double)userDataCount.ReadBits(this.idInstance) * (valuesCollection[index] - syncObjectCollection[index]) / (double)variableCount;
            }

            ColorComponent[] rgbValue = new ColorComponent[3];

            if (currentReason.Length == 1)
            {
                // A single function maps the decoded value to all colour components.
                components = currentReason[0].Calculate(components);
            }
            else if (currentReason.Length > 1)
            {
                // One function per colour component, each applied to the decoded value.
                double[] outputs = new double[8];
                for (int f = 0; f < currentReason.Length; ++f)
                {
                    // Each function contributes only its first output, which becomes one colour
                    // component.
                    outputs[f] = currentReason[f].Calculate(components)[0];
                }
                components = outputs;
            }
            nextFilter.ConvertToRgb(components, 0, rgbValue, 0, rootUrl);

            // ConvertToRgb yields bytes from 0 to 255, which are scaled to the range 0 to 1.
            outputToken = rgbValue[0] / 255.0;
            idInstance = rgbValue[1] / 255.0;
            valuesEnabled = rgbValue[2] / 255.0;
        }

        /// <summary>
        /// Reads one complete vertex into outputToken: flag, position, then colour. It returns the
        /// flag so that the caller can decide how the vertex joins earlier ones.
        /// </summary>
        internal int GenerateResource(WindowSet outputToken, PdfMatrix idInstance, int valuesEnabled)
        {
            int index = JoinDialog();

            DeployMemory(ref outputToken.outputToken, ref outputToken.idInstance);
            idInstance.TransformPoint(ref outputToken.outputToken, ref outputToken.idInstance);
            QuoteMenu(ref outputToken.valuesEnabled, ref outputToken.rootUrl, ref outputToken.firstPath, valuesEnabled);

            // Each vertex record starts on a byte boundary, so the leftover bits of this one are
            // skipped.
            userDataCount.ByteAlign();

            return index;
        }

        /// <summary>
        /// Fills valuesEnabled existing WindowSet entries, starting at index idInstance, with
        /// vertices that carry no flag. It returns false as soon as the data runs out; entries read
        /// before that point keep their new values.
        /// </summary>
        internal bool EnablePlugin(WindowSet[] outputToken, int idInstance, int valuesEnabled, PdfMatrix rootUrl, int firstPath)
        {
            for (int index = idInstance; index < (idInstance + valuesEnabled); ++index)
            {
                if (userDataCount.NoMoreData)
                {
                    return false;
                }

                DeployMemory(ref outputToken[index].outputToken, ref outputToken[index].idInstance);
                rootUrl.TransformPoint(ref outputToken[index].outputToken, ref outputToken[index].idInstance);
                QuoteMenu(ref outputToken[index].valuesEnabled, ref outputToken[index].rootUrl, ref outputToken[index].firstPath, firstPath);

                userDataCount.ByteAlign();
            }

            return true;
        }
    }
}
