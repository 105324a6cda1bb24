/*
 * Supplies a fixed set of named Pantone spot colors as static properties, each built on demand
 * from a separation color space. Every getter follows the same three steps. It creates an
 * exponential tint transform and gives it a four-value C1 array. It then wraps that transform and
 * a colorant name in a PdfSeparationColorSpace, which is passed to the PdfPantoneColor
 * constructor. No state is shared between getters or between calls, so adding a color means
 * copying one getter and changing only the colorant name and the C1 values.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Pantone color.
    /// </summary>
    public class PdfPantoneColor : PdfSeparationColor
    {

        /// <summary>
        /// Gets the Pantone 810 color.
        /// </summary>
        public static PdfPantoneColor PANTONE810
        {
            // Nothing is cached, so each read allocates a new function, color space and color. Two
            // reads of the same property therefore yield separate objects, and changing one cannot
            // affect later reads.
            get
            {
                // Every getter in this class passes the same constructor argument, so new entries
                // should keep it to stay built alike.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // In a PDF exponential function, C1 holds the outputs produced at full tint (input
                // 1.0), so these four numbers are what this spot color maps to when fully applied.
                // A value such as 0.10000000149011612 is the single-precision number nearest 0.1
                // widened to double, so it matches 0.1 only to about seven digits.
                pdfExponentialFunction.C1 = (new double[] { (double)0, 0.10000000149011612, 0.34999999403953552, (double)0 });               

                // The object initializer sets Colorant and TintTransform before the space reaches
                // the PdfPantoneColor constructor, so the constructor always receives a complete
                // space. The colorant string becomes the separation's ink name, and PDF readers
                // match separations by exact name, so the spacing and the trailing "C" must be
                // kept as written.
                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 810 C", TintTransform = pdfExponentialFunction });
                // The color is returned without being stored, so a caller that needs one shared
                // instance must keep this reference itself.
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 811 color.
        /// </summary>
        public static PdfPantoneColor PANTONE811
        {
            // This uses the same construction as PANTONE810; only the colorant name and the C1
            // values differ.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The first and fourth outputs are zero and the middle two are equal, so full tint
                // yields exactly [0, 0.25, 0.25, 0].
                pdfExponentialFunction.C1 = (new double[] { (double)0, 0.25, 0.25, (double)0 });

                // The colorant name must differ from the other getters' names, or two properties
                // would describe the same ink with different tint transforms.
                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 811 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 812 color.
        /// </summary>
        public static PdfPantoneColor PANTONE812
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Worked example: if C0 is all zeros and the exponent is 1, a tint of 0.5 maps
                // through C0 + t^N × (C1 − C0) to about [0, 0.25, 0.075, 0].
                pdfExponentialFunction.C1 = (new double[] { (double)0, 0.5, 0.15000000596046448, (double)0 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 812 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 813 color.
        /// </summary>
        public static PdfPantoneColor PANTONE813
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the second output is nonzero here, so under a zero C0 this color varies in
                // a single output channel as the tint changes.
                pdfExponentialFunction.C1 = (new double[] { (double)0, 0.699999988079071, (double)0, (double)0 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 813 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 814 color.
        /// </summary>
        public static PdfPantoneColor PANTONE814
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // This is the only entry in the 810 to 814 group whose first output is nonzero,
                // and its fourth output stays zero like the rest of that group.
                pdfExponentialFunction.C1 = (new double[] { 0.550000011920929, 0.6000000238418579, (double)0, (double)0 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 814 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 871 color.
        /// </summary>
        public static PdfPantoneColor PANTONE871
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // All four outputs are nonzero here, unlike the 810 to 814 entries, whose fourth
                // value is zero.
                pdfExponentialFunction.C1 = (new double[] { 0.20000000298023224, 0.25, 0.6000000238418579, 0.25 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 871 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 872 color.
        /// </summary>
        public static PdfPantoneColor PANTONE872
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The PDF Separation rules require the tint transform to return as many values as
                // the alternate space has components. Keep every C1 array at four entries so the
                // entries stay interchangeable.
                pdfExponentialFunction.C1 = (new double[] { 0.20000000298023224, 0.30000001192092896, 0.699999988079071, 0.15000000596046448 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 872 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 873 color.
        /// </summary>
        public static PdfPantoneColor PANTONE873
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = (new double[] { 0.30000001192092896, 0.30000001192092896, 0.6000000238418579, 0.10000000149011612 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 873 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 874 color.
        /// </summary>
        public static PdfPantoneColor PANTONE874
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.50 is written as an exact double while its neighbours are widened
                // single-precision values. Both are ordinary double literals in the array and are
                // read the same way.
                pdfExponentialFunction.C1 = (new double[] { (double)0, 0.20000000298023224, 0.50, 0.30000001192092896 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 874 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 875 color.
        /// </summary>
        public static PdfPantoneColor PANTONE875
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The fourth output is zero while the first three rise, so full tint gives about
                // [0.3, 0.4, 0.7, 0].
                pdfExponentialFunction.C1 = (new double[] { 0.30000001192092896, 0.4000000059604645, 0.699999988079071, (double)0 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 875 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 876 color.
        /// </summary>
        public static PdfPantoneColor PANTONE876
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = (new double[] { 0.30000001192092896, 0.5, 0.8500000238418579, (double)0 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 876 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 877 color.
        /// </summary>
        public static PdfPantoneColor PANTONE877
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Only the fourth output is nonzero. With a zero C0, the first three outputs stay
                // at zero for every tint, and the fourth rises to 0.4 at full tint.
                pdfExponentialFunction.C1 = (new double[] { (double)0, (double)0, (double)0, 0.40000000596046448 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 877 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8003 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8003
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The four-digit colorant numbers follow the same pattern as the three-digit ones.
                // Only the name string and C1 change, so the property name and the colorant text
                // must be kept in step by hand.
                pdfExponentialFunction.C1 = (new double[] { 0.30000001192092896, 0.25, 0.4000000059604645, 0.20000000298023224 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8003 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8021 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8021
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // 0.0 and (double)0 in other getters are the same value, so either spelling may be
                // used for a zero output.
                pdfExponentialFunction.C1 = (new double[] { 0.0, 0.20000000298023224, 0.30000001192092896, 0.25 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8021 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8062 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8062
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The small first output of about 0.05 still counts as nonzero and contributes at
                // every tint above zero.
                pdfExponentialFunction.C1 = (new double[] { 0.05000000074505806, 0.34999999403953552, 0.15000000596046448, 0.25 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8062 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8100 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8100
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // Every output here is at most about 0.2, so even full tint maps to small values
                // across all four channels.
                pdfExponentialFunction.C1 = (new double[] { 0.10000000149011612, 0.15000000596046448, 0.05000000074505806, 0.20000000298023224 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8100 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8201 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8201
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The first and fourth outputs are equal and the middle two are zero, giving
                // exactly [0.25, 0, 0, 0.25] at full tint.
                pdfExponentialFunction.C1 = (new double[] { 0.25, (double)0, (double)0, 0.25 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8201 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8281 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8281
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // This array mirrors PANTONE8201 with a nonzero third output added, and the first
                // output is raised to about 0.35.
                pdfExponentialFunction.C1 = (new double[] { 0.3499999940395355, (double)0, 0.20000000298023224, 0.25 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8281 C", TintTransform = pdfExponentialFunction });
                return pdfPantoneColor;
            }
        }

        /// <summary>
        /// Gets the Pantone 8321 color.
        /// </summary>
        public static PdfPantoneColor PANTONE8321
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
                // The second output is zero, as in PANTONE8201 and PANTONE8281.
                pdfExponentialFunction.C1 = (new double[] { 0.20000000298023224, (double)0, 0.30000001192092896, 0.25 });

                PdfPantoneColor pdfPantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8321 C", TintTransform = pdfExponentialFunction });
                // As with every getter here, the caller owns the returned color, and nothing in
                // this class keeps a reference to it.
                return pdfPantoneColor;
            }
        }
    }
}
