/*
 * Supplies named spot colors as ready-made PdfPantoneColor instances, each built by a static
 * getter that pairs a colorant name with a tint transform. Every getter follows the same three
 * steps. It creates a PdfExponentialFunction and sets that function's C1 array to four values,
 * which give the output at full tint. It then wraps a new PdfSeparationColorSpace holding the name
 * and the function in a PdfPantoneColor, which hands the space to the PdfSeparationColor base.
 * Nothing is cached or shared between getters, so each read allocates a fresh color, space,
 * function and array, and a caller may alter one result without touching any later read. The only
 * constructor is protected, so code outside the class hierarchy obtains colors through these
 * getters.
 */
namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF Pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Adds no state of its own and forwards the space unchanged to the PdfSeparationColor
        /// base. Because it is protected, the static getters below and any subclasses can build
        /// instances, while other callers must go through the getters.
        /// </summary>
        protected PdfPantoneColor(PdfSeparationColorSpace separation)
            :
            base(separation)
        { }

        /// <summary>
        /// Gets color Pantone Yellow CVC.
        /// </summary>
        static public PdfPantoneColor Yellow
        {
            // Runs on every read, so comparing Yellow with Yellow by reference gives two different
            // objects. Cache the result if identity or allocation count matters.
            get
            {
                // The function is created before the color space because the initializer below
                // needs it as TintTransform. Every getter in this class passes true to this
                // constructor.
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // C1 is the function's output at tint 1. In the PDF exponential form y = C0 +
                // x^N·(C1 − C0), x = 1 makes x^N equal 1, so y = C1 whatever C0 and N are. The
                // second entry, 0.009999999776482582, is 0.01 held as a float and widened to
                // double, so it does not compare equal to the double literal 0.01.
                function.C1 = new double[] { 0.0, 0.009999999776482582, 1.0, 0.0 };
                // The initializer sets Colorant and TintTransform after the space's parameterless
                // constructor runs, and only then does the finished space reach the protected
                // constructor. The colorant string is what tells this ink apart from
                // HexachromeYellow, whose C1 differs only in the third entry.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Yellow CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Yellow 012.
        /// </summary>
        static public PdfPantoneColor Yellow012
        {
            // To add a color, copy a getter like this one and change both the C1 values and the
            // Colorant string. Leaving either one unchanged gives a second getter that either
            // repeats an existing ink name or repeats its transform.
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Differs from Yellow only in the second entry, 0.04 stored as a float
                // (0.03999999910593033) instead of 0.01. The other three entries match.
                function.C1 = new double[] { 0.0, 0.03999999910593033, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Yellow 012 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Orange 021.
        /// </summary>
        static public PdfPantoneColor Orange021
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Same shape as Yellow, with the second entry raised to 0.53. HexachromeOrange
                // further down uses 0.52 in that slot and is otherwise identical.
                function.C1 = new double[] { 0.0, 0.5299999713897705, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Orange 021 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Warm Red.
        /// </summary>
        static public PdfPantoneColor WarmRed
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // At full tint the third entry is 0.9 (0.8999999761581421), not 1.0. If the
                // function's exponent is 1 and C0 is all zeros, a half tint would give 0.5·0.75 =
                // 0.375 and 0.5·0.9 = 0.45 in the middle two entries.
                function.C1 = new double[] { 0.0, 0.75, 0.8999999761581421, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Warm Red CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Red 032.
        /// </summary>
        static public PdfPantoneColor Red032
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The second and third entries, 0.9 and 0.86 as floats, are close together. Here
                // the second exceeds the third, the reverse of WarmRed, where the third (0.9)
                // exceeds the second (0.75).
                function.C1 = new double[] { 0.0, 0.8999999761581421, 0.8600000143051147, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Red 032 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Rubine Red.
        /// </summary>
        static public PdfPantoneColor RubineRed
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Three entries are nonzero: a full second entry, 0.15 in the third and a small
                // 0.04 in the fourth. The first stays zero.
                function.C1 = new double[] { 0.0, 1.0, 0.15000000596046448, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Rubine Red CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Rhodamine Red.
        /// </summary>
        static public PdfPantoneColor RhodamineRed
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The first entry is nonzero (0.03) while the third and fourth are zero, the
                // opposite of the reds above, which leave the first entry at zero.
                function.C1 = new double[] { 0.029999999329447746, 0.8899999856948853, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Rhodamine Red CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Purple.
        /// </summary>
        static public PdfPantoneColor Purple
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Shares RhodamineRed's zero third and fourth entries. The first rises to 0.38 and
                // the second is 0.88.
                function.C1 = new double[] { 0.3799999952316284, 0.8799999952316284, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Purple CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Violet.
        /// </summary>
        static public PdfPantoneColor Violet
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // First entry 0.98 and second exactly 1.0. Blue072 below makes the first entry the
                // full one instead and adds a small fourth entry.
                function.C1 = new double[] { 0.9800000190734863, 1.0, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Violet CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Blue 072.
        /// </summary>
        static public PdfPantoneColor Blue072
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Full first entry, 0.88 second and 0.05 fourth. The 0.05 appears as
                // 0.05000000074505806 because it is the float value nearest 0.05, widened to
                // double.
                function.C1 = new double[] { 1.0, 0.8799999952316284, 0.0, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Blue 072 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Reflex Blue.
        /// </summary>
        static public PdfPantoneColor ReflexBlue
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Same layout as Blue072, with a smaller second entry (0.73) and a smaller fourth
                // entry (0.02).
                function.C1 = new double[] { 1.0, 0.7300000190734863, 0.0, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Reflex Blue CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Process Blue.
        /// </summary>
        static public PdfPantoneColor ProcessBlue
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The second and fourth entries are the same float, 0.1 (0.10000000149011612), so
                // they hold identical doubles. Only the first entry is at full strength.
                function.C1 = new double[] { 1.0, 0.10000000149011612, 0.0, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Process Blue CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Green.
        /// </summary>
        static public PdfPantoneColor Green
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // First entry full, third 0.59, second and fourth zero. HexachromeGreen further
                // down roughly swaps the first and third roles.
                function.C1 = new double[] { 1.0, 0.0, 0.5899999737739563, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Green CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Black.
        /// </summary>
        static public PdfPantoneColor Black
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Three entries are nonzero (0.13, 0.49 and 0.98). ProcessBlack below sets only
                // the fourth, so these two colors give different outputs at the same tint.
                function.C1 = new double[] { 0.0, 0.12999999523162842, 0.49000000953674316, 0.9800000190734863 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Black CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Process Yellow.
        /// </summary>
        static public PdfPantoneColor ProcessYellow
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Only the third entry is set, to exactly 1.0. This getter and the ProcessMagenta,
                // ProcessCyan and ProcessBlack getters use only exact 0.0 and 1.0, so their arrays
                // carry no float rounding digits.
                function.C1 = new double[] { 0.0, 0.0, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Process Yellow CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Process Magenta.
        /// </summary>
        static public PdfPantoneColor ProcessMagenta
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // A unit vector on the second entry, with no other component contributing at any
                // tint.
                function.C1 = new double[] { 0.0, 1.0, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Process Magenta CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Process Cyan.
        /// </summary>
        static public PdfPantoneColor ProcessCyan
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // A unit vector on the first entry. With ProcessMagenta, ProcessYellow and
                // ProcessBlack, each of the four positions has exactly one getter that sets it
                // alone to 1.0. That makes these four convenient for checking which output
                // component a tint transform drives.
                function.C1 = new double[] { 1.0, 0.0, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Process Cyan CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Process Black.
        /// </summary>
        static public PdfPantoneColor ProcessBlack
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // A unit vector on the fourth entry. Compare HexachromeBlack, which adds 0.01 to
                // each of the other three.
                function.C1 = new double[] { 0.0, 0.0, 0.0, 1.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Process Black CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Hexachrome Yellow.
        /// </summary>
        static public PdfPantoneColor HexachromeYellow
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Matches Yellow except that the third entry is 0.98 rather than 1.0. The two
                // getters still produce separate inks because their Colorant strings differ.
                function.C1 = new double[] { 0.0, 0.009999999776482582, 0.9800000190734863, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Hexachrome Yellow CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Hexachrome Orange.
        /// </summary>
        static public PdfPantoneColor HexachromeOrange
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Differs from Orange021 by 0.01 in the second entry (0.52 here, 0.53 there). The
                // first, third and fourth entries are the same.
                function.C1 = new double[] { 0.0, 0.5199999809265137, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Hexachrome Orange CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Hexachrome Magenta.
        /// </summary>
        static public PdfPantoneColor HexachromeMagenta
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Only the second entry is set, at 0.97, so this transform is ProcessMagenta's
                // scaled to 97 percent.
                function.C1 = new double[] { 0.0, 0.9700000286102295, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Hexachrome Magenta CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Hexachrome Cyan.
        /// </summary>
        static public PdfPantoneColor HexachromeCyan
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Follows ProcessCyan's pattern with the first entry at 0.98 instead of 1.0.
                function.C1 = new double[] { 0.9800000190734863, 0.0, 0.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Hexachrome Cyan CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Hexachrome Green.
        /// </summary>
        static public PdfPantoneColor HexachromeGreen
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The third entry is full and the first is 0.93. Green instead has a full first
                // entry and 0.59 in the third.
                function.C1 = new double[] { 0.9300000071525574, 0.0, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Hexachrome Green CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone Hexachrome Black.
        /// </summary>
        static public PdfPantoneColor HexachromeBlack
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The first three entries are all 0.01 as floats and the fourth is 1.0. The result
                // is close to ProcessBlack but not equal to it.
                function.C1 = new double[] { 0.009999999776482582, 0.009999999776482582, 0.009999999776482582, 1.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE Hexachrome Black CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 100 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE100
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The numbered colors start here. 100, 101 and 102 set only the third entry,
                // rising 0.51, 0.79, 0.95.
                function.C1 = new double[] { 0.0, 0.0, 0.5099999904632568, 0.0 };
                // The property name PANTONE100 carries no space and no CVC suffix, while the
                // colorant does. Anything matching inks by name has to use the Colorant string,
                // not the property name.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 100 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 101 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE101
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Third entry only, at 0.79, between PANTONE100 and PANTONE102.
                function.C1 = new double[] { 0.0, 0.0, 0.7900000214576721, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 101 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 102 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE102
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Third entry only, at 0.95, the highest of the three single-entry numbered
                // colors.
                function.C1 = new double[] { 0.0, 0.0, 0.949999988079071, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 102 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 103 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE103
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 103, 104 and 105 share the first three entries {0, 0.03, 1.0} and differ only in
                // the fourth, which climbs 0.18, 0.3, 0.5.
                function.C1 = new double[] { 0.0, 0.029999999329447746, 1.0, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 103 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 104 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE104
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is 0.3, which as a float widens to 0.30000001192092896.
                function.C1 = new double[] { 0.0, 0.029999999329447746, 1.0, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 104 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 105 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE105
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is exactly 0.5, which a float stores exactly, so no rounding
                // digits appear.
                function.C1 = new double[] { 0.0, 0.029999999329447746, 1.0, 0.5 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 105 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 106 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE106
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 106 to 109 keep the fourth entry at zero while the second and third rise
                // together: 0.02 with 0.69, 0.04 with 0.79, 0.06 with 0.95, then 0.1 with 1.0.
                function.C1 = new double[] { 0.0, 0.019999999552965164, 0.6899999976158142, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 106 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 107 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE107
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Second 0.04, third 0.79, the next step in the 106 to 109 run.
                function.C1 = new double[] { 0.0, 0.03999999910593033, 0.7900000214576721, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 107 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 108 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE108
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.05999999865889549, 0.949999988079071, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 108 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 109 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE109
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Ends the 106 to 109 run with the third entry full and the second at 0.1.
                function.C1 = new double[] { 0.0, 0.10000000149011612, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 109 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 110 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE110
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 110 to 112 keep the third entry full and add a fourth entry of 0.07, 0.27 and
                // 0.38, while the second falls slightly from 0.12 to 0.11 to 0.1.
                function.C1 = new double[] { 0.0, 0.11999999731779099, 1.0, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 110 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 111 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE111
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.10999999940395355, 1.0, 0.27000001072883606 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 111 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 112 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE112
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.38, is the largest in the 110 to 112 run.
                function.C1 = new double[] { 0.0, 0.10000000149011612, 1.0, 0.3799999952316284 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 112 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 113 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE113
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 113 to 116 keep the fourth entry at zero, with the second at 0.07, 0.08, 0.09,
                // 0.16 and the third at 0.66, 0.73, 0.8, 1.0.
                function.C1 = new double[] { 0.0, 0.07000000029802322, 0.6600000262260437, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 113 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 114 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE114
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.07999999821186066, 0.7300000190734863, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 114 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 115 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE115
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.09000000357627869, 0.800000011920929, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 115 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 116 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE116
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Reaches a full third entry and jumps the second to 0.16, ending the 113 to 116
                // run.
                function.C1 = new double[] { 0.0, 0.1599999964237213, 1.0, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 116 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 117 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE117
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 117 and 118 share {0, 0.18, 1.0} and differ only in the fourth entry, 0.15
                // versus 0.27.
                function.C1 = new double[] { 0.0, 0.18000000715255737, 1.0, 0.15000000596046448 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 117 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 118 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE118
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.18000000715255737, 1.0, 0.27000001072883606 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 118 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 119 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE119
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Lowers the second entry to 0.12 and raises the fourth to 0.49 compared with 117
                // and 118. The third stays full.
                function.C1 = new double[] { 0.0, 0.11999999731779099, 1.0, 0.49000000953674316 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 119 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 120 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE120
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 120 to 123 keep the fourth entry at zero. The second runs 0.09, 0.11, 0.17, 0.24
                // and the third runs 0.58, 0.69, 0.8, 0.94.
                function.C1 = new double[] { 0.0, 0.09000000357627869, 0.5799999833106995, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 120 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 121 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE121
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.10999999940395355, 0.6899999976158142, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 121 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 122 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE122
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.17000000178813934, 0.800000011920929, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 122 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 123 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE123
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Closes the 120 to 123 run with the largest second (0.24) and third (0.94)
                // entries.
                function.C1 = new double[] { 0.0, 0.23999999463558197, 0.9399999976158142, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 123 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 124 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE124
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 124 to 126 keep the third entry full. The fourth entry grows 0.06, 0.26, 0.37
                // while the second eases 0.28, 0.26, 0.25.
                function.C1 = new double[] { 0.0, 0.2800000011920929, 1.0, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 124 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 125 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE125
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The second and fourth entries are the same float, 0.26 (0.25999999046325684).
                function.C1 = new double[] { 0.0, 0.25999999046325684, 1.0, 0.25999999046325684 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 125 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 126 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE126
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry is exactly 0.25, held without rounding, beside a fourth entry
                // of 0.37.
                function.C1 = new double[] { 0.0, 0.25, 1.0, 0.3700000047683716 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 126 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1205 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1205
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 1205 to 1235 keep the fourth entry at zero while the second and third grow: 0.05
                // with 0.31, 0.09 with 0.45, 0.17 with 0.62, then 0.29 with 0.91.
                function.C1 = new double[] { 0.0, 0.05000000074505806, 0.3100000023841858, 0.0 };
                // The space is built fresh here as in every getter, so changing its Colorant on
                // one returned color leaves later reads of PANTONE1205 unaffected.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1205 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1215 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1215
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.09000000357627869, 0.44999998807907104, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1215 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1225 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1225
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.17000000178813934, 0.6200000047683716, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1225 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1235 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1235
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The largest pair in the 1205 to 1235 run, with the second at 0.29 and the third
                // at 0.91.
                function.C1 = new double[] { 0.0, 0.28999999165534973, 0.9100000262260437, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1235 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1245 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1245
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 1245 to 1265 keep the third entry full. The second is 0.28, 0.27, 0.27 and the
                // fourth grows 0.18, 0.34, 0.51.
                function.C1 = new double[] { 0.0, 0.2800000011920929, 1.0, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1245 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1255 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1255
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Shares its second entry, 0.27, with PANTONE1265. Only the fourth entry, 0.34,
                // separates them.
                function.C1 = new double[] { 0.0, 0.27000001072883606, 1.0, 0.3400000035762787 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1255 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 1265 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE1265
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The largest fourth entry among the numbered colors in this class, 0.51.
                function.C1 = new double[] { 0.0, 0.27000001072883606, 1.0, 0.5099999904632568 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 1265 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 127 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE127
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // 127 to 129 keep the fourth entry at zero, with the second at 0.07, 0.11, 0.16
                // and the third at 0.5, 0.65, 0.77.
                function.C1 = new double[] { 0.0, 0.07000000029802322, 0.5, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 127 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 128 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE128
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // Second 0.11 and third 0.65, the middle step of the 127 to 129 run.
                function.C1 = new double[] { 0.0, 0.10999999940395355, 0.6499999761581421, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 128 CVC",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets color Pantone 129 CVC.
        /// </summary>
        static public PdfPantoneColor PANTONE129
        {
            get
            {
                var function = new PdfFunctions.PdfExponentialFunction(true);
                // The last getter in the class, with second 0.16 and third 0.77. A new color added
                // after it follows the same create, set C1, wrap steps.
                function.C1 = new double[] { 0.0, 0.1599999964237213, 0.7699999809265137, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 129 CVC",
                    TintTransform = function
                });
            }
        }
    }
}
