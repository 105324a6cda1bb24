/*
 * Supplies a batch of named spot colors, each as a static property whose getter builds a new
 * separation color on every read. Each getter creates an exponential function, sets its C1 array
 * to four output values, and makes that function the tint transform of a separation color space
 * along with a colorant name. It then passes that space to the PdfPantoneColor constructor. No
 * state is shared between properties or between calls, so reads may happen in any order, and two
 * reads of the same property give two distinct objects. Property names drop the space and the
 * suffix that each colorant string carries.
 */
namespace MivaFen.Graphics {
    /// <summary>
    /// Predefined Pantone colors.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor {
        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7526 {
            // The getter body runs again on every read, so a caller that wants one shared instance
            // must keep the returned color itself; nothing is cached here.
            get {
                // This function object is local to the getter and is referenced only by the color
                // space built below, so no other Pantone property shares or alters it.
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // In a PDF exponential function C1 is the output at input 1.0, so full tint of
                // this colorant yields these four values; the long digits are 0.65 and 0.35 held
                // as single-precision numbers and widened to double.
                transform.C1 = new double[] { 0, 0.6499999761581421, 1, 0.3499999940395355 };

                // The colorant string becomes the separation name and carries a " CV" suffix that
                // the property name lacks, so code matching on the colorant must use "PANTONE 7526
                // CV", not "PANTONE7526".
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7526 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7527 {
            // Reading this property twice gives two different objects, so a reference comparison
            // between them is always false.
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first component is zero here, as in every entry from 7526 through 7536; 7537
                // through 7539 are the first in this file to start with a nonzero value.
                transform.C1 = new double[] { 0, 0.019999999552965164, 0.05999999865889549, 0.07000000029802322 };

                // The space is built with an object initializer, so Colorant and TintTransform are
                // both set before the PdfPantoneColor constructor receives it.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7527 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7528 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The last two components are equal; 0.10000000149011612 is 0.1 in single
                // precision, and 0.029999999329447746 is 0.03 in the same way.
                transform.C1 = new double[] { 0, 0.029999999329447746, 0.10000000149011612, 0.10000000149011612 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7528 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7529 {
            // Like every getter here, this one allocates three objects per read, so calling it
            // inside a drawing loop creates new colors on each pass.
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // If the function uses the PDF defaults of all-zero C0 and exponent 1, then f(t) =
                // t × C1, and a tint of 0.5 maps to about {0, 0.02, 0.06, 0.085}.
                transform.C1 = new double[] { 0, 0.03999999910593033, 0.11999999731779099, 0.17000000178813934 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7529 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7530 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // From 7527 through 7533 no component decreases from one entry to the next, for
                // example the last value goes 0.07, 0.1, 0.17, 0.32, 0.5, 0.65, 0.85.
                transform.C1 = new double[] { 0, 0.07999999821186066, 0.20999999344348907, 0.3199999928474426 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7530 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7531 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only 0.1 and 0.27 show extra digits, because 0.5 is exact in binary and survives
                // the single-to-double widening unchanged.
                transform.C1 = new double[] { 0, 0.10000000149011612, 0.27000001072883606, 0.5 };

                // Changing a colorant string here changes the separation name the space carries,
                // while the property name stays "PANTONE7531".
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7531 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7532 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third component, 0.5, is exact in binary; 0.17 and 0.65 carry the usual
                // single-precision tails.
                transform.C1 = new double[] { 0, 0.17000000178813934, 0.5, 0.6499999761581421 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7532 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7533 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third and fourth components are both 0.85, the largest values in the run
                // that ends at this entry.
                transform.C1 = new double[] { 0, 0.2199999988079071, 0.8500000238418579, 0.8500000238418579 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7533 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7534 {
            // This getter starts a second, shorter run, 7534 to 7536, whose values begin low again
            // after 7533.
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The values fall back to small numbers here and rise again over the next two
                // entries, with the last component going 0.1, 0.2, 0.32.
                transform.C1 = new double[] { 0, 0.019999999552965164, 0.07999999821186066, 0.10000000149011612 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7534 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7535 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // 0.15000000596046448 and 0.20000000298023224 are 0.15 and 0.2 as single-precision
                // numbers.
                transform.C1 = new double[] { 0, 0.029999999329447746, 0.15000000596046448, 0.20000000298023224 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7535 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7536 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This last entry of the 7534 run has the same fourth value, 0.32, as 7530.
                transform.C1 = new double[] { 0, 0.03999999910593033, 0.2199999988079071, 0.3199999928474426 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7536 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7537 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Unlike the entries above, the first component is nonzero (0.03) and the second
                // is zero, a shape shared by 7538 and 7539.
                transform.C1 = new double[] { 0.029999999329447746, 0, 0.10000000149011612, 0.20000000298023224 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7537 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7538 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The values are {0.09, 0, 0.13, 0.3} at full tint, with the second component zero
                // as in the entry before it.
                transform.C1 = new double[] { 0.09000000357627869, 0, 0.12999999523162842, 0.30000001192092896 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7538 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7539 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth component, 0.36, is the largest in this three-entry group; the first
                // component is 0.02.
                transform.C1 = new double[] { 0.019999999552965164, 0, 0.09000000357627869, 0.36000001430511475 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7539 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7540 {
            // The returned color wraps a fresh space, so setting properties on it has no effect on
            // later reads of PANTONE7540.
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth component is nonzero, the same shape as PANTONE877 below but
                // with 0.72 instead of 0.4.
                transform.C1 = new double[] { 0, 0, 0, 0.7200000286102295 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7540 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7541 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only the first and fourth components are set, at 0.02 and 0.05.
                transform.C1 = new double[] { 0.019999999552965164, 0, 0, 0.05000000074505806 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7541 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7542 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // From 7541 through 7547 the fourth component rises on each entry: 0.05, 0.16,
                // 0.3, 0.4, 0.63, 0.72, 0.94.
                transform.C1 = new double[] { 0.10000000149011612, 0, 0.029999999329447746, 0.1599999964237213 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7542 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7543 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second and third components are zero here, so only the first and fourth
                // outputs vary with tint.
                transform.C1 = new double[] { 0.07000000029802322, 0, 0, 0.30000001192092896 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7543 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7544 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second component becomes nonzero here (0.01) and stays nonzero through 7547.
                transform.C1 = new double[] { 0.10000000149011612, 0.009999999776482582, 0, 0.4000000059604645 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7544 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7545 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // If C0 is zero and the exponent is 1, a tint of 0.2 gives about {0.046, 0.004, 0,
                // 0.126}, one fifth of each value.
                transform.C1 = new double[] { 0.23000000417232513, 0.019999999552965164, 0, 0.6299999952316284 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7545 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7546 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth value, 0.72, is the same as in PANTONE7540.
                transform.C1 = new double[] { 0.33000001311302185, 0.03999999910593033, 0, 0.7200000286102295 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7546 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE7547 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This is the largest fourth component in the file, 0.94; the third stays zero as
                // in the six entries before it.
                transform.C1 = new double[] { 0.3499999940395355, 0.03999999910593033, 0, 0.9399999976158142 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7547 CV", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE801 {
            // This property starts the 801 to 814 group, whose colorant strings end in "C" rather
            // than " CV".
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth component is zero in every entry from 801 through 814, so in this
                // group only the first three outputs vary with tint.
                transform.C1 = new double[] { 0.8999999761581421, 0.05000000074505806, 0.05000000074505806, 0 };

                // The colorant is "PANTONE 801C", with no space before the suffix, unlike the "
                // CV" names above.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 801C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE802 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Two components are set, 0.35 and 0.6, and the second and fourth are zero.
                transform.C1 = new double[] { 0.3499999940395355, 0, 0.6000000238418579, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 802C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE803 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only the third component is nonzero; 0.699999988079071 is 0.7 held in single
                // precision.
                transform.C1 = new double[] { 0, 0, 0.699999988079071, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 803C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE804 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second and third components are set, 0.2 and 0.35; the first and fourth stay
                // zero.
                transform.C1 = new double[] { 0, 0.20000000298023224, 0.3499999940395355, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 804C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE805 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The 0.25 here is exact in binary, so it has no extra digits, unlike 0.4 beside
                // it.
                transform.C1 = new double[] { 0, 0.4000000059604645, 0.25, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 805C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE806 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only the second component is set, to 0.5, the same shape as PANTONE813 but at a
                // lower value.
                transform.C1 = new double[] { 0, 0.5, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 806C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE807 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second component, 0.75, is exact; the first, 0.15, carries the
                // single-precision tail.
                transform.C1 = new double[] { 0.15000000596046448, 0.75, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 807C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE808 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first component, 0.8, is one of the largest first values in this group,
                // second only to 801 at 0.9.
                transform.C1 = new double[] { 0.800000011920929, 0, 0.4000000059604645, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 808C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE809 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third component is 1, so at full tint that output reaches the top of the 0
                // to 1 range.
                transform.C1 = new double[] { 0.10000000149011612, 0, 1, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 809C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE810 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This entry has the same shape as 804: zero first, 0.1 second, 0.35 third, zero
                // fourth.
                transform.C1 = new double[] { 0, 0.10000000149011612, 0.3499999940395355, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 810C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE811 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second and third components are both the exact value 0.25.
                transform.C1 = new double[] { 0, 0.25, 0.25, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 811C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE812 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second component is 0.5, as in 806, with 0.15 added in the third.
                transform.C1 = new double[] { 0, 0.5, 0.15000000596046448, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 812C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE813 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only the second component is nonzero, at 0.7, the same value 803 puts in the
                // third.
                transform.C1 = new double[] { 0, 0.699999988079071, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 813C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE814 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Two components are set here, 0.55 and 0.6, with the third and fourth zero; this
                // is the last entry whose colorant ends in "C".
                transform.C1 = new double[] { 0.550000011920929, 0.6000000238418579, 0, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 814C", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE871 {
            // This starts the 871 to 877 group, whose colorant strings end in "CVS".
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // All four components are nonzero, unlike most of the 801 to 814 group above.
                transform.C1 = new double[] { 0.20000000298023224, 0.25, 0.6000000238418579, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 871CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE872 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The values are {0.2, 0.3, 0.7, 0.15}; the first component equals that of 871.
                transform.C1 = new double[] { 0.20000000298023224, 0.30000001192092896, 0.699999988079071, 0.15000000596046448 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 872CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE873 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first two components are both 0.3, stored as 0.30000001192092896.
                transform.C1 = new double[] { 0.30000001192092896, 0.30000001192092896, 0.6000000238418579, 0.10000000149011612 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 873CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE874 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first component is zero, which sets this entry apart from the rest of the
                // 871 to 877 group except 877.
                transform.C1 = new double[] { 0, 0.20000000298023224, 0.5, 0.30000001192092896 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 874CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE875 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The fourth component is zero here and in 876, while the first three are nonzero.
                transform.C1 = new double[] { 0.30000001192092896, 0.4000000059604645, 0.699999988079071, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 875CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE876 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Compared with 875, the second and third values rise to 0.5 and 0.85 while the
                // first stays at 0.3.
                transform.C1 = new double[] { 0.30000001192092896, 0.5, 0.8500000238418579, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 876CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE877 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth component is nonzero, at 0.4.
                transform.C1 = new double[] { 0, 0, 0, 0.4000000059604645 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 877CVS", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8003 {
            // This starts the entries whose colorant strings end in " CP"; the property name again
            // drops the space and suffix.
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // All four components are set here: 0.3, 0.25, 0.4 and 0.2.
                transform.C1 = new double[] { 0.30000001192092896, 0.25, 0.4000000059604645, 0.20000000298023224 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8003 CP", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8021 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first component is zero, and the fourth is 0.25.
                transform.C1 = new double[] { 0, 0.20000000298023224, 0.30000001192092896, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8021 CP", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8062 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // All four components are nonzero, with the largest, 0.35, in the second position.
                transform.C1 = new double[] { 0.05000000074505806, 0.3499999940395355, 0.15000000596046448, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8062 CP", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8100 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Each component is at most 0.2 here, and none is zero.
                transform.C1 = new double[] { 0.10000000149011612, 0.15000000596046448, 0.05000000074505806, 0.20000000298023224 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8100 CP", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8201 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first and fourth components are both 0.25, exact in binary, and the middle
                // two are zero.
                transform.C1 = new double[] { 0.25, 0, 0, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8201 CP", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8281 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The second component is zero, as in 8201 and 8321.
                transform.C1 = new double[] { 0.3499999940395355, 0, 0.20000000298023224, 0.25 };

                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8281 CP", TintTransform = transform });
            }
        }

        /// <summary>
        /// Gets PDF Pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE8321 {
            get {
                MivaFen.PdfFunctions.PdfExponentialFunction transform = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // This last entry differs from 8281 only in its first and third components, 0.2
                // and 0.3.
                transform.C1 = new double[] { 0.20000000298023224, 0, 0.30000001192092896, 0.25 };

                // Colorant "PANTONE 8321 CP" closes the list; a new entry needs its own getter
                // following this same four-step shape.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 8321 CP", TintTransform = transform });
            }
        }
    }
}
