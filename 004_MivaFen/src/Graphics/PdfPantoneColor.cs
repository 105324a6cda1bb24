/*
 * Supplies named spot colours as static properties of the partial PdfPantoneColor class, and every
 * getter follows the same recipe. A getter creates an exponential tint-transform function and
 * stores a four-value output array in its C1. It then attaches that function and a colorant name
 * to a new separation colour space, and wraps the space in a new PdfPantoneColor. Nothing is
 * cached or shared between getters, so every property read allocates new objects. Under the PDF
 * exponential-interpolation rule, a tint of 1 evaluates to exactly C1, so these arrays fix each
 * ink's output at full strength.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    ///     Defines Pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        #region Specific Colors

        /// <summary>
        ///     Represents PDF CMYK based WarmGray4 color.
        /// </summary>
        public static PdfPantoneColor WarmGray4
        {
            // Builds a new instance on every read instead of returning a cached one. Two reads of
            // WarmGray4 therefore give distinct objects, each with its own colour space, function
            // and C1 array, and changing one does not affect the next read.
            get
            {
                // Every getter in this file passes true here. A colour added with a different
                // argument would be built unlike all the others, since this argument's effect lies
                // inside PdfExponentialFunction.
                var tfun = new PdfExponentialFunction(true);
                // C1 is the output at full tint. In PDF exponential interpolation y = C0 + x^N ×
                // (C1 − C0), so at x = 1 the result is C1 whatever N is: here 0, 0.04, 0.09, 0.24.
                // The f-suffixed literals are floats widened to double, so 0.04f is stored as
                // about 0.0399999991, not exactly 0.04. The array holds four entries, so the space
                // the function writes into must take four components.
                tfun.C1 = new double[] { 0, 0.04f, 0.09f, 0.24f };
                var cs = new PdfSeparationColorSpace();
                // The colorant name is the identifier of this ink. For the WarmGray, CoolGray and
                // Black properties it equals the property name, whereas the numbered PANTONE
                // properties below use a spaced form.
                cs.Colorant = "WarmGray4";
                // The space holds both the colorant name and the tint function before it reaches
                // the constructor, which receives it fully configured.
                cs.TintTransform = tfun;
                // The new colour wraps the space just built. Nothing else keeps a reference to it,
                // so the caller is its only holder.
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray5 color.
        /// </summary>
        public static PdfPantoneColor WarmGray5
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // Full-tint output 0, 0.05, 0.1, 0.29. Each of the last three entries is higher
                // than WarmGray4's, continuing the rise across this series.
                tfun.C1 = new double[] { 0, 0.05f, 0.1f, 0.29f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray5";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray6 color.
        /// </summary>
        public static PdfPantoneColor WarmGray6
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.06, 0.12, 0.31. The fourth entry grows by only 0.02 over WarmGray5, a
                // smaller step than the 0.05 between WarmGray4 and WarmGray5.
                tfun.C1 = new double[] { 0, 0.06f, 0.12f, 0.31f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray6";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray7 color.
        /// </summary>
        public static PdfPantoneColor WarmGray7
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.08, 0.14, 0.38 at tint 1. Like the rest, 0.08f and 0.14f are float
                // literals, so the stored doubles differ slightly from the decimals written.
                tfun.C1 = new double[] { 0, 0.08f, 0.14f, 0.38f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray7";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray8 color.
        /// </summary>
        public static PdfPantoneColor WarmGray8
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.09, 0.16, 0.43. The first entry stays 0 throughout the WarmGray series, so
                // only the other three outputs carry this ink at full strength.
                tfun.C1 = new double[] { 0, 0.09f, 0.16f, 0.43f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray8";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray9 color.
        /// </summary>
        public static PdfPantoneColor WarmGray9
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.11, 0.2, 0.47. Here 0.2f widens to about 0.200000003 as a double.
                tfun.C1 = new double[] { 0, 0.11f, 0.2f, 0.47f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray9";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray10 color.
        /// </summary>
        public static PdfPantoneColor WarmGray10
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.14, 0.28, 0.55. The third entry is exactly twice the second, as it also is
                // in WarmGray11.
                tfun.C1 = new double[] { 0, 0.14f, 0.28f, 0.55f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray10";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based WarmGray11 color.
        /// </summary>
        public static PdfPantoneColor WarmGray11
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.17, 0.34, 0.62, the largest fourth entry of the WarmGray series. A further
                // colour would need its own getter repeating the same four steps.
                tfun.C1 = new double[] { 0, 0.17f, 0.34f, 0.62f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "WarmGray11";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray1 color.
        /// </summary>
        public static PdfPantoneColor CoolGray1
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // Only the fourth entry is non-zero, 0.06. The same holds through CoolGray7, where
                // that entry reaches 0.37.
                tfun.C1 = new double[] { 0, 0, 0, 0.06f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray1";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray2 color.
        /// </summary>
        public static PdfPantoneColor CoolGray2
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.1f is stored as about 0.100000001 after widening to double. The three zero
                // entries mean those outputs are 0 at full tint.
                tfun.C1 = new double[] { 0, 0, 0, 0.1f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray2";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray3 color.
        /// </summary>
        public static PdfPantoneColor CoolGray3
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // Fourth entry 0.17 at tint 1. With an exponent of 1 and a zero C0, a tint of 0.5
                // would give 0.085 for that output under the interpolation rule.
                tfun.C1 = new double[] { 0, 0, 0, 0.17f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray3";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray4 color.
        /// </summary>
        public static PdfPantoneColor CoolGray4
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.24 in the fourth place matches WarmGray4's fourth entry, but the three zeros
                // before it differ from WarmGray4's 0, 0.04, 0.09.
                tfun.C1 = new double[] { 0, 0, 0, 0.24f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray4";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray5 color.
        /// </summary>
        public static PdfPantoneColor CoolGray5
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.29 in the fourth place equals WarmGray5's fourth entry, with the other outputs
                // at zero.
                tfun.C1 = new double[] { 0, 0, 0, 0.29f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray5";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray6 color.
        /// </summary>
        public static PdfPantoneColor CoolGray6
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.31 matches WarmGray6's fourth entry. The two properties still build separate
                // spaces under different colorant names.
                tfun.C1 = new double[] { 0, 0, 0, 0.31f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray6";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray7 color.
        /// </summary>
        public static PdfPantoneColor CoolGray7
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.37 is the last CoolGray value with zeros in the first three entries.
                tfun.C1 = new double[] { 0, 0, 0, 0.37f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray7";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray8 color.
        /// </summary>
        public static PdfPantoneColor CoolGray8
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // From here on the second entry becomes non-zero. The output is 0, 0.01, 0, 0.43,
                // with the third entry still 0.
                tfun.C1 = new double[] { 0, 0.01f, 0, 0.43f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray8";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray9 color.
        /// </summary>
        public static PdfPantoneColor CoolGray9
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.01, 0, 0.51. The second entry repeats CoolGray8's 0.01 while the fourth
                // rises by 0.08.
                tfun.C1 = new double[] { 0, 0.01f, 0, 0.51f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray9";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray10 color.
        /// </summary>
        public static PdfPantoneColor CoolGray10
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.02, 0, 0.6. Here 0.6f widens to about 0.600000024 as a double.
                tfun.C1 = new double[] { 0, 0.02f, 0, 0.6f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray10";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based CoolGray11 color.
        /// </summary>
        public static PdfPantoneColor CoolGray11
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.02, 0, 0.68, the highest fourth entry among the CoolGray properties.
                tfun.C1 = new double[] { 0, 0.02f, 0, 0.68f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "CoolGray11";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based Black2 color.
        /// </summary>
        public static PdfPantoneColor Black2
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.03, 0.55, 0.87. Unlike the gray series, the third entry is large, so this
                // ink's full-tint output is not confined to the fourth component.
                tfun.C1 = new double[] { 0, 0.03f, 0.55f, 0.87f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "Black2";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based Black3 color.
        /// </summary>
        public static PdfPantoneColor Black3
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.6, 0, 0.6, 0.91. The first entry is non-zero here, unlike Black2, and equals
                // the third.
                tfun.C1 = new double[] { 0.6f, 0, 0.6f, 0.91f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "Black3";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based Black4 color.
        /// </summary>
        public static PdfPantoneColor Black4
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // The literal 1 in the third place is an int converted to 1.0. That is the top of
                // the 0 to 1 range that every entry in this file stays within.
                tfun.C1 = new double[] { 0, 0.22f, 1, 0.89f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "Black4";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based Black5 color.
        /// </summary>
        public static PdfPantoneColor Black5
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.4, 0.22, 0.87. Here the second entry exceeds the third, the reverse of
                // Black2 and Black4.
                tfun.C1 = new double[] { 0, 0.4f, 0.22f, 0.87f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "Black5";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based Black6 color.
        /// </summary>
        public static PdfPantoneColor Black6
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 1, 0.35, 0, 1. Two entries sit at the maximum of 1, so at full tint those
                // outputs reach their highest value.
                tfun.C1 = new double[] { 1, 0.35f, 0, 1 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "Black6";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based Black7 color.
        /// </summary>
        public static PdfPantoneColor Black7
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0, 0.15, 0.82. Only the third and fourth outputs are non-zero.
                tfun.C1 = new double[] { 0, 0, 0.15f, 0.82f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "Black7";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE448 color.
        /// </summary>
        public static PdfPantoneColor PANTONE448
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.65, 0.58, 1, 0.35. All four outputs are non-zero, unlike the gray entries and
                // most Black entries above.
                tfun.C1 = new double[] { 0.65f, 0.58f, 1, 0.35f };
                var cs = new PdfSeparationColorSpace();
                // The colorant text has spaces and a trailing C rather than the property name.
                // Anything matching separations by colorant must use this exact string.
                cs.Colorant = "PANTONE 448 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE449 color.
        /// </summary>
        public static PdfPantoneColor PANTONE449
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.65, 0.55, 1, 0.28. The first and third entries match PANTONE448, while the
                // second and fourth are lower.
                tfun.C1 = new double[] { 0.65f, 0.55f, 1, 0.28f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 449 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE450 color.
        /// </summary>
        public static PdfPantoneColor PANTONE450
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // The unsuffixed 0.5 is a double literal, not a float. Because 0.5 is exactly
                // representable, it stores the same value 0.5f would.
                tfun.C1 = new double[] { 0.6f, 0.5, 1, 0.22f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 450 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE451 color.
        /// </summary>
        public static PdfPantoneColor PANTONE451
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.33, 0.28, 0.58, 0. The fourth entry is 0 here and for PANTONE452 to
                // PANTONE454, whose other entries shrink step by step.
                tfun.C1 = new double[] { 0.33f, 0.28f, 0.58f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 451 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE452 color.
        /// </summary>
        public static PdfPantoneColor PANTONE452
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.24, 0.18, 0.42, 0. Each of the first three entries is lower than PANTONE451's.
                tfun.C1 = new double[] { 0.24f, 0.18f, 0.42f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 452 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE453 color.
        /// </summary>
        public static PdfPantoneColor PANTONE453
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.14, 0.1, 0.27, continuing the decline, with the fourth output still 0.
                tfun.C1 = new double[] { 0.14f, 0.1f, 0.27f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 453 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE454 color.
        /// </summary>
        public static PdfPantoneColor PANTONE454
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.09, 0.06, 0.17, 0, the smallest values in the PANTONE451 to PANTONE454 run.
                tfun.C1 = new double[] { 0.09f, 0.06f, 0.17f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 454 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4485 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4485
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.26, 1, 0.69. The first output is 0, unlike PANTONE448's 0.65.
                tfun.C1 = new double[] { 0, 0.26f, 1, 0.69f };
                var cs = new PdfSeparationColorSpace();
                // The property name runs the digits together, but the colorant string splits them
                // with a space before the 5. The string is used exactly as written.
                cs.Colorant = "PANTONE 448 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4495 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4495
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.2, 0.95, 0.46. Like the others, 0.95f is stored as the nearest float
                // widened to double, not exactly 0.95.
                tfun.C1 = new double[] { 0, 0.2f, 0.95f, 0.46f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 449 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4505 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4505
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.15, 0.78, 0.36. The first output stays 0 across PANTONE4485 to PANTONE4545,
                // while the fourth falls from 0.69 here down to 0.06.
                tfun.C1 = new double[] { 0, 0.15f, 0.78f, 0.36f };
                var cs = new PdfSeparationColorSpace();
                // The colorant follows the same spaced pattern as the other four-digit entries in
                // this run, with the final digit separated from the number.
                cs.Colorant = "PANTONE 450 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4515 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4515
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.09, 0.5, 0.24. The 0.5 here is again an unsuffixed double, identical in
                // value to 0.5f.
                tfun.C1 = new double[] { 0, 0.09f, 0.5, 0.24f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 451 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4525 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4525
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.07, 0.39, 0.17. Unlike PANTONE452's zero fourth entry, this ink's fourth
                // output is 0.17.
                tfun.C1 = new double[] { 0, 0.07f, 0.39f, 0.17f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 452 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4535 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4535
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.04, 0.3, 0.11. Each entry after the first is lower than PANTONE4525's.
                tfun.C1 = new double[] { 0, 0.04f, 0.3f, 0.11f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 453 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4545 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4545
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.03, 0.19, 0.06, the lowest values in the PANTONE4485 to PANTONE4545 run.
                tfun.C1 = new double[] { 0, 0.03f, 0.19f, 0.06f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 454 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE455 color.
        /// </summary>
        public static PdfPantoneColor PANTONE455
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.17, 1, 0.65. From PANTONE455 to PANTONE457 the third entry stays 1 and the
                // fourth falls from 0.65 through 0.43 to 0.28.
                tfun.C1 = new double[] { 0, 0.17f, 1, 0.65f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 455 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE456 color.
        /// </summary>
        public static PdfPantoneColor PANTONE456
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.15, 1, 0.43. Only the second and fourth entries differ from PANTONE455.
                tfun.C1 = new double[] { 0, 0.15f, 1, 0.43f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 456 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE457 color.
        /// </summary>
        public static PdfPantoneColor PANTONE457
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.15, 1, 0.28. The second entry repeats PANTONE456's 0.15 while the fourth
                // drops by 0.15.
                tfun.C1 = new double[] { 0, 0.15f, 1, 0.28f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 457 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE458 color.
        /// </summary>
        public static PdfPantoneColor PANTONE458
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.1, 0.1, 0.73, 0. The fourth output is 0 from here through PANTONE461, and the
                // third falls from 0.73 to 0.35.
                tfun.C1 = new double[] { 0.1f, 0.1f, 0.73f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 458 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE459 color.
        /// </summary>
        public static PdfPantoneColor PANTONE459
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.06, 0.07, 0.55, 0. The second entry now exceeds the first.
                tfun.C1 = new double[] { 0.06f, 0.07f, 0.55f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 459 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE460 color.
        /// </summary>
        public static PdfPantoneColor PANTONE460
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.04, 0.05, 0.44, 0. Every non-zero entry is lower than PANTONE459's.
                tfun.C1 = new double[] { 0.04f, 0.05f, 0.44f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 460 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE461 color.
        /// </summary>
        public static PdfPantoneColor PANTONE461
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.03, 0.03, 0.35, 0, the lightest of the PANTONE458 to PANTONE461 run.
                tfun.C1 = new double[] { 0.03f, 0.03f, 0.35f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 461 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE462 color.
        /// </summary>
        public static PdfPantoneColor PANTONE462
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.5, 0.58, 1, 0.45. The leading 0.5 is an unsuffixed double literal, equal in
                // value to 0.5f. From PANTONE462 to PANTONE464 the third entry stays at 1.
                tfun.C1 = new double[] { 0.5, 0.58f, 1, 0.45f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 462 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE463 color.
        /// </summary>
        public static PdfPantoneColor PANTONE463
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.3, 0.56, 1, 0.37. The first entry drops by 0.2 from PANTONE462 while the third
                // stays 1.
                tfun.C1 = new double[] { 0.3f, 0.56f, 1, 0.37f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 463 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE464 color.
        /// </summary>
        public static PdfPantoneColor PANTONE464
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.1, 0.49, 1, 0.35. This is the last entry in the PANTONE462 to PANTONE464 run
                // with a full third output.
                tfun.C1 = new double[] { 0.1f, 0.49f, 1, 0.35f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 464 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE465 color.
        /// </summary>
        public static PdfPantoneColor PANTONE465
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.2, 0.32, 0.58, 0. The fourth entry is 0 from here through PANTONE468, and each
                // other entry decreases at every step.
                tfun.C1 = new double[] { 0.2f, 0.32f, 0.58f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 465 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE466 color.
        /// </summary>
        public static PdfPantoneColor PANTONE466
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.12, 0.22, 0.43, 0. Each of the first three entries is lower than PANTONE465's.
                tfun.C1 = new double[] { 0.12f, 0.22f, 0.43f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 466 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE467 color.
        /// </summary>
        public static PdfPantoneColor PANTONE467
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.09, 0.15, 0.34, 0, continuing the decline with a zero fourth output.
                tfun.C1 = new double[] { 0.09f, 0.15f, 0.34f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 467 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE468 color.
        /// </summary>
        public static PdfPantoneColor PANTONE468
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0.06, 0.09, 0.23, 0, the smallest values of the PANTONE465 to PANTONE468 run.
                tfun.C1 = new double[] { 0.06f, 0.09f, 0.23f, 0 };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 468 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        /// <summary>
        ///     Represents PDF CMYK based PANTONE4625 color.
        /// </summary>
        public static PdfPantoneColor PANTONE4625
        {
            get
            {
                var tfun = new PdfExponentialFunction(true);
                // 0, 0.6, 1, 0.79. Its colorant is written in the spaced four-digit form, "PANTONE
                // 462 5 C", and like every getter here it returns a newly built colour on each
                // read.
                tfun.C1 = new double[] { 0, 0.6f, 1, 0.79f };
                var cs = new PdfSeparationColorSpace();
                cs.Colorant = "PANTONE 462 5 C";
                cs.TintTransform = tfun;
                return new PdfPantoneColor(cs);
            }
        }

        #endregion Specific Colors
    }
}
