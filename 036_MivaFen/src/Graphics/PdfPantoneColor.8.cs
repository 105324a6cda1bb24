/*
 * Supplies a run of named spot colors, each exposed as a static read-only property that builds a
 * fresh PdfPantoneColor on every read. Each getter runs the same steps. It creates an exponential
 * function and fills its C1 array with four output values. It sets that function as the tint
 * transform of a new separation color space, together with a colorant name, and passes the space
 * to the PdfPantoneColor constructor. Under the PDF Type 2 function formula C0 + x^N × (C1 − C0),
 * C1 is exactly the output at tint 1.0, so each array fixes that color's full-strength equivalent.
 * None of the getters reads or writes a field.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents predefined color based on special custom inks know as Pantone color matching system
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets the Pantone 7435.
        /// </summary>
        /// <value>The PANTONE7435.</value>
        public static PdfPantoneColor PANTONE7435
        {
            // Nothing is cached. Each read builds a new function, a new space and a new color, so
            // ReferenceEquals on the results of two reads is false, and code that keys on
            // instances should keep the first result rather than read the property again.
            get
            {
                // The constructor argument is passed straight through. The C0 and exponent it
                // leads to are chosen inside PdfExponentialFunction, and those settings, not C1
                // alone, decide how tints between 0 and 1 are shaded.
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At tint 1.0 the outputs are 0, 1, 0.1 and 0.35. The long decimals are the double
                // forms of the single-precision values nearest 0.1 and 0.35, so they differ from
                // those fractions only past the seventh significant digit.
                function.C1 = new double[]{0, 1, 0.10000000149011612, 0.3499999940395355};
                // The object initializer sets Colorant and TintTransform before the
                // PdfPantoneColor constructor runs, so the constructor always receives a space
                // that already has both its name and its function.
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7435",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7436.
        /// </summary>
        /// <value>The PANTONE7436.</value>
        public static PdfPantoneColor PANTONE7436
        {
            // Intermediate tints are proportional to C1 only when C0 is all zeros and the exponent
            // is 1. With those settings, for example, tint 0.5 here would give 0.015, 0.04, 0 and
            // 0.
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Only the first two outputs are nonzero, at about 0.03 and 0.08 at full tint. The
                // array length sets how many values the function returns, so it stays at four, as
                // in every other entry in this file.
                function.C1 = new double[]{0.029999999329447746, 0.07999999821186066, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7436",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7437.
        /// </summary>
        /// <value>The PANTONE7437.</value>
        public static PdfPantoneColor PANTONE7437
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.06, 0.20, 0 and 0 at full tint. That is twice the first value and
                // two and a half times the second value of 7436, so 7436 to 7442 rise steadily in
                // the same two outputs.
                function.C1 = new double[]{0.05999999865889549, 0.20000000298023224, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7437",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7438.
        /// </summary>
        /// <value>The PANTONE7438.</value>
        public static PdfPantoneColor PANTONE7438
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.15, 0.35, 0 and 0. The second value matches the fourth entry of
                // 7435 and uses the same single-precision approximation of 0.35.
                function.C1 = new double[]{0.15000000596046448, 0.3499999940395355, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7438",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7439.
        /// </summary>
        /// <value>The PANTONE7439.</value>
        public static PdfPantoneColor PANTONE7439
        {
            // A new PdfExponentialFunction is made on each read, so a change made through one
            // returned color's function cannot reach colors returned by later reads of this
            // property.
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.20, 0.35, 0 and 0. The second value equals that of 7438, and only
                // the first rises, from 0.15 to 0.20.
                function.C1 = new double[]{0.20000000298023224, 0.3499999940395355, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7439",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7440.
        /// </summary>
        /// <value>The PANTONE7440.</value>
        public static PdfPantoneColor PANTONE7440
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.30, 0.40, 0 and 0. 0.30000001192092896 is the single-precision
                // value nearest 0.3, so the first output reads as 30 percent.
                function.C1 = new double[]{0.30000001192092896, 0.4000000059604645, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7440",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7441.
        /// </summary>
        /// <value>The PANTONE7441.</value>
        public static PdfPantoneColor PANTONE7441
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.36, 0.5, 0 and 0. 0.5 is exactly representable in binary, so it
                // carries no trailing digits, unlike 0.36.
                function.C1 = new double[]{0.36000001430511475, 0.5, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7441",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7442.
        /// </summary>
        /// <value>The PANTONE7442.</value>
        public static PdfPantoneColor PANTONE7442
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.5, about 0.70, 0 and 0. 0.699999988079071 is the single-precision
                // approximation of 0.7 and sits just below it. In every entry from 7436 to this
                // one, the second output is the larger of the two nonzero ones.
                function.C1 = new double[]{0.5, 0.699999988079071, 0, 0};
                // The Colorant string names the separation. Under the PDF Separation rules, a
                // device with a plate of that name prints on it directly, and otherwise the tint
                // transform supplies the substitute color.
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7442",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7443.
        /// </summary>
        /// <value>The PANTONE7443.</value>
        public static PdfPantoneColor PANTONE7443
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.06, 0.05, 0 and 0. Here the second value is smaller than the
                // first, which reverses the order seen in 7436 to 7442.
                function.C1 = new double[]{0.05999999865889549, 0.05000000074505806, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7443",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7444.
        /// </summary>
        /// <value>The PANTONE7444.</value>
        public static PdfPantoneColor PANTONE7444
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.20, 0.17, 0 and 0. Across 7443 to 7446 the first output climbs
                // from 0.06 to 0.43 while the second climbs from 0.05 to 0.38.
                function.C1 = new double[]{0.20000000298023224, 0.17000000178813934, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7444",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7445.
        /// </summary>
        /// <value>The PANTONE7445.</value>
        public static PdfPantoneColor PANTONE7445
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.30, 0.20, 0 and 0.03. This is the first entry since 7435 whose
                // fourth output is nonzero.
                function.C1 = new double[]{0.30000001192092896, 0.20000000298023224, 0, 0.029999999329447746};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7445",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7446.
        /// </summary>
        /// <value>The PANTONE7446.</value>
        public static PdfPantoneColor PANTONE7446
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.43 and 0.38 in the first two outputs and zero in the other two.
                function.C1 = new double[]{0.4300000071525574, 0.3799999952316284, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7446",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7447.
        /// </summary>
        /// <value>The PANTONE7447.</value>
        public static PdfPantoneColor PANTONE7447
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.60, 0.58, 0 and 0.19. The first two values are nearly equal, and
                // the fourth has grown from 0.03 in 7445 to 0.19.
                function.C1 = new double[]{0.6000000238418579, 0.5799999833106995, 0, 0.1899999976158142};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7447",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7448.
        /// </summary>
        /// <value>The PANTONE7448.</value>
        public static PdfPantoneColor PANTONE7448
        {
            // The property name and the colorant text differ: the colorant has a space after the
            // prefix. Code that looks colors up by colorant has to use the spaced form, such as
            // the one set below.
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.32, 0.42, 0 and 0.55. The fourth output is the largest of the four
                // here.
                function.C1 = new double[]{0.3199999928474426, 0.41999998688697815, 0, 0.550000011920929};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7448",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7449.
        /// </summary>
        /// <value>The PANTONE7449.</value>
        public static PdfPantoneColor PANTONE7449
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.72, 1, 0.77 and 0.40, so all four outputs are nonzero. The second
                // is exactly 1, and this is the first entry since 7435 with a nonzero third value.
                function.C1 = new double[]{0.7200000286102295, 1, 0.7699999809265137, 0.4000000059604645};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7449",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7450.
        /// </summary>
        /// <value>The PANTONE7450.</value>
        public static PdfPantoneColor PANTONE7450
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.20, 0.10, 0 and 0, which opens a run through 7456 in which only
                // the first two outputs, plus sometimes the fourth, are nonzero.
                function.C1 = new double[]{0.20000000298023224, 0.10000000149011612, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7450",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7451.
        /// </summary>
        /// <value>The PANTONE7451.</value>
        public static PdfPantoneColor PANTONE7451
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.40, 0.21, 0 and 0. Both nonzero values roughly double those of
                // 7450.
                function.C1 = new double[]{0.4000000059604645, 0.20999999344348907, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7451",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7452.
        /// </summary>
        /// <value>The PANTONE7452.</value>
        public static PdfPantoneColor PANTONE7452
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.5, about 0.32, 0 and 0. The first value is exact in binary, and the
                // second is the single-precision approximation of 0.32.
                function.C1 = new double[]{0.5, 0.3199999928474426, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7452",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7453.
        /// </summary>
        /// <value>The PANTONE7453.</value>
        public static PdfPantoneColor PANTONE7453
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.5, about 0.26, 0 and 0. It shares the first value with 7452 and differs
                // only in the second, 0.26 against 0.32.
                function.C1 = new double[]{0.5, 0.25999999046325684, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7453",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7454.
        /// </summary>
        /// <value>The PANTONE7454.</value>
        public static PdfPantoneColor PANTONE7454
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.5, about 0.24, 0 and 0.10. It keeps the first value of 7452 and 7453 and
                // adds a fourth output of about 0.10.
                function.C1 = new double[]{0.5, 0.23999999463558197, 0, 0.10000000149011612};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7454",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7455.
        /// </summary>
        /// <value>The PANTONE7455.</value>
        public static PdfPantoneColor PANTONE7455
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.80, 0.53, 0 and 0, the strongest first value in the 7450 to 7456
                // run.
                function.C1 = new double[]{0.800000011920929, 0.5299999713897705, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7455",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7456.
        /// </summary>
        /// <value>The PANTONE7456.</value>
        public static PdfPantoneColor PANTONE7456
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.55, 0.35, 0 and 0.07. The small fourth value and the lower first
                // value set it apart from 7455.
                function.C1 = new double[]{0.550000011920929, 0.3499999940395355, 0, 0.07000000029802322};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7456",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7457.
        /// </summary>
        /// <value>The PANTONE7457.</value>
        public static PdfPantoneColor PANTONE7457
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.12, 0, 0.02 and 0. From here the second output is zero in most
                // entries and the third carries the secondary value instead.
                function.C1 = new double[]{0.11999999731779099, 0, 0.019999999552965164, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7457",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7458.
        /// </summary>
        /// <value>The PANTONE7458.</value>
        public static PdfPantoneColor PANTONE7458
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.40, 0, 0.05 and 0.06. Compared with 7457, the first value more
                // than triples and the third and fourth stay small.
                function.C1 = new double[]{0.4000000059604645, 0, 0.05000000074505806, 0.05999999865889549};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7458",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7459.
        /// </summary>
        /// <value>The PANTONE7459.</value>
        public static PdfPantoneColor PANTONE7459
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.57, 0, 0.06 and 0.13.
                function.C1 = new double[]{0.5699999928474426, 0, 0.05999999865889549, 0.12999999523162842};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7459",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7460.
        /// </summary>
        /// <value>The PANTONE7460.</value>
        public static PdfPantoneColor PANTONE7460
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, 0, 0 and about 0.05. At full tint the first output is exactly 1, the
                // top of the 0 to 1 range these arrays use.
                function.C1 = new double[]{1, 0, 0, 0.05000000074505806};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7460",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7461.
        /// </summary>
        /// <value>The PANTONE7461.</value>
        public static PdfPantoneColor PANTONE7461
        {
            // Like every getter here, this one has no parameters and no side effects beyond
            // allocation, so reading it in a loop only produces more objects.
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.78, 0.28, 0 and 0. Here the second output, not the third, is the
                // nonzero secondary value.
                function.C1 = new double[]{0.7799999713897705, 0.2800000011920929, 0, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7461",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7462.
        /// </summary>
        /// <value>The PANTONE7462.</value>
        public static PdfPantoneColor PANTONE7462
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, 0.5, 0 and about 0.10. The first two are exact binary fractions, and
                // the fourth is the single-precision approximation of 0.1.
                function.C1 = new double[]{1, 0.5, 0, 0.10000000149011612};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7462",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7463.
        /// </summary>
        /// <value>The PANTONE7463.</value>
        public static PdfPantoneColor PANTONE7463
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, about 0.43, 0 and 0.65. It shares the first value with 7462 and carries
                // a much larger fourth output.
                function.C1 = new double[]{1, 0.4300000071525574, 0, 0.6499999761581421};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7463",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7464.
        /// </summary>
        /// <value>The PANTONE7464.</value>
        public static PdfPantoneColor PANTONE7464
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.25, 0, about 0.10 and 0. This opens a run in which the first and third
                // outputs are the nonzero ones.
                function.C1 = new double[]{0.25, 0, 0.10000000149011612, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7464",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7465.
        /// </summary>
        /// <value>The PANTONE7465.</value>
        public static PdfPantoneColor PANTONE7465
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.5, 0, 0.25 and 0. Every value is an exact binary fraction, so no
                // rounding digits appear.
                function.C1 = new double[]{0.5, 0, 0.25, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7465",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7466.
        /// </summary>
        /// <value>The PANTONE7466.</value>
        public static PdfPantoneColor PANTONE7466
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.70, 0, 0.23 and 0.
                function.C1 = new double[]{0.699999988079071, 0, 0.23000000417232513, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7466",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7467.
        /// </summary>
        /// <value>The PANTONE7467.</value>
        public static PdfPantoneColor PANTONE7467
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.95, 0, 0.25 and 0. Its third value equals that of 7465, while the
                // first is nearly double.
                function.C1 = new double[]{0.949999988079071, 0, 0.25, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7467",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7468.
        /// </summary>
        /// <value>The PANTONE7468.</value>
        public static PdfPantoneColor PANTONE7468
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, about 0.10, 0 and 0.28. Here the second output is nonzero again and the
                // third is zero.
                function.C1 = new double[]{1, 0.10000000149011612, 0, 0.2800000011920929};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7468",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7469.
        /// </summary>
        /// <value>The PANTONE7469.</value>
        public static PdfPantoneColor PANTONE7469
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, about 0.20, 0 and 0.40. The second and fourth values are roughly double
                // those of 7468, and the first stays at 1.
                function.C1 = new double[]{1, 0.20000000298023224, 0, 0.4000000059604645};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7469",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7470.
        /// </summary>
        /// <value>The PANTONE7470.</value>
        public static PdfPantoneColor PANTONE7470
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.80, 0.15, 0 and 0.45.
                function.C1 = new double[]{0.800000011920929, 0.15000000596046448, 0, 0.44999998807907104};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7470",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7471.
        /// </summary>
        /// <value>The PANTONE7471.</value>
        public static PdfPantoneColor PANTONE7471
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.28, 0, 0.14 and 0. The third value is half the first.
                function.C1 = new double[]{0.2800000011920929, 0, 0.14000000059604645, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7471",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7472.
        /// </summary>
        /// <value>The PANTONE7472.</value>
        public static PdfPantoneColor PANTONE7472
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.52, 0, 0.25 and 0.
                function.C1 = new double[]{0.5199999809265137, 0, 0.25, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7472",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7473.
        /// </summary>
        /// <value>The PANTONE7473.</value>
        public static PdfPantoneColor PANTONE7473
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.70, 0, 0.38 and 0.08.
                function.C1 = new double[]{0.699999988079071, 0, 0.3799999952316284, 0.07999999821186066};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7473",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7474.
        /// </summary>
        /// <value>The PANTONE7474.</value>
        public static PdfPantoneColor PANTONE7474
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.90, 0, 0.28 and 0.22.
                function.C1 = new double[]{0.8999999761581421, 0, 0.2800000011920929, 0.2199999988079071};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7474",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7475.
        /// </summary>
        /// <value>The PANTONE7475.</value>
        public static PdfPantoneColor PANTONE7475
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.5, 0, 0.25 and about 0.30. The first three values match 7465 exactly, so
                // the two differ only in the fourth output.
                function.C1 = new double[]{0.5, 0, 0.25, 0.30000001192092896};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7475",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7476.
        /// </summary>
        /// <value>The PANTONE7476.</value>
        public static PdfPantoneColor PANTONE7476
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, 0, about 0.43 and 0.60.
                function.C1 = new double[]{1, 0, 0.4300000071525574, 0.6000000238418579};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7476",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7477.
        /// </summary>
        /// <value>The PANTONE7477.</value>
        public static PdfPantoneColor PANTONE7477
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.80, 0, 0.10 and 0.68. The fourth value is second only to the
                // first.
                function.C1 = new double[]{0.800000011920929, 0, 0.10000000149011612, 0.6800000071525574};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7477",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7478.
        /// </summary>
        /// <value>The PANTONE7478.</value>
        public static PdfPantoneColor PANTONE7478
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.18, 0, 0.14 and 0.
                function.C1 = new double[]{0.18000000715255737, 0, 0.14000000059604645, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7478",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7479.
        /// </summary>
        /// <value>The PANTONE7479.</value>
        public static PdfPantoneColor PANTONE7479
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.55, 0, 0.5 and 0. The first and third values are close in size.
                function.C1 = new double[]{0.550000011920929, 0, 0.5, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7479",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7480.
        /// </summary>
        /// <value>The PANTONE7480.</value>
        public static PdfPantoneColor PANTONE7480
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.60, 0, 0.5 and 0. It shares the third value with 7479 and raises
                // only the first.
                function.C1 = new double[]{0.6000000238418579, 0, 0.5, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7480",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7481.
        /// </summary>
        /// <value>The PANTONE7481.</value>
        public static PdfPantoneColor PANTONE7481
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.60, 0, 0.55 and 0. It matches 7480 except for the third output,
                // 0.55 against 0.5.
                function.C1 = new double[]{0.6000000238418579, 0, 0.550000011920929, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7481",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7482.
        /// </summary>
        /// <value>The PANTONE7482.</value>
        public static PdfPantoneColor PANTONE7482
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.80, 0, 0.75 and 0. 0.75 is exact in binary.
                function.C1 = new double[]{0.800000011920929, 0, 0.75, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7482",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7483.
        /// </summary>
        /// <value>The PANTONE7483.</value>
        public static PdfPantoneColor PANTONE7483
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.85, 0, 1 and 0.55. Here the third output, not the first, reaches
                // exactly 1 at full tint.
                function.C1 = new double[]{0.8500000238418579, 0, 1, 0.550000011920929};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7483",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7484.
        /// </summary>
        /// <value>The PANTONE7484.</value>
        public static PdfPantoneColor PANTONE7484
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 1, 0, about 0.85 and 0.5. The first and third values are the reverse of
                // those in 7483.
                function.C1 = new double[]{1, 0, 0.8500000238418579, 0.5};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7484",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7485.
        /// </summary>
        /// <value>The PANTONE7485.</value>
        public static PdfPantoneColor PANTONE7485
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.06, 0, 0.10 and 0. This opens a run in which the third output is
                // at least as large as the first.
                function.C1 = new double[]{0.05999999865889549, 0, 0.10000000149011612, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7485",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7486.
        /// </summary>
        /// <value>The PANTONE7486.</value>
        public static PdfPantoneColor PANTONE7486
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.20, 0, 0.30 and 0.
                function.C1 = new double[]{0.20000000298023224, 0, 0.30000001192092896, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7486",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7487.
        /// </summary>
        /// <value>The PANTONE7487.</value>
        public static PdfPantoneColor PANTONE7487
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.30, 0, 0.45 and 0. Each nonzero value is one and a half times that
                // of 7486.
                function.C1 = new double[]{0.30000001192092896, 0, 0.44999998807907104, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7487",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7488.
        /// </summary>
        /// <value>The PANTONE7488.</value>
        public static PdfPantoneColor PANTONE7488
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.43, 0, 0.60 and 0.
                function.C1 = new double[]{0.4300000071525574, 0, 0.6000000238418579, 0};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7488",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7489.
        /// </summary>
        /// <value>The PANTONE7489.</value>
        public static PdfPantoneColor PANTONE7489
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.60, 0, 0.80 and 0.07. The fourth output becomes nonzero in this
                // run for the first time.
                function.C1 = new double[]{0.6000000238418579, 0, 0.800000011920929, 0.07000000029802322};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7489",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7490.
        /// </summary>
        /// <value>The PANTONE7490.</value>
        public static PdfPantoneColor PANTONE7490
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.45, 0, 0.80 and 0.35. The third value matches 7489, with a lower
                // first value and a larger fourth.
                function.C1 = new double[]{0.44999998807907104, 0, 0.800000011920929, 0.3499999940395355};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7490",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7491.
        /// </summary>
        /// <value>The PANTONE7491.</value>
        public static PdfPantoneColor PANTONE7491
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.32, 0, 1 and 0.40. The third output is exactly 1.
                function.C1 = new double[]{0.3199999928474426, 0, 1, 0.4000000059604645};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7491",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7492.
        /// </summary>
        /// <value>The PANTONE7492.</value>
        public static PdfPantoneColor PANTONE7492
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.12, 0, 0.5 and 0.07.
                function.C1 = new double[]{0.11999999731779099, 0, 0.5, 0.07000000029802322};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7492",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7493.
        /// </summary>
        /// <value>The PANTONE7493.</value>
        public static PdfPantoneColor PANTONE7493
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives about 0.14, 0, 0.36 and 0.10.
                function.C1 = new double[]{0.14000000059604645, 0, 0.36000001430511475, 0.10000000149011612};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7493",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7494.
        /// </summary>
        /// <value>The PANTONE7494.</value>
        public static PdfPantoneColor PANTONE7494
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.25, 0, about 0.40 and 0.15.
                function.C1 = new double[]{0.25, 0, 0.4000000059604645, 0.15000000596046448};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7494",
                     TintTransform = function
                 });
            }
        }

        /// <summary>
        /// Gets the Pantone 7495.
        /// </summary>
        /// <value>The PANTONE7495.</value>
        public static PdfPantoneColor PANTONE7495
        {
            // This is the last color in this file. Every getter above follows the same four steps,
            // so a new color added here needs only a new C1 array and a colorant name that no
            // other entry uses.
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Gives 0.25, 0, about 0.80 and 0.30. It keeps the first value of 7494 and doubles
                // both the third and fourth, from 0.40 to 0.80 and from 0.15 to 0.30.
                function.C1 = new double[]{0.25, 0, 0.800000011920929, 0.30000001192092896};
                return new PdfPantoneColor(new PdfSeparationColorSpace
                 {
                     Colorant = "PANTONE 7495",
                     TintTransform = function
                 });
            }
        }

    }
}
