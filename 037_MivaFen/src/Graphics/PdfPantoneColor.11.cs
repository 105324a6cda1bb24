/*
 * Supplies named spot colours as static properties of PdfPantoneColor, one property per number
 * from PANTONE 632 C through PANTONE 691 C with no gaps. Every getter follows the same path. It
 * builds a new exponential function and sets its C1 array to four fixed values. It then puts that
 * function and the colorant name into a new PdfSeparationColorSpace and wraps that space in a new
 * PdfPantoneColor. Nothing is cached or shared between properties, so reads may happen in any
 * order and each read allocates fresh objects.
 */
using MivaFen.ColorProfiles;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents pantone color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// PANTONE 632 C yields 0.92, 0.00, 0.15, 0.05 at full tint, and its third entry is one of
		/// the few nonzero ones here.
		/// </summary>
		public static PdfPantoneColor PANTONE632
		{
			get
			{
				// A new function object is made on every read, so a caller that edits this
				// transform through a returned colour changes only that instance and never a later
				// read.
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// An exponential function of the PDF kind outputs C0 + t^N·(C1 − C0), so at tint 1
				// the result equals C1 whatever C0 and N are. The entries are float literals
				// widened to double, so each holds the double nearest the float value, not the
				// nearest double to the decimal.
				tintTransform.C1 = new double[] { 0.92f, 0.00f, 0.15f, 0.05f };
				// The separation space pairs the ink name with the transform, and the name string
				// is written exactly as given. Changing its spelling or spacing changes which
				// separation the colour names.
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 632 C",
					TintTransform = tintTransform
				};
				// The result is a distinct instance on every call, so two reads of the same
				// property are never the same reference.
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 633 C pairs a full first entry with 0.10 third and 0.25 fourth, giving 1.00,
		/// 0.00, 0.10, 0.25 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE633
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.00f, 0.10f, 0.25f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 633 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 634 C differs from 633 in two places: its third entry drops from 0.10 to 0.09
		/// and its fourth rises from 0.25 to 0.40.
		/// </summary>
		public static PdfPantoneColor PANTONE634
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.00f, 0.09f, 0.40f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 634 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 635 C starts a run through 638 whose second and fourth entries are both 0.00,
		/// while the first climbs 0.32, 0.45, 0.55, 0.83.
		/// </summary>
		public static PdfPantoneColor PANTONE635
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.32f, 0.00f, 0.08f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 635 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 636 C yields 0.45, 0.00, 0.09, 0.00 and differs from 637 only in its first
		/// entry.
		/// </summary>
		public static PdfPantoneColor PANTONE636
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.45f, 0.00f, 0.09f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 636 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 637 C keeps 636's third entry of 0.09 and raises the first from 0.45 to 0.55.
		/// </summary>
		public static PdfPantoneColor PANTONE637
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.55f, 0.00f, 0.09f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 637 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 638 C closes that run with first 0.83 and third 0.10.
		/// </summary>
		public static PdfPantoneColor PANTONE638
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.83f, 0.00f, 0.10f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 638 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 639 C returns to a full first entry, with second 0.00 and small third and fourth
		/// entries of 0.05 each.
		/// </summary>
		public static PdfPantoneColor PANTONE639
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.00f, 0.05f, 0.05f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 639 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 640 C is the first entry here whose third value is 0.00, and it stays 0.00
		/// through PANTONE 690 C.
		/// </summary>
		public static PdfPantoneColor PANTONE640
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.00f, 0.00f, 0.22f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 640 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 641 C is the first entry with a nonzero second value (0.04). From here through
		/// 691, every second entry is above zero.
		/// </summary>
		public static PdfPantoneColor PANTONE641
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.04f, 0.00f, 0.30f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 641 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 642 C starts a ramp through 646 where the first, second and fourth entries rise
		/// together, with the first going 0.16, 0.25, 0.42, 0.55, 0.65.
		/// </summary>
		public static PdfPantoneColor PANTONE642
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.16f, 0.04f, 0.00f, 0.02f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 642 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 643 C is the ramp's second step, yielding 0.25, 0.07, 0.00, 0.04 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE643
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.25f, 0.07f, 0.00f, 0.04f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 643 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 644 C raises the second entry to 0.15 and the fourth to 0.06, with the first at
		/// 0.42.
		/// </summary>
		public static PdfPantoneColor PANTONE644
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.42f, 0.15f, 0.00f, 0.06f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 644 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 645 C yields 0.55, 0.24, 0.00, 0.09, and its first entry matches 637's and
		/// 659's.
		/// </summary>
		public static PdfPantoneColor PANTONE645
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.55f, 0.24f, 0.00f, 0.09f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 645 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 646 C ends the ramp at 0.65, 0.30, 0.00, 0.11, and its first entry matches
		/// 668's.
		/// </summary>
		public static PdfPantoneColor PANTONE646
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.65f, 0.30f, 0.00f, 0.11f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 646 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 647 C returns to a full first entry, with second 0.56 and fourth 0.23.
		/// </summary>
		public static PdfPantoneColor PANTONE647
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.56f, 0.00f, 0.23f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 647 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 648 C yields 1.00, 0.62, 0.00, 0.52. It has the same second entry as 653 and the
		/// same fourth entry as 655.
		/// </summary>
		public static PdfPantoneColor PANTONE648
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.62f, 0.00f, 0.52f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 648 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 649 C starts a ramp through 652 at its smallest values: 0.10, 0.04, 0.00, 0.01.
		/// </summary>
		public static PdfPantoneColor PANTONE649
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.10f, 0.04f, 0.00f, 0.01f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 649 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 650 C steps the ramp to 0.24, 0.09, 0.00, 0.02.
		/// </summary>
		public static PdfPantoneColor PANTONE650
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.24f, 0.09f, 0.00f, 0.02f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 650 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 651 C steps the ramp to 0.38, 0.18, 0.00, 0.06.
		/// </summary>
		public static PdfPantoneColor PANTONE651
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.38f, 0.18f, 0.00f, 0.06f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 651 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 652 C ends the ramp at 0.50, 0.25, 0.00, 0.10, so its second entry is exactly
		/// half its first.
		/// </summary>
		public static PdfPantoneColor PANTONE652
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.50f, 0.25f, 0.00f, 0.10f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 652 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 653 C differs from 648 only in its fourth entry, 0.20 against 0.52.
		/// </summary>
		public static PdfPantoneColor PANTONE653
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.62f, 0.00f, 0.20f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 653 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 654 C yields 1.00, 0.67, 0.00, 0.38 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE654
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.67f, 0.00f, 0.38f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 654 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 655 C has the same fourth entry as 648 (0.52) and a second entry 0.06 higher
		/// (0.68 against 0.62).
		/// </summary>
		public static PdfPantoneColor PANTONE655
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.68f, 0.00f, 0.52f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 655 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 656 C starts a run through 660 whose fourth entry is 0.00, while the first
		/// climbs 0.14, 0.24, 0.30, 0.55, 0.90.
		/// </summary>
		public static PdfPantoneColor PANTONE656
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.14f, 0.03f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 656 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 657 C has the same first entry as 650 (0.24), but its fourth entry is 0.00
		/// instead of 0.02.
		/// </summary>
		public static PdfPantoneColor PANTONE657
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.24f, 0.07f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 657 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 658 C yields 0.30, 0.15, 0.00, 0.00, so its second entry is half its first.
		/// </summary>
		public static PdfPantoneColor PANTONE658
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.30f, 0.15f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 658 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 659 C yields 0.55, 0.30, 0.00, 0.00 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE659
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.55f, 0.30f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 659 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 660 C has first entry 0.90, the largest first entry of any colour here whose
		/// fourth entry is 0.00.
		/// </summary>
		public static PdfPantoneColor PANTONE660
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.90f, 0.57f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 660 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 661 C is full in the first entry, with second 0.69 and fourth 0.09.
		/// </summary>
		public static PdfPantoneColor PANTONE661
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.69f, 0.00f, 0.09f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 661 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 662 C has second entry 0.71, the highest among the colours here whose first
		/// entry is 1.00.
		/// </summary>
		public static PdfPantoneColor PANTONE662
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1.00f, 0.71f, 0.00f, 0.18f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 662 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 663 C starts a run through 669 where the first and second entries stay close:
		/// 0.07 and 0.06 here.
		/// </summary>
		public static PdfPantoneColor PANTONE663
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.07f, 0.06f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 663 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 664 C yields 0.11, 0.09, 0.00, 0.00, and its fourth entry is still zero.
		/// </summary>
		public static PdfPantoneColor PANTONE664
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.11f, 0.09f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 664 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 665 C yields 0.20, 0.17, 0.00, 0.02, the first colour in its run with a nonzero
		/// fourth entry.
		/// </summary>
		public static PdfPantoneColor PANTONE665
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.20f, 0.17f, 0.00f, 0.02f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 665 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 666 C yields 0.31, 0.30, 0.00, 0.07, so its first and second entries are 0.01
		/// apart.
		/// </summary>
		public static PdfPantoneColor PANTONE666
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.31f, 0.30f, 0.00f, 0.07f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 666 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 667 C yields 0.52, 0.49, 0.00, 0.14 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE667
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.52f, 0.49f, 0.00f, 0.14f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 667 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 668 C yields 0.65, 0.64, 0.00, 0.30 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE668
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.65f, 0.64f, 0.00f, 0.30f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 668 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 669 C yields 0.76, 0.78, 0.00, 0.47, the only colour in its run whose second
		/// entry exceeds its first.
		/// </summary>
		public static PdfPantoneColor PANTONE669
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.76f, 0.78f, 0.00f, 0.47f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 669 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 670 C has a first entry of 0.00. It starts a run through 674 where the fourth
		/// entry stays 0.00 and the second climbs 0.13, 0.20, 0.34, 0.49, 0.67.
		/// </summary>
		public static PdfPantoneColor PANTONE670
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.00f, 0.13f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 670 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 671 C yields 0.01, 0.20, 0.00, 0.00 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE671
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.01f, 0.20f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 671 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 672 C yields 0.03, 0.34, 0.00, 0.00 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE672
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.03f, 0.34f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 672 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 673 C yields 0.06, 0.49, 0.00, 0.00 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE673
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.06f, 0.49f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 673 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 674 C yields 0.09, 0.67, 0.00, 0.00, the last colour of its zero-fourth run.
		/// </summary>
		public static PdfPantoneColor PANTONE674
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.09f, 0.67f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 674 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 675 C is the first colour here with a full second entry (1.00), paired with
		/// first 0.17 and fourth 0.03.
		/// </summary>
		public static PdfPantoneColor PANTONE675
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.17f, 1.00f, 0.00f, 0.03f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 675 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 676 C keeps the full second entry, lowers the first to 0.06 and raises the
		/// fourth to 0.22.
		/// </summary>
		public static PdfPantoneColor PANTONE676
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.06f, 1.00f, 0.00f, 0.22f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 676 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 677 C starts a run through 683 at 0.02, 0.13, 0.00, 0.00, with the second entry
		/// rising at each step.
		/// </summary>
		public static PdfPantoneColor PANTONE677
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.02f, 0.13f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 677 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 678 C yields 0.03, 0.21, 0.00, 0.00 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE678
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.03f, 0.21f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 678 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 679 C yields 0.05, 0.27, 0.00, 0.00, the last colour of its run with a zero
		/// fourth entry.
		/// </summary>
		public static PdfPantoneColor PANTONE679
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.05f, 0.27f, 0.00f, 0.00f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 679 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 680 C yields 0.10, 0.43, 0.00, 0.02 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE680
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.10f, 0.43f, 0.00f, 0.02f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 680 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 681 C yields 0.21, 0.61, 0.00, 0.04 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE681
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.21f, 0.61f, 0.00f, 0.04f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 681 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 682 C yields 0.25, 0.79, 0.00, 0.12 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE682
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.25f, 0.79f, 0.00f, 0.12f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 682 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 683 C yields 0.11, 1.00, 0.00, 0.43, the third colour here with a full second
		/// entry.
		/// </summary>
		public static PdfPantoneColor PANTONE683
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.11f, 1.00f, 0.00f, 0.43f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 683 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 684 C has a first entry of 0.00. It starts a run through 686 where the second
		/// goes 0.17, 0.25, 0.30 and the fourth goes 0.02, 0.03, 0.05.
		/// </summary>
		public static PdfPantoneColor PANTONE684
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.00f, 0.17f, 0.00f, 0.02f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 684 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 685 C yields 0.00, 0.25, 0.00, 0.03 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE685
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.00f, 0.25f, 0.00f, 0.03f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 685 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 686 C yields 0.00, 0.30, 0.00, 0.05 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE686
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.00f, 0.30f, 0.00f, 0.05f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 686 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 687 C starts a run through 689 where the second and fourth entries rise
		/// together: 0.44 and 0.12 here.
		/// </summary>
		public static PdfPantoneColor PANTONE687
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.02f, 0.44f, 0.00f, 0.12f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 687 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 688 C yields 0.05, 0.57, 0.00, 0.19 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE688
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.05f, 0.57f, 0.00f, 0.19f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 688 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 689 C yields 0.07, 0.77, 0.00, 0.34 at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE689
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.07f, 0.77f, 0.00f, 0.34f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 689 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 690 C yields 0.00, 0.97, 0.00, 0.59. Its fourth entry of 0.59 is the largest of
		/// any colour here.
		/// </summary>
		public static PdfPantoneColor PANTONE690
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.00f, 0.97f, 0.00f, 0.59f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 690 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE 691 C is the last colour here, and its third entry (0.08) is nonzero again after
		/// staying 0.00 from 640 through 690.
		/// </summary>
		public static PdfPantoneColor PANTONE691
		{
			get
			{
				var tintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.00f, 0.15f, 0.08f, 0.01f };
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace()
				{
					Colorant = @"PANTONE 691 C",
					TintTransform = tintTransform
				};
				return new PdfPantoneColor(colorSpace);
			}
		}
	}
}
