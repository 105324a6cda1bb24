/*
 * Implements a PDF sampled function (type 0). Its settings (Size, BitsPerSample, Encode, Decode
 * and the interpolation order) live in the function's COS stream dictionary, and the stream body
 * holds the packed samples. On the first Calculate call, GetSamples unpacks the stream into a
 * cache of values normalised to [0,1]. Calculate then clips each input to the Domain, maps it into
 * sample-index space and interpolates linearly between neighbouring samples. The result is mapped
 * through Decode and clipped to the Range. ConvertColorSpace can collapse a three-output function
 * into a single luminance output.
 */
namespace MivaFen.PdfFunctions
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using Core;
    using Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Wpf;

    /// <summary>
    /// Represents sampled function.
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {

        #region Private Fields

        /// <summary>
        /// Cache of the unpacked samples, laid out with the output component varying fastest and
        /// then each input dimension in turn. Only GetSamples assigns it, on the first Calculate
        /// call.
        /// </summary>
        private double[] _samples;

        #endregion

        #region Internal Constructors

        internal PdfSampleFunction(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        public PdfSampleFunction()
        {
            // PDF function type 0 identifies a sampled function.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        /// <param name="size">Array of integers that define the number of samples for each dimension of the domain in range terms.</param>
        /// <param name="bitsPerSample">Number of bits used to represent each sample.</param>
        /// <param name="interpolationMode">Function interpolation mode.</param>
        /// <param name="encode">Array of doubles representing linear mapping of domain values.</param>
        /// <param name="decode">Array of doubles representing linear mapping of range values.</param>
        /// <param name="samples">Sample as byte array representing an m-dimensional table of n-component range values.</param>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
            : this()
        {
            // Assigns through the properties, so a null size or null samples throws
            // ArgumentNullException here.
            Size = size;
            BitsPerSample = bitsPerSample;
            InterpolationMode = interpolationMode;
            Encode = encode;
            Decode = decode;
            Samples = samples;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets value of samples as byte array.
        /// </summary>
        public byte[] Samples
        {
            get
            {
                // Returns the raw stream bytes held by the COS stream. GetSamples reads the
                // decoded stream instead.
                PdfCosStream cosStream = CosDictionary as PdfCosStream;
                return cosStream.Stream;
            }

            set
            {
                if (value == null)
                {
                    // Sample data is mandatory, so null is rejected.
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(132801));
                }

                PdfCosStream cosStream = CosDictionary as PdfCosStream;
                cosStream.Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets array of integers that define the number of samples for each dimension of the domain in range terms.
        /// </summary>
        public int[] Size
        {
            get
            {
                int[] val = null;
                PdfCosArray cosArray = CosDictionary[PdfNames.Size] as PdfCosArray;
                if (cosArray != null)
                {
                    // Returns null when the Size entry is missing. Calculate and GetSamples depend
                    // on this entry being present.
                    val = cosArray.DeleteDialog();
                }

                return val;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(132816));
                }

                CosDictionary[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of linear mapping functions for domain values.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] val = null;
                PdfCosArray cosArray = CosDictionary[PdfNames.Encode] as PdfCosArray;
                if (cosArray != null)
                {
                    // Encode is optional. Null here lets Calculate build the default mapping.
                    val = cosArray.CloneView();
                }

                return val;
            }

            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.Encode] = new PdfCosArray(value);
                }
                else
                {
                    // Assigning null removes the entry, and Calculate then falls back to the
                    // default encoding.
                    CosDictionary[PdfNames.Encode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of linear mapping functions for range values.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] val = null;
                PdfCosArray cosArray = CosDictionary[PdfNames.Decode] as PdfCosArray;
                if (cosArray != null)
                {
                    val = cosArray.CloneView();
                }

                return val;
            }

            set
            {
                if (value != null)
                {
                    CosDictionary[PdfNames.Decode] = new PdfCosArray(value);
                }
                else
                {
                    // Assigning null removes the entry, and Calculate then uses Range as the
                    // decode pair for each output.
                    CosDictionary[PdfNames.Decode] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets number of bits used to represent each sample.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                // A width other than 1, 2, 4, 8, 12, 16, 24 or 32 (including 0) matches no case in
                // GetSamples, so every sample keeps the value 0.
                return CosDictionary.AddQueue(MemoryInfo.BatchBuildMethod(132825), 0);
            }

            set
            {
                CosDictionary[PdfNames.BitsPerSample] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets function interpolation mode.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                return (PdfFunctionInterpolationMode)CosDictionary.AddQueue(MemoryInfo.BatchBuildMethod(132854), 1);
            }

            set
            {
                // Stored as the Order entry. Calculate always interpolates linearly, whatever this
                // value is.
                CosDictionary[PdfNames.Order] = new PdfCosNumber((int)value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Performs calculations using the sampled function.
        /// </summary>
        /// <param name="input">A double array containing input parameters.</param>
        /// <returns>A double array containing calculated output parameters.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // The samples are unpacked lazily and only once, on the first call.
            if (_samples == null)
            {
                GetSamples();
            }

            // Fixed scratch arrays with 32 slots, so at most 32 input dimensions can be indexed.
            int[] x0 = new int[32];
            int[] x1 = new int[32];
            int[] e = new int[32];
            double[] d = new double[32];
            int[] size = Size;
            // The number of inputs m and outputs n comes from the min/max pairs in Domain and
            // Range. For example, Domain [0 1 0 1] gives m = 2.
            int m = Domain.Length / 2;
            int n = Range.Length / 2;
            double[] outputs = new double[n];
            double[] domain = Domain;
            double[] range = Range;

            double[] encode = Encode;
            // The default Encode maps input i onto the full sample index range [0, size[i]-1]. For
            // example, size 5 gives the pair [0, 4].
            if (encode == null)
            {
                encode = new double[2 * m];
                for (int i = 0; i < m; i++)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = size[i] - 1;
                }
            }

            double[] decode = Decode;
            // The default Decode is a copy of Range, so the normalised samples stretch across each
            // output's range.
            if (decode == null)
            {
                decode = new double[2 * n];
                for (int i = 0; i < n; i++)
                {
                    decode[2 * i] = range[2 * i];
                    decode[2 * i + 1] = range[2 * i + 1];
                }
            }

            for (int i = 0; i < m; i++)
            {
                // The input is clipped to its domain pair, then mapped from the domain pair onto
                // the encode pair, then clipped again to the valid index range 0..size[i]-1.
                double inputValue = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : (input[i] < domain[2 * i] ? domain[2 * i] : input[i]);
                inputValue = SelectionList.BatchBuildMethod(inputValue, domain[2 * i], domain[2 * i + 1], encode[2 * i], encode[2 * i + 1]);
                inputValue = inputValue > size[i] - 1 ? size[i] - 1 : (inputValue < 0 ? 0 : inputValue);
                // x0 and x1 bracket the position and d is the fraction between them. For example,
                // 2.3 gives x0 = 2, x1 = 3, d = 0.3. An exact 2 gives x0 = x1 = 2 and d = 0, which
                // reads one sample twice.
                x0[i] = (int)Math.Floor(inputValue);
                x1[i] = (int)Math.Ceiling(inputValue);
                d[i] = inputValue - x0[i];
            }

            // e holds the stride of each dimension in the flat sample array: e[0] = n and e[i] =
            // e[i-1]*size[i-1]. For example, n = 3 and size [4,5,6] give e = [3,12,60], so the
            // sample at (1,2,0) for output 1 sits at 1*3 + 2*12 + 0*60 + 1 = 28.
            e[0] = n;
            for (int i = 1; i < m; i++)
            {
                e[i] = e[i - 1] * size[i - 1];
            }

            for (int i = 0; i < n; i++)
            {
                if (m == 1)
                {
                    // Linear interpolation in one dimension. The two neighbours of output i are at
                    // x*n + i.
                    double r0 = _samples[x0[0] * n + i];
                    double r1 = _samples[x1[0] * n + i];
                    double rii = r0 + (r1 - r0) * d[0];
                    // The interpolated value lies in [0,1]. It is mapped onto the decode pair and
                    // then clipped to the output's range pair.
                    outputs[i] = SelectionList.BatchBuildMethod(rii, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    outputs[i] = outputs[i] > range[2 * i + 1] ? range[2 * i + 1] : (outputs[i] < range[2 * i] ? range[2 * i] : outputs[i]);
                }
                else if (m == 2)
                {
                    // In two dimensions, a and b equal e[0] and e[1]. Four corner samples are
                    // blended along the first axis and then along the second (bilinear
                    // interpolation).
                    int a = n;
                    int b = a * size[0];
                    double r00 = _samples[x0[0] * a + x0[1] * b + i];
                    double r10 = _samples[x1[0] * a + x0[1] * b + i];
                    double r01 = _samples[x0[0] * a + x1[1] * b + i];
                    double r11 = _samples[x1[0] * a + x1[1] * b + i];
                    double r0ii = r00 + (r10 - r00) * d[0];
                    double r1ii = r01 + (r11 - r01) * d[0];
                    double rii = r0ii + (r1ii - r0ii) * d[1];
                    outputs[i] = SelectionList.BatchBuildMethod(rii, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    outputs[i] = outputs[i] > range[2 * i + 1] ? range[2 * i + 1] : (outputs[i] < range[2 * i] ? range[2 * i] : outputs[i]);
                }
                else
                {
                    // Three or more dimensions use the recursive GetN, starting from the last
                    // dimension. It reads 2^m samples for each output.
                    double r = GetN(_samples, e, x0, x1, d, m - 1, i);
                    outputs[i] = SelectionList.BatchBuildMethod(r, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    outputs[i] = outputs[i] > range[2 * i + 1] ? range[2 * i + 1] : (outputs[i] < range[2 * i] ? range[2 * i] : outputs[i]);
                }
            }

            return outputs;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The cube parameter holds the strides and e holds the fractions (Calculate passes its d
        /// array here). The n parameter starts as the output index and gathers the offset of each
        /// dimension as the recursion moves down from depth to 0. At depth 0 the two samples are
        /// read. Each level then blends its two halves by that dimension's fraction.
        /// </summary>
        private double GetN(double[] samples, int[] cube, int[] x0, int[] x1, double[] e, int depth, int n)
        {
            int cubeIndex0 = x0[depth] * cube[depth] + n;
            int cubeIndex1 = x1[depth] * cube[depth] + n;
            double n0;
            double n1;
            if (depth == 0)
            {
                n0 = samples[cubeIndex0];
                n1 = samples[cubeIndex1];
            }
            else
            {
                n0 = GetN(samples, cube, x0, x1, e, depth - 1, cubeIndex0);
                n1 = GetN(samples, cube, x0, x1, e, depth - 1, cubeIndex1);
            }

            return n0 + (n1 - n0) * e[depth];
        }

        /// <summary>
        /// Checks Size against the number of inputs and fills _samples with n*size[0]*...*size[m-1]
        /// values. For example, 3 outputs and size [4,5] give 60 values.
        /// </summary>
        private void GetSamples()
        {
            int size = 0;
            int sizeArraySize = Domain.Length / 2;
            int rangeArraySize = Range.Length / 2;
            int[] sizeArray = Size;
            // There must be a size for every input dimension.
            if (sizeArray == null || sizeArray.Length < sizeArraySize)
            {
                throw new InvalidDataException();
            }

            long totalSize = rangeArraySize;
            for (int i = 0; i < sizeArraySize; i++)
            {
                // A zero or negative dimension would make an empty or meaningless table, so it is
                // rejected.
                if (sizeArray[i] < 1)
                {
                    throw new InvalidDataException();
                }

                // The product is accumulated in a long and checked after each step, so a table too
                // large for an int-indexed array throws instead of wrapping.
                totalSize *= sizeArray[i];
                if (totalSize > int.MaxValue)
                {
                    throw new InvalidDataException();
                }
            }

            size = (int)totalSize;

            _samples = new double[size];
            // Reads from the stream after its filters are decoded, not from the raw bytes returned
            // by Samples.
            Stream stream = (CosDictionary as PdfCosStream).DecodedStream;
            BitStreamReader bitsReader = new BitStreamReader(stream);
            int bitsCount = BitsPerSample;
            double val = 0d;
            for (int i = 0; i < size; i++)
            {
                // Each sample is divided by 2^bits - 1, so the largest code becomes 1.0. For
                // example, a 4-bit code of 6 gives 6/15 = 0.4. Widths of 8, 16, 24 and 32 bits
                // read whole bytes from the stream in big-endian order, while the narrower widths
                // go through bitsReader.
                switch (bitsCount)
                {
                    case 1:
                        val = bitsReader.ReadBits(1);
                        break;
                    case 2:
                        val = bitsReader.ReadBits(2) / 3d;
                        break;
                    case 4:
                        val = bitsReader.ReadBits(4) / 15d;
                        break;
                    case 8:
                        val = stream.ReadByte() / 255d;
                        break;
                    case 12:
                        val = bitsReader.ReadBits(12) / 4095d;
                        break;
                    case 16:
                        val = (uint)((stream.ReadByte() << 8) | stream.ReadByte()) / 65535d;
                        break;
                    case 24:
                        val = (uint)((stream.ReadByte() << 16) | (stream.ReadByte() << 8) | stream.ReadByte()) / 16777215d;
                        break;
                    case 32:
                        // The cast to uint keeps a set top bit from turning the value negative
                        // before the division.
                        val = (uint)((stream.ReadByte() << 24) | (stream.ReadByte() << 16) | (stream.ReadByte() << 8) | stream.ReadByte()) / 4294967295d;
                        break;
                    default:
                        break;
                }

                _samples[i] = val;
            }
        }

        internal override void ConvertColorSpace(PdfColorSpace colorSpace)
        {
            // Applies only when the given color space is Rgb and the function has three outputs.
            // The three ranges are collapsed into one with the luminance weights 0.2126, 0.7152
            // and 0.0722.
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = (0.2126 * range[0]) + (0.7152 * range[2]) + (0.0722 * range[4]);
                    newRange[1] = (0.2126 * range[1]) + (0.7152 * range[3]) + (0.0722 * range[5]);
                    double[] decode = Decode;
                    double[] newDecode = null;
                    if (decode != null && decode.Length == 6)
                    {
                        newDecode = new double[2];
                        newDecode[0] = (0.2126 * decode[0]) + (0.7152 * decode[2]) + (0.0722 * decode[4]);
                        newDecode[1] = (0.2126 * decode[1]) + (0.7152 * decode[3]) + (0.0722 * decode[5]);
                    }

                    int[] sizeArray = Size;
                    int width = 1;
                    // width is the number of sample points (the product of Size), and each point
                    // holds three components.
                    for (int i = 0; i < sizeArray.Length; i++)
                    {
                        width *= sizeArray[i];
                    }

                    byte[] newSamples = null;
                    byte[] samples = Samples;
                    // Only 8-bit samples are converted. With any other width newSamples stays
                    // null, and Range and Decode are left unchanged too.
                    if (BitsPerSample == 8)
                    {
                        newSamples = new byte[width];
                        for (int i = 0; i < width; i++)
                        {
                            // Each RGB triple is weighted and truncated to a byte. For example,
                            // (255,0,0) gives 54.2, which is stored as 54.
                            newSamples[i] = (byte)((0.2126 * samples[3 * i]) + (0.7152 * samples[3 * i + 1]) + (0.0722 * samples[3 * i + 2]));
                        }
                    }

                    if (newSamples != null)
                    {
                        Samples = newSamples;
                        Range = newRange;
                        if (newDecode != null)
                        {
                            Decode = newDecode;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
