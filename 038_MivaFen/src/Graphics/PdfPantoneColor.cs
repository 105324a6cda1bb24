/*
 * Builds a catalogue of spot colors on demand. Each static getter creates an exponential function
 * whose C1 array holds four component values, and attaches it as the tint transform of a new
 * separation color space along with a colorant name. It then wraps that space in a PdfPantoneColor
 * through the protected constructor. No field or cache is shared, so every property read allocates
 * a new function, space and color, and two reads of the same property never return the same
 * instance. Within each getter the space is fully configured before the color is constructed
 * around it.
 */
namespace MivaFen.Graphics
{
	using System.Diagnostics;
	using MivaFen.PdfFunctions;

	/// <summary>
	/// Represents a Pantone separation color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
        #region ..Constructors..

        /// <summary>
        /// Init with separation color space.
        /// </summary>
        protected PdfPantoneColor(PdfSeparationColorSpace separation) : base(separation)
        {
            // The assertion runs only in builds that define DEBUG; in other builds a null space
            // passes to the base constructor unchecked. Because the constructor is protected, only
            // this class and types derived from it can call it, which is why the getters below do
            // the construction.
            Debug.Assert(separation != null);
        }

        #endregion ..Constructors..

        #region ..Properties..

		/// <summary>
		/// Returns PANTONE Yellow color. CMYK (0, 9.999999776482582E-03, 1, 0)
		/// </summary>
		public static PdfPantoneColor Yellow
		{
			// Runs the sequence every property below repeats: a new function, then a new
			// separation space, then a new color. Nothing is cached, so a caller that needs one
			// shared instance must keep the returned object itself.
			get
			{
                // Allocating the function inside the getter means no two returned colors hold the
                // same function object.
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                // There are four entries, one per component in the order the summary labels C, M,
                // Y, K. Under the PDF exponential-interpolation rule, the function's output at
                // input 1 equals C1. A full tint of this colorant therefore maps to magenta about
                // 0.01 and yellow 1, with cyan and black at 0.
                exp.C1 = new double[] { 0, 9.999999776482582E-03, 1, 0 };

                // The space starts empty and is filled in by the next two assignments before it
                // reaches the constructor.
                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                // The string is stored exactly as written. Case varies across this file, with
                // Pantone here and PANTONE from WarmRed on, and any change of spelling or case
                // changes the colorant name the space carries.
                sep.Colorant = "Pantone Yellow C"; // no translation
                // This assignment pairs the colorant name with the four values set on the function
                // above.
                sep.TintTransform = exp;

                // The space is passed only after both its colorant and its transform are set, so
                // the base constructor receives a complete space.
                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Yellow 012 color. CMYK (0, 0.03999999910593033, 1, 0)
		/// </summary>
		public static PdfPantoneColor Yellow012
		{
			// Same build as Yellow with only the magenta entry changed, from about 0.01 to about
			// 0.04; the colorant string keeps only the number and drops the word Yellow.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.03999999910593033, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Pantone 012 C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Orange 021 color. CMYK (0, 0.5299999713897705, 1, 0)
		/// </summary>
		public static PdfPantoneColor Orange021
		{
			// Differs from Yellow012 in magenta alone, raised to about 0.53, while yellow stays at
			// full 1 and cyan and black stay 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.5299999713897705, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Pantone Orange 021 C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Warm Red color. CMYK (0, 0.75, 0.8999999761581421, 0)
		/// </summary>
		public static PdfPantoneColor WarmRed
		{
			// Here yellow falls below 1 to about 0.9 while magenta rises to exactly 0.75; cyan and
			// black remain 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.75, 0.8999999761581421, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                // This is the first colorant string in the file spelled with uppercase PANTONE;
                // entries above it use Pantone.
                sep.Colorant = "PANTONE Warm Red C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Red 032 color. CMYK (0, 0.8999999761581421, 0.8600000143051147, 0)
		/// </summary>
		public static PdfPantoneColor Red032
		{
			// Magenta, about 0.9, now exceeds yellow, about 0.86, the reverse of WarmRed's 0.75
			// against 0.9.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.8999999761581421, 0.8600000143051147, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Red 032 C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Rubine Red color. CMYK (0, 1, 0.15000000596046448, 0.03999999910593033)
		/// </summary>
		public static PdfPantoneColor RubineRed
		{
			// This is the first entry in the file with a nonzero black, about 0.04, alongside full
			// magenta 1 and a small yellow of about 0.15.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 1, 0.15000000596046448, 0.03999999910593033 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Rubine Red C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Rhodamine Red color. CMYK (0.029999999329447746, 0.8899999856948853, 0, 0)
		/// </summary>
		public static PdfPantoneColor RhodamineRed
		{
			// Cyan becomes nonzero here at about 0.03 while yellow drops to 0, leaving magenta at
			// about 0.89 to carry most of the color.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0.029999999329447746, 0.8899999856948853, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Rhodamine Red C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Purple color. CMYK (0.3799999952316284, 0.8799999952316284, 0, 0)
		/// </summary>
		public static PdfPantoneColor Purple
		{
			// Keeps RhodamineRed's pattern of zero yellow and zero black, but raises cyan to about
			// 0.38 with magenta about 0.88.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0.3799999952316284, 0.8799999952316284, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Purple C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Violet color. CMYK (0.9800000190734863, 1, 0, 0)
		/// </summary>
		public static PdfPantoneColor Violet
		{
			// Cyan about 0.98 and magenta at full 1, with yellow and black both 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0.9800000190734863, 1, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Violet C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Blue 072 color. CMYK (1, 0.8799999952316284, 0, 0.05000000074505806)
		/// </summary>
		public static PdfPantoneColor Blue072
		{
			// Full cyan 1, magenta about 0.88 and a small black of about 0.05. Yellow is 0 here,
			// as in every entry from RhodamineRed through ProcessBlue.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 1, 0.8799999952316284, 0, 0.05000000074505806 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Blue 072 C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Reflex Blue color. CMYK (1, 0.7300000190734863, 0, 0.019999999552965164)
		/// </summary>
		public static PdfPantoneColor ReflexBlue
		{
			// Differs from Blue072 only in magenta, lowered to about 0.73, and in black, lowered
			// to about 0.02.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 1, 0.7300000190734863, 0, 0.019999999552965164 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Reflex Blue C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Process Blue color. CMYK (1, 0.10000000149011612, 0, 0.10000000149011612)
		/// </summary>
		public static PdfPantoneColor ProcessBlue
		{
			// Magenta and black share the same value, about 0.1, under full cyan.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 1, 0.10000000149011612, 0, 0.10000000149011612 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Process Blue C"; // no translation
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Green color CMYK (1, 0, 0.5899999737739563, 0)
		/// </summary>
		public static PdfPantoneColor Green
		{
			// Full cyan with yellow about 0.59, and both magenta and black at 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 1, 0, 0.5899999737739563, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Green C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Black color. CMYK (0, 0.12999999523162842, 0.49000000953674316, 0.9800000190734863)
		/// </summary>
		public static PdfPantoneColor Black
		{
			// Black at about 0.98 dominates, with yellow about 0.49, magenta about 0.13 and no
			// cyan. A full tint therefore yields a mostly black result.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.12999999523162842, 0.49000000953674316, 0.9800000190734863 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE Black C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Process Yellow. CMYK (0, 0, 1, 0)
		/// </summary>
		public static PdfPantoneColor ProcessYellow
		{
			// Each of the four Process getters puts a single 1 in one slot and 0 in the others;
			// here it is the third slot, the one the summaries label Y.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                // The Process colorant strings start with Process rather than PANTONE, unlike
                // ProcessBlue above, so their separation names follow a different pattern.
                sep.Colorant = "Process Yellow C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Process Magenta. CMYK (0, 1, 0, 0)
		/// </summary>
		public static PdfPantoneColor ProcessMagenta
		{
			// The single 1 moves to the second slot, so a full tint maps to (0, 1, 0, 0).
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 1, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Process Magenta C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Process Cyan. CMYK (1, 0, 0, 0)
		/// </summary>
		public static PdfPantoneColor ProcessCyan
		{
			// The single 1 sits in the first slot, the one the summaries label C.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 1, 0, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Process Cyan C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Process Black color. CMYK (0, 0, 0, 1)
		/// </summary>
		public static PdfPantoneColor ProcessBlack
		{
			// The single 1 sits in the last slot, the one the summaries label K.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0, 0, 1 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Process Black C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Hexachrome Yellow. CMYK (0, 9.999999776482582E-03, 0.9800000190734863, 0)
		/// </summary>
		public static PdfPantoneColor HexachromeYellow
		{
			// Matches Yellow except that the yellow entry is about 0.98 rather than 1; magenta is
			// the same value, about 0.01.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 9.999999776482582E-03,  0.9800000190734863 ,0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                // The Hexachrome colorant strings, like the Process ones, carry no PANTONE prefix.
                sep.Colorant = "Hexachrome Yellow C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Hexachrome Orange. CMYK (0, 0.5199999809265137, 1, 0)
		/// </summary>
		public static PdfPantoneColor HexachromeOrange
		{
			// Within one hundredth of Orange021: magenta is about 0.52 here against about 0.53
			// there, and yellow is 1 in both.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.5199999809265137, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Hexachrome Orange C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Hexachrome Magenta. CMYK (0, 0.9700000286102295, 0, 0)
		/// </summary>
		public static PdfPantoneColor HexachromeMagenta
		{
			// Magenta alone at about 0.97, just under ProcessMagenta's full 1.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.9700000286102295, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Hexachrome Magenta C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Hexachrome Cyan. CMYK (0.9800000190734863, 0, 0, 0)
		/// </summary>
		public static PdfPantoneColor HexachromeCyan
		{
			// Cyan alone at about 0.98, just under ProcessCyan's full 1.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0.9800000190734863, 0, 0, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Hexachrome Cyan C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Hexachrome Green. CMYK (0.9300000071525574, 0, 1, 0)
		/// </summary>
		public static PdfPantoneColor HexachromeGreen
		{
			// Cyan about 0.93 with full yellow and no magenta, whereas Green uses full cyan with
			// yellow about 0.59.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0.9300000071525574, 0, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Hexachrome Green C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE Hexachrome Black. CMYK (9.999999776482582E-03, 9.999999776482582E-03, 9.999999776482582E-03, 1)
		/// </summary>
		public static PdfPantoneColor HexachromeBlack
		{
			// The only entry in the file with all four slots nonzero: three small values of about
			// 0.01 under full black 1.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 9.999999776482582E-03, 9.999999776482582E-03, 9.999999776482582E-03, 1 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "Hexachrome Black C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE100 CMYK (0, 0, 0.5099999904632568, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE100
		{
			// From here to the end, every numbered entry keeps cyan at 0. This one has yellow
			// about 0.51 only, with magenta and black at 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0, 0.5099999904632568, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                // Numbered colorant strings follow the form PANTONE, a space, the number, a space
                // and C. The property name has no space, but the string does.
                sep.Colorant = "PANTONE 100 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE101 CMYK (0, 0, 0.7900000214576721, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE101
		{
			// Same shape as PANTONE100 with yellow raised to about 0.79.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0, 0.7900000214576721, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 101 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE102 CMYK (0, 0, 0.949999988079071, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE102
		{
			// Yellow about 0.95, the highest of the three yellow-only entries 100 to 102.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0, 0.949999988079071, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 102 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE103 CMYK (0, 0.029999999329447746, 1, 0.18000000715255737)
		/// </summary>
		public static PdfPantoneColor PANTONE103
		{
			// First of three entries, 103 to 105, that share magenta about 0.03 and full yellow
			// and differ only in black, here about 0.18.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.029999999329447746, 1, 0.18000000715255737 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 103 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE104 CMYK (0, 0.029999999329447746, 1, 0.30000001192092896)
		/// </summary>
		public static PdfPantoneColor PANTONE104
		{
			// Black about 0.3, the middle step between PANTONE103 and PANTONE105.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.029999999329447746, 1, 0.30000001192092896 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 104 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE105 CMYK (0, 0.029999999329447746, 1, 0.5)
		/// </summary>
		public static PdfPantoneColor PANTONE105
		{
			// Black exactly 0.5, the deepest of the 103 to 105 group; the other three slots match
			// PANTONE103 exactly.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.029999999329447746, 1, 0.5 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 105 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE106 CMYK (0, 0.019999999552965164, 0.6899999976158142, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE106
		{
			// Magenta about 0.02 and yellow about 0.69, with black back at 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.019999999552965164, 0.6899999976158142, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 106 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE107 CMYK (0, 3.999999910593033E-02, 0.7900000214576721, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE107
		{
			// Yellow about 0.79 as in PANTONE101, now with magenta about 0.04 added.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 3.999999910593033E-02, 0.7900000214576721, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 107 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE108 CMYK (0, 5.999999865889549E-02, 0.949999988079071, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE108
		{
			// Yellow about 0.95 as in PANTONE102, now with magenta about 0.06 added.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 5.999999865889549E-02, 0.949999988079071, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 108 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE109 CMYK (0, 0.10000000149011612, 1, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE109
		{
			// Full yellow with magenta about 0.1 and no black; PANTONE112 reuses the same magenta
			// and yellow and adds black about 0.38.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.10000000149011612, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 109 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE110 CMYK (0, 0.11999999731779099, 1, 7.000000029802322E-02)
		/// </summary>
		public static PdfPantoneColor PANTONE110
		{
			// Magenta about 0.12, full yellow and a small black of about 0.07.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.11999999731779099, 1, 7.000000029802322E-02 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 110 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE111 CMYK (0, 0.10999999940395355, 1, 0.27000001072883606)
		/// </summary>
		public static PdfPantoneColor PANTONE111
		{
			// Black about 0.27 with magenta about 0.11 and full yellow; PANTONE118 has the same
			// black value paired with higher magenta.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.10999999940395355, 1, 0.27000001072883606 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 111 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE112 CMYK (0, 0.10000000149011612, 1, 0.3799999952316284)
		/// </summary>
		public static PdfPantoneColor PANTONE112
		{
			// Identical to PANTONE109 in magenta and yellow, so black at about 0.38 is the only
			// difference.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.10000000149011612, 1, 0.3799999952316284 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 112 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE113 CMYK (0, 7.000000029802322E-02, 0.6600000262260437, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE113
		{
			// Magenta about 0.07 and yellow about 0.66, with no black.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 7.000000029802322E-02, 0.6600000262260437, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 113 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE114 CMYK (0, 7.999999821186066E-02, 0.7300000190734863, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE114
		{
			// Both nonzero slots step up a little from PANTONE113, to magenta about 0.08 and
			// yellow about 0.73.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 7.999999821186066E-02, 0.7300000190734863, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 114 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE115 CMYK (0, 9.000000357627869E-02, 0.800000011920929, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE115
		{
			// Continues the 113 to 115 progression with magenta about 0.09 and yellow about 0.8.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 9.000000357627869E-02, 0.800000011920929, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 115 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE116 CMYK (0, 0.1599999964237213, 1, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE116
		{
			// Full yellow with magenta about 0.16 and no black.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.1599999964237213, 1, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 116 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE117 CMYK (0, 0.18000000715255737, 1, 0.15000000596046448)
		/// </summary>
		public static PdfPantoneColor PANTONE117
		{
			// Shares magenta about 0.18 and full yellow with PANTONE118; black at about 0.15 here
			// separates the two.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.18000000715255737, 1, 0.15000000596046448 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 117 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE118 CMYK (0, 0.18000000715255737, 1, 0.27000001072883606)
		/// </summary>
		public static PdfPantoneColor PANTONE118
		{
			// Same as PANTONE117 except for black, raised to about 0.27.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.18000000715255737, 1, 0.27000001072883606 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 118 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE119 CMYK (0, 0.11999999731779099, 1, 0.49000000953674316)
		/// </summary>
		public static PdfPantoneColor PANTONE119
		{
			// Black about 0.49, nearly half, with magenta about 0.12 and full yellow.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.11999999731779099, 1, 0.49000000953674316 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 119 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE120 CMYK (0, 9.000000357627869E-02, 0.5799999833106995, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE120
		{
			// Magenta about 0.09 and yellow about 0.58; PANTONE115 has the same magenta value with
			// higher yellow.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 9.000000357627869E-02, 0.5799999833106995, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 120 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE121 CMYK (0, 0.10999999940395355, 0.6899999976158142, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE121
		{
			// Yellow about 0.69 matches PANTONE106, with magenta raised to about 0.11.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.10999999940395355, 0.6899999976158142, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 121 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE122 CMYK (0, 0.17000000178813934, 0.800000011920929, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE122
		{
			// Yellow about 0.8 as in PANTONE115, with magenta about 0.17.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.17000000178813934, 0.800000011920929, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 122 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE123 CMYK (0, 0.23999999463558197, 0.9399999976158142, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE123
		{
			// Magenta about 0.24 and yellow about 0.94, with black still 0.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.23999999463558197, 0.9399999976158142, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 123 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE124 CMYK (0, 0.2800000011920929, 1, 5.999999865889549E-02)
		/// </summary>
		public static PdfPantoneColor PANTONE124
		{
			// Magenta about 0.28, full yellow and black about 0.06.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.2800000011920929, 1, 5.999999865889549E-02 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 124 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE125 CMYK (0, 0.25999999046325684, 1, 0.25999999046325684)
		/// </summary>
		public static PdfPantoneColor PANTONE125
		{
			// Magenta and black hold the same value, about 0.26, under full yellow.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.25999999046325684, 1, 0.25999999046325684 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 125 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE126 CMYK (0, 0.25, 1, 0.3700000047683716)
		/// </summary>
		public static PdfPantoneColor PANTONE126
		{
			// Magenta exactly 0.25 with full yellow and black about 0.37.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.25, 1, 0.3700000047683716 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 126 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1205 CMYK (0, 5.000000074505806E-02, 0.3100000023841858, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE1205
		{
			// The four-digit numbers begin here, and this one is the lightest of them, with
			// magenta about 0.05 and yellow about 0.31.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 5.000000074505806E-02, 0.3100000023841858, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                // The four-digit colorant strings use the same PANTONE, number, C pattern as the
                // three-digit ones.
                sep.Colorant = "PANTONE 1205 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1215 CMYK (0, 9.000000357627869E-02, 0.44999998807907104, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE1215
		{
			// Magenta about 0.09 and yellow about 0.45.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 9.000000357627869E-02, 0.44999998807907104, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 1215 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1225 CMYK (0, 0.17000000178813934, 0.6200000047683716, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE1225
		{
			// Magenta about 0.17 and yellow about 0.62; both slots rise step by step from 1205
			// through 1235.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.17000000178813934, 0.6200000047683716, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 1225 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1235 CMYK (0, 0.28999999165534973, 0.9100000262260437, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE1235
		{
			// Magenta about 0.29 and yellow about 0.91, the last of the four-digit group without
			// black.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.28999999165534973, 0.9100000262260437, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 1235 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1245 CMYK (0, 0.2800000011920929, 1, 0.18000000715255737)
		/// </summary>
		public static PdfPantoneColor PANTONE1245
		{
			// Full yellow with magenta about 0.28 and black about 0.18, the same black value as
			// PANTONE103.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.2800000011920929, 1, 0.18000000715255737 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 1245 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1255 CMYK (0, 0.27000001072883606, 1, 0.3400000035762787)
		/// </summary>
		public static PdfPantoneColor PANTONE1255
		{
			// Magenta about 0.27 and black about 0.34; PANTONE1265 keeps the same magenta and
			// yellow.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.27000001072883606, 1, 0.3400000035762787 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 1255 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE1265 CMYK (0, 0.27000001072883606, 1, 0.5099999904632568)
		/// </summary>
		public static PdfPantoneColor PANTONE1265
		{
			// Differs from PANTONE1255 only in black, about 0.51. These four-digit properties sit
			// between PANTONE126 and PANTONE127, so declaration order is not numeric order.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.27000001072883606, 1, 0.5099999904632568 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 1265 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE127 CMYK (0, 7.000000029802322E-02, 0.5, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE127
		{
			// Yellow exactly 0.5 with magenta about 0.07, the same magenta as PANTONE113.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 7.000000029802322E-02, 0.5, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 127 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE128 CMYK (0, 0.10999999940395355, 0.6499999761581421, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE128
		{
			// Magenta about 0.11 and yellow about 0.65, with no black.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.10999999940395355, 0.6499999761581421, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 128 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

		/// <summary>
		/// Returns PANTONE PANTONE129 CMYK (0, 0.1599999964237213, 0.7699999809265137, 0)
		/// </summary>
		public static PdfPantoneColor PANTONE129
		{
			// Magenta about 0.16 and yellow about 0.77, with black 0. Like every getter here, it
			// returns a newly built color on each read.
			get
			{
                PdfExponentialFunction exp = new PdfExponentialFunction(true);
                exp.C1 = new double[] { 0, 0.1599999964237213, 0.7699999809265137, 0 };

                PdfSeparationColorSpace sep = new PdfSeparationColorSpace();
                sep.Colorant = "PANTONE 129 C";
                sep.TintTransform = exp;

                PdfPantoneColor panton = new PdfPantoneColor(sep);
                return panton;
			}
		}

        #endregion ..Properties..
    }
}
