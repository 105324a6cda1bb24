/*
 * Supplies a fixed set of named spot colors as static properties, each backed by a separation
 * color space. Every getter follows the same three steps. It builds an exponential tint-transform
 * function and assigns a four-entry C1 array. It then wraps a new PdfSeparationColorSpace, holding
 * the colorant name and that function, in a new PdfPantoneColor through the protected constructor.
 * Nothing is cached or shared between properties or between calls. To add a color, copy one getter
 * and change only the colorant string and the C1 values.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    #region PdfPantoneColor

    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Instances come from the static properties below or from a derived class.
        /// </summary>
        protected PdfPantoneColor(PdfSeparationColorSpace separation) : base(separation)
        {
        }

        #region PANTONE Colors

        /// <summary>
		/// PANTONE 802 C color.
		/// </summary>
        public static PdfPantoneColor PANTONE802
        {
            // Nothing is stored here. Every read builds a new function, color space and color, so
            // two reads return distinct instances, and changing one leaves the other and later
            // reads untouched.
            get
            {
                // The constructor argument is passed as given, and its meaning lies in
                // PdfExponentialFunction. Every getter in this class passes the same value, so a
                // change here should be repeated in all of them to keep the colors built alike.
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // In a PDF exponential function the output is C0 + t^N × (C1 − C0), which equals
                // C1 at t = 1 whatever C0 and N are. So full-strength PANTONE 802 C maps to 0.35,
                // 0, 0.6, 0. The f-suffixed entries are float literals widened to double, so 0.35f
                // is stored as about 0.3499999940 rather than exactly 0.35.
                function.C1 = new double[] { 0.35f, 0.0, 0.6f, 0.0 };

                // The object initializer sets Colorant and TintTransform after the parameterless
                // constructor runs and before the space is passed to the base PdfSeparationColor.
                // The colorant string carries the ink name, so keep it in step with the property
                // name and its summary.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 802 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 803 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE803
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Only the third of the four entries is non-zero, so at full tint this color gives
                // 0.7 in that component and 0 in the other three.
                function.C1 = new double[] { 0.0, 0.0, 0.7f, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 803 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 804 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE804
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The array mixes exact doubles (0.0) with float literals (0.2f, 0.35f). The float
                // literals keep float precision after widening, so comparisons against these
                // values should allow a small tolerance.
                function.C1 = new double[] { 0.0, 0.2f, 0.35f, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 804 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 805 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE805
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Here 0.25 has no suffix and is stored exactly, while 0.4f carries float
                // rounding. Both end up side by side in the same double array.
                function.C1 = new double[] { 0.0, 0.4f, 0.25, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 805 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 806 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE806
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // A single non-zero entry, 0.5 in the second component, is written without a
                // suffix and so is held exactly.
                function.C1 = new double[] { 0.0, 0.5, 0.0, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 806 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 807 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE807
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.15f, 0.75, 0.0, 0.0 };

                // The colorant string is built the same way as in every other getter: the word
                // PANTONE, the number, then " C".
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 807 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 808 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE808
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Two components are set, 0.8f and 0.4f, and the second and fourth stay at 0.
                function.C1 = new double[] { 0.8f, 0.0, 0.4f, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 808 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 809 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE809
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The 1.0 in the third entry is the largest value in any C1 array here. Every
                // entry across all getters lies between 0 and 1.
                function.C1 = new double[] { 0.1f, 0.0, 1.0, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 809 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 810 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE810
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.1f, 0.35f, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 810 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 811 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE811
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.25, 0.25, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 811 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 812 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE812
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.5, 0.15f, 0.0 };

                // Every getter returns through the protected constructor, so instances come only
                // from these properties or from a derived class.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 812 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 813 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE813
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.7f, 0.0, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 813 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 814 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE814
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Unlike the single-component colors above, this one combines the first two
                // entries, 0.55f and 0.6f.
                function.C1 = new double[] { 0.55f, 0.6f, 0.0, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 814 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 871 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE871
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Unlike every getter from 802 to 814, this one sets the fourth entry. Of the
                // getters below it, only 875 and 876 leave that entry at 0.
                function.C1 = new double[] { 0.2f, 0.25, 0.6f, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 871 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 872 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE872
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.2f, 0.3f, 0.7f, 0.15f };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 872 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 873 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE873
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.3f, 0.3f, 0.6f, 0.1f };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 873 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 874 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE874
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.2f, 0.5, 0.3f };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 874 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 875 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE875
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The fourth entry stays at 0 here, as in the 802–814 group, while the first three
                // are all non-zero.
                function.C1 = new double[] { 0.3f, 0.4f, 0.7f, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 875 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 876 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE876
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.3f, 0.5, 0.85f, 0.0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 876 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 877 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE877
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Only the fourth entry is set, so full tint yields 0, 0, 0 and about 0.4 (0.4f
                // widened to double).
                function.C1 = new double[] { 0.0, 0.0, 0.0, 0.4f };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 877 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8003 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8003
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // All four entries are non-zero here. Three of them are float literals and 0.25 is
                // exact.
                function.C1 = new double[] { 0.3f, 0.25, 0.4f, 0.2f };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8003 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8021 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8021
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.0, 0.2f, 0.3f, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8021 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8062 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8062
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The first entry, 0.05f, is the smallest non-zero value in any of these arrays.
                function.C1 = new double[] { 0.05f, 0.35f, 0.15f, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8062 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8100 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8100
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.1f, 0.15f, 0.05f, 0.2f };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8100 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8201 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8201
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // All four entries, 0.25, 0.0, 0.0 and 0.25, are exact doubles, so no float
                // rounding enters this array.
                function.C1 = new double[] { 0.25, 0.0, 0.0, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8201 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8281 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8281
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.35f, 0.0, 0.2f, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8281 C", TintTransform = function });
            }
        }

		/// <summary>
		/// PANTONE 8321 C color.
		/// </summary>
		public static PdfPantoneColor PANTONE8321
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The fourth entry is 0.25, as in 8021, 8062, 8201 and 8281.
                function.C1 = new double[] { 0.2f, 0.0, 0.3f, 0.25 };

                // Colorant strings in this class run from "PANTONE 802 C" to "PANTONE 8321 C".
                // Nothing here checks that two getters use different strings, so a new getter
                // needs its own distinct name.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8321 C", TintTransform = function });
            }
        }

        #endregion
    }

    #endregion
}
