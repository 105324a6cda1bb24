/*
 * Supplies named spot colors as a catalog of static properties, and each read builds a fresh
 * separation color. A getter makes an exponential function, fills its four-value C1 array, sets it
 * as the TintTransform of a new separation color space along with a Colorant name, and passes that
 * space to the protected constructor, which hands it to the separation-color base. No state is
 * shared between properties or between reads, so call order never matters, and a caller can change
 * a returned color without affecting later reads. Only the Colorant string and the C1 array differ
 * from one property to the next.
 */
using MivaFen;
using MivaFen.PdfFunctions;


namespace MivaFen.Graphics
{
#pragma warning disable

	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Being protected, this keeps outside code from wrapping an arbitrary separation space in
		/// this type; instances come from the static getters below or from derived classes. The
		/// space goes straight to the base constructor with no checks here, so any validation of
		/// Colorant or TintTransform is left to the base.
		/// </summary>
		protected PdfPantoneColor(PdfSeparationColorSpace separation) :
			base(separation)
		{
		}

		/// <summary>
		/// Uses the bare colorant name Yellow. Under the PDF rules for Separation spaces, the exact
		/// names Cyan, Magenta, Yellow and Black mean the device's process colorants rather than an
		/// added spot plate, whereas a name like Process Yellow further down is an ordinary spot
		/// name.
		/// </summary>
		public static PdfPantoneColor Yellow
		{
			// With no setter, the catalog is read-only; every access runs the whole body again
			// rather than returning a stored instance.
			get
			{
				// The meaning of the boolean argument is not shown here; every getter in this
				// class passes true, so changing it in one place would make that color the only
				// one built differently.
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// C1 is the function's output at full tint. For a PDF Type 2 exponential function
				// the output is C0 + t^N × (C1 − C0); if C0 is all zeros and N is 1, a tint of 0.5
				// gives { 0, 0.005, 0.5, 0 } from this array. Entries such as 0.009999999776482582
				// are the exact stored values, not 0.01, so an exact comparison against a rounded
				// decimal will not match.
				function.C1 = new double[] { 0, 0.009999999776482582, 1, 0 };

				// A new space and a new color are made on each read, so two reads of Yellow give
				// distinct objects whose reference comparison is false, and reading inside a loop
				// allocates every time. The Colorant string, spelled exactly with its spaces, is
				// the separation name that identifies the ink.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Yellow", TintTransform = function });
			}
		}

