/*
 * Builds a catalogue of named spot colors, each exposed as a static read-only property whose
 * getter assembles a fresh PdfPantoneColor on every read. Every getter takes the same three steps:
 * it makes a PdfExponentialFunction and gives it a four-entry C1 array, installs that function as
 * the TintTransform of a new PdfSeparationColorSpace whose Colorant is the ink name, and passes
 * the finished color space to the PdfPantoneColor constructor. Nothing is cached or kept in a
 * static field, so the getters share no state and need no particular call order. This using
 * directive is needed only for PdfExponentialFunction.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Under the PDF rules for an exponential (Type 2) function, each output component is C0 +
		/// t^N × (C1 − C0) for tint t, so C1 is exactly the output at full tint. Each getter sets
		/// only C1. C0 and N are whatever PdfExponentialFunction holds after its constructor, and
		/// every getter passes that constructor the same true argument. As a worked case, if C0
		/// were all zeros and N were 1, a tint of 0.5 here would give {0.0, 0.42, 0.045, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE205 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.84, 0.09, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 205 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Each read runs the getter again and builds new objects with new. Two reads of PANTONE206
		/// therefore give different instances, so compare them by content and not by reference.
		/// Changing one returned color or its TintTransform leaves the next read untouched.
		/// </summary>
		public static PdfPantoneColor PANTONE206 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.38, 0.03 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 206 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// In a PDF separation space the Colorant names the ink, and a device that lacks that ink
		/// renders the color through the tint transform instead. The string must therefore keep its
		/// spacing and the CV suffix. The property name drops both, so "PANTONE 207 CV" becomes
		/// PANTONE207.
		/// </summary>
		public static PdfPantoneColor PANTONE207 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.43, 0.19 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 207 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Every C1 entry in this list lies between 0.0 and 1.0. With a zero C0 and exponent 1,
		/// every tint from 0 to 1 therefore stays in that range. Here, tint 0.25 gives {0.0, 0.25,
		/// 0.09, 0.0925}.
		/// </summary>
		public static PdfPantoneColor PANTONE208 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.36, 0.37 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 208 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Across 207 to 209 the second entry stays at 1.0 while the fourth rises from 0.19 to
		/// 0.53, so these neighbors differ mostly in their last output. At tint 0.5, with a zero C0
		/// and exponent 1, that last output here is 0.265.
		/// </summary>
		public static PdfPantoneColor PANTONE209 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.34, 0.53 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 209 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// A lighter run starts here: the second entry goes 0.39, 0.55, 0.72, 0.95 across 210 to
		/// 213. At tint 0.4, with a zero C0 and exponent 1, this gives {0.0, 0.156, 0.024, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE210 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.39, 0.06, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 210 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Both Colorant and TintTransform are set by assignment before the constructor call, so
		/// the new PdfPantoneColor never receives a half-filled color space from this getter.
		/// </summary>
		public static PdfPantoneColor PANTONE211 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.55, 0.08, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 211 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Whatever C0 and N hold, tint 1 returns C1 exactly, since 1^N is 1. For a positive
		/// exponent, tint 0 returns C0 whatever C1 holds.
		/// </summary>
		public static PdfPantoneColor PANTONE212 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.72, 0.11, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 212 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.1 gives {0.0, 0.095, 0.027, 0.0}; small tints
		/// scale every component by the same factor.
		/// </summary>
		public static PdfPantoneColor PANTONE213 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.95, 0.27, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 213 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// To add a color, copy one getter whole and change only the property name, the Colorant
		/// and C1. Nothing here checks that the name matches the Colorant or that C1 keeps four
		/// entries, so the three must be kept in agreement by hand.
		/// </summary>
		public static PdfPantoneColor PANTONE214 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.34, 0.08 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 214 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.8 gives {0.0, 0.8, 0.28, 0.216}; results are
		/// doubles, so they may differ from these decimals by rounding.
		/// </summary>
		public static PdfPantoneColor PANTONE215 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.35, 0.27 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 215 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Unlike the 1.0 in its neighbors, the second entry here is 0.95. Tint 0.5 gives {0.0,
		/// 0.475, 0.2, 0.245} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE216 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.95, 0.40, 0.49 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 216 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Only the second entry is nonzero, so the other three outputs stay at C0 for every tint.
		/// The second output scales as t^N, for example 0.14 at tint 0.5 when C0 is zero and N is
		/// 1.
		/// </summary>
		public static PdfPantoneColor PANTONE217 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.28, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 217 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// This is the first row here with a nonzero first entry. From this row on, the third entry
		/// is zero everywhere except 227 to 229. Tint 0.5 gives {0.01, 0.305, 0.0, 0.0} with a zero
		/// C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE218 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.02, 0.61, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 218 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.2 gives {0.002, 0.176, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE219 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.01, 0.88, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 219 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.6 gives {0.0, 0.6, 0.078, 0.102} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE220 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.13, 0.17 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 220 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.0, 0.5, 0.075, 0.15}.
		/// </summary>
		public static PdfPantoneColor PANTONE221 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.15, 0.30 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 221 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.3 gives {0.0, 0.3, 0.03, 0.177} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE222 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.10, 0.59 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 222 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// A single nonzero entry again, like 217: with a zero C0 and exponent 1, tint 0.5 gives
		/// 0.23 in the second slot and zero elsewhere.
		/// </summary>
		public static PdfPantoneColor PANTONE223 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.46, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 223 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.005, 0.315, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE224 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.01, 0.63, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 224 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.4 gives {0.004, 0.332, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE225 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.01, 0.83, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 225 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// The second entry is 0.99, not 1.0. Full tint returns exactly this value, so rounding it
		/// would change the rendered color.
		/// </summary>
		public static PdfPantoneColor PANTONE226 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.99, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 226 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// The third entry is nonzero again for 227 to 229. With a zero C0 and exponent 1, tint 0.5
		/// gives {0.0, 0.5, 0.035, 0.095}.
		/// </summary>
		public static PdfPantoneColor PANTONE227 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.07, 0.19 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 227 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.25 gives {0.0, 0.25, 0.01, 0.1025} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE228 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.04, 0.41 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 228 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// 0.6 and 0.60 are the same double, so the trailing zero used in other rows carries no
		/// meaning. Tint 0.5 gives {0.0, 0.5, 0.075, 0.3} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE229 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 1.0, 0.15, 0.6 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 229 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Only the second entry is set, so with a zero C0 and exponent 1 tint 0.5 gives 0.17 there
		/// and zero elsewhere.
		/// </summary>
		public static PdfPantoneColor PANTONE230 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.0, 0.34, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 230 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.005, 0.26, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE231 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.01, 0.52, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 231 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.015, 0.335, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE232 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.03, 0.67, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 232 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.3 gives {0.033, 0.3, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE233 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.11, 1.0, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 233 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.03, 0.5, 0.0, 0.13} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE234 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.06, 1.0, 0.0, 0.26 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 234 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.75 gives {0.0375, 0.75, 0.0, 0.3}.
		/// </summary>
		public static PdfPantoneColor PANTONE235 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.05, 1.0, 0.0, 0.4 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 235 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.005, 0.15, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE236 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.01, 0.3, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 236 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.2 gives {0.006, 0.098, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE237 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.03, 0.49, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 237 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.03, 0.315, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE238 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.06, 0.63, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 238 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.055, 0.395, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE239 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.11, 0.79, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 239 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.09, 0.47, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE240 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.18, 0.94, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 240 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.135, 0.5, 0.0, 0.01}.
		/// </summary>
		public static PdfPantoneColor PANTONE241 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.27, 1.0, 0.0, 0.02 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 241 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.4 gives {0.04, 0.4, 0.0, 0.196} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE242 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.1, 1.0, 0.0, 0.49 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 242 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// The four-digit numbers are declared between 242 and 243. Declaration order has no effect
		/// at run time, since each property is reached only by its name. Tint 0.5 gives {0.01,
		/// 0.135, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE2365 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.02, 0.27, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2365 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.05, 0.285, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE2375 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.1, 0.57, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2375 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.095, 0.395, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE2385 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.19, 0.79, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2385 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.2 gives {0.054, 0.19, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE2395 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.27, 0.95, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2395 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.17, 0.5, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE2405 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.34, 1.0, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2405 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.165, 0.5, 0.0, 0.04}.
		/// </summary>
		public static PdfPantoneColor PANTONE2415 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.33, 1.0, 0.0, 0.08 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2415 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.185, 0.5, 0.0, 0.13} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE2425 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.37, 1.0, 0.0, 0.26 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 2425 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// The three-digit sequence resumes here after the four-digit rows. With a zero C0 and
		/// exponent 1, tint 0.5 gives {0.025, 0.145, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE243 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.05, 0.29, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 243 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.045, 0.19, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE244 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.09, 0.38, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 244 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.07, 0.265, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE245 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.14, 0.53, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 245 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.145, 0.45, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE246 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.29, 0.9, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 246 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.25 gives {0.09, 0.25, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE247 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.36, 1.0, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 247 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.2, 0.5, 0.0, 0.01} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE248 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.4, 1.0, 0.0, 0.02 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 248 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// 249 differs from 248 only in the fourth entry, 0.28 against 0.02. With a zero C0 and
		/// exponent 1, tint 0.5 gives 0.14 there.
		/// </summary>
		public static PdfPantoneColor PANTONE249 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.4, 1.0, 0.0, 0.28 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 249 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.025, 0.09, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE250 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.05, 0.18, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 250 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.065, 0.195, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE251 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.13, 0.39, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 251 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.12, 0.28, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE252 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.24, 0.56, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 252 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.215, 0.475, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE253 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.43, 0.95, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 253 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.25, 0.5, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE254 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.5, 1.0, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 254 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.255, 0.5, 0.0, 0.125}.
		/// </summary>
		public static PdfPantoneColor PANTONE255 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.51, 1.0, 0.0, 0.25 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 255 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// Tint 0.5 gives {0.035, 0.1, 0.0, 0.0} with a zero C0 and exponent 1.
		/// </summary>
		public static PdfPantoneColor PANTONE256 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.07, 0.2, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 256 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// With a zero C0 and exponent 1, tint 0.5 gives {0.07, 0.17, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE257 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.14, 0.34, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 257 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }

		/// <summary>
		/// This is the last getter here and follows the same pattern. With a zero C0 and exponent
		/// 1, tint 0.5 gives {0.215, 0.38, 0.0, 0.0}.
		/// </summary>
		public static PdfPantoneColor PANTONE258 { get { PdfExponentialFunction tintTransform = new PdfExponentialFunction(true); tintTransform.C1 = new double[] { 0.43, 0.76, 0.0, 0.0 }; PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace(); colorSpace.Colorant = @"PANTONE 258 CV"; colorSpace.TintTransform = tintTransform; return new PdfPantoneColor(colorSpace); } }
	}
}
