using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7481 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7481
        {
            // Each read builds a new function, colour space and colour, so two reads of this
            // property are never the same object. Changing one returned colour leaves every later
            // read untouched. The same holds for every property in this class.
            get
            {
                // Every colour gets its own function instance. C1 is settable, so one function
                // shared between getters would let an edit to one approximation show up under
                // another ink name.
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // These four values are the process approximation at full tint: for an exponential
                // tint transform, C1 is the output when the tint is 1. Each value must stay within
                // 0 to 1, and the array length must match the component count of the alternate
                // space. Worked example, assuming C0 is all zeros and the exponent is 1: a 50%
                // tint gives 0.30, 0, 0.275, 0.
                function.C1 = new double[] { 0.6000000238418579, 0, 0.550000011920929, 0.0 };
                // The colorant name selects the separation plate and has to match the ink name
                // exactly, including the trailing " C". Renaming it moves the ink to another
                // plate, while the C1 values above still decide the approximate colour.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7481 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7482 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7482
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint, under the same zero-C0, exponent-1 assumption, this gives 0.40, 0,
                // 0.375, 0.
                function.C1 = new double[] { 0.800000011920929, 0, 0.75, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7482 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7483 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7483
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The fourth value is non-zero here, so even light tints carry some of that
                // channel. At 50% tint this gives 0.425, 0, 0.5, 0.275.
                function.C1 = new double[] { 0.8500000238418579, 0, 1, 0.550000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7483 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7484 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7484
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // A value of 1 is the top of the range: at full tint the first channel is at its
                // maximum. At 50% tint this gives 0.5, 0, 0.425, 0.25.
                function.C1 = new double[] { 1, 0, 0.8500000238418579, 0.5 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7484 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7485 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7485
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // These are small values, so even full tint gives a light approximation. At 50%
                // tint this gives 0.03, 0, 0.05, 0.
                function.C1 = new double[] { 0.05999999865889549, 0, 0.10000000149011612, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7485 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7486 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7486
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.10, 0, 0.15, 0.
                function.C1 = new double[] { 0.20000000298023224, 0, 0.30000001192092896, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7486 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7487 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7487
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.15, 0, 0.225, 0.
                function.C1 = new double[] { 0.30000001192092896, 0, 0.44999998807907104, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7487 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7488 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7488
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.215, 0, 0.30, 0.
                function.C1 = new double[] { 0.4300000071525574, 0, 0.6000000238418579, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7488 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7489 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7489
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.30, 0, 0.40, 0.035.
                function.C1 = new double[] { 0.6000000238418579, 0, 0.800000011920929, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7489 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7490 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7490
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.225, 0, 0.40, 0.175.
                function.C1 = new double[] { 0.44999998807907104, 0, 0.800000011920929, 0.3499999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7490 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7491 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7491
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The third channel reaches 1 at full tint. At 50% tint this gives 0.16, 0, 0.5,
                // 0.20.
                function.C1 = new double[] { 0.3199999928474426, 0, 1, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7491 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7492 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7492
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.06, 0, 0.25, 0.035.
                function.C1 = new double[] { 0.11999999731779099, 0, 0.5, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7492 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7493 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7493
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.14000000059604645, 0, 0.36000001430511475, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7493 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7494 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7494
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.125, 0, 0.20, 0.075.
                function.C1 = new double[] { 0.25, 0, 0.4000000059604645, 0.15000000596046448 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7494 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7495 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7495
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.25, 0, 0.800000011920929, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7495 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7496 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7496
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.4000000059604645, 0, 1, 0.3799999952316284 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7496 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7497 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7497
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // All four channels are non-zero here. At 50% tint this gives 0.20, 0.15, 0.35,
                // 0.125.
                function.C1 = new double[] { 0.4000000059604645, 0.30000001192092896, 0.699999988079071, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7497 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7498 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7498
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The large fourth value makes this one of the darkest approximations in the set.
                // At 50% tint this gives 0.125, 0, 0.5, 0.40.
                function.C1 = new double[] { 0.25, 0, 1, 0.800000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7498 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7499 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7499
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // From here the first channel is zero and the second carries the colour, the
                // reverse of the entries above.
                function.C1 = new double[] { 0, 0.019999999552965164, 0.15000000596046448, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7499 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7500 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7500
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // This differs from PANTONE7499 only in the fourth value, 0.03 against 0. The two
                // inks print on separate plates but look nearly alike in the approximation.
                function.C1 = new double[] { 0, 0.019999999552965164, 0.15000000596046448, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7500 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7501 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7501
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.03999999910593033, 0.20000000298023224, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7501 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7502 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7502
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0, 0.04, 0.175, 0.05.
                function.C1 = new double[] { 0, 0.07999999821186066, 0.3499999940395355, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7502 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7503 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7503
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.11999999731779099, 0.3499999940395355, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7503 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7504 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7504
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0, 0.125, 0.225, 0.20.
                function.C1 = new double[] { 0, 0.25, 0.44999998807907104, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7504 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7505 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7505
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0, 0.15, 0.35, 0.275.
                function.C1 = new double[] { 0, 0.30000001192092896, 0.699999988079071, 0.550000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7505 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7506 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7506
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.05000000074505806, 0.15000000596046448, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7506 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7507 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7507
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.10000000149011612, 0.30000001192092896, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7507 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7508 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7508
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.15000000596046448, 0.4000000059604645, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7508 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7509 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7509
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.20000000298023224, 0.5, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7509 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7510 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7510
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0, 0.15, 0.36, 0.055.
                function.C1 = new double[] { 0, 0.30000001192092896, 0.7200000286102295, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7510 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7511 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7511
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.44999998807907104, 1, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7511 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7512 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7512
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // This is close to PANTONE7511 and differs mostly in the fourth value, 0.33
                // against 0.25.
                function.C1 = new double[] { 0, 0.46000000834465027, 1, 0.33000001311302185 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7512 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7513 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7513
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.18000000715255737, 0.2800000011920929, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7513 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7514 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7514
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.23999999463558197, 0.3799999952316284, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7514 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7515 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7515
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.3499999940395355, 0.5, 0.11999999731779099 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7515 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7516 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7516
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.5199999809265137, 1, 0.3499999940395355 };
                // At 50% tint this gives 0, 0.26, 0.5, 0.175.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7516 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7517 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7517
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.6000000238418579, 1, 0.4399999976158142 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7517 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7518 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7518
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.4000000059604645, 0.550000011920929, 0.6000000238418579 };
                // The fourth value is larger than the second and third, so the approximation leans
                // dark. At 50% tint this gives 0, 0.20, 0.275, 0.30.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7518 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7519 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7519
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // All four channels are non-zero here, with the third at 1. At 50% tint this gives
                // 0.25, 0.30, 0.5, 0.24.
                function.C1 = new double[] { 0.5, 0.6000000238418579, 1, 0.47999998927116394 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7519 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7520 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7520
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.1599999964237213, 0.1899999976158142, 0.0 };
                // At 50% tint this gives 0, 0.08, 0.095, 0.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7520 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7521 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7521
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.25, 0.20000000298023224, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7521 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7522 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7522
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.4000000059604645, 0.30000001192092896, 0.1599999964237213 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7522 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7523 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7523
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // This differs from PANTONE7522 only in the third and fourth values.
                function.C1 = new double[] { 0, 0.4000000059604645, 0.3499999940395355, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7523 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7524 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7524
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.550000011920929, 0.6000000238418579, 0.27000001072883606 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7524 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7525 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7525
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.44999998807907104, 0.5, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7525 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7526 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7526
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.6499999761581421, 1, 0.3499999940395355 };
                // At 50% tint this gives 0, 0.325, 0.5, 0.175.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7526 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7527 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7527
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.019999999552965164, 0.05999999865889549, 0.07000000029802322 };
                // All values are small, so every tint stays light. At full tint the largest
                // channel is the fourth at 0.07.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7527 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7528 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7528
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.029999999329447746, 0.10000000149011612, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7528 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7529 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7529
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.03999999910593033, 0.11999999731779099, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7529 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7530 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7530
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0, 0.04, 0.105, 0.16.
                function.C1 = new double[] { 0, 0.07999999821186066, 0.20999999344348907, 0.3199999928474426 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7530 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7531 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7531
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.10000000149011612, 0.27000001072883606, 0.5 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7531 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7532 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7532
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.17000000178813934, 0.5, 0.6499999761581421 };
                // At 50% tint this gives 0, 0.085, 0.25, 0.325.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7532 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7533 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7533
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // The third and fourth values are equal. At 50% tint both are 0.425 and the second
                // is 0.11.
                function.C1 = new double[] { 0, 0.2199999988079071, 0.8500000238418579, 0.8500000238418579 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7533 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7534 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7534
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.019999999552965164, 0.07999999821186066, 0.10000000149011612 };
                // This is close to PANTONE7527 and PANTONE7528, so on-screen approximations of
                // these inks are hard to tell apart. Only the colorant name keeps their plates
                // distinct.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7534 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7535 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7535
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.029999999329447746, 0.15000000596046448, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7535 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7536 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7536
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0, 0.03999999910593033, 0.2199999988079071, 0.3199999928474426 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7536 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7537 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7537
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // From here the first channel is non-zero again while the second stays zero.
                function.C1 = new double[] { 0.029999999329447746, 0, 0.10000000149011612, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7537 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7538 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7538
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                function.C1 = new double[] { 0.09000000357627869, 0, 0.12999999523162842, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7538 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7539 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7539
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // At 50% tint this gives 0.01, 0, 0.045, 0.18.
                function.C1 = new double[] { 0.019999999552965164, 0, 0.09000000357627869, 0.36000001430511475 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7539 C", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets a PantoneColor whose value is PANTONE 7540 C.
        /// </summary>
        public static PdfPantoneColor PANTONE7540
        {
            get
            {
                PdfExponentialFunction function = new PdfExponentialFunction(true);
                // Only the fourth channel is set, so every tint of this ink has nothing in the
                // first three channels. At 50% tint the fourth is 0.36; at full tint it is 0.72.
                function.C1 = new double[] { 0, 0, 0, 0.7200000286102295 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 7540 C", TintTransform = function });
            }
        }
    }
}
