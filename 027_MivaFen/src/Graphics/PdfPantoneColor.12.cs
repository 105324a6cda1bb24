/*
 * Supplies a set of static read-only properties, each building a new PdfPantoneColor around a
 * PdfSeparationColorSpace. That space gets its Colorant from ClientSettings.CloneDirectory and its
 * TintTransform from a PdfExponentialFunction. Every getter runs the same three steps: create the
 * function, assign its four-element C1 array, then build the separation space and pass it to the
 * PdfPantoneColor constructor. Nothing is cached or shared between properties or between reads, so
 * every access allocates new objects. Under the PDF exponential (Type 2) function definition, the
 * output at tint 1.0 equals C1, so each array fixes its color's full-strength appearance.
 */
using MivaFen.PdfFunctions;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents predefined Pantone color space.
	/// </summary>
	/// <remarks>
	/// Separation Pantone colors.
	/// </remarks>
	/// <category>Colors definitions</category>	
	public partial class PdfPantoneColor : PdfSeparationColor
	{
        /// <summary>
        /// PdfPantoneColor is a class and this getter calls new on every read, so two reads of
        /// PANTONE5487 return two distinct object references. Changing one returned color does not
        /// alter what the next read produces.
        /// </summary>
        public static PdfPantoneColor PANTONE5487
		{
			get
			{
				// Every getter in this file passes the same boolean argument, true, to this
				// constructor. Any difference between colors therefore comes only from C1 and the
				// CloneDirectory argument.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // These are float literals stored into a double array, so each is widened from its
                // float value rather than the exact decimal. For example, 0.35f becomes about
                // 0.3499999940 and 0.54f about 0.5400000215, so code comparing outputs needs a
                // small tolerance.
                tintTransform.C1 = new double[] { 0.35f, 0, 0.16f, 0.54f };
				// The object initializer runs after the parameterless PdfSeparationColorSpace
				// constructor, setting Colorant and then TintTransform. The space is complete
				// before PdfPantoneColor receives it. The integer passed to CloneDirectory differs
				// in every property here, giving each color its own colorant value.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55343), TintTransform = tintTransform });
			}
		}

        /// <summary>
        /// Under the Type 2 rule f(x) = C0 + x^N·(C1 − C0), x = 1 gives C1 whatever C0 and N are.
        /// At full tint this color therefore outputs about 0.17, 0, 0.09, 0.36.
        /// </summary>
        public static PdfPantoneColor PANTONE5497
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.17f, 0, 0.09f, 0.36f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55372), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// 0.1f widens to roughly 0.1000000015, so the first full-tint output of PANTONE5507 is
        /// slightly above 0.1, not exactly 0.1.
        /// </summary>
        public static PdfPantoneColor PANTONE5507
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.1f, 0, 0.06f, 0.27f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55401), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The second C1 entry is zero here, as it is in every property of this file. That output
        /// channel is therefore 0 at tint 1.0 for all of these colors.
        /// </summary>
        public static PdfPantoneColor PANTONE5517
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.08f, 0, 0.05f, 0.17f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55430), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The array belongs only to the function created in this getter. Editing these four
        /// numbers changes the full-tint output of PANTONE5527 and of no other property.
        /// </summary>
        public static PdfPantoneColor PANTONE5527
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.06f, 0, 0.04f, 0.11f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55459), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 has four entries, so the tint transform yields four outputs. PDF requires the tint
        /// transform's output count to match the component count of the separation's alternate
        /// color space.
        /// </summary>
        public static PdfPantoneColor PANTONE553
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.59f, 0, 0.53f, 0.8f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55488), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Traced through float widening, {0.78f, 0, 0.63f, 0.67f} is stored as about 0.7799999714,
        /// 0, 0.6299999952, 0.6700000167.
        /// </summary>
        public static PdfPantoneColor PANTONE554
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.78f, 0, 0.63f, 0.67f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55515), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// 0.75 is exactly representable as a float, so the first output is exactly 0.75 at full
        /// tint. Only 0.6f and 0.55f carry widening error here.
        /// </summary>
        public static PdfPantoneColor PANTONE555
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.75f, 0, 0.6f, 0.55f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55542), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Nothing in the getter checks that the C1 values lie between 0 and 1. A literal edited
        /// outside that range is handed to PdfExponentialFunction exactly as written.
        /// </summary>
        public static PdfPantoneColor PANTONE556
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.42f, 0, 0.33f, 0.27f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55569), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Reading this property inside a loop allocates a function, a separation space and a color
        /// on every iteration. A caller that needs the same color repeatedly can keep the returned
        /// instance.
        /// </summary>
        public static PdfPantoneColor PANTONE557
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3f, 0, 0.2f, 0.15f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55596), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE558
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.19f, 0, 0.14f, 0.09f };
                // The colorant is computed at access time, so an exception thrown by
                // CloneDirectory propagates out of this getter, and no PdfPantoneColor is
                // returned.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55623), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At tint 1.0, PANTONE559 outputs about 0.14, 0, 0.1, 0.06, so its first channel exceeds
        /// its fourth by about 0.08, up to float rounding.
        /// </summary>
        public static PdfPantoneColor PANTONE559
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.14f, 0, 0.1f, 0.06f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55650), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The fourth entry, 0.82, is larger than the first, 0.66. At full tint the fourth output
        /// channel is the strongest of the four for this color.
        /// </summary>
        public static PdfPantoneColor PANTONE5535
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.66f, 0, 0.57f, 0.82f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55677), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// 0.5f is exact in binary, so the third full-tint output is exactly 0.5. The 0.59 and 0.52
        /// entries are float approximations.
        /// </summary>
        public static PdfPantoneColor PANTONE5545
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.59f, 0, 0.5f, 0.52f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55706), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5555
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.43f, 0, 0.34f, 0.38f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55735), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Compared with PANTONE5555 above, every nonzero entry is smaller here: 0.43→0.3,
        /// 0.34→0.24 and 0.38→0.26.
        /// </summary>
        public static PdfPantoneColor PANTONE5565
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3f, 0, 0.24f, 0.26f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55764), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5575
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.2f, 0, 0.16f, 0.17f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55793), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Apart from C1 and the CloneDirectory argument, the lines of this getter are identical to
        /// the others. Changing a color means editing only those two values.
        /// </summary>
        public static PdfPantoneColor PANTONE5585
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.12f, 0, 0.11f, 0.1f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55822), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5595
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.07f, 0, 0.08f, 0.07f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55851), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The block is bound to its color only by the property name PANTONE560 and its literals.
        /// Nothing checks that the name and the array agree, so a copied block whose numbers were
        /// not updated still compiles.
        /// </summary>
        public static PdfPantoneColor PANTONE560
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.8f, 0, 0.63f, 0.75f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55880), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE561
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.85f, 0, 0.54f, 0.52f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55907), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The first entry 0.85 appears in both PANTONE561 and PANTONE562. These two differ only in
        /// the third and fourth entries: 0.54, 0.52 against 0.5, 0.31.
        /// </summary>
        public static PdfPantoneColor PANTONE562
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.85f, 0, 0.5f, 0.31f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55934), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE563
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.52f, 0, 0.32f, 0.01f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55961), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE564
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // The integer literal 0 in the fourth slot converts exactly to 0.0, so that
                // channel is zero at full tint. PANTONE565, 566 and 570 through 573 also end in 0.
                tintTransform.C1 = new double[] { 0.37f, 0, 0.2f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(55988), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE565
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // With the last entry 0, only the first and third channels are nonzero at tint
                // 1.0: about 0.23 and 0.13.
                tintTransform.C1 = new double[] { 0.23f, 0, 0.13f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56015), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE566
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.14f, 0, 0.1f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56042), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At 0.94, this fourth entry is the largest fourth value among all the arrays in this
        /// file.
        /// </summary>
        public static PdfPantoneColor PANTONE5605
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.65f, 0, 0.56f, 0.94f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56069), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5615
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.49f, 0, 0.44f, 0.64f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56098), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5625
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Here the third entry, 0.29, slightly exceeds the first, 0.28. In PANTONE5615
                // above, the first entry is larger.
                tintTransform.C1 = new double[] { 0.28f, 0, 0.29f, 0.48f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56127), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5635
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.13f, 0, 0.18f, 0.33f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56156), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5645
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // 0.07f, 0.11f and 0.23f are all inexact in binary, so all three nonzero full-tint
                // outputs of PANTONE5645 differ slightly from their decimal forms.
                tintTransform.C1 = new double[] { 0.07f, 0, 0.11f, 0.23f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56185), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5655
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.06f, 0, 0.09f, 0.16f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56214), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5665
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05f, 0, 0.07f, 0.1f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56243), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Each property has its own CloneDirectory argument, so reordering or duplicating getters
        /// does not merge two colors' colorants unless that integer is copied too.
        /// </summary>
        public static PdfPantoneColor PANTONE567
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.82f, 0, 0.64f, 0.7f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56272), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE568
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.88f, 0, 0.57f, 0.36f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56299), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE569
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // 0.98f is the largest first entry in this file and widens to about 0.9800000191.
                tintTransform.C1 = new double[] { 0.98f, 0, 0.57f, 0.17f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56326), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE570
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // 0.48 and 0.29 give the only nonzero outputs at full tint, because the fourth
                // literal is 0.
                tintTransform.C1 = new double[] { 0.48f, 0, 0.29f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56353), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE571
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.32f, 0, 0.19f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56380), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE572
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.23f, 0, 0.14f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56407), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE573
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.14f, 0, 0.09f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56434), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE574
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // The third entry, 0.81, exceeds the first, 0.34, unlike the entries from
                // PANTONE560 through PANTONE573 above, where the first entry is the larger.
                tintTransform.C1 = new double[] { 0.34f, 0, 0.81f, 0.71f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56461), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE575
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // The integer literal 1 in the third slot converts exactly to 1.0, the largest C1
                // value in this file. PANTONE576 and PANTONE5747 also use it.
                tintTransform.C1 = new double[] { 0.48f, 0, 1, 0.53f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56488), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE576
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.49f, 0, 1, 0.39f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56515), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE577
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // At tint 1.0 this color outputs about 0.24, 0, 0.46, 0.1, and 0.1f widens to
                // about 0.1000000015.
                tintTransform.C1 = new double[] { 0.24f, 0, 0.46f, 0.1f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56542), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE578
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.2f, 0, 0.4f, 0.06f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56569), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE579
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.17f, 0, 0.34f, 0.03f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56596), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE580
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // 0.02f here is the smallest nonzero fourth entry among PANTONE577 to PANTONE580,
                // whose fourth values fall 0.1, 0.06, 0.03, 0.02.
                tintTransform.C1 = new double[] { 0.12f, 0, 0.26f, 0.02f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56623), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The properties are not laid out in numeric order of their names: PANTONE5743 follows
        /// PANTONE580, and PANTONE5747 follows PANTONE5803. Look a color up by name, not by
        /// position.
        /// </summary>
        public static PdfPantoneColor PANTONE5743
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.33f, 0, 0.85f, 0.82f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56650), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5753
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.25f, 0, 0.81f, 0.67f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56679), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5763
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Compared with PANTONE5753 above, each nonzero entry drops: 0.25→0.16, 0.81→0.74
                // and 0.67→0.57.
                tintTransform.C1 = new double[] { 0.16f, 0, 0.74f, 0.57f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56708), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5773
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.09f, 0, 0.43f, 0.38f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56737), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5783
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // All three nonzero outputs of PANTONE5783 stay below 0.3 at full tint: about
                // 0.06, 0.28 and 0.27.
                tintTransform.C1 = new double[] { 0.06f, 0, 0.28f, 0.27f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56766), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5793
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.04f, 0, 0.21f, 0.18f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56795), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5803
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // 0.02f widens to about 0.0199999996, so the first full-tint output of PANTONE5803
                // is marginally below 0.02.
                tintTransform.C1 = new double[] { 0.02f, 0, 0.12f, 0.11f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56824), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5747
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // As in PANTONE575, the third entry is the integer 1 and converts exactly. At tint
                // 1.0 the third channel is exactly 1.0, while 0.32 and 0.79 are float
                // approximations.
                tintTransform.C1 = new double[] { 0.32f, 0, 1, 0.79f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56853), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5757
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.27f, 0, 0.95f, 0.55f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56882), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5767
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Even between the inexact literals, the stored doubles keep their order, so 0.68
                // stays greater than 0.39 after widening.
                tintTransform.C1 = new double[] { 0.15f, 0, 0.68f, 0.39f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56911), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5777
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.1f, 0, 0.49f, 0.28f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56940), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5787
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // This function is assigned to TintTransform only after C1 is set. The separation
                // space never sees a function whose C1 is still unassigned.
                tintTransform.C1 = new double[] { 0.07f, 0, 0.31f, 0.13f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56969), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5797
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05f, 0, 0.24f, 0.09f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(56998), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5807
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // This last getter follows the same pattern. At tint 1.0 it outputs about 0.02, 0,
                // 0.14, 0.03, with 0.02f stored as about 0.0199999996.
                tintTransform.C1 = new double[] { 0.02f, 0, 0.14f, 0.03f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(57027), TintTransform = tintTransform });
            }
        }
	}
}
