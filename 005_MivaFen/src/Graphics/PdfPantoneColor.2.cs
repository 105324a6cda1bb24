/*
 * Supplies named separation colours as static read-only properties of the partial PdfPantoneColor
 * class, each built again on every read. Every getter takes the same steps in the same order. It
 * makes an exponential tint function and gives its C1 a four-entry array. It then makes a
 * separation colour space, sets its Colorant from SelectionResolver.NavigateProcess called with an
 * integer specific to that property, and attaches the tint function as TintTransform. Last, it
 * wraps the configured colour space in a new PdfPantoneColor. The getters share no fields or
 * cached state, so reading one property never affects another.
 */
using MivaFen.PdfFunctions;
namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// A getter rather than a stored field backs this colour, so two reads produce two
        /// different PdfPantoneColor references. Code that compares colours with reference equality
        /// will see them as unequal, and a caller that reads the value in a loop pays for the whole
        /// construction each time.
        /// </summary>
        public static PdfPantoneColor PANTONE130
        {
            get
            {
                // Every getter in this file passes true to this constructor. Its effect is decided
                // inside PdfExponentialFunction, so changing it in one getter changes only that
                // colour's tint function.
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The f suffix makes each fraction a float before it is widened into the double
                // array. As a result 0.30f is stored as about 0.3000000119, not the double 0.3.
                // The integer literals 0 and 1 convert to double exactly.
                tintFunction.C1 = ((double[])(new double[] {0, 0.30f, 1, 0}));
                // The colour space is created with its defaults. Only Colorant and TintTransform
                // are set before it is handed on, so any other setting it carries comes from its
                // own constructor.
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                // The return value of NavigateProcess is stored as Colorant without any check. If
                // the call throws, the getter throws too, and the tint function built above is
                // simply discarded.
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36248);
                // This assignment is what links the C1 values above to the colour. If it were
                // dropped, the returned colour space would carry no tint function from this
                // getter.
                colorSpace.TintTransform = tintFunction;
                // The colour is constructed only after both Colorant and TintTransform are
                // assigned, so the constructor receives a colour space that is already fully
                // configured.
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Like every property here, this one has only a getter, so callers cannot replace the
        /// colour. They can only read a freshly built one.
        /// </summary>
        public static PdfPantoneColor PANTONE131
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE130, the second entry moves only from 0.30 to 0.32, while
                // the fourth moves from 0 to 0.09. The first entry is 0 and the third is 1 in
                // both.
                tintFunction.C1 = ((double[])(new double[] {0, 0.32f, 1, 0.09f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                // Each NavigateProcess argument must stay paired with its own C1 array. If the
                // arguments of two properties were swapped, each colour would take the other's
                // colorant while keeping its own tint values.
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36275);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE132
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Here the fourth entry reaches 0.30 while the third stays at 1, continuing the
                // run begun by PANTONE130 and PANTONE131.
                tintFunction.C1 = ((double[])(new double[] {0, 0.28f, 1, 0.30f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                // The integer passed here is a literal, not computed. Each property in this file
                // passes a different value, and the values rise from the first getter to the last.
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36302);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE133
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Across PANTONE130 to PANTONE133 the third entry stays at 1 and the fourth climbs
                // through 0, 0.09, 0.30 and 0.56. The second entry stays between 0.20 and 0.32.
                tintFunction.C1 = ((double[])(new double[] {0, 0.20f, 1, 0.56f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36329);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// When adding a colour, copy a whole getter. Every step is needed: the tint function, its
        /// C1 array, a new colour space, a distinct NavigateProcess argument, the TintTransform
        /// assignment and the returned wrapper.
        /// </summary>
        public static PdfPantoneColor PANTONE134
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE134 to PANTONE137 all end in 0 and keep the third entry below 1, at 0.45,
                // 0.60, 0.76 and 0.90. Alongside it the second entry rises through 0.11, 0.19,
                // 0.27 and 0.35.
                tintFunction.C1 = ((double[])(new double[] {0, 0.11f, 0.45f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36356);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE135
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // As in PANTONE134, the fourth entry is 0. The only change from that colour is
                // 0.11 to 0.19 in the second slot and 0.45 to 0.60 in the third.
                tintFunction.C1 = ((double[])(new double[] {0, 0.19f, 0.60f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36383);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE136
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array ends in 0, like PANTONE134, PANTONE135 and PANTONE137. Only the
                // middle two entries, 0.27 and 0.76, tell it apart from its neighbours.
                tintFunction.C1 = ((double[])(new double[] {0, 0.27f, 0.76f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36410);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE137
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This is the largest third entry of the PANTONE134 to PANTONE137 run, at 0.90,
                // and it is still below the 1 used by the colours on either side of that run.
                tintFunction.C1 = ((double[])(new double[] {0, 0.35f, 0.90f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36437);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Once compiled, the getters are independent of each other. Reordering or deleting one
        /// does not change what the others return.
        /// </summary>
        public static PdfPantoneColor PANTONE138
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // From PANTONE138 to PANTONE140 the third entry is back at 1, and the fourth rises
                // through 0.01, 0.23 and 0.54. The second entry goes 0.42, 0.37, 0.27.
                tintFunction.C1 = ((double[])(new double[] {0, 0.42f, 1, 0.01f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36464);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE139
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The tiny fourth entry of PANTONE138, 0.01, grows to 0.23 here, while the second
                // entry drops slightly from 0.42 to 0.37.
                tintFunction.C1 = ((double[])(new double[] {0, 0.37f, 1, 0.23f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36491);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE140
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array matches PANTONE132 in its first three slots apart from the second,
                // 0.27 against 0.28. The fourth entry is larger, 0.54 against 0.30.
                tintFunction.C1 = ((double[])(new double[] {0, 0.27f, 1, 0.54f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36518);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// The names are not in numeric order. This four-digit group sits between PANTONE140 and
        /// PANTONE141. Position in the file has no effect on what any property returns.
        /// </summary>
        public static PdfPantoneColor PANTONE1345
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // From PANTONE1345 to PANTONE1375 the fourth entry stays at 0, and the third rises
                // through 0.47, 0.56, 0.72 and 0.90. The second rises through 0.14, 0.20, 0.29 and
                // 0.40.
                tintFunction.C1 = ((double[])(new double[] {0, 0.14f, 0.47f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36545);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1355
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // As its neighbours do, this array ends in 0. The third entry, 0.56, equals the
                // fourth entry of PANTONE133, but the arrays otherwise differ.
                tintFunction.C1 = ((double[])(new double[] {0, 0.20f, 0.56f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36574);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1365
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.72, is below 1 here, so this colour belongs with the arrays
                // whose fourth entry is 0 rather than with the ones whose third entry is 1.
                tintFunction.C1 = ((double[])(new double[] {0, 0.29f, 0.72f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36603);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1375
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array is the same in its third and fourth entries as PANTONE137, with 0.90
                // and 0. The second entry is 0.40 against 0.35.
                tintFunction.C1 = ((double[])(new double[] {0, 0.40f, 0.90f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36632);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1385
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE1385 to PANTONE1405 switch back to a third entry of 1. The fourth rises
                // through 0.07, 0.37 and 0.63, and the second stays between 0.36 and 0.44.
                tintFunction.C1 = ((double[])(new double[] {0, 0.44f, 1, 0.07f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36661);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1395
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE1385, the second entry changes only by 0.03, while the
                // fourth jumps from 0.07 to 0.37.
                tintFunction.C1 = ((double[])(new double[] {0, 0.41f, 1, 0.37f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36690);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1405
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.63, is the largest so far in this file. It is later passed
                // by PANTONE1545 at 0.72 and PANTONE161 at 0.64.
                tintFunction.C1 = ((double[])(new double[] {0, 0.36f, 1, 0.63f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36719);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Three-digit names resume here after the PANTONE1345 to PANTONE1405 group.
        /// </summary>
        public static PdfPantoneColor PANTONE141
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE141 to PANTONE143 keep the fourth entry at 0, with the third rising
                // through 0.51, 0.76 and 0.85 and the second through 0.19, 0.28 and 0.35.
                tintFunction.C1 = ((double[])(new double[] {0, 0.19f, 0.51f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36748);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE142
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.76, equals PANTONE136's. The second entry differs by only
                // 0.01, 0.28 against 0.27.
                tintFunction.C1 = ((double[])(new double[] {0, 0.28f, 0.76f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36775);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE143
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second entry here, 0.35, is the same as in PANTONE137. The third entry is
                // lower, 0.85 against 0.90.
                tintFunction.C1 = ((double[])(new double[] {0, 0.35f, 0.85f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36802);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE144
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE144 to PANTONE147 use a third entry of 1. The fourth climbs through 0,
                // 0.08, 0.33 and 0.56, while the second falls through 0.48, 0.47, 0.43 and 0.28.
                tintFunction.C1 = ((double[])(new double[] {0, 0.48f, 1, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36829);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE145
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.08, is one hundredth below PANTONE131's 0.09. The second
                // entry is much higher, 0.47 against 0.32.
                tintFunction.C1 = ((double[])(new double[] {0, 0.47f, 1, 0.08f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36856);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE146
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array ends in 0.33, between PANTONE132's 0.30 and PANTONE1395's 0.37.
                tintFunction.C1 = ((double[])(new double[] {0, 0.43f, 1, 0.33f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36883);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE147
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.56, equals PANTONE133's. The two arrays differ only in the
                // second slot, 0.28 against 0.20.
                tintFunction.C1 = ((double[])(new double[] {0, 0.28f, 1, 0.56f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36910);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE148
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE148 to PANTONE151 keep the fourth entry at 0, with the third rising
                // through 0.37, 0.47, 0.70 and 0.95 and the second through 0.16, 0.23, 0.35 and
                // 0.48.
                tintFunction.C1 = ((double[])(new double[] {0, 0.16f, 0.37f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36937);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE149
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.47, is the same as in PANTONE1345, but the second entry is
                // larger, 0.23 against 0.14.
                tintFunction.C1 = ((double[])(new double[] {0, 0.23f, 0.47f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36964);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE150
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The pairing 0.35 and 0.70 in the middle slots appears only in this array among
                // those in the file.
                tintFunction.C1 = ((double[])(new double[] {0, 0.35f, 0.70f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(36991);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE151
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.95, is the closest to 1 of all the arrays here that end in 0,
                // apart from PANTONE158 at 0.97 and PANTONE165 at 0.96.
                tintFunction.C1 = ((double[])(new double[] {0, 0.48f, 0.95f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37018);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE152
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE152 to PANTONE154 use a third entry of 1. The fourth rises through 0.01,
                // 0.18 and 0.34, and the second goes 0.51, 0.46, 0.46.
                tintFunction.C1 = ((double[])(new double[] {0, 0.51f, 1, 0.01f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37045);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE153
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE152, the second entry drops by 0.05 while the fourth grows
                // from 0.01 to 0.18.
                tintFunction.C1 = ((double[])(new double[] {0, 0.46f, 1, 0.18f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37072);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE154
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array shares its second entry, 0.46, with PANTONE153 and differs from it
                // only in the fourth, 0.34 against 0.18.
                tintFunction.C1 = ((double[])(new double[] {0, 0.46f, 1, 0.34f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37099);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// A second four-digit group starts here, placed before PANTONE155. As before, the
        /// placement has no effect on behaviour.
        /// </summary>
        public static PdfPantoneColor PANTONE1485
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE1485 to PANTONE1505 end in 0, with the third entry at 0.54, 0.67 and 0.77
                // and the second at 0.27, 0.33 and 0.42.
                tintFunction.C1 = ((double[])(new double[] {0, 0.27f, 0.54f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37126);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1495
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.33, is almost half the third, 0.67.
                tintFunction.C1 = ((double[])(new double[] {0, 0.33f, 0.67f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37155);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1505
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.77, sits just above the 0.76 of PANTONE136 and PANTONE142.
                tintFunction.C1 = ((double[])(new double[] {0, 0.42f, 0.77f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37184);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1525
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE1525 to PANTONE1545 use a third entry of 1. The fourth rises through
                // 0.10, 0.38 and 0.72, and the second goes 0.58, 0.53, 0.53.
                tintFunction.C1 = ((double[])(new double[] {0, 0.58f, 1, 0.10f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37213);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1535
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE1525, the fourth entry rises from 0.10 to 0.38 while the
                // second falls by 0.05. The same pattern appears between PANTONE152 and
                // PANTONE153.
                tintFunction.C1 = ((double[])(new double[] {0, 0.53f, 1, 0.38f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37242);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1545
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.72, is the largest in the file. This array shares its second
                // entry, 0.53, with PANTONE1535.
                tintFunction.C1 = ((double[])(new double[] {0, 0.53f, 1, 0.72f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37271);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Three-digit names resume after the PANTONE1485 to PANTONE1545 group.
        /// </summary>
        public static PdfPantoneColor PANTONE155
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE155 to PANTONE158 end in 0, with the third entry at 0.28, 0.42, 0.70 and
                // 0.97 and the second at 0.12, 0.22, 0.43 and 0.61.
                tintFunction.C1 = ((double[])(new double[] {0, 0.12f, 0.28f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37300);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE156
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.22, is about half the third, 0.42.
                tintFunction.C1 = ((double[])(new double[] {0, 0.22f, 0.42f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37327);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE157
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.70, equals PANTONE150's, and the second, 0.43, is 0.08
                // higher.
                tintFunction.C1 = ((double[])(new double[] {0, 0.43f, 0.70f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37354);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE158
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.61, is the largest of any array here that ends in 0, apart
                // from PANTONE166 at 0.64.
                tintFunction.C1 = ((double[])(new double[] {0, 0.61f, 0.97f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37381);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE159
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE159 to PANTONE161 use a third entry of 1. The fourth rises through 0.07,
                // 0.32 and 0.64, and the second falls through 0.66, 0.62 and 0.52.
                tintFunction.C1 = ((double[])(new double[] {0, 0.66f, 1, 0.07f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37408);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE160
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE159, the second entry drops by 0.04 while the fourth rises
                // by 0.25.
                tintFunction.C1 = ((double[])(new double[] {0, 0.62f, 1, 0.32f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37435);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE161
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.64, is second only to PANTONE1545's 0.72 in this file.
                tintFunction.C1 = ((double[])(new double[] {0, 0.52f, 1, 0.64f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37462);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// The third four-digit group starts here, between PANTONE161 and PANTONE162.
        /// </summary>
        public static PdfPantoneColor PANTONE1555
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE1555 to PANTONE1585 end in 0, with the third entry at 0.34, 0.49, 0.72
                // and 0.90 and the second at 0.22, 0.34, 0.45 and 0.56.
                tintFunction.C1 = ((double[])(new double[] {0, 0.22f, 0.34f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37489);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1565
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.34, equals the third entry of PANTONE1555 just above.
                tintFunction.C1 = ((double[])(new double[] {0, 0.34f, 0.49f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37518);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1575
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.72, is the same as in PANTONE1365. The second entry is
                // higher, 0.45 against 0.29.
                tintFunction.C1 = ((double[])(new double[] {0, 0.45f, 0.72f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37547);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1585
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Its third entry of 0.90 is shared with PANTONE137 and PANTONE1375, while the
                // second entry is 0.56.
                tintFunction.C1 = ((double[])(new double[] {0, 0.56f, 0.90f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37576);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1595
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE1595 to PANTONE1615 use a third entry of 1. The fourth rises through
                // 0.05, 0.30 and 0.43, and the second goes 0.59, 0.56, 0.56.
                tintFunction.C1 = ((double[])(new double[] {0, 0.59f, 1, 0.05f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37605);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1605
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.30, equals PANTONE132's. The second entry is twice that
                // colour's 0.28.
                tintFunction.C1 = ((double[])(new double[] {0, 0.56f, 1, 0.30f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37634);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE1615
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array differs from PANTONE1605 only in the fourth entry, 0.43 against 0.30.
                tintFunction.C1 = ((double[])(new double[] {0, 0.56f, 1, 0.43f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37663);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Three-digit names resume here, continuing from PANTONE161.
        /// </summary>
        public static PdfPantoneColor PANTONE162
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE162 to PANTONE165 end in 0, with the third entry at 0.22, 0.44, 0.73 and
                // 0.96 and the second at 0.15, 0.31, 0.46 and 0.59.
                tintFunction.C1 = ((double[])(new double[] {0, 0.15f, 0.22f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37692);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE163
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.44, is about twice the 0.22 of PANTONE162, and the second
                // likewise roughly doubles from 0.15 to 0.31.
                tintFunction.C1 = ((double[])(new double[] {0, 0.31f, 0.44f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37719);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE164
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The middle entries, 0.46 and 0.73, sit just above PANTONE1575's 0.45 and 0.72.
                tintFunction.C1 = ((double[])(new double[] {0, 0.46f, 0.73f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37746);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE165
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third entry, 0.96, is one of only three fractional third entries above 0.95
                // in this file.
                tintFunction.C1 = ((double[])(new double[] {0, 0.59f, 0.96f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37773);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE166
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // PANTONE166 to PANTONE168 use a third entry of 1. The fourth goes 0, 0.17, 0.59,
                // and the second goes 0.64, 0.60, 0.57.
                tintFunction.C1 = ((double[])(new double[] {0, 0.64f, 1, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37800);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE167
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE166, the fourth entry rises from 0 to 0.17 while the second
                // falls by 0.04.
                tintFunction.C1 = ((double[])(new double[] {0, 0.60f, 1, 0.17f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37827);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE168
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.59, is larger than that of any neighbour in this group.
                tintFunction.C1 = ((double[])(new double[] {0, 0.57f, 1, 0.59f}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37854);
                colorSpace.TintTransform = tintFunction;
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// The last property in the file is a four-digit name placed after PANTONE168. It follows
        /// the same six steps as every other getter here.
        /// </summary>
        public static PdfPantoneColor PANTONE1625
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction tintFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This array ends in 0, and its middle entries are close together at 0.31 and
                // 0.37. Like every C1 array in the file, it starts with 0.
                tintFunction.C1 = ((double[])(new double[] {0, 0.31f, 0.37f, 0}));
                MivaFen.Graphics.PdfSeparationColorSpace colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace() ;
                // As with every getter here, this integer alone selects the colorant. It has to
                // stay different from the arguments used by the other properties, or two colours
                // would share a colorant.
                colorSpace.Colorant = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(37881);
                colorSpace.TintTransform = tintFunction;
                // The result is a new PdfPantoneColor on each read, exactly as in the getters
                // above, so nothing is shared with earlier reads of this property.
                return new PdfPantoneColor(colorSpace);
            }
        }
    }
}