		/// <summary>
		/// Colorant names with a numeric suffix keep a space before the digits, as in Yellow 012,
		/// while the property name leaves the space out.
		/// </summary>
		public static PdfPantoneColor Yellow012
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.03999999910593033, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Yellow 012", TintTransform = function });
			}
		}

		public static PdfPantoneColor Orange021
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.5299999713897705, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Orange 021", TintTransform = function });
			}
		}

		/// <summary>
		/// Unlike the yellows and the orange above, the largest C1 entry here is 0.9 rather than 1,
		/// so even full tint stays below the maximum in every slot.
		/// </summary>
		public static PdfPantoneColor WarmRed
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.75, 0.8999999761581421, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Red", TintTransform = function });
			}
		}

		public static PdfPantoneColor Red032
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.8999999761581421, 0.8600000143051147, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Red 032", TintTransform = function });
			}
		}

		/// <summary>
		/// Among the named colors before Process Yellow, only this one, Blue 072, Reflex Blue,
		/// Process Blue and Black set a nonzero fourth C1 entry; here it is 0.04 in stored form.
		/// </summary>
		public static PdfPantoneColor RubineRed
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 1, 0.15000000596046448, 0.03999999910593033 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Rubine Red", TintTransform = function });
			}
		}

		/// <summary>
		/// The first slot is nonzero and the third is zero here, the reverse of the red entries
		/// above, which leave the first slot at 0.
		/// </summary>
		public static PdfPantoneColor RhodamineRed
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.029999999329447746, 0.8899999856948853, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Rhodamine Red", TintTransform = function });
			}
		}

		public static PdfPantoneColor Purple
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.3799999952316284, 0.8799999952316284, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Purple", TintTransform = function });
			}
		}

		/// <summary>
		/// Two slots are close to full at once, 0.98 and 1, so scaling by tint moves both together.
		/// </summary>
		public static PdfPantoneColor Violet
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.9800000190734863, 1, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Violet", TintTransform = function });
			}
		}

		public static PdfPantoneColor Blue072
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.8799999952316284, 0, 0.05000000074505806 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Blue 072", TintTransform = function });
			}
		}

		public static PdfPantoneColor ReflexBlue
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.7300000190734863, 0, 0.019999999552965164 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Reflex Blue", TintTransform = function });
			}
		}

		/// <summary>
		/// Despite the Process prefix, this is not one of the single-slot colors further down: it
		/// mixes a full first slot with 0.1 in the second and fourth.
		/// </summary>
		public static PdfPantoneColor ProcessBlue
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.10000000149011612, 0, 0.10000000149011612 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Process Blue", TintTransform = function });
			}
		}

		/// <summary>
		/// A full first slot combined with 0.59 in the third; the second and fourth stay 0 at every
		/// tint.
		/// </summary>
		public static PdfPantoneColor Green
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0, 0.5899999737739563, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Green", TintTransform = function });
			}
		}

		/// <summary>
		/// The bare name Black also falls under the PDF rule for the four process colorant names,
		/// yet its C1 spreads over three slots, { 0, 0.13, 0.49, 0.98 } rounded, unlike Process
		/// Black's single 1 in the fourth slot.
		/// </summary>
		public static PdfPantoneColor Black
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.12999999523162842, 0.49000000953674316, 0.9800000190734863 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Black", TintTransform = function });
			}
		}

		public static PdfPantoneColor ProcessYellow
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Process Yellow", TintTransform = function });
			}
		}

		public static PdfPantoneColor ProcessMagenta
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 1, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Process Magenta", TintTransform = function });
			}
		}

		/// <summary>
		/// The four Process colors show the slot layout every C1 here follows: Process Cyan sets
		/// only the first slot, Process Magenta the second, Process Yellow the third and Process
		/// Black the fourth.
		/// </summary>
		public static PdfPantoneColor ProcessCyan
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Process Cyan", TintTransform = function });
			}
		}

		/// <summary>
		/// At tint t, if C0 is all zeros and N is 1, the output is { 0, 0, 0, t }; for t = 0.25
		/// that is { 0, 0, 0, 0.25 }.
		/// </summary>
		public static PdfPantoneColor ProcessBlack
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0, 0, 1 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Process Black", TintTransform = function });
			}
		}

		/// <summary>
		/// The Hexachrome colors use the same four-slot layout; Magenta and Cyan set one slot,
		/// Orange and Green set two, and Yellow and Black add a small value near 0.01 beside their
		/// main slot.
		/// </summary>
		public static PdfPantoneColor HexachromeYellow
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.009999999776482582, 0.9800000190734863, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Hexachrome Yellow", TintTransform = function });
			}
		}

		public static PdfPantoneColor HexachromeOrange
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.5199999809265137, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Hexachrome Orange", TintTransform = function });
			}
		}

		public static PdfPantoneColor HexachromeMagenta
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.9700000286102295, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Hexachrome Magenta", TintTransform = function });
			}
		}

		public static PdfPantoneColor HexachromeCyan
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.9800000190734863, 0, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Hexachrome Cyan", TintTransform = function });
			}
		}

		public static PdfPantoneColor HexachromeGreen
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.9300000071525574, 0, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Hexachrome Green", TintTransform = function });
			}
		}

		/// <summary>
		/// Unlike Process Black, all four slots are nonzero here: the first three carry about 0.01
		/// each alongside the full fourth.
		/// </summary>
		public static PdfPantoneColor HexachromeBlack
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.009999999776482582, 0.009999999776482582, 0.009999999776482582, 1 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Hexachrome Black", TintTransform = function });
			}
		}

		/// <summary>
		/// The numbered PANTONE colors follow the same recipe, with Colorant set to PANTONE, a
		/// space and the number; the property name runs them together. 100 sets only the third
		/// slot, at about 0.51.
		/// </summary>
		public static PdfPantoneColor PANTONE100
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0, 0.5099999904632568, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 100", TintTransform = function });
			}
		}

		/// <summary>
		/// Differs from 100 only in the third slot, 0.79 against 0.51; 102 carries on the same way
		/// with 0.95.
		/// </summary>
		public static PdfPantoneColor PANTONE101
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0, 0.7900000214576721, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 101", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE102
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0, 0.949999988079071, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 102", TintTransform = function });
			}
		}

		/// <summary>
		/// 103, 104 and 105 share their first three C1 entries and differ only in the fourth, which
		/// rises 0.18, 0.30, 0.5, so the series deepens along that one slot.
		/// </summary>
		public static PdfPantoneColor PANTONE103
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.029999999329447746, 1, 0.18000000715255737 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 103", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE104
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.029999999329447746, 1, 0.30000001192092896 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 104", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE105
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.029999999329447746, 1, 0.5 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 105", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE106
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.019999999552965164, 0.6899999976158142, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 106", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE107
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.03999999910593033, 0.7900000214576721, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 107", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE108
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.05999999865889549, 0.949999988079071, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 108", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE109
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.10000000149011612, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 109", TintTransform = function });
			}
		}

		/// <summary>
		/// From 110 to 112 the fourth slot rises 0.07, 0.27, 0.38 while the second stays near 0.1
		/// and the third holds at 1.
		/// </summary>
		public static PdfPantoneColor PANTONE110
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.11999999731779099, 1, 0.07000000029802322 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 110", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE111
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.10999999940395355, 1, 0.27000001072883606 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 111", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE112
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.10000000149011612, 1, 0.3799999952316284 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 112", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE113
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.07000000029802322, 0.6600000262260437, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 113", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE114
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.07999999821186066, 0.7300000190734863, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 114", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE115
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.09000000357627869, 0.800000011920929, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 115", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE116
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.1599999964237213, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 116", TintTransform = function });
			}
		}

		/// <summary>
		/// 117 and 118 match in their first three entries and differ only in the fourth, 0.15
		/// against 0.27; 119 then lowers the second slot to 0.12 and raises the fourth to 0.49.
		/// </summary>
		public static PdfPantoneColor PANTONE117
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.18000000715255737, 1, 0.15000000596046448 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 117", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE118
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.18000000715255737, 1, 0.27000001072883606 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 118", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE119
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.11999999731779099, 1, 0.49000000953674316 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 119", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE120
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.09000000357627869, 0.5799999833106995, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 120", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE121
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.10999999940395355, 0.6899999976158142, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 121", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE122
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.17000000178813934, 0.800000011920929, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 122", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE123
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.23999999463558197, 0.9399999976158142, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 123", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE124
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.2800000011920929, 1, 0.05999999865889549 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 124", TintTransform = function });
			}
		}

		/// <summary>
		/// The second and fourth slots hold the same stored value here, about 0.26, with a full
		/// third slot.
		/// </summary>
		public static PdfPantoneColor PANTONE125
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.25999999046325684, 1, 0.25999999046325684 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 125", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE126
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.25, 1, 0.3700000047683716 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 126", TintTransform = function });
			}
		}

		/// <summary>
		/// The four-digit colors 1205 to 1265 sit between 126 and 127 rather than in numeric order,
		/// so find a color by its name, not its position. Their third slot climbs 0.31, 0.45, 0.62,
		/// 0.91 up to 1235; from 1245 to 1265 it holds at 1 and the fourth rises instead, 0.18,
		/// 0.34, 0.51.
		/// </summary>
		public static PdfPantoneColor PANTONE1205
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.05000000074505806, 0.3100000023841858, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1205", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE1215
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.09000000357627869, 0.44999998807907104, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1215", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE1225
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.17000000178813934, 0.6200000047683716, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1225", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE1235
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.28999999165534973, 0.9100000262260437, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1235", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE1245
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.2800000011920929, 1, 0.18000000715255737 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1245", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE1255
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.27000001072883606, 1, 0.3400000035762787 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1255", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE1265
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.27000001072883606, 1, 0.5099999904632568 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 1265", TintTransform = function });
			}
		}

		/// <summary>
		/// The three-digit sequence picks up again at 127; through 130 the fourth slot stays 0
		/// while the third climbs 0.5, 0.65, 0.77 and then reaches 1.
		/// </summary>
		public static PdfPantoneColor PANTONE127
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.07000000029802322, 0.5, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 127", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE128
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.10999999940395355, 0.6499999761581421, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 128", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE129
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.1599999964237213, 0.7699999809265137, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 129", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE130
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.30000001192092896, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 130", TintTransform = function });
			}
		}

		/// <summary>
		/// 131 keeps 130's full third slot and adds 0.09 in the fourth. To add a color, copy one
		/// getter and change only the Colorant string and the C1 array, keeping the array at four
		/// entries so its slots line up with every other color here.
		/// </summary>
		public static PdfPantoneColor PANTONE131
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0, 0.3199999928474426, 1, 0.09000000357627869 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 131", TintTransform = function });
			}
		}
	}

#pragma warning restore
}
