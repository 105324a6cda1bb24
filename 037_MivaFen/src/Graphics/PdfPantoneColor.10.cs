/*
 * Supplies a fixed catalogue of named spot colours as static properties. Each one builds a PDF
 * separation colour from a colorant name string and a PdfExponentialFunction whose C1 array holds
 * four component values for that colour at full tint. Every getter runs the same three steps:
 * create the function, assign C1, then wrap both in a new PdfSeparationColorSpace passed to the
 * PdfPantoneColor constructor. No state is shared between properties or between calls, and callers
 * can read the properties in any order.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Every member shown here is a static get-only property with no backing field, so the whole
    /// mapping from property to colour lives in the literals inside each getter. Adding a colour
    /// means copying one getter and changing the colorant string and the C1 array together, since
    /// the two must describe the same ink.
    /// </summary>
    public class PdfPantoneColor : PdfSeparationColor
    {
        #region Common Pantone Colors

        /// <summary>
        /// Each read of this property constructs new function, colour space and colour objects. Two
        /// reads therefore yield distinct instances, reference equality between them is false, and
        /// changing one returned object never affects what a later read returns.
        /// </summary>
        public static PdfPantoneColor PANTONE5743
        {
            get
            {
                // Only C1 is assigned after construction. C0, the exponent and the meaning of the
                // true argument are whatever the PdfExponentialFunction constructor sets, so every
                // colour in this file shares those defaults and differs from the others only in
                // C1.
                var tintTransform = new PdfExponentialFunction(true);
                // Under the PDF exponential (Type 2) form y = C0 + t^N·(C1 − C0), a tint of t = 1
                // gives exactly C1 for any N. So these four numbers are the output the tint
                // transform produces for a solid, full-strength application of this colorant.
                tintTransform.C1 = new double[] { 0.33000001311302185, 0.0, 0.8500000238418579, 0.8199999928474426 };
                // The colorant string is the separation name written into the PDF, and a reader
                // matches plates by that exact text. Its spelling, including the space after
                // PANTONE and the trailing " C", must stay as written, or output will no longer
                // line up with the named ink.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5743 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5753
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // In the run from 5743 to 5803 the second C1 entry stays 0.0, and the other three
                // entries fall as the number rises. The first entry goes 0.33, 0.25, 0.16, 0.09,
                // 0.06, 0.04, 0.02.
                tintTransform.C1 = new double[] { 0.25, 0.0, 0.8100000023841858, 0.6700000166893005 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5753 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5763
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // For PANTONE 5763 C, a tint of 0.5 with C0 all zeros and N = 1 would give about
                // {0.08, 0.0, 0.37, 0.285}, half of each C1 entry. Other C0 or N defaults change
                // that midpoint but never the full-tint result.
                tintTransform.C1 = new double[] { 0.1599999964237213, 0.0, 0.7400000095367432, 0.5699999928474426 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5763 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5773
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.09000000357627869, 0.0, 0.4300000071525574, 0.3799999952316284 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5773 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5783
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Every C1 entry in this file lies in the closed range 0.0 to 1.0, which matches
                // the unit range of PDF colour components. A value outside that range would be the
                // only one of its kind here.
                tintTransform.C1 = new double[] { 0.05999999865889549, 0.0, 0.2800000011920929, 0.27000001072883606 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5783 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5793
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.03999999910593033, 0.0, 0.20999999344348907, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5793 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5803
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 5803 C is the lightest entry of its run, and each of its non-zero
                // components is at most 0.12.
                tintTransform.C1 = new double[] { 0.019999999552965164, 0.0, 0.11999999731779099, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5803 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5747
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 5747 opens a second run that ends at 5807. Its third entry is the maximum, 1.0,
                // and across the run that entry falls to 0.14 while the first falls from 0.32 to
                // 0.02.
                tintTransform.C1 = new double[] { 0.3199999928474426, 0.0, 1.0, 0.7900000214576721 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5747 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5757
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.27000001072883606, 0.0, 0.949999988079071, 0.550000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5757 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5767
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The fourth entry in the 5747 run drops more steeply than the third. It goes
                // 0.79, 0.55, 0.39, 0.28, 0.13, 0.09, 0.03 across the seven properties, so the
                // later members of the run carry little of that component.
                tintTransform.C1 = new double[] { 0.15000000596046448, 0.0, 0.6800000071525574, 0.38999998569488525 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5767 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5777
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.10000000149011612, 0.0, 0.49000000953674316, 0.2800000011920929 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5777 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5787
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.07000000029802322, 0.0, 0.3100000023841858, 0.12999999523162842 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5787 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5797
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05000000074505806, 0.0, 0.23999999463558197, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5797 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5807
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 5807 C ends the second run. Its fourth entry, 0.03, is the smallest
                // non-zero fourth entry in that run.
                tintTransform.C1 = new double[] { 0.019999999552965164, 0.0, 0.14000000059604645, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5807 C", TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Properties follow the order of their runs (5743–5803, 5747–5807, 581–587, 5815–5875,
        /// 600–631) rather than plain numeric order, so a new colour belongs beside its run and not
        /// sorted by number.
        /// </summary>
        public static PdfPantoneColor PANTONE581
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // For 581, 582 and 583 the third entry is held at 1.0 while the fourth falls from
                // 0.72 to 0.17. The first entry in this run does not move in one direction: it
                // rises to 0.23 at 583, then falls back to 0.05 at 587.
                tintTransform.C1 = new double[] { 0.019999999552965164, 0.0, 1.0, 0.7200000286102295 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 581 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE582
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.12999999523162842, 0.0, 1.0, 0.46000000834465027 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 582 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE583
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.23000000417232513, 0.0, 1.0, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 583 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE584
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.11999999731779099, 0.0, 0.7900000214576721, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 584 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE585
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.10999999940395355, 0.0, 0.6600000262260437, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 585 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE586
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 586 C and 587 C are the first entries in this run whose fourth component
                // is 0.0. At full tint they use only the first and third components.
                tintTransform.C1 = new double[] { 0.09000000357627869, 0.0, 0.5299999713897705, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 586 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE587
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05000000074505806, 0.0, 0.4000000059604645, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 587 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5815
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Across 5815 to 5875 the first C1 entry is always 0.0, and the second is at most
                // 0.02. These colours are carried mainly by the third and fourth components.
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.9100000262260437, 0.7900000214576721 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5815 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5825
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 5825 C is one of the few entries in this run with a non-zero second
                // component (0.02). A tint of 0.25 under N = 1 and zero C0 would give roughly
                // {0.0, 0.005, 0.2175, 0.1475}.
                tintTransform.C1 = new double[] { 0.0, 0.019999999552965164, 0.8700000047683716, 0.5899999737739563 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5825 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5835
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.019999999552965164, 0.6700000166893005, 0.4000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5835 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5845
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.009999999776482582, 0.4699999988079071, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5845 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5855
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.3100000023841858, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5855 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5865
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.25, 0.12999999523162842 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5865 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE5875
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 5875 C has a slightly larger third entry (0.26) than 5865 (0.25), even
                // though the rest of its run falls as the number rises. Code that assumes
                // monotonic values across a run would not hold here.
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.25999999046325684, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 5875 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE600
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // From 600 to 606 the first entry is 0.0, and the third climbs from 0.29 to 1.0.
                // PANTONE 600 C at full tint is therefore {0.0, 0.0, 0.29, 0.0}, with a single
                // non-zero component.
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.28999999165534973, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 600 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE601
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.4000000059604645, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 601 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE602
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 602 C is a simple case to test against. At t = 1 the function must
                // return exactly {0.0, 0.0, 0.5, 0.0}, and since 0.5 is exact in binary the
                // comparison needs no tolerance.
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.5, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 602 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE603
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.6899999976158142, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 603 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE604
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.8799999952316284, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 604 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE605
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 605 and 606 both reach 1.0 in the third entry. They differ in the second entry
                // (0.02 versus 0.04) and in the fourth (0.07 versus 0.12).
                tintTransform.C1 = new double[] { 0.0, 0.019999999552965164, 1.0, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 605 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE606
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.03999999910593033, 1.0, 0.11999999731779099 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 606 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE607
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 607 starts another light-to-strong run through 613. Its third entry goes 0.18,
                // 0.32, 0.46, 0.58, 0.92, 1.0, 1.0, and its fourth entry grows from 0.01 to 0.30.
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.18000000715255737, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 607 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE608
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.3199999928474426, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 608 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE609
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.46000000834465027, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 609 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE610
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.5799999833106995, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 610 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE611
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.009999999776482582, 0.9200000166893005, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 611 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE612
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.019999999552965164, 1.0, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 612 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE613
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.03999999910593033, 1.0, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 613 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE614
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 614 starts the next run, through 620, with the same shape. The third entry
                // climbs to 1.0 at 619 and 620, and the fourth reaches 0.53 at 620, the largest
                // fourth entry in the 600s.
                tintTransform.C1 = new double[] { 0.0, 0.0, 0.20000000298023224, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 614 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE615
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.009999999776482582, 0.27000001072883606, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 615 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE616
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.019999999552965164, 0.3499999940395355, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 616 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE617
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.019999999552965164, 0.47999998927116394, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 617 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE618
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.029999999329447746, 0.8700000047683716, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 618 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE619
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // For PANTONE 619 C at full tint the output is {0.0, 0.04, 1.0, 0.43}. At t = 0
                // the Type 2 form returns C0, so a zero tint gives whatever C0 the constructor
                // set, not these values.
                tintTransform.C1 = new double[] { 0.0, 0.03999999910593033, 1.0, 0.4300000071525574 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 619 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE620
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.0, 0.05000000074505806, 1.0, 0.5299999713897705 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 620 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE621
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // From 621 to 627 the second entry is 0.0, and the first and fourth entries rise
                // together. The first goes from 0.13 to 0.90 and the fourth from 0.02 to 0.83, so
                // 627 is the strongest colour in this run.
                tintTransform.C1 = new double[] { 0.12999999523162842, 0.0, 0.10000000149011612, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 621 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE622
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.23999999463558197, 0.0, 0.1899999976158142, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 622 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE623
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3199999928474426, 0.0, 0.23999999463558197, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 623 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE624
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4399999976158142, 0.0, 0.3499999940395355, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 624 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE625
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5600000023841858, 0.0, 0.4399999976158142, 0.33000001311302185 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 625 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE626
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.7599999904632568, 0.0, 0.6399999856948853, 0.6200000047683716 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 626 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE627
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 627 C has 0.9 as its largest component, and 0.75 is exactly
                // representable. Its other two non-zero entries are float-widened and would need
                // tolerant comparison.
                tintTransform.C1 = new double[] { 0.8999999761581421, 0.0, 0.75, 0.8299999833106995 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 627 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE628
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 628 to 631 keep the second and fourth entries at or near 0.0 while the first
                // climbs from 0.19 to 0.67. The third entry stays between 0.06 and 0.12.
                tintTransform.C1 = new double[] { 0.1899999976158142, 0.0, 0.05999999865889549, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 628 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE629
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3400000035762787, 0.0, 0.09000000357627869, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 629 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE630
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4699999988079071, 0.0, 0.10999999940395355, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 630 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE631
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE 631 C is the last property of this file. Its only non-zero fourth entry
                // in the short run is 0.02, and its full-tint output is {0.67, 0.0, 0.12, 0.02}.
                tintTransform.C1 = new double[] { 0.6700000166893005, 0.0, 0.11999999731779099, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 631 C", TintTransform = tintTransform });
            }
        }

        #endregion
    }
}
