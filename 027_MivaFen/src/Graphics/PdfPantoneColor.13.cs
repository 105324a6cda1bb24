/*
 * Supplies a set of named spot colors as static read-only properties, each of which builds and
 * returns a new PdfPantoneColor every time it is read. Each getter first creates a
 * PdfExponentialFunction and sets its C1 array to four fixed components. It then makes that
 * function the TintTransform of a new PdfSeparationColorSpace, whose Colorant comes from
 * ClientSettings.CloneDirectory called with an integer used by no other getter here. No state is
 * shared between getters and nothing is cached, so a caller can change a returned color without
 * affecting later reads, but each read allocates three new objects. The getters do not depend on
 * one another and can be edited, reordered or removed one at a time.
 */
namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PANTONE color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// PANTONE581 shows the shape every getter in this part follows. Each get builds a new
        /// function, a new color space and a new PdfPantoneColor, so object.ReferenceEquals on two
        /// reads of the same property is false, and a caller that needs one shared instance must
        /// hold on to the value it got.
        /// </summary>
        public static PdfPantoneColor PANTONE581
        {
            get
            {
                // The true argument is passed unchanged to the function's constructor, and every
                // getter in this part passes the same value; what it switches lives in
                // PdfExponentialFunction itself.
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The entries are single-precision figures widened to double, so
                // 0.019999999552965164 reads as 0.02 and 0.7200000286102295 as 0.72. In PDF Type 2
                // function terms, C1 is the output at full tint, here 0.02, 0, 1, 0.72. Every
                // getter supplies exactly four entries, so a new one should too.
                tintTransform.C1 = new double[] { 0.019999999552965164, 0, 1, 0.7200000286102295 };
                // The object initializer sets Colorant and then TintTransform on the new space
                // before the space is passed to the PdfPantoneColor constructor. The integer given
                // to CloneDirectory differs for every property, so copying a getter without
                // changing it would give two properties the same colorant.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57056), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.13, 0, 1, 0.46. Against PANTONE581's 0.02 and 0.72, the first component rises
        /// and the fourth falls, while the third stays at 1.
        /// </summary>
        public static PdfPantoneColor PANTONE582
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.12999999523162842, 0, 1, 0.46000000834465027 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57083), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.23, 0, 1, 0.17. This continues the 581 to 583 trend, in which the first
        /// component climbs by about 0.1 per step and the fourth drops with it.
        /// </summary>
        public static PdfPantoneColor PANTONE583
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.23000000417232513, 0, 1, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57110), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.12, 0, 0.79, 0.06. The third component leaves 1 here, and 584 through 587 all
        /// keep the second component at 0.
        /// </summary>
        public static PdfPantoneColor PANTONE584
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // 0.11999999731779099 and 0.05999999865889549 are the widened forms of 0.12 and
                // 0.06, both just below their decimal values.
                tintTransform.C1 = new double[] { 0.11999999731779099, 0, 0.7900000214576721, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57137), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.11, 0, 0.66, 0.02. Each of the four values is smaller than or equal to its
        /// counterpart in PANTONE584.
        /// </summary>
        public static PdfPantoneColor PANTONE585
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.10999999940395355, 0, 0.6600000262260437, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57164), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.09, 0, 0.53, 0. The fourth component reaches 0 here and stays there in
        /// PANTONE587.
        /// </summary>
        public static PdfPantoneColor PANTONE586
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.09000000357627869, 0, 0.5299999713897705, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57191), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.05, 0, 0.40, 0. At 0.45, its four components have the smallest sum of the 581
        /// to 587 run.
        /// </summary>
        public static PdfPantoneColor PANTONE587
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05000000074505806, 0, 0.4000000059604645, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57218), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.91, 0.79. The four-digit run 5815 to 5875 keeps the first component at
        /// 0 in every entry.
        /// </summary>
        public static PdfPantoneColor PANTONE5815
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.9100000262260437, 0.7900000214576721 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57245), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.02, 0.87, 0.59. This brings a small nonzero second component, which 5835
        /// and 5845 also have.
        /// </summary>
        public static PdfPantoneColor PANTONE5825
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 0.8700000047683716, 0.5899999737739563 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57274), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.02, 0.67, 0.40. The third and fourth components each drop by about 0.2
        /// from PANTONE5825.
        /// </summary>
        public static PdfPantoneColor PANTONE5835
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 0.6700000166893005, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57303), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.01, 0.47, 0.30. 0.009999999776482582 is the widened single-precision 0.01.
        /// </summary>
        public static PdfPantoneColor PANTONE5845
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.009999999776482582, 0.4699999988079071, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57332), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.31, 0.18. The second component returns to 0 and stays there through
        /// PANTONE5875.
        /// </summary>
        public static PdfPantoneColor PANTONE5855
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.3100000023841858, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57361), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.25, 0.13. 0.25 is exact in single precision, so it carries no trailing
        /// widening digits.
        /// </summary>
        public static PdfPantoneColor PANTONE5865
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.25, 0.12999999523162842 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57390), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.26, 0.11. Its third component is slightly above PANTONE5865's 0.25, so
        /// the values in a run do not move one way in every component.
        /// </summary>
        public static PdfPantoneColor PANTONE5875
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.25999999046325684, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57419), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.29, 0. Only the third component is nonzero, as in PANTONE601 and
        /// PANTONE602.
        /// </summary>
        public static PdfPantoneColor PANTONE600
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.28999999165534973, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57448), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.40, 0. The third component is the only one that changes from
        /// PANTONE600.
        /// </summary>
        public static PdfPantoneColor PANTONE601
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.4000000059604645, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57475), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.5, 0. 0.5 is exact in single precision, so no widening digits appear.
        /// </summary>
        public static PdfPantoneColor PANTONE602
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.5, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57502), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.69, 0.01. The fourth component becomes nonzero here and grows through
        /// PANTONE606.
        /// </summary>
        public static PdfPantoneColor PANTONE603
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.6899999976158142, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57529), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.88, 0.03. 0.029999999329447746 is the widened single-precision 0.03.
        /// </summary>
        public static PdfPantoneColor PANTONE604
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.8799999952316284, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57556), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.02, 1, 0.07. The third component reaches the value 1 that PANTONE581 to
        /// 583 also use.
        /// </summary>
        public static PdfPantoneColor PANTONE605
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 1, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57583), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.04, 1, 0.12. This is the largest fourth component in the 600 to 606 run.
        /// </summary>
        public static PdfPantoneColor PANTONE606
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.03999999910593033, 1, 0.11999999731779099 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57610), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.18, 0.01. The third component drops back sharply from PANTONE606, so
        /// neighbouring property names do not imply neighbouring values.
        /// </summary>
        public static PdfPantoneColor PANTONE607
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.18000000715255737, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57637), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.32, 0.02. The third component rises by about 0.14 per step from
        /// PANTONE607 up to PANTONE610.
        /// </summary>
        public static PdfPantoneColor PANTONE608
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.3199999928474426, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57664), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.46, 0.04. 0.46000000834465027 is the widened single-precision 0.46.
        /// </summary>
        public static PdfPantoneColor PANTONE609
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.46000000834465027, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57691), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.58, 0.06. This is the last entry in the 607 to 613 run with the second
        /// component at 0.
        /// </summary>
        public static PdfPantoneColor PANTONE610
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.5799999833106995, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57718), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.01, 0.92, 0.11. The second component turns nonzero here and stays so
        /// through PANTONE613.
        /// </summary>
        public static PdfPantoneColor PANTONE611
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.009999999776482582, 0.9200000166893005, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57745), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.02, 1, 0.20. The third component reaches 1 and stays there in PANTONE613.
        /// </summary>
        public static PdfPantoneColor PANTONE612
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 1, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57772), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.04, 1, 0.30. Across 607 to 613 the fourth component grows from 0.01 to
        /// 0.30.
        /// </summary>
        public static PdfPantoneColor PANTONE613
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.03999999910593033, 1, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57799), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0, 0.20, 0.04. This starts another run, 614 to 620, in which the third and
        /// fourth components grow step by step.
        /// </summary>
        public static PdfPantoneColor PANTONE614
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0, 0.20000000298023224, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57826), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.01, 0.27, 0.06. It differs from PANTONE614 by at most 0.07 in any
        /// component.
        /// </summary>
        public static PdfPantoneColor PANTONE615
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.009999999776482582, 0.27000001072883606, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57853), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.02, 0.35, 0.09. 0.3499999940395355 is the widened single-precision 0.35.
        /// </summary>
        public static PdfPantoneColor PANTONE616
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 0.3499999940395355, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57880), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.02, 0.48, 0.17. 0.47999998927116394 is the widened 0.48, just under its
        /// decimal value.
        /// </summary>
        public static PdfPantoneColor PANTONE617
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.019999999552965164, 0.47999998927116394, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57907), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.03, 0.87, 0.30. The third component jumps by 0.39 from PANTONE617, the
        /// largest step in this run.
        /// </summary>
        public static PdfPantoneColor PANTONE618
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.029999999329447746, 0.8700000047683716, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57934), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.04, 1, 0.43. The third component is 1 here and in PANTONE620.
        /// </summary>
        public static PdfPantoneColor PANTONE619
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.03999999910593033, 1, 0.4300000071525574 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57961), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0, 0.05, 1, 0.53. Across 614 to 620 the second component never exceeds 0.05.
        /// </summary>
        public static PdfPantoneColor PANTONE620
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.05000000074505806, 1, 0.5299999713897705 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(57988), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.13, 0, 0.10, 0.02. The first component is nonzero again, and the second is 0
        /// in every getter from here through PANTONE640.
        /// </summary>
        public static PdfPantoneColor PANTONE621
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.12999999523162842, 0, 0.10000000149011612, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58015), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.24, 0, 0.19, 0.04. Every nonzero component is above its PANTONE621 value.
        /// </summary>
        public static PdfPantoneColor PANTONE622
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.23999999463558197, 0, 0.1899999976158142, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58042), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.32, 0, 0.24, 0.10. 0.23999999463558197 is the widened single-precision 0.24.
        /// </summary>
        public static PdfPantoneColor PANTONE623
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3199999928474426, 0, 0.23999999463558197, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58069), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.44, 0, 0.35, 0.20. Across 621 to 627 the first, third and fourth components
        /// all grow.
        /// </summary>
        public static PdfPantoneColor PANTONE624
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4399999976158142, 0, 0.3499999940395355, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58096), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.56, 0, 0.44, 0.33. 0.33000001311302185 is the widened 0.33, just above its
        /// decimal value.
        /// </summary>
        public static PdfPantoneColor PANTONE625
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5600000023841858, 0, 0.4399999976158142, 0.33000001311302185 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58123), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.76, 0, 0.64, 0.62. The fourth component grows by 0.29 from PANTONE625, the
        /// largest step in the 621 to 627 run.
        /// </summary>
        public static PdfPantoneColor PANTONE626
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.7599999904632568, 0, 0.6399999856948853, 0.6200000047683716 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58150), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.90, 0, 0.75, 0.83. 0.75 is exact in single precision, so it prints without
        /// extra digits.
        /// </summary>
        public static PdfPantoneColor PANTONE627
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.8999999761581421, 0, 0.75, 0.8299999833106995 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58177), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.19, 0, 0.06, 0. This starts the 628 to 634 run, which is led by a growing
        /// first component.
        /// </summary>
        public static PdfPantoneColor PANTONE628
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.1899999976158142, 0, 0.05999999865889549, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58204), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.34, 0, 0.09, 0. Only the first and third components are nonzero, as in
        /// PANTONE628 and PANTONE630.
        /// </summary>
        public static PdfPantoneColor PANTONE629
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3400000035762787, 0, 0.09000000357627869, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58231), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.47, 0, 0.11, 0. The first component keeps rising by about 0.13 to 0.15 per
        /// step.
        /// </summary>
        public static PdfPantoneColor PANTONE630
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4699999988079071, 0, 0.10999999940395355, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58258), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.67, 0, 0.12, 0.02. The fourth component turns nonzero here for the 628 to 634
        /// run.
        /// </summary>
        public static PdfPantoneColor PANTONE631
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6700000166893005, 0, 0.11999999731779099, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58285), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.92, 0, 0.15, 0.05. This is the last entry in the run before the first
        /// component reaches 1.
        /// </summary>
        public static PdfPantoneColor PANTONE632
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.9200000166893005, 0, 0.15000000596046448, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58312), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 1, 0, 0.10, 0.25. 1 is the top of the 0 to 1 range that all the values in this
        /// part lie within.
        /// </summary>
        public static PdfPantoneColor PANTONE633
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first entry is written as the integer literal 1, which C# converts to the
                // double 1.0 inside the array initializer.
                tintTransform.C1 = new double[] { 1, 0, 0.10000000149011612, 0.25 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58339), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 1, 0, 0.09, 0.40. It differs from PANTONE633 mainly in the fourth component,
        /// which grows by 0.15.
        /// </summary>
        public static PdfPantoneColor PANTONE634
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0, 0.09000000357627869, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58366), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.32, 0, 0.08, 0. This starts the 635 to 641 run, again led by a growing first
        /// component.
        /// </summary>
        public static PdfPantoneColor PANTONE635
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3199999928474426, 0, 0.07999999821186066, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58393), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.45, 0, 0.09, 0. 0.44999998807907104 is the widened single-precision 0.45.
        /// </summary>
        public static PdfPantoneColor PANTONE636
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.44999998807907104, 0, 0.09000000357627869, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58420), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.55, 0, 0.09, 0. The third component is the same 0.09 as in PANTONE636.
        /// </summary>
        public static PdfPantoneColor PANTONE637
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.550000011920929, 0, 0.09000000357627869, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58447), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.83, 0, 0.10, 0. This is the last entry in the run with the fourth component
        /// at 0.
        /// </summary>
        public static PdfPantoneColor PANTONE638
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.8299999833106995, 0, 0.10000000149011612, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58474), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 1, 0, 0.05, 0.05. The third and fourth components are equal here.
        /// </summary>
        public static PdfPantoneColor PANTONE639
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0, 0.05000000074505806, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58501), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 1, 0, 0, 0.22. The third component reaches 0 and stays there through
        /// PANTONE647.
        /// </summary>
        public static PdfPantoneColor PANTONE640
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The two zero entries are integer literals converted to 0.0, the same as the
                // zeros in the other arrays.
                tintTransform.C1 = new double[] { 1, 0, 0, 0.2199999988079071 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58528), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 1, 0.04, 0, 0.30. The second component turns nonzero, and it stays nonzero
        /// through PANTONE647.
        /// </summary>
        public static PdfPantoneColor PANTONE641
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.03999999910593033, 0, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58555), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.16, 0.04, 0, 0.02. This starts the final run, 642 to 647, in which the first
        /// and second components grow together.
        /// </summary>
        public static PdfPantoneColor PANTONE642
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.1599999964237213, 0.03999999910593033, 0, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58582), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.25, 0.07, 0, 0.04. 0.07000000029802322 is the widened single-precision 0.07.
        /// </summary>
        public static PdfPantoneColor PANTONE643
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.25, 0.07000000029802322, 0, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58609), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.42, 0.15, 0, 0.06. The second component roughly doubles from PANTONE643.
        /// </summary>
        public static PdfPantoneColor PANTONE644
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.41999998688697815, 0.15000000596046448, 0, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58636), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.55, 0.24, 0, 0.09. 0.550000011920929 is the widened 0.55, just above its
        /// decimal value.
        /// </summary>
        public static PdfPantoneColor PANTONE645
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.550000011920929, 0.23999999463558197, 0, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58663), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 0.65, 0.30, 0, 0.11. The fourth component stays small across this run and peaks
        /// at 0.23 in PANTONE647.
        /// </summary>
        public static PdfPantoneColor PANTONE646
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6499999761581421, 0.30000001192092896, 0, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58690), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// C1 reads 1, 0.56, 0, 0.23, and this is the last getter in this part. A new color follows
        /// the same three steps with its own four-entry C1 array and a CloneDirectory integer not
        /// used elsewhere.
        /// </summary>
        public static PdfPantoneColor PANTONE647
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.5600000023841858, 0, 0.23000000417232513 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Mono.ClientSettings.CloneDirectory(58717), TintTransform = tintTransform });
            }
        }
    }
}
