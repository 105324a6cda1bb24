/*
 * Supplies named spot colors as static read-only properties, and each property builds a new color
 * every time it is read. Every getter takes the same three steps. It creates an exponential tint
 * function and sets its C1 array to four output values. It puts that function, together with an
 * ink name, into a new separation color space. It then passes the finished space to the
 * PdfPantoneColor constructor. Nothing is cached or shared between getters, so a caller may change
 * a returned color without affecting later reads or other properties.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Reading this property twice gives two distinct objects, because each read constructs its
        /// own function, color space and color. Code that compares these colors should compare
        /// their content, not their references.
        /// </summary>
        public static PdfPantoneColor PANTONE2727
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // A PDF Type 2 function computes C0 + t^N × (C1 − C0). At full tint t = 1, t^N is
                // 1, so the output equals C1 whatever N and C0 are. Here that output is 0.71,
                // 0.42, 0.0, 0.0 to two places. At t = 0 the output is C0, which this getter does
                // not set. The long decimals are single-precision values widened to double, so
                // 0.7099999785423279 is 0.71 in float. A literal 0.71 written as a double would
                // hold a slightly different value.
                fTint.C1 = new double[] { 0.7099999785423279, 0.41999998688697815, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                // The colorant string is the separation's ink name. PDF treats Separation spaces
                // with the same name as the same colorant, so the exact spelling, the spacing and
                // the trailing "C" all decide which ink the content is matched to.
                csPantone.Colorant = "PANTONE 2727 C";
                // The name and the tint function are both assigned before the space reaches the
                // constructor, so the space is complete when PdfPantoneColor receives it.
                csPantone.TintTransform = fTint;

                // Each getter hands its own freshly built space to the constructor, so no two
                // colors returned here share a space or function object.
                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The construction matches PANTONE2727, but C1 is 1.0, 0.85, 0.0, 0.13, so the first entry
        /// reaches its maximum and the fourth entry becomes nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE2747
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // The full-tint output is exactly this array. If the first entry were greater than
                // 1.0 it would fall outside the 0 to 1 range that PDF device components normally
                // use.
                fTint.C1 = new double[] { 1.0, 0.8500000238418579, 0.0, 0.12999999523162842 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2747 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This getter differs from PANTONE2747 only in the second and fourth C1 entries: 0.85
        /// becomes 0.82, and 0.13 becomes 0.30.
        /// </summary>
        public static PdfPantoneColor PANTONE2757
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.8199999928474426, 0.0, 0.30000001192092896 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                // The name string carries the number 2757 and the trailing C. The property name
                // holds only the digits, so a search by ink name has to include the space and the
                // suffix.
                csPantone.Colorant = "PANTONE 2757 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The array continues the 2727–2767 run with the first entry at 1.0 and the third at 0.0.
        /// The fourth entry rises to 0.54, and the second falls to 0.78.
        /// </summary>
        public static PdfPantoneColor PANTONE2767
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // The full-tint output is 1.0, 0.78, 0.0, 0.54. PANTONE2768 below uses the same
                // 0.78 as its second entry but has 0.44 as its fourth.
                fTint.C1 = new double[] { 1.0, 0.7799999713897705, 0.0, 0.5400000214576721 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2767 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This starts the 2708–2768 run, built exactly like the others. Its first two C1 entries,
        /// 0.26 and 0.10, are the smallest of that run.
        /// </summary>
        public static PdfPantoneColor PANTONE2708
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // Only the first two entries are nonzero. At full tint the last two outputs are
                // exactly 0.0 whatever C0 holds, because t^N × (C1 − C0) cancels C0 at t = 1.
                fTint.C1 = new double[] { 0.25999999046325684, 0.10000000149011612, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2708 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array here is 0.67, 0.41, 0.0, 0.0. Both nonzero entries are larger than
        /// PANTONE2708's 0.26 and 0.10, and the last two entries are still zero.
        /// </summary>
        public static PdfPantoneColor PANTONE2718
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.6700000166893005, 0.4099999964237213, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2718 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry rises to 0.96 and the second to 0.69, while the last two stay 0.0. This
        /// is the last color in its run whose fourth entry is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE2728
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.9599999785423279, 0.6899999976158142, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2728 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// From this color onward the first entry is a full 1.0 and the fourth becomes nonzero.
        /// Here that fourth entry is 0.02.
        /// </summary>
        public static PdfPantoneColor PANTONE2738
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // 0.019999999552965164 is 0.02 held in single precision. The same tail appears in
                // PANTONE286, PANTONE293 and PANTONE3005, which share that fourth-entry value.
                fTint.C1 = new double[] { 1.0, 0.8700000047683716, 0.0, 0.019999999552965164 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2738 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This getter differs from PANTONE2738 by 0.01 in the second entry (0.87 becomes 0.88) and
        /// in the fourth entry, which goes from 0.02 to 0.14.
        /// </summary>
        public static PdfPantoneColor PANTONE2748
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.8799999952316284, 0.0, 0.14000000059604645 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2748 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.80, 0.0, 0.26. Its second entry is the smallest so far in the
        /// 2738–2768 set, and its fourth entry is larger than PANTONE2748's.
        /// </summary>
        public static PdfPantoneColor PANTONE2758
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // 0.800000011920929 is 0.8 in single precision. Because 0.8 has no exact binary
                // form, the stored double is slightly above 0.8.
                fTint.C1 = new double[] { 1.0, 0.800000011920929, 0.0, 0.25999999046325684 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2758 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This is the last of the 27x8 colors. Its C1 array is 1.0, 0.78, 0.0, 0.44, and at full
        /// tint the function returns exactly these four numbers.
        /// </summary>
        public static PdfPantoneColor PANTONE2768
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.7799999713897705, 0.0, 0.4399999976158142 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2768 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The three-digit names begin here. Each still follows the same recipe, so adding another
        /// color means copying one getter and changing only the property name, the C1 array and the
        /// colorant string.
        /// </summary>
        public static PdfPantoneColor PANTONE277
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // Only the first two entries are nonzero: 0.27 and 0.07. This array is close to
                // PANTONE2708's 0.26 and 0.10.
                fTint.C1 = new double[] { 0.27000001072883606, 0.07000000029802322, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 277 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.39, 0.14, 0.0, 0.0. Both nonzero entries are larger than PANTONE277's,
        /// and the last two entries are still zero.
        /// </summary>
        public static PdfPantoneColor PANTONE278
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.38999998569488525, 0.14000000059604645, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 278 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The full-tint output is 0.68, 0.34, 0.0, 0.0, which is the largest first entry among
        /// 277–279.
        /// </summary>
        public static PdfPantoneColor PANTONE279
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.6800000071525574, 0.3400000035762787, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 279 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry reaches 1.0 and the fourth becomes 0.18. The second entry, 0.72, is the
        /// same value that PANTONE281 uses next.
        /// </summary>
        public static PdfPantoneColor PANTONE280
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.7200000286102295, 0.0, 0.18000000715255737 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 280 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This getter shares its first three C1 entries with PANTONE280 exactly, 1.0, 0.72 and
        /// 0.0. Only the fourth entry differs: 0.32 instead of 0.18.
        /// </summary>
        public static PdfPantoneColor PANTONE281
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.7200000286102295, 0.0, 0.3199999928474426 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 281 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.68, 0.0, 0.54. Its fourth entry equals PANTONE2767's, and both
        /// are stored as 0.5400000214576721.
        /// </summary>
        public static PdfPantoneColor PANTONE282
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.6800000071525574, 0.0, 0.5400000214576721 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 282 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This starts the 283–289 run with only two nonzero entries, 0.35 and 0.09. The other two
        /// entries are zero at every tint for which C0 is zero in those positions.
        /// </summary>
        public static PdfPantoneColor PANTONE283
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.3499999940395355, 0.09000000357627869, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 283 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.55, 0.19, 0.0, 0.0. Its second entry, 0.19, is the same
        /// single-precision value that PANTONE299 uses.
        /// </summary>
        public static PdfPantoneColor PANTONE284
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.550000011920929, 0.1899999976158142, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 284 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry is 0.89 and the second 0.43, while the last two stay zero. The property
        /// name has only three digits, so it does not collide with four-digit names such as
        /// PANTONE2850, which this class does not define.
        /// </summary>
        public static PdfPantoneColor PANTONE285
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.8899999856948853, 0.4300000071525574, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 285 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry reaches 1.0 and the fourth is 0.02. This getter matches PANTONE2738's
        /// pattern, but its second entry is 0.66.
        /// </summary>
        public static PdfPantoneColor PANTONE286
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.6600000262260437, 0.0, 0.019999999552965164 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 286 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }
        /// <summary>
        /// The C1 array is 1.0, 0.68, 0.0, 0.12. Its second entry matches PANTONE282's, while its
        /// fourth entry is smaller.
        /// </summary>
        public static PdfPantoneColor PANTONE287
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.6800000071525574, 0.0, 0.11999999731779099 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 287 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The second entry drops to 0.67 and the fourth rises to 0.23. The first and third entries
        /// stay at 1.0 and 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE288
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.6700000166893005, 0.0, 0.23000000417232513 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 288 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The full-tint output is 1.0, 0.64, 0.0, 0.60. Its fourth entry is the largest among
        /// 283–289.
        /// </summary>
        public static PdfPantoneColor PANTONE289
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.6399999856948853, 0.0, 0.6000000238418579 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 289 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry is exactly 0.25, which is a power of two and so has no long decimal
        /// tail. The second entry, 0.02, does carry the single-precision tail.
        /// </summary>
        public static PdfPantoneColor PANTONE290
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.25, 0.019999999552965164, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 290 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.33, 0.03, 0.0, 0.0. Its second entry is among the smallest nonzero
        /// values in these getters; only PANTONE297's 0.01 is lower.
        /// </summary>
        public static PdfPantoneColor PANTONE291
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.33000001311302185, 0.029999999329447746, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 291 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry is 0.49 and the second 0.11, while the last two stay zero. The 0.49 here
        /// is the same float-widened value that PANTONE297 stores.
        /// </summary>
        public static PdfPantoneColor PANTONE292
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.49000000953674316, 0.10999999940395355, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 292 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The array becomes 1.0, 0.57, 0.0, 0.02. PANTONE295 repeats the same second entry, 0.57.
        /// </summary>
        public static PdfPantoneColor PANTONE293
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.5699999928474426, 0.0, 0.019999999552965164 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 293 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This getter differs from PANTONE293 in the second entry (0.58 instead of 0.57) and in
        /// the fourth entry (0.21 instead of 0.02).
        /// </summary>
        public static PdfPantoneColor PANTONE294
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.5799999833106995, 0.0, 0.20999999344348907 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 294 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.57, 0.0, 0.40. Only the fourth entry separates it from
        /// PANTONE293.
        /// </summary>
        public static PdfPantoneColor PANTONE295
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.5699999928474426, 0.0, 0.4000000059604645 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 295 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This is the last of 290–296. At full tint the output is 1.0, 0.46, 0.0, 0.70, and its
        /// fourth entry is the largest seen up to this point.
        /// </summary>
        public static PdfPantoneColor PANTONE296
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.46000000834465027, 0.0, 0.699999988079071 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 296 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The 29x5 names begin here, with C1 set to 0.41, 0.02, 0.0, 0.0. As with every getter
        /// here, the colorant string carries all four digits.
        /// </summary>
        public static PdfPantoneColor PANTONE2905
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.4099999964237213, 0.019999999552965164, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2905 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.59, 0.07, 0.0, 0.0. The first entry matches PANTONE2985's first entry
        /// exactly.
        /// </summary>
        public static PdfPantoneColor PANTONE2915
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.5899999737739563, 0.07000000029802322, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2915 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry is 0.85 and the second 0.24. PANTONE299 has the same 0.85 first entry
        /// but 0.19 as its second.
        /// </summary>
        public static PdfPantoneColor PANTONE2925
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.8500000238418579, 0.23999999463558197, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2925 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry is 1.0 and the second 0.46, with zero in both other positions. This is
        /// one of the few full-first-entry colors whose fourth entry is 0.0; PANTONE300 is another.
        /// </summary>
        public static PdfPantoneColor PANTONE2935
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.46000000834465027, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2935 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.45, 0.0, 0.14. Its fourth entry matches PANTONE2748's and appears
        /// as 0.14000000059604645 in both.
        /// </summary>
        public static PdfPantoneColor PANTONE2945
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.44999998807907104, 0.0, 0.14000000059604645 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2945 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This getter shares its first three entries with PANTONE2945. Only the fourth entry
        /// changes, from 0.14 to 0.37.
        /// </summary>
        public static PdfPantoneColor PANTONE2955
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.44999998807907104, 0.0, 0.3700000047683716 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2955 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The full-tint output is 1.0, 0.38, 0.0, 0.64, which ends the 29x5 run.
        /// </summary>
        public static PdfPantoneColor PANTONE2965
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.3799999952316284, 0.0, 0.6399999856948853 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2965 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The array is 0.49, 0.01, 0.0, 0.0. Its second entry, 0.01, is the smallest nonzero value
        /// among these getters.
        /// </summary>
        public static PdfPantoneColor PANTONE297
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.49000000953674316, 0.009999999776482582, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 297 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.69, 0.07, 0.0, 0.0. Its first entry matches PANTONE2728's second
        /// entry, 0.69.
        /// </summary>
        public static PdfPantoneColor PANTONE298
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.6899999976158142, 0.07000000029802322, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 298 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry is 0.85 and the second 0.19. These values put it between PANTONE298 and
        /// PANTONE300 in the size of the first entry.
        /// </summary>
        public static PdfPantoneColor PANTONE299
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.8500000238418579, 0.1899999976158142, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 299 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.44, 0.0, 0.0. With the fourth entry at zero, the full-tint output
        /// has just two nonzero components.
        /// </summary>
        public static PdfPantoneColor PANTONE300
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.4399999976158142, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 300 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This getter differs from PANTONE300 by 0.01 in the second entry and by a fourth entry of
        /// 0.18, which is the same value PANTONE280 uses.
        /// </summary>
        public static PdfPantoneColor PANTONE301
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.44999998807907104, 0.0, 0.18000000715255737 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 301 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// Three of the four entries here are exact binary fractions, 1.0, 0.25 and 0.5, so no
        /// widening tail appears. The full-tint output is 1.0, 0.25, 0.0, 0.5.
        /// </summary>
        public static PdfPantoneColor PANTONE302
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.25, 0.0, 0.5 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 302 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.11, 0.0, 0.74. Its fourth entry is the largest in this class.
        /// </summary>
        public static PdfPantoneColor PANTONE303
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.10999999940395355, 0.0, 0.7400000095367432 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 303 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// From here the zero moves: the second entry is 0.0 and the third is nonzero. In every
        /// getter here at most one of the second and third entries is nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE2975
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                // At full tint the output is 0.30, 0.0, 0.05, 0.0. Its third entry is the same
                // 0.05 that PANTONE3035 stores.
                fTint.C1 = new double[] { 0.30000001192092896, 0.0, 0.05000000074505806, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2975 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.59, 0.0, 0.06, 0.0. Its first entry matches PANTONE2915's, but the
        /// nonzero entry is in the third position instead of the second.
        /// </summary>
        public static PdfPantoneColor PANTONE2985
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.5899999737739563, 0.0, 0.05999999865889549, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2985 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The array returns to the earlier layout, 0.90, 0.11, 0.0, 0.0, with the second entry
        /// nonzero and the third zero.
        /// </summary>
        public static PdfPantoneColor PANTONE2995
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.8999999761581421, 0.10999999940395355, 0.0, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 2995 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.34, 0.0, 0.02. Its second entry is the same float-widened 0.34
        /// that PANTONE279 uses.
        /// </summary>
        public static PdfPantoneColor PANTONE3005
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.3400000035762787, 0.0, 0.019999999552965164 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 3005 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The second entry falls to 0.30 and the fourth rises to 0.20. Both carry small
        /// single-precision tails, although 0.30 is larger than its decimal value and 0.20 is as
        /// well.
        /// </summary>
        public static PdfPantoneColor PANTONE3015
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.30000001192092896, 0.0, 0.20000000298023224 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 3015 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The full-tint output is 1.0, 0.17, 0.0, 0.51. Its fourth entry is the only 0.51 among
        /// the three-part patterns and is stored as 0.5099999904632568.
        /// </summary>
        public static PdfPantoneColor PANTONE3025
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.17000000178813934, 0.0, 0.5099999904632568 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 3025 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.0, 0.05, 0.72. Unlike 2975 and 2985, this color combines a zero
        /// second entry with a nonzero fourth entry.
        /// </summary>
        public static PdfPantoneColor PANTONE3035
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.0, 0.05000000074505806, 0.7200000286102295 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 3035 C";
                csPantone.TintTransform = fTint;
                // The constructor call follows directly after the assignments. The order is the
                // same as in every other getter, so the space is complete before it is passed in.
                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The array is 0.30, 0.0, 0.08, 0.0. Its first entry is the same 0.30 as PANTONE2975, and
        /// the third entry grows from 0.05 to 0.08.
        /// </summary>
        public static PdfPantoneColor PANTONE304
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.30000001192092896, 0.0, 0.07999999821186066, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 304 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.51, 0.0, 0.09, 0.0. Its third entry matches PANTONE309's third entry.
        /// </summary>
        public static PdfPantoneColor PANTONE305
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.5099999904632568, 0.0, 0.09000000357627869, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 305 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The first entry, 0.75, is an exact binary fraction and needs no tail. The third entry is
        /// 0.07 and the second is 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE306
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.75, 0.0, 0.07000000029802322, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 306 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The array switches back to a nonzero second entry: 1.0, 0.16, 0.0, 0.27.
        /// </summary>
        public static PdfPantoneColor PANTONE307
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.1599999964237213, 0.0, 0.27000001072883606 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 307 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 1.0, 0.05, 0.0, 0.47. Its second entry of 0.05 is the smallest nonzero
        /// second entry among the full-first-entry colors.
        /// </summary>
        public static PdfPantoneColor PANTONE308
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.05000000074505806, 0.0, 0.4699999988079071 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 308 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The full-tint output is 1.0, 0.0, 0.09, 0.72. Its fourth entry equals PANTONE3035's, and
        /// its third entry is larger.
        /// </summary>
        public static PdfPantoneColor PANTONE309
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 1.0, 0.0, 0.09000000357627869, 0.7200000286102295 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 309 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This starts 310–312, each with a zero second entry and a zero fourth entry. Here C1 is
        /// 0.43, 0.0, 0.10, 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE310
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.4300000071525574, 0.0, 0.10000000149011612, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 310 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// The C1 array is 0.63, 0.0, 0.12, 0.0. Its third entry is the largest third entry in this
        /// class.
        /// </summary>
        public static PdfPantoneColor PANTONE311
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.6299999952316284, 0.0, 0.11999999731779099, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 311 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }

        /// <summary>
        /// This is the final color: 0.96, 0.0, 0.11, 0.0. Like every getter here, it returns a new
        /// PdfPantoneColor built from its own function and space.
        /// </summary>
        public static PdfPantoneColor PANTONE312
        {
            get
            {
                PdfPantoneColor color = null;

                PdfExponentialFunction fTint = new PdfExponentialFunction(true);
                fTint.C1 = new double[] { 0.9599999785423279, 0.0, 0.10999999940395355, 0.0 };
                PdfSeparationColorSpace csPantone = new PdfSeparationColorSpace();
                csPantone.Colorant = "PANTONE 312 C";
                csPantone.TintTransform = fTint;

                color = new PdfPantoneColor(csPantone);

                return color;
            }
        }
    }
}
