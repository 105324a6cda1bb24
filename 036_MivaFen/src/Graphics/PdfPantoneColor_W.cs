/*
 * Supplies a palette of named spot colors as static properties that are built on demand rather
 * than stored. Each getter takes the same two steps. It creates an exponential tint-transform
 * function whose C1 array holds four output values, then wraps that function in a separation color
 * space carrying the colorant name and passes the space to the PdfPantoneColor constructor. No
 * state is shared and nothing is cached, so properties can be read in any order, and each read
 * allocates new objects. The region's order is not numeric and has no effect, because no getter
 * refers to another.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents specific Pantone color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		#region Pantone

		/// <summary>
		/// Gets PANTONE 4745 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4745
		{
			// Each read runs this body again, so ReferenceEquals(PANTONE4745, PANTONE4745) is
			// false: every access constructs its own function, space and color.
			get
			{
				// The array mixes the double literal 0.0 with float literals, so C# infers
				// double[] and widens each float; 0.17f becomes 0.17000000178813934, not exactly
				// 0.17.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.17f, 0.18f, 0.10f } };
				// The colorant string becomes the separation's ink name, and PDF compares names
				// exactly, so a change in spacing, case or the CVC suffix names a different ink.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 4745 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 4755 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4755
		{
			// Because nothing is cached, keeping the returned object is the only way to reuse one
			// instance across several drawing calls.
			get
			{
				// 0.10f widens to 0.10000000149011612 inside the inferred double[]; an all-float
				// array would infer float[] instead, so the single 0.0 here decides the element
				// type.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.10f, 0.12f, 0.06f } };
				// Under the PDF exponential function y = C0 + x^N·(C1 − C0), a full tint x = 1
				// gives exactly these C1 values whatever N is, so C1 fixes the color at full ink.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 4755 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 476 color.
		/// </summary>
		public static PdfPantoneColor PANTONE476
		{
			get
			{
				// Here 1.0 is the double literal that makes the array double[]; 1.0 itself is
				// exact in binary, while 0.57f, 0.80f and 0.45f carry float rounding after
				// widening.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.57f, 0.80f, 1.0, 0.45f } };
				// Four C1 entries give the tint transform four outputs, and PDF requires that
				// count to equal the number of components in the separation's alternate color
				// space.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 476 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 477 color.
		/// </summary>
		public static PdfPantoneColor PANTONE477
		{
			get
			{
				// Both 0.5 and 1.0 are written as doubles and are exact in binary, so only 0.85f
				// and 0.35f pick up float rounding.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.5, 0.85f, 1.0, 0.35f } };
				// The name and the C1 array are kept in step only by being written side by side;
				// nothing checks that they belong together.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 477 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 478 color.
		/// </summary>
		public static PdfPantoneColor PANTONE478
		{
			get
			{
				// C1 is positional: moving a value to another index moves it to another output
				// component of the alternate space.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.40f, 0.86f, 1.0, 0.30f } };
				// A device without an ink of this name falls back to the tint transform, so C1
				// decides the look there; a device that has the ink uses the name instead.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 478 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 479 color.
		/// </summary>
		public static PdfPantoneColor PANTONE479
		{
			get
			{
				// The trailing 0.0 is a double literal, which on its own is enough to make C#
				// infer double[] for the whole array.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.30f, 0.48f, 0.57f, 0.0 } };
				// Every getter passes the space straight to the constructor, so the color object
				// and its space are created together and are never reused by another property.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 479 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 480 color.
		/// </summary>
		public static PdfPantoneColor PANTONE480
		{
			get
			{
				// 0.15f, 0.29f and 0.33f are converted to double at compile time, so the stored
				// values differ from the decimal text in their last digits.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.15f, 0.29f, 0.33f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 480 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 481 color.
		/// </summary>
		public static PdfPantoneColor PANTONE481
		{
			// A static getter needs no existing PdfPantoneColor, so this color can be taken before
			// any other color object is made.
			get
			{
				// Changing a number here affects only this property, because the array literal is
				// created inside the getter and not shared with other colors.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.09f, 0.19f, 0.23f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 481 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 482 color.
		/// </summary>
		public static PdfPantoneColor PANTONE482
		{
			get
			{
				// 0.05f widens to 0.05000000074505806, so the stored first component is slightly
				// above 0.05.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.05f, 0.11f, 0.15f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 482 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 483 color.
		/// </summary>
		public static PdfPantoneColor PANTONE483
		{
			get
			{
				// Every C1 value in this region lies between 0 and 1; new entries should stay in
				// that range, since the outputs feed color components.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.91f, 1.0, 0.60f } };
				// Two getters using the same colorant string would declare one ink to a device,
				// even with different C1 arrays, so each name here must stay unique.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 483 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 484 color.
		/// </summary>
		public static PdfPantoneColor PANTONE484
		{
			get
			{
				// Object initializer syntax assigns C1 after the constructor taking true has
				// finished, so C1 is in place before the function reaches the color space.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.95f, 1.0, 0.29f } };
				// Colorant and TintTransform are likewise set by an initializer, so the space is
				// fully populated before the PdfPantoneColor constructor receives it.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 484 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 485 color.
		/// </summary>
		public static PdfPantoneColor PANTONE485
		{
			get
			{
				// At full tint this function returns 0.0, the widened 0.95f, 1.0 and 0.0, in that
				// order.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.95f, 1.0, 0.0 } };
				// Only the C1 values and the name differ between this getter and its neighbours;
				// the function type and its constructor argument are the same for every color
				// here.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 485 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 486 color.
		/// </summary>
		public static PdfPantoneColor PANTONE486
		{
			get
			{
				// 0.47f and 0.41f are not exact in binary; code comparing these outputs should
				// allow a small tolerance instead of testing equality.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.47f, 0.41f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 486 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 487 color.
		/// </summary>
		public static PdfPantoneColor PANTONE487
		{
			get
			{
				// The number of entries must stay at four; a fifth value would add an output the
				// alternate space has no component for.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.35f, 0.28f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 487 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 488 color.
		/// </summary>
		public static PdfPantoneColor PANTONE488
		{
			get
			{
				// Only the second and third positions are nonzero here, so at full tint only those
				// two outputs differ from zero.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.26f, 0.19f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 488 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 489 color.
		/// </summary>
		public static PdfPantoneColor PANTONE489
		{
			get
			{
				// Widening keeps every float's value unchanged, so 0.15f and 0.11f keep their
				// float rounding rather than becoming the decimal values written.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.15f, 0.11f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 489 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 490 color.
		/// </summary>
		public static PdfPantoneColor PANTONE490
		{
			get
			{
				// Three nonzero entries, 0.74f, 1.0 and 0.72f, give this color three active
				// outputs at full tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.74f, 1.0, 0.72f } };
				// The suffix CVC is part of the name string itself, so code looking a color up by
				// name must include it.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 490 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 491 color.
		/// </summary>
		public static PdfPantoneColor PANTONE491
		{
			get
			{
				// 0.79f and 0.52f are widened; 1.0 and 0.0 stay exact, so the third and first
				// outputs match their text.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.79f, 1.0, 0.52f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 491 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 492 color.
		/// </summary>
		public static PdfPantoneColor PANTONE492
		{
			get
			{
				// Renaming the property does not change the ink; only the Colorant string and C1
				// reach the color space.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.70f, 0.66f, 0.30f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 492 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 493 color.
		/// </summary>
		public static PdfPantoneColor PANTONE493
		{
			get
			{
				// A small value such as 0.05f in the last position still widens to
				// 0.05000000074505806, like the same literal elsewhere.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.46f, 0.23f, 0.05f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 493 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 494 color.
		/// </summary>
		public static PdfPantoneColor PANTONE494
		{
			get
			{
				// Every getter returns a PdfPantoneColor, so callers can treat all of these colors
				// through the PdfSeparationColor base class.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.33f, 0.13f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 494 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 495 color.
		/// </summary>
		public static PdfPantoneColor PANTONE495
		{
			get
			{
				// Editing one value needs no other change: each property is self-contained and
				// nothing indexes into these arrays.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.24f, 0.11f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 495 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 496 color.
		/// </summary>
		public static PdfPantoneColor PANTONE496
		{
			get
			{
				// With only 0.16f and 0.09f nonzero, this is among the lightest results at full
				// tint in its group.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.16f, 0.09f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 496 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 497 color.
		/// </summary>
		public static PdfPantoneColor PANTONE497
		{
			get
			{
				// 0.7f is written with one decimal place; it widens to a double just as 0.70f
				// would, since both are the same float.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.7f, 1.0, 0.78f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 497 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 498 color.
		/// </summary>
		public static PdfPantoneColor PANTONE498
		{
			get
			{
				// 0.64f, 1.0 and 0.60f form the nonzero outputs; only 1.0 is exact after widening.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.64f, 1.0, 0.60f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 498 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 499 color.
		/// </summary>
		public static PdfPantoneColor PANTONE499
		{
			get
			{
				// Each getter allocates a new array here, so mutating one returned object's C1
				// cannot affect another read's object.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.58f, 1.0, 0.49f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 499 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 500 color.
		/// </summary>
		public static PdfPantoneColor PANTONE500
		{
			get
			{
				// The widened 0.38f, 0.21f and 0.11f are the only rounded entries; 0.0 stays
				// exact.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.38f, 0.21f, 0.11f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 500 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 501 color.
		/// </summary>
		public static PdfPantoneColor PANTONE501
		{
			get
			{
				// A small trailing 0.03f still widens with float rounding; the function returns
				// that widened value at full tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.27f, 0.13f, 0.03f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 501 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 502 color.
		/// </summary>
		public static PdfPantoneColor PANTONE502
		{
			get
			{
				// 0.01f is the smallest nonzero value in this region and is also stored with float
				// rounding.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.18f, 0.10f, 0.01f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 502 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 503 color.
		/// </summary>
		public static PdfPantoneColor PANTONE503
		{
			get
			{
				// The two trailing 0.0 entries leave only the middle outputs nonzero at full tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.11f, 0.08f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 503 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 4975 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4975
		{
			get
			{
				// 4975 follows 503 here, though the region otherwise runs in numeric order; the
				// placement changes nothing because each property stands alone.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.73f, 1.0, 0.80f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 4975 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 4985 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4985
		{
			get
			{
				// The third and fourth entries are equal, 0.48f each, so those two outputs are
				// identical at every tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.59f, 0.48f, 0.48f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 4985 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 4995 color.
		/// </summary>
		public static PdfPantoneColor PANTONE4995
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.48f, 0.38f, 0.34f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 4995 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5005 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5005
		{
			get
			{
				// Three nonzero entries at 0.38f, 0.27f and 0.23f give the full-tint result for
				// this name.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.38f, 0.27f, 0.23f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5005 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5015 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5015
		{
			get
			{
				// The second entry is written as the double 0.25 rather than a float; 0.25 is
				// exact in binary, so this output has no rounding.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.25, 0.15f, 0.11f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5015 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5025 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5025
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.18f, 0.12f, 0.07f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5025 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5035 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5035
		{
			get
			{
				// 0.1f widens to 0.10000000149011612, the same stored value as 0.10f elsewhere.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.1f, 0.09f, 0.03f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5035 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 504 color.
		/// </summary>
		public static PdfPantoneColor PANTONE504
		{
			get
			{
				// Two 1.0 entries are exact doubles; only 0.65f and 0.35f are rounded.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.65f, 1.0, 1.0, 0.35f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 504 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 505 color.
		/// </summary>
		public static PdfPantoneColor PANTONE505
		{
			get
			{
				// Every literal here is a double, so the array is double[] with no float widening,
				// and 0.5, 1.0 and 0.25 are exact.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.5, 1.0, 1.0, 0.25 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 505 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 506 color.
		/// </summary>
		public static PdfPantoneColor PANTONE506
		{
			get
			{
				// 0.45f and 0.15f are the only float literals; the two 1.0 doubles already fix the
				// element type.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.45f, 1.0, 1.0, 0.15f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 506 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 507 color.
		/// </summary>
		public static PdfPantoneColor PANTONE507
		{
			get
			{
				// A nonzero first entry, 0.11f, makes all four outputs differ from zero except the
				// last.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.11f, 0.45f, 0.22f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 507 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 508 color.
		/// </summary>
		public static PdfPantoneColor PANTONE508
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.04f, 0.34f, 0.11f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 508 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 509 color.
		/// </summary>
		public static PdfPantoneColor PANTONE509
		{
			get
			{
				// 0.24f and 0.07f are widened floats; the two 0.0 entries hold those outputs at
				// zero at full tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.24f, 0.07f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 509 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 510 color.
		/// </summary>
		public static PdfPantoneColor PANTONE510
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.17f, 0.06f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 510 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 511 color.
		/// </summary>
		public static PdfPantoneColor PANTONE511
		{
			get
			{
				// 0.60f, 1.0, 0.45f and 0.30f are all nonzero, so every output contributes at full
				// tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.60f, 1.0, 0.45f, 0.30f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 511 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 512 color.
		/// </summary>
		public static PdfPantoneColor PANTONE512
		{
			get
			{
				// 0.5 and 1.0 are doubles and exact; 0.15f and 0.10f carry float rounding.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.5, 1.0, 0.15f, 0.10f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 512 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 513 color.
		/// </summary>
		public static PdfPantoneColor PANTONE513
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.44f, 0.83f, 0.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 513 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 514 color.
		/// </summary>
		public static PdfPantoneColor PANTONE514
		{
			get
			{
				// 0.50 is a double literal equal to 0.5, exact in binary, unlike the float entry
				// 0.15f before it.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.15f, 0.50, 0.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 514 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 515 color.
		/// </summary>
		public static PdfPantoneColor PANTONE515
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.07f, 0.38f, 0.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 515 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 516 color.
		/// </summary>
		public static PdfPantoneColor PANTONE516
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.03f, 0.27f, 0.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 516 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 517 color.
		/// </summary>
		public static PdfPantoneColor PANTONE517
		{
			get
			{
				// Only the second entry, 0.18f, is nonzero, so at full tint a single output
				// carries the color.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.18f, 0.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 517 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5115 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5115
		{
			get
			{
				// 0.75 is written as a double and is exact in binary, unlike the float 0.70f in
				// the third position.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.75, 1.0, 0.70f, 0.15f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5115 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5125 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5125
		{
			get
			{
				// 0.65f, 0.86f and 0.49f are widened, and the last 0.0 keeps the fourth output at
				// zero at full tint.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.65f, 0.86f, 0.49f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5125 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5135 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5135
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.47f, 0.64f, 0.28f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5135 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5145 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5145
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.30f, 0.44f, 0.13f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5145 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5155 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5155
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.17f, 0.29f, 0.08f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5155 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5165 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5165
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.08f, 0.17f, 0.05f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5165 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 5175 color.
		/// </summary>
		public static PdfPantoneColor PANTONE5175
		{
			get
			{
				// 0.1f here is stored as 0.10000000149011612 after widening, matching other 0.1f
				// entries.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.05f, 0.1f, 0.03f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 5175 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 518 color.
		/// </summary>
		public static PdfPantoneColor PANTONE518
		{
			get
			{
				// 0.25 is a double literal; it and 1.0 are the exact entries, while 0.70f and
				// 0.55f are rounded.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.70f, 1.0, 0.55f, 0.25 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 518 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 519 color.
		/// </summary>
		public static PdfPantoneColor PANTONE519
		{
			get
			{
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.67f, 1.0, 0.30f, 0.10f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 519 CVC", TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Gets PANTONE 520 color.
		/// </summary>
		public static PdfPantoneColor PANTONE520
		{
			get
			{
				// 0.64f and 0.12f are rounded floats; 1.0 and 0.0 are exact doubles.
				var tintTransform = new PdfFunctions.PdfExponentialFunction(true) { C1 = new[] { 0.64f, 1.0, 0.12f, 0.0 } };
				// This getter follows the same pattern as the others; a new color needs only
				// another property with its own name and four C1 values.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "Pantone 520 CVC", TintTransform = tintTransform });
			}
		}
        #endregion
    }
}
