/*
 * Provides a catalogue of named spot inks as static properties. Each property builds a new
 * separation colour every time it is read. Every getter follows the same path: it creates an
 * exponential function, sets its C1 array to the four output components that full tint of the ink
 * maps to, and makes that function the tint transform of a separation colour space named after the
 * ink. It then passes that space to the colour's constructor. No state is shared between
 * properties or between two reads of one property, so they can be read in any order and from any
 * caller.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Define specific PANTONE color by name.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2562</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2562
        {
            // Nothing is cached, so reading this property twice returns two distinct objects. A
            // reference comparison between them is false, and a caller that uses the colour
            // repeatedly should keep the first result in a variable.
            get
            {
                // The function is created fresh for this colour alone. Changing C1 on the tint
                // transform of one returned colour therefore cannot alter any other colour handed
                // out by this class.
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Under the PDF Type 2 exponential form, output = C0 + t^N × (C1 − C0), so tint t
                // = 1 always yields exactly these four values. If C0 is zeros and N is 1, tint 0.5
                // gives 0.095, 0.175, 0, 0. The f-suffixed literals are float values widened to
                // double, so 0.19f is stored as about 0.18999999761 rather than 0.19.
                exponentialFunction.C1 = new double[] { 0.19f, 0.35f, 0.00f, 0.00f };

                // The object initializer sets Colorant and TintTransform on the space before the
                // outer constructor call receives it. The constructor therefore never sees a space
                // without a name or a function. The colorant string is the ink's name in the
                // output, and PDF treats separations with equal names as the same ink.
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2562 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2572</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2572
        {
            // Like every getter here, this one allocates three new objects per read: the function,
            // the colour space and the colour.
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.30, 0.47, 0, 0. On the linear reading (C0 zeros, N = 1), tint
                // 0.2 gives 0.06, 0.094, 0, 0.
                exponentialFunction.C1 = new double[] { 0.30f, 0.47f, 0.00f, 0.00f };

                // The digits in the colorant string match the property name, with a space and a
                // trailing C added. Keep both in step when editing, since the string, not the
                // property name, is what reaches the document.
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2572 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2582</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2582
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.46, 0.72, 0, 0. On the linear reading, tint 0.25 gives 0.115,
                // 0.18, 0, 0.
                exponentialFunction.C1 = new double[] { 0.46f, 0.72f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2582 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2592</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2592
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.60, 0.90, 0, 0. On the linear reading, tint 0.5 gives 0.30,
                // 0.45, 0, 0.
                exponentialFunction.C1 = new double[] { 0.60f, 0.90f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2592 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2602</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2602
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // This is the first entry in its row with a nonzero fourth component. Full tint
                // yields 0.63, 1.00, 0, 0.03. On the linear reading, tint 0.4 gives 0.252, 0.4, 0,
                // 0.012.
                exponentialFunction.C1 = new double[] { 0.63f, 1.00f, 0.00f, 0.03f };

                // The function produces four outputs, so the alternate colour space that receives
                // them must take four components. PDF requires the tint transform's output count
                // to match that space.
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2602 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2612</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2612
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.64, 1.00, 0, 0.14. On the linear reading, tint 0.5 gives
                // 0.32, 0.5, 0, 0.07.
                exponentialFunction.C1 = new double[] { 0.64f, 1.00f, 0.00f, 0.14f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2612 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2622</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2622
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.57, 0.98, 0, 0.46. On the linear reading, tint 0.1 gives
                // 0.057, 0.098, 0, 0.046.
                exponentialFunction.C1 = new double[] { 0.57f, 0.98f, 0.00f, 0.46f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2622 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2563</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2563
        {
            // The properties are grouped by the last digit of the ink number rather than sorted
            // numerically. Since each one is independent, their order in the class has no effect.
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.22, 0.33, 0, 0. On the linear reading, tint 0.3 gives 0.066,
                // 0.099, 0, 0.
                exponentialFunction.C1 = new double[] { 0.22f, 0.33f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2563 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2573</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2573
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.30, 0.43, 0, 0. On the linear reading, tint 0.5 gives 0.15,
                // 0.215, 0, 0.
                exponentialFunction.C1 = new double[] { 0.30f, 0.43f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2573 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2583</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2583
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.46, 0.63, 0, 0. On the linear reading, tint 0.2 gives 0.092,
                // 0.126, 0, 0.
                exponentialFunction.C1 = new double[] { 0.46f, 0.63f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2583 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2593</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2593
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.61, 0.89, 0, 0. On the linear reading, tint 0.1 gives 0.061,
                // 0.089, 0, 0.
                exponentialFunction.C1 = new double[] { 0.61f, 0.89f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2593 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2603</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2603
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.69, 1.00, 0, 0.02. On the linear reading, tint 0.5 gives
                // 0.345, 0.5, 0, 0.01.
                exponentialFunction.C1 = new double[] { 0.69f, 1.00f, 0.00f, 0.02f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2603 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2613</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2613
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.63, 1.00, 0, 0.15. On the linear reading, tint 0.2 gives
                // 0.126, 0.2, 0, 0.03.
                exponentialFunction.C1 = new double[] { 0.63f, 1.00f, 0.00f, 0.15f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2613 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2623</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2623
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.59, 1.00, 0, 0.32. On the linear reading, tint 0.25 gives
                // 0.1475, 0.25, 0, 0.08.
                exponentialFunction.C1 = new double[] { 0.59f, 1.00f, 0.00f, 0.32f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2623 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2567</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2567
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.29, 0.36, 0, 0. On the linear reading, tint 0.5 gives 0.145,
                // 0.18, 0, 0.
                exponentialFunction.C1 = new double[] { 0.29f, 0.36f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2567 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2577</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2577
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.40, 0.45, 0, 0. On the linear reading, tint 0.6 gives 0.24,
                // 0.27, 0, 0.
                exponentialFunction.C1 = new double[] { 0.40f, 0.45f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2577 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2587</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2587
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.59, 0.66, 0, 0. On the linear reading, tint 0.5 gives 0.295,
                // 0.33, 0, 0.
                exponentialFunction.C1 = new double[] { 0.59f, 0.66f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2587 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2597</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2597
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.85, 1.00, 0, 0. On the linear reading, tint 0.4 gives 0.34,
                // 0.4, 0, 0.
                exponentialFunction.C1 = new double[] { 0.85f, 1.00f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2597 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2607</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2607
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.81, 1.00, 0, 0.07. On the linear reading, tint 0.5 gives
                // 0.405, 0.5, 0, 0.035.
                exponentialFunction.C1 = new double[] { 0.81f, 1.00f, 0.00f, 0.07f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2607 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2617</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2617
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.79, 1.00, 0, 0.15. On the linear reading, tint 0.2 gives
                // 0.158, 0.2, 0, 0.03.
                exponentialFunction.C1 = new double[] { 0.79f, 1.00f, 0.00f, 0.15f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2617 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2627</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2627
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.77, 1.00, 0, 0.31. On the linear reading, tint 0.1 gives
                // 0.077, 0.1, 0, 0.031.
                exponentialFunction.C1 = new double[] { 0.77f, 1.00f, 0.00f, 0.31f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2627 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE263</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE263
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.10, 0.14, 0, 0. On the linear reading, tint 0.5 gives 0.05,
                // 0.07, 0, 0.
                exponentialFunction.C1 = new double[] { 0.10f, 0.14f, 0.00f, 0.00f };

                // This property has a three-digit number, and the colorant string keeps that same
                // number without padding. A different spelling would name a different ink in the
                // output.
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 263 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE264</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE264
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.26, 0.28, 0, 0. On the linear reading, tint 0.25 gives 0.065,
                // 0.07, 0, 0.
                exponentialFunction.C1 = new double[] { 0.26f, 0.28f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 264 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE265</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE265
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.54, 0.56, 0, 0. On the linear reading, tint 0.5 gives 0.27,
                // 0.28, 0, 0.
                exponentialFunction.C1 = new double[] { 0.54f, 0.56f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 265 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE266</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE266
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.79, 0.90, 0, 0. On the linear reading, tint 0.3 gives 0.237,
                // 0.27, 0, 0.
                exponentialFunction.C1 = new double[] { 0.79f, 0.90f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 266 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE267</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE267
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.89, 1.00, 0, 0. On the linear reading, tint 0.5 gives 0.445,
                // 0.5, 0, 0.
                exponentialFunction.C1 = new double[] { 0.89f, 1.00f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 267 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE268</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE268
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.82, 1.00, 0, 0.12. On the linear reading, tint 0.25 gives
                // 0.205, 0.25, 0, 0.03.
                exponentialFunction.C1 = new double[] { 0.82f, 1.00f, 0.00f, 0.12f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 268 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE269</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE269
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.78, 1.00, 0, 0.33. On the linear reading, tint 0.1 gives
                // 0.078, 0.1, 0, 0.033.
                exponentialFunction.C1 = new double[] { 0.78f, 1.00f, 0.00f, 0.33f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 269 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2635</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2635
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // From here on, several entries have a first component larger than the second.
                // Full tint yields 0.28, 0.27, 0, 0. On the linear reading, tint 0.5 gives 0.14,
                // 0.135, 0, 0.
                exponentialFunction.C1 = new double[] { 0.28f, 0.27f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2635 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2645</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2645
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.40, 0.36, 0, 0. On the linear reading, tint 0.25 gives 0.1,
                // 0.09, 0, 0.
                exponentialFunction.C1 = new double[] { 0.40f, 0.36f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2645 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2655</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2655
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.54, 0.49, 0, 0. On the linear reading, tint 0.2 gives 0.108,
                // 0.098, 0, 0.
                exponentialFunction.C1 = new double[] { 0.54f, 0.49f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2655 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2665</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2665
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.62, 0.60, 0, 0. On the linear reading, tint 0.5 gives 0.31,
                // 0.30, 0, 0.
                exponentialFunction.C1 = new double[] { 0.62f, 0.60f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2665 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2685</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2685
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.96, 1.00, 0, 0.10. On the linear reading, tint 0.5 gives
                // 0.48, 0.5, 0, 0.05.
                exponentialFunction.C1 = new double[] { 0.96f, 1.00f, 0.00f, 0.10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2685 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2695</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2695
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.91, 1.00, 0, 0.49. On the linear reading, tint 0.2 gives
                // 0.182, 0.2, 0, 0.098.
                exponentialFunction.C1 = new double[] { 0.91f, 1.00f, 0.00f, 0.49f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2695 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE270</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE270
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.31, 0.27, 0, 0. On the linear reading, tint 0.1 gives 0.031,
                // 0.027, 0, 0.
                exponentialFunction.C1 = new double[] { 0.31f, 0.27f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 270 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE271</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE271
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.43, 0.37, 0, 0. On the linear reading, tint 0.5 gives 0.215,
                // 0.185, 0, 0.
                exponentialFunction.C1 = new double[] { 0.43f, 0.37f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 271 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE272</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE272
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.58, 0.48, 0, 0. On the linear reading, tint 0.25 gives 0.145,
                // 0.12, 0, 0.
                exponentialFunction.C1 = new double[] { 0.58f, 0.48f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 272 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE273</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE273
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // The first component is at its 1.00 ceiling. Every value in this file lies
                // between 0 and 1. Full tint yields 1.00, 0.96, 0, 0.08. On the linear reading,
                // tint 0.5 gives 0.5, 0.48, 0, 0.04.
                exponentialFunction.C1 = new double[] { 1.00f, 0.96f, 0.00f, 0.08f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 273 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE274</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE274
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 1.00, 0, 0.28. On the linear reading, tint 0.25 gives
                // 0.25, 0.25, 0, 0.07.
                exponentialFunction.C1 = new double[] { 1.00f, 1.00f, 0.00f, 0.28f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 274 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE275</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE275
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.98, 1.00, 0, 0.43. On the linear reading, tint 0.1 gives
                // 0.098, 0.1, 0, 0.043.
                exponentialFunction.C1 = new double[] { 0.98f, 1.00f, 0.00f, 0.43f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 275 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE276</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE276
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 1.00, 0, 0.58. On the linear reading, tint 0.5 gives 0.5,
                // 0.5, 0, 0.29.
                exponentialFunction.C1 = new double[] { 1.00f, 1.00f, 0.00f, 0.58f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 276 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2705</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2705
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.40, 0.30, 0, 0. On the linear reading, tint 0.5 gives 0.2,
                // 0.15, 0, 0.
                exponentialFunction.C1 = new double[] { 0.40f, 0.30f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2705 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2715</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2715
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.57, 0.45, 0, 0. On the linear reading, tint 0.2 gives 0.114,
                // 0.09, 0, 0.
                exponentialFunction.C1 = new double[] { 0.57f, 0.45f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2715 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2725</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2725
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.77, 0.68, 0, 0. On the linear reading, tint 0.5 gives 0.385,
                // 0.34, 0, 0.
                exponentialFunction.C1 = new double[] { 0.77f, 0.68f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2725 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2735</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2735
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.95, 0, 0.03. On the linear reading, tint 0.4 gives 0.4,
                // 0.38, 0, 0.012.
                exponentialFunction.C1 = new double[] { 1.00f, 0.95f, 0.00f, 0.03f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2735 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2745</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2745
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.95, 0, 0.15. On the linear reading, tint 0.2 gives 0.2,
                // 0.19, 0, 0.03.
                exponentialFunction.C1 = new double[] { 1.00f, 0.95f, 0.00f, 0.15f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2745 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2755</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2755
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.97, 0, 0.30. On the linear reading, tint 0.5 gives 0.5,
                // 0.485, 0, 0.15.
                exponentialFunction.C1 = new double[] { 1.00f, 0.97f, 0.00f, 0.30f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2755 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2765</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2765
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.97, 0, 0.45. On the linear reading, tint 0.1 gives 0.1,
                // 0.097, 0, 0.045.
                exponentialFunction.C1 = new double[] { 1.00f, 0.97f, 0.00f, 0.45f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2765 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2706</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2706
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.19, 0.09, 0, 0. On the linear reading, tint 0.5 gives 0.095,
                // 0.045, 0, 0.
                exponentialFunction.C1 = new double[] { 0.19f, 0.09f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2706 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2716</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2716
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.45, 0.29, 0, 0. On the linear reading, tint 0.2 gives 0.09,
                // 0.058, 0, 0.
                exponentialFunction.C1 = new double[] { 0.45f, 0.29f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2716 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2726</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2726
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.79, 0.66, 0, 0. On the linear reading, tint 0.5 gives 0.395,
                // 0.33, 0, 0.
                exponentialFunction.C1 = new double[] { 0.79f, 0.66f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2726 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2736</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2736
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.91, 0, 0. On the linear reading, tint 0.25 gives 0.25,
                // 0.2275, 0, 0.
                exponentialFunction.C1 = new double[] { 1.00f, 0.91f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2736 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2746</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2746
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.92, 0, 0.10. On the linear reading, tint 0.5 gives 0.5,
                // 0.46, 0, 0.05.
                exponentialFunction.C1 = new double[] { 1.00f, 0.92f, 0.00f, 0.10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2746 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2756</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2756
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.94, 0, 0.29. On the linear reading, tint 0.2 gives 0.2,
                // 0.188, 0, 0.058.
                exponentialFunction.C1 = new double[] { 1.00f, 0.94f, 0.00f, 0.29f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2756 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2766</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2766
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.94, 0, 0.47. On the linear reading, tint 0.1 gives 0.1,
                // 0.094, 0, 0.047.
                exponentialFunction.C1 = new double[] { 1.00f, 0.94f, 0.00f, 0.47f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2766 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2707</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2707
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.17, 0.06, 0, 0. On the linear reading, tint 0.5 gives 0.085,
                // 0.03, 0, 0.
                exponentialFunction.C1 = new double[] { 0.17f, 0.06f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2707 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2717</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2717
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.29, 0.12, 0, 0. On the linear reading, tint 0.25 gives
                // 0.0725, 0.03, 0, 0.
                exponentialFunction.C1 = new double[] { 0.29f, 0.12f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2717 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2727</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2727
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.71, 0.42, 0, 0. On the linear reading, tint 0.5 gives 0.355,
                // 0.21, 0, 0.
                exponentialFunction.C1 = new double[] { 0.71f, 0.42f, 0.00f, 0.00f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2727 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2747</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2747
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.85, 0, 0.13. On the linear reading, tint 0.2 gives 0.2,
                // 0.17, 0, 0.026.
                exponentialFunction.C1 = new double[] { 1.00f, 0.85f, 0.00f, 0.13f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2747 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2757</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2757
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.82, 0, 0.30. On the linear reading, tint 0.5 gives 0.5,
                // 0.41, 0, 0.15.
                exponentialFunction.C1 = new double[] { 1.00f, 0.82f, 0.00f, 0.30f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2757 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2767</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2767
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 1.00, 0.78, 0, 0.54. On the linear reading, tint 0.1 gives 0.1,
                // 0.078, 0, 0.054.
                exponentialFunction.C1 = new double[] { 1.00f, 0.78f, 0.00f, 0.54f };

                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2767 C", TintTransform = exponentialFunction });
            }
        }

        /// <summary>
        /// Initialize a new instance of <see cref="PdfPantoneColor">PANTONE2708</see> color.
        /// </summary>
        public static PdfPantoneColor PANTONE2708
        {
            get
            {
                PdfExponentialFunction exponentialFunction = new PdfExponentialFunction(true);
                // Full tint yields 0.26, 0.10, 0, 0. On the linear reading, tint 0.5 gives 0.13,
                // 0.05, 0, 0. Every entry in this file leaves the third component at zero.
                exponentialFunction.C1 = new double[] { 0.26f, 0.10f, 0.00f, 0.00f };

                // As with every getter, the colorant string and the C1 array together define the
                // ink. Editing one without the other yields a colour whose name and appearance
                // disagree in the output.
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 2708 C", TintTransform = exponentialFunction });
            }
        }
    }

}
