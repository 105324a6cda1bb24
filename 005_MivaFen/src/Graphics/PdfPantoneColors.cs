/*
 * Builds spot colors for document graphics, and every static property of PdfPantoneColor assembles
 * a new separation color each time it is read, with no caching. A getter creates a
 * PdfExponentialFunction and fills its C1 array with four output components. It pairs that
 * function, as TintTransform, with the Colorant that SelectionResolver.NavigateProcess returns for
 * a fixed integer, and passes the resulting PdfSeparationColorSpace to the PdfPantoneColor
 * constructor. In the PDF exponential interpolation form, C1 is what the tint transform outputs at
 * a tint of 1, so each array fixes the color at full strength. The getters read no class fields
 * and need no call order.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;


namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines the Pantone colors used for document graphics.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Represent a PANTONE 4635 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4635
		{
			// Reading PANTONE4635 twice gives two distinct objects, each with its own function and
			// C1 array, so ReferenceEquals between reads is false. Float literals such as 0.48f
			// are widened to double, so the stored value is 0.4799999892711639 rather than 0.48,
			// while 0.00 stays exact. In the form C0 + t^N·(C1 − C0), with C0 all zeros and N of
			// 1, a tint of 0.5 gives {0, 0.24, 0.48, 0.22}; the real result depends on the C0 and
			// N this function carries.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.48f, 0.96f, 0.44f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51553), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4645 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4645
		{
			// Same construction with its own NavigateProcess argument; at full tint it outputs {0,
			// 0.37, 0.68, 0.28}, and under the zero-C0, N of 1 reading half tint gives {0, 0.185,
			// 0.34, 0.14}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.37f, 0.68f, 0.28f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51582), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4655 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4655
		{
			// Full tint outputs {0, 0.26, 0.45, 0.18}; the last three components are float
			// literals, so each carries float rounding once widened.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.26f, 0.45f, 0.18f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51611), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4665 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4665
		{
			// Under the zero-C0, N of 1 reading, half tint gives {0, 0.09, 0.16, 0.05} from the
			// full-tint values {0, 0.18, 0.32, 0.10}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.18f, 0.32f, 0.10f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51640), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4675 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4675
		{
			// Each component is lower than the matching one in PANTONE4665, for example 0.21
			// against 0.32 in the third position.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.11f, 0.21f, 0.06f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51669), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4685 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4685
		{
			// The weakest of the 46x5 series here: full tint reaches only {0, 0.07, 0.14, 0.04},
			// and half tint would be {0, 0.035, 0.07, 0.02}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.07f, 0.14f, 0.04f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51698), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 469 color.
		/// </summary>
		public static PdfPantoneColor PANTONE469
		{
			// The third component is the double literal 1.00, which is exact, unlike the float
			// literals 0.52f and 0.62f beside it.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.52f, 1.00, 0.62f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51727), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 470 color.
		/// </summary>
		public static PdfPantoneColor PANTONE470
		{
			// Full tint outputs {0, 0.58, 1, 0.33}; under the zero-C0, N of 1 reading, half tint
			// gives {0, 0.29, 0.5, 0.165}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.58f, 1.00, 0.33f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51754), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 471 color.
		/// </summary>
		public static PdfPantoneColor PANTONE471
		{
			// Differs from PANTONE470 only in the second and fourth components, 0.59 and 0.18,
			// with the third again fixed at exactly 1.00.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.59f, 1.00, 0.18f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51781), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 472 color.
		/// </summary>
		public static PdfPantoneColor PANTONE472
		{
			// The fourth component is the exact double 0.00, so at every tint that output stays at
			// whatever C0 supplies for it.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.34f, 0.52f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51808), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 473 color.
		/// </summary>
		public static PdfPantoneColor PANTONE473
		{
			// Full tint outputs {0, 0.23, 0.36, 0}; half tint under the zero-C0, N of 1 reading
			// would be {0, 0.115, 0.18, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.23f, 0.36f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51835), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 474 color.
		/// </summary>
		public static PdfPantoneColor PANTONE474
		{
			// First and last components are zero here; the middle values 0.15f and 0.26f carry
			// float rounding after widening.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.15f, 0.26f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51862), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 475 color.
		/// </summary>
		public static PdfPantoneColor PANTONE475
		{
			// Full tint reaches {0, 0.11, 0.20, 0}, giving {0, 0.055, 0.1, 0} at half tint under
			// the zero-C0, N of 1 reading.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.11f, 0.20f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51889), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4695 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4695
		{
			// The second component 0.81 is the highest in the 4695 to 4755 series; the third is
			// exactly 1.00.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.81f, 1.00, 0.77f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51916), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4705 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4705
		{
			// Full tint outputs {0, 0.62, 0.71, 0.49}, and every nonzero component is a float
			// literal.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.62f, 0.71f, 0.49f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51945), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4715 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4715
		{
			// Under the zero-C0, N of 1 reading, half tint gives {0, 0.21, 0.225, 0.17}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.42f, 0.45f, 0.34f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51974), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4725 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4725
		{
			// The fourth component is written as the double 0.25, which is exact in double and
			// float alike, so only 0.32f and 0.35f pick up rounding.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.32f, 0.35f, 0.25 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52003), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4735 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4735
		{
			// Full tint reaches {0, 0.22, 0.23, 0.15}; half tint would be {0, 0.11, 0.115, 0.075}
			// under the zero-C0, N of 1 reading.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.22f, 0.23f, 0.15f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52032), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4745 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4745
		{
			// Second and third components differ by only 0.01 (0.17 and 0.18), and the fourth is
			// 0.10.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.17f, 0.18f, 0.10f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52061), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4755 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4755
		{
			// Full tint outputs {0, 0.10, 0.12, 0.06}, the lowest values in the 4695 to 4755
			// series.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.10f, 0.12f, 0.06f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52090), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 476 color.
		/// </summary>
		public static PdfPantoneColor PANTONE476
		{
			// Unlike the rows before it, the first component is nonzero (0.57f), so with zero C0
			// that output rises with tint too.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.57f, 0.80f, 1.00, 0.45f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52119), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 477 color.
		/// </summary>
		public static PdfPantoneColor PANTONE477
		{
			// The first component is the exact double 0.50; half tint under the zero-C0, N of 1
			// reading gives {0.25, 0.425, 0.5, 0.175}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.50, 0.85f, 1.00, 0.35f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52146), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 478 color.
		/// </summary>
		public static PdfPantoneColor PANTONE478
		{
			// Full tint outputs {0.40, 0.86, 1, 0.30}; only the third component, 1.00, avoids
			// float rounding.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.40f, 0.86f, 1.00, 0.30f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52173), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 479 color.
		/// </summary>
		public static PdfPantoneColor PANTONE479
		{
			// The fourth component drops to exactly 0.00 here, while the other three are float
			// literals {0.30, 0.48, 0.57}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.30f, 0.48f, 0.57f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52200), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 480 color.
		/// </summary>
		public static PdfPantoneColor PANTONE480
		{
			// Under the zero-C0, N of 1 reading, half tint gives {0.075, 0.145, 0.165, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.15f, 0.29f, 0.33f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52227), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 481 color.
		/// </summary>
		public static PdfPantoneColor PANTONE481
		{
			// Full tint reaches {0.09, 0.19, 0.23, 0}, and the fourth output stays at its C0 value
			// for every tint.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.09f, 0.19f, 0.23f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52254), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 482 color.
		/// </summary>
		public static PdfPantoneColor PANTONE482
		{
			// The smallest nonzero values in the 476 to 482 series: {0.05, 0.11, 0.15, 0} at full
			// tint.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.05f, 0.11f, 0.15f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52281), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 483 color.
		/// </summary>
		public static PdfPantoneColor PANTONE483
		{
			// Full tint outputs {0, 0.91, 1, 0.60}; half tint would be {0, 0.455, 0.5, 0.3} under
			// the zero-C0, N of 1 reading.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.91f, 1.00, 0.60f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52308), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 484 color.
		/// </summary>
		public static PdfPantoneColor PANTONE484
		{
			// Only the fourth component separates this from PANTONE485 in shape: 0.29 here against
			// 0.00 there, with 0.95 and 1.00 shared.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.95f, 1.00, 0.29f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52335), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 485 color.
		/// </summary>
		public static PdfPantoneColor PANTONE485
		{
			// Two components are exact doubles of zero (first and fourth), so only 0.95f is
			// rounded; the third is exactly 1.00.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.95f, 1.00, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52362), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 486 color.
		/// </summary>
		public static PdfPantoneColor PANTONE486
		{
			// Here the second component (0.47) exceeds the third (0.41), the reverse of most rows
			// above.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.47f, 0.41f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52389), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 487 color.
		/// </summary>
		public static PdfPantoneColor PANTONE487
		{
			// Full tint outputs {0, 0.35, 0.28, 0}; half tint under the zero-C0, N of 1 reading
			// gives {0, 0.175, 0.14, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.35f, 0.28f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52416), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 488 color.
		/// </summary>
		public static PdfPantoneColor PANTONE488
		{
			// Full tint reaches {0, 0.26, 0.19, 0}, with both middle components float literals.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.26f, 0.19f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52443), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 489 color.
		/// </summary>
		public static PdfPantoneColor PANTONE489
		{
			// Under the zero-C0, N of 1 reading, half tint yields {0, 0.075, 0.055, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.15f, 0.11f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52470), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 490 color.
		/// </summary>
		public static PdfPantoneColor PANTONE490
		{
			// Full tint outputs {0, 0.74, 1, 0.72}; the exact 1.00 sits between two float-rounded
			// values.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.74f, 1.00, 0.72f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52497), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 491 color.
		/// </summary>
		public static PdfPantoneColor PANTONE491
		{
			// Half tint under the zero-C0, N of 1 reading gives {0, 0.395, 0.5, 0.26}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.79f, 1.00, 0.52f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52524), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 492 color.
		/// </summary>
		public static PdfPantoneColor PANTONE492
		{
			// The third component is 0.66f rather than 1.00, and the fourth is 0.30f.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.70f, 0.66f, 0.30f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52551), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 493 color.
		/// </summary>
		public static PdfPantoneColor PANTONE493
		{
			// The fourth component is the small float 0.05f, which widens to a double near but not
			// equal to 0.05.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.46f, 0.23f, 0.05f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52578), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 494 color.
		/// </summary>
		public static PdfPantoneColor PANTONE494
		{
			// Full tint reaches {0, 0.33, 0.13, 0}; half tint would be {0, 0.165, 0.065, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.33f, 0.13f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52605), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 495 color.
		/// </summary>
		public static PdfPantoneColor PANTONE495
		{
			// Second and third components are 0.24f and 0.11f; first and fourth are exact zeros.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.24f, 0.11f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52632), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 496 color.
		/// </summary>
		public static PdfPantoneColor PANTONE496
		{
			// Under the zero-C0, N of 1 reading, half tint gives {0, 0.08, 0.045, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.16f, 0.09f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52659), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 497 color.
		/// </summary>
		public static PdfPantoneColor PANTONE497
		{
			// Full tint outputs {0, 0.70, 1, 0.78}, so here the fourth component is larger than
			// the second.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.70f, 1.00, 0.78f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52686), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 498 color.
		/// </summary>
		public static PdfPantoneColor PANTONE498
		{
			// Half tint under the zero-C0, N of 1 reading gives {0, 0.32, 0.5, 0.3}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.64f, 1.00, 0.60f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52713), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 499 color.
		/// </summary>
		public static PdfPantoneColor PANTONE499
		{
			// Full tint reaches {0, 0.58, 1, 0.49}; only 1.00 and 0.00 are stored exactly.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.58f, 1.00, 0.49f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52740), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 500 color.
		/// </summary>
		public static PdfPantoneColor PANTONE500
		{
			// The third component falls to 0.21f, well below PANTONE499's exact 1.00, and the
			// fourth is 0.11f.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.38f, 0.21f, 0.11f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52767), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 501 color.
		/// </summary>
		public static PdfPantoneColor PANTONE501
		{
			// Full tint outputs {0, 0.27, 0.13, 0.03}; half tint gives {0, 0.135, 0.065, 0.015}
			// under the zero-C0, N of 1 reading.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.27f, 0.13f, 0.03f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52794), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 502 color.
		/// </summary>
		public static PdfPantoneColor PANTONE502
		{
			// The fourth component 0.01f is the smallest nonzero value in this block.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.18f, 0.10f, 0.01f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52821), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 503 color.
		/// </summary>
		public static PdfPantoneColor PANTONE503
		{
			// Full tint reaches {0, 0.11, 0.08, 0}, with the fourth component an exact zero.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.11f, 0.08f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52848), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4975 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4975
		{
			// Full tint outputs {0, 0.73, 1, 0.80}; half tint would be {0, 0.365, 0.5, 0.4}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.73f, 1.00, 0.80f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52875), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4985 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4985
		{
			// Third and fourth components are both 0.48f, so they widen to the same double and
			// stay equal at every tint.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.59f, 0.48f, 0.48f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52904), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 4995 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4995
		{
			// Under the zero-C0, N of 1 reading, half tint gives {0, 0.24, 0.19, 0.17}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.48f, 0.38f, 0.34f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52933), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 5005 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5005
		{
			// Full tint reaches {0, 0.38, 0.27, 0.23}, and all nonzero components are float
			// literals.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.38f, 0.27f, 0.23f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52962), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 5015 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5015
		{
			// The second component is the double 0.25, exact here, while 0.15f and 0.11f are
			// rounded.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.25, 0.15f, 0.11f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(52991), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 5025 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5025
		{
			// Full tint outputs {0, 0.18, 0.12, 0.07}; half tint would be {0, 0.09, 0.06, 0.035}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.18f, 0.12f, 0.07f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(53020), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 5035 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5035
		{
			// Under the zero-C0, N of 1 reading, half tint gives {0, 0.05, 0.045, 0.015}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.00, 0.10f, 0.09f, 0.03f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(53049), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 504 color.
		/// </summary>
		public static PdfPantoneColor PANTONE504
		{
			// Two components are exactly 1.00; the first (0.65f) and last (0.35f) carry float
			// rounding.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.65f, 1.00, 1.00, 0.35f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(53078), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 505 color.
		/// </summary>
		public static PdfPantoneColor PANTONE505
		{
			// Every component is a double literal with an exact binary value (0.50, 1.00, 1.00,
			// 0.25), so none picks up float rounding, and half tint would be {0.25, 0.5, 0.5,
			// 0.125}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.50, 1.00, 1.00, 0.25 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(53105), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 506 color.
		/// </summary>
		public static PdfPantoneColor PANTONE506
		{
			// Full tint outputs {0.45, 1, 1, 0.15}; only the first and fourth components are float
			// literals.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.45f, 1.00, 1.00, 0.15f }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(53132), TintTransform = function }); }
		}
		
		/// <summary>
		/// Represent a PANTONE 507 color.
		/// </summary>
		public static PdfPantoneColor PANTONE507
		{
			// Half tint under the zero-C0, N of 1 reading gives {0.055, 0.225, 0.11, 0}.
			get { var function = new PdfExponentialFunction(true); function.C1 = new double[] { 0.11f, 0.45f, 0.22f, 0.00 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(53159), TintTransform = function }); }
		}
	}
}
