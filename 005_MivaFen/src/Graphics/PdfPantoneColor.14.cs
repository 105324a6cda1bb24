/*
 * Supplies named spot colors as static properties of PdfPantoneColor, a separation color. Each
 * getter builds a new PdfExponentialFunction and sets its C1 array to four fractions taken from
 * the c, m, y, k percentages in that property's summary. It attaches the function as the tint
 * transform of a new PdfSeparationColorSpace, together with a colorant name, and wraps that space
 * in a new PdfPantoneColor. No state is shared between properties or between calls, so each read
 * returns independent objects and the getters can be called in any order.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines convenience methods that return instances of PdfPantoneColor for specific PANTONE color.
    /// NOTE: Pantone®, PantoneLIVE®, PantoneCONNECT® and other Pantone trademarks are the property of Pantone LLC.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Status: c=10 m=43 y=0 k=2
        /// </summary>
        public static PdfPantoneColor PANTONE680
        {
            // This body runs again on every read, so two reads of PANTONE680 give two distinct
            // PdfPantoneColor objects. Changing one of them leaves the other, and later reads,
            // untouched.
            get
            {
                // The constructor argument true is the same one every getter in this file passes.
                // Only C1 is set afterwards, so C0 and the exponent keep whatever values this
                // constructor gives them.
                var splitFunction = new PdfExponentialFunction(true);
                // The summary's percentages are divided by 100 and kept in c, m, y, k order: c=10
                // m=43 y=0 k=2 gives {0.1, 0.43, 0.0, 0.02}. In an exponential function, C1 is the
                // output at input 1, which here is full tint.
                splitFunction.C1 = new double[] { 0.1, 0.43, 0.0, 0.02 };
                // The object initializer sets Colorant and TintTransform after the
                // PdfSeparationColorSpace constructor runs and before the space is handed to the
                // PdfPantoneColor constructor. That constructor therefore receives a space with
                // both values already filled in.
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Gray 3 C", TintTransform = splitFunction });
                // The color is returned without caching; no static field keeps it, so the next
                // read builds a new one.
                return cp;
            }
        }
        /// <summary>
        /// Status: c=21 m=61 y=0 k=4
        /// </summary>
        public static PdfPantoneColor PANTONE681
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // Traced: c=21 m=61 y=0 k=4 becomes 0.21, 0.61, 0.0, 0.04. A zero yellow is still
                // written as 0.0, so the array keeps exactly four entries, one per component.
                splitFunction.C1 = new double[] { 0.21, 0.61, 0.0, 0.04 };
                // The colorant string is stored exactly as written. It is the name the separation
                // space carries, and the getter does not derive it from the property name.
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Gray 1 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=25 m=79 y=0 k=12
        /// </summary>
        public static PdfPantoneColor PANTONE682
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // A new array literal is allocated on each read, so editing C1 on one returned
                // color's function cannot change another color's values. Here the values are
                // {0.25, 0.79, 0.0, 0.12}, from c=25 m=79 y=0 k=12.
                splitFunction.C1 = new double[] { 0.25, 0.79, 0.0, 0.12 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Cool Gray 9 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=11 m=100 y=0 k=43
        /// </summary>
        public static PdfPantoneColor PANTONE683
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // A 100 percent component maps to 1.0, the top of the 0 to 1 range that every
                // entry in this file stays within. So c=11 m=100 y=0 k=43 gives {0.11, 1.0, 0.0,
                // 0.43}.
                splitFunction.C1 = new double[] { 0.11, 1.0, 0.0, 0.43 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "3305 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=17 y=0 k=2
        /// </summary>
        public static PdfPantoneColor PANTONE684
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // Cyan and yellow are both zero here, leaving only magenta and black: c=0 m=17 y=0
                // k=2 gives {0.0, 0.17, 0.0, 0.02}.
                splitFunction.C1 = new double[] { 0.0, 0.17, 0.0, 0.02 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Gray 4 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=25 y=0 k=3
        /// </summary>
        public static PdfPantoneColor PANTONE685
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=25 y=0 k=3 becomes {0.0, 0.25, 0.0, 0.03}. A single-digit percentage such
                // as 3 needs the leading zero, as 0.03, not 0.3.
                splitFunction.C1 = new double[] { 0.0, 0.25, 0.0, 0.03 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1797 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=30 y=0 k=5
        /// </summary>
        public static PdfPantoneColor PANTONE686
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // 0.3 is the summary's m=30 and 0.05 its k=5. Trailing zeros drop out of the
                // fraction, so a value of 0.3 here matches 30 percent, not 3.
                splitFunction.C1 = new double[] { 0.0, 0.3, 0.0, 0.05 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Gray 5 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=2 m=44 y=0 k=12
        /// </summary>
        public static PdfPantoneColor PANTONE687
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=2 m=44 y=0 k=12 gives {0.02, 0.44, 0.0, 0.12}. A small cyan of 2 percent still
                // takes the first slot, because the position, not the size, decides which
                // component a value feeds.
                splitFunction.C1 = new double[] { 0.02, 0.44, 0.0, 0.12 };
                // The space is built inline and passed straight to the constructor, so the
                // caller's only handle on it is through the returned color.
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "173 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=5 m=57 y=0 k=19
        /// </summary>
        public static PdfPantoneColor PANTONE688
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // Traced from c=5 m=57 y=0 k=19: the entries are 0.05, 0.57, 0.0, 0.19. Any
                // reordering would feed these values to the wrong components.
                splitFunction.C1 = new double[] { 0.05, 0.57, 0.0, 0.19 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Gray 11 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=7 m=77 y=0 k=34
        /// </summary>
        public static PdfPantoneColor PANTONE689
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=7 m=77 y=0 k=34 becomes {0.07, 0.77, 0.0, 0.34}. The four values are
                // independent fractions and are not required to add up to any total.
                splitFunction.C1 = new double[] { 0.07, 0.77, 0.0, 0.34 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Cool Gray 11 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=97 y=0 k=59
        /// </summary>
        public static PdfPantoneColor PANTONE690
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=97 y=0 k=59 gives {0.0, 0.97, 0.0, 0.59}, with black above one half, among
                // the darkest end values in this group.
                splitFunction.C1 = new double[] { 0.0, 0.97, 0.0, 0.59 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Black 3 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=15 y=8 k=1
        /// </summary>
        public static PdfPantoneColor PANTONE691
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // From this property through the end of the file the yellow slot is never zero:
                // c=0 m=15 y=8 k=1 gives {0.0, 0.15, 0.08, 0.01}.
                splitFunction.C1 = new double[] { 0.0, 0.15, 0.08, 0.01 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Warm Red C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=23 y=10 k=2
        /// </summary>
        public static PdfPantoneColor PANTONE692
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=23 y=10 k=2 gives {0.0, 0.23, 0.1, 0.02}. The yellow value 10 appears as
                // 0.1, not 0.10, since trailing zeros do not matter for a double.
                splitFunction.C1 = new double[] { 0.0, 0.23, 0.1, 0.02 };
                // The colorant is a plain string given at construction. The getter neither checks
                // it nor looks it up, so it reaches the space exactly as typed.
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Red 032 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=30 y=12 k=6
        /// </summary>
        public static PdfPantoneColor PANTONE693
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // Worked: c=0 m=30 y=12 k=6 becomes {0.0, 0.3, 0.12, 0.06}. Each percentage is
                // divided by 100 on its own, with no rounding.
                splitFunction.C1 = new double[] { 0.0, 0.3, 0.12, 0.06 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Rubine Red C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=36 y=21 k=10
        /// </summary>
        public static PdfPantoneColor PANTONE694
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=36 y=21 k=10 gives {0.0, 0.36, 0.21, 0.1}. The cyan place is zero here and
                // stays zero in each later property of this file.
                splitFunction.C1 = new double[] { 0.0, 0.36, 0.21, 0.1 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "17-1563 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=50 y=28 k=20
        /// </summary>
        public static PdfPantoneColor PANTONE695
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=50 y=28 k=20 gives {0.0, 0.5, 0.28, 0.2}. Magenta at exactly one half
                // becomes 0.5.
                splitFunction.C1 = new double[] { 0.0, 0.5, 0.28, 0.2 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "18-1663 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=60 y=36 k=32
        /// </summary>
        public static PdfPantoneColor PANTONE696
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=60 y=36 k=32 gives {0.0, 0.6, 0.36, 0.32}. Only C1 changes from property
                // to property; the function's other settings come from the same constructor call
                // each time.
                splitFunction.C1 = new double[] { 0.0, 0.6, 0.36, 0.32 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "19-1664 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=68 y=47 k=42
        /// </summary>
        public static PdfPantoneColor PANTONE697
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=68 y=47 k=42 gives {0.0, 0.68, 0.47, 0.42}, the heaviest end values in
                // this run of four.
                splitFunction.C1 = new double[] { 0.0, 0.68, 0.47, 0.42 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "20-1664 C", TintTransform = splitFunction });
                // Nothing is registered or cached on return; the caller owns the new color and its
                // function.
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=16 y=8 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE698
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=16 y=8 k=0 gives {0.0, 0.16, 0.08, 0.0}. With black zero, only magenta and
                // yellow are nonzero at full tint.
                splitFunction.C1 = new double[] { 0.0, 0.16, 0.08, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Red 021 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=24 y=10 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE699
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=24 y=10 k=0 becomes {0.0, 0.24, 0.1, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.24, 0.1, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "17-1462 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=36 y=14 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE700
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=36 y=14 k=0 gives {0.0, 0.36, 0.14, 0.0}. Both end slots stay zero, so the
                // array still has four entries, not two.
                splitFunction.C1 = new double[] { 0.0, 0.36, 0.14, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "18-1462 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=45 y=20 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE701
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=45 y=20 k=0 gives {0.0, 0.45, 0.2, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.45, 0.2, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "19-1560 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=69 y=34 k=5
        /// </summary>
        public static PdfPantoneColor PANTONE702
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=69 y=34 k=5 becomes {0.0, 0.69, 0.34, 0.05}. Black returns as a small 0.05
                // after the three zero-black entries before it.
                splitFunction.C1 = new double[] { 0.0, 0.69, 0.34, 0.05 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "20-1464 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=83 y=54 k=16
        /// </summary>
        public static PdfPantoneColor PANTONE703
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=83 y=54 k=16 gives {0.0, 0.83, 0.54, 0.16}.
                splitFunction.C1 = new double[] { 0.0, 0.83, 0.54, 0.16 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "21-1364 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=90 y=72 k=29
        /// </summary>
        public static PdfPantoneColor PANTONE704
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=90 y=72 k=29 gives {0.0, 0.9, 0.72, 0.29}. Magenta 90 is written 0.9.
                splitFunction.C1 = new double[] { 0.0, 0.9, 0.72, 0.29 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "22-1266 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=9 y=6 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE705
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=9 y=6 k=0 gives {0.0, 0.09, 0.06, 0.0}, some of the smallest nonzero
                // fractions in the file. The single-digit percentages again need a leading zero.
                splitFunction.C1 = new double[] { 0.0, 0.09, 0.06, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Red 011 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=17 y=10 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE706
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=17 y=10 k=0 becomes {0.0, 0.17, 0.1, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.17, 0.1, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-1352 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=30 y=14 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE707
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=30 y=14 k=0 gives {0.0, 0.3, 0.14, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.3, 0.14, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "18-1449 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=46 y=22 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE708
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=46 y=22 k=0 gives {0.0, 0.46, 0.22, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.46, 0.22, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "19-1654 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=66 y=38 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE709
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=66 y=38 k=0 gives {0.0, 0.66, 0.38, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.66, 0.38, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "21-1450 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=79 y=58 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE710
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=79 y=58 k=0 gives {0.0, 0.79, 0.58, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.79, 0.58, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "22-1556 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=100 y=80 k=2
        /// </summary>
        public static PdfPantoneColor PANTONE711
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=100 y=80 k=2 gives {0.0, 1.0, 0.8, 0.02}. Magenta at its maximum is
                // written 1.0, the highest value any slot takes.
                splitFunction.C1 = new double[] { 0.0, 1.0, 0.8, 0.02 };
                // The colorant text is kept exactly as written, so changing it alters only the
                // name this space carries, not the C1 values above.
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Red 032 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=14 y=31 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE712
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // From here the yellow share exceeds magenta: c=0 m=14 y=31 k=0 gives {0.0, 0.14,
                // 0.31, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.14, 0.31, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "3535 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=19 y=41 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE713
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=19 y=41 k=0 gives {0.0, 0.19, 0.41, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.19, 0.41, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "3545 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=27 y=55 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE714
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=27 y=55 k=0 gives {0.0, 0.27, 0.55, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.27, 0.55, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1245 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=36 y=71 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE715
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=36 y=71 k=0 gives {0.0, 0.36, 0.71, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.36, 0.71, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "129 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=45 y=91 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE716
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=45 y=91 k=0 gives {0.0, 0.45, 0.91, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.45, 0.91, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "017 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=53 y=100 k=2
        /// </summary>
        public static PdfPantoneColor PANTONE717
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // Yellow at 100 maps to 1.0 in the third slot: c=0 m=53 y=100 k=2 gives {0.0,
                // 0.53, 1.0, 0.02}.
                splitFunction.C1 = new double[] { 0.0, 0.53, 1.0, 0.02 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "021 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=56 y=100 k=8
        /// </summary>
        public static PdfPantoneColor PANTONE718
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=56 y=100 k=8 gives {0.0, 0.56, 1.0, 0.08}.
                splitFunction.C1 = new double[] { 0.0, 0.56, 1.0, 0.08 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "Orange 021 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=10 y=25 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE719
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=10 y=25 k=0 gives {0.0, 0.1, 0.25, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.1, 0.25, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1505 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=15 y=36 k=1
        /// </summary>
        public static PdfPantoneColor PANTONE720
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=15 y=36 k=1 gives {0.0, 0.15, 0.36, 0.01}. One percent black becomes 0.01.
                splitFunction.C1 = new double[] { 0.0, 0.15, 0.36, 0.01 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1565 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=24 y=52 k=3
        /// </summary>
        public static PdfPantoneColor PANTONE721
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=24 y=52 k=3 gives {0.0, 0.24, 0.52, 0.03}.
                splitFunction.C1 = new double[] { 0.0, 0.24, 0.52, 0.03 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1575 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=36 y=76 k=9
        /// </summary>
        public static PdfPantoneColor PANTONE722
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=36 y=76 k=9 gives {0.0, 0.36, 0.76, 0.09}.
                splitFunction.C1 = new double[] { 0.0, 0.36, 0.76, 0.09 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1595 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=43 y=97 k=17
        /// </summary>
        public static PdfPantoneColor PANTONE723
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=43 y=97 k=17 gives {0.0, 0.43, 0.97, 0.17}.
                splitFunction.C1 = new double[] { 0.0, 0.43, 0.97, 0.17 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1665 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=51 y=100 k=36
        /// </summary>
        public static PdfPantoneColor PANTONE724
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=51 y=100 k=36 gives {0.0, 0.51, 1.0, 0.36}.
                splitFunction.C1 = new double[] { 0.0, 0.51, 1.0, 0.36 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-1358 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=53 y=100 k=48
        /// </summary>
        public static PdfPantoneColor PANTONE725
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=53 y=100 k=48 gives {0.0, 0.53, 1.0, 0.48}.
                splitFunction.C1 = new double[] { 0.0, 0.53, 1.0, 0.48 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "17-1360 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=8 y=23 k=2
        /// </summary>
        public static PdfPantoneColor PANTONE726
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=8 y=23 k=2 gives {0.0, 0.08, 0.23, 0.02}.
                splitFunction.C1 = new double[] { 0.0, 0.08, 0.23, 0.02 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1615 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=15 y=34 k=5
        /// </summary>
        public static PdfPantoneColor PANTONE727
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=15 y=34 k=5 gives {0.0, 0.15, 0.34, 0.05}.
                splitFunction.C1 = new double[] { 0.0, 0.15, 0.34, 0.05 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "152 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=21 y=48 k=10
        /// </summary>
        public static PdfPantoneColor PANTONE728
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=21 y=48 k=10 gives {0.0, 0.21, 0.48, 0.1}.
                splitFunction.C1 = new double[] { 0.0, 0.21, 0.48, 0.1 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "1655 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=31 y=62 k=18
        /// </summary>
        public static PdfPantoneColor PANTONE729
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=31 y=62 k=18 gives {0.0, 0.31, 0.62, 0.18}.
                splitFunction.C1 = new double[] { 0.0, 0.31, 0.62, 0.18 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "16-1347 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=38 y=78 k=29
        /// </summary>
        public static PdfPantoneColor PANTONE730
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=38 y=78 k=29 gives {0.0, 0.38, 0.78, 0.29}.
                splitFunction.C1 = new double[] { 0.0, 0.38, 0.78, 0.29 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "167 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=52 y=100 k=54
        /// </summary>
        public static PdfPantoneColor PANTONE731
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=52 y=100 k=54 gives {0.0, 0.52, 1.0, 0.54}.
                splitFunction.C1 = new double[] { 0.0, 0.52, 1.0, 0.54 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "138 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=55 y=100 k=64
        /// </summary>
        public static PdfPantoneColor PANTONE732
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=55 y=100 k=64 gives {0.0, 0.55, 1.0, 0.64}, with the largest black value
                // in this file.
                splitFunction.C1 = new double[] { 0.0, 0.55, 1.0, 0.64 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "139 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=4 y=18 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE7401
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // The four-digit properties follow the same steps as the three-digit ones: c=0 m=4
                // y=18 k=0 gives {0.0, 0.04, 0.18, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.04, 0.18, 0.0 };
                // The colorant string, including its underscore, is passed on exactly as written,
                // with no reformatting.
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "667_9 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=6 y=30 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE7402
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=6 y=30 k=0 gives {0.0, 0.06, 0.3, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.06, 0.3, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "669 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=10 y=50 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE7403
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=10 y=50 k=0 gives {0.0, 0.1, 0.5, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.1, 0.5, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "675 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=9 y=79 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE7404
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=9 y=79 k=0 gives {0.0, 0.09, 0.79, 0.0}.
                splitFunction.C1 = new double[] { 0.0, 0.09, 0.79, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "123_9 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=10 y=99 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE7405
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=10 y=99 k=0 gives {0.0, 0.1, 0.99, 0.0}. 99 percent stays just below 1.0.
                splitFunction.C1 = new double[] { 0.0, 0.1, 0.99, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "130_9 C", TintTransform = splitFunction });
                return cp;
            }
        }
        /// <summary>
        /// Status: c=0 m=18 y=100 k=0
        /// </summary>
        public static PdfPantoneColor PANTONE7406
        {
            get
            {
                var splitFunction = new PdfExponentialFunction(true);
                // c=0 m=18 y=100 k=0 gives {0.0, 0.18, 1.0, 0.0}, which ends this file's run with
                // yellow at its maximum.
                splitFunction.C1 = new double[] { 0.0, 0.18, 1.0, 0.0 };
                var cp = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "132_9 C", TintTransform = splitFunction });
                // As with every getter here, a new color wrapping a new space and a new function
                // is returned on each read.
                return cp;
            }
        }
    }
}
