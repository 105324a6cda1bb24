/*
 * Exposes a fixed catalogue of spot colours as static read-only properties, each built from
 * scratch on every read. Every getter follows the same three steps. It creates a
 * PdfExponentialFunction and sets its C1 array to four constant component values. It then wraps
 * that function as the TintTransform of a new PdfSeparationColorSpace, whose Colorant is whatever
 * SelectionResolver.NavigateProcess returns for a per-colour integer. Under the PDF exponential
 * function definition, a tint of 1 yields exactly C1, so each array is its colour's full-strength
 * output. No state is shared between properties, and no call order is required.
 */
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF Pantone color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Gets a Pantone 393 color.
		/// </summary>
		public static PdfPantoneColor PANTONE393
		{
            // Nothing is cached. Each read allocates a new function, colour space and colour, so
            // two reads never return the same reference, and changing one result cannot affect the
            // next read.
            get
			{
				// The function is created first because it has to exist before the colour space
				// initializer below can assign it as TintTransform.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The four entries give the function four output components, so an entry must not
				// be dropped or added without changing the output count. At full tint this gives
				// (0.03, 0, 0.55, 0); the long decimals are 0.03 and 0.55 rounded to single
				// precision and widened to double.
				tintTransform.C1 = new double[]{0.029999999329447746, 0, 0.550000011920929, 0};
				 // The object initializer sets both Colorant and TintTransform before the
				 // PdfPantoneColor constructor receives the colour space. The integer argument is
				 // the only thing that ties this property to its Colorant.
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(47902), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 394 color.
		/// </summary>
		public static PdfPantoneColor PANTONE394
		{
            // Same construction as PANTONE393, with only the C1 values and the resolver argument
            // changed, so editing one getter never alters another.
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// At tint 1 this yields (0.06, 0, 0.76, 0), a stronger first and third component
				// than PANTONE393 with the second and fourth still zero.
				tintTransform.C1 = new double[]{0.05999999865889549, 0, 0.7599999904632568, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(47929), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 395 color.
		/// </summary>
		public static PdfPantoneColor PANTONE395
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.08, 0, 0.85, 0), continuing the rise in the first and
				// third components from the two previous getters.
				tintTransform.C1 = new double[]{0.07999999821186066, 0, 0.8500000238418579, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(47956), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 396 color.
		/// </summary>
		public static PdfPantoneColor PANTONE396
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.11, 0, 0.94, 0). The third component is now close to 1
				// but still below it.
				tintTransform.C1 = new double[]{0.10999999940395355, 0, 0.9399999976158142, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(47983), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 397 color.
		/// </summary>
		public static PdfPantoneColor PANTONE397
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.10, 0, 1, 0.11). The third component reaches exactly 1,
				// and the fourth becomes non-zero for the first time in this sequence.
				tintTransform.C1 = new double[]{0.10000000149011612, 0, 1, 0.10999999940395355};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48010), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 398 color.
		/// </summary>
		public static PdfPantoneColor PANTONE398
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.07, 0, 1, 0.28). The third component stays at 1 while the
				// fourth grows.
				tintTransform.C1 = new double[]{0.07000000029802322, 0, 1, 0.2800000011920929};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48037), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 399 color.
		/// </summary>
		public static PdfPantoneColor PANTONE399
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 1, 0.43). Both of the first two components are zero.
				tintTransform.C1 = new double[]{0, 0, 1, 0.4300000071525574};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48064), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3935 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3935
		{
            // Each four-digit property is another independent getter; none of them derives its
            // values from its three-digit neighbour.
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.01, 0, 0.68, 0), only the first and third components
				// being set.
				tintTransform.C1 = new double[]{0.009999999776482582, 0, 0.6800000071525574, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48091), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3945 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3945
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.03, 0, 0.85, 0). The first value equals PANTONE393's, but
				// the third is higher.
				tintTransform.C1 = new double[]{0.029999999329447746, 0, 0.8500000238418579, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48120), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3955 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3955
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.06, 0, 1, 0), with the third component at its full value
				// of 1.
				tintTransform.C1 = new double[]{0.05999999865889549, 0, 1, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48149), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3965 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3965
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.08, 0, 1, 0). It differs from PANTONE3955 only in the
				// first component.
				tintTransform.C1 = new double[]{0.07999999821186066, 0, 1, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48178), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3975 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3975
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 1, 0.29). The first component is dropped to zero and
				// the fourth is introduced.
				tintTransform.C1 = new double[]{0, 0, 1, 0.28999999165534973};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48207), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3985 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3985
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.03, 1, 0.41), the first getter in this run where the
				// second component is non-zero.
				tintTransform.C1 = new double[]{0, 0.029999999329447746, 1, 0.4099999964237213};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48236), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 3995 color.
		/// </summary>
		public static PdfPantoneColor PANTONE3995
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.03, 1, 0.64). It matches PANTONE3985 except for a
				// larger fourth component.
				tintTransform.C1 = new double[]{0, 0.029999999329447746, 1, 0.6399999856948853};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48265), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 400 color.
		/// </summary>
		public static PdfPantoneColor PANTONE400
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.03, 0.06, 0.16), with all components but the first
				// small and non-zero.
				tintTransform.C1 = new double[]{0, 0.029999999329447746, 0.05999999865889549, 0.1599999964237213};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48294), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 401 color.
		/// </summary>
		public static PdfPantoneColor PANTONE401
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.05, 0.11, 0.23). Each non-zero component is larger
				// than in PANTONE400.
				tintTransform.C1 = new double[]{0, 0.05000000074505806, 0.10999999940395355, 0.23000000417232513};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48321), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 402 color.
		/// </summary>
		public static PdfPantoneColor PANTONE402
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.06, 0.14, 0.31), continuing the same upward step.
				tintTransform.C1 = new double[]{0, 0.05999999865889549, 0.14000000059604645, 0.3100000023841858};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48348), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 403 color.
		/// </summary>
		public static PdfPantoneColor PANTONE403
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.07, 0.17, 0.43).
				tintTransform.C1 = new double[]{0, 0.07000000029802322, 0.17000000178813934, 0.4300000071525574};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48375), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 404 color.
		/// </summary>
		public static PdfPantoneColor PANTONE404
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.08, 0.22, 0.56). The fourth component grows fastest
				// along this run.
				tintTransform.C1 = new double[]{0, 0.07999999821186066, 0.2199999988079071, 0.5600000023841858};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48402), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 405 color.
		/// </summary>
		public static PdfPantoneColor PANTONE405
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.10, 0.33, 0.72), the largest values of the run that
				// began at PANTONE400.
				tintTransform.C1 = new double[]{0, 0.10000000149011612, 0.33000001311302185, 0.7200000286102295};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48429), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 406 color.
		/// </summary>
		public static PdfPantoneColor PANTONE406
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.05, 0.06, 0.16). The fourth value equals PANTONE400's
				// while the second and third differ.
				tintTransform.C1 = new double[]{0, 0.05000000074505806, 0.05999999865889549, 0.1599999964237213};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48456), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 407 color.
		/// </summary>
		public static PdfPantoneColor PANTONE407
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.08, 0.09, 0.26). Here the second and third components
				// stay close to each other.
				tintTransform.C1 = new double[]{0, 0.07999999821186066, 0.09000000357627869, 0.25999999046325684};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48483), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 408 color.
		/// </summary>
		public static PdfPantoneColor PANTONE408
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.10, 0.11, 0.34).
				tintTransform.C1 = new double[]{0, 0.10000000149011612, 0.10999999940395355, 0.3400000035762787};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48510), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 409 color.
		/// </summary>
		public static PdfPantoneColor PANTONE409
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.13, 0.15, 0.45).
				tintTransform.C1 = new double[]{0, 0.12999999523162842, 0.15000000596046448, 0.44999998807907104};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48537), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 410 color.
		/// </summary>
		public static PdfPantoneColor PANTONE410
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.18, 0.21, 0.56).
				tintTransform.C1 = new double[]{0, 0.18000000715255737, 0.20999999344348907, 0.5600000023841858};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48564), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 411 color.
		/// </summary>
		public static PdfPantoneColor PANTONE411
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.27, 0.36, 0.72). The fourth value matches
				// PANTONE405's.
				tintTransform.C1 = new double[]{0, 0.27000001072883606, 0.36000001430511475, 0.7200000286102295};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48591), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 412 color.
		/// </summary>
		public static PdfPantoneColor PANTONE412
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0.30, 0.66, 0.98), the fourth component sitting just
				// under 1.
				tintTransform.C1 = new double[]{0, 0.30000001192092896, 0.6600000262260437, 0.9800000190734863};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48618), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 413 color.
		/// </summary>
		public static PdfPantoneColor PANTONE413
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0.09, 0.20), with only the third and fourth
				// components set.
				tintTransform.C1 = new double[]{0, 0, 0.09000000357627869, 0.20000000298023224};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48645), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 414 color.
		/// </summary>
		public static PdfPantoneColor PANTONE414
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0.10, 0.30).
				tintTransform.C1 = new double[]{0, 0, 0.10000000149011612, 0.30000001192092896};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48672), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 415 color.
		/// </summary>
		public static PdfPantoneColor PANTONE415
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0.12, 0.41).
				tintTransform.C1 = new double[]{0, 0, 0.11999999731779099, 0.4099999964237213};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48699), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 416 color.
		/// </summary>
		public static PdfPantoneColor PANTONE416
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0.16, 0.5). The 0.5 carries no long decimal tail
				// because it is exact in binary.
				tintTransform.C1 = new double[]{0, 0, 0.1599999964237213, 0.5};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48726), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 417 color.
		/// </summary>
		public static PdfPantoneColor PANTONE417
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.01, 0, 0.25, 0.65). The 0.25 is likewise exact, while the
				// 0.65 shows single-precision rounding.
				tintTransform.C1 = new double[]{0.009999999776482582, 0, 0.25, 0.6499999761581421};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48753), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 418 color.
		/// </summary>
		public static PdfPantoneColor PANTONE418
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.03, 0, 0.31, 0.75), where 0.75 is another exact binary
				// value.
				tintTransform.C1 = new double[]{0.029999999329447746, 0, 0.3100000023841858, 0.75};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48780), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 419 color.
		/// </summary>
		public static PdfPantoneColor PANTONE419
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.29, 0, 0.36, 1), the fourth component reaching its full
				// value.
				tintTransform.C1 = new double[]{0.28999999165534973, 0, 0.36000001430511475, 1};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48807), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 420 color.
		/// </summary>
		public static PdfPantoneColor PANTONE420
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.15). From here through PANTONE427, only the
				// fourth component is non-zero.
				tintTransform.C1 = new double[]{0, 0, 0, 0.15000000596046448};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48834), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 421 color.
		/// </summary>
		public static PdfPantoneColor PANTONE421
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.26).
				tintTransform.C1 = new double[]{0, 0, 0, 0.25999999046325684};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48861), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 422 color.
		/// </summary>
		public static PdfPantoneColor PANTONE422
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.33).
				tintTransform.C1 = new double[]{0, 0, 0, 0.33000001311302185};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48888), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 423 color.
		/// </summary>
		public static PdfPantoneColor PANTONE423
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.44).
				tintTransform.C1 = new double[]{0, 0, 0, 0.4399999976158142};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48915), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 424 color.
		/// </summary>
		public static PdfPantoneColor PANTONE424
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.61).
				tintTransform.C1 = new double[]{0, 0, 0, 0.6100000143051147};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48942), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 425 color.
		/// </summary>
		public static PdfPantoneColor PANTONE425
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.77).
				tintTransform.C1 = new double[]{0, 0, 0, 0.7699999809265137};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48969), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 426 color.
		/// </summary>
		public static PdfPantoneColor PANTONE426
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.99), the highest single-component value in this
				// run.
				tintTransform.C1 = new double[]{0, 0, 0, 0.9900000095367432};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(48996), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 427 color.
		/// </summary>
		public static PdfPantoneColor PANTONE427
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0, 0, 0, 0.11), lower than PANTONE420 even though it comes
				// later in the file.
				tintTransform.C1 = new double[]{0, 0, 0, 0.10999999940395355};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49023), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 428 color.
		/// </summary>
		public static PdfPantoneColor PANTONE428
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.02, 0, 0, 0.18). The first and fourth components are used
				// and the middle two are zero.
				tintTransform.C1 = new double[]{0.019999999552965164, 0, 0, 0.18000000715255737};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49050), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 429 color.
		/// </summary>
		public static PdfPantoneColor PANTONE429
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.03, 0, 0, 0.32).
				tintTransform.C1 = new double[]{0.029999999329447746, 0, 0, 0.3199999928474426};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49077), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 430 color.
		/// </summary>
		public static PdfPantoneColor PANTONE430
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.05, 0, 0, 0.45).
				tintTransform.C1 = new double[]{0.05000000074505806, 0, 0, 0.44999998807907104};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49104), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 431 color.
		/// </summary>
		public static PdfPantoneColor PANTONE431
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.11, 0.01, 0, 0.64), the second component reappearing at a
				// small value.
				tintTransform.C1 = new double[]{0.10999999940395355, 0.009999999776482582, 0, 0.6399999856948853};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49131), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 432 color.
		/// </summary>
		public static PdfPantoneColor PANTONE432
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.23, 0.02, 0, 0.77).
				tintTransform.C1 = new double[]{0.23000000417232513, 0.019999999552965164, 0, 0.7699999809265137};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49158), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 433 color.
		/// </summary>
		public static PdfPantoneColor PANTONE433
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.33, 0.03, 0, 0.95).
				tintTransform.C1 = new double[]{0.33000001311302185, 0.029999999329447746, 0, 0.949999988079071};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49185), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 434 color.
		/// </summary>
		public static PdfPantoneColor PANTONE434
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.07, 0.09, 0.10, 0). Here the fourth component is zero and
				// the first three are nearly equal.
				tintTransform.C1 = new double[]{0.07000000029802322, 0.09000000357627869, 0.10000000149011612, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49212), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 435 color.
		/// </summary>
		public static PdfPantoneColor PANTONE435
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.13, 0.15, 0.15, 0), the second and third components being
				// identical.
				tintTransform.C1 = new double[]{0.12999999523162842, 0.15000000596046448, 0.15000000596046448, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49239), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 436 color.
		/// </summary>
		public static PdfPantoneColor PANTONE436
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.24, 0.25, 0.26, 0).
				tintTransform.C1 = new double[]{0.23999999463558197, 0.25, 0.25999999046325684, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49266), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 437 color.
		/// </summary>
		public static PdfPantoneColor PANTONE437
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.46, 0.45, 0.49, 0), the largest of the near-equal triples
				// in this run.
				tintTransform.C1 = new double[]{0.46000000834465027, 0.44999998807907104, 0.49000000953674316, 0};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49293), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 438 color.
		/// </summary>
		public static PdfPantoneColor PANTONE438
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.75, 0.68, 1, 0.10). All four components are non-zero, and
				// the third is at 1.
				tintTransform.C1 = new double[]{0.75, 0.6800000071525574, 1, 0.10000000149011612};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49320), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 439 color.
		/// </summary>
		public static PdfPantoneColor PANTONE439
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.80, 0.73, 1, 0.20).
				tintTransform.C1 = new double[]{0.800000011920929, 0.7300000190734863, 1, 0.20000000298023224};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49347), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 440 color.
		/// </summary>
		public static PdfPantoneColor PANTONE440
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.82, 0.76, 1, 0.30). It keeps the third component at 1
				// like the two getters above.
				tintTransform.C1 = new double[]{0.8199999928474426, 0.7599999904632568, 1, 0.30000001192092896};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49374), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 441 color.
		/// </summary>
		public static PdfPantoneColor PANTONE441
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.06, 0, 0.07, 0.09), with the second component zero and
				// the rest small.
				tintTransform.C1 = new double[]{0.05999999865889549, 0, 0.07000000029802322, 0.09000000357627869};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49401), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 442 color.
		/// </summary>
		public static PdfPantoneColor PANTONE442
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.08, 0, 0.09, 0.19).
				tintTransform.C1 = new double[]{0.07999999821186066, 0, 0.09000000357627869, 0.1899999976158142};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49428), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 443 color.
		/// </summary>
		public static PdfPantoneColor PANTONE443
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.12, 0, 0.12, 0.30). The first and third components are
				// equal from here through PANTONE445.
				tintTransform.C1 = new double[]{0.11999999731779099, 0, 0.11999999731779099, 0.30000001192092896};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49455), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 444 color.
		/// </summary>
		public static PdfPantoneColor PANTONE444
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.15, 0, 0.15, 0.42).
				tintTransform.C1 = new double[]{0.15000000596046448, 0, 0.15000000596046448, 0.41999998688697815};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49482), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets a Pantone 445 color.
		/// </summary>
		public static PdfPantoneColor PANTONE445
		{
            get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full-tint output is (0.20, 0, 0.20, 0.65). Like every getter in the class, it
				// returns a new object on each read.
				tintTransform.C1 = new double[]{0.20000000298023224, 0, 0.20000000298023224, 0.6499999761581421};
				 return new PdfPantoneColor(new PdfSeparationColorSpace() {Colorant = SelectionResolver.NavigateProcess(49509), TintTransform = tintTransform });
			}
		}
	}
}
