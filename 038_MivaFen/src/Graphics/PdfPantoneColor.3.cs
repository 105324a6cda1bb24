/*
 * Supplies a fixed catalogue of spot colors as static read-only properties, and each getter builds
 * its result from literal data on every call. A getter creates a separation color space and sets
 * its colorant name from a hard-coded byte array through PdfString.FromByteArray. It then creates
 * an exponential function whose C1 array holds four literal values, stores that function as the
 * space's tint transform, and hands the space to the PdfPantoneColor constructor. No field or
 * static state is shared between getters, so they may be read in any order and as often as needed.
 */
using MivaFen.Objects;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the color of the PANTONE color standard.
    /// </summary>
    public partial class PdfPantoneColor:PdfSeparationColor
    {
        /// <summary>
        /// PANTONE 259
        /// </summary>
        public static PdfPantoneColor PANTONE259
        {
            // Builds the color anew on each read instead of caching it. Reading PANTONE259 twice
            // yields two distinct objects, and ReferenceEquals on them is false. Changes made to
            // one returned color therefore leave the next read untouched, because the getter
            // rebuilds everything from literals.
            get
            {
                // A fresh space per call keeps this property's settings apart from every other
                // property. The colorant and the tint transform are both assigned before the space
                // reaches the constructor at the end.
                PdfSeparationColorSpace separationColorSpace=new PdfSeparationColorSpace();
                // The colorant name comes only from these bytes, not from the property name or its
                // summary. Renaming the property changes nothing in the output, so the bytes and
                // the name must be kept in step by hand. The leading and trailing bytes are the
                // same in every getter here, and only the middle ones vary.
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 57, 32, 67 });

                // The true argument is passed the same way in every getter. C1 is the only setting
                // changed after construction, so everything else keeps whatever the constructor
                // gives.
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Each literal is cast to float and then widened back to double for the array, so
                // 0.55 is stored as 0.550000011920929 rather than exactly 0.55. Both 1 and 0
                // survive that round trip unchanged. The array always has four entries, and in
                // every getter here the third is 0.
                tintTransform.C1 = new double[] { (float)0.55, (float)1, (float)0, (float)0.15 };
                // The function is attached only after C1 is filled in, so the space receives a
                // fully set function.
                separationColorSpace.TintTransform = tintTransform;

                // Returns a new color built around the finished space, and the getter keeps no
                // reference to it afterwards.
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 260
        /// </summary>
        public static PdfPantoneColor PANTONE260
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 48, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.52, 1, 0, 0.26. Next to PANTONE259 the first drops by 0.03 and the
                // fourth rises by 0.11, while the second stays at 1.
                tintTransform.C1 = new double[] { (float)0.52, (float)1, (float)0, (float)0.26 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 261
        /// </summary>
        public static PdfPantoneColor PANTONE261
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 49, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.48, 1, 0, 0.4. The first keeps falling (0.52 to 0.48) and the fourth
                // keeps rising (0.26 to 0.4). The float cast stores 0.4 as 0.400000005960464.
                tintTransform.C1 = new double[] { (float)0.48, (float)1, (float)0, (float)0.4 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 262
        /// </summary>
        public static PdfPantoneColor PANTONE262
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.45, 1, 0, 0.55. From PANTONE259 to here the first entry falls from
                // 0.55 to 0.45 and the fourth climbs from 0.15 to 0.55, with the second fixed at
                // 1.
                tintTransform.C1 = new double[] { (float)0.45, (float)1, (float)0, (float)0.55 };
                separationColorSpace.TintTransform = tintTransform;
                
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2562
        /// </summary>
        public static PdfPantoneColor PANTONE2562
        {
            // Where a getter sits in the class has no effect on behaviour, because each static
            // getter stands alone and is reached only by its own name. Reordering or inserting
            // properties changes nothing as long as the names stay unique.
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // The array here holds 14 bytes, one more than the 13 in each of the four getters
                // above. The colorant therefore differs from theirs in length as well as content.
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 54, 50, 32, 67 });
                
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.19, 0.35, 0, 0. Both trailing entries are 0 here, unlike the four
                // getters above, where the fourth entry is never 0.
                tintTransform.C1 = new double[] { (float)0.19, (float)0.35, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2572
        /// </summary>
        public static PdfPantoneColor PANTONE2572
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 55, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.3, 0.47, 0, 0. Against PANTONE2562 the first rises by 0.11 and the
                // second by 0.12, and 0.3 is stored as 0.300000011920929 once narrowed to float.
                tintTransform.C1 = new double[] { (float)0.3, (float)0.47, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2582
        /// </summary>
        public static PdfPantoneColor PANTONE2582
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 56, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.46, 0.72, 0, 0. The first two keep rising from PANTONE2572, by 0.16
                // and 0.25, and the last two stay 0.
                tintTransform.C1 = new double[] { (float)0.46, (float)0.72, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;
                
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2592
        /// </summary>
        public static PdfPantoneColor PANTONE2592
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 57, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.6, 0.9, 0, 0. After the float cast these become 0.600000023841858 and
                // 0.899999976158142, so one rounds up and the other down.
                tintTransform.C1 = new double[] { (float)0.6, (float)0.9, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2602
        /// </summary>
        public static PdfPantoneColor PANTONE2602
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 48, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.63, 1, 0, 0.03. The second reaches 1 and the fourth becomes nonzero
                // for the first time since PANTONE2562.
                tintTransform.C1 = new double[] { (float)0.63, (float)1, (float)0, (float)0.03 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2612
        /// </summary>
        public static PdfPantoneColor PANTONE2612
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 49, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.64, 1, 0, 0.14. Against PANTONE2602 the first edges up by 0.01 and the
                // fourth rises by 0.11.
                tintTransform.C1 = new double[] { (float)0.64, (float)1, (float)0, (float)0.14 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2622
        /// </summary>
        public static PdfPantoneColor PANTONE2622
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 50, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.57, 0.98, 0, 0.46. The second falls just below 1, and the fourth is
                // the largest since PANTONE262.
                tintTransform.C1 = new double[] { (float)0.57, (float)0.98, (float)0, (float)0.46 };
                separationColorSpace.TintTransform = tintTransform;
                
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2563
        /// </summary>
        public static PdfPantoneColor PANTONE2563
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 54, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.22, 0.33, 0, 0. These are close to PANTONE2562 (0.19, 0.35), with the
                // first 0.03 higher and the second 0.02 lower.
                tintTransform.C1 = new double[] { (float)0.22, (float)0.33, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2573
        /// </summary>
        public static PdfPantoneColor PANTONE2573
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 55, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.3, 0.43, 0, 0. The first matches PANTONE2572 exactly, while the second
                // is 0.04 lower.
                tintTransform.C1 = new double[] { (float)0.3, (float)0.43, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2583
        /// </summary>
        public static PdfPantoneColor PANTONE2583
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 56, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.46, 0.63, 0, 0. The first equals that of PANTONE2582, and the second
                // is 0.09 lower than it.
                tintTransform.C1 = new double[] { (float)0.46, (float)0.63, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2593
        /// </summary>
        public static PdfPantoneColor PANTONE2593
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 57, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.61, 0.89, 0, 0. Each is 0.01 away from PANTONE2592 (0.6, 0.9), in
                // opposite directions.
                tintTransform.C1 = new double[] { (float)0.61, (float)0.89, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2603
        /// </summary>
        public static PdfPantoneColor PANTONE2603
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 48, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.69, 1, 0, 0.02. The second is 1 and the fourth a small 0.02, against
                // 0.63 and 0.03 for the first and fourth in PANTONE2602.
                tintTransform.C1 = new double[] { (float)0.69, (float)1, (float)0, (float)0.02 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2613
        /// </summary>
        public static PdfPantoneColor PANTONE2613
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 49, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.63, 1, 0, 0.15. The fourth entry, 0.15, becomes 0.150000005960464 when
                // cast to float and widened back to double.
                tintTransform.C1 = new double[] { (float)0.63, (float)1, (float)0, (float)0.15 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2623
        /// </summary>
        public static PdfPantoneColor PANTONE2623
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 50, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.59, 1, 0, 0.32. Against PANTONE2613 the first falls and the fourth
                // rises, the same direction of change seen from PANTONE259 to PANTONE262.
                tintTransform.C1 = new double[] { (float)0.59, (float)1, (float)0, (float)0.32 };
                separationColorSpace.TintTransform = tintTransform;
                
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2567
        /// </summary>
        public static PdfPantoneColor PANTONE2567
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 54, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.29, 0.36, 0, 0. Against PANTONE2563 (0.22, 0.33) the first is 0.07
                // higher and the second 0.03 higher.
                tintTransform.C1 = new double[] { (float)0.29, (float)0.36, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2577
        /// </summary>
        public static PdfPantoneColor PANTONE2577
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 55, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.4, 0.45, 0, 0. The second, 0.45, becomes 0.449999988079071 after the
                // float round trip, just under its written value.
                tintTransform.C1 = new double[] { (float)0.4, (float)0.45, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2587
        /// </summary>
        public static PdfPantoneColor PANTONE2587
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 56, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.59, 0.66, 0, 0. Against PANTONE2577 the first rises by 0.19 and the
                // second by 0.21.
                tintTransform.C1 = new double[] { (float)0.59, (float)0.66, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2597
        /// </summary>
        public static PdfPantoneColor PANTONE2597
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 53, 57, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.85, 1, 0, 0. The second reaches 1 while the fourth is still 0, unlike
                // PANTONE2602 and PANTONE2603, where a second entry of 1 comes with a nonzero
                // fourth.
                tintTransform.C1 = new double[] { (float)0.85, (float)1, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2607
        /// </summary>
        public static PdfPantoneColor PANTONE2607
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 48, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.81, 1, 0, 0.07. The first drops by 0.04 from PANTONE2597 and the
                // fourth becomes nonzero.
                tintTransform.C1 = new double[] { (float)0.81, (float)1, (float)0, (float)0.07 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2617
        /// </summary>
        public static PdfPantoneColor PANTONE2617
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 49, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.79, 1, 0, 0.15. The fourth matches PANTONE2613 and PANTONE259 exactly,
                // while the first is larger than in either.
                tintTransform.C1 = new double[] { (float)0.79, (float)1, (float)0, (float)0.15 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2627
        /// </summary>
        public static PdfPantoneColor PANTONE2627
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 50, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.77, 1, 0, 0.31. The fourth is 0.01 below PANTONE2623's 0.32, and the
                // first is 0.18 higher.
                tintTransform.C1 = new double[] { (float)0.77, (float)1, (float)0, (float)0.31 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 263
        /// </summary>
        public static PdfPantoneColor PANTONE263
        {
            // Each getter runs the same six statements, and no shared helper builds the space. A
            // change to the pattern, such as a different constructor argument, has to be repeated
            // by hand in every getter.
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // A wrong byte here would change the colorant name without any error, because
                // nothing compares it with the property name or summary.
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.1, 0.14, 0, 0, the smallest first entry in the class. The float cast
                // stores 0.1 as 0.100000001490116.
                tintTransform.C1 = new double[] { (float)0.1, (float)0.14, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 264
        /// </summary>
        public static PdfPantoneColor PANTONE264
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 52, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.26, 0.28, 0, 0. Both leading values rise from PANTONE263, by 0.16 and
                // 0.14.
                tintTransform.C1 = new double[] { (float)0.26, (float)0.28, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 265
        /// </summary>
        public static PdfPantoneColor PANTONE265
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.54, 0.56, 0, 0. The first two differ by 0.02, the same gap as in
                // PANTONE264.
                tintTransform.C1 = new double[] { (float)0.54, (float)0.56, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 266
        /// </summary>
        public static PdfPantoneColor PANTONE266
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.79, 0.9, 0, 0. The gap between the first two widens to 0.11.
                tintTransform.C1 = new double[] { (float)0.79, (float)0.9, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 267
        /// </summary>
        public static PdfPantoneColor PANTONE267
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.89, 1, 0, 0. The second reaches 1 while the fourth is still 0, the
                // same shape as PANTONE2597.
                tintTransform.C1 = new double[] { (float)0.89, (float)1, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 268
        /// </summary>
        public static PdfPantoneColor PANTONE268
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 56, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.82, 1, 0, 0.12. The first falls by 0.07 and the fourth becomes 0.12.
                tintTransform.C1 = new double[] { (float)0.82, (float)1, (float)0, (float)0.12 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 269
        /// </summary>
        public static PdfPantoneColor PANTONE269
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 57, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.78, 1, 0, 0.33. Against PANTONE268 the first falls by 0.04 and the
                // fourth rises by 0.21.
                tintTransform.C1 = new double[] { (float)0.78, (float)1, (float)0, (float)0.33 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2635
        /// </summary>
        public static PdfPantoneColor PANTONE2635
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // Only the middle bytes differ from the neighbouring getters' arrays. An array
                // copied from a neighbour without editing them would give two properties the same
                // colorant.
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 51, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.28, 0.27, 0, 0. The second is now below the first, the reverse of
                // PANTONE263 through PANTONE267, where the second is always above it.
                tintTransform.C1 = new double[] { (float)0.28, (float)0.27, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2645
        /// </summary>
        public static PdfPantoneColor PANTONE2645
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 52, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.4, 0.36, 0, 0. The first leads the second by 0.04.
                tintTransform.C1 = new double[] { (float)0.4, (float)0.36, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2655
        /// </summary>
        public static PdfPantoneColor PANTONE2655
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 53, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.54, 0.49, 0, 0. The first equals PANTONE265's first entry, while the
                // second is 0.07 lower.
                tintTransform.C1 = new double[] { (float)0.54, (float)0.49, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2665
        /// </summary>
        public static PdfPantoneColor PANTONE2665
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 54, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.62, 0.6, 0, 0. The two leading values are 0.02 apart, and 0.6 narrows
                // to 0.600000023841858.
                tintTransform.C1 = new double[] { (float)0.62, (float)0.6, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2685
        /// </summary>
        public static PdfPantoneColor PANTONE2685
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 56, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.96, 1, 0, 0.1. The fourth, 0.1, narrows to 0.100000001490116, just
                // like the first entry of PANTONE263.
                tintTransform.C1 = new double[] { (float)0.96, (float)1, (float)0, (float)0.1 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2695
        /// </summary>
        public static PdfPantoneColor PANTONE2695
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 54, 57, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.91, 1, 0, 0.49. Against PANTONE2685 the first falls by 0.05 and the
                // fourth rises by 0.39.
                tintTransform.C1 = new double[] { (float)0.91, (float)1, (float)0, (float)0.49 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 270
        /// </summary>
        public static PdfPantoneColor PANTONE270
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 48, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.31, 0.27, 0, 0. The first exceeds the second, as in PANTONE2635, which
                // has nearly the same pair (0.28, 0.27).
                tintTransform.C1 = new double[] { (float)0.31, (float)0.27, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 271
        /// </summary>
        public static PdfPantoneColor PANTONE271
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 49, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.43, 0.37, 0, 0. Both rise from PANTONE270, by 0.12 and 0.10.
                tintTransform.C1 = new double[] { (float)0.43, (float)0.37, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 272
        /// </summary>
        public static PdfPantoneColor PANTONE272
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 50, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.58, 0.48, 0, 0. The first now leads the second by 0.10.
                tintTransform.C1 = new double[] { (float)0.58, (float)0.48, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 273
        /// </summary>
        public static PdfPantoneColor PANTONE273
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 51, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.96, 0, 0.08. This is the first getter in file order whose first
                // entry is 1. Since 1 and 0 are exact under the float cast, only the second and
                // fourth entries are rounded.
                tintTransform.C1 = new double[] { (float)1, (float)0.96, (float)0, (float)0.08 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 274
        /// </summary>
        public static PdfPantoneColor PANTONE274
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 52, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 1, 0, 0.28. Both leading values are 1, so only the fourth entry is
                // changed by the float round trip.
                tintTransform.C1 = new double[] { (float)1, (float)1, (float)0, (float)0.28 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 275
        /// </summary>
        public static PdfPantoneColor PANTONE275
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.98, 1, 0, 0.43. The first dips below 1 here, between PANTONE274 and
                // PANTONE276, which both have 1 there.
                tintTransform.C1 = new double[] { (float)0.98, (float)1, (float)0, (float)0.43 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 276
        /// </summary>
        public static PdfPantoneColor PANTONE276
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 1, 0, 0.58, the largest fourth entry in the class.
                tintTransform.C1 = new double[] { (float)1, (float)1, (float)0, (float)0.58 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2705
        /// </summary>
        public static PdfPantoneColor PANTONE2705
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 48, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.4, 0.3, 0, 0. The first leads by 0.1, and the float cast rounds both,
                // to 0.400000005960464 and 0.300000011920929.
                tintTransform.C1 = new double[] { (float)0.4, (float)0.3, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2715
        /// </summary>
        public static PdfPantoneColor PANTONE2715
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 49, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.57, 0.45, 0, 0. Against PANTONE2705 the first rises by 0.17 and the
                // second by 0.15.
                tintTransform.C1 = new double[] { (float)0.57, (float)0.45, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2725
        /// </summary>
        public static PdfPantoneColor PANTONE2725
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 50, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.77, 0.68, 0, 0. The gap between the first two narrows to 0.09, down
                // from 0.12 in PANTONE2715.
                tintTransform.C1 = new double[] { (float)0.77, (float)0.68, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;
                
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2735
        /// </summary>
        public static PdfPantoneColor PANTONE2735
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 51, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.95, 0, 0.03. The first reaches 1 and stays there through
                // PANTONE2765.
                tintTransform.C1 = new double[] { (float)1, (float)0.95, (float)0, (float)0.03 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2745
        /// </summary>
        public static PdfPantoneColor PANTONE2745
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 52, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.95, 0, 0.15. These match PANTONE2735 except for the fourth entry,
                // which is 0.12 higher.
                tintTransform.C1 = new double[] { (float)1, (float)0.95, (float)0, (float)0.15 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2755
        /// </summary>
        public static PdfPantoneColor PANTONE2755
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 53, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.97, 0, 0.3. The second rises by 0.02, and the fourth doubles from
                // PANTONE2745's 0.15.
                tintTransform.C1 = new double[] { (float)1, (float)0.97, (float)0, (float)0.3 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2765
        /// </summary>
        public static PdfPantoneColor PANTONE2765
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 54, 53, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.97, 0, 0.45. Only the fourth differs from PANTONE2755, and it is
                // 0.15 higher.
                tintTransform.C1 = new double[] { (float)1, (float)0.97, (float)0, (float)0.45 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2706
        /// </summary>
        public static PdfPantoneColor PANTONE2706
        {
            // Like every getter here, this one creates a new space, function and color, plus their
            // arrays, on each read. Code that uses the color repeatedly can store the returned
            // value once instead of rereading the property.
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 48, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.19, 0.09, 0, 0. The second, 0.09, is the second-smallest second entry
                // in the class, above only PANTONE2707's 0.06.
                tintTransform.C1 = new double[] { (float)0.19, (float)0.09, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2716
        /// </summary>
        public static PdfPantoneColor PANTONE2716
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 49, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.45, 0.29, 0, 0. The first leads the second by 0.16, a wider gap than
                // in PANTONE2705, PANTONE2715 or PANTONE2725.
                tintTransform.C1 = new double[] { (float)0.45, (float)0.29, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2726
        /// </summary>
        public static PdfPantoneColor PANTONE2726
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 50, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.79, 0.66, 0, 0. These are close to PANTONE2725 (0.77, 0.68), with the
                // first higher and the second lower by 0.02 each.
                tintTransform.C1 = new double[] { (float)0.79, (float)0.66, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2736
        /// </summary>
        public static PdfPantoneColor PANTONE2736
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 51, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.91, 0, 0. The first is 1 while the fourth is still 0, unlike
                // PANTONE2735 through PANTONE2765, which all pair a first entry of 1 with a
                // nonzero fourth.
                tintTransform.C1 = new double[] { (float)1, (float)0.91, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2746
        /// </summary>
        public static PdfPantoneColor PANTONE2746
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 52, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.92, 0, 0.1. Against PANTONE2745 (1, 0.95, 0, 0.15) the second is
                // 0.03 lower and the fourth 0.05 lower.
                tintTransform.C1 = new double[] { (float)1, (float)0.92, (float)0, (float)0.1 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2756
        /// </summary>
        public static PdfPantoneColor PANTONE2756
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 53, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.94, 0, 0.29. The fourth is 0.01 below PANTONE2755's 0.3, and the
                // second is 0.03 lower.
                tintTransform.C1 = new double[] { (float)1, (float)0.94, (float)0, (float)0.29 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2766
        /// </summary>
        public static PdfPantoneColor PANTONE2766
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 54, 54, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 1, 0.94, 0, 0.47. Only the fourth differs from PANTONE2756, and it is
                // 0.18 higher.
                tintTransform.C1 = new double[] { (float)1, (float)0.94, (float)0, (float)0.47 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2707
        /// </summary>
        public static PdfPantoneColor PANTONE2707
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 48, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.17, 0.06, 0, 0. The second, 0.06, is the smallest second entry in the
                // class.
                tintTransform.C1 = new double[] { (float)0.17, (float)0.06, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// PANTONE 2717
        /// </summary>
        public static PdfPantoneColor PANTONE2717
        {
            get
            {
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = PdfString.FromByteArray(new byte[] { 80, 65, 78, 84, 79, 78, 69, 32, 50, 55, 49, 55, 32, 67 });

                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.29, 0.12, 0, 0. Against PANTONE2707 the first rises by 0.12 and the
                // second doubles.
                tintTransform.C1 = new double[] { (float)0.29, (float)0.12, (float)0, (float)0 };
                separationColorSpace.TintTransform = tintTransform;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

    }
}
