#pragma warning disable
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an PdfPantoneColor.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Creates an PDF Pantone 706 C defined color.
        /// </summary>
        /// <value>The PdfPantone706C value.</value>
        public static PdfPantoneColor PANTONE706
        {
            // The whole body runs again on each access, so every read returns a new
            // PdfPantoneColor, a new color space and a new function. A caller that changes the
            // returned object does not change what later reads of PANTONE706 give.
            get
            {
                // Each getter in this file passes true here. What that flag selects is decided
                // inside PdfExponentialFunction, and nothing below changes it.
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // Only C1 is assigned, so every other parameter of the function keeps the value
                // the constructor gave it. The array holds four doubles, and across this file each
                // one lies between 0 and 1. Float literals widen to double with float rounding
                // kept: 0.10f is stored as about 0.1000000015, not as 0.1.
                pdfFunction.C1 = new double[] { 0d, 0.17f, 0.10f, 0d };

                // Because a new separation space is made on each call, the Colorant and
                // TintTransform set below belong to this returned color alone.
                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // Every label in this file follows one pattern: the word PANTONE, the number, then
                // a lowercase c. The number is the only part that changes from getter to getter.
                separationColorSpace.Colorant = "PANTONE 706 c";
                // This assignment links the four C1 values to the colorant name. Without it, the
                // space would carry a name but no tint mapping set by this getter.
                separationColorSpace.TintTransform = pdfFunction;

                // The finished space goes straight into the constructor, and the locals are not
                // kept. The returned color is therefore the only route back to this function and
                // space.
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 707 C defined color.
        /// </summary>
        /// <value>The PdfPantone707C value.</value>
        public static PdfPantoneColor PANTONE707
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry, 0.30f, widens to about 0.3000000119. The array keeps the same
                // shape as 706, with zeros at both ends, but its second value is larger: 0.30
                // against 0.17.
                pdfFunction.C1 = new double[] { 0d, 0.30f, 0.14f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // Only the number in this string differs from the previous getter. A mismatch here
                // would give the 707 values a different separation name, and no check in this file
                // would notice.
                separationColorSpace.Colorant = "PANTONE 707 c";
                separationColorSpace.TintTransform = pdfFunction;

                // As in every getter here, the color is built last, after the space already holds
                // its name and function.
                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 708 C defined color.
        /// </summary>
        /// <value>The PdfPantone708C value.</value>
        public static PdfPantoneColor PANTONE708
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // Same shape again: the first and fourth entries are zero. The second (0.46f) and
                // third (0.22f) entries are both larger than in 707, where they are 0.30 and 0.14.
                pdfFunction.C1 = new double[] { 0d, 0.46f, 0.22f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 708 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 709 C defined color.
        /// </summary>
        /// <value>The PdfPantone709C value.</value>
        public static PdfPantoneColor PANTONE709
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // From 706 to 709 the second entry climbs 0.17, 0.30, 0.46, 0.66, and the third
                // climbs 0.10, 0.14, 0.22, 0.38.
                pdfFunction.C1 = new double[] { 0d, 0.66f, 0.38f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 709 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 710 C defined color.
        /// </summary>
        /// <value>The PdfPantone710C value.</value>
        public static PdfPantoneColor PANTONE710
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // With 0.79f and 0.58f, this is the last array of the run from 706 that ends in
                // zero. The next getter is the first in the file whose fourth entry is nonzero.
                pdfFunction.C1 = new double[] { 0d, 0.79f, 0.58f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 710 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 711 C defined color.
        /// </summary>
        /// <value>The PdfPantone711C value.</value>
        public static PdfPantoneColor PANTONE711
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The integer literal 1 converts to exactly 1.0, unlike the float literals beside
                // it. 0.8f becomes about 0.8000000119 and 0.02f about 0.0199999996, so one array
                // mixes exact and float-rounded values.
                pdfFunction.C1 = new double[] { 0d, 1, 0.8f, 0.02f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // The label moves to 711 while the array shape changes: the second entry reaches
                // its maximum of 1, and the fourth becomes nonzero.
                separationColorSpace.Colorant = "PANTONE 711 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 712 C defined color.
        /// </summary>
        /// <value>The PdfPantone712C value.</value>
        public static PdfPantoneColor PANTONE712
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // A new pattern starts here. The third entry (0.31f) is now larger than the second
                // (0.14f), the reverse of the 706 to 711 arrays.
                pdfFunction.C1 = new double[] { 0d, 0.14f, 0.31f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 712 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 713 C defined color.
        /// </summary>
        /// <value>The PdfPantone713C value.</value>
        public static PdfPantoneColor PANTONE713
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is 0.19f and the third 0.41f. Both rise from 712 while the
                // first and fourth stay at zero.
                pdfFunction.C1 = new double[] { 0d, 0.19f, 0.41f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 713 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 714 C defined color.
        /// </summary>
        /// <value>The PdfPantone714C value.</value>
        public static PdfPantoneColor PANTONE714
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The values continue the 712 run: the second entry is 0.27f and the third 0.55f.
                // 0.55f widens to about 0.5500000119.
                pdfFunction.C1 = new double[] { 0d, 0.27f, 0.55f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 714 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 715 C defined color.
        /// </summary>
        /// <value>The PdfPantone715C value.</value>
        public static PdfPantoneColor PANTONE715
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is 0.36f and the third 0.71f. In each array of this run, the
                // third value stays roughly double the second.
                pdfFunction.C1 = new double[] { 0d, 0.36f, 0.71f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 715 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 716 C defined color.
        /// </summary>
        /// <value>The PdfPantone716C value.</value>
        public static PdfPantoneColor PANTONE716
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry here, 0.91f, is the highest of the 712 to 716 run. The next
                // getter takes it to the maximum of 1.
                pdfFunction.C1 = new double[] { 0d, 0.45f, 0.91f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 716 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 717 C defined color.
        /// </summary>
        /// <value>The PdfPantone717C value.</value>
        public static PdfPantoneColor PANTONE717
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry is the integer 1, stored as exactly 1.0, and the fourth turns
                // nonzero with 0.02f. The same pattern recurs in 718, 724, 725, 731 and 732.
                pdfFunction.C1 = new double[] { 0d, 0.53f, 1, 0.02f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 717 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 718 C defined color.
        /// </summary>
        /// <value>The PdfPantone718C value.</value>
        public static PdfPantoneColor PANTONE718
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The array differs from 717 only in its second entry (0.56f against 0.53f) and
                // its fourth (0.08f against 0.02f).
                pdfFunction.C1 = new double[] { 0d, 0.56f, 1, 0.08f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 718 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 719 C defined color.
        /// </summary>
        /// <value>The PdfPantone719C value.</value>
        public static PdfPantoneColor PANTONE719
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.25, has no f suffix, so it is a double literal stored
                // exactly, while 0.10f beside it carries float rounding. The initializer still
                // compiles, because each float widens to double implicitly.
                pdfFunction.C1 = new double[] { 0d, 0.10f, 0.25, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // The label for 719 is set after the function is fully configured, the same order
                // every getter follows.
                separationColorSpace.Colorant = "PANTONE 719 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 720 C defined color.
        /// </summary>
        /// <value>The PdfPantone720C value.</value>
        public static PdfPantoneColor PANTONE720
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry, 0.01f, is the smallest nonzero value anywhere in the file. It
                // starts a run through 725 in which the fourth entry keeps growing.
                pdfFunction.C1 = new double[] { 0d, 0.15f, 0.36f, 0.01f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 720 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 721 C defined color.
        /// </summary>
        /// <value>The PdfPantone721C value.</value>
        public static PdfPantoneColor PANTONE721
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry grows from 0.01f to 0.03f, and the second and third grow to
                // 0.24f and 0.52f.
                pdfFunction.C1 = new double[] { 0d, 0.24f, 0.52f, 0.03f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 721 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 722 C defined color.
        /// </summary>
        /// <value>The PdfPantone722C value.</value>
        public static PdfPantoneColor PANTONE722
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.76f, and the fourth, 0.09f, continue the 720 run. The first
                // entry stays at zero.
                pdfFunction.C1 = new double[] { 0d, 0.36f, 0.76f, 0.09f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 722 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 723 C defined color.
        /// </summary>
        /// <value>The PdfPantone723C value.</value>
        public static PdfPantoneColor PANTONE723
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.97f, sits just under 1, and the fourth rises to 0.17f. The
                // next getter reaches the maximum in the third slot.
                pdfFunction.C1 = new double[] { 0d, 0.43f, 0.97f, 0.17f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 723 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 724 C defined color.
        /// </summary>
        /// <value>The PdfPantone724C value.</value>
        public static PdfPantoneColor PANTONE724
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry is the integer 1, stored as exactly 1.0, and the fourth rises to
                // 0.36f. The second, 0.51f, is close to 725's.
                pdfFunction.C1 = new double[] { 0d, 0.51f, 1, 0.36f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 724 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 725 C defined color.
        /// </summary>
        /// <value>The PdfPantone725C value.</value>
        public static PdfPantoneColor PANTONE725
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // Compared with 724, only the second entry (0.53f) and the fourth (0.48f) change.
                // The third stays at the integer 1.
                pdfFunction.C1 = new double[] { 0d, 0.53f, 1, 0.48f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 725 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 726 C defined color.
        /// </summary>
        /// <value>The PdfPantone726C value.</value>
        public static PdfPantoneColor PANTONE726
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // This starts another run with small values. The second entry is 0.08f, the third
                // 0.23f and the fourth 0.02f.
                pdfFunction.C1 = new double[] { 0d, 0.08f, 0.23f, 0.02f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 726 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 727 C defined color.
        /// </summary>
        /// <value>The PdfPantone727C value.</value>
        public static PdfPantoneColor PANTONE727
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.05f in the fourth slot widens to about 0.0500000007. The second and third
                // entries here are 0.15f and 0.34f.
                pdfFunction.C1 = new double[] { 0d, 0.15f, 0.34f, 0.05f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 727 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 728 C defined color.
        /// </summary>
        /// <value>The PdfPantone728C value.</value>
        public static PdfPantoneColor PANTONE728
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry, 0.1f, widens to about 0.1000000015. The same float value
                // appears as 0.10f in other arrays, because both spellings are one literal value.
                pdfFunction.C1 = new double[] { 0d, 0.21f, 0.48f, 0.1f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 728 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 729 C defined color.
        /// </summary>
        /// <value>The PdfPantone729C value.</value>
        public static PdfPantoneColor PANTONE729
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second, third and fourth entries all rise from 728: 0.31f, 0.62f and 0.18f.
                pdfFunction.C1 = new double[] { 0d, 0.31f, 0.62f, 0.18f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 729 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 730 C defined color.
        /// </summary>
        /// <value>The PdfPantone730C value.</value>
        public static PdfPantoneColor PANTONE730
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // Third 0.78f and fourth 0.29f; the first stays at zero, as it does in every array
                // except 7430's.
                pdfFunction.C1 = new double[] { 0d, 0.38f, 0.78f, 0.29f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 730 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 731 C defined color.
        /// </summary>
        /// <value>The PdfPantone731C value.</value>
        public static PdfPantoneColor PANTONE731
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry is the integer 1, stored as 1.0, and the fourth is 0.54f, larger
                // than the second (0.52f).
                pdfFunction.C1 = new double[] { 0d, 0.52f, 1, 0.54f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 731 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 732 C defined color.
        /// </summary>
        /// <value>The PdfPantone732C value.</value>
        public static PdfPantoneColor PANTONE732
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry, 0.64f, is the largest value any array in the file holds in
                // that slot. The third entry stays at the integer 1.
                pdfFunction.C1 = new double[] { 0d, 0.55f, 1, 0.64f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // This is the last three-digit label. The getters after it use four-digit numbers
                // beginning 74, which follow the same naming pattern.
                separationColorSpace.Colorant = "PANTONE 732 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7401 C defined color.
        /// </summary>
        /// <value>The PdfPantone7401C value.</value>
        public static PdfPantoneColor PANTONE7401
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry, 0.04f, and the third, 0.18f, are among the smallest leading
                // pair in the file. Only 7422 and 7429 have smaller second or third values.
                pdfFunction.C1 = new double[] { 0d, 0.04f, 0.18f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7401 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7402 C defined color.
        /// </summary>
        /// <value>The PdfPantone7402C value.</value>
        public static PdfPantoneColor PANTONE7402
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.3f is the same float literal value as the 0.30f written elsewhere, so the
                // trailing zero makes no difference to the stored double.
                pdfFunction.C1 = new double[] { 0d, 0.06f, 0.3f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7402 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7403 C defined color.
        /// </summary>
        /// <value>The PdfPantone7403C value.</value>
        public static PdfPantoneColor PANTONE7403
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.5, is a double literal and is stored exactly, whereas 0.1f
                // next to it widens to about 0.1000000015.
                pdfFunction.C1 = new double[] { 0d, 0.1f, 0.5, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7403 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7404 C defined color.
        /// </summary>
        /// <value>The PdfPantone7404C value.</value>
        public static PdfPantoneColor PANTONE7404
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry jumps to 0.79f while the second stays small at 0.09f, so the gap
                // between the two is wide.
                pdfFunction.C1 = new double[] { 0d, 0.09f, 0.79f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7404 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7405 C defined color.
        /// </summary>
        /// <value>The PdfPantone7405C value.</value>
        public static PdfPantoneColor PANTONE7405
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.99f, is written just below 1. The next getter uses the
                // integer 1 in the same slot.
                pdfFunction.C1 = new double[] { 0d, 0.10f, 0.99f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7405 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7406 C defined color.
        /// </summary>
        /// <value>The PdfPantone7406C value.</value>
        public static PdfPantoneColor PANTONE7406
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry is the integer 1, and the fourth is 0d. Both literals convert to
                // exact doubles, 1.0 and 0.0.
                pdfFunction.C1 = new double[] { 0d, 0.18f, 1, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7406 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7407 C defined color.
        /// </summary>
        /// <value>The PdfPantone7407C value.</value>
        public static PdfPantoneColor PANTONE7407
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry becomes nonzero here (0.11f), between two arrays, 7406 and
                // 7408, whose fourth entries are zero.
                pdfFunction.C1 = new double[] { 0d, 0.22f, 0.85f, 0.11f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7407 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7408 C defined color.
        /// </summary>
        /// <value>The PdfPantone7408C value.</value>
        public static PdfPantoneColor PANTONE7408
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.25 in the second slot is a double literal and is stored exactly, while 0.95f
                // widens to float precision.
                pdfFunction.C1 = new double[] { 0d, 0.25, 0.95f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7408 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7409 C defined color.
        /// </summary>
        /// <value>The PdfPantone7409C value.</value>
        public static PdfPantoneColor PANTONE7409
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.95f, is the same as in 7408; only the second entry changes,
                // from 0.25 to 0.30f.
                pdfFunction.C1 = new double[] { 0d, 0.30f, 0.95f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7409 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7410 C defined color.
        /// </summary>
        /// <value>The PdfPantone7410C value.</value>
        public static PdfPantoneColor PANTONE7410
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry stays at 0.30f as in 7409, while the third drops to 0.55f.
                pdfFunction.C1 = new double[] { 0d, 0.30f, 0.55f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7410 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7411 C defined color.
        /// </summary>
        /// <value>The PdfPantone7411C value.</value>
        public static PdfPantoneColor PANTONE7411
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is 0.35f and the third 0.69f, and the fourth remains zero.
                pdfFunction.C1 = new double[] { 0d, 0.35f, 0.69f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7411 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7412 C defined color.
        /// </summary>
        /// <value>The PdfPantone7412C value.</value>
        public static PdfPantoneColor PANTONE7412
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry is the integer 1 again, and the fourth is 0.07f.
                pdfFunction.C1 = new double[] { 0d, 0.42f, 1, 0.07f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7412 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7413 C defined color.
        /// </summary>
        /// <value>The PdfPantone7413C value.</value>
        public static PdfPantoneColor PANTONE7413
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // This array has the same second and third values as 717 (0.53f and 1); only the
                // fourth entry, 0.04f against 0.02f, tells them apart.
                pdfFunction.C1 = new double[] { 0d, 0.53f, 1, 0.04f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7413 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7414 C defined color.
        /// </summary>
        /// <value>The PdfPantone7414C value.</value>
        public static PdfPantoneColor PANTONE7414
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is 0.46f, the third the integer 1, and the fourth 0.11f.
                pdfFunction.C1 = new double[] { 0d, 0.46f, 1, 0.11f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7414 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7415 C defined color.
        /// </summary>
        /// <value>The PdfPantone7415C value.</value>
        public static PdfPantoneColor PANTONE7415
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry, 0.18f, is slightly larger than the third, 0.15f, a change from
                // the many arrays before it whose third value is the larger.
                pdfFunction.C1 = new double[] { 0d, 0.18f, 0.15f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7415 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7416 C defined color.
        /// </summary>
        /// <value>The PdfPantone7416C value.</value>
        public static PdfPantoneColor PANTONE7416
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second and third entries are both 0.6f, and each widens to about
                // 0.6000000238, slightly above 0.6.
                pdfFunction.C1 = new double[] { 0d, 0.6f, 0.6f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7416 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7417 C defined color.
        /// </summary>
        /// <value>The PdfPantone7417C value.</value>
        public static PdfPantoneColor PANTONE7417
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // Both 0.75 values are double literals, so they are stored exactly, with no float
                // rounding.
                pdfFunction.C1 = new double[] { 0d, 0.75, 0.75, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7417 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7418 C defined color.
        /// </summary>
        /// <value>The PdfPantone7418C value.</value>
        public static PdfPantoneColor PANTONE7418
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.70f widens to about 0.6999999881, just below 0.7, while 0.60f widens to
                // slightly above 0.6. Rounding direction differs from literal to literal.
                pdfFunction.C1 = new double[] { 0d, 0.70f, 0.60f, 0.05f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7418 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7419 C defined color.
        /// </summary>
        /// <value>The PdfPantone7419C value.</value>
        public static PdfPantoneColor PANTONE7419
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.45f widens to about 0.4499999881, below 0.45, while 0.6f beside it rounds
                // upward.
                pdfFunction.C1 = new double[] { 0d, 0.6f, 0.45f, 0.18f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7419 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7420 C defined color.
        /// </summary>
        /// <value>The PdfPantone7420C value.</value>
        public static PdfPantoneColor PANTONE7420
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry, 0.2f, widens to about 0.2000000030. The second, 0.80f, widens
                // to about 0.8000000119.
                pdfFunction.C1 = new double[] { 0d, 0.80f, 0.42f, 0.2f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7420 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7421 C defined color.
        /// </summary>
        /// <value>The PdfPantone7421C value.</value>
        public static PdfPantoneColor PANTONE7421
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is the integer 1, stored as exactly 1.0, and the fourth is
                // 0.61f. This is the same slot pattern as 711 but with different third and fourth
                // values.
                pdfFunction.C1 = new double[] { 0d, 1, 0.30f, 0.61f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7421 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7422 C defined color.
        /// </summary>
        /// <value>The PdfPantone7422C value.</value>
        public static PdfPantoneColor PANTONE7422
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry, 0.09f, and the third, 0.05f, are small, and the fourth is
                // zero.
                pdfFunction.C1 = new double[] { 0d, 0.09f, 0.05f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7422 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7423 C defined color.
        /// </summary>
        /// <value>The PdfPantone7423C value.</value>
        public static PdfPantoneColor PANTONE7423
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is 0.55f and the third 0.23f, with a zero fourth entry, as in
                // 7422.
                pdfFunction.C1 = new double[] { 0d, 0.55f, 0.23f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7423 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7424 C defined color.
        /// </summary>
        /// <value>The PdfPantone7424C value.</value>
        public static PdfPantoneColor PANTONE7424
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.75 is an exact double literal, while 0.30f beside it widens to about
                // 0.3000000119.
                pdfFunction.C1 = new double[] { 0d, 0.75, 0.30f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7424 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7425 C defined color.
        /// </summary>
        /// <value>The PdfPantone7425C value.</value>
        public static PdfPantoneColor PANTONE7425
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.90f widens to about 0.8999999762, just below 0.9. The fourth entry is 0.07f.
                pdfFunction.C1 = new double[] { 0d, 0.90f, 0.30f, 0.07f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7425 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7426 C defined color.
        /// </summary>
        /// <value>The PdfPantone7426C value.</value>
        public static PdfPantoneColor PANTONE7426
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is the integer 1, stored as 1.0, the third 0.45f and the fourth
                // 0.18f.
                pdfFunction.C1 = new double[] { 0d, 1, 0.45f, 0.18f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7426 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7427 C defined color.
        /// </summary>
        /// <value>The PdfPantone7427C value.</value>
        public static PdfPantoneColor PANTONE7427
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry stays at 1 as in 7426, while the third rises to 0.65f and the
                // fourth to 0.28f.
                pdfFunction.C1 = new double[] { 0d, 1, 0.65f, 0.28f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7427 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7428 C defined color.
        /// </summary>
        /// <value>The PdfPantone7428C value.</value>
        public static PdfPantoneColor PANTONE7428
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The fourth entry, 0.55f, is larger than the third, 0.45f. The second is 0.80f.
                pdfFunction.C1 = new double[] { 0d, 0.80f, 0.45f, 0.55f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7428 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7429 C defined color.
        /// </summary>
        /// <value>The PdfPantone7429C value.</value>
        public static PdfPantoneColor PANTONE7429
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry, 0.18f, and the third, 0.03f, are both small, and the fourth is
                // zero.
                pdfFunction.C1 = new double[] { 0d, 0.18f, 0.03f, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7429 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7430 C defined color.
        /// </summary>
        /// <value>The PdfPantone7430C value.</value>
        public static PdfPantoneColor PANTONE7430
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // This is the only array in the file with a nonzero first entry (0.02f). The third
                // is the integer 0 and the fourth 0d, and both become 0.0.
                pdfFunction.C1 = new double[] { 0.02f, 0.31f, 0, 0d };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                // The label follows the usual pattern even though the array's layout differs, so
                // the name alone does not reveal which slot holds the nonzero first value.
                separationColorSpace.Colorant = "PANTONE 7430 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7431 C defined color.
        /// </summary>
        /// <value>The PdfPantone7431C value.</value>
        public static PdfPantoneColor PANTONE7431
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The third entry, 0.02f, and the fourth, 0.05f, are small, while the second is
                // 0.38f.
                pdfFunction.C1 = new double[] { 0d, 0.38f, 0.02f, 0.05f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7431 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7432 C defined color.
        /// </summary>
        /// <value>The PdfPantone7432C value.</value>
        public static PdfPantoneColor PANTONE7432
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry, 0.55f, is much larger than the third, 0.03f, and the fourth is
                // 0.1f.
                pdfFunction.C1 = new double[] { 0d, 0.55f, 0.03f, 0.1f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7432 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7433 C defined color.
        /// </summary>
        /// <value>The PdfPantone7433C value.</value>
        public static PdfPantoneColor PANTONE7433
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // 0.75 is an exact double literal, and the third and fourth entries are both
                // 0.15f, each about 0.1500000060.
                pdfFunction.C1 = new double[] { 0d, 0.75, 0.15f, 0.15f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7433 c";
                separationColorSpace.TintTransform = pdfFunction;

                return new PdfPantoneColor(separationColorSpace);
            }
        }

        /// <summary>
        /// Creates an PDF Pantone 7434 C defined color.
        /// </summary>
        /// <value>The PdfPantone7434C value.</value>
        public static PdfPantoneColor PANTONE7434
        {
            get
            {
                PdfExponentialFunction pdfFunction = new PdfExponentialFunction(true);
                // The second entry is 0.80f, and the third and fourth are 0.15f and 0.2f. This
                // array closes the file's list of getters.
                pdfFunction.C1 = new double[] { 0d, 0.80f, 0.15f, 0.2f };

                PdfSeparationColorSpace separationColorSpace = new PdfSeparationColorSpace();
                separationColorSpace.Colorant = "PANTONE 7434 c";
                separationColorSpace.TintTransform = pdfFunction;

                // This is the last getter, and it is built exactly like the others: a fresh
                // function, a fresh space, then a new PdfPantoneColor wrapping them.
                return new PdfPantoneColor(separationColorSpace);
            }
        }
    }
}
