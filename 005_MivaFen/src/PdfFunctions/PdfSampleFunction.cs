/*
 * Models a PDF sampled function (FunctionType 0), keeping the sample table in the function's
 * stream and the Size, BitsPerSample, Order, Encode and Decode entries in its dictionary, each
 * read and written through a property. Calculate reads the decoded stream into a table of doubles
 * scaled to 0..1 on first use. It then clamps each input to Domain, converts it with the Encode
 * pair into a grid coordinate and interpolates between the neighbouring samples. Each result is
 * converted with the Decode pair and clamped to Range. DeleteAddin rewrites a three-output
 * function into a one-output function for RGB spaces.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents a Pdf sample function.
    /// </summary>
    public class PdfSampleFunction : PdfFunction
    {
        /// <summary>
        /// Every sample scaled to 0..1, built once by BuildTable on the first Calculate and kept
        /// for the life of the instance.
        /// </summary>
        double[] sampleAr;

        internal PdfSampleFunction(PdfCosDictionary nodeInitialized) : base(nodeInitialized)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        public PdfSampleFunction()
        {
            // Marks the dictionary as FunctionType 0, the sampled type.
            cosDictionary[PdfNames.FunctionType] = new PdfCosNumber(0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSampleFunction"/> class.
        /// </summary>
        /// <param name="size">The sample dimensions.</param>
        /// <param name="bitsPerSample">The sample bit size.</param>
        /// <param name="interpolationMode">The interpolation mode.</param>
        /// <param name="encode">The domain mapping.</param>
        /// <param name="decode">The range mapping.</param>
        /// <param name="samples">The sample table.</param>
        public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
          : this()
        {
            // Each assignment goes through a property setter, so a null size or samples throws
            // ArgumentNullException, while a null encode or decode just stores null.
            Size = size;
            BitsPerSample = bitsPerSample;
            InterpolationMode = interpolationMode;
            Encode = encode;
            Decode = decode;
            Samples = samples;
        }

        /// <summary>
        /// The sample table function values.
        /// </summary>
        /// <remarks>
        /// Byte array of sample values.
        /// 
        /// If BitsPerSample is 16 the format is big-endian.
        /// </remarks>
        public byte[] Samples
        {
            // The cast requires the function's dictionary to be a stream object; this returns the
            // Stream bytes, whereas BuildTable reads DecodedStream.
            get { return ((PdfCosStream)cosDictionary).Stream; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(132565));
                ((PdfCosStream)cosDictionary).Stream = value;
            }
        }

        /// <summary>
        /// The sample table dimensions array.
        /// </summary>
        public int[] Size
        {
            get
            {
                int[] retValue = null;

                // Returns null when Size is absent or is not an array.
                PdfCosArray cosArray = cosDictionary[PdfNames.Size] as PdfCosArray;
                if (cosArray != null)
                    retValue = cosArray.CheckFunction();
                return retValue;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(132580));
                cosDictionary[PdfNames.Size] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the domain mapping array.
        /// </summary>
        /// <remarks>
        /// The values are pairs of doubles.
        /// </remarks>
        public double[] Encode
        {
            get
            {
                double[] retValue = null;
                PdfCosArray cosArray = cosDictionary[PdfNames.Encode] as PdfCosArray;
                if (cosArray != null)
                    retValue = cosArray.PublishToolbox();
                return retValue;
            }
            set
            {
                // Null stores null under Encode, and Calculate then builds the default mapping
                // from 0 to Size-1.
                if (value != null)
                    cosDictionary[PdfNames.Encode] = new PdfCosArray(value);
                else
                    cosDictionary[PdfNames.Encode] = null;
            }
        }

        /// <summary>
        /// Gets or sets the range mapping array.
        /// </summary>
        /// <remarks>
        /// The values are pairs of doubles.
        /// </remarks>
        public double[] Decode
        {
            get
            {
                double[] retValue = null;
                PdfCosArray cosArray = cosDictionary[PdfNames.Decode] as PdfCosArray;
                if (cosArray != null)
                    retValue = cosArray.PublishToolbox();
                return retValue;
            }
            set
            {
                // Null stores null under Decode, and Calculate then uses the Range pairs in its
                // place.
                if (value != null)
                    cosDictionary[PdfNames.Decode] = new PdfCosArray(value);
                else
                    cosDictionary[PdfNames.Decode] = null;
            }
        }

        /// <summary>
        /// The sample bit size.
        /// </summary>
        public int BitsPerSample
        {
            get { return cosDictionary.ListActivator(SelectionResolver.NavigateProcess(132589), 0); }
            set { cosDictionary[PdfNames.BitsPerSample] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the interpolation mode.
        /// </summary>
        public PdfFunctionInterpolationMode InterpolationMode
        {
            get { return (PdfFunctionInterpolationMode)cosDictionary.ListActivator(SelectionResolver.NavigateProcess(132618), 1); }
            // The interpolation mode is stored as the Order entry.
            set { cosDictionary[PdfNames.Order] = new PdfCosNumber((int)value); }
        }

        /// <summary>
        /// Returns the value calculated by the given input.
        /// </summary>
        /// <param name="input">The input array/domain</param>
        /// <returns>A double represents the output value of the function.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // http://pdfbox.apache.org/apidocs/org/apache/pdfbox/pdmodel/common/function/PDFunctionType0.html
            if (sampleAr == null)
                BuildTable();

            // Scratch arrays with one slot per input, fixed at 32 entries: list1 and list2 hold
            // the lower and upper grid index, list3 the stride of each dimension in the flat
            // table, and list4 the fraction between the two indexes.
            int[] list1 = new int[32];
            int[] list2 = new int[32];
            int[] list3 = new int[32];
            double[] list4 = new double[32];
            double list5;
            int counter;

            int[] size = Size;
            int inputCount = InputCount;
            int outputCount = RangeCount;

            double[] outputAr = new double[outputCount];

            double[] domain = Domain;
            double[] range = Range;

            double[] encode = Encode;
            if (encode == null)
            {
                // The default Encode maps each input onto its whole grid; for example, Size 5
                // gives the pair 0, 4.
                encode = new double[2 * inputCount];
                for (counter = 0; counter < inputCount; counter++)
                {
                    encode[2 * counter] = 0;
                    encode[2 * counter + 1] = size[counter] - 1;
                }
            }

            double[] decode = Decode;
            if (decode == null)
            {
                // The default Decode copies the Range pairs; for example, Range 0 1 0 1 gives
                // Decode 0 1 0 1.
                decode = new double[2 * outputCount];
                for (counter = 0; counter < outputCount; counter++)
                {
                    decode[2 * counter] = range[2 * counter];
                    decode[2 * counter + 1] = range[2 * counter + 1];
                }
            }

            for (counter = 0; counter < inputCount; counter++)
            {
                // Clamps the input into its Domain pair before it is encoded.
                list5 = (input[counter] > domain[2 * counter + 1] ? domain[2 * counter + 1] : (input[counter] < domain[2 * counter] ? domain[2 * counter] : input[counter]));
                list5 = ActivityFactory.NavigateProcess(list5, domain[2 * counter], domain[2 * counter + 1], encode[2 * counter], encode[2 * counter + 1]);

                // Clamps the encoded coordinate to the grid, so the indexes stay within 0..Size-1.
                list5 = (list5 > size[counter] - 1 ? size[counter] - 1 : (list5 < 0 ? 0 : list5));

                // Example: a coordinate of 2.3 gives lower index 2, upper index 3 and fraction
                // 0.3; an exact 2.0 gives 2, 2 and 0, so both neighbours are the same sample.
                list1[counter] = (int)Math.Floor(list5);
                list2[counter] = (int)Math.Ceiling(list5);

                list4[counter] = list5 - list1[counter];

            }

            // Samples are stored with the output index varying fastest, then the first input, then
            // the next; for example, 3 outputs and Size 4 5 give strides 3 and 12.
            list3[0] = outputCount;
            for (counter = 1; counter < inputCount; counter++)
                list3[counter] = list3[counter - 1] * size[counter - 1];

            double c1, c2, c3, c4, c12, c34;
            double dd;

            for (counter = 0; counter < outputCount; counter++)
            {
                // With one input, the result is a linear blend of this output's two neighbouring
                // samples.
                if (inputCount == 1)
                {
                    c1 = sampleAr[list1[0] * outputCount + counter];
                    c2 = sampleAr[list2[0] * outputCount + counter];
                    dd = c1 + (c2 - c1) * list4[0];

                    // The 0..1 value is converted with this output's Decode pair and then clamped
                    // to its Range pair; the other branches finish the same way.
                    outputAr[counter] = ActivityFactory.NavigateProcess(dd, 0, 1, decode[2 * counter], decode[2 * counter + 1]);
                    outputAr[counter] = (outputAr[counter] > range[2 * counter + 1] ? range[2 * counter + 1] : (outputAr[counter] < range[2 * counter] ? range[2 * counter] : outputAr[counter]));
                }
                else if (inputCount == 2)
                {
                    // With two inputs, the result is a bilinear blend: first along the first input
                    // for the c1/c2 and c3/c4 pairs, then along the second input; i2 equals
                    // list3[1].
                    int i1, i2;
                    i1 = outputCount;
                    i2 = i1 * size[0];

                    c1 = sampleAr[list1[0] * i1 + list1[1] * i2 + counter];
                    c2 = sampleAr[list2[0] * i1 + list1[1] * i2 + counter];
                    c3 = sampleAr[list1[0] * i1 + list2[1] * i2 + counter];
                    c4 = sampleAr[list2[0] * i1 + list2[1] * i2 + counter];

                    c12 = c1 + (c2 - c1) * list4[0];
                    c34 = c3 + (c4 - c3) * list4[0];
                    dd = c12 + (c34 - c12) * list4[1];

                    outputAr[counter] = ActivityFactory.NavigateProcess(dd, 0, 1, decode[2 * counter], decode[2 * counter + 1]);
                    outputAr[counter] = (outputAr[counter] > range[2 * counter + 1] ? range[2 * counter + 1] : (outputAr[counter] < range[2 * counter] ? range[2 * counter] : outputAr[counter]));
                }
                else
                {
                    // With three or more inputs, InterpolateSamples recurses from the last
                    // dimension down to the first.
                    dd = InterpolateSamples(sampleAr, list3, list1, list2, list4, inputCount - 1, counter);
                    outputAr[counter] = ActivityFactory.NavigateProcess(dd, 0, 1, decode[2 * counter], decode[2 * counter + 1]);
                    outputAr[counter] = (outputAr[counter] > range[2 * counter + 1] ? range[2 * counter + 1] : (outputAr[counter] < range[2 * counter] ? range[2 * counter] : outputAr[counter]));
                }

            }
            return outputAr;
        }

        /// <summary>
        /// Multilinear interpolation: at dimension hh it adds the lower and upper offsets
        /// lt[hh]*dl[hh] and n[hh]*dl[hh] to the running index counter. It recurses down to
        /// dimension 0, where both indexes are read from the table, and blends each pair by s[hh],
        /// so d inputs read 2^d samples.
        /// </summary>
        double InterpolateSamples(double[] sampleAr, int[] dl, int[] lt, int[] n, double[] s, int hh, int counter)
        {
            double v1, v2;
            int komb = lt[hh] * dl[hh] + counter;
            int kombk = n[hh] * dl[hh] + counter;

            if (hh == 0)
            {
                v1 = sampleAr[komb];
                v2 = sampleAr[kombk];
            }
            else
            {
                v1 = InterpolateSamples(sampleAr, dl, lt, n, s, hh - 1, komb);
                v2 = InterpolateSamples(sampleAr, dl, lt, n, s, hh - 1, kombk);
            }
            return v1 + (v2 - v1) * s[hh];
        }

        /// <summary>
        /// Fills sampleAr with one entry per output per grid point, so its length is RangeCount
        /// times the product of Size; for example, 3 outputs and Size 4 5 give 60 entries.
        /// </summary>
        void BuildTable()
        {
            int counter = 0;
            int cout = RangeCount;
            int cin = InputCount;
            int[] siz = Size;

            if (cout < 0)
                throw new InvalidDataException();

            for (counter = 0; counter < cin; counter++)
            {
                if (siz[counter] < 1)
                    throw new InvalidDataException();
                // checked makes an oversized count throw OverflowException instead of wrapping to
                // a small value; a Size below 1 is rejected before this.
                cout = checked(cout * siz[counter]);
            }

            sampleAr = new double[cout];

            System.IO.Stream st = ((PdfCosStream)cosDictionary).DecodedStream;
            BitStreamReader bs = new BitStreamReader(st);

            int counter1 = BitsPerSample;
            double dc = 0;

            // Sizes of 1, 2, 4 and 12 bits go through the bit reader, while 8, 16, 24 and 32 bits
            // are read as whole bytes, most significant first. Each value is divided by 2^bits -
            // 1: an 8-bit 128 gives about 0.502, and 16-bit bytes 1 and 0 give 256/65535.
            for (counter = 0; counter < cout; counter++)
            {
                switch (counter1)
                {
                    case 1:
                        dc = bs.ReadBits(1);
                        break;
                    case 2:
                        dc = bs.ReadBits(2) / 3d;
                        break;
                    case 4:
                        dc = bs.ReadBits(4) / 15d;
                        break;
                    case 8:
                        dc = st.ReadByte() / 255d;
                        break;
                    case 12:
                        dc = bs.ReadBits(12) / 4095d;
                        break;
                    case 16:
                        dc = (uint)((st.ReadByte() << 8) | st.ReadByte()) / 65535d;
                        break;
                    case 24:
                        dc = (uint)((st.ReadByte() << 16) | (st.ReadByte() << 8) | (st.ReadByte())) / 16777215d;
                        break;
                    case 32:
                        dc = (uint)((st.ReadByte() << 24) | (st.ReadByte() << 16) | (st.ReadByte() << 8) | (st.ReadByte())) / 4294967295.0d;
                        break;
                }
                sampleAr[counter] = dc;
            }

        }

        /// <summary>
        /// For an RGB colour space, a Range of six numbers (three outputs) becomes a single output
        /// by weighting the channels 0.2126, 0.7152 and 0.0722 in Range, Decode and, for 8-bit
        /// tables, the sample bytes. Example: Range 0 1 0 1 0 1 becomes 0 1, and sample bytes 255 0
        /// 0 become 54.
        /// </summary>
        internal override void DeleteAddin(PdfColorSpace space)
        {
            if (space.Type == PdfColorSpaceType.Rgb)
            {
                double[] range = Range;

                if (range.Length == 6)
                {
                    double[] newRange = new double[2];
                    newRange[0] = 0.2126 * range[0] + 0.7152 * range[2] + 0.0722 * range[4];
                    newRange[1] = 0.2126 * range[1] + 0.7152 * range[3] + 0.0722 * range[5];

                    double[] decode = Decode;
                    double[] newDecode = null;
                    if (decode != null && decode.Length == 6)
                    {
                        newDecode = new double[2];

                        newDecode[0] = 0.2126 * decode[0] + 0.7152 * decode[2] + 0.0722 * decode[4];
                        newDecode[1] = 0.2126 * decode[1] + 0.7152 * decode[3] + 0.0722 * decode[5];
                    }

                    // Only Size[0] is used, so the byte rewrite treats the table as one input with
                    // three interleaved bytes per grid point.
                    int sampleSize = Size[0];
                    byte[] sample = null;
                    byte[] samples = Samples;

                    if (BitsPerSample == 8)
                    {
                        sample = new byte[sampleSize];

                        for (int m = 0; m < sampleSize; m++)
                        {
                            sample[m] = (byte)(0.2126 * samples[3 * m] + 0.7152 * samples[3 * m + 1] + 0.0722 * samples[3 * m + 2]);
                        }
                    }

                    // Range and Decode change only when the samples were rewritten; any other bit
                    // size leaves the function as it was.
                    if (sample != null)
                    {
                        Samples = sample;
                        Range = newRange;
                        if (newDecode != null)
                            Decode = newDecode;
                    }
                }
            }

        }
    }
}
