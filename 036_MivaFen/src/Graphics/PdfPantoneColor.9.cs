/*
 * Supplies named spot colors as static properties of the partial PdfPantoneColor class, and builds
 * each one anew on every read. A getter creates an exponential function whose C1 array gives four
 * output component values for full tint. It places that function, with a colorant name, into a new
 * separation color space, then wraps the space in a PdfPantoneColor. Getters share no state, take
 * no input and need no call order, so a caller may change a returned color without affecting later
 * reads.
 */
namespace MivaFen.Graphics
{
    using Pdf.PdfFunctions;

    /// <summary>
    /// Represents a PDF Pantone color.
    /// </summary>
    /// <see cref="http://www.pantone.com">Pantone Inc. Color charts.</see>
    /// <see cref="https://www.adobe.com/devnet/pdf/file_formats/Pantone_Names_and_CMYK_Values_v2.pdf">Pantone Inc. color name and CMYK values of colors.</see>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets Pantone color: PANTONE 801.
        /// </summary>
        public static PdfPantoneColor PANTONE801
        {
            // Every read runs this body again, so two reads of PANTONE801 give distinct instances;
            // a caller that uses the same color many times can keep one returned instance instead
            // of re-reading the property.
            get
            {
                // Every getter here passes true to this constructor, and only C1 is set
                // afterwards, so the other function parameters come from the constructor rather
                // than from the individual color.
                var function = new PdfExponentialFunction(true);
                // In a PDF exponential function C1 is the output at input 1, so a full tint of
                // this ink maps to 0.9, 0.05, 0.05 and 0. The array length sets the number of
                // outputs, four here as in every color of this file.
                function.C1 = new double[] { 0.899999976158142, 0.0500000007450581, 0.0500000007450581, 0 };

                // A new color space is made on each read, so setting the colorant and transform
                // below cannot change the space held by any color returned earlier.
                var colorSpace = new PdfSeparationColorSpace();
                // The colorant string is the ink name stored in the separation space. A device
                // that has an ink of this exact name paints it directly, and otherwise the tint
                // transform supplies the substitute color, so this text, not the property name,
                // identifies the ink.
                colorSpace.Colorant = "PANTONE 801 CVC";
                // The function built above belongs to this space alone, since each read creates
                // its own; a caller may change it on a returned color without touching another
                // color.
                colorSpace.TintTransform = function;

                // The colorant and transform are both set before this call, so the new color is
                // built from a space that is already complete.
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 802.
        /// </summary>
        public static PdfPantoneColor PANTONE802
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.35, 0, 0.6 and 0, so the second and fourth components reach 0
                // at full tint while the other two grow with the tint.
                function.C1 = new double[] { 0.349999994039536, 0, 0.600000023841858, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                // Colorants of this group end in CVC and carry the same number as the property,
                // 802 here; the later group uses a different pattern.
                colorSpace.Colorant = "PANTONE 802 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 803.
        /// </summary>
        public static PdfPantoneColor PANTONE803
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Only the third entry is nonzero, so at full tint the substitute color carries
                // 0.7 in that component and 0 in the other three.
                function.C1 = new double[] { 0, 0, 0.699999988079071, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 803 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 804.
        /// </summary>
        public static PdfPantoneColor PANTONE804
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // At full tint the second and third components reach 0.2 and 0.35; the next color
                // reverses their weight to 0.4 and 0.25.
                function.C1 = new double[] { 0, 0.200000002980232, 0.349999994039536, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 804 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 805.
        /// </summary>
        public static PdfPantoneColor PANTONE805
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry is 0 here, as it is in each of the nine colors from PANTONE801
                // to PANTONE809, so none of them adds to that component.
                function.C1 = new double[] { 0, 0.4000000059604645, 0.25, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 805 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 806.
        /// </summary>
        public static PdfPantoneColor PANTONE806
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Only the second component is set, to 0.5. If the function starts at 0 and rises
                // linearly, a tint of 0.5 gives 0.25 there; another starting value or exponent
                // changes that figure.
                function.C1 = new double[] { 0, 0.5, 0, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 806 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 807.
        /// </summary>
        public static PdfPantoneColor PANTONE807
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint reaches 0.15 in the first component and 0.75 in the second, with the
                // third and fourth left at 0.
                function.C1 = new double[] { 0.150000005960464, 0.75, 0, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 807 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 808.
        /// </summary>
        public static PdfPantoneColor PANTONE808
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.8 in the first component and 0.4 in the third, the reverse
                // weighting of PANTONE802's 0.35 and 0.6 pattern.
                function.C1 = new double[] { 0.800000011920929, 0, 0.4000000059604645, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 808 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 809.
        /// </summary>
        public static PdfPantoneColor PANTONE809
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third component reaches 1 at full tint, the top of the usual 0 to 1 range
                // for such components, with 0.1 in the first.
                function.C1 = new double[] { 0.100000001490116, 0, 1, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "PANTONE 809 CVC";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7496.
        /// </summary>
        public static PdfPantoneColor PANTONE7496
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Unlike the nine colors above, the fourth entry is nonzero here: 0.38 at full
                // tint, beside 0.4 in the first and 1 in the third.
                function.C1 = new double[] { 0.400000005960464, 0, 1, 0.379999995231628 };

                var colorSpace = new PdfSeparationColorSpace();
                // From here on the colorant follows a group-and-index pattern rather than the
                // property number. A document that uses PANTONE7496 therefore names its ink "P 1-1
                // C", and a device must match that text.
                colorSpace.Colorant = "P 1-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7497.
        /// </summary>
        public static PdfPantoneColor PANTONE7497
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // All four components are nonzero at full tint: 0.4, 0.3, 0.7 and 0.25.
                function.C1 = new double[] { 0.400000005960464, 0.300000011920929, 0.699999988079071, 0.25 };

                var colorSpace = new PdfSeparationColorSpace();
                // The index after the dash counts up with the property number inside a group, so
                // 7497 becomes 1-2 and 7505 becomes 1-10.
                colorSpace.Colorant = "P 1-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7498.
        /// </summary>
        public static PdfPantoneColor PANTONE7498
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third component reaches 1 and the fourth 0.8 at full tint, the largest
                // fourth entry so far in this group.
                function.C1 = new double[] { 0.25, 0, 1, 0.800000011920929 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7499.
        /// </summary>
        public static PdfPantoneColor PANTONE7499
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // PANTONE7499 and PANTONE7500 share their first three entries, 0, 0.02 and 0.15,
                // and differ only in the fourth: 0 here against 0.03 in PANTONE7500.
                function.C1 = new double[] { 0, 0.0199999995529652, 0.150000005960464, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7500.
        /// </summary>
        public static PdfPantoneColor PANTONE7500
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Same first three entries as PANTONE7499; the extra 0.03 in the fourth component
                // is all that separates the two substitute colors.
                function.C1 = new double[] { 0, 0.0199999995529652, 0.150000005960464, 0.0299999993294477 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-5 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7501.
        /// </summary>
        public static PdfPantoneColor PANTONE7501
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0, 0.04, 0.2 and 0.06; the colors up to PANTONE7505 keep the
                // first component at 0.
                function.C1 = new double[] { 0, 0.0399999991059303, 0.200000002980232, 0.0599999986588955 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-6 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7502.
        /// </summary>
        public static PdfPantoneColor PANTONE7502
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third entry, 0.35, equals that of PANTONE7503 below, while the second and
                // fourth entries differ, 0.08 and 0.1 here against 0.12 and 0.25.
                function.C1 = new double[] { 0, 0.0799999982118607, 0.349999994039536, 0.100000001490116 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-7 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7503.
        /// </summary>
        public static PdfPantoneColor PANTONE7503
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint reaches 0.12, 0.35 and 0.25 in the last three components.
                function.C1 = new double[] { 0, 0.119999997317791, 0.349999994039536, 0.25 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-8 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7504.
        /// </summary>
        public static PdfPantoneColor PANTONE7504
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.4, is larger than the 0.25 of the previous color; the third
                // rises from 0.35 to 0.45.
                function.C1 = new double[] { 0, 0.25, 0.449999988079071, 0.400000005960464 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 1-9 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7505.
        /// </summary>
        public static PdfPantoneColor PANTONE7505
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.3, 0.7 and 0.55 in the last three components, the largest
                // fourth entry in the 1- group.
                function.C1 = new double[] { 0, 0.300000011920929, 0.699999988079071, 0.550000011920929 };

                var colorSpace = new PdfSeparationColorSpace();
                // "P 1-10 C" begins with the text "P 1-1", so only a match on the whole name tells
                // it apart from PANTONE7496's colorant.
                colorSpace.Colorant = "P 1-10 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7506.
        /// </summary>
        public static PdfPantoneColor PANTONE7506
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.05 and 0.15 in the second and third components, the same third
                // entry as PANTONE7499 and PANTONE7500 but with 0.05 in the second.
                function.C1 = new double[] { 0, 0.0500000007450581, 0.150000005960464, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                // The group number in the colorant moves to 2 here while the property numbers
                // simply continue from 7505, so the group cannot be derived from the property
                // number by counting alone.
                colorSpace.Colorant = "P 2-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7507.
        /// </summary>
        public static PdfPantoneColor PANTONE7507
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Each entry is twice the previous color's: 0.05 and 0.15 become 0.1 and 0.3, with
                // first and fourth still 0.
                function.C1 = new double[] { 0, 0.100000001490116, 0.300000011920929, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7508.
        /// </summary>
        public static PdfPantoneColor PANTONE7508
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // A small fourth entry of 0.04 appears, with 0.15 and 0.4 in the second and third.
                function.C1 = new double[] { 0, 0.150000005960464, 0.400000005960464, 0.0399999991059303 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7509.
        /// </summary>
        public static PdfPantoneColor PANTONE7509
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.2, 0.5 and 0.05 in the last three components.
                function.C1 = new double[] { 0, 0.200000002980232, 0.5, 0.0500000007450581 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7510.
        /// </summary>
        public static PdfPantoneColor PANTONE7510
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third entry is 0.72 and the fourth 0.11 at full tint.
                function.C1 = new double[] { 0, 0.300000011920929, 0.720000028610229, 0.109999999403954 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-5 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7511.
        /// </summary>
        public static PdfPantoneColor PANTONE7511
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third component reaches 1 at full tint, with 0.45 in the second and 0.25 in
                // the fourth.
                function.C1 = new double[] { 0, 0.449999988079071, 1, 0.25 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-6 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7512.
        /// </summary>
        public static PdfPantoneColor PANTONE7512
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Close to the previous color: the second entry rises only from 0.45 to 0.46, and
                // the fourth from 0.25 to 0.33.
                function.C1 = new double[] { 0, 0.460000008344650, 1, 0.330000013113022 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-7 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7513.
        /// </summary>
        public static PdfPantoneColor PANTONE7513
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.18, 0.28 and 0.03, a lighter set than the two colors above.
                function.C1 = new double[] { 0, 0.180000007152557, 0.280000001192093, 0.0299999993294477 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-8 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7514.
        /// </summary>
        public static PdfPantoneColor PANTONE7514
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Each nonzero entry is a little above the previous color's: 0.24, 0.38 and 0.05.
                function.C1 = new double[] { 0, 0.239999994635582, 0.379999995231628, 0.0500000007450581 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-9 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7515.
        /// </summary>
        public static PdfPantoneColor PANTONE7515
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.35, 0.5 and 0.12; the group ends at index 10 with this
                // colorant, as the 1- group did.
                function.C1 = new double[] { 0, 0.349999994039536, 0.5, 0.119999997317791 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 2-10 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7516.
        /// </summary>
        public static PdfPantoneColor PANTONE7516
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third component reaches 1 at full tint, with 0.52 in the second and 0.35 in
                // the fourth.
                function.C1 = new double[] { 0, 0.519999980926514, 1, 0.349999994039536 };

                var colorSpace = new PdfSeparationColorSpace();
                // The 3- group has four colorants, 3-1 to 3-4, matching PANTONE7516 to
                // PANTONE7519.
                colorSpace.Colorant = "P 3-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7517.
        /// </summary>
        public static PdfPantoneColor PANTONE7517
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.6, 1 and 0.44 in the last three components.
                function.C1 = new double[] { 0, 0.600000023841858, 1, 0.439999997615814 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 3-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7518.
        /// </summary>
        public static PdfPantoneColor PANTONE7518
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.6, is larger than the third, 0.55, unlike the colors just
                // above.
                function.C1 = new double[] { 0, 0.400000005960464, 0.550000011920929, 0.600000023841858 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 3-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7519.
        /// </summary>
        public static PdfPantoneColor PANTONE7519
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The first entry is nonzero again, 0.5, and all four components are set at full
                // tint.
                function.C1 = new double[] { 0.5, 0.600000023841858, 1, 0.479999989271164 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 3-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7520.
        /// </summary>
        public static PdfPantoneColor PANTONE7520
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.16 and 0.19 in the middle components and 0 in the first and
                // fourth.
                function.C1 = new double[] { 0, 0.159999996423721, 0.189999997615814, 0 };

                var colorSpace = new PdfSeparationColorSpace();
                // The 4- group runs from 4-1 to 4-7, covering PANTONE7520 to PANTONE7526.
                colorSpace.Colorant = "P 4-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7521.
        /// </summary>
        public static PdfPantoneColor PANTONE7521
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The second entry, 0.25, is larger than the third, 0.2, with 0.1 in the fourth.
                function.C1 = new double[] { 0, 0.25, 0.200000002980232, 0.100000001490116 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 4-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7522.
        /// </summary>
        public static PdfPantoneColor PANTONE7522
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.4, 0.3 and 0.16 in the last three components.
                function.C1 = new double[] { 0, 0.4000000059604645, 0.300000011920929, 0.159999996423721 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 4-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7523.
        /// </summary>
        public static PdfPantoneColor PANTONE7523
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Same second entry as the previous color, 0.4, with the third and fourth raised
                // to 0.35 and 0.2.
                function.C1 = new double[] { 0, 0.4000000059604645, 0.349999994039536, 0.200000002980232 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 4-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7524.
        /// </summary>
        public static PdfPantoneColor PANTONE7524
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.55, 0.6 and 0.27 in the last three components.
                function.C1 = new double[] { 0, 0.550000011920929, 0.600000023841858, 0.270000010728836 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 4-5 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7525.
        /// </summary>
        public static PdfPantoneColor PANTONE7525
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.3, is the largest of the 4- group so far, with 0.45 and 0.5
                // before it.
                function.C1 = new double[] { 0, 0.449999988079071, 0.5, 0.300000011920929 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 4-6 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7526.
        /// </summary>
        public static PdfPantoneColor PANTONE7526
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third component reaches 1 at full tint, with 0.65 in the second and 0.35 in
                // the fourth.
                function.C1 = new double[] { 0, 0.649999976158142, 1, 0.349999994039536 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 4-7 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7527.
        /// </summary>
        public static PdfPantoneColor PANTONE7527
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Every entry is at most 0.07: 0, 0.02, 0.06 and 0.07 at full tint, so even a full
                // tint stays light in every component.
                function.C1 = new double[] { 0, 0.0199999995529652, 0.0599999986588955, 0.0700000002980232 };

                var colorSpace = new PdfSeparationColorSpace();
                // The 5- group runs to 5-10, ten colorants matching PANTONE7527 to PANTONE7536.
                colorSpace.Colorant = "P 5-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7528.
        /// </summary>
        public static PdfPantoneColor PANTONE7528
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.03, 0.1 and 0.1 in the last three components.
                function.C1 = new double[] { 0, 0.0299999993294477, 0.100000001490116, 0.100000001490116 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7529.
        /// </summary>
        public static PdfPantoneColor PANTONE7529
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.17, is now the largest, above 0.04 and 0.12.
                function.C1 = new double[] { 0, 0.0399999991059303, 0.119999997317791, 0.170000001788139 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7530.
        /// </summary>
        public static PdfPantoneColor PANTONE7530
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.08, 0.21 and 0.32, continuing the rise in the fourth
                // component.
                function.C1 = new double[] { 0, 0.0799999982118607, 0.209999993443489, 0.319999992847443 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7531.
        /// </summary>
        public static PdfPantoneColor PANTONE7531
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry reaches 0.5 at full tint, with 0.1 and 0.27 before it.
                function.C1 = new double[] { 0, 0.100000001490116, 0.270000010728836, 0.5 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-5 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7532.
        /// </summary>
        public static PdfPantoneColor PANTONE7532
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.17, 0.5 and 0.65 in the last three components.
                function.C1 = new double[] { 0, 0.170000001788139, 0.5, 0.649999976158142 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-6 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7533.
        /// </summary>
        public static PdfPantoneColor PANTONE7533
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The third and fourth entries are equal at 0.85, with 0.22 in the second.
                function.C1 = new double[] { 0, 0.219999998807907, 0.850000023841858, 0.850000023841858 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-7 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7534.
        /// </summary>
        public static PdfPantoneColor PANTONE7534
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.02, 0.08 and 0.1, close to PANTONE7528 but with lower second
                // and third entries.
                function.C1 = new double[] { 0, 0.0199999995529652, 0.0799999982118607, 0.100000001490116 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-8 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7535.
        /// </summary>
        public static PdfPantoneColor PANTONE7535
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.03, 0.15 and 0.2 in the last three components.
                function.C1 = new double[] { 0, 0.0299999993294477, 0.150000005960464, 0.200000002980232 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-9 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7536.
        /// </summary>
        public static PdfPantoneColor PANTONE7536
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.32, matches that of PANTONE7530, while the other entries
                // differ.
                function.C1 = new double[] { 0, 0.0399999991059303, 0.219999998807907, 0.319999992847443 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 5-10 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7537.
        /// </summary>
        public static PdfPantoneColor PANTONE7537
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Here the second entry is 0 and the first is nonzero, 0.03, the reverse of the 5-
                // group, where the first was always 0.
                function.C1 = new double[] { 0.0299999993294477, 0, 0.100000001490116, 0.200000002980232 };

                var colorSpace = new PdfSeparationColorSpace();
                // The 6- group has four colorants, 6-1 to 6-4, matching PANTONE7537 to
                // PANTONE7540.
                colorSpace.Colorant = "P 6-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7538.
        /// </summary>
        public static PdfPantoneColor PANTONE7538
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.09, 0, 0.13 and 0.3.
                function.C1 = new double[] { 0.0900000035762787, 0, 0.129999995231628, 0.300000011920929 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 6-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7539.
        /// </summary>
        public static PdfPantoneColor PANTONE7539
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.02, 0, 0.09 and 0.36, with the fourth entry the largest.
                function.C1 = new double[] { 0.0199999995529652, 0, 0.0900000035762787, 0.360000014305115 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 6-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7540.
        /// </summary>
        public static PdfPantoneColor PANTONE7540
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Only the fourth entry is set, 0.72, so the first three components stay at 0 at
                // full tint.
                function.C1 = new double[] { 0, 0, 0, 0.720000028610229 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 6-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7541.
        /// </summary>
        public static PdfPantoneColor PANTONE7541
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.02 in the first component and 0.05 in the fourth, the two
                // middle entries 0.
                function.C1 = new double[] { 0.0199999995529652, 0, 0, 0.0500000007450581 };

                var colorSpace = new PdfSeparationColorSpace();
                // The 7- group runs from 7-1 to 7-7, covering PANTONE7541 to the last color here,
                // PANTONE7547.
                colorSpace.Colorant = "P 7-1 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7542.
        /// </summary>
        public static PdfPantoneColor PANTONE7542
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.1, 0, 0.03 and 0.16.
                function.C1 = new double[] { 0.100000001490116, 0, 0.0299999993294477, 0.159999996423721 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 7-2 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7543.
        /// </summary>
        public static PdfPantoneColor PANTONE7543
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The first entry is 0.07 and the fourth 0.3, with the middle two at 0.
                function.C1 = new double[] { 0.0700000002980232, 0, 0, 0.300000011920929 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 7-3 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7544.
        /// </summary>
        public static PdfPantoneColor PANTONE7544
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The second entry, 0.01, is nonzero while the third is 0, the reverse of the
                // previous color.
                function.C1 = new double[] { 0.100000001490116, 0.00999999977648258, 0, 0.400000005960464 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 7-4 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7545.
        /// </summary>
        public static PdfPantoneColor PANTONE7545
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // Full tint gives 0.23, 0.02, 0 and 0.63.
                function.C1 = new double[] { 0.230000004172325, 0.0199999995529652, 0, 0.629999995231628 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 7-5 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7546.
        /// </summary>
        public static PdfPantoneColor PANTONE7546
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.72, equals that of PANTONE7540, now with 0.33 and 0.04 in
                // the first two components.
                function.C1 = new double[] { 0.330000013113022, 0.0399999991059303, 0, 0.720000028610229 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 7-6 C";
                colorSpace.TintTransform = function;

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Gets Pantone color: PANTONE 7547.
        /// </summary>
        public static PdfPantoneColor PANTONE7547
        {
            get
            {
                var function = new PdfExponentialFunction(true);
                // The fourth entry, 0.94, is the largest in this file, with 0.35 and 0.04 in the
                // first two components and 0 in the third.
                function.C1 = new double[] { 0.349999994039536, 0.0399999991059303, 0, 0.939999997615814 };

                var colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = "P 7-7 C";
                colorSpace.TintTransform = function;

                // Like every getter above, this returns a new color whose space and function
                // belong to it alone.
                return new PdfPantoneColor(colorSpace);
            }
        }
    }
}
