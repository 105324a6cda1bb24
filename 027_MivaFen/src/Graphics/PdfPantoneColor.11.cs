/*
 * Supplies a run of ready-made spot colors as static read-only properties of the partial
 * PdfPantoneColor class, each built on demand rather than stored. Every getter takes the same
 * three steps: it creates a PdfExponentialFunction with the argument true, sets that function's C1
 * to a four-entry array, and returns a new PdfPantoneColor wrapping a new PdfSeparationColorSpace.
 * That color space gets its Colorant from MivaFen.Mono.ClientSettings.CloneDirectory, called with
 * an integer fixed for the property, and uses the function as its TintTransform. Nothing is cached
 * or shared between reads, and the properties can be read in any order.
 */
namespace MivaFen.Graphics
{
    ///<summary>Pantone spot color.</summary>
	public partial class PdfPantoneColor: PdfSeparationColor
	{
        ///<summary>Pantone 522 c</summary>
        public static PdfPantoneColor PANTONE522
		{
			// Runs on every read because no backing field keeps the result, so two reads of
			// PANTONE522 give two distinct PdfPantoneColor objects, each with its own color space
			// and function, and changing one leaves the other untouched.
			get
			{
				// Every getter here passes true to this constructor; a new color meant to behave
				// like its neighbours should pass the same argument.
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// In a PDF exponential function C1 is the output at input 1.0, so full tint gives
				// about 0.17, 0.37, 0 and 0; 0.17000000178813934 is exactly 0.17f widened to
				// double, so comparing it with the double literal 0.17 gives false.
				exponentialFunction.C1 = new double[]{0.17000000178813934, 0.3700000047683716, 0, 0};
				
				// The object initializer runs after PdfSeparationColorSpace's parameterless
				// constructor, so any default Colorant or TintTransform set there is overwritten
				// by these two assignments.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53636), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 523 c</summary>
        public static PdfPantoneColor PANTONE523
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint yields about 0.10, 0.26, 0 and 0, each lower than PANTONE522's;
				// 0.10000000149011612 is 0.1f as a double, not the double nearest 0.1.
				exponentialFunction.C1 = new double[]{0.10000000149011612, 0.25999999046325684, 0, 0};
				
				// The integer passed to CloneDirectory is the only per-color input to the
				// colorant, so copying a getter without changing it gives both colors the same
				// CloneDirectory call.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53663), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 524 c</summary>
        public static PdfPantoneColor PANTONE524
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.06, 0.15, 0, 0 at tint 1.0; the array keeps four entries because a
				// separation's tint transform must output as many components as its alternate
				// space takes.
				exponentialFunction.C1 = new double[]{0.05999999865889549, 0.15000000596046448, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53690), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5185 c</summary>
        public static PdfPantoneColor PANTONE5185
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Unlike the 52x entries above, all four outputs are non-zero here: about 0.80, 1,
				// 0.85 and 0.25 at full tint, with the second entry exactly 1.
				exponentialFunction.C1 = new double[]{0.800000011920929, 1, 0.8500000238418579, 0.25};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53717), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5195 c</summary>
        public static PdfPantoneColor PANTONE5195
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.72, 0.90, 0.75, 0.15; 0.8999999761581421 is 0.9f widened
				// and lies just below 0.9, so a test such as value >= 0.9 on this entry is false.
				exponentialFunction.C1 = new double[]{0.7200000286102295, 0.8999999761581421, 0.75, 0.15000000596046448};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53746), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5205 c</summary>
        public static PdfPantoneColor PANTONE5205
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Gives 0.5, about 0.58, 0.5 and 0 at tint 1.0; 0.5 is exact in both float and
				// double, so only the second entry carries a long decimal tail.
				exponentialFunction.C1 = new double[]{0.5, 0.5799999833106995, 0.5, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53775), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5215 c</summary>
        public static PdfPantoneColor PANTONE5215
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// At full tint the outputs are about 0.28, 0.35, 0.24 and 0, with the fourth entry
				// zero as in every 52x5 color here.
				exponentialFunction.C1 = new double[]{0.2800000011920929, 0.3499999940395355, 0.23999999463558197, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53804), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5225 c</summary>
        public static PdfPantoneColor PANTONE5225
		{
			// Builds a fresh function and color space on each call, like every other getter, so
			// callers that need one shared instance must keep the returned object themselves.
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.17, 0.25, 0.15, 0 at tint 1.0; 0.25 is exact in binary, while 0.17 and
				// 0.15 carry single-precision tails.
				exponentialFunction.C1 = new double[]{0.17000000178813934, 0.25, 0.15000000596046448, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53833), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5235 c</summary>
        public static PdfPantoneColor PANTONE5235
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The first and third entries hold the same value, about 0.10, with about 0.15
				// between them and 0 last.
				exponentialFunction.C1 = new double[]{0.10000000149011612, 0.15000000596046448, 0.10000000149011612, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53862), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5245 c</summary>
        public static PdfPantoneColor PANTONE5245
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The smallest outputs in the 52x5 run: about 0.06, 0.08, 0.07 and 0 at full tint.
				exponentialFunction.C1 = new double[]{0.05999999865889549, 0.07999999821186066, 0.07000000029802322, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53891), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 525 c</summary>
        public static PdfPantoneColor PANTONE525
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.84, 1, 0.45, 0.05 at tint 1.0; as in PANTONE5185 the second entry is
				// exactly 1.
				exponentialFunction.C1 = new double[]{0.8399999737739563, 1, 0.44999998807907104, 0.05000000074505806};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53920), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 526 c</summary>
        public static PdfPantoneColor PANTONE526
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.76, 1, 0.07 and 0; only the third entry separates it
				// from PANTONE527's pattern.
				exponentialFunction.C1 = new double[]{0.7599999904632568, 1, 0.07000000029802322, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53947), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 527 c</summary>
        public static PdfPantoneColor PANTONE527
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.73, 1, 0, 0 at tint 1.0: the third and fourth outputs are zero at full
				// tint.
				exponentialFunction.C1 = new double[]{0.7300000190734863, 1, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(53974), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 528 c</summary>
        public static PdfPantoneColor PANTONE528
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Yields about 0.41, 0.55, 0, 0 at full tint; from here through PANTONE531 both
				// trailing entries stay zero while the first two shrink.
				exponentialFunction.C1 = new double[]{0.4099999964237213, 0.550000011920929, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54001), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 529 c</summary>
        public static PdfPantoneColor PANTONE529
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.26, 0.40, 0, 0; 0.4000000059604645 is 0.4f widened and sits slightly
				// above 0.4.
				exponentialFunction.C1 = new double[]{0.25999999046325684, 0.4000000059604645, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54028), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 530 c</summary>
        public static PdfPantoneColor PANTONE530
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.18, 0.31, 0 and 0.
				exponentialFunction.C1 = new double[]{0.18000000715255737, 0.3100000023841858, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54055), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 531 c</summary>
        public static PdfPantoneColor PANTONE531
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.10, 0.20, 0, 0 at tint 1.0; 0.20000000298023224 is 0.2f as a double.
				exponentialFunction.C1 = new double[]{0.10000000149011612, 0.20000000298023224, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54082), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5255 c</summary>
        public static PdfPantoneColor PANTONE5255
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The first entry is exactly 1 and the third is zero, giving about 1, 0.80, 0,
				// 0.55 at full tint; the fourth entry is non-zero throughout this 52x5 run.
				exponentialFunction.C1 = new double[]{1, 0.800000011920929, 0, 0.550000011920929};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54109), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5265 c</summary>
        public static PdfPantoneColor PANTONE5265
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.77, 0.70, 0, 0.40 at tint 1.0; 0.699999988079071 is 0.7f widened and
				// falls just below 0.7.
				exponentialFunction.C1 = new double[]{0.7699999809265137, 0.699999988079071, 0, 0.4000000059604645};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54138), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5275 c</summary>
        public static PdfPantoneColor PANTONE5275
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint yields about 0.60, 0.47, 0 and 0.30.
				exponentialFunction.C1 = new double[]{0.6000000238418579, 0.4699999988079071, 0, 0.30000001192092896};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54167), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5285 c</summary>
        public static PdfPantoneColor PANTONE5285
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.31, 0.27, 0, 0.20 at full tint.
				exponentialFunction.C1 = new double[]{0.3100000023841858, 0.27000001072883606, 0, 0.20000000298023224};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54196), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5295 c</summary>
        public static PdfPantoneColor PANTONE5295
		{
			// Like each getter here, this one takes no lock and touches no shared field, so
			// concurrent reads simply build separate objects.
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.20, 0.15, 0, 0.10 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.20000000298023224, 0.15000000596046448, 0, 0.10000000149011612};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54225), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5305 c</summary>
        public static PdfPantoneColor PANTONE5305
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.14, 0.10, 0 and 0.06.
				exponentialFunction.C1 = new double[]{0.14000000059604645, 0.10000000149011612, 0, 0.05999999865889549};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54254), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5315 c</summary>
        public static PdfPantoneColor PANTONE5315
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The first two entries are the same, about 0.06, with 0 and about 0.05 after them
				// at full tint.
				exponentialFunction.C1 = new double[]{0.05999999865889549, 0.05999999865889549, 0, 0.05000000074505806};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54283), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 532 c</summary>
        public static PdfPantoneColor PANTONE532
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 1, 0.80, 0.70, 0.25 at tint 1.0; the first entry is exactly 1, as in
				// PANTONE533 and PANTONE534 below.
				exponentialFunction.C1 = new double[]{1, 0.800000011920929, 0.699999988079071, 0.25};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54312), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 533 c</summary>
        public static PdfPantoneColor PANTONE533
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 1 and about 0.83, 0.46 and 0.13.
				exponentialFunction.C1 = new double[]{1, 0.8299999833106995, 0.46000000834465027, 0.12999999523162842};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54339), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 534 c</summary>
        public static PdfPantoneColor PANTONE534
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 1, 0.80, 0.30, 0.05 at full tint; 0.30000001192092896 is 0.3f widened,
				// slightly above 0.3.
				exponentialFunction.C1 = new double[]{1, 0.800000011920929, 0.30000001192092896, 0.05000000074505806};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54366), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 535 c</summary>
        public static PdfPantoneColor PANTONE535
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Drops back below 1 in every entry: about 0.42, 0.27, 0.07 and 0 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.41999998688697815, 0.27000001072883606, 0.07000000029802322, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54393), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 536 c</summary>
        public static PdfPantoneColor PANTONE536
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.31, 0.20, 0.05, 0 at full tint.
				exponentialFunction.C1 = new double[]{0.3100000023841858, 0.20000000298023224, 0.05000000074505806, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54420), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 537 c</summary>
        public static PdfPantoneColor PANTONE537
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.22, 0.12, 0.03 and 0.
				exponentialFunction.C1 = new double[]{0.2199999988079071, 0.11999999731779099, 0.029999999329447746, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54447), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 538 c</summary>
        public static PdfPantoneColor PANTONE538
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.12, 0.07, 0.02, 0 at tint 1.0; 0.019999999552965164 is 0.02f widened and
				// sits just under 0.02.
				exponentialFunction.C1 = new double[]{0.11999999731779099, 0.07000000029802322, 0.019999999552965164, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54474), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 539 c</summary>
        public static PdfPantoneColor PANTONE539
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 1, 0.49, 0, 0.70 at full tint: the first entry is exactly 1, the third
				// zero and the fourth large.
				exponentialFunction.C1 = new double[]{1, 0.49000000953674316, 0, 0.699999988079071};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54501), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 540 c</summary>
        public static PdfPantoneColor PANTONE540
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The second and fourth entries are the same value, about 0.55, so the outputs at
				// tint 1.0 are 1, 0.55, 0 and 0.55.
				exponentialFunction.C1 = new double[]{1, 0.550000011920929, 0, 0.550000011920929};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54528), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 541 c</summary>
        public static PdfPantoneColor PANTONE541
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 1, about 0.57, 0, and about 0.38.
				exponentialFunction.C1 = new double[]{1, 0.5699999928474426, 0, 0.3799999952316284};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54555), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 542 c</summary>
        public static PdfPantoneColor PANTONE542
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.62, 0.22, 0, 0.03 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.6200000047683716, 0.2199999988079071, 0, 0.029999999329447746};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54582), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 543 c</summary>
        public static PdfPantoneColor PANTONE543
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.41, 0.11, 0, 0 at full tint; from here through PANTONE545 the fourth
				// entry is zero.
				exponentialFunction.C1 = new double[]{0.4099999964237213, 0.10999999940395355, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54609), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 544 c</summary>
        public static PdfPantoneColor PANTONE544
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint yields about 0.30, 0.06, 0 and 0.
				exponentialFunction.C1 = new double[]{0.30000001192092896, 0.05999999865889549, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54636), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 545 c</summary>
        public static PdfPantoneColor PANTONE545
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.22, 0.03, 0, 0 at tint 1.0, the lightest values of the 54x run.
				exponentialFunction.C1 = new double[]{0.2199999988079071, 0.029999999329447746, 0, 0};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54663), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5395 c</summary>
        public static PdfPantoneColor PANTONE5395
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 1, 0.44, 0, 0.76 at full tint; the fourth entry stays non-zero through the
				// rest of the 54x5 run.
				exponentialFunction.C1 = new double[]{1, 0.4399999976158142, 0, 0.7599999904632568};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54690), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5405 c</summary>
        public static PdfPantoneColor PANTONE5405
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.58, 0.17, 0 and 0.46.
				exponentialFunction.C1 = new double[]{0.5799999833106995, 0.17000000178813934, 0, 0.46000000834465027};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54719), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5415 c</summary>
        public static PdfPantoneColor PANTONE5415
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.42, 0.08, 0, 0.40 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.41999998688697815, 0.07999999821186066, 0, 0.4000000059604645};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54748), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5425 c</summary>
        public static PdfPantoneColor PANTONE5425
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The fourth entry, about 0.31, is larger than the first, about 0.30; the
				// full-tint outputs are 0.30, 0.04, 0 and 0.31.
				exponentialFunction.C1 = new double[]{0.30000001192092896, 0.03999999910593033, 0, 0.3100000023841858};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54777), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5435 c</summary>
        public static PdfPantoneColor PANTONE5435
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.13, 0.03, 0, 0.17 at full tint.
				exponentialFunction.C1 = new double[]{0.12999999523162842, 0.029999999329447746, 0, 0.17000000178813934};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54806), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5445 c</summary>
        public static PdfPantoneColor PANTONE5445
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.08, 0.01, 0 and 0.13; 0.009999999776482582 is 0.01f
				// widened and lies just below 0.01.
				exponentialFunction.C1 = new double[]{0.07999999821186066, 0.009999999776482582, 0, 0.12999999523162842};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54835), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5455 c</summary>
        public static PdfPantoneColor PANTONE5455
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Both middle entries are zero here, so only the first and fourth outputs, about
				// 0.06 and 0.09, are non-zero at tint 1.0.
				exponentialFunction.C1 = new double[]{0.05999999865889549, 0, 0, 0.09000000357627869};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54864), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 546 c</summary>
        public static PdfPantoneColor PANTONE546
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.95, 0.09, 0, 0.83 at full tint; 0.949999988079071 is 0.95f as a double.
				exponentialFunction.C1 = new double[]{0.949999988079071, 0.09000000357627869, 0, 0.8299999833106995};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54893), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 547 c</summary>
        public static PdfPantoneColor PANTONE547
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 1, about 0.19, 0, and exactly 0.75, which is exact in binary.
				exponentialFunction.C1 = new double[]{1, 0.1899999976158142, 0, 0.75};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54920), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 548 c</summary>
        public static PdfPantoneColor PANTONE548
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 1, 0.24, 0, 0.64 at tint 1.0.
				exponentialFunction.C1 = new double[]{1, 0.23999999463558197, 0, 0.6399999856948853};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54947), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 549 c</summary>
        public static PdfPantoneColor PANTONE549
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.52, 0.06, 0, 0.25 at full tint.
				exponentialFunction.C1 = new double[]{0.5199999809265137, 0.05999999865889549, 0, 0.25};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(54974), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 550 c</summary>
        public static PdfPantoneColor PANTONE550
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.38, 0.04, 0 and 0.19.
				exponentialFunction.C1 = new double[]{0.3799999952316284, 0.03999999910593033, 0, 0.1899999976158142};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55001), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 551 c</summary>
        public static PdfPantoneColor PANTONE551
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.27, 0.03, 0, 0.13 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.27000001072883606, 0.029999999329447746, 0, 0.12999999523162842};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55028), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 552 c</summary>
        public static PdfPantoneColor PANTONE552
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// As in PANTONE5455, both middle entries are zero; the full-tint outputs are about
				// 0.15, 0, 0 and 0.09.
				exponentialFunction.C1 = new double[]{0.15000000596046448, 0, 0, 0.09000000357627869};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55055), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5463 c</summary>
        public static PdfPantoneColor PANTONE5463
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The pattern shifts here: the second entry is zero and the third non-zero, giving
				// 1, 0, about 0.18 and about 0.83 at full tint, and every 54x3 and 55x3 color
				// below keeps a zero second entry.
				exponentialFunction.C1 = new double[]{1, 0, 0.18000000715255737, 0.8299999833106995};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55082), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5473 c</summary>
        public static PdfPantoneColor PANTONE5473
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.82, 0, 0.28, 0.52 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.8199999928474426, 0, 0.2800000011920929, 0.5199999809265137};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55111), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5483 c</summary>
        public static PdfPantoneColor PANTONE5483
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.62, 0, 0.21 and 0.31.
				exponentialFunction.C1 = new double[]{0.6200000047683716, 0, 0.20999999344348907, 0.3100000023841858};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55140), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5493 c</summary>
        public static PdfPantoneColor PANTONE5493
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.43, 0, 0.14, 0.21 at full tint.
				exponentialFunction.C1 = new double[]{0.4300000071525574, 0, 0.14000000059604645, 0.20999999344348907};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55169), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5503 c</summary>
        public static PdfPantoneColor PANTONE5503
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.29, 0, 0.10, 0.14 at tint 1.0.
				exponentialFunction.C1 = new double[]{0.28999999165534973, 0, 0.10000000149011612, 0.14000000059604645};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55198), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5513 c</summary>
        public static PdfPantoneColor PANTONE5513
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.18, 0, 0.07 and 0.05; the fourth entry is now below the
				// third.
				exponentialFunction.C1 = new double[]{0.18000000715255737, 0, 0.07000000029802322, 0.05000000074505806};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55227), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5523 c</summary>
        public static PdfPantoneColor PANTONE5523
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 0.11, 0, 0.05, 0.03 at full tint, the lightest of the x3 run.
				exponentialFunction.C1 = new double[]{0.10999999940395355, 0, 0.05000000074505806, 0.029999999329447746};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55256), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5467 c</summary>
        public static PdfPantoneColor PANTONE5467
		{
			// Declared after PANTONE5523 rather than in numeric order; static properties are
			// looked up by name, so their order in the class has no effect.
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// About 1, 0, 0.33, 0.94 at tint 1.0, the largest fourth entry in this group;
				// 0.9399999976158142 is 0.94f widened.
				exponentialFunction.C1 = new double[]{1, 0, 0.33000001311302185, 0.9399999976158142};
				
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55285), TintTransform = exponentialFunction });
			}
		}

        ///<summary>Pantone 5477 c</summary>
        public static PdfPantoneColor PANTONE5477
		{
			get
			{
				MivaFen.PdfFunctions.PdfExponentialFunction exponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives about 0.55, 0, 0.27 and 0.73, keeping the zero second entry of
				// PANTONE5467 above.
				exponentialFunction.C1 = new double[]{0.550000011920929, 0, 0.27000001072883606, 0.7300000190734863};
				
				// As in every getter here, the returned PdfPantoneColor wraps a color space built
				// moments ago, so nothing set on an earlier read of PANTONE5477 carries over.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(55314), TintTransform = exponentialFunction });
			}
		}
	}
}
