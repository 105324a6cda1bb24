/*
 * Supplies a set of named spot colors, each one built from scratch by a static property getter
 * every time it is read. A getter creates an exponential function, sets its C1 array to four
 * component values, and passes that function as the tint transform to a new separation color space
 * along with an ink name. It then wraps the color space in a new PdfPantoneColor and returns it.
 * Nothing is cached or shared between getters, so two reads of the same property give distinct
 * objects. The getters take no input, need no setup and can be called in any order.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF spot color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets PANTONE549 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE549
        {
			// Each read repeats the whole construction and allocates three new objects, so a
			// caller that uses one color many times can keep the returned instance instead of
			// reading the property again.
			get {
				// The constructor argument is passed as given. C0 and the exponent are not set in
				// any getter here, so the function keeps whatever values its constructor assigns
				// to them.
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Under the PDF exponential (Type 2) rule, the output is C0 + t^N × (C1 − C0), so
				// at full tint t = 1 the four outputs equal this array exactly: 0.52, 0.06, 0,
				// 0.25.
				function.C1 = new double[] { 0.52f,0.06f,0,0.25 };

				// The Colorant string is the ink name placed in the separation color space. The
				// tint transform is what turns a single tint value into the four components
				// derived from C1 when that ink is not used directly.
				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 549 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE550 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE550
        {
			// Built the same way as the previous property; only the four C1 values and the ink
			// name differ.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// If C0 were zero and N were 1, a half tint would give 0.19, 0.02, 0, 0.095, which
				// is half of each entry.
				function.C1 = new double[] { 0.38f,0.04f,0,0.19f };

				// The color space and function made here are separate objects from those of any
				// later read, so changing one returned color's parts does not change what the next
				// read returns.
				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 550 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE551 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE551
        {
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// PDF requires the number of function outputs, which is set by this array's
				// length, to match the component count of the separation's alternate space. Every
				// getter in this class supplies four entries.
				function.C1 = new double[] { 0.27f,0.03f,0,0.13f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 551 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE552 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE552
        {
			// This getter follows the same pattern with a different ink name and array.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The second and third entries are zero, so those outputs are C0 + t^N × (0 − C0).
				// If C0 is zero they stay zero at every tint, and only the first and fourth
				// outputs change with tint.
				function.C1 = new double[] { 0.15f,0,0,0.09f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 552 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5463 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5463
        {
			// This property starts a run of getters whose names end in 3, each with a zero second
			// entry.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// A first entry of 1 is the top of the 0 to 1 range that PDF device color
				// components use, so that output reaches its maximum at full tint.
				function.C1 = new double[] { 1,0,0.18f,0.83f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5463 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5473 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5473
        {
			// Same construction, new objects on every read.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// At full tint the outputs are 0.82, 0, 0.28, 0.52. At tint 0.25, with C0 zero and
				// N equal to 1, they would be 0.205, 0, 0.07, 0.13.
				function.C1 = new double[] { 0.82f,0,0.28f,0.52f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5473 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5483 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5483
        {
			// Reading this property cannot fail on bad input because it takes none. The only work
			// it does is allocation.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.62f,0,0.21f,0.31f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5483 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5493 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5493
        {
			// Same pattern as the neighbouring getters; only the data differs.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.43f,0,0.14f,0.21f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5493 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5503 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5503
        {
			// This getter builds its own function, so the exponent set by the constructor applies
			// to this color alone.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The exponent changes how tint maps to output. With C0 zero and N equal to 2,
				// tint 0.5 gives t^N = 0.25, so the outputs would be 0.0725, 0, 0.025, 0.035
				// rather than half of each entry.
				function.C1 = new double[] { 0.29f,0,0.1f,0.14f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5503 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5513 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5513
        {
			// Same three-step construction: function, color space, color.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The fourth entry, 0.05, is the smallest in this run so far. With C0 zero, the
				// fourth output stays at or below 0.05 for every tint between 0 and 1.
				function.C1 = new double[] { 0.18f,0,0.07f,0.05f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5513 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5523 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5523
        {
			// A new function and color space are created here too; no object is reused from
			// another getter.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.11f,0,0.05f,0.03f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5523 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5467 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5467
        {
			// This property starts a run whose names end in 7, again with the second entry at
			// zero.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// Like PANTONE5463, the first entry is 1. The fourth entry is larger here, 0.94
				// against 0.83, so this color's full-tint fourth output is higher.
				function.C1 = new double[] { 1,0,0.33f,0.94f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5467 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5477 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5477
        {
			// Same construction pattern; values and name differ.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.55f,0,0.27f,0.73f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5477 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5487 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5487
        {
			// Each getter sets C1 once, before the function is handed to the color space, so the
			// color space never holds a function with an unset C1.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.35f,0,0.16f,0.54f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5487 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5497 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5497
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The outputs at full tint are 0.17, 0, 0.09, 0.36. If the tint is 0, the output
				// is C0 whatever this array holds.
				function.C1 = new double[] { 0.17f,0,0.09f,0.36f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5497 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5507 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5507
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.1f,0,0.06f,0.27f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5507 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5517 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5517
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.08f,0,0.05f,0.17f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5517 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5527 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5527
        {
			// This getter ends the run of names ending in 7.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// All four entries are at or below 0.11. With C0 zero and N equal to 1, the tint
				// 0.5 outputs would be 0.03, 0, 0.02, 0.055.
				function.C1 = new double[] { 0.06f,0,0.04f,0.11f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5527 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE553 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE553
        {
			// This property starts a run of three-digit ink numbers from 553 upward.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.59f,0,0.53f,0.8f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 553 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE554 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE554
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// With C0 zero, the ratio between outputs is the same at every tint, because each
				// output is C1 scaled by the same t^N. For example, the first output is always
				// 0.78 / 0.67 times the fourth.
				function.C1 = new double[] { 0.78f,0,0.63f,0.67f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 554 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE555 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE555
        {
			// Same construction; each output has its own entry in the array.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.75,0,0.6f,0.55f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 555 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE556 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE556
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.42f,0,0.33f,0.27f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 556 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE557 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE557
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// At full tint the outputs are 0.3, 0, 0.2, 0.15. At tint 0.4, with C0 zero and N
				// equal to 1, they would be 0.12, 0, 0.08, 0.06.
				function.C1 = new double[] { 0.3f,0,0.2f,0.15f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 557 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE558 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE558
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.19f,0,0.14f,0.09f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 558 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE559 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE559
        {
			// This getter ends the 553 to 559 run.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.14f,0,0.1f,0.06f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 559 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5535 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5535
        {
			// This property starts a run of names ending in 5, each with a zero second entry.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.66f,0,0.57f,0.82f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5535 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5545 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5545
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.59f,0,0.5,0.52f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5545 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5555 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5555
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.43f,0,0.34f,0.38f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5555 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5565 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5565
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.3f,0,0.24f,0.26f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5565 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5575 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5575
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.2f,0,0.16f,0.17f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5575 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5585 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5585
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.12f,0,0.11f,0.1f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5585 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5595 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5595
        {
			// This getter ends the run of names ending in 5.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// This is one of the few arrays where the third entry (0.08) is larger than the
				// first (0.07), so at full tint the third output is the larger of the two.
				function.C1 = new double[] { 0.07f,0,0.08f,0.07f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5595 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE560 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE560
        {
			// This property starts the 560 to 566 run.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.8f,0,0.63f,0.75 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 560 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE561 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE561
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.85f,0,0.54f,0.52f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 561 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE562 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE562
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.85f,0,0.5,0.31f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 562 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE563 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE563
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The fourth entry is 0.01, so with C0 zero the fourth output stays at or below
				// 0.01 for any tint.
				function.C1 = new double[] { 0.52f,0,0.32f,0.01f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 563 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE564 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE564
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The fourth entry is 0, so with C0 zero the fourth output is 0 at every tint,
				// unlike the earlier arrays where it grows with tint.
				function.C1 = new double[] { 0.37f,0,0.2f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 564 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE565 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE565
        {
			// Same pattern; the fourth entry is again zero.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.23f,0,0.13f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 565 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE566 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE566
        {
			// This getter ends the 560 to 566 run.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.14f,0,0.1f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 566 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5605 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5605
        {
			// This property starts a second run of names ending in 5, from 5605 to 5665.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The fourth entry, 0.94, is near the top of the 0 to 1 range, so that output
				// comes close to its maximum at full tint.
				function.C1 = new double[] { 0.65f,0,0.56f,0.94f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5605 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5615 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5615
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.49f,0,0.44f,0.64f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5615 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5625 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5625
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The third entry (0.29) is slightly larger than the first (0.28). With C0 zero
				// and N equal to 1, tint 0.5 would give 0.14, 0, 0.145, 0.24.
				function.C1 = new double[] { 0.28f,0,0.29f,0.48f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5625 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5635 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5635
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.13f,0,0.18f,0.33f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5635 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5645 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5645
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.07f,0,0.11f,0.23f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5645 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5655 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5655
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.06f,0,0.09f,0.16f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5655 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE5665 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE5665
        {
			// This getter ends the 5605 to 5665 run.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.05f,0,0.07f,0.1f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 5665 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE567 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE567
        {
			// This property starts the 567 to 573 run.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.82f,0,0.64f,0.7f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 567 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE568 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE568
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.88f,0,0.57f,0.36f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 568 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE569 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE569
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The first entry, 0.98, is just below 1, so at full tint that output is 0.98 and
				// does not reach the maximum.
				function.C1 = new double[] { 0.98f,0,0.57f,0.17f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 569 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE570 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE570
        {
			// Same pattern; this array again has a zero fourth entry.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.48f,0,0.29f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 570 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE571 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE571
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.32f,0,0.19f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 571 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE572 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE572
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.23f,0,0.14f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 572 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE573 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE573
        {
			// This getter ends the 567 to 573 run.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.14f,0,0.09f,0 };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 573 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE574 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE574
        {
			// This property starts the 574 to 580 run, where the third entry is large compared
			// with the first.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// At full tint the outputs are 0.34, 0, 0.81, 0.71, so the third output is more
				// than twice the first.
				function.C1 = new double[] { 0.34f,0,0.81f,0.71f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 574 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE575 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE575
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// The third entry is 1, so at full tint the third output reaches the top of the 0
				// to 1 range.
				function.C1 = new double[] { 0.48f,0,1,0.53f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 575 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE576 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE576
        {
			// Same pattern; the third entry is 1 here as well.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.49f,0,1,0.39f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 576 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE577 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE577
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.24f,0,0.46f,0.1f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 577 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE578 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE578
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.2f,0,0.4f,0.06f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 578 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE579 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE579
        {
			// Same pattern.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				function.C1 = new double[] { 0.17f,0,0.34f,0.03f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 579 C", TintTransform = function });
			}
        }

        /// <summary>
        /// Gets PANTONE580 PDF spot color.
        /// </summary>
        public static PdfPantoneColor PANTONE580
        {
			// This is the last getter in the file. It is built the same way as all the others,
			// with new objects on each read.
			get {
				PdfExponentialFunction function = new PdfExponentialFunction(true);
				// With C0 zero and N equal to 1, tint 0.5 would give 0.06, 0, 0.13, 0.01, which is
				// half of each entry in this array.
				function.C1 = new double[] { 0.12f,0,0.26f,0.02f };

				return new PdfPantoneColor (new PdfSeparationColorSpace { Colorant = "PANTONE 580 C", TintTransform = function });
			}
        }
    }
}
