/*
 * Wraps a two-element COS array, a CalGray name followed by a parameter dictionary, and exposes
 * the dictionary's white point, black point and gamma as properties. These properties read and
 * write element 1 directly, so no values are kept on the object itself. ConvertToRgb and the
 * gray-producing UncheckAssembly both take a double component, round it to an index, clamp it to
 * 0..255 and look it up in a 256-entry packed table, then either split out the three 8-bit
 * channels or average them. RebuildAssembly goes the other way, building a PdfCalGrayColor bound
 * to this space from a single component.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents CalGray color space.
    /// </summary>
    public class PdfCalGrayColorSpace : PdfColorSpace
    {
        #region Constructors

        /// <summary>
        /// Wraps an existing array as it stands; unlike the public constructor it adds no entries
        /// and sets no defaults, so the properties rely on element 1 already being a dictionary.
        /// </summary>
        internal PdfCalGrayColorSpace(PdfCosArray colorSpaceArray) : base(colorSpaceArray)
        {
            type = PdfColorSpaceType.CalGray;
        }

        /// <summary>
        /// Creates new instance of PdfCalGrayColorSpace.
        /// </summary>
        public PdfCalGrayColorSpace() : base(new PdfCosArray())
        {
            // The name must go in at index 0 and the dictionary at index 1 before WhitePoint and
            // Gamma are assigned, because their setters cast element 1 to a dictionary and write
            // into it.
            ColorSpaceArray.Add(PdfNames.CalGray);
            ColorSpaceArray.Add(new PdfCosDictionary());

            // No black point is written here, so BlackPoint reads back as null until it is set.
            WhitePoint = new double[] { 0.95050, 1.00000, 1.08900 };
            Gamma = 1.0;

            type = PdfColorSpaceType.CalGray;
        }

        #endregion

        #region Member

        /// <summary>
        /// 256 packed entries, indexed by a component rounded to 0..255; the readers below take
        /// bits 16-23, 8-15 and 0-7 of an entry as the red, green and blue bytes and ignore any
        /// higher bits.
        /// </summary>
        private static uint[] grayToRgb = new uint[]
        {
            4278190080,4279045389,4279637526,4280032284,
            4280427042,4280690214,4280953386,4281216558,
            4281479730,4281677109,4281874488,4282071867,
            4282203453,4282400832,4282532418,4282729797,
            4282861383,4282992969,4283124555,4283256141,
            4283387727,4283519313,4283650899,4283782485,
            4283848278,4283979864,4284111450,4284243036,
            4284308829,4284440415,4284506208,4284637794,
            4284703587,4284835173,4284900966,4285032552,
            4285098345,4285164138,4285295724,4285361517,
            4285427310,4285558896,4285624689,4285690482,
            4285756275,4285887861,4285953654,4286019447,
            4286085240,4286151033,4286216826,4286348412,
            4286414205,4286479998,4286545791,4286611584,
            4286677377,4286743170,4286808963,4286874756,
            4286940549,4287006342,4287072135,4287137928,
            4287203721,4287269514,4287335307,4287401100,
            4287466893,4287532686,4287598479,4287664272,
            4287730065,4287795858,4287861651,4287927444,
            4287927444,4287993237,4288059030,4288124823,
            4288190616,4288256409,4288322202,4288387995,
            4288387995,4288453788,4288519581,4288585374,
            4288651167,4288651167,4288716960,4288782753,
            4288848546,4288914339,4288914339,4288980132,
            4289045925,4289111718,4289177511,4289177511,
            4289243304,4289309097,4289374890,4289374890,
            4289440683,4289506476,4289572269,4289572269,
            4289638062,4289703855,4289703855,4289769648,
            4289835441,4289901234,4289901234,4289967027,
            4290032820,4290032820,4290098613,4290164406,
            4290164406,4290230199,4290295992,4290361785,
            4290361785,4290427578,4290493371,4290493371,
            4290559164,4290624957,4290624957,4290690750,
            4290690750,4290756543,4290822336,4290822336,
            4290888129,4290953922,4290953922,4291019715,
            4291085508,4291085508,4291151301,4291151301,
            4291217094,4291282887,4291282887,4291348680,
            4291348680,4291414473,4291480266,4291480266,
            4291546059,4291546059,4291611852,4291677645,
            4291677645,4291743438,4291743438,4291809231,
            4291875024,4291875024,4291940817,4291940817,
            4292006610,4292006610,4292072403,4292138196,
            4292138196,4292203989,4292203989,4292269782,
            4292269782,4292335575,4292335575,4292401368,
            4292401368,4292467161,4292532954,4292532954,
            4292598747,4292598747,4292664540,4292664540,
            4292730333,4292730333,4292796126,4292796126,
            4292861919,4292861919,4292927712,4292927712,
            4292993505,4293059298,4293059298,4293125091,
            4293125091,4293190884,4293190884,4293256677,
            4293256677,4293322470,4293322470,4293388263,
            4293388263,4293454056,4293454056,4293519849,
            4293519849,4293585642,4293585642,4293651435,
            4293651435,4293717228,4293717228,4293783021,
            4293783021,4293848814,4293848814,4293848814,
            4293914607,4293914607,4293980400,4293980400,
            4294046193,4294046193,4294111986,4294111986,
            4294177779,4294177779,4294243572,4294243572,
            4294309365,4294309365,4294375158,4294375158,
            4294375158,4294440951,4294440951,4294506744,
            4294506744,4294572537,4294572537,4294638330,
            4294638330,4294704123,4294704123,4294704123,
            4294769916,4294769916,4294835709,4294835709,
            4294901502,4294901502,4294967295,4294967295
        };

        /// <summary>
        /// Every property below indexes element 1 of this array as the parameter dictionary.
        /// </summary>
        internal PdfCosArray ColorSpaceArray
        {
            get
            {
                return DisconnectBookmark as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets or sets white point of color space.
        /// </summary>
        public double[] WhitePoint
        {
            get
            {
                double[] result = null;
                // Yields null when the dictionary has no WhitePoint entry or the entry is not an
                // array, rather than throwing.
                PdfCosArray whitePointArray = (ColorSpaceArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (whitePointArray != null)
                {
                    result = whitePointArray.DisableDeployment();
                }
                return result;
            }
            set
            {
                // A null array is rejected with the same exception as a wrong length, so the white
                // point can only be replaced by another three-element array, never removed.
                if (value == null || value.Length != 3)
                {
                    throw new System.ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
                }

                (ColorSpaceArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets black point of color space.
        /// </summary>
        public double[] BlackPoint
        {
            get
            {
                double[] result = null;
                PdfCosArray blackPointArray = (ColorSpaceArray[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (blackPointArray != null)
                {
                    result = blackPointArray.DisableDeployment();
                }
                return result;
            }
            set
            {
                // Unlike WhitePoint, null is accepted here and assigns null to the entry; only a
                // non-null array whose length is not 3 throws.
                if (value != null && value.Length != 3)
                {
                    throw new System.ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
                }

                PdfCosDictionary buildAction = ColorSpaceArray[1] as PdfCosDictionary;
                if (value != null)
                {
                    buildAction[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    buildAction[PdfNames.BlackPoint] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets gamma function for gray component.
        /// </summary>
        public double Gamma
        {
            get
            {
                // Reads the entry by its literal key and passes 1.0 as the second argument, the
                // same value the public constructor writes as the default.
                return (ColorSpaceArray[1] as PdfCosDictionary).CleanContext("/Gamma", 1.0);
            }
            set
            {
                (ColorSpaceArray[1] as PdfCosDictionary)[PdfNames.Gamma] = new PdfCosNumber(value);
            }
        }

        #endregion

        #region PdfColorSpace Overrides

        /// <summary>
        /// Gets number of color components in CalGray color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        internal override PdfColorSpaceType SortImage
        {
            get
            {
                // Reports Gray here, while both constructors set the type field to CalGray.
                return PdfColorSpaceType.Gray;
            }
        }

        #endregion

        #region PdfColorSpace Methods

        /// <summary>
        /// Converts color to standard rgb color.
        /// </summary>
        /// <param name="color">Color to convert.</param>
        /// <param name="colorOffset">Offset of color in color array.</param>
        /// <param name="rgb">Destination array.</param>
        /// <param name="rgbOffset">Offset in destination array.</param>
        /// <param name="threadID">Index of thread.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // Adding 0.5 before truncation rounds to the nearest index: 0.5 gives 127.5 + 0.5 =
            // 128, and 0.2 gives 51 + 0.5, which truncates to 51.
            int index = (int)(color[colorOffset] * 255 + 0.5);
            // Clamping keeps out-of-range components inside the 256-entry table; for example, 1.2
            // gives 306.5, which truncates to 306 and is clamped to 255.
            if (index > 255)
            {
                index = 255;
            }
            if (index < 0)
            {
                index = 0;
            }
            // Writes three bytes starting at rgbOffset, in the order red, green, blue.
            rgb[rgbOffset] = (byte)((grayToRgb[index] >> 16) & 0xff);
            rgb[rgbOffset + 1] = (byte)((grayToRgb[index] >> 8) & 0xff);
            rgb[rgbOffset + 2] = (byte)((grayToRgb[index]) & 0xff);
        }

        internal override void UncheckAssembly(double[] color, int colorOffset, double[] gray, int grayOffset)
        {
            // Uses the same rounding and clamping as ConvertToRgb, so for a given component both
            // methods read the same table entry.
            int num = (int)(color[colorOffset] * 255 + 0.5);
            if (num > 255)
            {
                num = 255;
            }
            if (num < 0)
            {
                num = 0;
            }

            // Sums the three channel bytes and divides by 3 in integer arithmetic, dropping any
            // remainder: channels of 200, 201 and 202 give 603 / 3 = 201, which is stored as 201 /
            // 255, about 0.788.
            uint num3 = ((grayToRgb[num] >> 16) & 0xff) + ((grayToRgb[num] >> 8) & 0xff) + ((grayToRgb[num]) & 0xff);
            num3 /= 3U;
            gray[grayOffset] = (double)num3 / 255;
        }

        internal override PdfColor RebuildAssembly(double[] components)
        {
            // Only components[0] is read; the Gray setter throws ArgumentOutOfRangeException
            // outside 0..1, so unlike the conversions above no clamping happens here.
            return new PdfCalGrayColor(this) { Gray = components[0] };
        }

        #endregion
    }
}
