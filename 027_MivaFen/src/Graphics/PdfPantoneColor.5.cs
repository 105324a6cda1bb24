/*
 * Builds a series of named colors, exposed as static read-only properties of the partial
 * PdfPantoneColor class, each put together from scratch whenever it is read. Every getter takes
 * the same path: it creates a PdfSeparationColorSpace, sets its Colorant from
 * ClientSettings.CloneDirectory called with an integer of its own, attaches a
 * PdfExponentialFunction whose C1 holds a four-element array, and passes the finished space to the
 * PdfPantoneColor constructor. Nothing is cached or shared between getters or between calls, so
 * the properties can be read in any order and any number of times. The getters differ only in that
 * integer and in the four numbers.
 */
using MivaFen.Mono;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a PANTONE color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		#region
		/// <summary>
		/// Gets the PANTONE2728 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2728
		{
			// PANTONE2728 has no backing field, so every read runs this body again and returns a
			// new PdfPantoneColor. Two reads give two distinct objects, so a caller that needs one
			// shared instance has to keep the first result.
			get
			{
				// The space is created inside the getter, so changes made to the space of a color
				// already handed out cannot show up in a color obtained by a later read.
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// The colorant comes from ClientSettings.CloneDirectory with an argument that no
				// other property here uses. The arguments grow from each property to the next down
				// the file, and swapping two of them would pair one color's numbers with another
				// color's colorant.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43073);

				// Every getter in this file passes the same argument, true, so it plays no part in
				// telling the colors apart; only the colorant and the array set next do that.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The stored components are 0.9599999785423279, 0.6899999976158142, 0 and 0. Tails
				// like these are exactly what the float literals 0.96f and 0.69f become when
				// widened to double, so a test that compares them with the short decimals 0.96 or
				// 0.69 needs a tolerance.
				tintTransform.C1 = new double[4] { 0.9599999785423279, 0.6899999976158142, 0d, 0d };

				// The array is set before the function is attached, and both steps happen before
				// the constructor call, so the color receives a space that already carries both
				// its Colorant and its TintTransform.
				colorSpace.TintTransform = tintTransform;

				// The constructor receives only the configured space; everything that makes
				// PANTONE2728 differ from its neighbours travels inside that object.
				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2738 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2738
		{
			// As with PANTONE2728, each read rebuilds the whole object graph, so reading this
			// property in a loop allocates a new space, function and color every time.
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 43102 here against 43073 for PANTONE2728; changing one of these values
				// affects only the property that holds it.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43102);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// Compared with PANTONE2728, the first component rises from about 0.96 to exactly
				// 1, the second from about 0.69 to about 0.87, and the fourth moves from 0 to
				// about 0.02.
				tintTransform.C1 = new double[4] { 1d, 0.8700000047683716, 0d, 0.019999999552965164 };

				// Without this assignment the function built above would stay in a local variable
				// and never reach the returned color.
				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2748 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2748
		{
			// No caching here either, so reference comparisons between two reads of PANTONE2748
			// are always false.
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// The integer is passed straight through; this getter does nothing else to the
				// value before it becomes the Colorant.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43131);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// Along this run the first component stays at 1 while the fourth grows: about 0.02
				// for PANTONE2738, about 0.14 here, about 0.26 for PANTONE2758 and about 0.44 for
				// PANTONE2768.
				tintTransform.C1 = new double[4] { 1d, 0.8799999952316284, 0d, 0.14000000059604645 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2758 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2758
		{
			// Independent of every other getter: nothing it builds is reused by PANTONE2748 or
			// PANTONE2768.
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43160);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.800000011920929 is 0.8f widened to double, just above 0.8; the first component
				// is exactly 1 and the third exactly 0.
				tintTransform.C1 = new double[4] { 1d, 0.800000011920929, 0d, 0.25999999046325684 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2768 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2768
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 43189 is taken by this property alone; the colorant of the returned
				// color is whatever CloneDirectory yields for it.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43189);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.78, 0 and about 0.44, which has the largest fourth
				// component of the five getters from PANTONE2728 to PANTONE2768.
				tintTransform.C1 = new double[4] { 1d, 0.7799999713897705, 0d, 0.4399999976158142 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE277 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE277
		{
			// PANTONE277 comes between PANTONE2768 and PANTONE278 in the file, but that position
			// has no effect at run time, because no getter reads another.
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43218);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// Only the first two components are nonzero, about 0.27 and 0.07. PANTONE278
				// (about 0.39 and 0.14) and PANTONE279 (about 0.68 and 0.34) keep the same shape
				// with larger values.
				tintTransform.C1 = new double[4] { 0.27000001072883606, 0.07000000029802322, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE278 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE278
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 43245; as with every other property, the value is written inline rather
				// than read from a shared field.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43245);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.38999998569488525 is 0.39f widened, just below 0.39, and 0.14000000059604645
				// is 0.14f widened, just above 0.14.
				tintTransform.C1 = new double[4] { 0.38999998569488525, 0.14000000059604645, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE279 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE279
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43272);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first component is about 0.68 and the second about 0.34, and the third and
				// fourth are 0.
				tintTransform.C1 = new double[4] { 0.6800000071525574, 0.3400000035762787, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE280 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE280
		{
			// Same construction steps again; the only values that change are on the CloneDirectory
			// line and the array line.
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43299);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// PANTONE280 and PANTONE281 share their first two components, 1 and about 0.72,
				// and differ only in the fourth: about 0.18 here and about 0.32 in PANTONE281.
				tintTransform.C1 = new double[4] { 1d, 0.7200000286102295, 0d, 0.18000000715255737 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE281 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE281
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43326);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The fourth component is about 0.32, written as 0.3199999928474426, which is
				// 0.32f widened and slightly below 0.32.
				tintTransform.C1 = new double[4] { 1d, 0.7200000286102295, 0d, 0.3199999928474426 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE282 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE282
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43353);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.68, 0 and about 0.54, so after PANTONE280 and
				// PANTONE281 the fourth value keeps rising in PANTONE282.
				tintTransform.C1 = new double[4] { 1d, 0.6800000071525574, 0d, 0.5400000214576721 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE283 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE283
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43380);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The shape goes back to two nonzero leading components: about 0.35 and 0.09 here,
				// about 0.55 and 0.19 for PANTONE284, and about 0.89 and 0.43 for PANTONE285.
				tintTransform.C1 = new double[4] { 0.3499999940395355, 0.09000000357627869, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE284 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE284
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 43407 belongs to PANTONE284 only.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43407);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 0.550000011920929, 0.1899999976158142, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE285 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE285
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43434);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first component is about 0.89, not 1, and the fourth is 0, so this array has
				// the same shape as PANTONE283 and PANTONE284.
				tintTransform.C1 = new double[4] { 0.8899999856948853, 0.4300000071525574, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE286 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE286
		{
			// A fresh PdfPantoneColor is returned on each read, as in every other getter in this
			// class part.
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43461);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// With the first component at 1, the second stays between about 0.64 and 0.68 from
				// PANTONE286 to PANTONE289, while the fourth goes about 0.02, 0.12, 0.23 and 0.6.
				tintTransform.C1 = new double[4] { 1d, 0.6600000262260437, 0d, 0.019999999552965164 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE287 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE287
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43488);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0.6800000071525574, 0d, 0.11999999731779099 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE288 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE288
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43515);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The fourth component, 0.23000000417232513, is 0.23f widened and sits slightly
				// above 0.23.
				tintTransform.C1 = new double[4] { 1d, 0.6700000166893005, 0d, 0.23000000417232513 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE289 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE289
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43542);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// About 0.6 in the fourth slot is the largest fourth value from PANTONE286 through
				// PANTONE289.
				tintTransform.C1 = new double[4] { 1d, 0.6399999856948853, 0d, 0.6000000238418579 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE290 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE290
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43569);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.25 has an exact binary form and so has no tail, while the second component,
				// 0.019999999552965164, is 0.02f widened to double.
				tintTransform.C1 = new double[4] { 0.25, 0.019999999552965164, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE291 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE291
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43596);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.33, about 0.03, 0 and 0; the small second value is
				// 0.03f widened and lies just below 0.03.
				tintTransform.C1 = new double[4] { 0.33000001311302185, 0.029999999329447746, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE292 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE292
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43623);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.49 and about 0.11, followed by two zeros, so this
				// array has the same shape as PANTONE290 and PANTONE291.
				tintTransform.C1 = new double[4] { 0.49000000953674316, 0.10999999940395355, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE293 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE293
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43650);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// From PANTONE293 to PANTONE296 the first component is 1 and the second stays
				// around 0.46 to 0.58, while the fourth goes about 0.02, 0.21, 0.4 and 0.7.
				tintTransform.C1 = new double[4] { 1d, 0.5699999928474426, 0d, 0.019999999552965164 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE294 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE294
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43677);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0.5799999833106995, 0d, 0.20999999344348907 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE295 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE295
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43704);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.4000000059604645 is 0.4f widened and sits slightly above 0.4.
				tintTransform.C1 = new double[4] { 1d, 0.5699999928474426, 0d, 0.4000000059604645 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE296 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE296
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43731);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.699999988079071 is 0.7f widened and sits just below 0.7, so a check such as
				// value >= 0.7 is false for this component.
				tintTransform.C1 = new double[4] { 1d, 0.46000000834465027, 0d, 0.699999988079071 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2905 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2905
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 43758; this property name is four digits long, but the getter body is
				// identical in form to the three-digit ones around it.
				colorSpace.Colorant = ClientSettings.CloneDirectory(43758);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.41, about 0.02, 0 and 0, so the first component is
				// larger here than in PANTONE290 (0.25) and PANTONE291 (about 0.33).
				tintTransform.C1 = new double[4] { 0.4099999964237213, 0.019999999552965164, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2915 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2915
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43787);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 0.5899999737739563, 0.07000000029802322, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2925 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2925
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43816);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.85, about 0.24, 0 and 0.
				tintTransform.C1 = new double[4] { 0.8500000238418579, 0.23999999463558197, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2935 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2935
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43845);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first component is 1 and the fourth is 0, unlike PANTONE2945 (about 0.14)
				// and PANTONE2955 (about 0.37), which share the same second component of about
				// 0.45.
				tintTransform.C1 = new double[4] { 1d, 0.46000000834465027, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2945 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2945
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43874);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0.44999998807907104, 0d, 0.14000000059604645 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2955 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2955
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43903);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0.44999998807907104, 0d, 0.3700000047683716 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2965 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2965
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43932);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.38, 0 and about 0.64, so this array has the
				// largest fourth value from PANTONE2905 to PANTONE2965.
				tintTransform.C1 = new double[4] { 1d, 0.3799999952316284, 0d, 0.6399999856948853 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE297 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE297
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43961);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.009999999776482582 is 0.01f widened, slightly below 0.01, and is the second
				// component here.
				tintTransform.C1 = new double[4] { 0.49000000953674316, 0.009999999776482582, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE298 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE298
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(43988);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.69, about 0.07, 0 and 0.
				tintTransform.C1 = new double[4] { 0.6899999976158142, 0.07000000029802322, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE299 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE299
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44015);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.85, about 0.19, 0 and 0; the first value matches the
				// first component of PANTONE2925.
				tintTransform.C1 = new double[4] { 0.8500000238418579, 0.1899999976158142, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE300 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE300
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44042);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.44, 0 and 0. PANTONE301 keeps 1 and about 0.45 but
				// adds a fourth value of about 0.18.
				tintTransform.C1 = new double[4] { 1d, 0.4399999976158142, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE301 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE301
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44069);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0.44999998807907104, 0d, 0.18000000715255737 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE302 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE302
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44096);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// All four values, 1, 0.25, 0 and 0.5, are exact binary fractions, so this array
				// stores them with no widening tails.
				tintTransform.C1 = new double[4] { 1d, 0.25, 0d, 0.5 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE303 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE303
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44123);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.11, 0 and about 0.74, so this array has the
				// highest fourth value among the getters up to here.
				tintTransform.C1 = new double[4] { 1d, 0.10999999940395355, 0d, 0.7400000095367432 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2975 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2975
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 44150 is taken by PANTONE2975 alone; the arguments keep rising even
				// where the property names jump from three digits back to four.
				colorSpace.Colorant = ClientSettings.CloneDirectory(44150);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// This is the first array in the file with a nonzero third component, about 0.05,
				// and a second component of 0. 0.30000001192092896 is 0.3f widened, slightly above
				// 0.3.
				tintTransform.C1 = new double[4] { 0.30000001192092896, 0d, 0.05000000074505806, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2985 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2985
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44179);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.59, 0, about 0.06 and 0, which is the same shape as
				// PANTONE2975.
				tintTransform.C1 = new double[4] { 0.5899999737739563, 0d, 0.05999999865889549, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE2995 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE2995
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44208);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The nonzero middle value moves back to the second slot here (about 0.11, with 0
				// in the third), so which slot holds it does not follow file order.
				tintTransform.C1 = new double[4] { 0.8999999761581421, 0.10999999940395355, 0d, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3005 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3005
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44237);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0.3400000035762787, 0d, 0.019999999552965164 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3015 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3015
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44266);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.3, 0 and about 0.2. The second value is 0.3f
				// widened and the fourth is 0.2f widened, and both sit slightly above their
				// decimals.
				tintTransform.C1 = new double[4] { 1d, 0.30000001192092896, 0d, 0.20000000298023224 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3025 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3025
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44295);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.17, 0 and about 0.51.
				tintTransform.C1 = new double[4] { 1d, 0.17000000178813934, 0d, 0.5099999904632568 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3035 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3035
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44324);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, 0, about 0.05 and about 0.72, so this array has a nonzero
				// third component together with a nonzero fourth.
				tintTransform.C1 = new double[4] { 1d, 0d, 0.05000000074505806, 0.7200000286102295 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE304 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE304
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				// Argument 44353; as elsewhere, the returned color gets whatever colorant
				// CloneDirectory gives for it.
				colorSpace.Colorant = ClientSettings.CloneDirectory(44353);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.3, 0, about 0.08 and 0; PANTONE305 and PANTONE306
				// keep this shape.
				tintTransform.C1 = new double[4] { 0.30000001192092896, 0d, 0.07999999821186066, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE305 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE305
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44380);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 0.5099999904632568, 0d, 0.09000000357627869, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE306 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE306
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44407);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.75 is exact in binary and needs no tail, while 0.07000000029802322 is 0.07f
				// widened.
				tintTransform.C1 = new double[4] { 0.75, 0d, 0.07000000029802322, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE307 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE307
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44434);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.16, 0 and about 0.27.
				tintTransform.C1 = new double[4] { 1d, 0.1599999964237213, 0d, 0.27000001072883606 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE308 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE308
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44461);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, about 0.05, 0 and about 0.47. The small second value is
				// 0.05f widened, the same stored double that appears as the third component of
				// PANTONE2975.
				tintTransform.C1 = new double[4] { 1d, 0.05000000074505806, 0d, 0.4699999988079071 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE309 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE309
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44488);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The fourth component, 0.7200000286102295, is the same stored double as in
				// PANTONE3035; the two arrays differ only in the third component, about 0.09 here
				// against about 0.05 there.
				tintTransform.C1 = new double[4] { 1d, 0d, 0.09000000357627869, 0.7200000286102295 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE310 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE310
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44515);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.10000000149011612 is 0.1f widened, just above 0.1; the first component is
				// about 0.43.
				tintTransform.C1 = new double[4] { 0.4300000071525574, 0d, 0.10000000149011612, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE311 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE311
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44542);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.63, 0, about 0.12 and 0.
				tintTransform.C1 = new double[4] { 0.6299999952316284, 0d, 0.11999999731779099, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE312 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE312
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44569);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.96, 0, about 0.11 and 0. The first value is the same
				// stored double as the first component of PANTONE2728.
				tintTransform.C1 = new double[4] { 0.9599999785423279, 0d, 0.10999999940395355, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE313 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE313
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44596);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// From PANTONE313 to PANTONE316 the first component is 1. The third goes about
				// 0.08, 0.09, 0.12 and 0.27, and the fourth goes about 0.13, 0.3, 0.43 and 0.68.
				tintTransform.C1 = new double[4] { 1d, 0d, 0.07999999821186066, 0.12999999523162842 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE314 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE314
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44623);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[4] { 1d, 0d, 0.09000000357627869, 0.30000001192092896 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE315 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE315
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44650);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The third component matches the one in PANTONE311, about 0.12, but here the
				// first is 1 and the fourth is about 0.43.
				tintTransform.C1 = new double[4] { 1d, 0d, 0.11999999731779099, 0.4300000071525574 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE316 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE316
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44677);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are 1, 0, about 0.27 and about 0.68, so this array has the
				// largest third value in the file.
				tintTransform.C1 = new double[4] { 1d, 0d, 0.27000001072883606, 0.6800000071525574 };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3105 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3105
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44704);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first value, 0.4300000071525574, is the same as in PANTONE310, but the third
				// is about 0.12 instead of about 0.1.
				tintTransform.C1 = new double[4] { 0.4300000071525574, 0d, 0.11999999731779099, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3115 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3115
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44733);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first value, about 0.63, matches PANTONE311, and the third is about 0.18
				// instead of about 0.12.
				tintTransform.C1 = new double[4] { 0.6299999952316284, 0d, 0.18000000715255737, 0d };

				colorSpace.TintTransform = tintTransform;

				return new PdfPantoneColor(colorSpace);
			}
		}

		/// <summary>
		/// Gets the PANTONE3125 PANTONE color.
		/// </summary>
		public static PdfPantoneColor PANTONE3125
		{
			get
			{
				PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
				colorSpace.Colorant = ClientSettings.CloneDirectory(44762);

				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The components are about 0.83, 0, about 0.21 and 0, which is the same shape as
				// PANTONE3105 and PANTONE3115.
				tintTransform.C1 = new double[4] { 0.8299999833106995, 0d, 0.20999999344348907, 0d };

				colorSpace.TintTransform = tintTransform;

				// The returned color is a new object with its own space and function, as with
				// every other property here.
				return new PdfPantoneColor(colorSpace);
			}
		}
		#endregion
	}
}
