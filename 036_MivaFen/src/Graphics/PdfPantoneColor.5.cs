/*
 * Supplies named spot colours as static properties of the partial class, each returning a newly
 * built PdfPantoneColor. Every getter follows the same steps. It creates a
 * PdfFunctions.PdfExponentialFunction and gives it a four-entry C1 array. It then builds a
 * PdfSeparationColorSpace whose Colorant comes from MivaFen.Win.ActivatorEditor.ConnectActivity
 * with a fixed integer and whose TintTransform is that function, and passes the space to the
 * PdfPantoneColor constructor. No static field caches the results, so the properties share no
 * state, can be read in any order, and each read allocates a new function, array, colour space and
 * colour.
 */
namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor { 
		/// <summary>
		/// Each read runs the getter again and returns a distinct object, so two reads of this
		/// property are not reference-equal. Changes made to one returned instance never reach
		/// later reads.
		/// </summary>
		public static PdfPantoneColor PANTONE5477  {
            get { 
                // The function is built first because the colour space initializer below takes it
                // as TintTransform. Every getter in this class passes the same constructor
                // argument, true.
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				// The long literals are the double values of single-precision roundings. For
				// example, 0.55000001192092896 is not equal to the double 0.55, so any equality
				// check against two-decimal figures needs a small tolerance. The entries here read
				// roughly 0.55, 0, 0.27, 0.73.
				tintTransform.C1 = new double[]{0.55000001192092896,0,0.27000001072883606,0.73000001907348633}; 
				// Object initializer assignments run after the PdfSeparationColorSpace constructor
				// and in written order, so Colorant is set before TintTransform. Each property in
				// this class passes its own integer to ConnectActivity.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58509), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// Built the same way as the property above. Each nonzero entry is smaller than in
		/// PANTONE5477: 0.35 against 0.55, 0.16 against 0.27, and 0.54 against 0.73.
		/// </summary>
		public static PdfPantoneColor PANTONE5487  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.34999999403953552,0,0.15999999642372131,0.54000002145767212}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58538), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries keep falling along this group at 0.17, 0, 0.09, 0.36, about half of
		/// PANTONE5487's first and third values.
		/// </summary>
		public static PdfPantoneColor PANTONE5497  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.17000000178813934,0,0.090000003576278687,0.36000001430511475}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58567), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.10, 0, 0.06, 0.27. The literal 0.10000000149011612 is the
		/// single-precision rounding of 0.1, not the double 0.1.
		/// </summary>
		public static PdfPantoneColor PANTONE5507  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.10000000149011612,0,0.059999998658895493,0.27000001072883606}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58596), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The values are about 0.08, 0, 0.05, 0.17. Like every array in this class, it has four
		/// entries and the second is 0.
		/// </summary>
		public static PdfPantoneColor PANTONE5517  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.079999998211860657,0,0.050000000745058060,0.17000000178813934}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58625), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// This ends the decreasing run that began at PANTONE5477. Across that run the first entry
		/// has gone 0.55, 0.35, 0.17, 0.10, 0.08 and now 0.06.
		/// </summary>
		public static PdfPantoneColor PANTONE5527  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.059999998658895493,0,0.039999999105930328,0.10999999940395355}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58654), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// A new run starts at about 0.59, 0, 0.53, 0.80. The fourth entry is higher than any
		/// fourth entry in the previous run, whose top was 0.73.
		/// </summary>
		public static PdfPantoneColor PANTONE553  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.58999997377395630,0,0.5299999713897705,0.80000001192092896}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58683), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.78, 0, 0.63, 0.67. Here the first entry exceeds the fourth, the
		/// reverse of PANTONE553.
		/// </summary>
		public static PdfPantoneColor PANTONE554  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.77999997138977051,0,0.62999999523162842,0.67000001668930054}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58710), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The first entry, 0.75, is exactly representable in binary, so it has no rounding tail.
		/// The other nonzero entries read about 0.60 and 0.55.
		/// </summary>
		public static PdfPantoneColor PANTONE555  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.75,0,0.60000002384185791,0.55000001192092896}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58737), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.42, 0, 0.33, 0.27. From here to PANTONE559, all three nonzero
		/// entries shrink at each step.
		/// </summary>
		public static PdfPantoneColor PANTONE556  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.41999998688697815,0,0.33000001311302185,0.27000001072883606}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58764), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.30, 0, 0.20, 0.15, each below the matching entry of PANTONE556.
		/// </summary>
		public static PdfPantoneColor PANTONE557  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.30000001192092896,0,0.20000000298023224,0.15000000596046448}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58791), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.19, 0, 0.14, 0.09. The literal 0.090000003576278687 is the
		/// single-precision form of 0.09.
		/// </summary>
		public static PdfPantoneColor PANTONE558  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.18999999761581421,0,0.14000000059604645,0.090000003576278687}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58818), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// This ends the run at about 0.14, 0, 0.10, 0.06.
		/// </summary>
		public static PdfPantoneColor PANTONE559  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.14000000059604645,0,0.10000000149011612,0.059999998658895493}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58845), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.66, 0, 0.57, 0.82. The fourth entry is the largest value in this
		/// array.
		/// </summary>
		public static PdfPantoneColor PANTONE5535  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.66000002622604370,0,0.56999999284744263,0.81999999284744263}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58872), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The third entry, 0.5, is exact in binary. The other nonzero entries read about 0.59 and
		/// 0.52.
		/// </summary>
		public static PdfPantoneColor PANTONE5545  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.58999997377395630,0,0.5,0.51999998092651367}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58901), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.43, 0, 0.34, 0.38, each nonzero entry below PANTONE5545's.
		/// </summary>
		public static PdfPantoneColor PANTONE5555  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.43000000715255737,0,0.34000000357627869,0.37999999523162842}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58930), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.30, 0, 0.24, 0.26. The first literal is the same as
		/// PANTONE557's, but the third and fourth entries are larger.
		/// </summary>
		public static PdfPantoneColor PANTONE5565  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.30000001192092896,0,0.23999999463558197,0.25999999046325684}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58959), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.20, 0, 0.16, 0.17, continuing the downward run from PANTONE5535.
		/// </summary>
		public static PdfPantoneColor PANTONE5575  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.20000000298023224,0,0.1599999964237213,0.17000000178813934}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(58988), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.12, 0, 0.11, 0.10, so the three nonzero entries are now nearly
		/// equal.
		/// </summary>
		public static PdfPantoneColor PANTONE5585  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.11999999731779099,0,0.10999999940395355,0.10000000149011612}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59017), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.07, 0, 0.08, 0.07. The first and fourth literals are identical,
		/// and the third is slightly larger than the first, unlike the earlier arrays of this run.
		/// </summary>
		public static PdfPantoneColor PANTONE5595  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.070000000298023224,0,0.079999998211860657,0.070000000298023224}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59046), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.80, 0, 0.63, 0.75. The fourth entry, 0.75, is exact, and the
		/// third literal equals PANTONE554's.
		/// </summary>
		public static PdfPantoneColor PANTONE560  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.80000001192092896,0,0.62999999523162842,0.75}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59075), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.85, 0, 0.54, 0.52, so the first entry is well above the other
		/// two.
		/// </summary>
		public static PdfPantoneColor PANTONE561  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.85000002384185791,0,0.54000002145767212,0.51999998092651367}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59102), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The first entry (about 0.85) matches PANTONE561 and the third is an exact 0.5. The
		/// fourth entry drops to about 0.31.
		/// </summary>
		public static PdfPantoneColor PANTONE562  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.85000002384185791,0,0.5,0.31000000238418579}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59129), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.52, 0, 0.32, 0.01. The fourth entry is close to zero but not
		/// zero.
		/// </summary>
		public static PdfPantoneColor PANTONE563  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.51999998092651367,0,0.31999999284744263,0.0099999997764825821}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59156), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// From here through PANTONE566 the fourth entry is exactly 0, leaving two nonzero entries,
		/// about 0.37 and 0.20.
		/// </summary>
		public static PdfPantoneColor PANTONE564  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.37000000476837158,0,0.20000000298023224,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59183), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.23, 0, 0.13, 0. Both the first and third are below PANTONE564's.
		/// </summary>
		public static PdfPantoneColor PANTONE565  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.23000000417232513,0,0.12999999523162842,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59210), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.14, 0, 0.10, 0. The first and third literals match PANTONE559's,
		/// but this array has 0 in place of that array's fourth entry.
		/// </summary>
		public static PdfPantoneColor PANTONE566  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.14000000059604645,0,0.10000000149011612,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59237), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.65, 0, 0.56, 0.94. At 0.94, this is the largest fourth entry in
		/// the class.
		/// </summary>
		public static PdfPantoneColor PANTONE5605  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.64999997615814209,0,0.56000000238418579,0.93999999761581421}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59264), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.49, 0, 0.44, 0.64, each below the matching entry of PANTONE5605.
		/// </summary>
		public static PdfPantoneColor PANTONE5615  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.49000000953674316,0,0.43999999761581421,0.63999998569488525}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59293), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.28, 0, 0.29, 0.48. The third entry now slightly exceeds the
		/// first.
		/// </summary>
		public static PdfPantoneColor PANTONE5625  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.28000000119209290,0,0.28999999165534973,0.47999998927116394}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59322), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.13, 0, 0.18, 0.33, continuing the fall from PANTONE5625.
		/// </summary>
		public static PdfPantoneColor PANTONE5635  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.12999999523162842,0,0.18000000715255737,0.33000001311302185}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59351), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.07, 0, 0.11, 0.23. The first literal matches PANTONE5595's.
		/// </summary>
		public static PdfPantoneColor PANTONE5645  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.070000000298023224,0,0.10999999940395355,0.23000000417232513}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59380), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.06, 0, 0.09, 0.16.
		/// </summary>
		public static PdfPantoneColor PANTONE5655  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.059999998658895493,0,0.090000003576278687,0.1599999964237213}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59409), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.05, 0, 0.07, 0.10, the smallest in the run that began at
		/// PANTONE5605.
		/// </summary>
		public static PdfPantoneColor PANTONE5665  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.050000000745058060,0,0.070000000298023224,0.10000000149011612}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59438), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.82, 0, 0.64, 0.70.
		/// </summary>
		public static PdfPantoneColor PANTONE567  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.81999999284744263,0,0.63999998569488525,0.699999988079071}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59467), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.88, 0, 0.57, 0.36. Compared with PANTONE567, the first entry
		/// grows while the fourth falls.
		/// </summary>
		public static PdfPantoneColor PANTONE568  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.87999999523162842,0,0.56999999284744263,0.36000001430511475}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59494), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// At about 0.98, this is the highest first entry in the class. The third literal is the
		/// same as PANTONE568's, about 0.57.
		/// </summary>
		public static PdfPantoneColor PANTONE569  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.98000001907348633,0,0.56999999284744263,0.17000000178813934}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59521), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// From here through PANTONE573 the fourth entry is exactly 0 again. The other nonzero
		/// entries read about 0.48 and 0.29.
		/// </summary>
		public static PdfPantoneColor PANTONE570  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.47999998927116394,0,0.28999999165534973,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59548), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.32, 0, 0.19, 0.
		/// </summary>
		public static PdfPantoneColor PANTONE571  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.31999999284744263,0,0.18999999761581421,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59575), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.23, 0, 0.14, 0. The first literal matches PANTONE565's.
		/// </summary>
		public static PdfPantoneColor PANTONE572  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.23000000417232513,0,0.14000000059604645,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59602), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.14, 0, 0.09, 0, the lowest of this run with a zero fourth entry.
		/// </summary>
		public static PdfPantoneColor PANTONE573  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.14000000059604645,0,0.090000003576278687,0}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59629), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.34, 0, 0.81, 0.71. From here to the end of the class, the third
		/// entry is larger than the first in every array.
		/// </summary>
		public static PdfPantoneColor PANTONE574  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.34000000357627869,0,0.81000000238418579,0.70999997854232788}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59656), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The third entry is exactly 1, the upper end of the 0 to 1 span that all entries in this
		/// class stay within. The other nonzero entries read about 0.48 and 0.53.
		/// </summary>
		public static PdfPantoneColor PANTONE575  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.47999998927116394,0,1,0.5299999713897705}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59683), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// This array also has 1 as its third entry. It differs from PANTONE575 mainly in the
		/// fourth entry, about 0.39 against 0.53.
		/// </summary>
		public static PdfPantoneColor PANTONE576  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.49000000953674316,0,1,0.38999998569488525}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59710), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.24, 0, 0.46, 0.10.
		/// </summary>
		public static PdfPantoneColor PANTONE577  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.23999999463558197,0,0.46000000834465027,0.10000000149011612}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59737), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.20, 0, 0.40, 0.06.
		/// </summary>
		public static PdfPantoneColor PANTONE578  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.20000000298023224,0,0.4000000059604645,0.059999998658895493}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59764), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.17, 0, 0.34, 0.03.
		/// </summary>
		public static PdfPantoneColor PANTONE579  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.17000000178813934,0,0.34000000357627869,0.029999999329447746}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59791), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.12, 0, 0.26, 0.02, ending the run from PANTONE577.
		/// </summary>
		public static PdfPantoneColor PANTONE580  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.11999999731779099,0,0.25999999046325684,0.019999999552965164}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59818), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.33, 0, 0.85, 0.82.
		/// </summary>
		public static PdfPantoneColor PANTONE5743  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.33000001311302185,0,0.85000002384185791,0.81999999284744263}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59845), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The first entry is exactly 0.25, with no rounding tail. The other nonzero entries read
		/// about 0.81 and 0.67.
		/// </summary>
		public static PdfPantoneColor PANTONE5753  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.25,0,0.81000000238418579,0.67000001668930054}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59874), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.16, 0, 0.74, 0.57.
		/// </summary>
		public static PdfPantoneColor PANTONE5763  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.1599999964237213,0,0.74000000953674316,0.56999999284744263}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59903), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.09, 0, 0.43, 0.38.
		/// </summary>
		public static PdfPantoneColor PANTONE5773  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.090000003576278687,0,0.43000000715255737,0.37999999523162842}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59932), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.06, 0, 0.28, 0.27.
		/// </summary>
		public static PdfPantoneColor PANTONE5783  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.059999998658895493,0,0.28000000119209290,0.27000001072883606}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59961), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.04, 0, 0.21, 0.18.
		/// </summary>
		public static PdfPantoneColor PANTONE5793  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.039999999105930328,0,0.20999999344348907,0.18000000715255737}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(59990), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.02, 0, 0.12, 0.11. Its first entry is the smallest nonzero first
		/// entry in the class.
		/// </summary>
		public static PdfPantoneColor PANTONE5803  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.019999999552965164,0,0.11999999731779099,0.10999999940395355}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(60019), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// Declaration order has no effect, because each property stands alone and reads no other.
		/// This one holds about 0.32, 0, 1, 0.79, with an exact 1.
		/// </summary>
		public static PdfPantoneColor PANTONE5747  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.31999999284744263,0,1,0.79000002145767212}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(60048), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.27, 0, 0.95, 0.55.
		/// </summary>
		public static PdfPantoneColor PANTONE5757  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.27000001072883606,0,0.94999998807907104,0.55000001192092896}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(60077), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.15, 0, 0.68, 0.39.
		/// </summary>
		public static PdfPantoneColor PANTONE5767  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.15000000596046448,0,0.68000000715255737,0.38999998569488525}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(60106), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.10, 0, 0.49, 0.28.
		/// </summary>
		public static PdfPantoneColor PANTONE5777  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.10000000149011612,0,0.49000000953674316,0.2800000011920929}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(60135), TintTransform = tintTransform});
            }
        } 
		/// <summary>
		/// The entries are about 0.07, 0, 0.31, 0.13. Like every getter above, this one builds new
		/// objects on each read, so a caller that needs one shared instance must store the result
		/// itself.
		/// </summary>
		public static PdfPantoneColor PANTONE5787  {
            get { 
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true); 
				tintTransform.C1 = new double[]{0.070000000298023224,0,0.31000000238418579,0.12999999523162842}; 
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Win.ActivatorEditor.ConnectActivity(60164), TintTransform = tintTransform});
            }
        }
    } 
} 
