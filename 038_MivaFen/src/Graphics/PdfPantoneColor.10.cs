/*
 * Supplies a catalogue of named spot colours as static read-only properties of PdfPantoneColor.
 * Every getter follows the same three steps. It builds a PdfExponentialFunction whose C1 holds
 * four output components, each between 0 and 1. It makes that function the TintTransform of a new
 * PdfSeparationColorSpace, whose Colorant name is looked up in StringResources by a numeric id. It
 * then hands that space to the PdfPantoneColor constructor. The getters share no state: each read
 * allocates fresh objects and repeats the name lookup, so reading a property in a loop repeats
 * that work every time and yields a distinct instance each time.
 */
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// PANTONE5743 opens a run of seven properties, 5743 through 5803, in which every non-zero
		/// C1 entry shrinks from one property to the next, so each later colour is lighter at full
		/// tint than the one before; the second entry stays 0 across the whole run.
		/// </summary>
		public static PdfPantoneColor PANTONE5743
		{
			get
			{
				// The constructor flag is true in every getter of this catalogue; keep it the same
				// when adding a colour so the new entry builds its function the way all the others
				// do.
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// In a PDF Type 2 exponential function, C1 is the output at tint 1.0, and the
				// output moves from C0 toward C1 as the tint rises from 0. The four entries must
				// match the component count of the alternate colour space the separation is drawn
				// through. The f suffix makes these float literals that widen to double, so 0.33f
				// is stored as roughly 0.3300000131 rather than exactly 0.33.
				tint.C1 = new double[] { 0.33f, 0, 0.85f, 0.82f };

				// The object initializer fills Colorant and TintTransform on a freshly made space,
				// so no two reads of this property share a colour-space instance.
				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56781),
					TintTransform = tint
				};
				// A new PdfPantoneColor is built on each call, so two reads of PANTONE5743 are
				// never the same reference, and changing one does not affect the other.
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Same construction as PANTONE5743, with a distinct name id and a lighter C1 vector.
		/// </summary>
		public static PdfPantoneColor PANTONE5753
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// 0.25 has no f suffix, so it is a double literal and exact, while 0.81f and 0.67f
				// keep their float rounding after widening; entries in one array are therefore not
				// rounded alike.
				tint.C1 = new double[] { 0.25, 0, 0.81f, 0.67f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56810),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// With C0 at zero and an exponent of 1, the output is C1 scaled by the tint; for this
		/// colour a tint of 0.5 would give about {0.08, 0, 0.37, 0.285}.
		/// </summary>
		public static PdfPantoneColor PANTONE5763
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// The second component is 0 here, as in every colour of the 57xx and 58xx runs
				// before PANTONE5825.
				tint.C1 = new double[] { 0.16f, 0, 0.74f, 0.57f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56839),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// The name id passed to StringResources differs for every property; copying a getter
		/// without changing it would give two colours the same Colorant name.
		/// </summary>
		public static PdfPantoneColor PANTONE5773
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.09f, 0, 0.43f, 0.38f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56868),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Only the C1 values and the name id vary from one getter to the next; the construction
		/// steps are identical.
		/// </summary>
		public static PdfPantoneColor PANTONE5783
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.06f, 0, 0.28f, 0.27f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56897),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// 0.040f equals 0.04f; the trailing zero changes nothing.
		/// </summary>
		public static PdfPantoneColor PANTONE5793
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.040f, 0, 0.21f, 0.18f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56926),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Last and lightest of the 5743–5803 run: every entry is at or below 0.12.
		/// </summary>
		public static PdfPantoneColor PANTONE5803
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// Writing 0f instead of 0 makes no difference, since both widen to 0.0 in the
				// double array.
				tint.C1 = new double[] { 0.02f, 0f, 0.12f, 0.11f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56955),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE5747 opens a second run of seven, 5747 through 5807, whose entries also fall
		/// steadily from one property to the next; here the third entry reaches the full value 1.
		/// </summary>
		public static PdfPantoneColor PANTONE5747
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// The integer literals 0 and 1 convert implicitly to double, so a third entry of 1
				// is exactly 1.0, the top of the component range.
				tint.C1 = new double[] { 0.32f, 0, 1, 0.79f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(56984),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Second in the 5747 run: every entry is below that of PANTONE5747.
		/// </summary>
		public static PdfPantoneColor PANTONE5757
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.27f, 0, 0.95f, 0.55f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57013),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// At tint 0.5, with C0 at zero and exponent 1, this C1 would produce about {0.075, 0,
		/// 0.34, 0.195}.
		/// </summary>
		public static PdfPantoneColor PANTONE5767
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.15f, 0, 0.68f, 0.39f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57042),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Each getter makes its own PdfExponentialFunction, so changing C1 on a returned colour's
		/// function leaves later reads of this property unchanged.
		/// </summary>
		public static PdfPantoneColor PANTONE5777
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.10f, 0, 0.49f, 0.28f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57071),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Fourth entry 0.13, down from 0.28 in PANTONE5777, in line with the falling run.
		/// </summary>
		public static PdfPantoneColor PANTONE5787
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.07f, 0, 0.31f, 0.13f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57100),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Every read runs the StringResources lookup again; a caller that needs the colour often
		/// can hold the returned instance instead.
		/// </summary>
		public static PdfPantoneColor PANTONE5797
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.05f, 0, 0.24f, 0.09f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57129),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Last of the 5747 run; its fourth entry, 0.03, is the smallest in that run.
		/// </summary>
		public static PdfPantoneColor PANTONE5807
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.02f, 0, 0.14f, 0.03f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57158),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE581 starts a run of seven, 581 through 587, which differs from the two before it:
		/// the first entry rises from 0.02 to 0.23 at PANTONE583 and then falls again, so the
		/// values are not ordered from one property to the next.
		/// </summary>
		public static PdfPantoneColor PANTONE581
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// The third entry stays at the full value 1 for 581, 582 and 583, while the fourth
				// falls from 0.72 to 0.17.
				tint.C1 = new double[] { 0.02f, 0, 1, 0.72f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57187),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE582
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.13f, 0, 1, 0.46f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57214),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// The first entry, 0.23, is the largest in the 581–587 run.
		/// </summary>
		public static PdfPantoneColor PANTONE583
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.23f, 0, 1, 0.17f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57241),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// From here on in this run the third entry drops below 1, from 0.79 here to 0.4 in
		/// PANTONE587.
		/// </summary>
		public static PdfPantoneColor PANTONE584
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.12f, 0, 0.79f, 0.06f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57268),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE585
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.11f, 0, 0.66f, 0.02f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57295),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE586 and PANTONE587 have a fourth entry of 0, so at full tint only the first and
		/// third components are non-zero.
		/// </summary>
		public static PdfPantoneColor PANTONE586
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.09f, 0, 0.53f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57322),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE587
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.05f, 0, 0.4f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57349),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE5815 opens the run 5815 through 5875, in which the first entry is 0 in every
		/// colour, unlike the runs above.
		/// </summary>
		public static PdfPantoneColor PANTONE5815
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.91f, 0.79f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57376),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE5825
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// The second entry, 0.02, is non-zero for 5825 and 5835, and 0.01 for 5845.
				tint.C1 = new double[] { 0, 0.02f, 0.87f, 0.59f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57405),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE5835
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.02f, 0.67f, 0.40f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57434),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE5845
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.01f, 0.47f, 0.30f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57463),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// From PANTONE5855 onward in this run, both of the first two entries are 0.
		/// </summary>
		public static PdfPantoneColor PANTONE5855
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.31f, 0.18f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57492),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE5865
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// The third entry, 0.25, is a plain double literal; the neighbouring values are
				// float literals.
				tint.C1 = new double[] { 0, 0, 0.25, 0.13f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57521),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// The third entry, 0.26, is slightly above the 0.25 of PANTONE5865, so this run is not
		/// ordered by value either.
		/// </summary>
		public static PdfPantoneColor PANTONE5875
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.26f, 0.11f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57550),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE600 opens the run 600 through 620. Its first entry is always 0, and for 600, 601
		/// and 602 only the third entry is non-zero.
		/// </summary>
		public static PdfPantoneColor PANTONE600
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.29f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57579),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE601
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// At tint 0.5, with C0 at zero and exponent 1, this would give {0, 0, 0.2, 0}.
				tint.C1 = new double[] { 0, 0, 0.4f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57606),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE602
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// 0.50 is a double literal and exact, unlike the float literals in the
				// neighbouring getters.
				tint.C1 = new double[] { 0, 0, 0.50, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57633),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// A small fourth entry, 0.01, appears here and grows to 0.03 in PANTONE604.
		/// </summary>
		public static PdfPantoneColor PANTONE603
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.69f, 0.01f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57660),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE604
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.88f, 0.03f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57687),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE605 and PANTONE606 push the third entry to the full 1 and add a non-zero second
		/// entry.
		/// </summary>
		public static PdfPantoneColor PANTONE605
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.02f, 1, 0.07f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57714),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE606
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.04f, 1, 0.12f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57741),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// The values step down again after PANTONE606: 607 through 610 have a third entry from
		/// 0.18 to 0.58.
		/// </summary>
		public static PdfPantoneColor PANTONE607
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.18f, 0.01f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57768),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE608
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.32f, 0.02f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57795),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE609
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.46f, 0.04f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57822),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE610
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.58f, 0.06f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57849),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Third entry 0.92 with a fourth of 0.11, heading toward the full third entry of
		/// PANTONE612 and PANTONE613.
		/// </summary>
		public static PdfPantoneColor PANTONE611
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.01f, 0.92f, 0.11f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57876),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE612
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.02f, 1, 0.20f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57903),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE613
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.04f, 1, 0.30f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57930),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// After PANTONE613 the third entry drops back to 0.20 and climbs again through PANTONE620.
		/// </summary>
		public static PdfPantoneColor PANTONE614
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0, 0.20f, 0.04f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57957),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE615
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.01f, 0.27f, 0.06f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(57984),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE616
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.02f, 0.35f, 0.09f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58011),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE617
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// 0.020f equals 0.02f; the extra digit does not change the stored value.
				tint.C1 = new double[] { 0, 0.020f, 0.48f, 0.17f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58038),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE618
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.03f, 0.87f, 0.30f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58065),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE619 and PANTONE620 hold the third entry at 1, with the fourth rising from 0.43 to
		/// 0.53.
		/// </summary>
		public static PdfPantoneColor PANTONE619
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.04f, 1, 0.43f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58092),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE620
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0, 0.05f, 1, 0.53f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58119),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE621 opens the final run, 621 through 631, where the second entry is 0 in every
		/// colour and the first entry is non-zero again.
		/// </summary>
		public static PdfPantoneColor PANTONE621
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// The first entry rises from 0.13 here to 0.9 in PANTONE627, while the third and
				// fourth entries grow beside it.
				tint.C1 = new double[] { 0.13f, 0, 0.10f, 0.02f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58146),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE622
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.24f, 0, 0.19f, 0.04f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58173),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE623
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.32f, 0, 0.24f, 0.10f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58200),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE624
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.44f, 0, 0.35f, 0.20f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58227),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE625
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.56f, 0, 0.44f, 0.33f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58254),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// With C0 at zero and exponent 1, a tint of 0.25 would give about {0.19, 0, 0.16, 0.155}.
		/// </summary>
		public static PdfPantoneColor PANTONE626
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.76f, 0, 0.64f, 0.62f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58281),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE627
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				// 0.9f is the largest first entry in this catalogue; it still lies within the
				// range 0 to 1.
				tint.C1 = new double[] { 0.9f, 0, 0.75f, 0.83f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58308),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// PANTONE628 through PANTONE630 have a fourth entry of 0 and only small third entries,
		/// from 0.06 to 0.11.
		/// </summary>
		public static PdfPantoneColor PANTONE628
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.19f, 0, 0.06f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58335),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE629
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.34f, 0, 0.09f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58362),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		public static PdfPantoneColor PANTONE630
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.47f, 0, 0.11f, 0 };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58389),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}

		/// <summary>
		/// Last property of the catalogue. Its fourth entry, 0.020f, is a float literal equal to
		/// 0.02f, and it follows the same three construction steps as every getter above.
		/// </summary>
		public static PdfPantoneColor PANTONE631
		{
			get
			{
				PdfExponentialFunction tint = new PdfExponentialFunction(true);
				tint.C1 = new double[] { 0.67f, 0, 0.12f, 0.020f };

				PdfSeparationColorSpace separation = new PdfSeparationColorSpace()
				{
					Colorant = StringResources.GetString(58416),
					TintTransform = tint
				};
				return new PdfPantoneColor(separation);
			}
		}
	}
}
