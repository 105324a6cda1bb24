/*
 * Sampled PDF function (FunctionType 0) whose settings live in the underlying COS stream
 * dictionary: Size, BitsPerSample, Order, Encode, Decode, and the stream bytes as Samples.
 * Calculate builds sampleTable on first use through LoadSampleTable, which decodes every sample to
 * a double between 0 and 1. Each input is clamped to Domain, passed through its Encode pair and
 * clamped to sample-index space. The inputs are then interpolated linearly: one and two dimensions
 * inline, more through the recursive InterpolateSample. Finally each output goes through its
 * Decode pair and is clamped to Range. ListPage collapses a one-input, 8-bit, three-output RGB
 * table into a single luminance channel.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents Sample type of Pdf Function.
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {
        /// <summary>
        /// Samples decoded to the range 0 to 1, stored with the output index varying fastest, then
        /// input dimension 0, then dimension 1, and so on.
        /// </summary>
        double[] sampleTable = null;

        /// <summary>
        /// Wraps an existing dictionary and writes nothing to it.
        /// </summary>
        internal PdfSampleFunction(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {

        }


        /// <summary>
        ///  Initializes a new instance of the PdfSampleFunction class with default values.
        /// </summary>
        public PdfSampleFunction()
        {
            this.DisconnectFile[PdfNames.FunctionType] = new PdfCosNumber(0);
        }


        /// <summary>
        /// Initializes a new instance of the PdfSampleFunction class with the specified values.
        /// </summary>
        /// <param name="size">The size of each input dimension.</param>
        /// <param name="bitsPerSample">The number of bits allotted to each sample entry.</param>
        /// <param name="interpolationMode">The order of interpolation.</param>
        /// <param name="encode">The linear mapping of input values into the domain of the function’s sample table.</param>
        /// <param name="decode">The linear mapping of sample values into the range appropriate for the function’s output values.</param>
        /// <param name="samples">The sample table and how to use the samples.</param>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
            : this()
        {
            // Goes through the property setters. A null size or samples throws
            // ArgumentNullException, while a null encode or decode removes that entry so Calculate
            // uses its defaults.
            this.Size = size;
            this.BitsPerSample = bitsPerSample;
            this.InterpolationMode = interpolationMode;
            this.Encode = encode;
            this.Decode = decode;
            this.Samples = samples;
        }

        /// <summary>
        /// Gets or sets sampling data.
        /// </summary>
        public byte[] Samples
        {
            get
            {
                // Returns the raw stream bytes, while LoadSampleTable reads DecodedStream instead.
                return (this.DisconnectFile as PdfCosStream).Stream;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(132661));
                }
                (this.DisconnectFile as PdfCosStream).Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of samples in each input dimension of the sample table.
        /// </summary>
        public int[] Size
        {
            get
            {
                int[] value = null;
                PdfCosArray cosArray = this.DisconnectFile[PdfNames.Size] as PdfCosArray;
                if (cosArray != null)
                {
                    // Converted to an int array. The result is null when the Size entry is absent.
                    value = cosArray.InsertEmulator();
                }
                return value;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(132676));
                }

                // Stored as a new COS array each time.
                this.DisconnectFile[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of 2 x input dimension entries that shall specify the linear mapping of input 
        /// values into the domain of the function’s sample table. The default is [0 (Size[0] - 1) 0 (Size[1] - 1) ...].
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] value = null;
                PdfCosArray cosArray = this.DisconnectFile[PdfNames.Encode] as PdfCosArray;
                if (cosArray != null)
                {
                    value = cosArray.UnregisterSymbol();
                }
                return value;
            }
            set
            {
                // A null value removes the entry rather than storing an empty array.
                if (value != null)
                {
                    this.DisconnectFile[PdfNames.Encode] = new PdfCosArray(value);
                }
                else
                {
                    this.DisconnectFile[PdfNames.Encode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of 2 x output dimension entries that shall specify the linear mapping of sample values into 
        /// the range appropriate for the function’s output values. The default value is the same as the value of Range.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] value = null;
                PdfCosArray cosArray = this.DisconnectFile[PdfNames.Decode] as PdfCosArray;
                if (cosArray != null)
                {
                    value = cosArray.UnregisterSymbol();
                }
                return value;
            }
            set
            {
                // A null value removes the entry, and Calculate then copies Range in its place.
                if (value != null)
                {
                    this.DisconnectFile[PdfNames.Decode] = new PdfCosArray(value);
                }
                else
                {
                    this.DisconnectFile[PdfNames.Decode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of bits used to represent each sample.
        /// Every sample must have the same number of bits.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                // Reads 0 when the entry is missing. LoadSampleTable's switch has no case for 0.
                return this.DisconnectFile.ChangeConnection(ClientSettings.CloneDirectory(132685), 0);
            }
            set
            {
                this.DisconnectFile[PdfNames.BitsPerSample] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the order of interpolation between samples, for interpolated function.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                // Reads 1 when absent. The setter stores the enum's integer value under Order.
                return (PdfFunctionInterpolationMode)(this.DisconnectFile.ChangeConnection(ClientSettings.CloneDirectory(132714), 1));
            }
            set
            {
                this.DisconnectFile[PdfNames.Order] = new PdfCosNumber((int)value);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // The table is decoded once on the first Calculate call and reused on later calls.
            if (sampleTable == null)
            {
                this.LoadSampleTable();
            }

            // Fixed scratch space for up to 32 input dimensions. Larger input counts are rejected
            // just below.
            int[] x0 = new int[32];
            int[] x1 = new int[32];
            int[] scaleFactors = new int[32];
            double[] edge = new double[32];

            double x;

            int i;

            //Get properties.
            int[] size = this.Size;
            // As used here, DisposeMethod is the input count m and AddOutline the output count n.
            int m = this.DisposeMethod;
            int n = this.AddOutline;
            if (m > x0.Length)
            {
                throw new InvalidDataException();
            }
            double[] outputs = new double[n];
            double[] domain = this.Domain;
            double[] range = this.Range;
            double[] encode = this.Encode;
            //If Encode hasn't been set, use the defaults.
            if (encode == null)
            {
                // The default Encode covers the full index range of each dimension. For example,
                // Size [5] gives [0, 4].
                encode = new double[2 * m];
                for (i = 0; i < m; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = size[i] - 1;
                }
            }
            double[] decode = this.Decode;
            //If Decode hasn't been set, use the defaults.
            if (decode == null)
            {
                // The default Decode copies Range, so Range must hold 2n values.
                decode = new double[2 * n];
                for (i = 0; i < n; i++)
                {
                    decode[2 * i] = range[2 * i];
                    decode[2 * i + 1] = range[2 * i + 1];
                }
            }

            //Encode input into sample table domain.
            for (i = 0; i < m; i++)
            {
                // Clamps the input to its Domain pair. With a domain of [0, 1], an input of 1.3
                // becomes 1.
                x = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];

                // CloneDirectory receives the clamped value, this dimension's Domain pair and its
                // Encode pair.
                x = SymbolResolver.CloneDirectory(x, domain[2 * i], domain[2 * i + 1], encode[2 * i], encode[2 * i + 1]);

                // Clamping to [0, size - 1] keeps the floor and ceiling indexes inside the table.
                x = x > (size[i] - 1) ? (size[i] - 1) : x < 0 ? 0 : x;
                x0[i] = (int)Math.Floor(x);
                // For example, x = 2.4 gives x0 = 2, x1 = 3 and edge 0.4. A whole-number x gives
                // x0 equal to x1 and edge 0.
                x1[i] = (int)Math.Ceiling(x);

                edge[i] = x - x0[i];
            }

            // scaleFactors[i] is the step between neighbouring samples along dimension i. With n =
            // 3 and Size [4, 5, 2], the steps are 3, 12 and 60.
            scaleFactors[0] = n;
            for (i = 1; i < m; i++)
            {
                scaleFactors[i] = scaleFactors[i - 1] * size[i - 1];
            }

            //Linear interpolation.

            for (i = 0; i < n; i++)
            {
                // One input: two neighbouring samples for output i, found at index x * n + i, are
                // blended by edge[0].
                if (m == 1)
                {
                    double value0 = sampleTable[x0[0] * n + i];
                    double value1 = sampleTable[x1[0] * n + i];
                    double result = value0 + (value1 - value0) * edge[0];

                    //Encode output.
                    outputs[i] = SymbolResolver.CloneDirectory(result, 0, 1, decode[2 * i], decode[2 * i + 1]);

                    outputs[i] = outputs[i] > range[2 * i + 1] ? range[2 * i + 1] : outputs[i] < range[2 * i] ? range[2 * i] : outputs[i];
                }
                else if (m == 2)
                {
                    // a and b are the steps for dimensions 0 and 1. The code blends along
                    // dimension 0 on both neighbouring rows of dimension 1, then blends those two
                    // results along dimension 1.
                    int a = n;
                    int b = a * size[0];

                    double value00 = sampleTable[x0[0] * a + x0[1] * b + i];
                    double value10 = sampleTable[x1[0] * a + x0[1] * b + i];
                    double value01 = sampleTable[x0[0] * a + x1[1] * b + i];
                    double value11 = sampleTable[x1[0] * a + x1[1] * b + i];

                    double value0 = value00 + (value10 - value00) * edge[0];
                    double value1 = value01 + (value11 - value01) * edge[0];

                    double result = value0 + (value1 - value0) * edge[1];

                    //Encode output.
                    outputs[i] = SymbolResolver.CloneDirectory(result, 0, 1, decode[2 * i], decode[2 * i + 1]);

                    // The decoded output is clamped to its Range pair, the same as in the other
                    // branches.
                    outputs[i] = outputs[i] > range[2 * i + 1] ? range[2 * i + 1] : outputs[i] < range[2 * i] ? range[2 * i] : outputs[i];
                }
                else
                {
                    //Multilinear interpolation.
                    x = this.InterpolateSample(sampleTable, scaleFactors, x0, x1, edge, m - 1, i);

                    //Encode output.
                    outputs[i] = SymbolResolver.CloneDirectory(x, 0, 1, decode[2 * i], decode[2 * i + 1]);

                    // Every output is clamped to its Range pair whichever interpolation path
                    // produced it.
                    outputs[i] = outputs[i] > range[2 * i + 1] ? range[2 * i + 1] : outputs[i] < range[2 * i] ? range[2 * i] : outputs[i];
                }
            }

            return outputs;
        }

        /// <summary>
        /// Recursive multilinear interpolation. It starts at the highest dimension with offset i,
        /// the output index, and adds x0 or x1 times that dimension's step. At dimension 0 it reads
        /// the two samples; each level then blends its pair by edge of that dimension, so m inputs
        /// read 2^m samples.
        /// </summary>
        double InterpolateSample(double[] sample, int[] scaleFactor, int[] x0, int[] x1, double[] edge, int dimension, int offset)
        {
            double value0, value1;

            int i00 = x0[dimension] * scaleFactor[dimension] + offset;
            int i01 = x1[dimension] * scaleFactor[dimension] + offset;

            if (dimension == 0)
            {
                value0 = sample[i00];
                value1 = sample[i01];
            }
            else
            {
                value0 = this.InterpolateSample(sample, scaleFactor, x0, x1, edge, dimension - 1, i00);
                value1 = this.InterpolateSample(sample, scaleFactor, x0, x1, edge, dimension - 1, i01);
            }

            return value0 + (value1 - value0) * edge[dimension];
        }

        void LoadSampleTable()
        {
            // totalSamples is n times the product of all Size entries. For example, n = 3 and Size
            // [4, 5] gives 60.
            int j = 0;
            long totalSamples = this.AddOutline;
            int m = this.DisposeMethod;
            int[] size = this.Size;
            for (j = 0; j < m; j++)
            {
                // A negative size is rejected. A size of 0 leaves an empty table.
                if (size[j] < 0)
                {
                    throw new InvalidDataException();
                }
                // checked makes an overflowing product throw OverflowException rather than wrap
                // around.
                totalSamples = checked(totalSamples * size[j]);
            }
            // The table is a single array, so more than int.MaxValue entries is rejected.
            if (totalSamples > int.MaxValue)
            {
                throw new InvalidDataException();
            }
            int sampleCount = (int)totalSamples;

            Stream stream = (this.DisconnectFile as PdfCosStream).DecodedStream;
            int bitsPerSample = this.BitsPerSample;
            if (stream.CanSeek)
            {
                // When the stream can seek, the remaining bits must hold every sample. For
                // example, 60 samples at 8 bits need 60 bytes. Max avoids dividing by zero when
                // BitsPerSample is 0. Streams that cannot seek skip this check.
                long availableBits = (stream.Length - stream.Position) * 8;
                if (sampleCount > availableBits / Math.Max(bitsPerSample, 1))
                {
                    throw new InvalidDataException();
                }
            }

            this.sampleTable = new double[sampleCount];
            // The 1-, 2-, 4- and 12-bit cases read through sampleStream, while the 8-, 16-, 24-
            // and 32-bit cases read whole bytes straight from the stream.
            BitStreamReader sampleStream = new BitStreamReader(stream);

            // Declared outside the loop. A BitsPerSample value missing from the switch assigns
            // nothing, so every entry keeps this 0.
            double sample = 0;

            for (j = 0; j < sampleCount; j++)
            {
                switch (bitsPerSample)
                {
                    case 0x01:
                        {
                            // Each case divides by 2^bits - 1 so that the largest code maps to
                            // 1.0. For example, a 4-bit code of 15 gives 1.0 and 8 gives about
                            // 0.533.
                            sample = sampleStream.ReadBits(1);
                        }
                        break;
                    case 0x02:
                        {
                            sample = (double)(sampleStream.ReadBits(2)) / 3;
                        }
                        break;
                    case 0x04:
                        {
                            sample = (double)(sampleStream.ReadBits(4)) / 15;
                        }
                        break;
                    case 0x08:
                        {
                            sample = (double)stream.ReadByte() / 255;
                        }
                        break;
                    case 0x0C:
                        {
                            sample = (double)sampleStream.ReadBits(12) / 4095;
                        }
                        break;
                    case 0x10:
                        {
                            // Two bytes combined with the most significant first. The 24- and
                            // 32-bit cases follow the same order.
                            sample = (double)(uint)((stream.ReadByte() << 8) | stream.ReadByte()) / 65535;
                        }
                        break;
                    case 0x18:
                        {
                            sample = (double)(uint)((stream.ReadByte() << 16) | (stream.ReadByte() << 8) | stream.ReadByte()) / 16777215;
                        }
                        break;
                    case 0x20:
                        {
                            sample = (double)((uint)(stream.ReadByte() << 24) | (uint)(stream.ReadByte() << 16) | (uint)(stream.ReadByte() << 8) | (uint)stream.ReadByte()) / 4294967295;
                        }
                        break;
                }

                this.sampleTable[j] = sample;
            }
        }

        /// <summary>
        /// Collapses three output channels into one using the weights 0.2126, 0.7152 and 0.0722. It
        /// acts only for an RGB color space with a 6-entry Range.
        /// </summary>
        internal override void ListPage(PdfColorSpace colorSpace)
        {
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = this.Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    // Each new Range bound is the weighted sum of the matching bounds of the three
                    // channels. For example, three [0, 1] pairs give [0, 1].
                    newRange[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    newRange[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];

                    double[] decode = this.Decode;
                    double[] newDecode = null;
                    // Decode is converted only when it has exactly 6 entries; otherwise the
                    // existing Decode is left in place.
                    if (decode != null && decode.Length == 6)
                    {
                        newDecode = new double[2];
                        newDecode[0] = 0.2126 * decode[0] + 0.7152 * decode[2] + 0.0722 * decode[4];
                        newDecode[1] = 0.2126 * decode[1] + 0.7152 * decode[3] + 0.0722 * decode[5];
                    }

                    // Only Size[0] is used, so the table is treated as having one input dimension
                    // with an RGB triplet per entry.
                    int size = this.Size[0];
                    byte[] newSampleData = null;
                    byte[] sampleData = this.Samples;
                    // Only 8-bit samples are converted. For any other width the function is left
                    // unchanged, including Range.
                    if (this.BitsPerSample == 8)
                    {
                        newSampleData = new byte[size];
                        for (int i = 0; i < size; i++)
                        {
                            // For example, the triplet 255, 0, 0 gives 54.2, which the byte cast
                            // truncates to 54.
                            newSampleData[i] = (byte)(0.2126 * sampleData[i * 3] + 0.7152 * sampleData[i * 3 + 1] + 0.0722 * sampleData[i * 3 + 2]);
                        }
                    }
                    // Samples, Range and Decode are replaced together only after the samples were
                    // converted, so they stay consistent.
                    if (newSampleData != null)
                    {
                        this.Samples = newSampleData;

                        this.Range = newRange;
                        if (newDecode != null)
                        {
                            this.Decode = newDecode;
                        }
                    }
                }
            }
        }
    }
}
