/*
 * Builds a series of named spot colours as static read-only properties. Each property number from
 * 7420 to 7480 matches the number in its colorant string. Each getter creates a
 * PdfExponentialFunction and sets its C1 array to four output values. It then places that function
 * as the TintTransform of a new PdfSeparationColorSpace together with the colorant name, and wraps
 * the space in a new PdfPantoneColor. Nothing is cached or shared between properties or between
 * reads. Under the PDF Type 2 exponential function rule, output = C0 + t^N × (C1 − C0), so a tint
 * of 1.0 always yields exactly C1 whatever C0 and N are.
 */
using MivaFen.Objects;
using MivaFen.Resources;
using MivaFen.Security;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides Pantone color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		#region PANTONE7420

		/// <summary>
		/// Each read runs this getter anew, so two reads give two separate PdfPantoneColor objects,
		/// each with its own colour space and function; keep the result if one instance must be
		/// reused.
		/// </summary>
		public static PdfPantoneColor PANTONE7420
		{
			get
			{
				// Every property in this file passes the same constructor flag, true; a colour
				// added to the set should pass the same value to match its neighbours.
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Float literals widen to double, so 0.8f is stored as about 0.800000011920929 and
				// 0.42f as about 0.419999986886978 rather than the exact decimals, while the
				// integer 0 becomes exactly 0.0.
				function.C1 = new double[] { 0, 0.8f, 0.42f, 0.2f };

				// The object initializer sets both Colorant and TintTransform on the space before
				// the PdfPantoneColor constructor receives it, so the colour never sees a
				// half-built space.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7420 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7421

		public static PdfPantoneColor PANTONE7421
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The integer 1 converts to exactly 1.0, whereas 0.3f widens to about
				// 0.300000011920929.
				function.C1 = new double[] { 0, 1, 0.3f, 0.61f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7421 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7422

		public static PdfPantoneColor PANTONE7422
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// At a tint of 1.0 the function returns C1, here about 0.09, about 0.05, then 0.0
				// and 0.0.
				function.C1 = new double[] { 0, 0.09f, 0.05f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7422 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7423

		public static PdfPantoneColor PANTONE7423
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Only the second and third entries are nonzero, so at full tint the first and
				// fourth outputs are exactly 0.0.
				function.C1 = new double[] { 0, 0.55f, 0.23f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7423 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7424

		public static PdfPantoneColor PANTONE7424
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.75f is exactly representable in binary and widens to exactly 0.75, unlike the
				// 0.3f beside it.
				function.C1 = new double[] { 0, 0.75f, 0.3f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7424 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7425

		public static PdfPantoneColor PANTONE7425
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Every C1 array in this file has four entries; keeping that length gives every
				// tint transform the same number of outputs.
				function.C1 = new double[] { 0, 0.9f, 0.3f, 0.07f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7425 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7426

		public static PdfPantoneColor PANTONE7426
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.45f and 0.18f bring float rounding into the double array; a double literal
				// such as 0.45 would store a slightly different value.
				function.C1 = new double[] { 0, 1, 0.45f, 0.18f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7426 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7427

		public static PdfPantoneColor PANTONE7427
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The array is built fresh on every read, so changing C1 on one returned colour
				// leaves later reads of this property unaffected.
				function.C1 = new double[] { 0, 1, 0.65f, 0.28f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7427 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7428

		public static PdfPantoneColor PANTONE7428
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// With an exponent of 1, a tint of 0.5 would give C0 + 0.5 × (C1 − C0), the point
				// halfway between C0 and these entries.
				function.C1 = new double[] { 0, 0.8f, 0.45f, 0.55f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7428 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7429

		public static PdfPantoneColor PANTONE7429
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The array mixes int and float literals, and each converts implicitly to double
				// because new double[] fixes the element type.
				function.C1 = new double[] { 0, 0.18f, 0.03f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7429 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7430

		public static PdfPantoneColor PANTONE7430
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This array begins with a nonzero value, 0.02f, and ends in two exact zeros.
				function.C1 = new double[] { 0.02f, 0.31f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7430 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7431

		/// <summary>
		/// Being static and get-only, the property is read through the type, as
		/// PdfPantoneColor.PANTONE7431, and cannot be assigned.
		/// </summary>
		public static PdfPantoneColor PANTONE7431
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// At full tint the outputs are 0.0 and then about 0.38, 0.02 and 0.05, each
				// nonzero one carrying float rounding.
				function.C1 = new double[] { 0, 0.38f, 0.02f, 0.05f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7431 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7432

		public static PdfPantoneColor PANTONE7432
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.1f widens to about 0.100000001490116, so an exact equality test against the
				// double 0.1 on the read-back value would not match.
				function.C1 = new double[] { 0, 0.55f, 0.03f, 0.1f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7432 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7433

		public static PdfPantoneColor PANTONE7433
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.75f is exact in binary, and the two 0.15f entries widen to the same double.
				function.C1 = new double[] { 0, 0.75f, 0.15f, 0.15f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7433 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7434

		public static PdfPantoneColor PANTONE7434
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.8f and 0.2f widen to about 0.800000011920929 and 0.200000002980232.
				function.C1 = new double[] { 0, 0.8f, 0.15f, 0.2f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7434 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7435

		public static PdfPantoneColor PANTONE7435
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The exact 1 in the second position yields an output of exactly 1.0 at full tint.
				function.C1 = new double[] { 0, 1, 0.1f, 0.35f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7435 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7436

		public static PdfPantoneColor PANTONE7436
		{
			// Each read allocates three objects: the function, the colour space and the colour
			// that wraps them.
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Small values such as 0.03f and 0.08f also widen with float rounding rather than
				// as exact decimals.
				function.C1 = new double[] { 0.03f, 0.08f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7436 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7437

		public static PdfPantoneColor PANTONE7437
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Two nonzero entries are followed by two exact zeros, so at tint 1.0 the last two
				// outputs are 0.0.
				function.C1 = new double[] { 0.06f, 0.2f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7437 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7438

		public static PdfPantoneColor PANTONE7438
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Compared with 7437, both nonzero entries are larger: 0.15f against 0.06f, and
				// 0.35f against 0.2f.
				function.C1 = new double[] { 0.15f, 0.35f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7438 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7439

		public static PdfPantoneColor PANTONE7439
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The second entry, 0.35f, matches the one in 7438, so the two colours give the
				// same second output at full tint.
				function.C1 = new double[] { 0.2f, 0.35f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7439 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7440

		public static PdfPantoneColor PANTONE7440
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.4f widens to about 0.400000005960464; the two trailing zeros stay exact.
				function.C1 = new double[] { 0.3f, 0.4f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7440 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7441

		public static PdfPantoneColor PANTONE7441
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.36f and 0.5f are the only nonzero entries, and 0.5f is exact in binary.
				function.C1 = new double[] { 0.36f, 0.5f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7441 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7442

		public static PdfPantoneColor PANTONE7442
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.5f converts exactly while 0.7f carries float rounding into the double.
				function.C1 = new double[] { 0.5f, 0.7f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7442 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7443

		public static PdfPantoneColor PANTONE7443
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Both nonzero entries are below 0.1, and the last two are exactly 0.0.
				function.C1 = new double[] { 0.06f, 0.05f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7443 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7444

		public static PdfPantoneColor PANTONE7444
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.2f becomes about 0.200000002980232 once widened to double.
				function.C1 = new double[] { 0.2f, 0.17f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7444 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7445

		public static PdfPantoneColor PANTONE7445
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// A nonzero fourth entry, 0.03f, sets this array apart from its zero-ending
				// neighbours.
				function.C1 = new double[] { 0.3f, 0.2f, 0, 0.03f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7445 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7446

		public static PdfPantoneColor PANTONE7446
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Both the Colorant string and the property name carry the number 7446; keep them
				// paired when editing.
				function.C1 = new double[] { 0.43f, 0.38f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7446 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7447

		public static PdfPantoneColor PANTONE7447
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// With three nonzero entries, at full tint only the third output is exactly 0.0.
				function.C1 = new double[] { 0.6f, 0.58f, 0, 0.19f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7447 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7448

		public static PdfPantoneColor PANTONE7448
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.55f in the fourth position is the largest entry in this array.
				function.C1 = new double[] { 0.32f, 0.42f, 0, 0.55f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7448 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7449

		public static PdfPantoneColor PANTONE7449
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The exact 1 gives an output of exactly 1.0 at full tint, while the other three
				// entries carry float rounding.
				function.C1 = new double[] { 0.72f, 1, 0.77f, 0.4f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7449 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7450

		public static PdfPantoneColor PANTONE7450
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.1f widens to about 0.100000001490116, not to the double 0.1.
				function.C1 = new double[] { 0.2f, 0.1f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7450 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7451

		public static PdfPantoneColor PANTONE7451
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The two zeros at the end convert exactly, so those outputs are 0.0 at tint 1.0.
				function.C1 = new double[] { 0.4f, 0.21f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7451 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7452

		public static PdfPantoneColor PANTONE7452
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.5f is exact; 0.32f is not.
				function.C1 = new double[] { 0.5f, 0.32f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7452 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7453

		public static PdfPantoneColor PANTONE7453
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This array shares its first entry, 0.5f, with 7452 and differs only in the
				// second, 0.26f against 0.32f.
				function.C1 = new double[] { 0.5f, 0.26f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7453 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7454

		public static PdfPantoneColor PANTONE7454
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// It also shares 0.5f with 7453 and adds a nonzero fourth entry of 0.1f.
				function.C1 = new double[] { 0.5f, 0.24f, 0, 0.1f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7454 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7455

		public static PdfPantoneColor PANTONE7455
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.8f widens to about 0.800000011920929 and 0.53f also carries float rounding.
				function.C1 = new double[] { 0.8f, 0.53f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7455 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7456

		public static PdfPantoneColor PANTONE7456
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Three nonzero entries; at full tint only the third output is exactly 0.0.
				function.C1 = new double[] { 0.55f, 0.35f, 0, 0.07f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7456 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7457

		public static PdfPantoneColor PANTONE7457
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// A zero sits in the second position, between two nonzero entries.
				function.C1 = new double[] { 0.12f, 0, 0.02f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7457 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7458

		public static PdfPantoneColor PANTONE7458
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The second entry is 0 here as well, so that output is 0.0 at full tint.
				function.C1 = new double[] { 0.4f, 0, 0.05f, 0.06f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7458 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7459

		public static PdfPantoneColor PANTONE7459
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This array keeps the same zero-second pattern as 7458, with larger values in the
				// other positions.
				function.C1 = new double[] { 0.57f, 0, 0.06f, 0.13f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7459 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7460

		public static PdfPantoneColor PANTONE7460
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The exact 1 in the first position gives exactly 1.0 at full tint, and 0.05f is
				// the only other nonzero entry.
				function.C1 = new double[] { 1, 0, 0, 0.05f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7460 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7461

		public static PdfPantoneColor PANTONE7461
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Two nonzero entries come first, followed by two exact zeros.
				function.C1 = new double[] { 0.78f, 0.28f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7461 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7462

		public static PdfPantoneColor PANTONE7462
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 1 converts to exactly 1.0 and 0.5f to exactly 0.5; only 0.1f carries rounding.
				function.C1 = new double[] { 1, 0.5f, 0, 0.1f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7462 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7463

		public static PdfPantoneColor PANTONE7463
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This array shares its first entry, 1, with 7462, and its fourth entry, 0.65f, is
				// the largest fourth value among the three arrays from 7461 to 7463.
				function.C1 = new double[] { 1, 0.43f, 0, 0.65f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7463 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7464

		public static PdfPantoneColor PANTONE7464
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.25f is exact in binary, while 0.1f widens to about 0.100000001490116.
				function.C1 = new double[] { 0.25f, 0, 0.1f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7464 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7465

		public static PdfPantoneColor PANTONE7465
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Both nonzero entries, 0.5f and 0.25f, are exact in binary, so the stored doubles
				// equal the decimals.
				function.C1 = new double[] { 0.5f, 0, 0.25f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7465 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7466

		public static PdfPantoneColor PANTONE7466
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.7f and 0.23f both carry float rounding into the doubles.
				function.C1 = new double[] { 0.7f, 0, 0.23f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7466 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7467

		public static PdfPantoneColor PANTONE7467
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.25f stays exact, while 0.95f carries rounding.
				function.C1 = new double[] { 0.95f, 0, 0.25f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7467 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7468

		public static PdfPantoneColor PANTONE7468
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The leading 1 is exact; 0.1f and 0.28f are rounded floats.
				function.C1 = new double[] { 1, 0.1f, 0, 0.28f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7468 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7469

		public static PdfPantoneColor PANTONE7469
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Same leading 1 as 7468, with 0.2f and 0.4f in the second and fourth positions.
				function.C1 = new double[] { 1, 0.2f, 0, 0.4f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7469 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7470

		public static PdfPantoneColor PANTONE7470
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.8f widens to about 0.800000011920929, and 0.15f and 0.45f also carry rounding.
				function.C1 = new double[] { 0.8f, 0.15f, 0, 0.45f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7470 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7471

		public static PdfPantoneColor PANTONE7471
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The second and fourth entries are exact zeros.
				function.C1 = new double[] { 0.28f, 0, 0.14f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7471 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7472

		public static PdfPantoneColor PANTONE7472
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.25f converts exactly and 0.52f does not.
				function.C1 = new double[] { 0.52f, 0, 0.25f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7472 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7473

		public static PdfPantoneColor PANTONE7473
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// A zero second entry and a nonzero fourth entry, 0.08f.
				function.C1 = new double[] { 0.7f, 0, 0.38f, 0.08f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7473 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7474

		public static PdfPantoneColor PANTONE7474
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.9f, 0.28f and 0.22f all widen with float rounding; the zero stays exact.
				function.C1 = new double[] { 0.9f, 0, 0.28f, 0.22f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7474 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7475

		public static PdfPantoneColor PANTONE7475
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.5f and 0.25f are exact; 0.3f becomes about 0.300000011920929.
				function.C1 = new double[] { 0.5f, 0, 0.25f, 0.3f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7475 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7476

		public static PdfPantoneColor PANTONE7476
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The leading 1 is exact, so the first output is exactly 1.0 at full tint.
				function.C1 = new double[] { 1, 0, 0.43f, 0.6f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7476 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7477

		public static PdfPantoneColor PANTONE7477
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.68f in the fourth position is the largest fourth entry from 7474 to 7477.
				function.C1 = new double[] { 0.8f, 0, 0.1f, 0.68f };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7477 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7478

		public static PdfPantoneColor PANTONE7478
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Only the first and third entries are nonzero.
				function.C1 = new double[] { 0.18f, 0, 0.14f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7478 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7479

		public static PdfPantoneColor PANTONE7479
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.5f is exact in binary; 0.55f carries rounding.
				function.C1 = new double[] { 0.55f, 0, 0.5f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7479 CV", TintTransform = function });
			}
		}

		#endregion

		#region PANTONE7480

		public static PdfPantoneColor PANTONE7480
		{
			// This last getter follows the same create-assign-wrap order as every other property
			// in the file.
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This array differs from 7479 only in its first entry, 0.6f against 0.55f.
				function.C1 = new double[] { 0.6f, 0, 0.5f, 0 };

				// The Colorant text and the property name both carry 7480, matching the pairing
				// used throughout the file.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7480 CV", TintTransform = function });
			}
		}

		#endregion
	}
}
