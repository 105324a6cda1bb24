/*
 * Supplies named spot colors as static read-only properties, each of which builds a new separation
 * color on every read. Each getter follows the same steps. It creates an exponential tint function
 * and sets its C1 array to four output values. It then wraps that function, together with a
 * colorant name fetched from PdfFixedResources by numeric id, in a PdfSeparationColorSpace.
 * Finally it hands that space to the PdfPantoneColor constructor. Nothing is cached in these
 * getters, and the getters differ only in their C1 values and resource ids.
 */
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Each read allocates a new function, color space and color, so two reads never return the
		/// same instance. Code that uses the color in a loop can read it once into a local.
		/// </summary>
		public static PdfPantoneColor PANTONE517
		{
			get
			{
				// Only C1 is assigned below. C0 and the exponent keep whatever
				// PdfExponentialFunction sets by default, and those defaults decide the output at
				// tints between 0 and 1. The constructor argument is the same in every getter
				// here.
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				// C1 is the output of a PDF Type 2 exponential function at input 1. Whatever C0
				// and the exponent are, full tint therefore yields 0, 0.18, 0, 0. The float
				// literal 0.18f widens to the double 0.180000007152557 when stored in this
				// double[].
				exponentialFunction.C1 = new double[] { 0, 0.18f, 0, 0 };

				// The colorant name is looked up by id rather than written inline. The tint
				// transform must return as many values as the alternate space it feeds has
				// components, so C1's length of four fixes that count.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53429), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Unlike PANTONE517, every C1 entry here is non-zero. Full tint yields 0.75, 1, 0.7 and
		/// 0.15, where the last two carry float rounding and 0.75 and 1 are exact.
		/// </summary>
		public static PdfPantoneColor PANTONE5115
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.75, 1, 0.7f, 0.15f };

				// The ids rise from one getter to the next throughout this class, and every getter
				// passes a different one. A copied getter needs its own id, or two properties
				// would look up the same resource.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53456), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// PANTONE5125 through PANTONE5175 keep C1's fourth entry at 0 while the other three shrink
		/// getter by getter. They fall from 0.65, 0.86, 0.49 here to 0.05, 0.1, 0.03 in
		/// PANTONE5175.
		/// </summary>
		public static PdfPantoneColor PANTONE5125
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.65f, 0.86f, 0.49f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53485), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5135
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.47f, 0.64f, 0.28f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53514), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 0.3, 0.44, 0.13, 0. A tint of 0 yields C0 instead, which this getter
		/// leaves untouched.
		/// </summary>
		public static PdfPantoneColor PANTONE5145
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.3f, 0.44f, 0.13f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53543), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5155
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.17f, 0.29f, 0.08f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53572), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// At full tint this gives 0.08, 0.17, 0.05, 0. Every value passes through a float literal
		/// first, so each stored double differs slightly from the decimal written.
		/// </summary>
		public static PdfPantoneColor PANTONE5165
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.08f, 0.17f, 0.05f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53601), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5175
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.05f, 0.1f, 0.03f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53630), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Here, C1 mixes float literals with the double literal 0.25. The array is double[], so
		/// 0.7f widens with float rounding, while 0.25 is stored exactly because it is a binary
		/// fraction.
		/// </summary>
		public static PdfPantoneColor PANTONE518
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.7f, 1, 0.55f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53659), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 0.67, 1, 0.3, 0.1. The integer literal 1 converts implicitly to 1.0 in
		/// the double[] initializer, and 0 does the same elsewhere in this class.
		/// </summary>
		public static PdfPantoneColor PANTONE519
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.67f, 1, 0.3f, 0.1f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53686), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint gives 0.64, 1, 0.12, 0. The fourth output stays 0 at every tint only if the
		/// matching C0 entry is also 0, and C0 is not set here.
		/// </summary>
		public static PdfPantoneColor PANTONE520
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.64f, 1, 0.12f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53713), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// PANTONE521 through PANTONE524 keep the last two outputs at 0 at full tint. The first two
		/// drop from 0.27, 0.47 here to 0.06, 0.15 in PANTONE524.
		/// </summary>
		public static PdfPantoneColor PANTONE521
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.27f, 0.47f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53740), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE522
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.17f, 0.37f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53767), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE523
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.1f, 0.26f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53794), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// This is the smallest C1 of its run, at 0.06, 0.15, 0, 0. Even so, tint 1 still maps
		/// exactly to these values, because the Type 2 formula reduces to C1 when the input is 1.
		/// </summary>
		public static PdfPantoneColor PANTONE524
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.06f, 0.15f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53821), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 0.8, 1, 0.85, 0.25. The final 0.25 is a double literal beside float
		/// ones, and both kinds convert into the same double[] without a cast.
		/// </summary>
		public static PdfPantoneColor PANTONE5185
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.8f, 1, 0.85f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53848), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Here, 0.75 is written as a double while its neighbours are floats. At tint 1 the outputs
		/// are 0.72, 0.9, 0.75 and 0.15.
		/// </summary>
		public static PdfPantoneColor PANTONE5195
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.72f, 0.9f, 0.75, 0.15f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53877), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// C1 is 0.5, 0.58, 0.5, 0. The two 0.5 entries are double literals and exact, while 0.58f
		/// is stored as the double nearest to the float 0.58.
		/// </summary>
		public static PdfPantoneColor PANTONE5205
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.5, 0.58f, 0.5, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53906), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5215
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.28f, 0.35f, 0.24f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53935), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 0.17, 0.25, 0.15, 0. Only 0.25 and the 0 are free of float rounding.
		/// </summary>
		public static PdfPantoneColor PANTONE5225
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.17f, 0.25, 0.15f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53964), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5235
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.1f, 0.15f, 0.1f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(53993), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// This is the lightest of the PANTONE5185 to PANTONE5245 run: 0.06, 0.08, 0.07, 0 at full
		/// tint.
		/// </summary>
		public static PdfPantoneColor PANTONE5245
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.06f, 0.08f, 0.07f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54022), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint gives 0.84, 1, 0.45, 0.05. PANTONE525 through PANTONE531 share the second
		/// output of 1 only here and in PANTONE526 and PANTONE527, after which it falls to 0.55,
		/// 0.4, 0.31 and 0.2.
		/// </summary>
		public static PdfPantoneColor PANTONE525
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.84f, 1, 0.45f, 0.05f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54051), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE526
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.76f, 1, 0.07f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54078), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Two C1 entries are 0, so at full tint only the first two outputs are non-zero: 0.73 and
		/// 1.
		/// </summary>
		public static PdfPantoneColor PANTONE527
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.73f, 1, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54105), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE528
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.41f, 0.55f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54132), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE529
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.26f, 0.4f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54159), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE530
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.18f, 0.31f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54186), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// This is the last of its run, with full-tint outputs of 0.1, 0.2, 0, 0.
		/// </summary>
		public static PdfPantoneColor PANTONE531
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.1f, 0.2f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54213), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// The first entry is the integer literal 1, converted to 1.0. Full tint yields 1, 0.8, 0,
		/// 0.55, with the third output held at 0 across PANTONE5255 to PANTONE5315.
		/// </summary>
		public static PdfPantoneColor PANTONE5255
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.8f, 0, 0.55f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54240), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5265
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.77f, 0.7f, 0, 0.4f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54269), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5275
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.6f, 0.47f, 0, 0.3f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54298), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint gives 0.31, 0.27, 0, 0.2. The fourth output falls through this run, from 0.55
		/// in PANTONE5255 to 0.05 in PANTONE5315.
		/// </summary>
		public static PdfPantoneColor PANTONE5285
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.31f, 0.27f, 0, 0.2f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54327), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5295
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.2f, 0.15f, 0, 0.1f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54356), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5305
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.14f, 0.1f, 0, 0.06f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54385), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Here, the first two C1 entries are equal at 0.06. The fourth entry is 0.05, and full
		/// tint reproduces these exactly apart from float widening.
		/// </summary>
		public static PdfPantoneColor PANTONE5315
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.06f, 0.06f, 0, 0.05f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54414), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 1, 0.8, 0.7, 0.25. Both 1 and 0.25 are exact doubles, while 0.8f and
		/// 0.7f carry float rounding.
		/// </summary>
		public static PdfPantoneColor PANTONE532
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.8f, 0.7f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54443), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE533
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.83f, 0.46f, 0.13f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54470), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE534
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.8f, 0.3f, 0.05f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54497), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// PANTONE535 through PANTONE538 keep the fourth output at 0 while the others shrink, from
		/// 0.42, 0.27, 0.07 here to 0.12, 0.07, 0.02.
		/// </summary>
		public static PdfPantoneColor PANTONE535
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.42f, 0.27f, 0.07f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54524), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE536
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.31f, 0.2f, 0.05f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54551), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE537
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.22f, 0.12f, 0.03f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54578), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE538
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.12f, 0.07f, 0.02f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54605), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 1, 0.49, 0, 0.7. This fourth value is among the higher ones in this
		/// class.
		/// </summary>
		public static PdfPantoneColor PANTONE539
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.49f, 0, 0.7f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54632), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE540
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.55f, 0, 0.55f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54659), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE541
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.57f, 0, 0.38f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54686), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint gives 0.62, 0.22, 0, 0.03, the only value in PANTONE542 through PANTONE545
		/// with a non-zero fourth output.
		/// </summary>
		public static PdfPantoneColor PANTONE542
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.62f, 0.22f, 0, 0.03f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54713), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE543
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.41f, 0.11f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54740), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE544
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.3f, 0.06f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54767), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// At full tint, this color's outputs are 0.22, 0.03, 0, 0.
		/// </summary>
		public static PdfPantoneColor PANTONE545
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.22f, 0.03f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54794), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint yields 1, 0.44, 0, 0.76. From PANTONE5395 to PANTONE5455 the first output
		/// falls from 1 to 0.06 and the fourth from 0.76 to 0.09.
		/// </summary>
		public static PdfPantoneColor PANTONE5395
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.44f, 0, 0.76f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54821), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5405
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.58f, 0.17f, 0, 0.46f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54850), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5415
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.42f, 0.08f, 0, 0.4f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54879), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5425
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.3f, 0.04f, 0, 0.31f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54908), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5435
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.13f, 0.03f, 0, 0.17f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54937), TintTransform = exponentialFunction });
			}
		}

		public static PdfPantoneColor PANTONE5445
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.08f, 0.01f, 0, 0.13f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54966), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Three of the four C1 entries are 0 or near it here: full tint gives 0.06, 0, 0, 0.09.
		/// </summary>
		public static PdfPantoneColor PANTONE5455
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.06f, 0, 0, 0.09f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(54995), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// At 0.83f, the fourth entry of C1 here is the largest fourth entry in this class. Full
		/// tint yields 0.95, 0.09, 0, 0.83.
		/// </summary>
		public static PdfPantoneColor PANTONE546
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 0.95f, 0.09f, 0, 0.83f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(55024), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// Full tint gives 1, 0.19, 0, 0.75. The 0.75 is a double literal and exact, while 0.19f
		/// widens with float rounding.
		/// </summary>
		public static PdfPantoneColor PANTONE547
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.19f, 0, 0.75 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(55051), TintTransform = exponentialFunction });
			}
		}

		/// <summary>
		/// This getter follows the same steps as all the others. Full tint yields 1, 0.24, 0, 0.64,
		/// and its id 55078 is the highest passed to GetKnownString in this class.
		/// </summary>
		public static PdfPantoneColor PANTONE548
		{
			get
			{
				PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
				exponentialFunction.C1 = new double[] { 1, 0.24f, 0, 0.64f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = PdfFixedResources.GetKnownString(55078), TintTransform = exponentialFunction });
			}
		}
	}
}
