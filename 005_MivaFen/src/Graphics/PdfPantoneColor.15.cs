/*
 * Exposes a run of named spot colors as static read-only properties, each built the same way on
 * every read. An exponential interpolation function (PDF Type 2) gets a four-entry C1 array, and a
 * separation color space takes its colorant from SelectionResolver.NavigateProcess and that
 * function as its tint transform. The space is then wrapped in a new color of this class. Under
 * that function type the output is C0 + t^N × (C1 − C0), so at full tint t = 1 each color resolves
 * to exactly its C1 values, whatever N is. Nothing is cached or shared between properties, and the
 * colorant argument rises by 29 from each property to the next.
 */
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// At full tint this color yields (0, 0.22, 0.85, 0.11); every property below repeats this
		/// same five-step build with its own values.
		/// </summary>
		public static PdfPantoneColor PANTONE7407
		{
			get
			{
				// Every property passes the same constructor flag, true. Only C1 is set
				// afterwards, so C0 and the exponent N keep whatever values the function class
				// gives them.
				var exponentialFunction = new PdfExponentialFunction(true);
				// Four entries, so the alternate space that receives this transform's output must
				// take four components, because PDF requires the tint transform's output count to
				// match it. The f-suffixed literals are floats widened to double, so 0.22f is
				// stored as the nearest float value, slightly off 0.22, while 0.0 stays exact.
				exponentialFunction.C1 = new double[] { 0.0, 0.22f, 0.85f, 0.11f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// The integer is fixed per property. The call runs again on every read, because
				// its result is not stored anywhere here.
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61344);
				// The transform is attached before the space is handed on, so the new color is
				// built from a fully configured space.
				colorSpace.TintTransform = exponentialFunction;
				// A new instance is returned on each read, so two reads of this property give
				// different objects and a reference comparison between them is false.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.25, 0.95, 0). Here 0.25 and 0.0 are double literals and stay
		/// exact, while 0.95f carries float rounding.
		/// </summary>
		public static PdfPantoneColor PANTONE7408
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.25, 0.95f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61373);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0, 0.3, 0.95, 0), and the colorant argument 61402 is 29
		/// above the previous property's.
		/// </summary>
		public static PdfPantoneColor PANTONE7409
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.3f, 0.95f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61402);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Keeps the second and fourth entries of the previous color and lowers only the third, so
		/// full tint gives (0, 0.3, 0.55, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7410
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.3f, 0.55f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61431);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.35, 0.69, 0). At tint 0 the output is C0 instead, since t^N is 0
		/// for any positive N.
		/// </summary>
		public static PdfPantoneColor PANTONE7411
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.35f, 0.69f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61460);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// The third entry is the double 1.0, an exact maximum, and full tint resolves to (0, 0.42,
		/// 1.0, 0.07).
		/// </summary>
		public static PdfPantoneColor PANTONE7412
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.42f, 1.0, 0.07f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61489);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint yields (0, 0.53, 1.0, 0.04); compared with the previous color, the second
		/// entry rises and the fourth falls.
		/// </summary>
		public static PdfPantoneColor PANTONE7413
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.53f, 1.0, 0.04f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61518);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the output is (0, 0.46, 1.0, 0.11), the third of three consecutive colors whose
		/// third output is exactly 1.0.
		/// </summary>
		public static PdfPantoneColor PANTONE7414
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.46f, 1.0, 0.11f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61547);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// A light color: full tint gives only (0, 0.18, 0.15, 0), and lower tints move toward C0
		/// along the exponent curve.
		/// </summary>
		public static PdfPantoneColor PANTONE7415
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.18f, 0.15f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61576);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// The second and third entries are equal, so at t = 1 the output is (0, 0.6, 0.6, 0). If
		/// C0 were all zeros and N were 1, tint 0.5 would give (0, 0.3, 0.3, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7416
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.6f, 0.6f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61605);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// All four literals are doubles, both nonzero ones the exact 0.75, so full tint resolves
		/// to (0, 0.75, 0.75, 0) with no float rounding.
		/// </summary>
		public static PdfPantoneColor PANTONE7417
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.75, 0.75, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61634);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.7, 0.6, 0.05); the fourth entry is nonzero here, unlike in the two
		/// colors before it.
		/// </summary>
		public static PdfPantoneColor PANTONE7418
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.7f, 0.6f, 0.05f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61663);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0, 0.6, 0.45, 0.18), with colorant argument 61692.
		/// </summary>
		public static PdfPantoneColor PANTONE7419
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.6f, 0.45f, 0.18f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61692);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.8, 0.42, 0.2). The fourth entry 0.2f is a float, so it reaches the
		/// array as the nearest float to 0.2 rather than as the double 0.2.
		/// </summary>
		public static PdfPantoneColor PANTONE7420
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.8f, 0.42f, 0.2f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61721);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// This is the first color in the file whose second entry is the exact 1.0; full tint gives
		/// (0, 1.0, 0.3, 0.61).
		/// </summary>
		public static PdfPantoneColor PANTONE7421
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 1.0, 0.3f, 0.61f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61750);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// A very light color: at t = 1 the output is only (0, 0.09, 0.05, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7422
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.09f, 0.05f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61779);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0, 0.55, 0.23, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7423
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.55f, 0.23f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61808);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.75, 0.3, 0); 0.75 is an exact double literal, while 0.3f is
		/// widened from float.
		/// </summary>
		public static PdfPantoneColor PANTONE7424
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.75, 0.3f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61837);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0, 0.9, 0.3, 0.07).
		/// </summary>
		public static PdfPantoneColor PANTONE7425
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.9f, 0.3f, 0.07f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61866);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 1.0, 0.45, 0.18), whose third and fourth entries match those of
		/// PANTONE7419.
		/// </summary>
		public static PdfPantoneColor PANTONE7426
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 1.0, 0.45f, 0.18f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61895);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0, 1.0, 0.65, 0.28).
		/// </summary>
		public static PdfPantoneColor PANTONE7427
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 1.0, 0.65f, 0.28f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61924);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0, 0.8, 0.45, 0.55).
		/// </summary>
		public static PdfPantoneColor PANTONE7428
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.8f, 0.45f, 0.55f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61953);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// A light color whose full-tint output is (0, 0.18, 0.03, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7429
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.18f, 0.03f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(61982);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// The first entry is nonzero here for the first time in the file: full tint gives (0.02,
		/// 0.31, 0, 0), with the third entry now exactly 0.0.
		/// </summary>
		public static PdfPantoneColor PANTONE7430
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.02f, 0.31f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62011);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0, 0.38, 0.02, 0.05).
		/// </summary>
		public static PdfPantoneColor PANTONE7431
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.38f, 0.02f, 0.05f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62040);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0, 0.55, 0.03, 0.1).
		/// </summary>
		public static PdfPantoneColor PANTONE7432
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.55f, 0.03f, 0.1f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62069);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.75, 0.15, 0.15), with equal third and fourth entries.
		/// </summary>
		public static PdfPantoneColor PANTONE7433
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.75, 0.15f, 0.15f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62098);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0, 0.8, 0.15, 0.2).
		/// </summary>
		public static PdfPantoneColor PANTONE7434
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 0.8f, 0.15f, 0.2f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62127);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0, 1.0, 0.1, 0.35).
		/// </summary>
		public static PdfPantoneColor PANTONE7435
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.0, 1.0, 0.1f, 0.35f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62156);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// From this color through PANTONE7448 the third entry is exactly 0.0; this one gives
		/// (0.03, 0.08, 0, 0) at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE7436
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.03f, 0.08f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62185);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.06, 0.2, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7437
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.06f, 0.2f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62214);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.15, 0.35, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7438
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.15f, 0.35f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62243);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Keeps the previous color's second entry, 0.35, and raises the first to 0.2, giving (0.2,
		/// 0.35, 0, 0) at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE7439
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.2f, 0.35f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62272);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.3, 0.4, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7440
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.3f, 0.4f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62301);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0.36, 0.5, 0, 0); 0.5 is an exact double literal.
		/// </summary>
		public static PdfPantoneColor PANTONE7441
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.36f, 0.5, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62330);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.5, 0.7, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7442
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.5, 0.7f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62359);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// A light color whose full-tint output is (0.06, 0.05, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7443
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.06f, 0.05f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62388);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.2, 0.17, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7444
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.2f, 0.17f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62417);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.3, 0.2, 0, 0.03).
		/// </summary>
		public static PdfPantoneColor PANTONE7445
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.3f, 0.2f, 0.0, 0.03f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62446);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.43, 0.38, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7446
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.43f, 0.38f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62475);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0.6, 0.58, 0, 0.19).
		/// </summary>
		public static PdfPantoneColor PANTONE7447
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.6f, 0.58f, 0.0, 0.19f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62504);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.32, 0.42, 0, 0.55).
		/// </summary>
		public static PdfPantoneColor PANTONE7448
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.32f, 0.42f, 0.0, 0.55f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62533);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// This is the only color in the file with all four components nonzero: full tint gives
		/// (0.72, 1.0, 0.77, 0.4).
		/// </summary>
		public static PdfPantoneColor PANTONE7449
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.72f, 1.0, 0.77f, 0.4f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62562);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.2, 0.1, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7450
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.2f, 0.1f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62591);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.4, 0.21, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7451
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.4f, 0.21f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62620);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0.5, 0.32, 0, 0), with the leading 0.5 exact.
		/// </summary>
		public static PdfPantoneColor PANTONE7452
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.5, 0.32f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62649);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.5, 0.26, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7453
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.5, 0.26f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62678);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.5, 0.24, 0, 0.1).
		/// </summary>
		public static PdfPantoneColor PANTONE7454
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.5, 0.24f, 0.0, 0.1f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62707);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.8, 0.53, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7455
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.8f, 0.53f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62736);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0.55, 0.35, 0, 0.07).
		/// </summary>
		public static PdfPantoneColor PANTONE7456
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.55f, 0.35f, 0.0, 0.07f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62765);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0.12, 0, 0.02, 0); the second entry becomes exactly 0.0 from here on,
		/// except in PANTONE7461 through PANTONE7463.
		/// </summary>
		public static PdfPantoneColor PANTONE7457
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.12f, 0.0, 0.02f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62794);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.4, 0, 0.05, 0.06).
		/// </summary>
		public static PdfPantoneColor PANTONE7458
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.4f, 0.0, 0.05f, 0.06f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62823);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (0.57, 0, 0.06, 0.13).
		/// </summary>
		public static PdfPantoneColor PANTONE7459
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.57f, 0.0, 0.06f, 0.13f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62852);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// The first entry is the exact double 1.0, so full tint gives (1.0, 0, 0, 0.05).
		/// </summary>
		public static PdfPantoneColor PANTONE7460
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1.0, 0.0, 0.0, 0.05f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62881);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.78, 0.28, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7461
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.78f, 0.28f, 0.0, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62910);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (1.0, 0.5, 0, 0.1), and both leading entries are exact double literals.
		/// </summary>
		public static PdfPantoneColor PANTONE7462
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1.0, 0.5, 0.0, 0.1f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62939);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At t = 1 the transform returns (1.0, 0.43, 0, 0.65).
		/// </summary>
		public static PdfPantoneColor PANTONE7463
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1.0, 0.43f, 0.0, 0.65f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62968);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// At full tint this color yields (0.25, 0, 0.1, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE7464
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.25, 0.0, 0.1f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(62997);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// All four literals are doubles, so full tint gives exactly (0.5, 0, 0.25, 0) with no
		/// float widening.
		/// </summary>
		public static PdfPantoneColor PANTONE7465
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.5, 0.0, 0.25, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(63026);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Full tint gives (0.7, 0, 0.23, 0); colorant argument 63055 ends the sequence that starts
		/// at 61344 and rises by 29 per property.
		/// </summary>
		public static PdfPantoneColor PANTONE7466
		{
			get
			{
				var exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.7f, 0.0, 0.23f, 0.0 };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = SelectionResolver.NavigateProcess(63055);
				colorSpace.TintTransform = exponentialFunction;
				return new PdfPantoneColor(colorSpace);
			}
		}
	}
}
