/*
 * Exposes static PdfPantoneColor properties that build a new separation color on every read
 * instead of returning a cached instance. Each getter creates a PdfExponentialFunction and fills
 * its four-element C1 array. It attaches that function as the TintTransform of a new
 * PdfSeparationColorSpace, whose Colorant comes from ClientSettings.CloneDirectory called with an
 * integer of its own, and passes the space to the PdfPantoneColor constructor. An exponential
 * function raises the tint to a power, and any power of 1.0 is 1.0, so full tint yields exactly
 * C1. The C1 arrays therefore fix each color's full-strength output. No state is shared between
 * properties, and the third C1 component is 0 in all of them.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Mono;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Gets Pantone 2572 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2572
		{
			// The attribute only silences the CA1811 code-analysis rule for this getter and has no
			// effect at run time; the same attribute sits on every getter below.
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// The function is created inside the getter, so no two reads, even of the same
				// property, share a tint transform instance.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// The literals are float values widened to double (0.30000001192092896 is 0.3f).
				// At tint 1.0 the transform outputs about 0.30, 0.47, 0, 0. Every getter in this
				// file supplies four components.
				pdfExponentialFunction.C1 = new[] { 0.30000001192092896, 0.4699999988079071, 0d, 0d };
				// The object initializer assigns Colorant and TintTransform after the
				// parameterless constructor runs, so both are set before the space is handed to
				// PdfPantoneColor.
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41303),
					TintTransform = pdfExponentialFunction
				};
				// A new object is returned per read, so two reads of PANTONE2572 are distinct
				// references unless the class overloads equality.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2582 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2582
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Compared with PANTONE2572, both nonzero components rise, 0.30 to 0.46 and 0.47
				// to 0.72, while the fourth stays 0. Full tint gives about 0.46, 0.72, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.46000000834465027,0.7200000286102295,0d, 0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41332),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2592 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2592
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 0.60, 0.90, 0, 0. This is the last color in this first
				// run whose fourth component is 0.
				pdfExponentialFunction.C1 = new[] { 0.6000000238418579,0.8999999761581421,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41361),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2602 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2602
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// This is the first getter in file order with a nonzero fourth component. Full
				// tint gives about 0.63, 1, 0, 0.03, with the second component at exactly 1.
				pdfExponentialFunction.C1 = new[] { 0.6299999952316284,1d,0d,0.029999999329447746 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41390),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2612 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2612
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// This color differs from PANTONE2602 mainly in the fourth component, which goes
				// from 0.03 to 0.14. At tint 1.0 the output is about 0.64, 1, 0, 0.14.
				pdfExponentialFunction.C1 = new[] { 0.6399999856948853,1d,0d,0.14000000059604645 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41419),
					TintTransform = pdfExponentialFunction
				};
				// As in the getters above, the only input to the PdfPantoneColor constructor is
				// the color space built two statements earlier.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2622 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2622
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.57, 0.98, 0, 0.46. This fourth component is the largest
				// in the run from PANTONE2572 to here, where the values go 0, 0, 0, 0.03, 0.14,
				// 0.46.
				pdfExponentialFunction.C1 = new[] { 0.5699999928474426,0.9800000190734863,0d,0.46000000834465027 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41448),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2563 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2563
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// This starts a run with smaller values: tint 1.0 maps to about 0.22, 0.33, 0, 0.
				// C0 is never set, so tint 0 maps to whatever C0 the constructor leaves in place.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.2199999988079071,0.33000001311302185,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41477),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2573 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2573
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 0.30, 0.43, 0, 0. The first component matches
				// PANTONE2572, but the second is lower, 0.43 against 0.47.
				pdfExponentialFunction.C1 = new[] { 0.30000001192092896,0.4300000071525574,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41506),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2583 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2583
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.46, 0.63, 0, 0. The first component matches PANTONE2582,
				// while the second drops from 0.72 to 0.63.
				pdfExponentialFunction.C1 = new[] { 0.46000000834465027,0.6299999952316284,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41535),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2593 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2593
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 0.61, 0.89, 0, 0, close to PANTONE2592's 0.60,
				// 0.90, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.6100000143051147,0.8899999856948853,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41564),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2603 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2603
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.69, 1, 0, 0.02. The fourth literal 0.019999999552965164
				// is 0.02f widened to double.
				pdfExponentialFunction.C1 = new[] { 0.6899999976158142,1d,0d,0.019999999552965164 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41593),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2613 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2613
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 0.63, 1, 0, 0.15. A tint of 0.5 lands between C0
				// and this C1, with the exact point set by the function's exponent.
				pdfExponentialFunction.C1 = new[] { 0.6299999952316284,1d,0d,0.15000000596046448 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41622),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2623 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2623
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 0.59, 1, 0, 0.32. This is the darkest fourth component in
				// this second run.
				pdfExponentialFunction.C1 = new[] { 0.5899999737739563,1d,0d,0.3199999928474426 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41651),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2567 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2567
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// This starts a third run: full tint gives about 0.29, 0.36, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.28999999165534973,0.36000001430511475,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41680),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2577 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2577
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.40, 0.45, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.4000000059604645,0.44999998807907104,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41709),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2587 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2587
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.59, 0.66, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.5899999737739563,0.6600000262260437,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41738),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2597 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2597
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.85, 1, 0, 0. The second component reaches 1 while the
				// fourth is still 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.8500000238418579,1d,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41767),
					TintTransform = pdfExponentialFunction
				};
				// The returned color wraps only the space built above; nothing from earlier reads
				// of this property is reused.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2607 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2607
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.81, 1, 0, 0.07.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.8100000023841858,1d,0d,0.07000000029802322 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41796),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2617 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2617
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.79, 1, 0, 0.15. The fourth component equals
				// PANTONE2613's.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.7900000214576721,1d,0d,0.15000000596046448 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41825),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2627 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2627
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.77, 1, 0, 0.31.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.7699999809265137,1d,0d,0.3100000023841858 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41854),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 263 color.
		/// </summary>
		public static PdfPantoneColor PANTONE263
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.10, 0.14, 0, 0. This is the smallest first component of
				// any C1 in this file.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.10000000149011612,0.14000000059604645,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41883),
					TintTransform = pdfExponentialFunction
				};
				// Like the other getters, this builds everything afresh, so reading the property
				// costs two allocations plus the constructor call each time.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 264 color.
		/// </summary>
		public static PdfPantoneColor PANTONE264
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.26, 0.28, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.25999999046325684,0.2800000011920929,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41910),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 265 color.
		/// </summary>
		public static PdfPantoneColor PANTONE265
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.54, 0.56, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.5400000214576721,0.5600000023841858,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41937),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 266 color.
		/// </summary>
		public static PdfPantoneColor PANTONE266
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.79, 0.90, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.7900000214576721,0.8999999761581421,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41964),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 267 color.
		/// </summary>
		public static PdfPantoneColor PANTONE267
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.89, 1, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.8899999856948853,1d,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(41991),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 268 color.
		/// </summary>
		public static PdfPantoneColor PANTONE268
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.82, 1, 0, 0.12.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.8199999928474426,1d,0d,0.11999999731779099 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42018),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 269 color.
		/// </summary>
		public static PdfPantoneColor PANTONE269
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.78, 1, 0, 0.33.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.7799999713897705,1d,0d,0.33000001311302185 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42045),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2635 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2635
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.28, 0.27, 0, 0. In file order, this is the first C1
				// whose first component exceeds its second.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.2800000011920929,0.27000001072883606,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42072),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2645 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2645
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.40, 0.36, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.4000000059604645,0.36000001430511475,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42101),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2655 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2655
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.54, 0.49, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.5400000214576721,0.49000000953674316,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42130),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2665 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2665
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.62, 0.60, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.6200000047683716,0.6000000238418579,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42159),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2685 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2685
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.96, 1, 0, 0.10.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.9599999785423279,1d,0d,0.10000000149011612 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42188),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2695 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2695
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.91, 1, 0, 0.49.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.9100000262260437,1d,0d,0.49000000953674316 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42217),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 270 color.
		/// </summary>
		public static PdfPantoneColor PANTONE270
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 0.31, 0.27, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.3100000023841858,0.27000001072883606,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42246),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 271 color.
		/// </summary>
		public static PdfPantoneColor PANTONE271
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 the output is about 0.43, 0.37, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.4300000071525574,0.3700000047683716,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42273),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 272 color.
		/// </summary>
		public static PdfPantoneColor PANTONE272
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.58, 0.48, 0, 0.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.5799999833106995,0.47999998927116394,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42300),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 273 color.
		/// </summary>
		public static PdfPantoneColor PANTONE273
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives about 1, 0.96, 0, 0.08. This is the first C1 in file order whose
				// first component is exactly 1.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 1d,0.9599999785423279,0d,0.07999999821186066 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42327),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 274 color.
		/// </summary>
		public static PdfPantoneColor PANTONE274
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// At tint 1.0 both of the first two components are exactly 1, giving 1, 1, 0,
				// 0.28.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 1d,1d,0d,0.2800000011920929 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42354),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 275 color.
		/// </summary>
		public static PdfPantoneColor PANTONE275
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint yields about 0.98, 1, 0, 0.43.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 0.9800000190734863,1d,0d,0.4300000071525574 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42381),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 276 color.
		/// </summary>
		public static PdfPantoneColor PANTONE276
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				// Full tint gives 1, 1, 0, 0.58. Its fourth component, 0.58, is the largest of any
				// C1 in this file.
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new[] { 1d,1d,0d,0.5799999833106995 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42408),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2705 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2705
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 0.40, 0.30, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.4000000059604645,0.30000001192092896,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42435),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2715 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2715
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 0.57, 0.45, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.5699999928474426,0.44999998807907104,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42464),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2725 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2725
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.77, 0.68, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.7699999809265137,0.6800000071525574,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42493),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2735 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2735
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 1, 0.95, 0, 0.03.
				pdfExponentialFunction.C1 = new[] { 1d,0.949999988079071,0d,0.029999999329447746 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42522),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2745 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2745
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// The first three components match PANTONE2735, and only the fourth rises from
				// 0.03 to 0.15.
				pdfExponentialFunction.C1 = new[] { 1d,0.949999988079071,0d,0.15000000596046448 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42551),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2755 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2755
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 1, 0.97, 0, 0.30.
				pdfExponentialFunction.C1 = new[] { 1d,0.9700000286102295,0d,0.30000001192092896 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42580),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2765 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2765
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// The first three components match PANTONE2755, and the fourth rises from 0.30 to
				// 0.45.
				pdfExponentialFunction.C1 = new[] { 1d,0.9700000286102295,0d,0.44999998807907104 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42609),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2706 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2706
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 0.19, 0.09, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.1899999976158142,0.09000000357627869,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42638),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2716 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2716
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 0.45, 0.29, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.44999998807907104,0.28999999165534973,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42667),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2726 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2726
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.79, 0.66, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.7900000214576721,0.6600000262260437,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42696),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2736 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2736
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 1, 0.91, 0, 0.
				pdfExponentialFunction.C1 = new[] { 1d,0.9100000262260437,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42725),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2746 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2746
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 1, 0.92, 0, 0.10.
				pdfExponentialFunction.C1 = new[] { 1d,0.9200000166893005,0d,0.10000000149011612 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42754),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2756 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2756
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 1, 0.94, 0, 0.29.
				pdfExponentialFunction.C1 = new[] { 1d,0.9399999976158142,0d,0.28999999165534973 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42783),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2766 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2766
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// The first three components match PANTONE2756, and only the fourth grows, from
				// 0.29 to 0.47.
				pdfExponentialFunction.C1 = new[] { 1d,0.9399999976158142,0d,0.4699999988079071 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42812),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2707 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2707
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.17, 0.06, 0, 0. Its second component, 0.06, is the
				// smallest of any C1 in this file.
				pdfExponentialFunction.C1 = new[] { 0.17000000178813934,0.05999999865889549,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42841),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2717 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2717
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 0.29, 0.12, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.28999999165534973,0.11999999731779099,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42870),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2727 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2727
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 0.71, 0.42, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.7099999785423279,0.41999998688697815,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42899),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2747 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2747
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 1, 0.85, 0, 0.13.
				pdfExponentialFunction.C1 = new[] { 1d,0.8500000238418579,0d,0.12999999523162842 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42928),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2757 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2757
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 1, 0.82, 0, 0.30.
				pdfExponentialFunction.C1 = new[] { 1d,0.8199999928474426,0d,0.30000001192092896 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42957),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2767 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2767
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint yields about 1, 0.78, 0, 0.54.
				pdfExponentialFunction.C1 = new[] { 1d,0.7799999713897705,0d,0.5400000214576721 };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(42986),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2708 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2708
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// Full tint gives about 0.26, 0.10, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.25999999046325684,0.10000000149011612,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(43015),
					TintTransform = pdfExponentialFunction
				};
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets Pantone 2718 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2718
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			get
			{
				var pdfExponentialFunction = new PdfExponentialFunction(true);
				// At tint 1.0 the output is about 0.67, 0.41, 0, 0.
				pdfExponentialFunction.C1 = new[] { 0.6700000166893005,0.4099999964237213,0d,0d };
				var colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = ClientSettings.CloneDirectory(43044),
					TintTransform = pdfExponentialFunction
				};
				// As with every property in this file, the caller gets a new PdfPantoneColor per
				// read.
				return new PdfPantoneColor(colorSpace);
			}
		}
	}
}
