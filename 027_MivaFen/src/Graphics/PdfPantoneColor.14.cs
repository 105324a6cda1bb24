/*
 * Exposes a run of read-only static properties, each of which builds a new PdfPantoneColor every
 * time it is read. Each getter creates a PdfExponentialFunction, sets its C1 array to four fixed
 * values, and hands it to a new PdfSeparationColorSpace as TintTransform. The same object
 * initializer sets Colorant from ClientSettings.CloneDirectory, using an integer that differs per
 * property. Nothing is cached or shared between properties or between reads, so callers get
 * independent objects they can change without affecting later reads. The C1 literals mix float and
 * double, and float literals widen to double with float rounding, so 0.62f is stored as about
 * 0.6200000047683716.
 */
using MivaFen.Graphics;
using MivaFen.Mono;
using MivaFen.PdfFunctions;
using System;

namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor
        : PdfSeparationColor
    {
        /// <summary>
        /// Two reads of PANTONE648 return two separate PdfPantoneColor objects, each built on its
        /// own color space, function and C1 array, because the getter allocates all of them on each
        /// call.
        /// </summary>
        public static PdfPantoneColor PANTONE648
        {
            // The property has only a getter and no backing field, so it cannot be assigned and
            // keeps no static state between reads.
            get
            {
                // The constructor argument true is the same in every property here. The function
                // is created and filled in first so that the initializer below receives a finished
                // reference.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Four components. 0.62f and 0.52f are float literals widened to double, so the
                // array holds about 0.6200000047683716 rather than the double 0.62; the literals 1
                // and 0 convert exactly to 1.0 and 0.0.
                pdfExponentialFunction.C1 = new Double[] { 1, 0.62f, 0, 0.52f };

                // The object initializer sets Colorant and TintTransform after the
                // PdfSeparationColorSpace constructor returns and before the space is passed on,
                // so the PdfPantoneColor constructor receives both values already set.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58744),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Built the same way as PANTONE648. Only the C1 values and the CloneDirectory argument
        /// differ, and that pattern holds for every property in this file.
        /// </summary>
        public static PdfPantoneColor PANTONE649
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.1f widens to 0.10000000149011612 as a double. The third component is zero
                // here, as it is in every property from PANTONE648 through PANTONE690.
                pdfExponentialFunction.C1 = new Double[] { 0.1f, 0.04f, 0, 0.01f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58771),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The CloneDirectory argument here, 58798, is 27 more than PANTONE649's 58771. The same
        /// step of 27 separates every consecutive pair of properties in this file, running from
        /// 58744 up to 60364.
        /// </summary>
        public static PdfPantoneColor PANTONE650
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The first component is the largest and the last is the smallest nonzero value,
                // 0.02f, which is stored with float rounding like the other f-suffixed literals.
                pdfExponentialFunction.C1 = new Double[] { 0.24f, 0.09f, 0, 0.02f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58798),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction again; the array and the function are new on each read, so changing C1
        /// on a returned color's function does not alter the next PANTONE651.
        /// </summary>
        public static PdfPantoneColor PANTONE651
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // All three nonzero values carry the f suffix and are each widened from float to
                // double when the array is built.
                pdfExponentialFunction.C1 = new Double[] { 0.38f, 0.18f, 0, 0.06f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58825),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// PANTONE652 is one of the few properties whose array mixes exact double literals with a
        /// float literal.
        /// </summary>
        public static PdfPantoneColor PANTONE652
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.5 and 0.25 have no suffix, so they are double literals and are stored exactly.
                // Only 0.1f carries float rounding, to about 0.10000000149011612.
                pdfExponentialFunction.C1 = new Double[] { 0.5, 0.25, 0, 0.1f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58852),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Shares its first three C1 values with PANTONE648 and differs only in the last component.
        /// </summary>
        public static PdfPantoneColor PANTONE653
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The last value, 0.2f, is stored as about 0.20000000298023224 once widened to
                // double.
                pdfExponentialFunction.C1 = new Double[] { 1, 0.62f, 0, 0.2f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58879),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same four-value layout. The first component is the integer literal 1, stored as exactly
        /// 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE654
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Compared with PANTONE653, the second value rises from 0.62f to 0.67f and the
                // last from 0.2f to 0.38f.
                pdfExponentialFunction.C1 = new Double[] { 1, 0.67f, 0, 0.38f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58906),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends with the same last value as PANTONE648, 0.52f, and differs from it only in the
        /// second component.
        /// </summary>
        public static PdfPantoneColor PANTONE655
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.68f here against 0.62f in PANTONE648; the first and third components match.
                pdfExponentialFunction.C1 = new Double[] { 1, 0.68f, 0, 0.52f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58933),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Starts a group, PANTONE656 through PANTONE660, whose arrays end in the integer literal
        /// 0.
        /// </summary>
        public static PdfPantoneColor PANTONE656
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the first two components are nonzero; the trailing 0 literals become
                // exactly 0.0.
                pdfExponentialFunction.C1 = new Double[] { 0.14f, 0.03f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58960),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a new CloneDirectory argument, 58987, continuing the step of 27.
        /// </summary>
        public static PdfPantoneColor PANTONE657
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Both nonzero values are float literals and are widened to double.
                pdfExponentialFunction.C1 = new Double[] { 0.24f, 0.07f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(58987),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The function and color space objects are created fresh here just as in the other
        /// getters; nothing is looked up from earlier reads.
        /// </summary>
        public static PdfPantoneColor PANTONE658
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.3f is stored as about 0.30000001192092896, slightly above the decimal value
                // written.
                pdfExponentialFunction.C1 = new Double[] { 0.3f, 0.15f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59014),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the group whose last component is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE659
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.3f appears again, in the second slot this time, and gets the same float
                // rounding as in PANTONE658.
                pdfExponentialFunction.C1 = new Double[] { 0.55f, 0.3f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59041),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The last member of the group ending in zero.
        /// </summary>
        public static PdfPantoneColor PANTONE660
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.9f widens to about 0.89999997615814209, which is slightly below the written
                // value, so float rounding can move a value either up or down.
                pdfExponentialFunction.C1 = new Double[] { 0.9f, 0.57f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59068),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Returns to a first component of exactly 1 with a small nonzero last value.
        /// </summary>
        public static PdfPantoneColor PANTONE661
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only 0.69f and 0.09f carry float rounding here; 1 and 0 are exact.
                pdfExponentialFunction.C1 = new Double[] { 1, 0.69f, 0, 0.09f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59095),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Built like PANTONE661, with a CloneDirectory argument 27 higher.
        /// </summary>
        public static PdfPantoneColor PANTONE662
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Compared with PANTONE661, the second value rises from 0.69f to 0.71f and the
                // last from 0.09f to 0.18f.
                pdfExponentialFunction.C1 = new Double[] { 1, 0.71f, 0, 0.18f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59122),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Begins a run, PANTONE663 through PANTONE669, in which the first two components stay
        /// close to each other.
        /// </summary>
        public static PdfPantoneColor PANTONE663
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the first two components are nonzero, and both are small.
                pdfExponentialFunction.C1 = new Double[] { 0.07f, 0.06f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59149),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction; a new array is allocated on every read.
        /// </summary>
        public static PdfPantoneColor PANTONE664
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Two small float values followed by two exact zeros.
                pdfExponentialFunction.C1 = new Double[] { 0.11f, 0.09f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59176),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Within the run, the last component becomes nonzero from here on.
        /// </summary>
        public static PdfPantoneColor PANTONE665
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.02f in the last slot is widened from float like the others.
                pdfExponentialFunction.C1 = new Double[] { 0.2f, 0.17f, 0, 0.02f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59203),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the run with larger values.
        /// </summary>
        public static PdfPantoneColor PANTONE666
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The first two components differ by only 0.01 as written.
                pdfExponentialFunction.C1 = new Double[] { 0.31f, 0.3f, 0, 0.07f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59230),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 59257.
        /// </summary>
        public static PdfPantoneColor PANTONE667
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // All three nonzero values grow compared with PANTONE666.
                pdfExponentialFunction.C1 = new Double[] { 0.52f, 0.49f, 0, 0.14f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59257),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the same run.
        /// </summary>
        public static PdfPantoneColor PANTONE668
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.65f and 0.64f are nearly equal; the last value rises to 0.3f, about
                // 0.30000001192092896 once widened.
                pdfExponentialFunction.C1 = new Double[] { 0.65f, 0.64f, 0, 0.3f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59284),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends the run in which the first two components track each other.
        /// </summary>
        public static PdfPantoneColor PANTONE669
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Here the second value, 0.78f, is slightly larger than the first, 0.76f.
                pdfExponentialFunction.C1 = new Double[] { 0.76f, 0.78f, 0, 0.47f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59311),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// PANTONE670 is the first property whose first component is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE670
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only one component is nonzero. The three 0 literals convert exactly, so this
                // array differs from an all-zero one in the second slot alone.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.13f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59338),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Begins a run, PANTONE671 through PANTONE674, with a small first value and a rising
        /// second value.
        /// </summary>
        public static PdfPantoneColor PANTONE671
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.01f is a float literal, and its widened double value is not exactly 0.01.
                pdfExponentialFunction.C1 = new Double[] { 0.01f, 0.2f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59365),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 59392.
        /// </summary>
        public static PdfPantoneColor PANTONE672
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The second value rises to 0.34f while the first stays small.
                pdfExponentialFunction.C1 = new Double[] { 0.03f, 0.34f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59392),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the run with the same zero third and fourth components.
        /// </summary>
        public static PdfPantoneColor PANTONE673
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Two float values followed by two exact zeros.
                pdfExponentialFunction.C1 = new Double[] { 0.06f, 0.49f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59419),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends the run.
        /// </summary>
        public static PdfPantoneColor PANTONE674
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The second value reaches 0.67f; the first is 0.09f.
                pdfExponentialFunction.C1 = new Double[] { 0.09f, 0.67f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59446),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// One of three properties here, together with PANTONE676 and PANTONE683, whose second
        /// component is the integer literal 1.
        /// </summary>
        public static PdfPantoneColor PANTONE675
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The 1 in the second slot is stored as exactly 1.0; the other nonzero values
                // carry float rounding.
                pdfExponentialFunction.C1 = new Double[] { 0.17f, 1, 0, 0.03f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59473),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Like PANTONE675, it has a second component of exactly 1, with a larger last value.
        /// </summary>
        public static PdfPantoneColor PANTONE676
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The last value, 0.22f, is larger here and the first value smaller than in
                // PANTONE675.
                pdfExponentialFunction.C1 = new Double[] { 0.06f, 1, 0, 0.22f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59500),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Begins a run, PANTONE677 through PANTONE682, with a small first value and a growing
        /// second value.
        /// </summary>
        public static PdfPantoneColor PANTONE677
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the first two components are nonzero.
                pdfExponentialFunction.C1 = new Double[] { 0.02f, 0.13f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59527),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction, with a CloneDirectory argument of 59554.
        /// </summary>
        public static PdfPantoneColor PANTONE678
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The values rise slightly compared with PANTONE677.
                pdfExponentialFunction.C1 = new Double[] { 0.03f, 0.21f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59554),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the run.
        /// </summary>
        public static PdfPantoneColor PANTONE679
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.05f widens to about 0.05000000074505806.
                pdfExponentialFunction.C1 = new Double[] { 0.05f, 0.27f, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59581),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// From here on in the run, the last component becomes nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE680
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.02f in the last slot is widened from float.
                pdfExponentialFunction.C1 = new Double[] { 0.1f, 0.43f, 0, 0.02f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59608),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the run with larger values.
        /// </summary>
        public static PdfPantoneColor PANTONE681
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.61f in the second slot is the largest value in the array.
                pdfExponentialFunction.C1 = new Double[] { 0.21f, 0.61f, 0, 0.04f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59635),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends the run; its array mixes an exact double literal with float literals.
        /// </summary>
        public static PdfPantoneColor PANTONE682
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.25 has no suffix and is stored exactly, unlike 0.79f and 0.12f.
                pdfExponentialFunction.C1 = new Double[] { 0.25, 0.79f, 0, 0.12f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59662),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The third property with a second component of exactly 1; it has the largest last value
        /// of the three.
        /// </summary>
        public static PdfPantoneColor PANTONE683
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The last value, 0.43f, is much larger than in PANTONE675 or PANTONE676.
                pdfExponentialFunction.C1 = new Double[] { 0.11f, 1, 0, 0.43f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59689),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Begins a run, PANTONE684 through PANTONE690, in which the first component is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE684
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Two exact zeros and two float values.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.17f, 0, 0.02f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59716),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 59743.
        /// </summary>
        public static PdfPantoneColor PANTONE685
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.25 is a double literal and is stored exactly; 0.03f is widened from float.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.25, 0, 0.03f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59743),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the run with a first component of zero.
        /// </summary>
        public static PdfPantoneColor PANTONE686
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.3f in the second slot is stored as about 0.30000001192092896.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.3f, 0, 0.05f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59770),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The first component becomes a small nonzero value again for this property and the next
        /// two.
        /// </summary>
        public static PdfPantoneColor PANTONE687
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.02f, 0.44f and 0.12f are all widened from float.
                pdfExponentialFunction.C1 = new Double[] { 0.02f, 0.44f, 0, 0.12f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59797),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the pattern of PANTONE687 with larger values.
        /// </summary>
        public static PdfPantoneColor PANTONE688
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The last value grows to 0.19f alongside the second.
                pdfExponentialFunction.C1 = new Double[] { 0.05f, 0.57f, 0, 0.19f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59824),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction, with a CloneDirectory argument of 59851.
        /// </summary>
        public static PdfPantoneColor PANTONE689
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.77f and 0.34f are the largest second and last values in this run so far.
                pdfExponentialFunction.C1 = new Double[] { 0.07f, 0.77f, 0, 0.34f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59851),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends the run and the stretch of properties whose third component is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE690
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The first component returns to zero, and the second reaches 0.97f.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.97f, 0, 0.59f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59878),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Starts the section, PANTONE691 through PANTONE708, in which the first component is zero
        /// and the third is nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE691
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The third slot holds 0.08f here instead of the 0 used in every earlier property.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.15f, 0.08f, 0.01f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59905),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 59932.
        /// </summary>
        public static PdfPantoneColor PANTONE692
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The second and third values both grow compared with PANTONE691.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.23f, 0.1f, 0.02f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59932),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the section with a zero first component.
        /// </summary>
        public static PdfPantoneColor PANTONE693
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.3f in the second slot is stored as about 0.30000001192092896.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.3f, 0.12f, 0.06f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59959),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction; the getter still allocates new objects on every read.
        /// </summary>
        public static PdfPantoneColor PANTONE694
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // All three nonzero values rise compared with PANTONE693.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.36f, 0.21f, 0.1f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(59986),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the section; its array mixes an exact double literal with float literals.
        /// </summary>
        public static PdfPantoneColor PANTONE695
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.5 is a double literal and is stored exactly. 0.28f and 0.2f carry float
                // rounding, with 0.2f stored as about 0.20000000298023224.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.5, 0.28f, 0.2f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60013),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the section with larger values.
        /// </summary>
        public static PdfPantoneColor PANTONE696
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.6f widens to about 0.60000002384185791.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.6f, 0.36f, 0.32f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60040),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends the run whose last component grows from 0.01f in PANTONE691.
        /// </summary>
        public static PdfPantoneColor PANTONE697
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The largest values of that run: 0.68f, 0.47f and 0.42f.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.68f, 0.47f, 0.42f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60067),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Begins a run, PANTONE698 through PANTONE701, in which both the first and last components
        /// are zero.
        /// </summary>
        public static PdfPantoneColor PANTONE698
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the middle two components are nonzero.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.16f, 0.08f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60094),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 60121.
        /// </summary>
        public static PdfPantoneColor PANTONE699
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.24f and 0.1f, with 0.1f stored as about 0.10000000149011612.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.24f, 0.1f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60121),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the run whose first and last components are zero.
        /// </summary>
        public static PdfPantoneColor PANTONE700
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The second value rises to 0.36f and the third to 0.14f.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.36f, 0.14f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60148),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Ends that run.
        /// </summary>
        public static PdfPantoneColor PANTONE701
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The last component is still the exact 0 literal.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.45f, 0.2f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60175),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The last component becomes nonzero again for this property and the next two.
        /// </summary>
        public static PdfPantoneColor PANTONE702
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.05f in the last slot widens to about 0.05000000074505806.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.69f, 0.34f, 0.05f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60202),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues with larger values.
        /// </summary>
        public static PdfPantoneColor PANTONE703
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // All three nonzero values grow compared with PANTONE702.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.83f, 0.54f, 0.16f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60229),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 60256.
        /// </summary>
        public static PdfPantoneColor PANTONE704
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Among PANTONE691 through PANTONE708, this array has the largest second and third
                // values.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.9f, 0.72f, 0.29f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60256),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Begins the final run, PANTONE705 through PANTONE708, in which the first and last
        /// components are zero.
        /// </summary>
        public static PdfPantoneColor PANTONE705
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the middle two values are nonzero, and both are small.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.09f, 0.06f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60283),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Continues the final run.
        /// </summary>
        public static PdfPantoneColor PANTONE706
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.1f in the third slot is stored as about 0.10000000149011612.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.17f, 0.1f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60310),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Same construction with a CloneDirectory argument of 60337.
        /// </summary>
        public static PdfPantoneColor PANTONE707
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.3f in the second slot is stored as about 0.30000001192092896.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.3f, 0.14f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60337),
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// The last property in this part of the partial class; its CloneDirectory argument, 60364,
        /// ends the step-of-27 sequence.
        /// </summary>
        public static PdfPantoneColor PANTONE708
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The middle values grow to 0.46f and 0.22f, while the first and last stay at
                // exactly zero.
                pdfExponentialFunction.C1 = new Double[] { 0, 0.46f, 0.22f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = ClientSettings.CloneDirectory(60364),
                    TintTransform = pdfExponentialFunction
                });
            }
        }
    }
}
