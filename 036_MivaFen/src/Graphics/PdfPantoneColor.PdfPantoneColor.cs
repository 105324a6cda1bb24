using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PdfPantoneColor.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Returns PdfPantone color space corresponding 9-26-0 C / Pantone 5797 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5797
		{
			// Each read builds a new function, colour space and colour, so callers never share an
			// instance. Changing one returned colour cannot affect later reads, but two reads are
			// never the same object.
			get
			{
				// The constructor argument is passed unchanged to every colour in this file.
				// Change it in one place only if that colour's function is meant to be written out
				// differently from the rest.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The four values are the process-ink mix at full tint, each in the 0 to 1 range.
				// In the usual exponential form C0 + t^N·(C1 − C0), with C0 at zero and N at one,
				// a tint of 0.5 gives 0.025, 0, 0.12, 0.045. The literals are floats widened into
				// a double array, so 0.05f is stored as roughly 0.0500000007 rather than exactly
				// 0.05.
				tintTransform.C1 = new double[] { 0.05f, 0f, 0.24f, 0.09f };

				// The Colorant string is the ink name written to the file. Output devices pick the
				// separation plate by this name, not by the property name.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "9-26-0 C", TintTransform = tintTransform });

				// The caller receives a fresh object every time. Comparing two reads by reference
				// never finds them equal.
				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-3010 C / Pantone 5807 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5807
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The process values are low across all four inks, so full tint prints as a light
				// mix. Keep all four entries, because the transform always yields four outputs.
				tintTransform.C1 = new double[] { 0.02f, 0f, 0.14f, 0.03f };

				// This colorant name differs from the one in the summary's first part only where
				// the code says so. The string here is the one that reaches the file.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-3010 C", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0116 TPX / Pantone 581 C.
		/// </summary>
		public static PdfPantoneColor PANTONE581
		{
			get
			{
				// Full tint mixes fully with the third ink and 0.72 with the fourth, and leaves
				// the second at zero. Each entry must stay within 0 to 1.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.02f, 0f, 1f, 0.72f };

				// PANTONE583 uses this same colorant name with a different mix. Consumers that
				// merge separations by name treat the two as one ink.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0116 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0115 TPX / Pantone 582 C.
		/// </summary>
		public static PdfPantoneColor PANTONE582
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The third entry is 1, so this colour's full tint drives that ink at maximum. Any
				// tint below one scales it down together with the others.
				tintTransform.C1 = new double[] { 0.13f, 0f, 1f, 0.46f };

				// The colorant name is taken from the summary text. PANTONE581 and PANTONE583 keep
				// theirs separate.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0115 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0116 TPX / Pantone 583 C.
		/// </summary>
		public static PdfPantoneColor PANTONE583
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The mix differs from PANTONE581 even though the colorant string matches. Which
				// mix a viewer shows depends on which definition it reads for that name.
				tintTransform.C1 = new double[] { 0.23f, 0f, 1f, 0.17f };

				// The colorant is shared with PANTONE581, as noted there.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0116 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding Yellow / Pantone 584 C.
		/// </summary>
		public static PdfPantoneColor PANTONE584
		{
			get
			{
				// At full tint the third ink reaches 0.79 and the fourth only 0.06.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.12f, 0f, 0.79f, 0.06f };

				// "Yellow" is also the name of a standard process ink. A separation with this name
				// is matched to that process plate rather than to a separate spot plate, and
				// PANTONE585 uses the same name.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Yellow", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding Yellow / Pantone 585 C.
		/// </summary>
		public static PdfPantoneColor PANTONE585
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// These values sit slightly below PANTONE584 in every non-zero entry. Keep that
				// step if the two are meant to read as neighbouring shades.
				tintTransform.C1 = new double[] { 0.11f, 0f, 0.66f, 0.02f };

				// The colorant name is the same as PANTONE584's, so both land on the plate chosen
				// for "Yellow".
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Yellow", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0650 TPX / Pantone 586 C.
		/// </summary>
		public static PdfPantoneColor PANTONE586
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The fourth entry is zero, so no tint of this colour adds any of the fourth ink.
				tintTransform.C1 = new double[] { 0.09f, 0f, 0.53f, 0f };

				// PANTONE603 carries this same colorant string with another mix.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0650 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0649 TPX / Pantone 587 C.
		/// </summary>
		public static PdfPantoneColor PANTONE587
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The values hold only the first and third inks. A tint of 0.5 gives 0.025 and 0.2
				// when the transform is linear.
				tintTransform.C1 = new double[] { 0.05f, 0f, 0.40f, 0f };

				// PANTONE600 and PANTONE607 share this colorant string.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0649 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1114 TPX / Pantone 5815 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5815
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The first two entries are zero. The colour is built from the third and fourth
				// inks alone.
				tintTransform.C1 = new double[] { 0f, 0f, 0.91f, 0.79f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1114 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 11-1621 TPX / Pantone 5825 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5825
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The second entry of 0.02 is the only trace of that ink, so it is easy to drop by
				// mistake when editing.
				tintTransform.C1 = new double[] { 0f, 0.02f, 0.87f, 0.59f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "11-1621 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 10-1918 TPX / Pantone 5835 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5835
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The process mix steps down from PANTONE5825 in the third and fourth entries
				// while the second stays the same.
				tintTransform.C1 = new double[] { 0f, 0.02f, 0.67f, 0.40f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "10-1918 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 9-1618 TPX / Pantone 5845 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5845
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The mix continues the series downward. The third entry falls from 0.67 in
				// PANTONE5835 to 0.47 here.
				tintTransform.C1 = new double[] { 0f, 0.01f, 0.47f, 0.30f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "9-1618 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 8-1517 TPX / Pantone 5855 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5855
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Only the third and fourth inks are non-zero.
				tintTransform.C1 = new double[] { 0f, 0f, 0.31f, 0.18f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "8-1517 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 7-1517 TPX / Pantone 5865 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5865
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This is the lightest of the 58x5 series shown. Its values are below PANTONE5855
				// in both non-zero entries.
				tintTransform.C1 = new double[] { 0f, 0f, 0.25f, 0.13f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "7-1517 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 7-1318 TPX / Pantone 5875 C.
		/// </summary>
		public static PdfPantoneColor PANTONE5875
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The third entry is slightly higher than in PANTONE5865 and the fourth slightly
				// lower, so the two are not a plain scale of each other.
				tintTransform.C1 = new double[] { 0f, 0f, 0.26f, 0.11f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "7-1318 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space 13-0649 TPX / Pantone 600.
		/// </summary>
		public static PdfPantoneColor PANTONE600
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// A single ink carries the whole colour. At tint t this gives 0.29·t of the third
				// ink if the transform is linear.
				tintTransform.C1 = new double[] { 0f, 0f, 0.29f, 0f };
				
				// The colorant string matches PANTONE587 and PANTONE607.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0649 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space 14-0756 TPX / Pantone 601 C.
		/// </summary>
		public static PdfPantoneColor PANTONE601
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This is again a single-ink mix, stronger than PANTONE600.
				tintTransform.C1 = new double[] { 0f, 0f, 0.40f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-0756 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-0755 TPX / Pantone 602 C.
		/// </summary>
		public static PdfPantoneColor PANTONE602
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Written as 0.5f, which widens to exactly 0.5 because it is a power of two.
				tintTransform.C1 = new double[] { 0f, 0f, 0.5f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-0755 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0650 TPX / Pantone 603 C.
		/// </summary>
		public static PdfPantoneColor PANTONE603
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// From here the fourth ink starts to appear, at 0.01.
				tintTransform.C1 = new double[] { 0f, 0f, 0.69f, 0.01f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0650 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1959 TPX / Pantone 604 C.
		/// </summary>
		public static PdfPantoneColor PANTONE604
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The third ink rises to 0.88 while the fourth stays small.
				tintTransform.C1 = new double[] { 0f, 0f, 0.88f, 0.03f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1959 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0753 TPX / Pantone 605 C.
		/// </summary>
		public static PdfPantoneColor PANTONE605
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The value 1.00f is written with decimals but is the same value as 1f. The third
				// ink is at maximum at full tint.
				tintTransform.C1 = new double[] { 0f, 0.02f, 1.00f, 0.07f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0753 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0855 TPX / Pantone 606 C.
		/// </summary>
		public static PdfPantoneColor PANTONE606
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This adds more of the second and fourth inks than PANTONE605.
				tintTransform.C1 = new double[] { 0f, 0.04f, 1.00f, 0.12f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0855 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0649 TPX / Pantone 607 C.
		/// </summary>
		public static PdfPantoneColor PANTONE607
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The values are low, so at full tint this is a pale colour. A tint near zero
				// gives almost no ink at all.
				tintTransform.C1 = new double[] { 0f, 0f, 0.18f, 0.01f };

				// The colorant string is shared with PANTONE587 and PANTONE600.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0649 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 11-1002 TPX / Pantone 608 C.
		/// </summary>
		public static PdfPantoneColor PANTONE608
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The third entry grows through PANTONE608, PANTONE609 and PANTONE610.
				tintTransform.C1 = new double[] { 0f, 0f, 0.32f, 0.02f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "11-1002 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0529 TPX / Pantone 609 C.
		/// </summary>
		public static PdfPantoneColor PANTONE609
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0f, 0.46f, 0.04f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0529 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0530 TPX / Pantone 610 C.
		/// </summary>
		public static PdfPantoneColor PANTONE610
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0f, 0.58f, 0.06f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0530 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0433 TPX / Pantone 611 C.
		/// </summary>
		public static PdfPantoneColor PANTONE611
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The second ink returns at 0.01 in this group.
				tintTransform.C1 = new double[] { 0f, 0.01f, 0.92f, 0.11f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0433 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-0643 TPX / Pantone 612 C.
		/// </summary>
		public static PdfPantoneColor PANTONE612
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The third entry is 1, with rising second and fourth entries through PANTONE613.
				tintTransform.C1 = new double[] { 0f, 0.02f, 1.00f, 0.20f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-0643 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 15-0851 TPX / Pantone 613 C.
		/// </summary>
		public static PdfPantoneColor PANTONE613
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0.04f, 1.00f, 0.30f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "15-0851 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 15-0751 TPX / Pantone 614 C.
		/// </summary>
		public static PdfPantoneColor PANTONE614
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This starts a new, lighter group with a low third entry.
				tintTransform.C1 = new double[] { 0f, 0f, 0.20f, 0.04f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "15-0751 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 16-0546 TPX / Pantone 615 C.
		/// </summary>
		public static PdfPantoneColor PANTONE615
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0.01f, 0.27f, 0.06f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-0546 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 16-0344 TPX / Pantone 616 C.
		/// </summary>
		public static PdfPantoneColor PANTONE616
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0.02f, 0.35f, 0.09f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-0344 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 16-0334 TPX / Pantone 617 C.
		/// </summary>
		public static PdfPantoneColor PANTONE617
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0.02f, 0.48f, 0.17f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-0334 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 16-0335 TPX / Pantone 618 C.
		/// </summary>
		public static PdfPantoneColor PANTONE618
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The third ink jumps to 0.87 here from 0.48 in PANTONE617.
				tintTransform.C1 = new double[] { 0f, 0.03f, 0.87f, 0.30f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-0335 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 17-0340 TPX / Pantone 619 C.
		/// </summary>
		public static PdfPantoneColor PANTONE619
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0f, 0.04f, 1.00f, 0.43f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "17-0340 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 17-0240 TPX / Pantone 620 C.
		/// </summary>
		public static PdfPantoneColor PANTONE620
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The fourth ink reaches 0.53, the highest in this group.
				tintTransform.C1 = new double[] { 0f, 0.05f, 1.00f, 0.53f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "17-0240 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1014 TPX / Pantone 621 C.
		/// </summary>
		public static PdfPantoneColor PANTONE621
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The first ink leads here, and the second stays at zero for the whole 62x series.
				tintTransform.C1 = new double[] { 0.13f, 0f, 0.10f, 0.02f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1014 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1013 TPX / Pantone 622 C.
		/// </summary>
		public static PdfPantoneColor PANTONE622
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.24f, 0f, 0.19f, 0.04f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1013 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1111 TPX / Pantone 623 C.
		/// </summary>
		public static PdfPantoneColor PANTONE623
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.32f, 0f, 0.24f, 0.10f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1111 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-1012 TPX / Pantone 624 C.
		/// </summary>
		public static PdfPantoneColor PANTONE624
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.44f, 0f, 0.35f, 0.20f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-1012 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-1011 TPX / Pantone 625 C.
		/// </summary>
		public static PdfPantoneColor PANTONE625
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.56f, 0f, 0.44f, 0.33f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-1011 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 15-0920 TPX / Pantone 626 C.
		/// </summary>
		public static PdfPantoneColor PANTONE626
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The first and fourth entries are both high, so full tint is a dark mix.
				tintTransform.C1 = new double[] { 0.76f, 0f, 0.64f, 0.62f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "15-0920 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 16-1017 TPX / Pantone 627 C.
		/// </summary>
		public static PdfPantoneColor PANTONE627
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This is the darkest in the series. Three of the four entries exceed 0.75.
				tintTransform.C1 = new double[] { 0.90f, 0f, 0.75f, 0.83f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-1017 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 11-1817 Textile / Pantone 628 C.
		/// </summary>
		public static PdfPantoneColor PANTONE628
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Only the first and third inks are used, and the fourth is zero.
				tintTransform.C1 = new double[] { 0.19f, 0f, 0.06f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "11-1817 Textile", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 11-1815 Textile / Pantone 629 C.
		/// </summary>
		public static PdfPantoneColor PANTONE629
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.34f, 0f, 0.09f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "11-1815 Textile", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1817 Textile / Pantone 630 C.
		/// </summary>
		public static PdfPantoneColor PANTONE630
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.47f, 0f, 0.11f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1817 Textile", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-1613 TPX / Pantone 631 C.
		/// </summary>
		public static PdfPantoneColor PANTONE631
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.67f, 0f, 0.12f, 0.02f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-1613 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-1314 TPX / Pantone 632 C.
		/// </summary>
		public static PdfPantoneColor PANTONE632
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.92f, 0f, 0.15f, 0.05f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-1314 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-1114 TPX / Pantone 633 C.
		/// </summary>
		public static PdfPantoneColor PANTONE633
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The first ink is at maximum from here through PANTONE634, then again in
				// PANTONE639 to PANTONE641.
				tintTransform.C1 = new double[] { 1f, 0f, 0.10f, 0.25f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-1114 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-1015 TPX / Pantone 634 C.
		/// </summary>
		public static PdfPantoneColor PANTONE634
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1f, 0f, 0.09f, 0.40f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-1015 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 11-0918 TPX / Pantone 635 C.
		/// </summary>
		public static PdfPantoneColor PANTONE635
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.32f, 0f, 0.08f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "11-0918 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0919 TPX / Pantone 636 C.
		/// </summary>
		public static PdfPantoneColor PANTONE636
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.45f, 0f, 0.09f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0919 TPX", TintTransform = tintTransform });

				// PANTONE637 reuses this colorant string with a stronger first ink.
				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0919 TPX / Pantone 637 C.
		/// </summary>
		public static PdfPantoneColor PANTONE637
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.55f, 0f, 0.09f, 0f };

				// The colorant is shared with PANTONE636, so both map to one ink name.
				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0919 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-0918 TPX / Pantone 638 C.
		/// </summary>
		public static PdfPantoneColor PANTONE638
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.83f, 0f, 0.10f, 0f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-0918 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 15-0816 TPX / Pantone 639 C.
		/// </summary>
		public static PdfPantoneColor PANTONE639
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 1f, 0f, 0.05f, 0.05f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "15-0816 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 16-0818 TPX / Pantone 640 C.
		/// </summary>
		public static PdfPantoneColor PANTONE640
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This mix uses only the first and fourth inks.
				tintTransform.C1 = new double[] { 1f, 0f, 0f, 0.22f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-0818 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 17-0818 TPX / Pantone 641 C.
		/// </summary>
		public static PdfPantoneColor PANTONE641
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Here the second ink is non-zero alongside a maximal first ink.
				tintTransform.C1 = new double[] { 1f, 0.04f, 0f, 0.30f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "17-0818 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 12-0424 TPX / Pantone 642 C.
		/// </summary>
		public static PdfPantoneColor PANTONE642
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// In the 64x group the third entry is zero and the second is non-zero.
				tintTransform.C1 = new double[] { 0.16f, 0.04f, 0f, 0.02f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "12-0424 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 13-0618 TPX / Pantone 643 C.
		/// </summary>
		public static PdfPantoneColor PANTONE643
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				tintTransform.C1 = new double[] { 0.25f, 0.07f, 0f, 0.04f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "13-0618 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}

		/// <summary>
		/// Returns PdfPantone color space corresponding 14-0617 TPX / Pantone 644 C.
		/// </summary>
		public static PdfPantoneColor PANTONE644
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// This is the strongest of the 64x group shown, at 0.42 of the first ink.
				tintTransform.C1 = new double[] { 0.42f, 0.15f, 0f, 0.06f };

				PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "14-0617 TPX", TintTransform = tintTransform });

				return pdfPantoneColor;
			}
		}
	}
}
