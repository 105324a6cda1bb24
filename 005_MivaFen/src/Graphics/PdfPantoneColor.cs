/*
 * Supplies named separation colours as static properties of PdfPantoneColor, a subclass of
 * PdfSeparationColor. Each getter builds a new PdfSeparationColorSpace and passes it to the
 * protected constructor. The colour space's Colorant comes from SelectionResolver.NavigateProcess
 * with an integer unique to that property. Its TintTransform is a PdfExponentialFunction built
 * with true, whose C1 is a four-entry array. Getters share no field and cache nothing, so they can
 * be read in any order, and every read allocates a new colour, colour space, function and array.
 */
using System.Runtime.CompilerServices;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Pantone color.
    /// </summary>
    public class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Initializes a new instance of PdfPantoneColor class.
        /// </summary>
        /// <param name="separation">The separation color space.</param>
        protected PdfPantoneColor(PdfSeparationColorSpace separation)
            : base(separation)
        {
        }

        /// <summary>
        /// Gets Yellow color.
        /// </summary>
        public static PdfPantoneColor Yellow
        {
            // This body runs on every read of Yellow, so two reads return two distinct objects.
            // Comparing them by reference gives false, and changing one returned colour space
            // leaves the next read unaffected.
            get
            {
                // Colorant comes from NavigateProcess(34191). The arguments grow in declaration
                // order through the file, and no two properties pass the same one. In C1,
                // 0.009999999776482582 is the single-precision value 0.01f widened to double, so
                // the array reads 0, 0.01, 1, 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34191),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) 
                        { C1 = new double[] { 0, 0.009999999776482582, 1, 0 } }
                    });
                // The object initializer sets Colorant, then TintTransform, before the colour
                // space is passed to the constructor, so the base constructor receives an already
                // filled-in colour space.
                return color;
            }
        }

        /// <summary>
        /// Gets Yellow 012 color.
        /// </summary>
        public static PdfPantoneColor Yellow012
        {
            // Like every getter here it is static and keeps no field, so it needs no instance and
            // no earlier call.
            get
            {
                // The array differs from Yellow's only in its second entry. 0.03999999910593033 is
                // 0.04f widened, against Yellow's 0.01, so the array is 0, 0.04, 1, 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34224),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.03999999910593033, 1, 0 } }
                    });
                // Nothing is stored before returning, so the class keeps no record of the colours
                // it has handed out.
                return color;
            }
        }

        /// <summary>
        /// Gets Orange 021 color.
        /// </summary>
        public static PdfPantoneColor Orange021
        {
            get
            {
                // The second entry rises to 0.53, written as 0.5299999713897705 because it comes
                // from single precision. The third entry stays at 1, and the first and fourth stay
                // 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34265),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.5299999713897705, 1, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Warm Red color.
        /// </summary>
        public static PdfPantoneColor WarmRed
        {
            get
            {
                // The third entry drops below 1 here for the first time in the file. The array
                // reads 0, 0.75, 0.9, 0, where 0.8999999761581421 is 0.9f widened.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34306),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.75, 0.8999999761581421, 0 } }
                    });
                // Each getter ends the same way, returning the local it just built rather than a
                // shared static instance.
                return color;
            }
        }

        /// <summary>
        /// Gets Red 032 color.
        /// </summary>
        public static PdfPantoneColor Red032
        {
            get
            {
                // Compared with WarmRed, the second and third entries change places in size: 0.9
                // and 0.86 here against 0.75 and 0.9 there. The first and fourth stay 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34343),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.8999999761581421, 0.8600000143051147, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Rubine Red color.
        /// </summary>
        public static PdfPantoneColor RubineRed
        {
            get
            {
                // This is the first array with a non-zero fourth entry: 0, 1, 0.15, 0.04.
                // 0.15000000596046448 and 0.03999999910593033 are 0.15f and 0.04f widened.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34378),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 1, 0.15000000596046448, 0.03999999910593033 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Rhodamine Red color.
        /// </summary>
        public static PdfPantoneColor RhodamineRed
        {
            get
            {
                // This is the first array with a non-zero first entry, 0.03 (0.029999999329447746
                // widened), while the third and fourth are 0: 0.03, 0.89, 0, 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34419),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0.029999999329447746, 0.8899999856948853, 0, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Purple color.
        /// </summary>
        public static PdfPantoneColor Purple
        {
            get
            {
                // The third and fourth entries are zero, as in RhodamineRed. The first grows from
                // 0.03 to 0.38 while the second stays near 0.88.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34466),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0.3799999952316284, 0.8799999952316284, 0, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Violet color.
        /// </summary>
        public static PdfPantoneColor Violet 
        {
            get
            {
                // The array reads 0.98, 1, 0, 0. The first entry, 0.9800000190734863 or 0.98f
                // widened, nearly matches the full second entry.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34499),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0.9800000190734863, 1, 0, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Blue 072 color.
        /// </summary>
        public static PdfPantoneColor Blue072
        {
            get
            {
                // The first entry reaches 1 here and the fourth becomes 0.05, giving 1, 0.88, 0,
                // 0.05.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34532),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 1, 0.8799999952316284, 0, 0.05000000074505806 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Reflex Blue color.
        /// </summary>
        public static PdfPantoneColor ReflexBlue
        {
            get
            {
                // Same shape as Blue072, with a smaller second entry (0.73) and fourth entry
                // (0.02): 1, 0.73, 0, 0.02.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34569),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 1, 0.7300000190734863, 0, 0.019999999552965164 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Process Blue color.
        /// </summary>
        public static PdfPantoneColor ProcessBlue
        {
            get
            {
                // The array is 1, 0.1, 0, 0.1. 0.10000000149011612 is 0.1f widened and appears in
                // both the second and fourth positions.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34612),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 1, 0.10000000149011612, 0, 0.10000000149011612 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Green color.
        /// </summary>
        public static PdfPantoneColor Green
        {
            get
            {
                // The array is 1, 0, 0.59, 0. Like HexachromeGreen further down, the first and
                // third entries are set and the second is zero.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34657),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 1, 0, 0.5899999737739563, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Black color.
        /// </summary>
        public static PdfPantoneColor Black
        {
            get
            {
                // ProcessBlack's array is 0, 0, 0, 1. This one instead puts 0.13 and 0.49 in the
                // second and third entries and 0.98 in the fourth.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34688),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.12999999523162842, 0.49000000953674316, 0.9800000190734863 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets Process Yellow color.
        /// </summary>
        public static PdfPantoneColor ProcessYellow
        {
            get
            {
                // Each of the four Process properties holds a single 1 and three zeros, with the 1
                // in a different position each time. Here it is the third entry.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34719),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0, 1, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Process Magenta color.
        /// </summary>
        public static PdfPantoneColor ProcessMagenta
        {
            get
            {
                // The single 1 sits in the second entry, and the rest are 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34768),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 1, 0, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Process Cyan color.
        /// </summary>
        public static PdfPantoneColor ProcessCyan
        {
            get
            {
                // The single 1 sits in the first entry. Violet and HexachromeCyan come close with
                // 0.98 in that position.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34819),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 1, 0, 0, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Process Black color.
        /// </summary>
        public static PdfPantoneColor ProcessBlack
        {
            get
            {
                // The single 1 sits in the fourth entry, so the four Process properties cover all
                // four positions between them.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34864),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0, 0, 1 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Hexachrome Yellow color.
        /// </summary>
        public static PdfPantoneColor HexachromeYellow
        {
            get
            {
                // Hexachrome Yellow, Magenta and Cyan hold their largest entry at 0.98 or 0.97
                // rather than 1. Here the third entry is 0.98 and the second 0.01, just below
                // Yellow's 0, 0.01, 1, 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34911),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.009999999776482582, 0.9800000190734863, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Hexachrome Orange color.
        /// </summary>
        public static PdfPantoneColor HexachromeOrange
        {
            get
            {
                // Close to Orange021: the second entry is 0.52 here (0.5199999809265137 widened)
                // against 0.53 there, and the third is 1 in both.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(34966),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.5199999809265137, 1, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Hexachrome Magenta color.
        /// </summary>
        public static PdfPantoneColor HexachromeMagenta
        {
            get
            {
                // Only the second entry is set, to 0.97, written as 0.9700000286102295 after
                // widening from 0.97f.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35021),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.9700000286102295, 0, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Hexachrome Cyan color.
        /// </summary>
        public static PdfPantoneColor HexachromeCyan
        {
            get
            {
                // Only the first entry is set, to 0.98. This mirrors HexachromeMagenta's single
                // entry, moved to the first position.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35078),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0.9800000190734863, 0, 0, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Hexachrome Green color.
        /// </summary>
        public static PdfPantoneColor HexachromeGreen
        {
            get
            {
                // The array is 0.93, 0, 1, 0; compare Green's 1, 0, 0.59, 0. Here the third entry
                // is the full one and the first is slightly reduced.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35129),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0.9300000071525574, 0, 1, 0 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets Hexachrome Black color.
        /// </summary>
        public static PdfPantoneColor HexachromeBlack
        {
            get
            {
                // The first three entries each hold 0.01 next to a full fourth entry, so this
                // array differs from ProcessBlack's by 0.01 in each of the first three positions.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35182),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0.009999999776482582, 0.009999999776482582, 0.009999999776482582, 1 } }
                    });
                return color;
            }
        }
        
        /// <summary>
        /// Gets PANTONE 100 color.
        /// </summary>
        public static PdfPantoneColor PANTONE100
        {
            get
            {
                // PANTONE100 to PANTONE102 set only the third entry, rising from 0.51 here to 0.79
                // and then 0.95. 0.5099999904632568 is 0.51f widened.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35235),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0, 0.5099999904632568, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 101 color.
        /// </summary>
        public static PdfPantoneColor PANTONE101
        {
            get
            {
                // The third entry is 0.79 (0.7900000214576721 widened from 0.79f), between
                // PANTONE100's 0.51 and PANTONE102's 0.95.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35262),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0, 0.7900000214576721, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 102 color.
        /// </summary>
        public static PdfPantoneColor PANTONE102
        {
            get
            {
                // 0.949999988079071 is 0.95f widened. The other three entries are 0, which ends
                // the run of single-entry arrays.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35289),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0, 0.949999988079071, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 103 color.
        /// </summary>
        public static PdfPantoneColor PANTONE103
        {
            get
            {
                // PANTONE103, 104 and 105 share 0, 0.03, 1 in their first three entries and differ
                // only in the fourth: 0.18, 0.3 and 0.5. 0.18000000715255737 is 0.18f widened.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35316),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.029999999329447746, 1, 0.18000000715255737 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 104 color.
        /// </summary>
        public static PdfPantoneColor PANTONE104
        {
            get
            {
                // The fourth entry, 0.30000001192092896, is 0.3f widened. The rest match
                // PANTONE103.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35343),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.029999999329447746, 1, 0.30000001192092896 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 105 color.
        /// </summary>
        public static PdfPantoneColor PANTONE105
        {
            get
            {
                // The fourth entry is exactly 0.5, which single precision holds without rounding,
                // so no long decimal appears.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35370),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.029999999329447746, 1, 0.5 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 106 color.
        /// </summary>
        public static PdfPantoneColor PANTONE106
        {
            get
            {
                // The second and third entries are 0.02 and 0.69. From PANTONE106 to PANTONE108
                // both rise together: 0.02 and 0.69, then 0.04 and 0.79, then 0.06 and 0.95.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35397),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.019999999552965164, 0.6899999976158142, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 107 color.
        /// </summary>
        public static PdfPantoneColor PANTONE107
        {
            get
            {
                // The second entry is 0.04 and the third 0.79, the middle step between PANTONE106
                // and PANTONE108.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35424),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.03999999910593033, 0.7900000214576721, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 108 color.
        /// </summary>
        public static PdfPantoneColor PANTONE108
        {
            get
            {
                // The second entry is 0.06 (0.05999999865889549 widened) and the third 0.95. The
                // first and fourth are 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35451),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.05999999865889549, 0.949999988079071, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 109 color.
        /// </summary>
        public static PdfPantoneColor PANTONE109
        {
            get
            {
                // The array is 0, 0.1, 1, 0: the third entry reaches 1 while the fourth is still
                // 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35478),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.10000000149011612, 1, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 110 color.
        /// </summary>
        public static PdfPantoneColor PANTONE110
        {
            get
            {
                // PANTONE110 to PANTONE112 keep the third entry at 1, hold the second near 0.1,
                // and raise the fourth from 0.07 here to 0.27 and then 0.38.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35505),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.11999999731779099, 1, 0.07000000029802322 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 111 color.
        /// </summary>
        public static PdfPantoneColor PANTONE111
        {
            get
            {
                // The second entry is 0.11 and the fourth 0.27 (0.27000001072883606 widened). The
                // third stays at 1.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35532),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.10999999940395355, 1, 0.27000001072883606 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 112 color.
        /// </summary>
        public static PdfPantoneColor PANTONE112
        {
            get
            {
                // The second entry is 0.1 and the fourth 0.38, the largest fourth entry of the
                // PANTONE110 to PANTONE112 run.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35559),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.10000000149011612, 1, 0.3799999952316284 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 113 color.
        /// </summary>
        public static PdfPantoneColor PANTONE113
        {
            get
            {
                // PANTONE113 to PANTONE115 follow the pattern of PANTONE106 to PANTONE108, with
                // second entries 0.07, 0.08, 0.09 and third entries 0.66, 0.73, 0.8.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35586),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.07000000029802322, 0.6600000262260437, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 114 color.
        /// </summary>
        public static PdfPantoneColor PANTONE114
        {
            get
            {
                // The second entry is 0.08 (0.07999999821186066 widened) and the third 0.73, the
                // middle step of this run.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35613),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.07999999821186066, 0.7300000190734863, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 115 color.
        /// </summary>
        public static PdfPantoneColor PANTONE115
        {
            get
            {
                // The second entry is 0.09 and the third 0.8. 0.800000011920929 is 0.8f widened.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35640),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.09000000357627869, 0.800000011920929, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 116 color.
        /// </summary>
        public static PdfPantoneColor PANTONE116
        {
            get
            {
                // The array is 0, 0.16, 1, 0, with 0.1599999964237213 being 0.16f widened. There
                // is no fourth entry.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35667),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.1599999964237213, 1, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 117 color.
        /// </summary>
        public static PdfPantoneColor PANTONE117
        {
            get
            {
                // The first three entries are 0, 0.18, 1, with 0.15 in the fourth.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35694),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.18000000715255737, 1, 0.15000000596046448 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 118 color.
        /// </summary>
        public static PdfPantoneColor PANTONE118
        {
            get
            {
                // The first three entries match PANTONE117 (0, 0.18, 1). Only the fourth moves,
                // from 0.15 there to 0.27 here.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35721),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.18000000715255737, 1, 0.27000001072883606 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 119 color.
        /// </summary>
        public static PdfPantoneColor PANTONE119
        {
            get
            {
                // The second entry drops back to 0.12 while the fourth rises to 0.49, the largest
                // fourth entry from PANTONE100 up to this point.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35748),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.11999999731779099, 1, 0.49000000953674316 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 120 color.
        /// </summary>
        public static PdfPantoneColor PANTONE120
        {
            get
            {
                // The array is 0, 0.09, 0.58, 0. It starts PANTONE120 to PANTONE123, where the
                // second and third entries both grow and the fourth stays 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35775),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.09000000357627869, 0.5799999833106995, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 121 color.
        /// </summary>
        public static PdfPantoneColor PANTONE121
        {
            get
            {
                // The second entry is 0.11 and the third 0.69 (0.6899999976158142 widened), one
                // step up from PANTONE120.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35802),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.10999999940395355, 0.6899999976158142, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 122 color.
        /// </summary>
        public static PdfPantoneColor PANTONE122
        {
            get
            {
                // The second entry is 0.17 (0.17000000178813934 widened) and the third 0.8.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35829),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.17000000178813934, 0.800000011920929, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 123 color.
        /// </summary>
        public static PdfPantoneColor PANTONE123
        {
            get
            {
                // The second entry is 0.24 and the third 0.94, the last array in this run before
                // the third entry reaches 1.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35856),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.23999999463558197, 0.9399999976158142, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 124 color.
        /// </summary>
        public static PdfPantoneColor PANTONE124
        {
            get
            {
                // PANTONE124 to PANTONE126 keep the third entry at 1 and hold the second between
                // 0.25 and 0.28. The fourth grows from 0.06 here to 0.26 and then 0.37.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35883),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.2800000011920929, 1, 0.05999999865889549 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 125 color.
        /// </summary>
        public static PdfPantoneColor PANTONE125
        {
            get
            {
                // The second and fourth entries share the value 0.25999999046325684, which is
                // 0.26f widened.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35910),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.25999999046325684, 1, 0.25999999046325684 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 126 color.
        /// </summary>
        public static PdfPantoneColor PANTONE126
        {
            get
            {
                // The second entry is exactly 0.25, which needs no long decimal. The fourth is
                // 0.37.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35937),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.25, 1, 0.3700000047683716 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1205 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1205
        {
            get
            {
                // The 12x5 properties sit between PANTONE126 and PANTONE127 in declaration order.
                // Their NavigateProcess arguments keep increasing through them, from 35964 here.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35964),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.05000000074505806, 0.3100000023841858, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1215 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1215
        {
            get
            {
                // The second entry is 0.09 and the third 0.45 (0.44999998807907104 widened). Both
                // are larger than in PANTONE1205's 0.05 and 0.31.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(35993),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.09000000357627869, 0.44999998807907104, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1225 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1225
        {
            get
            {
                // The second entry is 0.17 and the third 0.62, the next step after PANTONE1215.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36022),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.17000000178813934, 0.6200000047683716, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1235 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1235
        {
            get
            {
                // The second entry is 0.29 and the third 0.91 (0.9100000262260437 widened), the
                // last of this run with a zero fourth entry.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36051),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.28999999165534973, 0.9100000262260437, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1245 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1245
        {
            get
            {
                // The third entry reaches 1 with 0.28 in the second and 0.18 in the fourth.
                // PANTONE1245 to PANTONE1265 then raise only the fourth.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36080),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.2800000011920929, 1, 0.18000000715255737 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1255 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1255
        {
            get
            {
                // The second entry is 0.27 and the fourth 0.34 (0.3400000035762787 widened). The
                // third stays at 1.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36109),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.27000001072883606, 1, 0.3400000035762787 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 1265 color.
        /// </summary>
        public static PdfPantoneColor PANTONE1265
        {
            get
            {
                // The same first three entries as PANTONE1255, with the fourth raised from 0.34 to
                // 0.51.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36138),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.27000001072883606, 1, 0.5099999904632568 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 127 color.
        /// </summary>
        public static PdfPantoneColor PANTONE127
        {
            get
            {
                // Back in the three-digit numbers: 0, 0.07, 0.5, 0. The third entry, 0.5, is exact
                // in single precision.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36167),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.07000000029802322, 0.5, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 128 color.
        /// </summary>
        public static PdfPantoneColor PANTONE128
        {
            get
            {
                // The second entry is 0.11 and the third 0.65 (0.6499999761581421 widened). The
                // first and fourth are 0.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36194),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.10999999940395355, 0.6499999761581421, 0 } }
                    });
                return color;
            }
        }

        /// <summary>
        /// Gets PANTONE 129 color.
        /// </summary>
        public static PdfPantoneColor PANTONE129
        {
            get
            {
                // The second entry is 0.16 and the third 0.77, which ends the file's list of
                // properties. Like the rest, it builds a new object on each read.
                PdfPantoneColor color = new PdfPantoneColor(
                    new PdfSeparationColorSpace()
                    {
                        Colorant = SelectionResolver.NavigateProcess(36221),
                        TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
                        { C1 = new double[] { 0, 0.1599999964237213, 0.7699999809265137, 0 } }
                    });
                // As with every getter above, the caller receives an unshared new instance, and
                // nothing here changes it after it is returned.
                return color;
            }
        }
    }
}
