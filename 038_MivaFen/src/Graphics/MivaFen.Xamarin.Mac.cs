namespace MivaFen.Graphics
{
	// Summary:
	//      Represents an PANTONE color.
	public class PdfPantoneColor : PdfSeparationColor
	{
		// Summary:
		//      Gets PANTONE 7541 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7541 color.
		public static PdfPantoneColor PANTONE7541
		{
			// A fresh function and colour space are built on every read, so two reads never return
			// the same instance and changing one returned colour does not affect later reads.
			get {
				// The tint transform maps the single tint input of the separation to a
				// four-component CMYK fallback, used where the named ink is not available.
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				// C1 holds the C, M, Y, K fallback at full tint, in that order. If C0 is all zero
				// and the exponent is 1, a tint of 0.5 gives half of each value: 0.01, 0, 0,
				// 0.025.
				func.C1 = new double[] { 0.02f, 0, 0, 0.05f };

				// The colorant string names the spot ink and the tint transform supplies its
				// fallback; both are set before the colour wraps the space.
				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65230),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 7542 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7542 color.
		public static PdfPantoneColor PANTONE7542
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.10f, 0, 0.03f, 0.16f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65259),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 7543 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7543 color.
		public static PdfPantoneColor PANTONE7543
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.07f, 0, 0, 0.30f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65288),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 7544 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7544 color.
		public static PdfPantoneColor PANTONE7544
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.10f, 0.01f, 0, 0.40f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65317),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 7545 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7545 color.
		public static PdfPantoneColor PANTONE7545
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.23f, 0.02f, 0, 0.63f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65346),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 7546 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7546 color.
		public static PdfPantoneColor PANTONE7546
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.33f, 0.04f, 0, 0.72f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65375),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 7547 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 7547 color.
		public static PdfPantoneColor PANTONE7547
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.35f, 0.04f, 0, 0.94f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65404),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 801 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 801 color.
		public static PdfPantoneColor PANTONE801
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.90f, 0.05f, 0.05f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65433),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 802 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 802 color.
		public static PdfPantoneColor PANTONE802
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.35f, 0, 0.60f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65460),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 803 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 803 color.
		public static PdfPantoneColor PANTONE803
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0, 0.70f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65487),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 804 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 804 color.
		public static PdfPantoneColor PANTONE804
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.20f, 0.35f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65514),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 805 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 805 color.
		public static PdfPantoneColor PANTONE805
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				// The float and double literals here are mixed, but each value still lands in the
				// double array as a fraction from 0 to 1.
				func.C1 = new double[] { 0, 0.40f, 0.25, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65541),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 806 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 806 color.
		public static PdfPantoneColor PANTONE806
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.50, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65568),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 807 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 807 color.
		public static PdfPantoneColor PANTONE807
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.15f, 0.75, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65595),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 808 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 808 color.
		public static PdfPantoneColor PANTONE808
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.80f, 0, 0.40f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65622),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 809 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 809 color.
		public static PdfPantoneColor PANTONE809
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				// A component of 1 is full coverage of that ink, so the fallback yellow here is
				// solid at full tint.
				func.C1 = new double[] { 0.10f, 0, 1, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65649),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 810 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 810 color.
		public static PdfPantoneColor PANTONE810
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.10f, 0.35f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65676),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 811 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 811 color.
		public static PdfPantoneColor PANTONE811
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.25, 0.25, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65703),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 812 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 812 color.
		public static PdfPantoneColor PANTONE812
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.50, 0.15f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65730),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 813 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 813 color.
		public static PdfPantoneColor PANTONE813
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.70f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65757),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 814 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 814 color.
		public static PdfPantoneColor PANTONE814
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.55f, 0.60f, 0, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65784),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 871 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 871 color.
		public static PdfPantoneColor PANTONE871
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.20f, 0.25, 0.60f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65811),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 872 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 872 color.
		public static PdfPantoneColor PANTONE872
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.20f, 0.30f, 0.70f, 0.15f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65838),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 873 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 873 color.
		public static PdfPantoneColor PANTONE873
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.30f, 0.30f, 0.60f, 0.10f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65865),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 874 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 874 color.
		public static PdfPantoneColor PANTONE874
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.20f, 0.50, 0.30f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65892),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 875 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 875 color.
		public static PdfPantoneColor PANTONE875
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.30f, 0.40f, 0.70f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65919),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 876 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 876 color.
		public static PdfPantoneColor PANTONE876
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.30f, 0.50, 0.85f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65946),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 877 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 877 color.
		public static PdfPantoneColor PANTONE877
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				// Only the K component is non-zero, so this fallback is a grey from black ink
				// alone.
				func.C1 = new double[] { 0, 0, 0, 0.40f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (65973),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8003 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8003 color.
		public static PdfPantoneColor PANTONE8003
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.30f, 0.25, 0.40f, 0.20f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66000),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8021 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8021 color.
		public static PdfPantoneColor PANTONE8021
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0, 0.20f, 0.30f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66029),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8062 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8062 color.
		public static PdfPantoneColor PANTONE8062
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.05f, 0.35f, 0.15f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66058),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8100 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8100 color.
		public static PdfPantoneColor PANTONE8100
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.10f, 0.15f, 0.05f, 0.20f };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66087),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8201 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8201 color.
		public static PdfPantoneColor PANTONE8201
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.25, 0, 0, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66116),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8281 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8281 color.
		public static PdfPantoneColor PANTONE8281
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.35f, 0, 0.20f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66145),
						TintTransform = func
					});
			}
		}

		// Summary:
		//      Gets PANTONE 8321 color.
		//
		// Returns:
		//      PdfPantoneColor object that represents PANTONE 8321 color.
		public static PdfPantoneColor PANTONE8321
		{
			get {
				PdfFunctions.PdfExponentialFunction func = new PdfFunctions.PdfExponentialFunction(true);
				func.C1 = new double[] { 0.20f, 0, 0.30f, 0.25 };

				return new PdfPantoneColor(new PdfSeparationColorSpace
					{
						Colorant = Xamarin.Mac.FileCollection.DetachQueue (66174),
						TintTransform = func
					});
			}
		}

	}
}
namespace MivaFen.Graphics
{
	// Summary:
	//      Represents a Pattern color.
	public class PdfPatternColor : PdfColor
	{
		// Summary:
		//      Initializes a new instance of the MivaFen.Graphics.PdfPatternColor class.
		//
		// Parameters:
		//   colorSpace:
		//      The colorspace of the MivaFen.Graphics.PdfPatternColor object.
		public PdfPatternColor(PdfPatternColorSpace colorSpace)
			: base(colorSpace)
		{
		}


