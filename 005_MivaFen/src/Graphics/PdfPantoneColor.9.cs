/*
 * Supplies a set of named spot colors as static properties of the partial PdfPantoneColor type,
 * and every property builds its color the same way. A getter first creates an exponential
 * tint-transform function whose C1 array holds four output components. It then creates a
 * PdfSeparationColorSpace whose Colorant comes from SelectionResolver.NavigateProcess with an
 * integer that belongs to that property alone. Finally it passes that space to the PdfPantoneColor
 * constructor. No state is shared or cached between properties, so the only order that matters is
 * inside each getter: the function must exist before the color space that refers to it, and the
 * space must be complete before it is wrapped.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Every read runs the whole getter again, so two reads of PANTONE446 return two distinct
		/// PdfPantoneColor objects, each with its own function and color-space objects. Compare
		/// colors by their content rather than by reference, and expect each later read to build
		/// fresh objects again.
		/// </summary>
		public static PdfPantoneColor PANTONE446
		{
			get
			{
				// Under the PDF exponential interpolation function, C1 is the output at input 1.0,
				// so a full tint of this colorant maps to the four values 0.21, 0, 0.23, 0.75. The
				// array length sets the number of outputs, so every entry in this file keeps
				// exactly four. The literals carry an f suffix, so each is a float widened to
				// double when stored: 0.210f becomes about 0.2099999934 rather than exactly 0.21,
				// which matters for exact comparisons.
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.210f, 0.000f, 0.230f, 0.750f }};
				// Colorant and TintTransform are assigned in the object initializer after the
				// parameterless constructor runs, so the space is complete only once both are set.
				// The integer passed to NavigateProcess is the only per-color input to that call.
				// Across this file the arguments rise from 49536 to 51524 with no repeats.
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49536), TintTransform = tintTransformFunction };
				// The fully built color space is handed to the PdfPantoneColor constructor, which
				// is the only link between the space and the returned color in this getter.
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// Same construction as PANTONE446. Only the four C1 values and the NavigateProcess
		/// argument differ, and every property below repeats this pattern.
		/// </summary>
		public static PdfPantoneColor PANTONE447
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.160f, 0.000f, 0.310f, 0.820f }};
				// NavigateProcess is called on every read of the property, not once per type, so
				// its cost and any side effects recur with each access.
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49563), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// The WarmGray1 to WarmGray11 series keeps the first output component at zero, while the
		/// other three never decrease as the number grows. For example, the fourth component goes
		/// 0.06, 0.09, 0.17 and so on up to 0.62 at WarmGray11.
		/// </summary>
		public static PdfPantoneColor WarmGray1
		{
			get
			{
				// At full tint WarmGray1 yields 0, 0.02, 0.03, 0.06, the smallest values of its
				// series.
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.020f, 0.030f, 0.060f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49590), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray2
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.020f, 0.050f, 0.090f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49633), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray3
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.040f, 0.080f, 0.170f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49676), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray4
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.040f, 0.090f, 0.240f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49719), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray5
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.050f, 0.100f, 0.290f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49762), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray6
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.060f, 0.120f, 0.310f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49805), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray7
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.080f, 0.140f, 0.380f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49848), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray8
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.090f, 0.160f, 0.430f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49891), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray9
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.110f, 0.200f, 0.470f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49934), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray10
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.140f, 0.280f, 0.550f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(49977), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor WarmGray11
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.170f, 0.340f, 0.620f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50022), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// CoolGray1 to CoolGray7 put all their weight in the fourth component, which rises from
		/// 0.06 to 0.37, while the first three components stay zero.
		/// </summary>
		public static PdfPantoneColor CoolGray1
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.060f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50067), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray2
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.100f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50110), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray3
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.170f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50153), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray4
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.240f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50196), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray5
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.290f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50239), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray6
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.310f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50282), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray7
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.000f, 0.370f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50325), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray8
		{
			get
			{
				// CoolGray8 is the first of its series with a nonzero second component, 0.01,
				// which becomes 0.02 at CoolGray10 and CoolGray11. The first and third components
				// stay zero through CoolGray11.
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.010f, 0.000f, 0.430f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50368), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray9
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.010f, 0.000f, 0.510f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50411), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray10
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.020f, 0.000f, 0.600f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50454), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor CoolGray11
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.020f, 0.000f, 0.680f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50499), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// Black2 to Black7 follow no shared progression. Each has a high fourth component between
		/// 0.82 and 1.0, combined with a different mix of the other three.
		/// </summary>
		public static PdfPantoneColor Black2
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.030f, 0.550f, 0.870f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50544), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor Black3
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.600f, 0.000f, 0.600f, 0.910f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50579), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor Black4
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.220f, 1.000f, 0.890f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50614), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor Black5
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.400f, 0.220f, 0.870f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50649), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor Black6
		{
			get
			{
				// Black6 is the only entry in this file with two components at 1.0, the first and
				// the fourth, and the only one whose first component reaches 1.0.
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 1.000f, 0.350f, 0.000f, 1.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50684), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor Black7
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.000f, 0.150f, 0.820f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50719), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE448, 449 and 450 keep the third component at 1.0 while the other three do not
		/// rise. At full tint, 448 gives 0.65, 0.58, 1.0, 0.35 and 450 gives 0.60, 0.50, 1.0, 0.22.
		/// </summary>
		public static PdfPantoneColor PANTONE448
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.650f, 0.580f, 1.000f, 0.350f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50754), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE449
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.650f, 0.550f, 1.000f, 0.280f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50781), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE450
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.600f, 0.500f, 1.000f, 0.220f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50808), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// From PANTONE451 to PANTONE454 the fourth component is zero and the other three shrink
		/// step by step. For example, the third goes 0.58, 0.42, 0.27, 0.17.
		/// </summary>
		public static PdfPantoneColor PANTONE451
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.330f, 0.280f, 0.580f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50835), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE452
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.240f, 0.180f, 0.420f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50862), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE453
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.140f, 0.100f, 0.270f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50889), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE454
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.090f, 0.060f, 0.170f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50916), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// Properties are not in numeric order of their names: the 4485 to 4545 group sits between
		/// PANTONE454 and PANTONE455. Find a color by its property name, not by its place in the
		/// file.
		/// </summary>
		public static PdfPantoneColor PANTONE4485
		{
			get
			{
				// In this group the first component is zero and the other three fall with each
				// entry, from 0.26, 1.0, 0.69 here to 0.03, 0.19, 0.06 at PANTONE4545.
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.260f, 1.000f, 0.690f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50943), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE4495
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.200f, 0.950f, 0.460f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(50972), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE4505
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.150f, 0.780f, 0.360f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51001), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE4515
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.090f, 0.500f, 0.240f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51030), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE4525
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.070f, 0.390f, 0.170f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51059), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE4535
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.040f, 0.300f, 0.110f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51088), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE4545
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.030f, 0.190f, 0.060f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51117), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE455 to 457 hold the second component at 0.17 or 0.15 and the third at 1.0. They
		/// differ mainly in the fourth component: 0.65, 0.43, 0.28.
		/// </summary>
		public static PdfPantoneColor PANTONE455
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.170f, 1.000f, 0.650f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51146), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE456
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.150f, 1.000f, 0.430f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51173), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE457
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.150f, 1.000f, 0.280f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51200), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE458 to 461 have a zero fourth component, and their third component drops 0.73,
		/// 0.55, 0.44, 0.35.
		/// </summary>
		public static PdfPantoneColor PANTONE458
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.100f, 0.100f, 0.730f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51227), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE459
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.060f, 0.070f, 0.550f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51254), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE460
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.040f, 0.050f, 0.440f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51281), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE461
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.030f, 0.030f, 0.350f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51308), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE462 to 464 keep the third component at 1.0 and vary the first component most:
		/// 0.50, 0.30, 0.10.
		/// </summary>
		public static PdfPantoneColor PANTONE462
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.500f, 0.580f, 1.000f, 0.450f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51335), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE463
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.300f, 0.560f, 1.000f, 0.370f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51362), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE464
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.100f, 0.490f, 1.000f, 0.350f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51389), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE465 to 468 again have a zero fourth component, and each of the other three is
		/// smaller than in the entry before. For example, the first goes 0.20, 0.12, 0.09, 0.06.
		/// </summary>
		public static PdfPantoneColor PANTONE465
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.200f, 0.320f, 0.580f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51416), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE466
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.120f, 0.220f, 0.430f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51443), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE467
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.090f, 0.150f, 0.340f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51470), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		public static PdfPantoneColor PANTONE468
		{
			get
			{
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.060f, 0.090f, 0.230f, 0.000f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51497), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
		/// <summary>
		/// PANTONE4625 passes 51524, the largest NavigateProcess argument here. A property added
		/// after it follows the same three steps: build the function, build the space from it, then
		/// wrap the space in a PdfPantoneColor.
		/// </summary>
		public static PdfPantoneColor PANTONE4625
		{
			get
			{
				// At full tint this yields 0, 0.60, 1.0, 0.79, so the third component is again the
				// one at its maximum.
				var tintTransformFunction = new PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.000f, 0.600f, 1.000f, 0.790f }};
				var colorSpace = new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(51524), TintTransform = tintTransformFunction };
				return new PdfPantoneColor(colorSpace);
			}
		}
	}
}
