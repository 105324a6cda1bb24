/*
 * Implements a sampled PDF function whose samples live in the function's stream. Size gives the
 * shape of the sample grid and BitsPerSample gives the width of each sample. The properties read
 * and write the dictionary entries directly, returning null for missing arrays. Calculate decodes
 * a lookup table once, clamps inputs to Domain and maps them through Encode onto grid coordinates.
 * It then interpolates between the surrounding samples and maps the result through Decode into
 * Range. SetAlternateColorSpace folds a three-output function with 8-bit samples into one output.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Sample Function
    /// Represents PDF sample function.
    /// Defined in PDF Reference Manual 1.7. Section 3.9.1.
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {
        /// <summary>
        /// Samples scaled to 0..1, stored with the output index varying fastest, then the first
        /// input, then the second, and so on. CreateLookupTable builds it on the first Calculate.
        /// No setter here resets it, so later changes to Samples, Size or BitsPerSample do not
        /// reach an already built table.
        /// </summary>
        private double[] table;

        internal PdfSampleFunction(PdfCosDictionary dictionary) : base(dictionary)
        {

        }

        /// <summary>
        /// Initializes a new instance of the PdfSampleFunction class.
        /// </summary>
        public PdfSampleFunction()
        {
            // FunctionType 0 marks the dictionary as a sampled function.
            cosDictionary[PdfNames.FunctionType] = new PdfCosNumber(0);
        }

        /// <summary>
        /// Initializes a new instance of the PdfSampleFunction class.
        /// </summary>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
            : this()
        {
            // Size and Samples throw ArgumentNullException on null. Encode and Decode accept null,
            // which makes Calculate use their defaults.
            Size = size;
            BitsPerSample = bitsPerSample;
            InterpolationMode = interpolationMode;
            Encode = encode;
            Decode = decode;
            Samples = samples;
        }

        /// <summary>
        /// An array of bytes representing the samples stream.
        /// </summary>
        public byte[] Samples
        {
            get
            {
                return (cosDictionary as PdfCosStream).Stream;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Samples");
                }
                (cosDictionary as PdfCosStream).Stream = value;
            }
        }

        /// <summary>
        /// An array of positive integers specifying the number of samples in each input dimension of the sample table.
        /// </summary>
        public int[] Size
        {
            get
            {
                int[] size = null;
                PdfCosArray _size = cosDictionary[PdfNames.Size] as PdfCosArray;
                if (_size != null)
                {
                    // A missing or non-array Size gives null; CreateLookupTable rejects that with
                    // InvalidDataException.
                    size = _size.ToIntArray();
                }
                return size;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Size");
                }
                cosDictionary[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// An array of 2 x m (m - number of input values) numbers specifying the linear mapping of input values
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] encode = null;
                PdfCosArray _encode = cosDictionary[PdfNames.Encode] as PdfCosArray;
                if (_encode != null)
                {
                    encode = _encode.ToDoubleArray();
                }
                return encode;
            }
            set
            {
                if (value != null)
                {
                    cosDictionary[PdfNames.Encode] = new PdfCosArray(value);
                }
                else
                {
                    // Storing null leaves no array for the getter to find, so Calculate builds the
                    // default Encode from Size.
                    cosDictionary[PdfNames.Encode] = null;
                }
            }
        }

        /// <summary>
        /// An array of 2 x n (n - number of output values) numbers specifying the linear mapping of sample values from the range appropriate for the function's sample data type to the function's range.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] decode = null;
                PdfCosArray _decode = cosDictionary[PdfNames.Decode] as PdfCosArray;
                if (_decode != null)
                {
                    decode = _decode.ToDoubleArray();
                }
                return decode;
            }
            set
            {
                if (value != null)
                {
                    cosDictionary[PdfNames.Decode] = new PdfCosArray(value);
                }
                else
                {
                    cosDictionary[PdfNames.Decode] = null;
                }
            }
        }

        /// <summary>
        /// The number of bits that represent each sample.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                // A missing entry reads as 0.
                return (int)GetCosNumberValue(PdfNames.BitsPerSample, 0);
            }
            set
            {
                cosDictionary[PdfNames.BitsPerSample] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// The order of interpolation between samples.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                // A missing Order entry reads as 1 and is cast straight to the enum.
                return (PdfFunctionInterpolationMode)GetCosNumberValue(PdfNames.Order, 1);
            }
            set
            {
                cosDictionary[PdfNames.Order] = new PdfCosNumber((int)value);
            }
        }

        /// <summary>
        /// Calculate function input values.
        /// </summary>
        /// <param name="input">Array of input values.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            int i = 0;
            // The table is decoded once and reused by every later call.
            if (table == null)
            {
                CreateLookupTable();
            }

            //Encode array is a linear mapping of input values into the domain of the function’s sample table.
            //which is 0 ≤ x ≤ Size[i] – 1, where i is in the range 0 to m – 1, corresponding to the number of input values

            //When no Encode array is present, the defaults are Encode[2 * i] = 0,
            //Encode[2 * i + 1] = Size[i] - 1. 
            //When no Decode array is present, the defaults are the function’s range; that is, Decode = Range.

            int[] size = Size;
            int inputDimensions = Dimensions;
            int outputDimensions = OutputDimensions; 

            double[] inputOutput = new double[outputDimensions];

            double[] domain = Domain;
            double[] range = Range;

            double[] encode = Encode;
            // E.g. with Size [4], the default Encode is [0, 3], covering the whole grid of that
            // input.
            if (encode == null)
            {
                encode = new double[2 * inputDimensions];
                for (i = 0; i < inputDimensions; ++i)
                {
                    encode[2 * i] = 0;
                    encode[2 * i + 1] = (size[i] - 1);
                }
            }

            double[] decode = Decode;
            if (decode == null)
            {
                decode = new double[2 * outputDimensions];
                for (i = 0; i < outputDimensions; ++i)
                {
                    decode[2 * i] = range[2 * i];
                    decode[2 * i + 1] = range[2 * i + 1];
                }
            }

            //indexesLow and indexesHigh is the nearest samples numbers which surrounds input value 
            //when interpolation is applied.
            int[] indexesLow = new int[32];
            int[] indexesHigh = new int[32];

            //store index coefficients for faster index calculation
            //helps us get the index in the one-dimensional samples array
            int[] indexCoefficients = new int[32];

            //fraction array represents the fractional part of input values
            //needed for interpolation
            double[] fraction = new double[32];

            // For each input: clamp it to Domain, map it onto its Encode interval, and clamp again
            // to the grid 0..Size-1. Then split it into the two neighbouring grid indices and the
            // fraction between them. E.g. Domain [0, 1], Encode [0, 3] and input 0.5 give 1.5, so
            // low 1, high 2 and fraction 0.5. An input of 1 gives 3, so low = high = 3 with
            // fraction 0. The scratch arrays hold 32 entries, which bounds the number of inputs.
            for (i = 0; i < inputDimensions; ++i)
            {
                double encoded = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : (input[i] < domain[2 * i] ? domain[2 * i] : input[i]);

                encoded = PdfFunctionUtils.Interpolate(encoded, domain[2 * i], domain[2 * i + 1], encode[2 * i], encode[2 * i + 1]);

                encoded = encoded > size[i] - 1 ? size[i] - 1 : (encoded < 0 ? 0 : encoded);

                indexesLow[i] = (int)Math.Floor(encoded);
                indexesHigh[i] = (int)Math.Ceiling(encoded);
                fraction[i] = encoded - indexesLow[i];
            }

            //calculate coefficients
            indexCoefficients[0] = outputDimensions;
            // Stride of each input dimension in the flat table, with outputs innermost. E.g. 3
            // outputs and Size [4, 5] give coefficients [3, 12], so grid point (2, 1), output 0,
            // sits at 2*3 + 1*12 = 18.
            for (i = 1; i < inputDimensions; ++i)
            {
                indexCoefficients[i] = indexCoefficients[i - 1] * size[i - 1];
            }

            //for performance reasons one and two input dimensions are interpolated directly,
            //more input dimensions are interpolated recursively
            for (i = 0; i < outputDimensions; ++i)
            {
                // One input: blend the two neighbouring samples by the fraction. The 0..1 result
                // is then mapped onto the Decode pair and clamped to Range.
                if (inputDimensions == 1)
                {
                    double s0 = table[indexesLow[0] * outputDimensions + i];
                    double s1 = table[indexesHigh[0] * outputDimensions + i];
                    double r = s0 + (s1 - s0) * fraction[0];
                    inputOutput[i] = PdfFunctionUtils.Interpolate(r, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    inputOutput[i] = inputOutput[i] > range[2 * i + 1] ? range[2 * i + 1] : (inputOutput[i] < range[2 * i] ? range[2 * i] : inputOutput[i]);
                }
                else if (inputDimensions == 2)
                {
                    // f1 is the stride of the second input, equal to indexCoefficients[1]. The
                    // four corner samples are blended along the first input, and the two results
                    // are blended along the second.
                    int f1 = outputDimensions * size[0];

                    double s000 = table[indexesLow[0] * outputDimensions + indexesLow[1 ]* f1 + i];
                    double s001 = table[indexesHigh[0] * outputDimensions + indexesLow[1] * f1 + i];
                    double s010 = table[indexesLow[0] * outputDimensions + indexesHigh[1] * f1 + i];
                    double s011 = table[indexesHigh[0] * outputDimensions + indexesHigh[1] * f1 + i];

                    double i0 = s000 + (s001 - s000) * fraction[0];
                    double i1 = s010 + (s011 - s010) * fraction[0];

                    double r = i0 + (i1 - i0) * fraction[1];

                    inputOutput[i] = PdfFunctionUtils.Interpolate(r, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    inputOutput[i] = inputOutput[i] > range[2 * i + 1] ? range[2 * i + 1] : (inputOutput[i] < range[2 * i] ? range[2 * i] : inputOutput[i]);
                }
                else
                {
                    //input dimension is > 2
                    double r = RecursiveInterpolate(table, indexCoefficients, indexesLow, indexesHigh, fraction, (inputDimensions - 1), i);
                    inputOutput[i] = PdfFunctionUtils.Interpolate(r, 0, 1, decode[2 * i], decode[2 * i + 1]);
                    inputOutput[i] = inputOutput[i] > range[2 * i + 1] ? range[2 * i + 1] : (inputOutput[i] < range[2 * i] ? range[2 * i] : inputOutput[i]);
                }
            }

            return inputOutput;
        }

        /// <summary>
        /// Multilinear interpolation over dimensions 0..index. Each level adds its stride times the
        /// low or high grid index to the offset passed in, which starts as the output channel. It
        /// recurses down to dimension 0 to read table entries and blends each pair with that
        /// dimension's fraction, so m inputs read 2^m entries.
        /// </summary>
        private double RecursiveInterpolate(double[] table, int[] indexCoefficients, int[] indexesLow, int[] indexesHigh, double[] fraction, int index, int outputIndex)
        {
            double s0, s1;
            int i0 = indexCoefficients[index] * indexesLow[index] + outputIndex;
            int i1 = indexCoefficients[index] * indexesHigh[index] + outputIndex;

            if (index == 0)
            {
                s0 = table[i0];
                s1 = table[i1];
            }
            else
            {
                s0 = RecursiveInterpolate(table, indexCoefficients, indexesLow, indexesHigh, fraction, index - 1, i0);
                s1 = RecursiveInterpolate(table, indexCoefficients, indexesLow, indexesHigh, fraction, index - 1, i1);
            }

            return s0 + (s1 - s0) * fraction[index];
        }

        /// <summary>
        /// Checks Size against the input count and multiplies the output count by every Size entry
        /// to get the table length. It then reads that many samples in order from the decoded
        /// stream. Each sample is divided by the largest value its bit width can hold.
        /// </summary>
        private void CreateLookupTable()
        {
            int i = 0;

            int count = OutputDimensions;

            int[] size = Size;
            int sz = Dimensions;

            // Too few Size entries for the number of inputs, or a negative output count, is
            // rejected before anything is allocated.
            if (size == null || size.Length < sz || count < 0)
            {
                throw new System.IO.InvalidDataException("Invalid sample function size.");
            }

            for (i = 0; i < sz; ++i)
            {
                if (size[i] < 1)
                {
                    throw new System.IO.InvalidDataException("Invalid sample function size.");
                }
                // checked makes an oversized product throw OverflowException instead of wrapping;
                // e.g. 3 outputs and Size [4, 5] give 60 entries.
                count = checked(count * size[i]);
            }

            table = new double[count];

            PdfCosStream stream = cosDictionary as PdfCosStream;

            System.IO.Stream ss = stream.DecodedStream;

            BitStreamReader bs = new BitStreamReader(ss);

            int bitsPerSample = BitsPerSample;

            double s = 0;

            for (i = 0; i < count; ++i)
            {
                switch (bitsPerSample)
                {
                    // 1-bit samples are already 0 or 1. Other widths divide by 2^n - 1, so a 4-bit
                    // 15 becomes 1.0 and an 8 becomes about 0.53.
                    case 1:
                        s = bs.ReadBits(1);
                        break;
                    case 2:
                        s = bs.ReadBits(2) / 3.0;
                        break;
                    case 4:
                        s = bs.ReadBits(4) / 15.0;
                        break;
                    // Widths of 8 bits and more are read byte by byte straight from the stream,
                    // not through the bit reader.
                    case 8:
                        s = ss.ReadByte() / (double)0xFF;
                        break;
                    case 12:
                        s = bs.ReadBits(12) / (double)0xFFF;
                        break;
                    case 16:
                        // Bytes are combined most significant first. The uint cast keeps a value
                        // with the top bit set non-negative in the 32-bit case before scaling.
                        s = (uint)((ss.ReadByte() << 8) | ss.ReadByte()) / (double)0xFFFF;
                        break;
                    case 24:
                        s = (uint)((ss.ReadByte() << 16) | (ss.ReadByte() << 8) | ss.ReadByte()) / (double)0xFFFFFF;
                        break;
                    case 32:
                        s = (uint)((ss.ReadByte() << 24) | (ss.ReadByte() << 16) | (ss.ReadByte() << 8) | ss.ReadByte()) / (double)0xFFFFFFFF;
                        break;
                }

                table[i] = s;
            }
        }

        /// <summary>
        /// Acts only when the target is RGB and Range has three pairs. Each new bound is the
        /// weighted sum 0.2126, 0.7152, 0.0722 of the matching bounds of the three outputs. Decode
        /// is converted the same way when it also has six entries.
        /// </summary>
        internal override void SetAlternateColorSpace(PdfColorSpace colorSpace)
        {
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;
                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = ((0.2126 * range[0] + 0.7152 * range[2]) + 0.0722 * range[4]);
                    newRange[1] = ((0.2126 * range[1] + 0.7152 * range[3]) + 0.0722 * range[5]);

                    double[] decode = Decode;
                    double[] newDecode = null;
                    if ((decode != null) && (decode.Length == 6))
                    {
                        newDecode = new double[2];
                        newDecode[0] = ((0.2126 * decode[0] + 0.7152 * decode[2]) + 0.0722 * decode[4]);
                        newDecode[1] = ((0.2126 * decode[1] + 0.7152 * decode[3]) + 0.0722 * decode[5]);
                    }

                    // Size[0] is used as the sample count, each sample being three consecutive
                    // bytes; e.g. bytes 255, 0, 0 give 54.213, stored as (byte)54.
                    int size = Size[0];
                    byte[] newSamples = null;
                    byte[] samples = Samples;

                    if (BitsPerSample == 8)
                    {
                        newSamples = new byte[size];
                        for (int i = 0; i < size; i++)
                        {
                            newSamples[i] = (byte)((0.2126 * samples[3 * i] + 0.7152 * samples[3 * i + 1]) + 0.0722 * samples[3 * i + 2]);
                        }
                    }

                    // Range and Decode are written only together with new samples, so for any bit
                    // width other than 8 the function is left as it was.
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
    }
}