		//
		// Summary:
		//      Determines whether the specified System.Object is equal to the current MivaFen.Graphics.PdfPatternColor.
		//
		// Parameters:
		//   obj:
		//      The System.Object to compare with the current MivaFen.Graphics.PdfPatternColor.
		//
		// Returns:
		//      true if the specified System.Object is equal to the current MivaFen.Graphics.PdfPatternColor;
		//      otherwise, false.
		public override bool Equals(object obj)
		{
			// A null argument or an object of any other type is never equal.
			PdfPatternColor pobj = obj as PdfPatternColor;
			if (pobj == null)
			{
				return false;
			}

			// Equality depends only on the colour space. The pattern colour carries no component
			// values, so two colours over the same space compare equal.
			if (ColorSpace != pobj.ColorSpace)
			{
				return false;
			}

			return true;
		}
		//
		// Summary:
		//      Returns the hash code for this instance.
		//
		// Returns:
		//      A 32-bit signed integer that is the hash code for this instance.
		public override int GetHashCode()
		{
			// The hash is left to the base class and does not use the colour space.
			return base.GetHashCode();
		}

		internal override int AllocateReference(double[] instance, int flags)
		{
			// This colour writes no component values and always returns 0 for any input.
			return 0;
		}

		//
		// Summary:
		//      Creates a new MivaFen.Graphics.PdfPatternColor object that is a copy
		//      of the current instance.
		//
		// Returns:
		//      A new MivaFen.Graphics.PdfPatternColor object that is a copy of this instance.
		public override PdfColor Copy()
		{
			// The copy shares the same colour space instead of duplicating it. The cast yields
			// null if the space is not a pattern space.
			return new PdfPatternColor(ColorSpace as PdfPatternColorSpace);
		}
	}
}
namespace MivaFen.Graphics
{
	// Summary:
	//      Represents a Pattern colorspace.
	public class PdfPatternColorSpace : PdfColorSpace
	{
		/// <summary>
		/// This field is set only by the public constructor. A space built from an existing array
		/// leaves it null.
		/// </summary>
		PdfPattern pattern;


		// Summary:
		//      Initializes a new instance of the MivaFen.Graphics.PdfPatternColorSpace
		//      class.
		//
		// Parameters:
		//   pattern:
		//      The MivaFen.Graphics.PdfPattern object which defines a pattern.
		public PdfPatternColorSpace(PdfPattern pattern)
			: base(new Core.Cos.PdfCosArray())
		{
			// The pattern is kept as given, and a null pattern is not rejected here.
			this.pattern = pattern;
			type = PdfColorSpaceType.Pattern;

			// Stroke and fill use separate content-stream operators, and both must be set for the
			// space to be used for either painting mode.
			strokeOperator = Xamarin.Mac.FileCollection.DetachQueue (32972);
			fillOperator = Xamarin.Mac.FileCollection.DetachQueue (32979);
			// The array gets two entries in order: Pattern first, then DeviceRGB as the underlying
			// space.
			CheckAssistant.Add(Core.PdfNames.Pattern);
			// Listing DeviceRGB makes the pattern depend on an underlying colour space.
			CheckAssistant.Add(Core.PdfNames.DeviceRGB);
		}

		/// <summary>
		/// This constructor wraps an array that already exists and adds nothing to it. Its entries
		/// stay as they were, and Pattern returns null.
		/// </summary>
		internal PdfPatternColorSpace(Core.Cos.PdfCosArray instance)
			: base(instance)
		{
			type = PdfColorSpaceType.Pattern;

			strokeOperator = Xamarin.Mac.FileCollection.DetachQueue (32972);
			fillOperator = Xamarin.Mac.FileCollection.DetachQueue (32979);
		}

		/// <summary>
		/// This is the same object as RegisterCondition, viewed as an array. It is null when that
		/// object is not a PdfCosArray, and then the Add calls in the public constructor would
		/// throw.
		/// </summary>
		internal Core.Cos.PdfCosArray CheckAssistant
		{
			get { return RegisterCondition as Core.Cos.PdfCosArray; }
		}

		// Summary:
		//      Gets a MivaFen.Graphics.PdfPattern object that defines a pattern.
		public PdfPattern Pattern
		{
			get { return pattern; }
		}


		/// <summary>
		/// The component values are ignored; any input gives a new pattern colour bound to this
		/// space.
		/// </summary>
		internal override PdfColor EnableMemory(double[] instance)
		{
			return new PdfPatternColor(this);
		}
	}
}
