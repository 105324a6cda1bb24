/*
 * Converts a three-channel image from its own colour space into an output encoding, one pixel at a
 * time. Each channel's samples are clamped, cropped to their window and mapped through a
 * per-channel input table into the shared channelBuffers. A 3x3 matrix then mixes the three linear
 * values into three output indices. Each index is clamped and looked up in a single output table.
 * The constructor builds both tables and the matrix, so an instance is ready to use once built.
 * Each ListSelection overload relies on the RegisterCondition overload for its sample type.
 */
using System;
namespace MivaFen.Xamarin.Mac
{
    internal class AssistantTree
    {
        /// <summary>
        /// Passed to OptionsQueue.PrintServer to build the output table; the values are the
        /// standard sRGB encoding parameters (exponent 1/2.4, offset 0.055, scale 1.055, linear
        /// threshold 0.0031308, linear slope 12.92).
        /// </summary>
        private const double SrgbInverseGamma = 0.4166666666666667, SrgbOffset = 0.055, SrgbScale = 1.055, SrgbLinearThreshold = 0.0031308, SrgbLinearSlope = 12.92;
        /// <summary>
        /// Set to 0, 1 and 2 by the static constructor; they pick the per-channel scratch buffer
        /// and the per-channel colour space entry.
        /// </summary>
        private static readonly int thirdChannel, secondChannel, firstChannel;
        private readonly int[] maxSampleValues;
        /// <summary>
        /// Holds one array of width*height linear values per channel; it is kept between calls and
        /// replaced only when too small, so every call on this instance writes into the same
        /// arrays.
        /// </summary>
        private double[][] channelBuffers;
        /// <summary>
        /// Built from maxValues[0] only, and used for all three output channels.
        /// </summary>
        private readonly OptionsQueue outputTable;
        /// <summary>
        /// Row-major 3x3 matrix: the entry for row r, column c is at r*3+c, as in the
        /// Matrix00..Matrix22 indices.
        /// </summary>
        private readonly double[] conversionMatrix;
        private const int Matrix00 = 0, Matrix01 = 1, Matrix02 = 2, Matrix10 = 3, Matrix11 = 4, Matrix12 = 5, Matrix20 = 6, Matrix21 = 7, Matrix22 = 8;
        static AssistantTree()
        {
            firstChannel = 0;
            secondChannel = 1;
            thirdChannel = 2;
        }
        /// <summary>
        /// Each table has maxValue+1 entries, so every sample clamped into 0..maxValue is a valid
        /// index.
        /// </summary>
        private readonly NodeStack[] inputTables = new NodeStack[3];
        /// <summary>
        /// The colour space must report BuildActivity 1, otherwise an ArgumentException is thrown;
        /// maxValues needs at least three entries.
        /// </summary>
        internal AssistantTree(TemplateInvoker colorSpace, int[] maxValues)
        {
            if (colorSpace.BuildActivity != 1)
            {
                throw new System.ArgumentException(FileCollection.DetachQueue(517517));
            }
            maxSampleValues = maxValues;
            for (int channel = 0; channel < 3; channel++)
            {
                inputTables[channel] = NodeStack.PrintServer(colorSpace.namesCount[channel], maxValues[channel] + 1);
            }
            conversionMatrix = ToggleXmlFile(colorSpace, maxValues);
            outputTable = OptionsQueue.PrintServer(maxValues[0], maxValues[0], SrgbLinearThreshold, SrgbLinearSlope, SrgbScale, SrgbInverseGamma, SrgbOffset);
        }
        /// <summary>
        /// Fixed 3x3 constants, combined with the colour space's per-channel X, Y and Z values in
        /// ToggleXmlFile.
        /// </summary>
        private const double XyzToRgb00 = 3.1337, XyzToRgb01 = -1.6173, XyzToRgb02 = -0.4907, XyzToRgb10 = -0.9785, XyzToRgb11 = 1.9162, XyzToRgb12 = 0.0334, XyzToRgb20 = 0.072, XyzToRgb21 = -0.229, XyzToRgb22 = 1.4056;
        /// <summary>
        /// Integer-sample path. Width and height come from the first source plane and size the
        /// scratch buffers. Each destination plane is written contiguously from index 0 for
        /// width*height pixels.
        /// </summary>
        internal virtual void ListSelection(QueueOptions[] source, QueueOptions[] destination)
        {
            int[][] sourceData = new int[3][];
            int[][] destinationData = new int[3][];
            int height = source[0].lockHeader;
            int width = source[0].parentManager;
            // Grows the buffers only; a smaller image reuses the larger arrays and leaves their
            // tail untouched.
            if (channelBuffers == null || channelBuffers[0].Length < width * height)
            {
                double[][] buffers = new double[3][];
                for (int channel = 0; channel < 3; channel++)
                {
                    buffers[channel] = new double[width * height];
                }
                channelBuffers = buffers;
            }
            for (int channel = 0; channel < 3; channel++)
            {
                sourceData[channel] = (int[])source[channel].TestStub;
                destinationData[channel] = (int[])destination[channel].TestStub;
                // A missing or too-short destination array is replaced and stored back on the
                // destination, so the caller sees the new array.
                if (destinationData[channel] == null || destinationData[channel].Length < sourceData[channel].Length)
                {
                    destinationData[channel] = new int[sourceData[channel].Length];
                    destination[channel].TestStub = destinationData[channel];
                }
                // Fills this channel's scratch buffer with looked-up linear values for the source
                // window.
                RegisterCondition(source[channel], channelBuffers[channel], maxSampleValues[channel], inputTables[channel]);
            }
            double[] firstInput = channelBuffers[firstChannel];
            double[] secondInput = channelBuffers[secondChannel];
            double[] thirdInput = channelBuffers[thirdChannel];
            int[] firstOutput = destinationData[firstChannel];
            int[] secondOutput = destinationData[secondChannel];
            int[] thirdOutput = destinationData[thirdChannel];
            int[] table = outputTable.lockHeader;
            double firstValue, secondValue, thirdValue;
            int tableIndex;
            int pixel = 0;
            for (int row = 0; row < source[0].lockHeader; row++)
            {
                for (int rowEnd = pixel + source[0].parentManager; pixel < rowEnd; pixel++)
                {
                    firstValue = firstInput[pixel];
                    secondValue = secondInput[pixel];
                    thirdValue = thirdInput[pixel];
                    // Adding 0.5 and casting rounds non-negative results, e.g. 12.6+0.5=13.1 gives
                    // index 13; the cast truncates toward zero, so sums between -1.5 and -0.5 give
                    // 0 rather than a negative index.
                    tableIndex = (int)(conversionMatrix[0] * firstValue + conversionMatrix[1] * secondValue + conversionMatrix[2] * thirdValue + 0.5);
                    // Out-of-range indices take the first or last table entry instead of throwing.
                    if (tableIndex < 0)
                    {
                        firstOutput[pixel] = table[0];
                    }
                    else if (tableIndex >= table.Length)
                    {
                        firstOutput[pixel] = table[table.Length - 1];
                    }
                    else
                    {
                        firstOutput[pixel] = table[tableIndex];
                    }
                    tableIndex = (int)(conversionMatrix[3] * firstValue + conversionMatrix[4] * secondValue + conversionMatrix[5] * thirdValue + 0.5);
                    if (tableIndex < 0)
                    {
                        secondOutput[pixel] = table[0];
                    }
                    else if (tableIndex >= table.Length)
                    {
                        secondOutput[pixel] = table[table.Length - 1];
                    }
                    else
                    {
                        secondOutput[pixel] = table[tableIndex];
                    }
                    tableIndex = (int)(conversionMatrix[6] * firstValue + conversionMatrix[7] * secondValue + conversionMatrix[8] * thirdValue + 0.5);
                    if (tableIndex < 0)
                    {
                        thirdOutput[pixel] = table[0];
                    }
                    else if (tableIndex >= table.Length)
                    {
                        thirdOutput[pixel] = table[table.Length - 1];
                    }
                    else
                    {
                        thirdOutput[pixel] = table[tableIndex];
                    }
                }
            }
        }
        /// <summary>
        /// Same conversion for double-valued planes; the integer table entries are written as
        /// doubles.
        /// </summary>
        internal virtual void ListSelection(AspectSite[] source, AspectSite[] destination)
        {
            double[][] sourceData = new double[3][];
            double[][] destinationData = new double[3][];
            int height = source[0].lockHeader;
            int width = source[0].parentManager;
            if (channelBuffers == null || channelBuffers[0].Length < width * height)
            {
                double[][] buffers = new double[3][];
                for (int channel = 0; channel < 3; channel++)
                {
                    buffers[channel] = new double[width * height];
                }
                channelBuffers = buffers;
            }
            for (int channel = 0; channel < 3; channel++)
            {
                sourceData[channel] = (double[])source[channel].TestStub;
                destinationData[channel] = (double[])destination[channel].TestStub;
                if (destinationData[channel] == null || destinationData[channel].Length < sourceData[channel].Length)
                {
                    destinationData[channel] = new double[sourceData[channel].Length];
                    destination[channel].TestStub = destinationData[channel];
                }
                // The clamp limit is passed as a double so it can be compared directly with the
                // double samples.
                RegisterCondition(source[channel], channelBuffers[channel], (double)maxSampleValues[channel], inputTables[channel]);
            }
            int[] table = outputTable.lockHeader;
            int tableIndex;
            int pixel = 0;
            for (int row = 0; row < source[0].lockHeader; row++)
            {
                for (int rowEnd = pixel + source[0].parentManager; pixel < rowEnd; pixel++)
                {
                    // Reads the scratch buffers directly; the computation is the same as in the
                    // integer overload.
                    tableIndex = (int)(conversionMatrix[0] * channelBuffers[firstChannel][pixel] + conversionMatrix[1] * channelBuffers[secondChannel][pixel] + conversionMatrix[2] * channelBuffers[thirdChannel][pixel] + 0.5);
                    if (tableIndex < 0)
                    {
                        destinationData[0][pixel] = table[0];
                    }
                    else if (tableIndex >= table.Length)
                    {
                        destinationData[0][pixel] = table[table.Length - 1];
                    }
                    else
                    {
                        destinationData[0][pixel] = table[tableIndex];
                    }
                    tableIndex = (int)(conversionMatrix[3] * channelBuffers[firstChannel][pixel] + conversionMatrix[4] * channelBuffers[secondChannel][pixel] + conversionMatrix[5] * channelBuffers[thirdChannel][pixel] + 0.5);
                    if (tableIndex < 0)
                    {
                        destinationData[1][pixel] = table[0];
                    }
                    else if (tableIndex >= table.Length)
                    {
                        destinationData[1][pixel] = table[table.Length - 1];
                    }
                    else
                    {
                        destinationData[1][pixel] = table[tableIndex];
                    }
                    tableIndex = (int)(conversionMatrix[6] * channelBuffers[firstChannel][pixel] + conversionMatrix[7] * channelBuffers[secondChannel][pixel] + conversionMatrix[8] * channelBuffers[thirdChannel][pixel] + 0.5);
                    if (tableIndex < 0)
                    {
                        destinationData[2][pixel] = table[0];
                    }
                    else if (tableIndex >= table.Length)
                    {
                        destinationData[2][pixel] = table[table.Length - 1];
                    }
                    else
                    {
                        destinationData[2][pixel] = table[tableIndex];
                    }
                }
            }
        }
        /// <summary>
        /// Builds the conversion matrix. Row r, column c is maxValues[r] times row r of the fixed
        /// constants applied to channel c's X, Y and Z values. Scaling by maxValues[r] lets the
        /// rounded result be used directly as a table index.
        /// </summary>
        private static double[] ToggleXmlFile(TemplateInvoker colorSpace, int[] maxValues)
        {
            // X, Y and Z for each channel come from that channel's colour space entry, each
            // converted through XmlFileFactory.DetachAssistant.
            double firstX = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[firstChannel].rootData), secondX = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[secondChannel].rootData), thirdX = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[thirdChannel].rootData), firstY = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[firstChannel].managerCache), secondY = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[secondChannel].managerCache), thirdY = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[thirdChannel].managerCache), firstZ = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[firstChannel].pathInitialized), secondZ = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[secondChannel].pathInitialized), thirdZ = XmlFileFactory.DetachAssistant(colorSpace.activeUrl[thirdChannel].pathInitialized);
            return new double[] { maxValues[0] * (XyzToRgb00 * firstX + XyzToRgb01 * firstY + XyzToRgb02 * firstZ), maxValues[0] * (XyzToRgb00 * secondX + XyzToRgb01 * secondY + XyzToRgb02 * secondZ), maxValues[0] * (XyzToRgb00 * thirdX + XyzToRgb01 * thirdY + XyzToRgb02 * thirdZ), maxValues[1] * (XyzToRgb10 * firstX + XyzToRgb11 * firstY + XyzToRgb12 * firstZ), maxValues[1] * (XyzToRgb10 * secondX + XyzToRgb11 * secondY + XyzToRgb12 * secondZ), maxValues[1] * (XyzToRgb10 * thirdX + XyzToRgb11 * thirdY + XyzToRgb12 * thirdZ), maxValues[2] * (XyzToRgb20 * firstX + XyzToRgb21 * firstY + XyzToRgb22 * firstZ), maxValues[2] * (XyzToRgb20 * secondX + XyzToRgb21 * secondY + XyzToRgb22 * secondZ), maxValues[2] * (XyzToRgb20 * thirdX + XyzToRgb21 * thirdY + XyzToRgb22 * thirdZ) };
        }
        /// <summary>
        /// Copies a window of integer samples into a contiguous buffer: rows
        /// variableCount..variableCount+lockHeader, columns nextWindow..nextWindow+parentManager.
        /// Each sample is replaced by its input-table value.
        /// </summary>
        private static void RegisterCondition(QueueOptions source, double[] destination, int maxValue, NodeStack table)
        {
            int value, position = 0;
            int[] samples = (int[])source.TestStub;
            double[] values = table.lockHeader;
            for (int row = source.variableCount; row < source.variableCount + source.lockHeader; row++)
            {
                for (int column = source.nextWindow; column < source.nextWindow + source.parentManager; column++)
                {
                    // logHandle is the start offset and namesCount the row stride; e.g. logHandle
                    // 10, namesCount 100, variableCount 2, nextWindow 3, row 4, column 5 gives
                    // 10+2*100+2=212.
                    int index = source.logHandle + (row - source.variableCount) * source.namesCount + (column - source.nextWindow);
                    // Clamps to 0..maxValue so the table lookup cannot go out of range.
                    if (samples[index] > maxValue)
                    {
                        value = maxValue;
                    }
                    else if (samples[index] < 0)
                    {
                        value = 0;
                    }
                    else
                    {
                        value = samples[index];
                    }
                    destination[position++] = values[value];
                }
            }
        }
        /// <summary>
        /// Double-sample version of the window copy, with the same indexing and clamping.
        /// </summary>
        private static void RegisterCondition(AspectSite source, double[] destination, double maxValue, NodeStack table)
        {
            int position = 0;
            double value;
            double[] samples = (double[])source.TestStub;
            double[] values = table.lockHeader;
            for (int row = source.variableCount; row < source.variableCount + source.lockHeader; row++)
            {
                for (int column = source.nextWindow; column < source.nextWindow + source.parentManager; column++)
                {
                    int index = source.logHandle + (row - source.variableCount) * source.namesCount + (column - source.nextWindow);
                    if (samples[index] > maxValue)
                    {
                        value = maxValue;
                    }
                    else if (samples[index] < 0d)
                    {
                        value = 0d;
                    }
                    else
                    {
                        value = samples[index];
                    }
                    // Truncates the clamped sample to pick the table entry, e.g. 3.7 uses entry 3.
                    destination[position++] = values[(int)value];
                }
            }
        }
    }
}
