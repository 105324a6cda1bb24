/*
 * Static properties on the partial PdfPantoneColor class build separation colors on demand. Each
 * getter creates a PdfSeparationColorSpace, takes its colorant from PdfPantoneNames, gives it a
 * PdfExponentialFunction as tint transform, fills that function's C1 with four fixed values, then
 * wraps the space in a new PdfPantoneColor. Nothing is cached or shared between properties, and
 * every read allocates its own color space, function and array. In PDF's Type 2 exponential
 * function C1 is the output at tint 1.0, so each array sets what full strength of the colorant
 * maps to.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides PDF Pantone color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Gets Cool Gray 4.
		/// </summary>
		public static PdfPantoneColor CoolGray4
		{
			// Runs on every read with no caching, so a caller that needs one instance in several
			// places must keep the returned object itself.
			get
			{
				// The object initializer sets Colorant and TintTransform before cs is used; C1 is
				// not set here and is filled in two statements below.
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray4,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				// The as cast recovers the concrete type so C1 can be assigned. The function is a
				// reference type, so the change lands on the same object cs holds. If
				// TintTransform ever returned another type, function would be null and the next
				// line would throw NullReferenceException.
				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Four entries give the function four outputs, and that count has to match the
				// alternate space the separation converts into. Worked: if C0 is zeros and N is 1,
				// tint 0.5 gives 0, 0, 0, 0.12.
				function.C1 = new double[] { 0, 0, 0, 0.24 };

				// C1 is assigned before the color is constructed, so anything the constructor
				// reads from cs already sees the final values.
				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 5.
		/// </summary>
		public static PdfPantoneColor CoolGray5
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray5,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// As in Cool Gray 4, 6 and 7, only the last output is nonzero. It reaches 0.29 at
				// tint 1.0 and 0.145 at tint 0.5 when C0 is zero and N is 1.
				function.C1 = new double[] { 0, 0, 0, 0.29 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 6.
		/// </summary>
		public static PdfPantoneColor CoolGray6
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray6,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Worked at tint 0.25 with zero C0 and N of 1: 0.25 × 0.31 = 0.0775 for the last
				// output, and every other output stays 0.
				function.C1 = new double[] { 0, 0, 0, 0.31 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 7.
		/// </summary>
		public static PdfPantoneColor CoolGray7
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray7,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Same shape as the lighter Cool Grays with a larger last value, 0.37, and a lower
				// tint scales only that entry.
				function.C1 = new double[] { 0, 0, 0, 0.37 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 8.
		/// </summary>
		public static PdfPantoneColor CoolGray8
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray8,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// From here on a second output is nonzero. Full tint gives 0, 0.010, 0, 0.43, and
				// half tint with C0 zero and N of 1 gives 0, 0.005, 0, 0.215.
				function.C1 = new double[] { 0, 0.010, 0, 0.43 };

				var hexColor1 = new PdfPantoneColor(cs);

				// Returns a fresh object, so changing its color space cannot affect the next read
				// of CoolGray8, which rebuilds everything.
				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 9.
		/// </summary>
		public static PdfPantoneColor CoolGray9
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray9,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Differs from Cool Gray 8 only in the last entry, 0.51 against 0.43. Keep the
				// array at four values, because its length sets the output count.
				function.C1 = new double[] { 0, 0.010, 0, 0.51 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 10.
		/// </summary>
		public static PdfPantoneColor CoolGray10
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray10,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// At tint 0.5 with zero C0 and N of 1 the outputs are 0, 0.010, 0, 0.30.
				function.C1 = new double[] { 0, 0.020, 0, 0.60 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Cool Gray 11.
		/// </summary>
		public static PdfPantoneColor CoolGray11
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.CoolGray11,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// These are the largest values in the Cool Gray run, 0.020 and 0.68 at full tint,
				// halved at tint 0.5 under a linear, zero-based C0.
				function.C1 = new double[] { 0, 0.020, 0, 0.68 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Black 2.
		/// </summary>
		public static PdfPantoneColor Black2
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.Black2,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Three outputs are nonzero here. At tint 0.5 with zero C0 and N of 1 they become
				// 0, 0.015, 0.275, 0.435.
				function.C1 = new double[] { 0, 0.030, 0.550, 0.87 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Black 3.
		/// </summary>
		public static PdfPantoneColor Black3
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.Black3,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// This is the first entry in this class with a nonzero first output: 0.6, 0, 0.6,
				// 0.91 at tint 1.0, and 0.3, 0, 0.3, 0.455 at tint 0.5 with zero C0 and N of 1.
				function.C1 = new double[] { 0.6, 0, 0.6, 0.91 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Black 4.
		/// </summary>
		public static PdfPantoneColor Black4
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.Black4,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With C0 zero and N of 1, tint 0.4 gives 0, 0.088, 0.4, 0.356.
				function.C1 = new double[] { 0, 0.22, 1, 0.89 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Black 5.
		/// </summary>
		public static PdfPantoneColor Black5
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.Black5,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Worked at tint 0.5 under zero C0 and N of 1: 0, 0.2, 0.11, 0.435.
				function.C1 = new double[] { 0, 0.4, 0.22, 0.87 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Black 6.
		/// </summary>
		public static PdfPantoneColor Black6
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.Black6,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Two entries are 1, so with zero C0 and N of 1 those outputs equal the tint
				// itself. Tint 0.3 gives 0.3, 0.105, 0, 0.3.
				function.C1 = new double[] { 1, 0.35, 0, 1 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Black 7.
		/// </summary>
		public static PdfPantoneColor Black7
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.Black7,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.2 yields 0, 0, 0.03, 0.164.
				function.C1 = new double[] { 0, 0, 0.15, 0.82 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}


		/// <summary>
		/// Gets Pantone 448.
		/// </summary>
		public static PdfPantoneColor PANTONE448
		{
			get
			{
				// Same three-step build as the colors above, and only the Colorant member and the
				// C1 numbers differ. A mismatch between the name and the numbers is not detected
				// anywhere in this getter.
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE448,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// All four outputs are nonzero. With zero C0 and N of 1, tint 0.5 gives 0.325,
				// 0.29, 0.5, 0.175.
				function.C1 = new double[] { 0.65, 0.58, 1, 0.35 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 449.
		/// </summary>
		public static PdfPantoneColor PANTONE449
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE449,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.2 under zero C0 and N of 1 gives 0.13, 0.11, 0.2, 0.056.
				function.C1 = new double[] { 0.65, 0.55, 1, 0.28 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 450.
		/// </summary>
		public static PdfPantoneColor PANTONE450
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE450,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// 0.60 and 0.50 are the same double values as 0.6 and 0.5; the trailing zero
				// changes nothing. At tint 0.5 with zero C0 and N of 1: 0.30, 0.25, 0.5, 0.11.
				function.C1 = new double[] { 0.60, 0.50, 1, 0.22 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 451.
		/// </summary>
		public static PdfPantoneColor PANTONE451
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE451,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// The last output is 0 at full tint. If C0 is also 0 there, it stays 0 for every
				// tint, since the function computes C0 + x^N × (C1 − C0).
				function.C1 = new double[] { 0.33, 0.28, 0.58, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 452.
		/// </summary>
		public static PdfPantoneColor PANTONE452
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE452,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 gives 0.12, 0.09, 0.21, 0.
				function.C1 = new double[] { 0.24, 0.18, 0.42, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 453.
		/// </summary>
		public static PdfPantoneColor PANTONE453
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE453,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.1 under zero C0 and N of 1 gives 0.014, 0.010, 0.027, 0.
				function.C1 = new double[] { 0.14, 0.10, 0.27, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 454.
		/// </summary>
		public static PdfPantoneColor PANTONE454
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE454,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// These are the smallest values in the 448 to 454 run. Tint 0.5 with zero C0 and N
				// of 1 gives 0.045, 0.03, 0.085, 0.
				function.C1 = new double[] { 0.09, 0.06, 0.17, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4485.
		/// </summary>
		public static PdfPantoneColor PANTONE4485
		{
			// This property follows 454 rather than sitting in numeric order. The order of members
			// in a C# class has no effect on behavior.
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4485,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 gives 0, 0.13, 0.5, 0.345.
				function.C1 = new double[] { 0, 0.26, 1, 0.69 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4495.
		/// </summary>
		public static PdfPantoneColor PANTONE4495
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4495,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.4 under zero C0 and N of 1 gives 0, 0.08, 0.38, 0.184.
				function.C1 = new double[] { 0, 0.20, 0.95, 0.46 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4505.
		/// </summary>
		public static PdfPantoneColor PANTONE4505
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4505,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 under zero C0 and N of 1 gives 0, 0.075, 0.39, 0.18.
				function.C1 = new double[] { 0, 0.15, 0.78, 0.36 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4515.
		/// </summary>
		public static PdfPantoneColor PANTONE4515
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4515,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// When C0 is zero and N is 1, tint 0.2 gives 0, 0.018, 0.10, 0.048.
				function.C1 = new double[] { 0, 0.09, 0.50, 0.24 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4525.
		/// </summary>
		public static PdfPantoneColor PANTONE4525
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4525,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 gives 0, 0.035, 0.195, 0.085.
				function.C1 = new double[] { 0, 0.07, 0.39, 0.17 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4535.
		/// </summary>
		public static PdfPantoneColor PANTONE4535
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4535,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.1 under zero C0 and N of 1 gives 0, 0.004, 0.030, 0.011.
				function.C1 = new double[] { 0, 0.04, 0.30, 0.11 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4545.
		/// </summary>
		public static PdfPantoneColor PANTONE4545
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4545,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// These are the lowest values of the 4485 to 4545 run. Tint 0.5 with zero C0 and N
				// of 1 gives 0, 0.015, 0.095, 0.03.
				function.C1 = new double[] { 0, 0.03, 0.19, 0.06 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 455.
		/// </summary>
		public static PdfPantoneColor PANTONE455
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE455,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 with zero C0 and N of 1 gives 0, 0.085, 0.5, 0.325.
				function.C1 = new double[] { 0, 0.17, 1, 0.65 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 456.
		/// </summary>
		public static PdfPantoneColor PANTONE456
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE456,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.3 with zero C0 and N of 1 gives 0, 0.045, 0.3, 0.129.
				function.C1 = new double[] { 0, 0.15, 1, 0.43 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 457.
		/// </summary>
		public static PdfPantoneColor PANTONE457
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE457,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Shares its first three entries with 456, and only the last differs, 0.28 against
				// 0.43. Under zero C0 and N of 1, tint 0.5 gives 0, 0.075, 0.5, 0.14.
				function.C1 = new double[] { 0, 0.15, 1, 0.28 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 458.
		/// </summary>
		public static PdfPantoneColor PANTONE458
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE458,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// The last output is 0, so with C0 zero it stays 0 at every tint. Tint 0.5 gives
				// 0.05, 0.05, 0.365, 0.
				function.C1 = new double[] { 0.10, 0.10, 0.73, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 459.
		/// </summary>
		public static PdfPantoneColor PANTONE459
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE459,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.2 under zero C0 and N of 1 gives 0.012, 0.014, 0.11, 0.
				function.C1 = new double[] { 0.06, 0.07, 0.55, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 460.
		/// </summary>
		public static PdfPantoneColor PANTONE460
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE460,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Halving the tint to 0.5, with zero C0 and N of 1, gives 0.02, 0.025, 0.22, 0.
				function.C1 = new double[] { 0.04, 0.05, 0.44, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 461.
		/// </summary>
		public static PdfPantoneColor PANTONE461
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE461,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// The first two entries are equal, so with zero C0 those outputs stay equal to
				// each other at any tint. Tint 0.5 gives 0.015, 0.015, 0.175, 0.
				function.C1 = new double[] { 0.03, 0.03, 0.35, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 462.
		/// </summary>
		public static PdfPantoneColor PANTONE462
		{
			// Each read constructs four new objects: color space, function, array and color. In a
			// hot loop, read the property once and reuse the result.
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE462,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// At tint 0.5 with zero C0 and N of 1 the outputs are 0.25, 0.29, 0.5, 0.225.
				function.C1 = new double[] { 0.5, 0.58, 1, 0.45 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 463.
		/// </summary>
		public static PdfPantoneColor PANTONE463
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE463,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.4 under zero C0 and N of 1 gives 0.12, 0.224, 0.4, 0.148.
				function.C1 = new double[] { 0.30, 0.56, 1, 0.37 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 464.
		/// </summary>
		public static PdfPantoneColor PANTONE464
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE464,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// At half strength, with zero C0 and N of 1, this becomes 0.05, 0.245, 0.5, 0.175.
				function.C1 = new double[] { 0.10, 0.49, 1, 0.35 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 465.
		/// </summary>
		public static PdfPantoneColor PANTONE465
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE465,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 under zero C0 and N of 1 gives 0.10, 0.16, 0.29, 0.
				function.C1 = new double[] { 0.20, 0.32, 0.58, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 466.
		/// </summary>
		public static PdfPantoneColor PANTONE466
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE466,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// A quarter tint with zero C0 and N of 1 gives 0.03, 0.055, 0.1075, 0.
				function.C1 = new double[] { 0.12, 0.22, 0.43, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 467.
		/// </summary>
		public static PdfPantoneColor PANTONE467
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE467,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 yields 0.045, 0.075, 0.17, 0.
				function.C1 = new double[] { 0.09, 0.15, 0.34, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 468.
		/// </summary>
		public static PdfPantoneColor PANTONE468
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE468,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// These are the lightest values of the 462 to 468 run. Tint 0.5 with zero C0 and N
				// of 1 gives 0.03, 0.045, 0.115, 0.
				function.C1 = new double[] { 0.06, 0.09, 0.23, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4625.
		/// </summary>
		public static PdfPantoneColor PANTONE4625
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4625,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 under zero C0 and N of 1 gives 0, 0.30, 0.5, 0.395.
				function.C1 = new double[] { 0, 0.60, 1, 0.79 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4635.
		/// </summary>
		public static PdfPantoneColor PANTONE4635
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4635,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With N other than 1 the curve is not linear. At N of 1 and zero C0, tint 0.5
				// gives 0, 0.24, 0.48, 0.22.
				function.C1 = new double[] { 0, 0.48, 0.96, 0.44 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4645.
		/// </summary>
		public static PdfPantoneColor PANTONE4645
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4645,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 with zero C0 and N of 1 gives 0, 0.185, 0.34, 0.14.
				function.C1 = new double[] { 0, 0.37, 0.68, 0.28 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4655.
		/// </summary>
		public static PdfPantoneColor PANTONE4655
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4655,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.2 under zero C0 and N of 1 gives 0, 0.052, 0.09, 0.036.
				function.C1 = new double[] { 0, 0.26, 0.45, 0.18 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4665.
		/// </summary>
		public static PdfPantoneColor PANTONE4665
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4665,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// At half strength, with zero C0 and N of 1, the outputs are 0, 0.09, 0.16, 0.05.
				function.C1 = new double[] { 0, 0.18, 0.32, 0.10 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4675.
		/// </summary>
		public static PdfPantoneColor PANTONE4675
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4675,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 gives 0, 0.055, 0.105, 0.03.
				function.C1 = new double[] { 0, 0.11, 0.21, 0.06 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4685.
		/// </summary>
		public static PdfPantoneColor PANTONE4685
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4685,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// The third entry is twice the second. With C0 zero that ratio holds at every tint
				// for any N, because all outputs scale by the same x^N. Tint 0.5 at N of 1 gives
				// 0, 0.035, 0.07, 0.02.
				function.C1 = new double[] { 0, 0.07, 0.14, 0.04 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 469.
		/// </summary>
		public static PdfPantoneColor PANTONE469
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE469,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 under zero C0 and N of 1 gives 0, 0.26, 0.5, 0.31.
				function.C1 = new double[] { 0, 0.52, 1, 0.62 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 470.
		/// </summary>
		public static PdfPantoneColor PANTONE470
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE470,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.3 with zero C0 and N of 1 gives 0, 0.174, 0.3, 0.099.
				function.C1 = new double[] { 0, 0.58, 1, 0.33 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 471.
		/// </summary>
		public static PdfPantoneColor PANTONE471
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE471,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 gives 0, 0.295, 0.5, 0.09.
				function.C1 = new double[] { 0, 0.59, 1, 0.18 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 472.
		/// </summary>
		public static PdfPantoneColor PANTONE472
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE472,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Both the first and last outputs are 0, so with zero C0 only two outputs ever
				// vary. Tint 0.5 gives 0, 0.17, 0.26, 0.
				function.C1 = new double[] { 0, 0.34, 0.52, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 473.
		/// </summary>
		public static PdfPantoneColor PANTONE473
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE473,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 under zero C0 and N of 1 gives 0, 0.115, 0.18, 0.
				function.C1 = new double[] { 0, 0.23, 0.36, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 474.
		/// </summary>
		public static PdfPantoneColor PANTONE474
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE474,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// At half strength, with zero C0 and N of 1, this gives 0, 0.075, 0.13, 0.
				function.C1 = new double[] { 0, 0.15, 0.26, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 475.
		/// </summary>
		public static PdfPantoneColor PANTONE475
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE475,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 with zero C0 and N of 1 yields 0, 0.055, 0.10, 0.
				function.C1 = new double[] { 0, 0.11, 0.20, 0 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4695.
		/// </summary>
		public static PdfPantoneColor PANTONE4695
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4695,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 under zero C0 and N of 1 gives 0, 0.405, 0.5, 0.385.
				function.C1 = new double[] { 0, 0.81, 1, 0.77 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4705.
		/// </summary>
		public static PdfPantoneColor PANTONE4705
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4705,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// With zero C0 and N of 1, tint 0.5 gives 0, 0.31, 0.355, 0.245.
				function.C1 = new double[] { 0, 0.62, 0.71, 0.49 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4715.
		/// </summary>
		public static PdfPantoneColor PANTONE4715
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4715,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.2 under zero C0 and N of 1 gives 0, 0.084, 0.09, 0.068.
				function.C1 = new double[] { 0, 0.42, 0.45, 0.34 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4725.
		/// </summary>
		public static PdfPantoneColor PANTONE4725
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4725,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// At half strength, with zero C0 and N of 1, the outputs are 0, 0.16, 0.175,
				// 0.125.
				function.C1 = new double[] { 0, 0.32, 0.35, 0.25 };

				var hexColor1 = new PdfPantoneColor(cs);

				return hexColor1;
			}
		}

		/// <summary>
		/// Gets Pantone 4735.
		/// </summary>
		public static PdfPantoneColor PANTONE4735
		{
			get
			{
				var cs = new PdfSeparationColorSpace()
				{
					Colorant = PdfPantoneNames.PANTONE4735,
					TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true)
				};

				var function = cs.TintTransform as MivaFen.PdfFunctions.PdfExponentialFunction;

				// Tint 0.5 with zero C0 and N of 1 gives 0, 0.11, 0.115, 0.075.
				function.C1 = new double[] { 0, 0.22, 0.23, 0.15 };

				var hexColor1 = new PdfPantoneColor(cs);

				// Like every getter here, this returns a newly constructed PdfPantoneColor on each
				// read.
				return hexColor1;
			}
		}
	}
}
