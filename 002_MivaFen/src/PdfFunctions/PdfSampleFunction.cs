/*
 * Implements a sampled PDF function, type 0. The sample table is the stream body of the function's
 * dictionary, and Size, BitsPerSample, Order, Encode and Decode are entries in that dictionary.
 * Calculate decodes the stream into samplesCache through LoadSamples the first time it runs,
 * scaling each sample into 0..1. It then clamps each input to Domain, maps it through Encode onto
 * sample coordinates and interpolates linearly between neighbouring samples. One or two inputs are
 * handled inline, and more go through InterpolateSamples. The result is mapped through Decode and
 * clamped to Range. ConvertToGray turns an RGB output into one gray output and clears the cache.
 */
namespace MivaFen.PdfFunctions
{
    using System;
    using System.ComponentModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.NetCore;

    /// <summary>
    /// Represents sample function.
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {
        /// <summary>
        /// Decoded samples in 0..1. The output index varies fastest, then the first input
        /// dimension, then the next. The cache is null until the first Calculate and is reset by
        /// ConvertToGray.
        /// </summary>
        private double[] samplesCache;

        /// <summary>
        /// Initializes a new instance of the PdfSampleFunction class base on the specified dictionary object.
        /// </summary>
        /// <param name="dictionary">PdfCosDictionary object.</param>
        internal PdfSampleFunction(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfSampleFunction class.
        /// </summary>
        public PdfSampleFunction()
        {
            // default function type value
            this.CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(0);
        }

        /// <summary>
        /// Initializes a new instance of the PdfSampleFunction class with specified sampled function parameters.
        /// </summary>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples) : this()
        {
            this.Size = size;
            this.BitsPerSample = bitsPerSample;
            this.InterpolationMode = interpolationMode;
            this.Encode = encode;
            this.Decode = decode;
            this.Samples = samples;
        }

        /// <summary>
        /// Gets or sets samples of sample function.
        /// </summary>
        public byte[] Samples
        {
            get
            {
                // The getter returns the stream's Stream bytes, while LoadSamples reads
                // DecodedStream. Both cast CosDictionary to PdfCosStream.
                return ((PdfCosStream)this.CosDictionary).Stream;
            }

            set
            {
                // Null is rejected. Assigning new bytes does not clear samplesCache; ConvertToGray
                // clears the cache itself after it replaces the samples.
                if (value == null)
                {
                    throw new ArgumentNullException("Samples");
                }

                ((PdfCosStream)this.CosDictionary).Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets size of sample function.
        /// </summary>
        public int[] Size
        {
            get
            {
                // Returns null when Size is missing; Calculate and LoadSamples throw
                // InvalidDataException in that case.
                int[] result = null;
                PdfCosArray array = this.CosDictionary[PdfNames.Size] as PdfCosArray;
                if (array != null)
                {
                    result = array.ToIntArray();
                }

                return result;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Size");
                }

                // Size is required, so null throws here, whereas a null Encode or Decode only sets
                // its entry to null.
                this.CosDictionary[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets encode of sample function.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] result = null;
                PdfCosArray array = this.CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }

            set
            {
                // Null clears the entry, and Calculate then builds its default encode of [0,
                // Size-1] for each input.
                if (value != null)
                {
                    this.CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
                }
                else
                {
                    this.CosDictionary[PdfNames.Encode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets decode of sample function.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] result = null;
                PdfCosArray array = this.CosDictionary[PdfNames.Decode] as PdfCosArray;
                if (array != null)
                {
                    result = array.ToDoubleArray();
                }

                return result;
            }

            set
            {
                // Null clears the entry, and Calculate then decodes straight onto Range.
                if (value != null)
                {
                    this.CosDictionary[PdfNames.Decode] = new PdfCosArray(value);
                }
                else
                {
                    this.CosDictionary[PdfNames.Decode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets bits per sample of sample function.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                // A missing entry gives 0. LoadSamples then skips its length check, and because no
                // switch case matches, every sample is left at 0; the same happens for any width
                // other than 1, 2, 4, 8, 12, 16, 24 or 32.
                return this.CosDictionary.GetKeyValueAsInteger("/BitsPerSample", 0);
            }

            set
            {
                this.CosDictionary[PdfNames.BitsPerSample] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets interpolation order of sample function.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                // A missing /Order is read as 1.
                return (PdfFunctionInterpolationMode)this.CosDictionary.GetKeyValueAsInteger("/Order", 1);
            }

            set
            {
                this.CosDictionary[PdfNames.Order] = new PdfCosNumber((int)value);
            }
        }

        /// <summary>
        /// Represents method to calculate values of sample function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // Samples are decoded once and reused by later calls until ConvertToGray resets the
            // cache.
            if (this.samplesCache == null)
            {
                this.LoadSamples();
            }

            // The scratch arrays allow up to 32 inputs; more than 32 inputs throw just below.
            int[] c0 = new int[32];
            int[] c1 = new int[32];
            int[] fs = new int[32];
            double[] e = new double[32];
            int[] size = this.Size;
            int m = this.InputCount;
            int n = this.OutputCount;
            if (m > c0.Length || size == null || size.Length < m)
            {
                throw new System.IO.InvalidDataException("Sample function size does not match its input dimensions.");
            }

            double[] result = new double[n];
            double[] domain = this.Domain;
            double[] range = this.Range;
            double[] encode = this.Encode;
            int i;
            // The default encode maps each input's domain onto the full index range, for example
            // Size 5 gives [0, 4].
            if (encode == null)
            {
                encode = new double[2 * m];
                for (i = 0; i < m; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = size[i] - 1;
                }
            }

            double[] decode = this.Decode;
            // The default decode copies Range, so a sample of 0 maps to the low end of Range and 1
            // maps to the high end.
            if (decode == null)
            {
                decode = new double[2 * n];
                for (i = 0; i < n; i++)
                {
                    decode[2 * i] = range[2 * i];
                    decode[2 * i + 1] = range[2 * i + 1];
                }
            }

            for (i = 0; i < m; i++)
            {
                double valueTemp;
                valueTemp = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];
                // Maps the clamped input from its domain interval onto its encode interval. For
                // example, domain [0,1], encode [0,4] and input 0.6 give 2.4, so c0 is 2, c1 is 3
                // and e is 0.4.
                valueTemp = MathHelper.Interpolate(valueTemp, domain[2 * i], domain[2 * i + 1], encode[2 * i], encode[2 * i + 1]);
                // Clamping keeps both neighbour indices inside 0..Size-1. When the value is a
                // whole number, c0 equals c1 and e is 0.
                valueTemp = valueTemp > size[i] - 1 ? size[i] - 1 : valueTemp < 0 ? 0 : valueTemp;
                c0[i] = (int)System.Math.Floor(valueTemp);
                c1[i] = (int)System.Math.Ceiling(valueTemp);
                e[i] = valueTemp - c0[i];
            }

            // fs holds the stride of each input dimension in samplesCache. Dimension 0 steps over
            // n outputs, and each later stride is the previous one times that dimension's size;
            // for example n=3 and Size [4,5] give fs [3,12].
            fs[0] = n;
            for (i = 1; i < m; i++)
            {
                fs[i] = fs[i - 1] * size[i - 1];
            }

            for (i = 0; i < n; i++)
            {
                if (m == 1)
                {
                    double value0, value1;
                    // With one input, output i of sample point c sits at c*n+i.
                    value0 = this.samplesCache[c0[0] * n + i];
                    value1 = this.samplesCache[c1[0] * n + i];
                    double value;
                    value = value0 + ((value1 - value0) * e[0]);
                    result[i] = MathHelper.Interpolate(value, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    result[i] = result[i] > range[2 * i + 1] ? range[2 * i + 1] : result[i] < range[2 * i] ? range[2 * i] : result[i];                    
                }
                else if (m == 2)
                {
                    int size0 = n;
                    int size1 = size0 * size[0];
                    double value00, value01, value10, value11;

                    // Bilinear interpolation: blend along dimension 0 on the c0[1] row and on the
                    // c1[1] row, then blend those two along dimension 1 with e[1]. size0 and size1
                    // are the same strides as fs[0] and fs[1].
                    value00 = this.samplesCache[c0[0] * size0 + c0[1] * size1 + i];
                    value01 = this.samplesCache[c1[0] * size0 + c0[1] * size1 + i];
                    value10 = this.samplesCache[c0[0] * size0 + c1[1] * size1 + i];
                    value11 = this.samplesCache[c1[0] * size0 + c1[1] * size1 + i];

                    double value0;
                    double value1;
                    double value;
                    value0 = value00 + ((value01 - value00) * e[0]);
                    value1 = value10 + ((value11 - value10) * e[0]);
                    value = value0 + ((value1 - value0) * e[1]);
                    result[i] = MathHelper.Interpolate(value, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    result[i] = result[i] > range[2 * i + 1] ? range[2 * i + 1] : result[i] < range[2 * i] ? range[2 * i] : result[i];
                }
                else
                {
                    double value;
                    // Starts the recursion at the highest input dimension and passes output i as
                    // the starting offset.
                    value = this.InterpolateSamples(this.samplesCache, fs, c0, c1, e, m - 1, i);
                    // The interpolated value in 0..1 is mapped through this output's decode pair
                    // and then clamped to Range.
                    result[i] = MathHelper.Interpolate(value, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    result[i] = result[i] > range[2 * i + 1] ? range[2 * i + 1] : result[i] < range[2 * i] ? range[2 * i] : result[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the low or high index times the stride for this dimension to the offset, then
        /// recurses one dimension lower. At dimension 0 it reads the two samples directly, so m
        /// inputs cost 2^m sample reads, blended pairwise with each dimension's fraction.
        /// </summary>
        private double InterpolateSamples(double[] samples, int[] strides, int[] lowIndices, int[] highIndices, double[] fractions, int dimension, int offset)
        {
            int length0;
            int length1;
            length0 = lowIndices[dimension] * strides[dimension] + offset;
            length1 = highIndices[dimension] * strides[dimension] + offset;
            double value0;
            double value1;
            if (dimension == 0)
            {
                value0 = samples[length0];
                value1 = samples[length1];
            }
            else
            {
                value0 = this.InterpolateSamples(samples, strides, lowIndices, highIndices, fractions, dimension - 1, length0);
                value1 = this.InterpolateSamples(samples, strides, lowIndices, highIndices, fractions, dimension - 1, length1);
            }

            return value0 + ((value1 - value0) * fractions[dimension]);
        }

        private void LoadSamples()
        {
            int i = 0;
            int length = this.OutputCount;
            int m = this.InputCount;
            int[] size = this.Size;
            // Checks that the input count is within 0..32, there is at least one output and Size
            // covers every input, before any allocation.
            if (m < 0 || m > 32 || length <= 0 || size == null || size.Length < m)
            {
                throw new System.IO.InvalidDataException("Sample function size does not match its input dimensions.");
            }

            // The count is built as a long so that overflow past int.MaxValue is caught; for
            // example, 3 outputs and Size [256,256] give 196608 samples.
            long total = length;
            for (i = 0; i < m; i++)
            {
                if (size[i] <= 0)
                {
                    throw new System.IO.InvalidDataException("Sample function size is invalid.");
                }

                total *= size[i];
                if (total > int.MaxValue)
                {
                    throw new System.IO.InvalidDataException("Sample function size is too large.");
                }
            }

            length = (int)total;
            System.IO.Stream stream = ((PdfCosStream)this.CosDictionary).DecodedStream;
            int bps = this.BitsPerSample;
            // Only seekable streams are checked; the data is rejected if the remaining bits are
            // fewer than the sample count times bps.
            if (stream.CanSeek && bps > 0 && total * bps > (stream.Length - stream.Position) * 8)
            {
                throw new System.IO.InvalidDataException("Sample function data is shorter than its size requires.");
            }

            this.samplesCache = new double[length];
            // Widths 8, 16, 24 and 32 read whole bytes straight from the stream, and the others
            // read through r. Because bps stays fixed for the whole loop, the two kinds of read
            // never mix.
            BitStreamReader r = new BitStreamReader(stream);
            double value = 0;
            for (i = 0; i < length; i++)
            {
                switch (bps)
                {
                    case 1:
                        value = r.ReadBits(1);
                        break;
                    case 2:
                        // Each code is divided by its largest value, 2^bps-1, so samples fall in
                        // 0..1; for example, a 4-bit code of 12 gives 12/15 = 0.8.
                        value = r.ReadBits(2) / 3.0;
                        break;
                    case 4:
                        value = r.ReadBits(4) / 15.0;
                        break;
                    case 8:
                        value = stream.ReadByte() / 255.0;
                        break;
                    case 12:
                        value = r.ReadBits(12) / 4095.0;
                        break;
                    case 16:
                        value = (uint)((stream.ReadByte() << 8) | stream.ReadByte()) / 65535.0;
                        break;
                    case 24:
                        value = (uint)((stream.ReadByte() << 16) | (stream.ReadByte() << 8) | stream.ReadByte()) / 16777215.0;
                        break;
                    case 32:
                        // Casting to uint before dividing keeps a set top bit as magnitude instead
                        // of sign, so 0xFFFFFFFF gives 1.
                        value = (double)(uint)((stream.ReadByte() << 24) | (stream.ReadByte() << 16) | (stream.ReadByte() << 8) | stream.ReadByte()) / 0xFFFFFFFF;
                        break;
                }

                this.samplesCache[i] = value;
            }
        }

        /// <summary>
        /// Represents method to clean function resource resours connected with color space.
        /// </summary>
        internal override void ConvertToGray(PdfColorSpace colorSpace)
        {
            // Only an RGB function whose Range has six entries is converted. Each channel pair is
            // combined with the Rec. 709 luminance weights 0.2126, 0.7152 and 0.0722.
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = this.Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    newRange[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];
                    double[] decode = this.Decode;
                    double[] newDecode = null;
                    // Decode is combined only if it also has six entries; otherwise the existing
                    // Decode is left as it is.
                    if (decode != null && decode.Length == 6)
                    {
                        newDecode = new double[2];
                        newDecode[0] = 0.2126 * decode[0] + 0.7152 * decode[2] + 0.0722 * decode[4];
                        newDecode[1] = 0.2126 * decode[1] + 0.7152 * decode[3] + 0.0722 * decode[5];
                    }

                    // Only Size[0] and 8-bit samples are handled. Each RGB byte triple becomes one
                    // gray byte; for example, Size 4 reads 12 bytes and writes 4. In every other
                    // case newStream stays null and nothing is changed.
                    int length = this.Size[0];
                    byte[] newStream = null;
                    byte[] samples = this.Samples;
                    if (this.BitsPerSample == 8)
                    {
                        newStream = new byte[length];
                        for (int i = 0; i < length; i++)
                        {
                            newStream[i] = (byte)(0.2126 * samples[3 * i] + 0.7152 * samples[3 * i + 1] + 0.0722 * samples[3 * i + 2]);
                        }
                    }

                    if (newStream != null)
                    {
                        this.Samples = newStream;
                        // The cache is cleared so the next Calculate decodes the new one-channel
                        // samples; Size and BitsPerSample are left unchanged.
                        this.samplesCache = null;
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
