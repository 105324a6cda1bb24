/*
 * Supplies 59 static PdfPantoneColor properties, PANTONE7467 through PANTONE7525, and each one
 * builds its color from scratch every time it is read. A getter creates a PdfExponentialFunction,
 * stores a fixed four-entry C1 array in it, and uses that function as the TintTransform of a new
 * PdfSeparationColorSpace. That space also gets a Colorant from SelectionResolver.NavigateProcess
 * and is then passed to the PdfPantoneColor constructor. None of the getters reads or writes a
 * field of this class, so they share no state and can be read in any order. The NavigateProcess
 * argument rises by 29 from each property to the next, from 63084 up to 64766.
 */
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Each read returns a new color object wrapping a new space and function, so two reads of
        /// PANTONE7467 give distinct instances, and changing one leaves the next read untouched.
        /// </summary>
        public static PdfPantoneColor PANTONE7467
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // In a PDF exponential function, C1 is the output at input 1.0, so full tint here
                // gives these four components. The entries are single-precision roundings widened
                // to double: 0.949999988079071 is the float nearest 0.95, so an exact comparison
                // with 0.95 will not match. The tint transform's output count has to match the
                // alternate space of the separation, which is four here.
                tintTransform.C1 = new double[] { 0.949999988079071, 0, 0.25, 0 };
                // The object initializer assigns Colorant and TintTransform after the
                // parameterless PdfSeparationColorSpace constructor has run and before
                // PdfPantoneColor's constructor receives the space.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63084), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint gives about (1, 0.1, 0, 0.28), and the colorant argument 63113 is 29 above the
        /// 63084 used by PANTONE7467.
        /// </summary>
        public static PdfPantoneColor PANTONE7468
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.10000000149011612, 0, 0.2800000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63113), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (1, 0.2, 0, 0.4). They differ from PANTONE7468 in the second
        /// entry, which doubles from 0.1, and in the fourth, which rises from 0.28. The colorant
        /// argument is 63142.
        /// </summary>
        public static PdfPantoneColor PANTONE7469
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.20000000298023224, 0, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63142), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At tint 1.0 this yields roughly (0.8, 0.15, 0, 0.45), and NavigateProcess receives
        /// 63171.
        /// </summary>
        public static PdfPantoneColor PANTONE7470
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.800000011920929, 0.15000000596046448, 0, 0.44999998807907104 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63171), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// With C1 near (0.28, 0, 0.14, 0), two of the four outputs are exactly zero at every tint
        /// where the function scales from a zero start. The colorant argument is 63200.
        /// </summary>
        public static PdfPantoneColor PANTONE7471
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.2800000011920929, 0, 0.14000000059604645, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63200), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.52, 0, 0.25, 0). The colorant comes from 63229, which is 63200 + 29.
        /// </summary>
        public static PdfPantoneColor PANTONE7472
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5199999809265137, 0, 0.25, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63229), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full-tint output is about (0.7, 0, 0.38, 0.08), and the colorant argument is 63258.
        /// </summary>
        public static PdfPantoneColor PANTONE7473
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.699999988079071, 0, 0.3799999952316284, 0.07999999821186066 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63258), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.9, 0, 0.28, 0.22), and the colorant argument is 63287.
        /// </summary>
        public static PdfPantoneColor PANTONE7474
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.8999999761581421, 0, 0.2800000011920929, 0.2199999988079071 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63287), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.5, 0, 0.25, 0.3). Here 0.30000001192092896 is the widened float for 0.3.
        /// The colorant argument is 63316.
        /// </summary>
        public static PdfPantoneColor PANTONE7475
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5, 0, 0.25, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63316), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At full tint this gives roughly (1, 0, 0.43, 0.6), and NavigateProcess gets 63345.
        /// </summary>
        public static PdfPantoneColor PANTONE7476
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0, 0.4300000071525574, 0.6000000238418579 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63345), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.8, 0, 0.1, 0.68). The third entry 0.10000000149011612 is the
        /// widened float for 0.1. The colorant argument is 63374.
        /// </summary>
        public static PdfPantoneColor PANTONE7477
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.800000011920929, 0, 0.10000000149011612, 0.6800000071525574 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63374), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.18, 0, 0.14, 0), and the colorant argument is 63403.
        /// </summary>
        public static PdfPantoneColor PANTONE7478
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.18000000715255737, 0, 0.14000000059604645, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63403), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint yields about (0.55, 0, 0.5, 0), and the colorant argument is 63432.
        /// </summary>
        public static PdfPantoneColor PANTONE7479
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.550000011920929, 0, 0.5, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63432), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.6, 0, 0.5, 0), and the colorant argument is 63461.
        /// </summary>
        public static PdfPantoneColor PANTONE7480
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6000000238418579, 0, 0.5, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63461), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.6, 0, 0.55, 0). It differs from PANTONE7480 only in the third entry, 0.55
        /// instead of 0.5, so a mix-up between the two is easy to miss. The colorant argument is
        /// 63490.
        /// </summary>
        public static PdfPantoneColor PANTONE7481
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6000000238418579, 0, 0.550000011920929, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63490), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At tint 1.0 the outputs are roughly (0.8, 0, 0.75, 0), and NavigateProcess receives
        /// 63519.
        /// </summary>
        public static PdfPantoneColor PANTONE7482
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.800000011920929, 0, 0.75, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63519), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.85, 0, 1, 0.55), with the third entry exactly 1. The colorant argument is
        /// 63548.
        /// </summary>
        public static PdfPantoneColor PANTONE7483
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.8500000238418579, 0, 1, 0.550000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63548), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint gives about (1, 0, 0.85, 0.5). This is close to PANTONE7483 with the first and
        /// third values swapped. The colorant argument is 63577.
        /// </summary>
        public static PdfPantoneColor PANTONE7484
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0, 0.8500000238418579, 0.5 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63577), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are small, about (0.06, 0, 0.1, 0), and the colorant argument is 63606.
        /// </summary>
        public static PdfPantoneColor PANTONE7485
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05999999865889549, 0, 0.10000000149011612, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63606), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.2, 0, 0.3, 0), and the colorant argument is 63635.
        /// </summary>
        public static PdfPantoneColor PANTONE7486
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.20000000298023224, 0, 0.30000001192092896, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63635), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At full tint this yields roughly (0.3, 0, 0.45, 0), and NavigateProcess gets 63664.
        /// </summary>
        public static PdfPantoneColor PANTONE7487
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.30000001192092896, 0, 0.44999998807907104, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63664), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.43, 0, 0.6, 0), and the colorant argument is 63693.
        /// </summary>
        public static PdfPantoneColor PANTONE7488
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4300000071525574, 0, 0.6000000238418579, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63693), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.6, 0, 0.8, 0.07), and the colorant argument is 63722.
        /// </summary>
        public static PdfPantoneColor PANTONE7489
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6000000238418579, 0, 0.800000011920929, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63722), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint gives roughly (0.45, 0, 0.8, 0.35), and the colorant argument is 63751.
        /// </summary>
        public static PdfPantoneColor PANTONE7490
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.44999998807907104, 0, 0.800000011920929, 0.3499999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63751), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.32, 0, 1, 0.4), with the third entry exactly 1. The colorant
        /// argument is 63780.
        /// </summary>
        public static PdfPantoneColor PANTONE7491
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3199999928474426, 0, 1, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63780), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.12, 0, 0.5, 0.07), and the colorant argument is 63809.
        /// </summary>
        public static PdfPantoneColor PANTONE7492
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.11999999731779099, 0, 0.5, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63809), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At tint 1.0 the result is roughly (0.14, 0, 0.36, 0.1), and NavigateProcess receives
        /// 63838.
        /// </summary>
        public static PdfPantoneColor PANTONE7493
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.14000000059604645, 0, 0.36000001430511475, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63838), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.25, 0, 0.4, 0.15). The first entry is exactly 0.25, because
        /// 0.25 has an exact binary form and gains no rounding digits. The colorant argument is
        /// 63867.
        /// </summary>
        public static PdfPantoneColor PANTONE7494
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.25, 0, 0.4000000059604645, 0.15000000596046448 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63867), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.25, 0, 0.8, 0.3). It shares its first entry with PANTONE7494 while
        /// doubling the third. The colorant argument is 63896.
        /// </summary>
        public static PdfPantoneColor PANTONE7495
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.25, 0, 0.800000011920929, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63896), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint gives roughly (0.4, 0, 1, 0.38), and the colorant argument is 63925.
        /// </summary>
        public static PdfPantoneColor PANTONE7496
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4000000059604645, 0, 1, 0.3799999952316284 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63925), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0.4, 0.3, 0.7, 0.25). In this stretch of properties it is the
        /// only one whose four entries are all non-zero. The colorant argument is 63954.
        /// </summary>
        public static PdfPantoneColor PANTONE7497
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4000000059604645, 0.30000001192092896, 0.699999988079071, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63954), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0.25, 0, 1, 0.8), and the colorant argument is 63983.
        /// </summary>
        public static PdfPantoneColor PANTONE7498
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.25, 0, 1, 0.800000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(63983), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The first C1 entry is zero here, and the following properties in this part keep it at
        /// zero until PANTONE7519. Full tint gives about (0, 0.02, 0.15, 0), and the colorant
        /// argument is 64012.
        /// </summary>
        public static PdfPantoneColor PANTONE7499
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 0.15000000596046448, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64012), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// This differs from PANTONE7499 only in the fourth entry, about 0.03 instead of 0. The
        /// colorant argument is 64041.
        /// </summary>
        public static PdfPantoneColor PANTONE7500
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 0.15000000596046448, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64041), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.04, 0.2, 0.06), and the colorant argument is 64070.
        /// </summary>
        public static PdfPantoneColor PANTONE7501
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.03999999910593033, 0.20000000298023224, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64070), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.08, 0.35, 0.1), and the colorant argument is 64099.
        /// </summary>
        public static PdfPantoneColor PANTONE7502
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.07999999821186066, 0.3499999940395355, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64099), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At full tint this gives roughly (0, 0.12, 0.35, 0.25). It keeps PANTONE7502's third
        /// entry but raises the fourth. The colorant argument is 64128.
        /// </summary>
        public static PdfPantoneColor PANTONE7503
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.11999999731779099, 0.3499999940395355, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64128), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.25, 0.45, 0.4), and the colorant argument is 64157.
        /// </summary>
        public static PdfPantoneColor PANTONE7504
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.25, 0.44999998807907104, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64157), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.3, 0.7, 0.55), and the colorant argument is 64186.
        /// </summary>
        public static PdfPantoneColor PANTONE7505
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.30000001192092896, 0.699999988079071, 0.550000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64186), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint yields roughly (0, 0.05, 0.15, 0), and NavigateProcess receives 64215.
        /// </summary>
        public static PdfPantoneColor PANTONE7506
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.05000000074505806, 0.15000000596046448, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64215), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.1, 0.3, 0), which is exactly twice PANTONE7506 in the second
        /// and third entries. The colorant argument is 64244.
        /// </summary>
        public static PdfPantoneColor PANTONE7507
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.10000000149011612, 0.30000001192092896, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64244), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.15, 0.4, 0.04), and the colorant argument is 64273.
        /// </summary>
        public static PdfPantoneColor PANTONE7508
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.15000000596046448, 0.4000000059604645, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64273), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At tint 1.0 the outputs are roughly (0, 0.2, 0.5, 0.05), and the colorant argument is
        /// 64302.
        /// </summary>
        public static PdfPantoneColor PANTONE7509
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.20000000298023224, 0.5, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64302), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.3, 0.72, 0.11), and the colorant argument is 64331.
        /// </summary>
        public static PdfPantoneColor PANTONE7510
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.30000001192092896, 0.7200000286102295, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64331), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.45, 1, 0.25), with the third entry exactly 1. The colorant argument is
        /// 64360.
        /// </summary>
        public static PdfPantoneColor PANTONE7511
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.44999998807907104, 1, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64360), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint gives roughly (0, 0.46, 1, 0.33), close to PANTONE7511 apart from the fourth
        /// entry. The colorant argument is 64389.
        /// </summary>
        public static PdfPantoneColor PANTONE7512
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.46000000834465027, 1, 0.33000001311302185 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64389), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.18, 0.28, 0.03), and the colorant argument is 64418.
        /// </summary>
        public static PdfPantoneColor PANTONE7513
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.18000000715255737, 0.2800000011920929, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64418), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.24, 0.38, 0.05), and the colorant argument is 64447.
        /// </summary>
        public static PdfPantoneColor PANTONE7514
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.23999999463558197, 0.3799999952316284, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64447), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At full tint this yields roughly (0, 0.35, 0.5, 0.12), and NavigateProcess gets 64476.
        /// </summary>
        public static PdfPantoneColor PANTONE7515
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.3499999940395355, 0.5, 0.11999999731779099 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64476), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.52, 1, 0.35), and the colorant argument is 64505.
        /// </summary>
        public static PdfPantoneColor PANTONE7516
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.5199999809265137, 1, 0.3499999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64505), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.6, 1, 0.44), and the colorant argument is 64534.
        /// </summary>
        public static PdfPantoneColor PANTONE7517
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.6000000238418579, 1, 0.4399999976158142 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64534), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Full tint gives roughly (0, 0.4, 0.55, 0.6), and the colorant argument is 64563.
        /// </summary>
        public static PdfPantoneColor PANTONE7518
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.4000000059604645, 0.550000011920929, 0.6000000238418579 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64563), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The first entry is non-zero again here, at 0.5. C1 is about (0.5, 0.6, 1, 0.48), and the
        /// colorant argument is 64592.
        /// </summary>
        public static PdfPantoneColor PANTONE7519
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5, 0.6000000238418579, 1, 0.47999998927116394 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64592), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.16, 0.19, 0), and the colorant argument is 64621.
        /// </summary>
        public static PdfPantoneColor PANTONE7520
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.1599999964237213, 0.1899999976158142, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64621), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.25, 0.2, 0.1), and the colorant argument is 64650.
        /// </summary>
        public static PdfPantoneColor PANTONE7521
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.25, 0.20000000298023224, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64650), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// At tint 1.0 the result is roughly (0, 0.4, 0.3, 0.16), and NavigateProcess receives
        /// 64679.
        /// </summary>
        public static PdfPantoneColor PANTONE7522
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.4000000059604645, 0.30000001192092896, 0.1599999964237213 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64679), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The outputs are about (0, 0.4, 0.35, 0.2). It shares its second entry with PANTONE7522.
        /// The colorant argument is 64708.
        /// </summary>
        public static PdfPantoneColor PANTONE7523
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.4000000059604645, 0.3499999940395355, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64708), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 is about (0, 0.55, 0.6, 0.27), and the colorant argument is 64737.
        /// </summary>
        public static PdfPantoneColor PANTONE7524
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.550000011920929, 0.6000000238418579, 0.27000001072883606 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64737), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// This is the last property in this part, with full-tint output of about (0, 0.45, 0.5,
        /// 0.3). Its colorant argument is 64766, which is 63084 + 58 × 29, matching its position as
        /// the 59th property.
        /// </summary>
        public static PdfPantoneColor PANTONE7525
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.44999998807907104, 0.5, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = SelectionResolver.NavigateProcess(64766), TintTransform = tintTransform });
            }
        }
    }
}
