/*
 * Supplies a fixed set of named spot colors as static read-only properties, and each read builds a
 * brand-new PdfPantoneColor. Each getter follows the same steps. It creates a
 * PdfExponentialFunction and sets its C1 array to four numbers. It puts that function and a
 * colorant returned by MivaFen.Wpf.MemoryInfo.BatchBuildMethod into a new PdfSeparationColorSpace,
 * which the PdfPantoneColor constructor then receives. The getters share no state and cache
 * nothing, so they can be read in any order, and a caller that changes a returned color does not
 * affect later reads. The getters differ only in their C1 values and in the integer passed to
 * BatchBuildMethod.
 */
using MivaFen.PdfFunctions;
namespace MivaFen.Graphics
{
	 public partial class PdfPantoneColor : PdfSeparationColor
	{
		 /// <summary>
		 /// Every property in this class has the same shape. To add a color, copy one getter and
		 /// change only the C1 array and the BatchBuildMethod argument. Reusing another getter's
		 /// integer by mistake would give the new color that getter's colorant.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7420
		{
					// Because this getter uses new, two reads of PANTONE7420 return two distinct
					// objects. Reference equality between them is false, and callers that need a
					// single shared instance must keep their own.
					get
			  {
						 // The function is created inside the getter, so no two colors share one
						 // C1 array. The constructor argument is the same true value in every
						 // getter here.
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 // In a PDF exponential (Type 2) function the output is C0 + t^N × (C1 − C0). At
				 // full tint, t = 1, the four outputs are exactly these C1 values. Each literal is
				 // a single-precision value widened to double, so 0.800000011920929 is the float
				 // 0.8 and 0.41999998688697815 is the float 0.42.
				 expfunc.C1 = new double[] { 0, 0.800000011920929, 0.41999998688697815, 0.20000000298023224 };
				 // The object initializer sets Colorant and TintTransform before the constructor
				 // receives the color space, so the new color never sees one without the other.
				 // The colorant is whatever BatchBuildMethod returns for 64569.
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64569), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0, 1, 0.3 and 0.61. The second component is at its ceiling of 1.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7421
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 // 0.6100000143051147 is the float 0.61. Every C1 component in this class lies
				 // between 0 and 1 inclusive.
				 expfunc.C1 = new double[] { 0, 1, 0.30000001192092896, 0.6100000143051147 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64598), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// A light color. Its largest C1 component is only 0.09, and its fourth is exactly 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7422
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.09000000357627869, 0.05000000074505806, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64627), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Same layout as PANTONE7422, with zero in the first and fourth components and weights of
		 /// 0.55 and 0.23 in between.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7423
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.550000011920929, 0.23000000417232513, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64656), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Only the middle two components are nonzero, and at full tint they give 0.75 and 0.3.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7424
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.75, 0.30000001192092896, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64685), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Compared with PANTONE7424, all three nonzero outputs are higher: 0.9, 0.3 and 0.07.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7425
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.8999999761581421, 0.30000001192092896, 0.07000000029802322 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64714), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0, 1, 0.45 and 0.18. The second component is at 1, as in PANTONE7421
		 /// and PANTONE7427.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7426
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 1, 0.44999998807907104, 0.18000000715255737 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64743), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.6499999761581421 and 0.2800000011920929 are the floats 0.65 and 0.28. The function
		 /// reaches them at tint 1.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7427
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 1, 0.6499999761581421, 0.2800000011920929 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64772), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Its second and fourth components (0.8 and 0.55) are the largest here, and the third is
		 /// 0.45.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7428
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.800000011920929, 0.44999998807907104, 0.550000011920929 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64801), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// If the exponent is 1 and C0 is zero, half tint gives 0, 0.09, 0.015 and 0. The exact
		 /// midpoint depends on the exponent the constructor sets.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7429
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.18000000715255737, 0.029999999329447746, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64830), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The first component is nonzero here (0.02), unlike the preceding getters in this class,
		 /// and the last two are 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7430
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.019999999552965164, 0.3100000023841858, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64859), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.3799999952316284 is the float 0.38. Full tint yields 0, 0.38, 0.02 and 0.05.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7431
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.3799999952316284, 0.019999999552965164, 0.05000000074505806 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64888), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Same zero first component as PANTONE7431, with each remaining output raised: 0.55, 0.03
		 /// and 0.1.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7432
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.550000011920929, 0.029999999329447746, 0.10000000149011612 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64917), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The third and fourth components are equal at 0.15, so at every tint this color's last
		 /// two outputs match each other.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7433
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.75, 0.15000000596046448, 0.15000000596046448 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64946), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This differs from PANTONE7420 only in the third component, 0.15 here against 0.42
		 /// there. A copy-paste slip between the two would be easy to miss.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7434
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 0.800000011920929, 0.15000000596046448, 0.20000000298023224 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64975), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0, 1, 0.1 and 0.35. The second component is at its ceiling.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7435
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0, 1, 0.10000000149011612, 0.3499999940395355 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65004), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Only the first two components are nonzero (0.03 and 0.08), so this is one of the palest
		 /// entries.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7436
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.029999999329447746, 0.07999999821186066, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65033), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Same two-component layout as PANTONE7436, with both values larger: 0.06 and 0.2.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7437
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.05999999865889549, 0.20000000298023224, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65062), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The C1 values are 0.15, 0.35, 0 and 0. The next getter changes only the first
		 /// component.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7438
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.15000000596046448, 0.3499999940395355, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65091), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This matches PANTONE7438 except that the first component is 0.2 instead of 0.15.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7439
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.20000000298023224, 0.3499999940395355, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65120), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0.3, 0.4, 0 and 0. Only the first two components carry weight.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7440
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.30000001192092896, 0.4000000059604645, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65149), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.36000001430511475 is the float 0.36. The second component is exactly 0.5.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7441
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.36000001430511475, 0.5, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65178), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.699999988079071 is the float 0.7. With 0.5 in the first component, this is the
		 /// strongest of this run of two-component entries.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7442
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5, 0.699999988079071, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65207), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Very light. Full tint gives only 0.06 and 0.05 in the first two components, and 0 in
		 /// the rest.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7443
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.05999999865889549, 0.05000000074505806, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65236), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0.2, 0.17, 0 and 0. The first two components stay close to each other.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7444
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.20000000298023224, 0.17000000178813934, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65265), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// A small fourth component of 0.03 is added to a two-component color. The third component
		 /// stays 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7445
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.30000001192092896, 0.20000000298023224, 0, 0.029999999329447746 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65294), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The C1 values are 0.43, 0.38, 0 and 0. Both nonzero components are below one half.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7446
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.4300000071525574, 0.3799999952316284, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65323), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The fourth component of 0.19 joins a first of 0.6 and a second of 0.58.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7447
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.6000000238418579, 0.5799999833106995, 0, 0.1899999976158142 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65352), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The fourth component (0.55) outweighs the first two (0.32 and 0.42), and the third is
		 /// 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7448
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.3199999928474426, 0.41999998688697815, 0, 0.550000011920929 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65381), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// All four components are nonzero here: 0.72, 1, 0.77 and 0.4. It is the only such entry
		 /// between PANTONE7439 and PANTONE7456.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7449
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.7200000286102295, 1, 0.7699999809265137, 0.4000000059604645 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65410), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0.2, 0.1, 0 and 0. The first component is twice the second.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7450
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.20000000298023224, 0.10000000149011612, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65439), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.20999999344348907 is the float 0.21. The first component is 0.4.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7451
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.4000000059604645, 0.20999999344348907, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65468), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The first component is 0.5. The next getter changes only the second component, from
		 /// 0.32 to 0.26.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7452
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5, 0.3199999928474426, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65497), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This matches PANTONE7452 except for the second component, which is 0.26 instead of
		 /// 0.32.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7453
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5, 0.25999999046325684, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65526), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This follows PANTONE7453 with the second component lowered to 0.24 and a fourth of 0.1
		 /// added.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7454
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5, 0.23999999463558197, 0, 0.10000000149011612 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65555), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.5299999713897705 is the float 0.53. The first component is 0.8, and the last two are
		 /// 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7455
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.800000011920929, 0.5299999713897705, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65584), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0.55, 0.35, 0 and 0.07. Only the third component is zero.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7456
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.550000011920929, 0.3499999940395355, 0, 0.07000000029802322 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65613), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The second component is 0 and the third is small (0.02). The first component is 0.12.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7457
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.11999999731779099, 0, 0.019999999552965164, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65642), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The second component stays 0, and the others rise to 0.4, 0.05 and 0.06 at full tint.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7458
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.4000000059604645, 0, 0.05000000074505806, 0.05999999865889549 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65671), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.5699999928474426 and 0.12999999523162842 are the floats 0.57 and 0.13. The second
		 /// component is 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7459
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5699999928474426, 0, 0.05999999865889549, 0.12999999523162842 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65700), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Only the first and fourth components are nonzero. At full tint they give 1 and 0.05.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7460
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 1, 0, 0, 0.05000000074505806 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65729), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.7799999713897705 is the float 0.78. The second component is 0.28, and the rest are 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7461
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.7799999713897705, 0.2800000011920929, 0, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65758), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The first component is 1. Full tint also gives 0.5 in the second and 0.1 in the fourth.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7462
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 1, 0.5, 0, 0.10000000149011612 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65787), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This keeps the first component at 1 and moves toward a larger fourth component, 0.65,
		 /// with 0.43 in the second.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7463
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 1, 0.4300000071525574, 0, 0.6499999761581421 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65816), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The second and fourth components are 0, and the weights are 0.25 and 0.1. Compare this
		 /// with the next three entries.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7464
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.25, 0, 0.10000000149011612, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65845), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The third component is exactly half the first (0.25 against 0.5). Only the fourth
		 /// component separates this from PANTONE7475.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7465
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5, 0, 0.25, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65874), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.23000000417232513 is the float 0.23. The first component is 0.7, and the second and
		 /// fourth are 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7466
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.699999988079071, 0, 0.23000000417232513, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65903), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.949999988079071 is the float 0.95. The third component is 0.25, as in PANTONE7465.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7467
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.949999988079071, 0, 0.25, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65932), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The first component is 1. Full tint also gives 0.1 and 0.28 in the second and fourth
		 /// components.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7468
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 1, 0.10000000149011612, 0, 0.2800000011920929 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65961), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Same zero third component as PANTONE7468, with the second and fourth raised to 0.2 and
		 /// 0.4.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7469
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 1, 0.20000000298023224, 0, 0.4000000059604645 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(65990), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 0.8, 0.15, 0 and 0.45. This is the last entry in this run with a
		 /// nonzero second component.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7470
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.800000011920929, 0.15000000596046448, 0, 0.44999998807907104 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66019), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.14000000059604645 is the float 0.14. The second and fourth components are 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7471
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.2800000011920929, 0, 0.14000000059604645, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66048), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.5199999809265137 is the float 0.52. This is close to PANTONE7465, which has 0.5 in
		 /// the first component and the same 0.25 in the third.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7472
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5199999809265137, 0, 0.25, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66077), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// All but the second component are nonzero: 0.7, 0.38 and 0.08.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7473
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.699999988079071, 0, 0.3799999952316284, 0.07999999821186066 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66106), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// 0.2199999988079071 is the float 0.22. The first component is 0.9, and the third is
		 /// 0.28.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7474
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.8999999761581421, 0, 0.2800000011920929, 0.2199999988079071 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66135), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This matches PANTONE7465 except for a fourth component of 0.3.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7475
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.5, 0, 0.25, 0.30000001192092896 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66164), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// Full tint gives 1, 0, 0.43 and 0.6. The first component is at its ceiling.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7476
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 1, 0, 0.4300000071525574, 0.6000000238418579 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66193), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The fourth component (0.68) is the largest in this class, and the first is 0.8.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7477
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.800000011920929, 0, 0.10000000149011612, 0.6800000071525574 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66222), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// A light entry. The first and third components are 0.18 and 0.14, and the others are 0.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7478
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.18000000715255737, 0, 0.14000000059604645, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66251), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// The C1 values are 0.55, 0, 0.5 and 0. The next getter changes only the first component.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7479
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.550000011920929, 0, 0.5, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66280), TintTransform = expfunc }); 
				 }
		}

		 /// <summary>
		 /// This matches PANTONE7479 except that the first component is 0.6. The colorant comes
		 /// from BatchBuildMethod with 66309.
		 /// </summary>
		 public static PdfPantoneColor PANTONE7480
		{
					get
			  {
						 PdfExponentialFunction expfunc = new PdfExponentialFunction(true);
				 expfunc.C1 = new double[] { 0.6000000238418579, 0, 0.5, 0 };
				 return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(66309), TintTransform = expfunc }); 
				 }
		}

	}
}
