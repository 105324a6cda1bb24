/*
 * Exposes a set of named separation colours as static read-only PdfPantoneColor properties, each
 * built the same way on every read. A getter creates a PdfExponentialFunction, replaces its C1
 * with a four-entry array of float literals widened to double, and installs it as the
 * TintTransform of a new PdfSeparationColorSpace. That space's Colorant is the value
 * MemoryInfo.BatchBuildMethod returns for an integer fixed per property. The space is then handed
 * to the PdfPantoneColor constructor. Nothing is cached or shared between getters, so reads may
 * happen in any order and two reads of one property yield separate objects.
 */
using MivaFen.PdfFunctions;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a Pantone color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Gets PANTONE 259 color.
		/// </summary>
		public static PdfPantoneColor PANTONE259
		{
			// Every read runs this body anew, so the returned colour, its colour space and its
			// function are new objects each time; changing the function held by one result leaves
			// later reads of this property untouched.
			get
			{
				// Each getter in this file passes true to this constructor. C1 is assigned on the
				// next line, so whatever C1 the constructor may set is replaced before the
				// function is used.
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The entries are float literals stored in a double array, so each keeps float
				// precision after widening: 0.55f becomes about 0.5500000119 and 0.15f about
				// 0.1500000060, not the exact decimals, while the int literals 1 and 0 convert to
				// exactly 1.0 and 0.0.
				function.C1 = new double[] { 0.55f, 1, 0, 0.15f };
				// The object initializer fills Colorant and TintTransform before the space reaches
				// the PdfPantoneColor constructor, so the constructor receives both already set.
				// Each getter passes a different integer to BatchBuildMethod, and the integers
				// rise in file order from 44145 here to 45849 in the last getter.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44145), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 260 color.
		/// </summary>
		public static PdfPantoneColor PANTONE260
		{
			// The result is not cached: each read allocates a function, an array, a colour space
			// and a colour. Code that uses one colour many times can keep the result in a local
			// instead of reading the property repeatedly.
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Widening example: 0.52f is about 0.5199999809 and 0.26f about 0.2599999905 as
				// doubles, both slightly below the written decimals.
				function.C1 = new double[] { 0.52f, 1, 0, 0.26f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44172), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 261 color.
		/// </summary>
		public static PdfPantoneColor PANTONE261
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.48f widens to about 0.4799999893 and 0.4f to about 0.4000000060, so the stored
				// values sit on either side of the decimals written here.
				function.C1 = new double[] { 0.48f, 1, 0, 0.4f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44199), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 262 color.
		/// </summary>
		public static PdfPantoneColor PANTONE262
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Across the 259 to 262 getters the second entry stays 1, the first falls from
				// 0.55 to 0.45 and the last climbs through 0.15, 0.26, 0.4 and 0.55.
				function.C1 = new double[] { 0.45f, 1, 0, 0.55f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44226), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2562 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2562
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The last two entries are int zeros and convert exactly; 0.19f widens to about
				// 0.1899999976 and 0.35f to about 0.3499999940.
				function.C1 = new double[] { 0.19f, 0.35f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44253), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2572 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2572
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// In every getter of this file the third C1 entry is 0 and every entry lies
				// between 0 and 1 inclusive; here 0.3f widens to about 0.3000000119 and 0.47f to
				// about 0.4699999988.
				function.C1 = new double[] { 0.3f, 0.47f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44282), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2582 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2582
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.46f widens to about 0.4600000083 and 0.72f to about 0.7200000286, both a
				// little above the written values.
				function.C1 = new double[] { 0.46f, 0.72f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44311), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2592 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2592
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.6f widens to about 0.6000000238 and 0.9f to about 0.8999999762, so equality
				// tests against plain double literals such as 0.9 do not hold.
				function.C1 = new double[] { 0.6f, 0.9f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44340), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2602 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2602
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The small last entry 0.03f widens to about 0.0299999993; 0.63f becomes about
				// 0.6299999952.
				function.C1 = new double[] { 0.63f, 1, 0, 0.03f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44369), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2612 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2612
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Compared with PANTONE2602 only the first entry (0.64 against 0.63) and the last
				// entry (0.14 against 0.03) change; the BatchBuildMethod integer also differs.
				function.C1 = new double[] { 0.64f, 1, 0, 0.14f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44398), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2622 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2622
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Of the 2602 to 2622 run, this is the only getter whose second entry is not 1;
				// 0.98f widens to about 0.9800000191.
				function.C1 = new double[] { 0.57f, 0.98f, 0, 0.46f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44427), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2563 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2563
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.22f widens to about 0.2199999988 and 0.33f to about 0.3300000131.
				function.C1 = new double[] { 0.22f, 0.33f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44456), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2573 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2573
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.43f widens to about 0.4300000072; the zero entries carry no rounding.
				function.C1 = new double[] { 0.3f, 0.43f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44485), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2583 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2583
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The first entry matches PANTONE2582 (0.46) while the second drops from 0.72 to
				// 0.63.
				function.C1 = new double[] { 0.46f, 0.63f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44514), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2593 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2593
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.61f widens to about 0.6100000143 and 0.89f to about 0.8899999857.
				function.C1 = new double[] { 0.61f, 0.89f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44543), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2603 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2603
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.69f widens to about 0.6899999976 and 0.02f to about 0.0199999996.
				function.C1 = new double[] { 0.69f, 1, 0, 0.02f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44572), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2613 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2613
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.63f, 1, 0, 0.15f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44601), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2623 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2623
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.59f widens to about 0.5899999738 and 0.32f to about 0.3199999928.
				function.C1 = new double[] { 0.59f, 1, 0, 0.32f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44630), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2567 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2567
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.29f widens to about 0.2899999917 and 0.36f to about 0.3600000143.
				function.C1 = new double[] { 0.29f, 0.36f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44659), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2577 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2577
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.4f, 0.45f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44688), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2587 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2587
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.66f widens to about 0.6600000262; 0.59f is about 0.5899999738 as before.
				function.C1 = new double[] { 0.59f, 0.66f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44717), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2597 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2597
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The last entry here is 0 even though the second is 1; 0.85f widens to about
				// 0.8500000238.
				function.C1 = new double[] { 0.85f, 1, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44746), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2607 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2607
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.81f widens to about 0.8100000024 and 0.07f to about 0.0700000003.
				function.C1 = new double[] { 0.81f, 1, 0, 0.07f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44775), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2617 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2617
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.79f widens to about 0.7900000215; 0.15f is about 0.1500000060.
				function.C1 = new double[] { 0.79f, 1, 0, 0.15f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44804), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2627 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2627
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.77f widens to about 0.7699999809 and 0.31f to about 0.3100000024.
				function.C1 = new double[] { 0.77f, 1, 0, 0.31f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44833), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 263 color.
		/// </summary>
		public static PdfPantoneColor PANTONE263
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// These are the smallest first two entries of the 263 to 269 run: 0.1f widens to
				// about 0.1000000015 and 0.14f to about 0.1400000006.
				function.C1 = new double[] { 0.1f, 0.14f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44862), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 264 color.
		/// </summary>
		public static PdfPantoneColor PANTONE264
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.28f widens to about 0.2800000012 and 0.26f to about 0.2599999905.
				function.C1 = new double[] { 0.26f, 0.28f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44889), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 265 color.
		/// </summary>
		public static PdfPantoneColor PANTONE265
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.54f widens to about 0.5400000215 and 0.56f to about 0.5600000024.
				function.C1 = new double[] { 0.54f, 0.56f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44916), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 266 color.
		/// </summary>
		public static PdfPantoneColor PANTONE266
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.79f, 0.9f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44943), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 267 color.
		/// </summary>
		public static PdfPantoneColor PANTONE267
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.89f widens to about 0.8899999857; the 1 and both zeros are exact.
				function.C1 = new double[] { 0.89f, 1, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44970), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 268 color.
		/// </summary>
		public static PdfPantoneColor PANTONE268
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.82f widens to about 0.8199999928 and 0.12f to about 0.1199999973.
				function.C1 = new double[] { 0.82f, 1, 0, 0.12f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(44997), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 269 color.
		/// </summary>
		public static PdfPantoneColor PANTONE269
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.78f widens to about 0.7799999714 and 0.33f to about 0.3300000131.
				function.C1 = new double[] { 0.78f, 1, 0, 0.33f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45024), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2635 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2635
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Here the first entry exceeds the second, the reverse of the 263 to 269 run;
				// 0.28f and 0.27f widen to about 0.2800000012 and 0.2700000107.
				function.C1 = new double[] { 0.28f, 0.27f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45051), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2645 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2645
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.4f, 0.36f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45080), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2655 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2655
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.54f, 0.49f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45109), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2665 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2665
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.62f, 0.6f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45138), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2685 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2685
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.96f widens to about 0.9599999785 and 0.1f to about 0.1000000015.
				function.C1 = new double[] { 0.96f, 1, 0, 0.1f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45167), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2695 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2695
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.91f widens to about 0.9100000262 and 0.49f to about 0.4900000095.
				function.C1 = new double[] { 0.91f, 1, 0, 0.49f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45196), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 270 color.
		/// </summary>
		public static PdfPantoneColor PANTONE270
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.31f, 0.27f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45225), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 271 color.
		/// </summary>
		public static PdfPantoneColor PANTONE271
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.43f, 0.37f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45252), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 272 color.
		/// </summary>
		public static PdfPantoneColor PANTONE272
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.58f widens to about 0.5799999833 and 0.48f to about 0.4799999893.
				function.C1 = new double[] { 0.58f, 0.48f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45279), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 273 color.
		/// </summary>
		public static PdfPantoneColor PANTONE273
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The first entry is the int literal 1 and converts to exactly 1.0, while 0.96f
				// becomes about 0.9599999785 and 0.08f about 0.0799999982.
				function.C1 = new double[] { 1, 0.96f, 0, 0.08f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45306), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 274 color.
		/// </summary>
		public static PdfPantoneColor PANTONE274
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Only the last entry carries float rounding here: 0.28f becomes about
				// 0.2800000012, and the other three are exact ints.
				function.C1 = new double[] { 1, 1, 0, 0.28f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45333), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 275 color.
		/// </summary>
		public static PdfPantoneColor PANTONE275
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.98f, 1, 0, 0.43f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45360), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 276 color.
		/// </summary>
		public static PdfPantoneColor PANTONE276
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// As in PANTONE274, three entries are exact ints; 0.58f widens to about
				// 0.5799999833.
				function.C1 = new double[] { 1, 1, 0, 0.58f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45387), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2705 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2705
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.4f, 0.3f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45414), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2715 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2715
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.57f widens to about 0.5699999928 and 0.45f to about 0.4499999881.
				function.C1 = new double[] { 0.57f, 0.45f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45443), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2725 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2725
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.77f, 0.68f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45472), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2735 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2735
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.95f widens to about 0.9499999881 and 0.03f to about 0.0299999993.
				function.C1 = new double[] { 1, 0.95f, 0, 0.03f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45501), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2745 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2745
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.95f, 0, 0.15f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45530), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2755 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2755
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.97f, 0, 0.3f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45559), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2765 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2765
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.97f widens to about 0.9700000286 and 0.45f to about 0.4499999881.
				function.C1 = new double[] { 1, 0.97f, 0, 0.45f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45588), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2706 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2706
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.19f widens to about 0.1899999976 and 0.09f to about 0.0900000036.
				function.C1 = new double[] { 0.19f, 0.09f, 0, 0  };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45617), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2716 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2716
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.45f, 0.29f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45646), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2726 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2726
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.79f, 0.66f, 0, 0  };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45675), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2736 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2736
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.91f widens to about 0.9100000262; the remaining entries are exact ints.
				function.C1 = new double[] { 1, 0.91f, 0, 0 };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45704), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2746 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2746
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.92f, 0, 0.1f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45733), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2756 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2756
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.94f widens to about 0.9399999976 and 0.29f to about 0.2899999917.
				function.C1 = new double[] { 1, 0.94f, 0, 0.29f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45762), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2766 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2766
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 1, 0.94f, 0, 0.47f };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45791), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2707 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2707
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This getter holds the smallest second entry in the file: 0.06f widens to about
				// 0.0599999987, and 0.17f to about 0.1700000018.
				function.C1 = new double[] { 0.17f, 0.06f, 0, 0  };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45820), TintTransform = function });
			}
		}

		/// <summary>
		/// Gets PANTONE 2717 color.
		/// </summary>
		public static PdfPantoneColor PANTONE2717
		{
			get
			{
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// 0.29f widens to about 0.2899999917 and 0.12f to about 0.1199999973.
				function.C1 = new double[] { 0.29f, 0.12f, 0, 0 };
				// This last getter passes 45849, the largest BatchBuildMethod integer in the file.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = MemoryInfo.BatchBuildMethod(45849), TintTransform = function });
			}
		}
	}
}
