/*
 * Implements a type 0 PDF function stored as a stream: Size, BitsPerSample, Order, Encode and
 * Decode are read from the stream dictionary, and the sample table is the stream data. Calculate
 * first decodes the table once into sampleValues, normalized to [0,1], through LoadSamples. It
 * then maps each input through Domain and Encode to table coordinates and interpolates neighboring
 * samples. Finally it maps the result through Decode and clamps it to Range. ConvertToGray
 * collapses an 8-bit RGB table into one luminance channel and clears the cache so the next
 * Calculate reloads it.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents a sample function.
    /// </summary>
    /// <remarks>In this type of function, the relationship between the input and output values
    /// is based on a sample table.</remarks>
    public class PdfSampleFunction : PdfFunction
    {
        /// <summary>
        /// Wraps an existing dictionary; the Samples, Calculate and ConvertToGray paths cast it to
        /// PdfCosStream.
        /// </summary>
        internal PdfSampleFunction (PdfCosDictionary baseDictionary)
            : base (baseDictionary)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        public PdfSampleFunction ()
        {
            // Marks the new dictionary as function type 0.
            m_baseDictionary [PdfNames.FunctionType] = new PdfCosNumber (0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        /// <param name="size">Size of the dimension. (must contain the same number of values as the Domain of the function).</param>
        /// <param name="bitsPerSample">Number of bits used to represent each sample.</param>
        /// <param name="interpolationMode">The interpolation mode.</param>
        /// <param name="encode">The encode array.</param>
        /// <param name="decode">The decode array.</param>
        /// <param name="samples">The samples.</param>
        public PdfSampleFunction (int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
            : this ()
        {
            // The chained parameterless constructor has already set FunctionType. Size and Samples
            // throw on null, while null encode or decode leave defaults for Calculate to build.
            this.Size = size;
            this.BitsPerSample = bitsPerSample;
            this.InterpolationMode = interpolationMode;
            this.Encode = encode;
            this.Decode = decode;
            this.Samples = samples;
        }

        /// <summary>
        /// Gets or sets the sample data.
        /// </summary>
        public byte[] Samples
        {
            get
            {
                // Returns the stream's stored bytes, whereas LoadSamples reads the DecodedStream
                // view.
                return ((PdfCosStream)m_baseDictionary).Stream;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException ("Samples");

                ((PdfCosStream)m_baseDictionary).Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of each input dimension.
        /// </summary>
        public int[] Size
        {
            get
            {
                int[] size = null;
                // Returns null when Size is missing or is not an array; LoadSamples rejects that
                // case.
                PdfCosArray sizeArray = m_baseDictionary [PdfNames.Size] as PdfCosArray;

                if (sizeArray != null)
                    size = sizeArray.ToIntArray ();

                return size;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException ("Size");

                m_baseDictionary [PdfNames.Size] = new PdfCosArray (value);
            }
        }

        /// <summary>
        /// Gets or sets the mapping of the input values to the sample table indices.
        /// </summary>
        public double[] Encode
        {
            get
            {
                double[] encode = null;
                PdfCosArray encodeArray = m_baseDictionary [PdfNames.Encode] as PdfCosArray;

                if (encodeArray != null)
                    encode = encodeArray.ToArray ();

                return encode;
            }
            set
            {
                if (value == null)
                {
                    m_baseDictionary [PdfNames.Encode] = null;
                }
                else
                {
                    m_baseDictionary [PdfNames.Encode] = new PdfCosArray (value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the decode.
        /// </summary>
        public double[] Decode
        {
            get
            {
                double[] decode = null;
                PdfCosArray decodeArray = m_baseDictionary [PdfNames.Decode] as PdfCosArray;

                if (decodeArray != null)
                    decode = decodeArray.ToArray ();

                return decode;
            }
            set
            {
                if (value == null)
                {
                    m_baseDictionary [PdfNames.Decode] = null;
                }
                else
                {
                    m_baseDictionary [PdfNames.Decode] = new PdfCosArray (value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of bits used to represent each sample.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                return m_baseDictionary.GetInt (PdfNames.BitsPerSample, 0);
            }
            set
            {
                m_baseDictionary [PdfNames.BitsPerSample] = new PdfCosNumber (value);
            }
        }

        /// <summary>
        /// Gets or sets the order of interpolation between samples.
        /// </summary>
        /// <value>The interpolation mode.</value>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get
            {
                // A missing Order entry reads as 1.
                return (PdfFunctionInterpolationMode)m_baseDictionary.GetInt (PdfNames.Order, 1);

            }
            set
            {
                m_baseDictionary [PdfNames.Order] = new PdfCosNumber ((int)value);
            }
        }

        /// <summary>
        /// Holds the decoded samples, each in [0,1], in the order they appear in the stream; it
        /// stays null until the first Calculate and is reset to null by ConvertToGray.
        /// </summary>
        private double[] sampleValues;

        /// <summary>
        /// Calculates the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            if (sampleValues == null)
            {
                LoadSamples();
            }

            // InputCount and OutputCount come from the base class and decide how many Domain,
            // Encode, Size, Decode and Range entries are read.
            int domainIndex = InputCount;
            int rangeIndex = OutputCount;

            // Makes the work arrays at least length 1, so strides[0] can be written even with zero
            // inputs.
            int dimensions = Math.Max (domainIndex, 1);
            int[] lowerIndex = new int[dimensions];
            int[] upperIndex = new int[dimensions];
            int[] strides = new int[dimensions];
            double[] fraction = new double[dimensions];
            int[] size = Size;
            double[] results = new double[rangeIndex];

            double[] domain = Domain;
            double[] range = Range;

            double[] encode = Encode;
            int i = 0;

            if (encode == null)
            {
                // The default Encode maps each input's domain onto the full index span [0,
                // Size[i]-1].
                encode = new double[2 * domainIndex];

                for (i = 0; i < domainIndex; ++i)
                {
                    encode [2 * i] = 0d;
                    encode [2 * i + 1] = size [i] - 1;
                }
            }

            double[] decode = Decode;

            if (decode == null)
            {
                // The default Decode copies Range, so Range must be present when Decode is absent.
                decode = new double[2 * rangeIndex];

                for (i = 0; i < rangeIndex; ++i)
                {
                    decode [2 * i] = range [2 * i];
                    decode [2 * i + 1] = range [2 * i + 1];
                }
            }

            double x;

            for (i = 0; i < domainIndex; ++i)
            {
                x = input [i] > domain [2 * i + 1] ? domain [2 * i + 1] : input [i] < domain [2 * i] ? domain [2 * i] : input [i];
                // Rescales the clamped input from its domain pair to its encode pair, giving a
                // table coordinate.
                x = PdfNumericHelper.ToNumberInRange (x, domain [2 * i], domain [2 * i + 1], encode [2 * i], encode [2 * i + 1]);
                // Keeps the coordinate inside the table. For example, x 1.2 gives lower 1, upper 2
                // and fraction 0.2, and x 3.0 gives lower and upper both 3 with fraction 0.
                x = x > size [i] - 1 ? size [i] - 1 : x < 0 ? 0 : x;

                lowerIndex [i] = (int)Math.Floor (x);
                upperIndex [i] = (int)Math.Ceiling (x);
                fraction [i] = x - lowerIndex [i];
            }

            // Samples are stored with all outputs of one table point together and the first input
            // varying fastest. For example, with 2 outputs and Size [4,3] the strides are [2,8],
            // so point (1,2) output 1 sits at 1*2+2*8+1 = 19.
            strides [0] = rangeIndex;

            for (i = 1; i < domainIndex; ++i)
            {
                strides [i] = strides [i - 1] * size [i - 1];
            }

            for (i = 0; i < rangeIndex; ++i)
            {
                if (domainIndex == 1)
                {
                    // In one dimension the two neighbors sit at lower*rangeIndex+i and
                    // upper*rangeIndex+i and are blended by the fraction.
                    double v0 = sampleValues [lowerIndex [0] * rangeIndex + i];
                    double v1 = sampleValues [upperIndex [0] * rangeIndex + i];
                    double vE = v0 + (v1 - v0) * fraction [0];
                    // Sample values are in [0,1], so the blend is rescaled from [0,1] into this
                    // output's decode pair and then clamped to its Range pair.
                    results [i] = PdfNumericHelper.ToNumberInRange (vE, 0, 1, decode [2 * i], decode [2 * i + 1]);
                    results [i] = results [i] > range [2 * i + 1] ? range [2 * i + 1] : results [i] < range [2 * i] ? range [2 * i] : results [i];
                }
                else if (domainIndex == 2)
                {
                    int j = rangeIndex;
                    // j and k equal strides[0] and strides[1]. The four corners are blended along
                    // input 0 first and then along input 1.
                    int k = j * size [0];
                    double v00 = sampleValues [lowerIndex [0] * j + lowerIndex [1] * k + i];
                    double v01 = sampleValues [upperIndex [0] * j + lowerIndex [1] * k + i];
                    double v10 = sampleValues [lowerIndex [0] * j + upperIndex [1] * k + i];
                    double v11 = sampleValues [upperIndex [0] * j + upperIndex [1] * k + i];
                    double vA0 = v00 + (v01 - v00) * fraction [0];
                    double vA1 = v10 + (v11 - v10) * fraction [0];
                    double vA = vA0 + (vA1 - vA0) * fraction [1];
                    results [i] = PdfNumericHelper.ToNumberInRange (vA, 0, 1, decode [2 * i], decode [2 * i + 1]);
                    results [i] = results [i] > range [2 * i + 1] ? range [2 * i + 1] : results [i] < range [2 * i] ? range [2 * i] : results [i];
                }
                else
                {
                    // With three or more inputs the recursion starts at the last dimension, with
                    // output i as the base offset.
                    x = Interpolate (sampleValues, strides, lowerIndex, upperIndex, fraction, domainIndex - 1, i);
                    results [i] = PdfNumericHelper.ToNumberInRange (x, 0, 1, decode [2 * i], decode [2 * i + 1]);
                    results [i] = results [i] > range [2 * i + 1] ? range [2 * i + 1] : results [i] < range [2 * i] ? range [2 * i] : results [i];
                }
            }

            return results;
        }

        private double Interpolate(double[] samples, int[] strides, int[] lowerIndex, int[] upperIndex, double[] fraction, int dimension, int offset)
        {
            // Adds this dimension's lower and upper stride offsets to the offset built up by the
            // higher dimensions.
            int v0Index = lowerIndex [dimension] * strides [dimension] + offset;
            int v1Index = upperIndex [dimension] * strides [dimension] + offset;
            double v0;
            double v1;
            // At dimension 0 the two samples are read directly; above it, each side is resolved by
            // recursing one dimension down, which makes 2^(dimension+1) reads in all.
            if (dimension == 0)
            {
                v0 = samples [v0Index];
                v1 = samples [v1Index];
            }
            else
            {
                v0 = Interpolate (samples, strides, lowerIndex, upperIndex, fraction, dimension - 1, v0Index);
                v1 = Interpolate (samples, strides, lowerIndex, upperIndex, fraction, dimension - 1, v1Index);
            }
            return v0 + (v1 - v0) * fraction [dimension];
        }

        private void LoadSamples()
        {
            int i = 0;
            // The table holds OutputCount values for every point, so the total is OutputCount
            // times each Size entry. For example, 3 outputs with Size [2,2] gives 12 values.
            int totalSamples = OutputCount;
            int domainIndex = InputCount;
            int[] size = Size;

            if (size == null || size.Length < domainIndex)
                throw new InvalidDataException ("The Size array does not match the number of function inputs.");

            for (i = 0; i < domainIndex; ++i)
            {
                if (size [i] < 1)
                    throw new InvalidDataException ("The Size array contains an invalid dimension.");

                // The checked multiplication throws OverflowException instead of wrapping when the
                // product exceeds int.
                totalSamples = checked (totalSamples * size [i]);
            }

            Stream data = ((PdfCosStream)m_baseDictionary).DecodedStream;
            int bitsPerSample = BitsPerSample;

            // The length check runs only on seekable streams. For example, 12 values at 8 bits
            // need 96 bits, so at least 12 bytes must remain.
            if (data.CanSeek && (long)totalSamples * bitsPerSample > (data.Length - data.Position) * 8)
                throw new InvalidDataException ("The sample data is shorter than the sample table.");

            sampleValues = new double[totalSamples];

            BitStreamReader streamReader = new BitStreamReader(data);
            double sample = 0;

            // Each raw sample is divided by 2^bits - 1, which maps it into [0,1]; 1-bit samples
            // are already 0 or 1.
            for (i = 0; i < totalSamples; ++i)
            {
                switch (bitsPerSample)
                {
                    case 1:
                        sample = streamReader.ReadBits(1);
                        break;
                    case 2:
                        sample = (streamReader.ReadBits(2));
                        sample = sample / 3;
                        break;
                    case 4:
                        sample = (streamReader.ReadBits(4));
                        sample = sample / 15;
                        break;
                    case 8:
                        // The byte-aligned widths read straight from the decoded stream, while the
                        // other widths go through the bit reader.
                        sample = data.ReadByte();
                        sample = sample / 255;
                        break;
                    case 12:
                        sample = (streamReader.ReadBits(12));
                        sample = sample / 4095;
                        break;
                    case 16:
                        // Bytes are combined big-endian. The cast to uint matters at 32 bits,
                        // where a top byte of 128 or more makes the int OR negative.
                        sample = (uint)((data.ReadByte() << 8 | data.ReadByte()));
                        sample = sample / 65535;
                        break;
                    case 24:
                        sample = (uint)((data.ReadByte() << 16 | data.ReadByte() << 8 | data.ReadByte()));
                        sample = sample / 16777215;
                        break;
                    case 32:
                        sample = (uint)((data.ReadByte() << 24 | data.ReadByte() << 16 | data.ReadByte() << 8 | data.ReadByte()));
                        sample = sample / 4294967295;
                        break;
                }

                sampleValues[i] = sample;
            }
        }

        internal override void ConvertToGray(PdfColorSpace colorSpace)
        {
            // Only an RGB color space whose Range holds exactly three output pairs is converted.
            if (colorSpace.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;
                if (range.Length == 6)
                {
                    double[] rangeNew = new double[2];
                    // Uses the Rec. 709 luma weights (0.2126, 0.7152 and 0.0722) to combine the
                    // three channel minimums and the three channel maximums into one pair.
                    rangeNew[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    rangeNew[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];

                    double[] decode = Decode;
                    double[] decodeNew = null;

                    if (decode != null && decode.Length == 6)
                    {
                        decodeNew = new double[2];
                        decodeNew[0] = 0.2126 * decode[0] + 0.7152 * decode[2] + 0.0722 * decode[4];
                        decodeNew[1] = 0.2126 * decode[1] + 0.7152 * decode[3] + 0.0722 * decode[5];
                    }

                    // All Size entries are multiplied, so valuesCount is the number of RGB
                    // triples in the whole table.
                    int[] sizes = Size;
                    int valuesCount = 1;
                    for (int d = 0; d < sizes.Length; d++)
                    {
                        valuesCount *= sizes[d];
                    }
                    byte[] samplesNew = null;
                    byte[] samples = Samples;

                    // The table is rewritten only for 8-bit samples with at least three bytes per
                    // point; otherwise samplesNew stays null and the function is left unchanged.
                    if (BitsPerSample == 8 && valuesCount >= 0 && samples != null && (long)valuesCount * 3 <= samples.Length)
                    {
                        samplesNew = new byte[valuesCount];

                        for (int i = 0; i < valuesCount; i++)
                        {
                            // The weights sum to 1, so the weighted sum never exceeds 255, and the
                            // cast to byte truncates it. For example, (255,0,0) gives 54.213,
                            // stored as 54.
                            samplesNew[i] = (byte)(0.2126 * samples[3 * i] + 0.7152 * samples[3 * i + 1] + 0.0722 * samples[3 * i + 2]);
                        }
                    }

                    if (samplesNew != null)
                    {
                        Samples = samplesNew;
                        // Clears the cache so the next Calculate decodes the new one-channel table
                        // instead of the RGB values.
                        sampleValues = null;
                        Range = rangeNew;

                        if (decodeNew != null)
                            Decode = decodeNew;
                    }
                }
            }
        }
    }
}
