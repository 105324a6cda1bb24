namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a color defined by the Pantone® PMS.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Gets Pantone® color 570.
		/// </summary>
		public static PdfPantoneColor PANTONE570 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56484), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.479999989271164, 0, 0.289999991655349, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 571.
		/// </summary>
		public static PdfPantoneColor PANTONE571 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56511), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.319999992847443, 0, 0.189999997615814, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 572.
		/// </summary>
		public static PdfPantoneColor PANTONE572 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56538), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.230000004172325, 0, 0.140000000596046, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 573.
		/// </summary>
		public static PdfPantoneColor PANTONE573 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56565), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.140000000596046, 0, 0.0900000035762787, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 574.
		/// </summary>
		public static PdfPantoneColor PANTONE574 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56592), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.340000003576279, 0, 0.810000002384186, 0.709999978542328 } } }); } }

		/// <summary>
		/// Gets Pantone® color 575.
		/// </summary>
		public static PdfPantoneColor PANTONE575 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56619), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.479999989271164, 0, 1, 0.529999971389771 } } }); } }

		/// <summary>
		/// Gets Pantone® color 576.
		/// </summary>
		public static PdfPantoneColor PANTONE576 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56646), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.490000009536743, 0, 1, 0.389999985694885 } } }); } }

		/// <summary>
		/// Gets Pantone® color 577.
		/// </summary>
		public static PdfPantoneColor PANTONE577 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56673), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.239999994635582, 0, 0.460000008344650, 0.100000001490116 } } }); } }

		/// <summary>
		/// Gets Pantone® color 578.
		/// </summary>
		public static PdfPantoneColor PANTONE578 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56700), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.200000002980232, 0, 0.400000005960464, 0.0599999986588955 } } }); } }

		/// <summary>
		/// Gets Pantone® color 579.
		/// </summary>
		public static PdfPantoneColor PANTONE579 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56727), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.170000001788139, 0, 0.340000003576279, 0.0299999993294477 } } }); } }

		/// <summary>
		/// Gets Pantone® color 580.
		/// </summary>
		public static PdfPantoneColor PANTONE580 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56754), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.119999997317791, 0, 0.259999990463257, 0.0199999995529652 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5743.
		/// </summary>
		public static PdfPantoneColor PANTONE5743 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56781), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.330000013113022, 0, 0.850000023841858, 0.819999992847443 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5753.
		/// </summary>
		public static PdfPantoneColor PANTONE5753 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56810), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.25, 0, 0.810000002384186, 0.670000016689301 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5763.
		/// </summary>
		public static PdfPantoneColor PANTONE5763 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56839), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.159999996423721, 0, 0.740000009536743, 0.569999992847443 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5773.
		/// </summary>
		public static PdfPantoneColor PANTONE5773 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56868), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0900000035762787, 0, 0.430000007152557, 0.379999995231628 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5783.
		/// </summary>
		public static PdfPantoneColor PANTONE5783 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56897), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0599999986588955, 0, 0.280000001192093, 0.270000010728836 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5793.
		/// </summary>
		public static PdfPantoneColor PANTONE5793 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56926), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0399999991059303, 0, 0.209999993443489, 0.180000007152557 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5803.
		/// </summary>
		public static PdfPantoneColor PANTONE5803 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56955), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0199999995529652, 0, 0.119999997317791, 0.109999999403954 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5747.
		/// </summary>
		public static PdfPantoneColor PANTONE5747 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(56984), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.319999992847443, 0, 1, 0.790000021457672 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5757.
		/// </summary>
		public static PdfPantoneColor PANTONE5757 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57013), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.270000010728836, 0, 0.949999988079071, 0.550000011920929 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5767.
		/// </summary>
		public static PdfPantoneColor PANTONE5767 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57042), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.150000005960464, 0, 0.680000007152557, 0.389999985694885 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5777.
		/// </summary>
		public static PdfPantoneColor PANTONE5777 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57071), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.100000001490116, 0, 0.490000009536743, 0.280000001192093 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5787.
		/// </summary>
		public static PdfPantoneColor PANTONE5787 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57100), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0700000002980232, 0, 0.310000002384186, 0.129999995231628 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5797.
		/// </summary>
		public static PdfPantoneColor PANTONE5797 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57129), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0500000007450581, 0, 0.239999994635582, 0.0900000035762787 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5807.
		/// </summary>
		public static PdfPantoneColor PANTONE5807 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57158), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0199999995529652, 0, 0.140000000596046, 0.0299999993294477 } } }); } }

		/// <summary>
		/// Gets Pantone® color 581.
		/// </summary>
		public static PdfPantoneColor PANTONE581 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57187), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0199999995529652, 0, 1, 0.720000028610229 } } }); } }

		/// <summary>
		/// Gets Pantone® color 582.
		/// </summary>
		public static PdfPantoneColor PANTONE582 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57214), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.129999995231628, 0, 1, 0.460000008344650 } } }); } }

		/// <summary>
		/// Gets Pantone® color 583.
		/// </summary>
		public static PdfPantoneColor PANTONE583 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57241), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.230000004172325, 0, 1, 0.170000001788139 } } }); } }

		/// <summary>
		/// Gets Pantone® color 584.
		/// </summary>
		public static PdfPantoneColor PANTONE584 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57268), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.119999997317791, 0, 0.790000021457672, 0.0599999986588955 } } }); } }

		/// <summary>
		/// Gets Pantone® color 585.
		/// </summary>
		public static PdfPantoneColor PANTONE585 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57295), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.109999999403954, 0, 0.660000026226044, 0.0199999995529652 } } }); } }

		/// <summary>
		/// Gets Pantone® color 586.
		/// </summary>
		public static PdfPantoneColor PANTONE586 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57322), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0900000035762787, 0, 0.529999971389771, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 587.
		/// </summary>
		public static PdfPantoneColor PANTONE587 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57349), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0.0500000007450581, 0, 0.400000005960464, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5815.
		/// </summary>
		public static PdfPantoneColor PANTONE5815 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57376), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.910000026226044, 0.790000021457672 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5825.
		/// </summary>
		public static PdfPantoneColor PANTONE5825 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57405), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0199999995529652, 0.870000004768372, 0.589999973773956 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5835.
		/// </summary>
		public static PdfPantoneColor PANTONE5835 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57434), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0199999995529652, 0.670000016689301, 0.400000005960464 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5845.
		/// </summary>
		public static PdfPantoneColor PANTONE5845 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57463), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.00999999977648258, 0.469999998807907, 0.300000011920929 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5855.
		/// </summary>
		public static PdfPantoneColor PANTONE5855 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57492), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.310000002384186, 0.180000007152557 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5865.
		/// </summary>
		public static PdfPantoneColor PANTONE5865 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57521), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.25, 0.129999995231628 } } }); } }

		/// <summary>
		/// Gets Pantone® color 5875.
		/// </summary>
		public static PdfPantoneColor PANTONE5875 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57550), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.259999990463257, 0.109999999403954 } } }); } }

		/// <summary>
		/// Gets Pantone® color 600.
		/// </summary>
		public static PdfPantoneColor PANTONE600 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57579), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.289999991655349, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 601.
		/// </summary>
		public static PdfPantoneColor PANTONE601 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57606), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.400000005960464, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 602.
		/// </summary>
		public static PdfPantoneColor PANTONE602 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57633), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.5, 0 } } }); } }

		/// <summary>
		/// Gets Pantone® color 603.
		/// </summary>
		public static PdfPantoneColor PANTONE603 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57660), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.689999997615814, 0.00999999977648258 } } }); } }

		/// <summary>
		/// Gets Pantone® color 604.
		/// </summary>
		public static PdfPantoneColor PANTONE604 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57687), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.879999995231628, 0.0299999993294477 } } }); } }

		/// <summary>
		/// Gets Pantone® color 605.
		/// </summary>
		public static PdfPantoneColor PANTONE605 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57714), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0199999995529652, 1, 0.0700000002980232 } } }); } }

		/// <summary>
		/// Gets Pantone® color 606.
		/// </summary>
		public static PdfPantoneColor PANTONE606 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57741), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0399999991059303, 1, 0.119999997317791 } } }); } }

		/// <summary>
		/// Gets Pantone® color 607.
		/// </summary>
		public static PdfPantoneColor PANTONE607 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57768), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.180000007152557, 0.00999999977648258 } } }); } }

		/// <summary>
		/// Gets Pantone® color 608.
		/// </summary>
		public static PdfPantoneColor PANTONE608 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57795), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.319999992847443, 0.0199999995529652 } } }); } }

		/// <summary>
		/// Gets Pantone® color 609.
		/// </summary>
		public static PdfPantoneColor PANTONE609 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57822), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.460000008344650, 0.0399999991059303 } } }); } }

		/// <summary>
		/// Gets Pantone® color 610.
		/// </summary>
		public static PdfPantoneColor PANTONE610 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57849), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.579999983310699, 0.0599999986588955 } } }); } }

		/// <summary>
		/// Gets Pantone® color 611.
		/// </summary>
		public static PdfPantoneColor PANTONE611 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57876), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.00999999977648258, 0.920000016689301, 0.109999999403954 } } }); } }

		/// <summary>
		/// Gets Pantone® color 612.
		/// </summary>
		public static PdfPantoneColor PANTONE612 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57903), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0199999995529652, 1, 0.200000002980232 } } }); } }

		/// <summary>
		/// Gets Pantone® color 613.
		/// </summary>
		public static PdfPantoneColor PANTONE613 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57930), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0399999991059303, 1, 0.300000011920929 } } }); } }

		/// <summary>
		/// Gets Pantone® color 614.
		/// </summary>
		public static PdfPantoneColor PANTONE614 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57957), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0, 0.200000002980232, 0.0399999991059303 } } }); } }

		/// <summary>
		/// Gets Pantone® color 615.
		/// </summary>
		public static PdfPantoneColor PANTONE615 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(57984), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.00999999977648258, 0.270000010728836, 0.0599999986588955 } } }); } }

		/// <summary>
		/// Gets Pantone® color 616.
		/// </summary>
		public static PdfPantoneColor PANTONE616 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(58011), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0199999995529652, 0.349999994039536, 0.0900000035762787 } } }); } }

		/// <summary>
		/// Gets Pantone® color 617.
		/// </summary>
		public static PdfPantoneColor PANTONE617 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(58038), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0199999995529652, 0.479999989271164, 0.170000001788139 } } }); } }

		/// <summary>
		/// Gets Pantone® color 618.
		/// </summary>
		public static PdfPantoneColor PANTONE618 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(58065), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0299999993294477, 0.870000004768372, 0.300000011920929 } } }); } }

		/// <summary>
		/// Gets Pantone® color 619.
		/// </summary>
		public static PdfPantoneColor PANTONE619 { get { return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(58092), TintTransform = new MivaFen.PdfFunctions.PdfExponentialFunction(true) { C1 = new double[] { 0, 0.0399999991059303, 1, 0.430000007152557 } } }); } }
	}
}
