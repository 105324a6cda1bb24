/*
 * Supplies named Pantone spot colors as static properties of the partial PdfPantoneColor class,
 * each getter assembling its color from scratch on every read. Every getter follows the same three
 * steps: build a PdfExponentialFunction whose C1 array holds four output values, put that function
 * and a colorant obtained from MivaFen.Wpf.MemoryInfo.BatchBuildMethod into a new
 * PdfSeparationColorSpace, then pass the space to the PdfPantoneColor constructor. Nothing is
 * cached or shared between properties or between reads, so the properties can be read in any
 * order.
 */
namespace MivaFen.Graphics
{
    using MivaFen.PdfFunctions;

    ///<summary>
    /// Represents Pantone color space.
    ///</summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        ///<summary>
        /// Pantone 692
        ///</summary>
        public static PdfPantoneColor PANTONE692
        {
            // Every read of PANTONE692 runs this block again and returns a distinct
            // PdfPantoneColor, so two reads are never reference-equal, and changing the objects
            // behind one result leaves later reads unaffected.
            get
            {
                // Under the PDF exponential function form, C1 is the output reached when the tint
                // input is 1. This array has four entries, so the transform yields four
                // components. The first entry is 0 here and in every other property of this file.
                // Literals with the f suffix are floats widened to double, so 0.23f is stored as
                // about 0.2300000042 rather than exactly 0.23.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.23f, 0.1f, 0.02f } };
                // The colorant is whatever BatchBuildMethod returns for 62911. Each property here
                // passes its own argument, and the arguments increase in declaration order. The
                // space's mapping from tint to components comes entirely from the function built
                // above.
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(62911), TintTransform = tintTransform };
                // The space is created inside the getter, so the returned color holds a space that
                // no other property or earlier read shares.
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 693
        ///</summary>
        public static PdfPantoneColor PANTONE693
        {
            get
            {
                // Full-tint outputs are 0, 0.3, 0.12 and 0.06. From PANTONE692 through PANTONE697,
                // each of the last three entries grows at every step; the second goes 0.23, 0.3,
                // 0.36, 0.5, 0.6, 0.68.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3f, 0.12f, 0.06f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(62938), TintTransform = tintTransform };
                // The object initializer sets Colorant and TintTransform before colorSpace is
                // assigned, so the constructor never receives a half-filled space.
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 694
        ///</summary>
        public static PdfPantoneColor PANTONE694
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.36f, 0.21f, 0.1f } };
                // A fresh PdfSeparationColorSpace is made on each read, so replacing TintTransform
                // on one returned space cannot change what the next read of PANTONE694 yields.
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(62965), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 695
        ///</summary>
        public static PdfPantoneColor PANTONE695
        {
            get
            {
                // This array mixes a double literal, 0.5, with float literals. 0.5 is a power of
                // two and is exact either way, and the array is still all double: 0, 0.5, about
                // 0.28 and about 0.2.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.5, 0.28f, 0.2f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(62992), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 696
        ///</summary>
        public static PdfPantoneColor PANTONE696
        {
            get
            {
                // The fourth output climbs 0.02, 0.06, 0.1, 0.2, 0.32 and then 0.42 from
                // PANTONE692 to PANTONE697; here it is 0.32, beside 0.6 and 0.36.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.6f, 0.36f, 0.32f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63019), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 697
        ///</summary>
        public static PdfPantoneColor PANTONE697
        {
            get
            {
                // The values 0.68, 0.47 and 0.42 are the largest second, third and fourth outputs
                // among PANTONE692 to PANTONE697.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.68f, 0.47f, 0.42f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63046), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 698
        ///</summary>
        public static PdfPantoneColor PANTONE698
        {
            get
            {
                // A fourth output of 0 starts a run that holds through PANTONE701. The literal 0
                // is an int constant converted to 0.0 in the double array.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.16f, 0.08f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63073), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 699
        ///</summary>
        public static PdfPantoneColor PANTONE699
        {
            get
            {
                // The second output is 0.24, against 0.16 in PANTONE698, and the third is 0.1,
                // against 0.08.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.24f, 0.1f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63100), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 700
        ///</summary>
        public static PdfPantoneColor PANTONE700
        {
            // This getter has no guard and no cache, so each read costs at least four new objects
            // (function, array, space and color) plus the BatchBuildMethod call.
            get
            {
                // Full-tint outputs are 0, 0.36, 0.14 and 0, so only the second and third
                // components are non-zero.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.36f, 0.14f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63127), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 701
        ///</summary>
        public static PdfPantoneColor PANTONE701
        {
            get
            {
                // The second output is at least double the third across PANTONE698 to PANTONE701:
                // 0.16/0.08 is 2, 0.24/0.1 is 2.4, 0.36/0.14 is about 2.57, and here 0.45/0.2 is
                // 2.25.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.45f, 0.2f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63154), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 702
        ///</summary>
        public static PdfPantoneColor PANTONE702
        {
            get
            {
                // The fourth output is non-zero again at 0.05, and it rises to 0.16 and then 0.29
                // over PANTONE703 and PANTONE704.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.69f, 0.34f, 0.05f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63181), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 703
        ///</summary>
        public static PdfPantoneColor PANTONE703
        {
            get
            {
                // Full-tint outputs are 0, 0.83, 0.54 and 0.16, each above the matching entry of
                // PANTONE702.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.83f, 0.54f, 0.16f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63208), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 704
        ///</summary>
        public static PdfPantoneColor PANTONE704
        {
            get
            {
                // The value 0.9 is the largest second output in this file apart from the 1 of
                // PANTONE711.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.9f, 0.72f, 0.29f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63235), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 705
        ///</summary>
        public static PdfPantoneColor PANTONE705
        {
            get
            {
                // The fourth output is 0 from here through PANTONE710, while the second climbs
                // 0.09, 0.17, 0.3, 0.46, 0.66 and then 0.79.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.09f, 0.06f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63262), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 706
        ///</summary>
        public static PdfPantoneColor PANTONE706
        {
            get
            {
                // The third output follows its own rise over the same run: 0.06, 0.1, 0.14, 0.22,
                // 0.38 and then 0.58.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.17f, 0.1f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63289), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 707
        ///</summary>
        public static PdfPantoneColor PANTONE707
        {
            get
            {
                // 0.3f widens to about 0.3000000119, so a test that compares this output with the
                // double 0.3 by exact equality would not match.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3f, 0.14f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63316), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 708
        ///</summary>
        public static PdfPantoneColor PANTONE708
        {
            get
            {
                // Full-tint outputs are 0, 0.46, 0.22 and 0, the fourth step of the run that
                // starts at PANTONE705.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.46f, 0.22f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63343), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 709
        ///</summary>
        public static PdfPantoneColor PANTONE709
        {
            get
            {
                // The second output, 0.66, is a little under double the third, 0.38.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.66f, 0.38f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63370), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 710
        ///</summary>
        public static PdfPantoneColor PANTONE710
        {
            get
            {
                // Full-tint outputs are 0, 0.79, 0.58 and 0, the last and largest step of the run
                // from PANTONE705.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.79f, 0.58f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63397), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 711
        ///</summary>
        public static PdfPantoneColor PANTONE711
        {
            get
            {
                // The literal 1 is an int that converts to 1.0. That is the highest value any
                // entry in this file reaches, beside 0.8 and 0.02.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 1, 0.8f, 0.02f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63424), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 712
        ///</summary>
        public static PdfPantoneColor PANTONE712
        {
            get
            {
                // From here on, the third output exceeds the second in every property up to
                // PANTONE7414, the reverse of the order held from PANTONE698 to PANTONE711.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.14f, 0.31f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63451), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 713
        ///</summary>
        public static PdfPantoneColor PANTONE713
        {
            get
            {
                // Full-tint outputs are 0, 0.19, 0.41 and 0; the third is a little over double the
                // second.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.19f, 0.41f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63478), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 714
        ///</summary>
        public static PdfPantoneColor PANTONE714
        {
            get
            {
                // The second output goes 0.14, 0.19, 0.27, 0.36 and then 0.45 from PANTONE712 to
                // PANTONE716, and here it is 0.27 against a third of 0.55.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.27f, 0.55f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63505), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 715
        ///</summary>
        public static PdfPantoneColor PANTONE715
        {
            get
            {
                // Full-tint outputs are 0, 0.36, 0.71 and 0, with the third close to twice the
                // second.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.36f, 0.71f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63532), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 716
        ///</summary>
        public static PdfPantoneColor PANTONE716
        {
            get
            {
                // The third output, 0.91, is just under the value of 1 that PANTONE717 reaches.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.45f, 0.91f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63559), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 717
        ///</summary>
        public static PdfPantoneColor PANTONE717
        {
            get
            {
                // Here the third output is the int literal 1, converted to 1.0; the fourth is
                // non-zero again at 0.02.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.53f, 1, 0.02f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63586), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 718
        ///</summary>
        public static PdfPantoneColor PANTONE718
        {
            get
            {
                // Full-tint outputs are 0, 0.56, 1 and 0.08. The third stays at 1, and only the
                // second and fourth differ from PANTONE717.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.56f, 1, 0.08f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63613), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 719
        ///</summary>
        public static PdfPantoneColor PANTONE719
        {
            get
            {
                // 0.25 has no suffix and is a double literal. Like 0.5 it is exact in both float
                // and double, so mixing it with 0.1f adds no rounding of its own.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.1f, 0.25, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63640), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 720
        ///</summary>
        public static PdfPantoneColor PANTONE720
        {
            get
            {
                // Full-tint outputs are 0, 0.15, 0.36 and 0.01, the smallest non-zero fourth
                // output in the file.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.15f, 0.36f, 0.01f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63667), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 721
        ///</summary>
        public static PdfPantoneColor PANTONE721
        {
            get
            {
                // The fourth output goes 0.01, 0.03, 0.09, 0.17, 0.36 and then 0.48 from
                // PANTONE720 to PANTONE725, and is 0.03 here.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.24f, 0.52f, 0.03f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63694), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 722
        ///</summary>
        public static PdfPantoneColor PANTONE722
        {
            get
            {
                // Full-tint outputs are 0, 0.36, 0.76 and 0.09.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.36f, 0.76f, 0.09f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63721), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 723
        ///</summary>
        public static PdfPantoneColor PANTONE723
        {
            get
            {
                // The third output, 0.97, is just under 1, while the fourth reaches 0.17.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.43f, 0.97f, 0.17f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63748), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 724
        ///</summary>
        public static PdfPantoneColor PANTONE724
        {
            get
            {
                // The third output reaches 1 as an int literal, and the fourth jumps to 0.36 from
                // 0.17 in PANTONE723.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.51f, 1, 0.36f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63775), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 725
        ///</summary>
        public static PdfPantoneColor PANTONE725
        {
            get
            {
                // Full-tint outputs are 0, 0.53, 1 and 0.48. This has the same second and third
                // outputs as PANTONE717; only the fourth (0.48 against 0.02) tells them apart.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.53f, 1, 0.48f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63802), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 726
        ///</summary>
        public static PdfPantoneColor PANTONE726
        {
            get
            {
                // Full-tint outputs are 0, 0.08, 0.23 and 0.02. This begins a run to PANTONE732 in
                // which all three later entries grow at every step except the third, which stays
                // at 1 in PANTONE731 and PANTONE732.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.08f, 0.23f, 0.02f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63829), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 727
        ///</summary>
        public static PdfPantoneColor PANTONE727
        {
            get
            {
                // The outputs 0.15, 0.34 and 0.05 each sit above those of PANTONE726.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.15f, 0.34f, 0.05f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63856), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 728
        ///</summary>
        public static PdfPantoneColor PANTONE728
        {
            get
            {
                // Full-tint outputs are 0, 0.21, 0.48 and 0.1.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.21f, 0.48f, 0.1f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63883), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 729
        ///</summary>
        public static PdfPantoneColor PANTONE729
        {
            get
            {
                // Full-tint outputs are 0, 0.31, 0.62 and 0.18; the third is exactly twice the
                // second.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.31f, 0.62f, 0.18f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63910), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 730
        ///</summary>
        public static PdfPantoneColor PANTONE730
        {
            get
            {
                // The third output, 0.78, is a little over twice the second, 0.38.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.38f, 0.78f, 0.29f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63937), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 731
        ///</summary>
        public static PdfPantoneColor PANTONE731
        {
            get
            {
                // The third output caps at 1 here and in PANTONE732, so from this point only the
                // second and fourth still rise.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.52f, 1, 0.54f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63964), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 732
        ///</summary>
        public static PdfPantoneColor PANTONE732
        {
            get
            {
                // The fourth output, 0.64, is the largest fourth output in this file.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.55f, 1, 0.64f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(63991), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7401
        ///</summary>
        public static PdfPantoneColor PANTONE7401
        {
            get
            {
                // The second output, 0.04, is the smallest non-zero entry of any array here; with
                // 0.18 third and 0 fourth, this begins the 74xx series.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.04f, 0.18f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64018), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7402
        ///</summary>
        public static PdfPantoneColor PANTONE7402
        {
            get
            {
                // Full-tint outputs are 0, 0.06, 0.3 and 0. The third is five times the second.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.06f, 0.3f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64047), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7403
        ///</summary>
        public static PdfPantoneColor PANTONE7403
        {
            get
            {
                // 0.5 without a suffix is an exact double literal, while 0.1f widens to about
                // 0.1000000015.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.1f, 0.5, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64076), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7404
        ///</summary>
        public static PdfPantoneColor PANTONE7404
        {
            get
            {
                // The third output jumps to 0.79 while the second drops to 0.09, below the 0.1 of
                // PANTONE7403.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.09f, 0.79f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64105), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7405
        ///</summary>
        public static PdfPantoneColor PANTONE7405
        {
            get
            {
                // The value 0.99f sits just below the int literal 1 used for the third output of
                // PANTONE7406.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.1f, 0.99f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64134), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7406
        ///</summary>
        public static PdfPantoneColor PANTONE7406
        {
            get
            {
                // Full-tint outputs are 0, 0.18, 1 and 0; the fourth is 0 in every property from
                // PANTONE7401 to PANTONE7406.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.18f, 1, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64163), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7407
        ///</summary>
        public static PdfPantoneColor PANTONE7407
        {
            get
            {
                // The fourth output is non-zero at 0.11, and it is the only non-zero fourth output
                // between PANTONE7401 and PANTONE7411.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.22f, 0.85f, 0.11f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64192), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7408
        ///</summary>
        public static PdfPantoneColor PANTONE7408
        {
            get
            {
                // 0.25 has no suffix and is exact as a double, beside 0.95f, which widens from
                // float.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.25, 0.95f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64221), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7409
        ///</summary>
        public static PdfPantoneColor PANTONE7409
        {
            get
            {
                // This has the same third output as PANTONE7408 (0.95); only the second differs,
                // 0.3 against 0.25.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3f, 0.95f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64250), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7410
        ///</summary>
        public static PdfPantoneColor PANTONE7410
        {
            get
            {
                // Full-tint outputs are 0, 0.3, 0.55 and 0. The second matches PANTONE7409, and
                // the third is far lower.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.3f, 0.55f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64279), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7411
        ///</summary>
        public static PdfPantoneColor PANTONE7411
        {
            get
            {
                // Full-tint outputs are 0, 0.35, 0.69 and 0; the third is just under twice the
                // second.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.35f, 0.69f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64308), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7412
        ///</summary>
        public static PdfPantoneColor PANTONE7412
        {
            get
            {
                // The third output is 1 again, and the fourth becomes non-zero at 0.07.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.42f, 1, 0.07f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64337), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7413
        ///</summary>
        public static PdfPantoneColor PANTONE7413
        {
            get
            {
                // Full-tint outputs are 0, 0.53, 1 and 0.04.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.53f, 1, 0.04f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64366), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7414
        ///</summary>
        public static PdfPantoneColor PANTONE7414
        {
            get
            {
                // The values 0.46, 1 and 0.11 end the stretch that began at PANTONE712, in which
                // the third output exceeds the second.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.46f, 1, 0.11f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64395), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7415
        ///</summary>
        public static PdfPantoneColor PANTONE7415
        {
            get
            {
                // The second output, 0.18, is above the third, 0.15, for the first time since
                // PANTONE711.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.18f, 0.15f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64424), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7416
        ///</summary>
        public static PdfPantoneColor PANTONE7416
        {
            get
            {
                // The second and third outputs are equal here, both 0.6f, as they are in
                // PANTONE7417 with 0.75.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.6f, 0.6f, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64453), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7417
        ///</summary>
        public static PdfPantoneColor PANTONE7417
        {
            get
            {
                // 0.75 has no suffix and is exact in double, so both entries hold exactly 0.75.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.75, 0.75, 0 } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64482), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7418
        ///</summary>
        public static PdfPantoneColor PANTONE7418
        {
            get
            {
                // Full-tint outputs are 0, 0.7, 0.6 and 0.05, so the second is again above the
                // third.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.7f, 0.6f, 0.05f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64511), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }

        ///<summary>
        /// Pantone 7419
        ///</summary>
        public static PdfPantoneColor PANTONE7419
        {
            get
            {
                // Full-tint outputs are 0, 0.6, 0.45 and 0.18. This has the same second output as
                // PANTONE7416, with a lower third and a larger fourth.
                var tintTransform = new PdfExponentialFunction(true) { C1 = new double[] { 0, 0.6f, 0.45f, 0.18f } };
                var colorSpace = new PdfSeparationColorSpace { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(64540), TintTransform = tintTransform };
                return new PdfPantoneColor(colorSpace);
            }
        }
    }
}
