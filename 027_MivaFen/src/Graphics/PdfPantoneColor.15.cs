/*
 * Builds named spot colors on demand: each static property's getter creates a
 * PdfExponentialFunction with the argument true and assigns a four-entry C1 array to it. It then
 * places that function as the TintTransform of a new PdfSeparationColorSpace, whose Colorant comes
 * from ClientSettings.CloneDirectory called with an integer specific to that property, and passes
 * the space to the PdfPantoneColor constructor. No field, cache or static state is shared, so the
 * properties can be read in any order and from any number of callers. Every read allocates a fresh
 * function, array, color space and color.
 */
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        #region Pantone Coated
        
        /// <summary>
        /// A get-only static property whose body runs again on every read, so the object it returns
        /// is never cached. Callers that read it in a loop pay for four allocations and one
        /// ClientSettings.CloneDirectory call each time. Callers that want one shared instance must
        /// store the result themselves.
        /// </summary>
        public static PdfPantoneColor PANTONE709
        {
            // The getter takes no input, so it has no argument to validate and no empty or null
            // input case. Whether it can fail depends only on the constructors and on
            // CloneDirectory.
            get
            {
                 // A new PdfExponentialFunction per read means a caller that changes this
                 // function, or the C1 array below, after obtaining the color affects only its own
                 // copy. Other reads of the same property are unaffected because they build their
                 // own function.
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The four entries are written with full double precision. For example,
                 // 0.6600000262260437 is the value that 0.66 takes in single precision, widened to
                 // double, so a test such as C1[1] == 0.66 on this array is false. Code that
                 // compares these entries should allow a small tolerance. Every entry in this file
                 // lies between 0 and 1 inclusive.
                 tintTransform.C1 = new double[4] { 0, 0.6600000262260437, 0.3799999952316284, 0 };
                // The object initializer assigns TintTransform and Colorant after the
                // parameterless PdfSeparationColorSpace constructor runs. The finished space is
                // then handed to the PdfPantoneColor constructor, so that constructor sees both
                // values already set, and the C1 assignment above has also already happened. Each
                // property passes its own integer to CloneDirectory; no two properties here share
                // one.
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60391) });
            }
        }
        
        /// <summary>
        /// Follows the same three-step shape as the property above; only the C1 values and the
        /// CloneDirectory integer differ.
        /// </summary>
        public static PdfPantoneColor PANTONE710
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Compared with the 709 entry, the second value rises from 0.66 to 0.79 and the
                 // third from 0.38 to 0.58. The first and fourth stay 0.
                 tintTransform.C1 = new double[4] { 0, 0.7900000214576721, 0.5799999833106995, 0 };
                // The CloneDirectory argument is 60418, which is 27 above the 60391 used by the
                // 709 property. That step of 27 repeats for each property through 61039.
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60418) });
            }
        }

        public static PdfPantoneColor PANTONE711
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Ends the 709 to 711 run by reaching 1 in the second entry, with the third at
                 // 0.8. It is also the first array in that run with a nonzero fourth entry, 0.02.
                 tintTransform.C1 = new double[4] { 0, 1, 0.800000011920929, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60445) });
            }
        }

        public static PdfPantoneColor PANTONE712
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Opens a run through the 718 property in which the third entry climbs 0.31,
                 // 0.41, 0.55, 0.71, 0.91, 1, 1. Over the same properties the second entry climbs
                 // from 0.14 to 0.56.
                 tintTransform.C1 = new double[4] { 0, 0.14000000059604645, 0.3100000023841858, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60472) });
            }
        }

        public static PdfPantoneColor PANTONE713
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Both the second and third entries are a little higher than in the 712 array:
                 // 0.19 against 0.14, and 0.41 against 0.31.
                 tintTransform.C1 = new double[4] { 0, 0.1899999976158142, 0.4099999964237213, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60499) });
            }
        }

        public static PdfPantoneColor PANTONE714
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.27000001072883606, 0.550000011920929, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60526) });
            }
        }
        
        public static PdfPantoneColor PANTONE715
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.36000001430511475, 0.7099999785423279, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60553) });
            }
        }

        public static PdfPantoneColor PANTONE716
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry reaches 0.91 here, one step before the run hits 1 in the 717
                 // array. The fourth entry is still 0.
                 tintTransform.C1 = new double[4] { 0, 0.44999998807907104, 0.9100000262260437, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60580) });
            }
        }

        public static PdfPantoneColor PANTONE717
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry is capped at 1 and the fourth becomes nonzero, at 0.02. In the
                 // 718 array the fourth entry rises to 0.08 while the third stays at 1.
                 tintTransform.C1 = new double[4] { 0, 0.5299999713897705, 1, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60607) });
            }
        }

        public static PdfPantoneColor PANTONE718
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.5600000023841858, 1, 0.07999999821186066 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60634) });
            }
        }

        public static PdfPantoneColor PANTONE719
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Starts a run through the 725 property. The first array has 0.1, 0.25 and 0 in
                 // the second, third and fourth entries; the 725 array ends the run at 0.53, 1 and
                 // 0.48.
                 tintTransform.C1 = new double[4] { 0, 0.10000000149011612, 0.25, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60661) });
            }
        }

        public static PdfPantoneColor PANTONE720
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The fourth entry becomes nonzero here at 0.01 and keeps growing through the 725
                 // array: 0.03, 0.09, 0.17, 0.36, 0.48.
                 tintTransform.C1 = new double[4] { 0, 0.15000000596046448, 0.36000001430511475, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60688) });
            }
        }

        public static PdfPantoneColor PANTONE721
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.23999999463558197, 0.5199999809265137, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60715) });
            }
        }

        public static PdfPantoneColor PANTONE722
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.36000001430511475, 0.7599999904632568, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60742) });
            }
        }

        public static PdfPantoneColor PANTONE723
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.4300000071525574, 0.9700000286102295, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60769) });
            }
        }

        public static PdfPantoneColor PANTONE724
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry has reached 1 and stays there in the 725 array. After this
                 // point only the second and fourth entries keep changing in this run.
                 tintTransform.C1 = new double[4] { 0, 0.5099999904632568, 1, 0.36000001430511475 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60796) });
            }
        }

        public static PdfPantoneColor PANTONE725
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.5299999713897705, 1, 0.47999998927116394 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60823) });
            }
        }

        public static PdfPantoneColor PANTONE726
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Starts the 726 to 732 run. Its fourth entry begins at 0.02 and climbs to 0.64
                 // in the 732 array, the largest fourth entry in this file.
                 tintTransform.C1 = new double[4] { 0, 0.07999999821186066, 0.23000000417232513, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60850) });
            }
        }

        public static PdfPantoneColor PANTONE727
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.15000000596046448, 0.3400000035762787, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60877) });
            }
        }

        public static PdfPantoneColor PANTONE728
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Partway through the run, with 0.21, 0.48 and 0.1 in the second, third and
                 // fourth entries. The next array, for 729, raises all three to 0.31, 0.62 and
                 // 0.18.
                 tintTransform.C1 = new double[4] { 0, 0.20999999344348907, 0.47999998927116394, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60904) });
            }
        }

        public static PdfPantoneColor PANTONE729
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.3100000023841858, 0.6200000047683716, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60931) });
            }
        }

        public static PdfPantoneColor PANTONE730
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.3799999952316284, 0.7799999713897705, 0.28999999165534973 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60958) });
            }
        }

        public static PdfPantoneColor PANTONE731
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry reaches 1 again, as in the 711 and 717 arrays, while the fourth
                 // jumps from 0.29 in the 730 array to 0.54.
                 tintTransform.C1 = new double[4] { 0, 0.5199999809265137, 1, 0.5400000214576721 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(60985) });
            }
        }

        public static PdfPantoneColor PANTONE732
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.550000011920929, 1, 0.6399999856948853 };
                // The CloneDirectory argument 61012 is the last that follows the step of 27 from
                // the previous property. The next property uses 61039, which is still 27 above
                // 61012.
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61012) });
            }
        }

        /// <summary>
        /// The property names switch to four-digit suffixes from here to the end of the file. The
        /// shape of the getter does not change.
        /// </summary>
        public static PdfPantoneColor PANTONE7401
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.03999999910593033, 0.18000000715255737, 0 };
                // Uses 61039, while the next property uses 61068. From here on, consecutive
                // properties differ by 29 instead of 27, for example 61068, 61097, 61126, and so
                // on up to 62112.
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61039) });
            }
        }

        public static PdfPantoneColor PANTONE7402
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry grows from 0.18 in the 7401 array to 0.30 here and to 0.5 in
                 // the 7403 array. The second entry grows more slowly, from 0.04 to 0.06 to 0.1.
                 tintTransform.C1 = new double[4] { 0, 0.05999999865889549, 0.30000001192092896, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61068) });
            }
        }

        public static PdfPantoneColor PANTONE7403
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.10000000149011612, 0.5, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61097) });
            }
        }

        public static PdfPantoneColor PANTONE7404
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The arrays are not monotonic across neighboring properties. Here the second
                 // entry dips from 0.1 to 0.09, while the third jumps from 0.5 to 0.79.
                 tintTransform.C1 = new double[4] { 0, 0.09000000357627869, 0.7900000214576721, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61126) });
            }
        }

        public static PdfPantoneColor PANTONE7405
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.10000000149011612, 0.9900000095367432, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61155) });
            }
        }

        public static PdfPantoneColor PANTONE7406
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry reaches 1 with the fourth still at 0. In the following 7407
                 // array, the third drops back to 0.85 and the fourth rises to 0.11.
                 tintTransform.C1 = new double[4] { 0, 0.18000000715255737, 1, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61184) });
            }
        }

        public static PdfPantoneColor PANTONE7407
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.2199999988079071, 0.8500000238418579, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61213) });
            }
        }

        public static PdfPantoneColor PANTONE7408
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The fourth entry returns to 0 after being 0.11 in the previous array. This
                 // shows again that each array is set independently rather than derived from its
                 // neighbor.
                 tintTransform.C1 = new double[4] { 0, 0.25, 0.949999988079071, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61242) });
            }
        }

        public static PdfPantoneColor PANTONE7409
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.30000001192092896, 0.949999988079071, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61271) });
            }
        }

        public static PdfPantoneColor PANTONE7410
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry falls from 0.95 in the 7409 array to 0.55 here, while the
                 // second stays at 0.3.
                 tintTransform.C1 = new double[4] { 0, 0.30000001192092896, 0.550000011920929, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61300) });
            }
        }

        public static PdfPantoneColor PANTONE7411
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.3499999940395355, 0.6899999976158142, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61329) });
            }
        }

        public static PdfPantoneColor PANTONE7412
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry reaches 1 once more, and the fourth is nonzero at 0.07.
                 tintTransform.C1 = new double[4] { 0, 0.41999998688697815, 1, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61358) });
            }
        }

        public static PdfPantoneColor PANTONE7413
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.5299999713897705, 1, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61387) });
            }
        }

        public static PdfPantoneColor PANTONE7414
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.46000000834465027, 1, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61416) });
            }
        }

        public static PdfPantoneColor PANTONE7415
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The first array in the file whose third entry, 0.15, is below its second, 0.18.
                 // In the 7416 and 7417 arrays the two entries are then equal, at 0.6 and 0.75.
                 tintTransform.C1 = new double[4] { 0, 0.18000000715255737, 0.15000000596046448, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61445) });
            }
        }

        public static PdfPantoneColor PANTONE7416
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.6000000238418579, 0.6000000238418579, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61474) });
            }
        }

        public static PdfPantoneColor PANTONE7417
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Second and third entries are both exactly 0.75, which is representable in
                 // binary. This is why they print without the long tail that values like
                 // 0.6000000238418579 carry.
                 tintTransform.C1 = new double[4] { 0, 0.75, 0.75, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61503) });
            }
        }

        public static PdfPantoneColor PANTONE7418
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.699999988079071, 0.6000000238418579, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61532) });
            }
        }

        public static PdfPantoneColor PANTONE7419
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The fourth entry rises to 0.18 and the third falls to 0.45, below the second at
                 // 0.6.
                 tintTransform.C1 = new double[4] { 0, 0.6000000238418579, 0.44999998807907104, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61561) });
            }
        }

        public static PdfPantoneColor PANTONE7420
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.800000011920929, 0.41999998688697815, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61590) });
            }
        }

        public static PdfPantoneColor PANTONE7421
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Has 1 in the second entry, 0.3 in the third and 0.61 in the fourth. This is the
                 // second-largest fourth entry in the file, after 0.64 in the 732 array.
                 tintTransform.C1 = new double[4] { 0, 1, 0.30000001192092896, 0.6100000143051147 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61619) });
            }
        }

        public static PdfPantoneColor PANTONE7422
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // Starts a run through the 7428 property, with small second and third values of
                 // 0.09 and 0.05.
                 tintTransform.C1 = new double[4] { 0, 0.09000000357627869, 0.05000000074505806, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61648) });
            }
        }

        public static PdfPantoneColor PANTONE7423
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.550000011920929, 0.23000000417232513, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61677) });
            }
        }

        public static PdfPantoneColor PANTONE7424
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 0.75, 0.30000001192092896, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61706) });
            }
        }

        public static PdfPantoneColor PANTONE7425
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The second entry reaches 0.9. In the following 7426 and 7427 arrays it is 1,
                 // and it falls back to 0.8 in the 7428 array.
                 tintTransform.C1 = new double[4] { 0, 0.8999999761581421, 0.30000001192092896, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61735) });
            }
        }

        public static PdfPantoneColor PANTONE7426
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 1, 0.44999998807907104, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61764) });
            }
        }

        public static PdfPantoneColor PANTONE7427
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 tintTransform.C1 = new double[4] { 0, 1, 0.6499999761581421, 0.2800000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61793) });
            }
        }

        public static PdfPantoneColor PANTONE7428
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The fourth entry reaches 0.55 here, after climbing through 0.07, 0.18 and 0.28
                 // in the three preceding arrays.
                 tintTransform.C1 = new double[4] { 0, 0.800000011920929, 0.44999998807907104, 0.550000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61822) });
            }
        }

        public static PdfPantoneColor PANTONE7429
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The third entry, 0.03, is far smaller than the second, 0.18, and the first and
                 // fourth are 0. This begins a stretch where the third entry stays near zero.
                 tintTransform.C1 = new double[4] { 0, 0.18000000715255737, 0.029999999329447746, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61851) });
            }
        }

        public static PdfPantoneColor PANTONE7430
        {
            get
            {
                 PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                 // The first array in the file with a nonzero first entry (0.02) and a third entry
                 // of exactly 0. The 7436 through 7438 arrays follow the same pattern.
                 tintTransform.C1 = new double[4] { 0.019999999552965164, 0.3100000023841858, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61880) });
            }
        }

        public static PdfPantoneColor PANTONE7431
        {
            get
            {
                // From this property to the end of the file, the statements are indented one space
                // less than the properties above. Indentation has no effect on how C# compiles
                // them.
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[4] { 0, 0.3799999952316284, 0.019999999552965164, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61909) });
            }
        }

        public static PdfPantoneColor PANTONE7432
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Continues the 7431 to 7435 run. The second entry rises through 0.38, 0.55, 0.75,
                // 0.8 and 1, the third stays between 0.02 and 0.15, and the fourth rises from 0.05
                // to 0.35.
                tintTransform.C1 = new double[4] { 0, 0.550000011920929, 0.029999999329447746, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61938) });
            }
        }

        public static PdfPantoneColor PANTONE7433
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[4] { 0, 0.75, 0.15000000596046448, 0.15000000596046448 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61967) });
            }
        }

        public static PdfPantoneColor PANTONE7434
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[4] { 0, 0.800000011920929, 0.15000000596046448, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(61996) });
            }
        }

        public static PdfPantoneColor PANTONE7435
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // The second entry reaches 1 with a fourth of 0.35 and a third of only 0.1.
                tintTransform.C1 = new double[4] { 0, 1, 0.10000000149011612, 0.3499999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(62025) });
            }
        }

        public static PdfPantoneColor PANTONE7436
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Like the 7430 array, the first entry is nonzero (0.03) and the third and fourth
                // are 0. Over the next two properties the first entry rises to 0.06 and 0.15, and
                // the second to 0.2 and 0.35.
                tintTransform.C1 = new double[4] { 0.029999999329447746, 0.07999999821186066, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(62054) });
            }
        }

        public static PdfPantoneColor PANTONE7437
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[4] { 0.05999999865889549, 0.20000000298023224, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(62083) });
            }
        }

        public static PdfPantoneColor PANTONE7438
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // The last array in the file, with 0.15, 0.35, 0 and 0.
                tintTransform.C1 = new double[4] { 0.15000000596046448, 0.3499999940395355, 0, 0 };
                // Passes 62112, which is 29 above the 62083 used by the 7437 property and the
                // largest CloneDirectory argument in the file. Like every getter here, it returns
                // a new PdfPantoneColor on each read, so two reads compare unequal with == unless
                // the type defines its own equality.
                return new PdfPantoneColor(new PdfSeparationColorSpace { TintTransform = tintTransform, Colorant = ClientSettings.CloneDirectory(62112) });
            }
        }


        #endregion
   }
}
