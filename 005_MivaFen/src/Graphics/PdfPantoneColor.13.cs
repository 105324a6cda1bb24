/*
 * Exposes a series of named spot colors as static read-only properties, each of which builds a new
 * separation color whenever it is read. A getter creates an exponential tint function and sets its
 * C1 array to four component values. It places that function and a colorant name of the form
 * "PANTONEnnn CV" into a new PdfSeparationColorSpace, then wraps the space in a new
 * PdfPantoneColor. Nothing is cached or shared between properties or between reads, so callers
 * need no call order. Under the PDF exponential-function rule, C1 is the function's output at
 * input 1.0, so each array holds the values the named ink maps to at full tint.
 */
namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        #region PdfPantoneColor static fields members

        /// <summary>
        /// If C0 is all zeros and the exponent is 1, the output is simply tint times C1. A tint of
        /// 0.5 then gives 0, 0.025, 0.5, 0.265: half of each entry below.
        /// </summary>
        public static PdfPantoneColor PANTONE620
        {
            // There is no backing field, so this body runs on every access. Two reads of
            // PANTONE620 yield two distinct objects, and reference comparison between them is
            // false unless the type overrides equality.
            get
            {
                // C1 is set in an object initializer, so it is assigned after the constructor has
                // run and replaces whatever C1 the constructor set up.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0, 0.05, 1, 0.53 }
                };
                // Colorant becomes the separation name in the PDF, and inks are matched by that
                // exact string. Any change of spelling or spacing, even dropping " CV", yields a
                // different separation.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE620 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE621 opens a run through PANTONE627 in which the first, third and fourth entries
        /// grow step by step while the second stays 0.00.
        /// </summary>
        public static PdfPantoneColor PANTONE621
        {
            get
            {
                // The array has four entries. Under the PDF rules, a tint transform must return as
                // many values as the alternate color space has components, so a new entry here
                // needs four values as well.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.13, 0.00, 0.10, 0.02 }
                };
                // The space and the color are built fresh inside the getter, so a change made to
                // one returned instance is not seen by the next read.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE621 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// If C0 is zero and the exponent is 1, a tint of 0.25 maps to 0.06, 0, 0.0475, 0.01 for
        /// this color.
        /// </summary>
        public static PdfPantoneColor PANTONE622
        {
            get
            {
                // Each getter allocates its own double array literal, so no two properties or
                // reads share the same C1 storage.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.24, 0.00, 0.19, 0.04 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE622 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// The static properties have no setter, so assigning to PANTONE623 does not compile. Its
        /// values change only by editing the array below.
        /// </summary>
        public static PdfPantoneColor PANTONE623
        {
            get
            {
                // Compared with PANTONE622, the first entry rises from 0.24 to 0.32, the third
                // from 0.19 to 0.24, and the fourth from 0.04 to 0.10.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.32, 0.00, 0.24, 0.10 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE623 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE624
        {
            get
            {
                // At full tint the function returns these four numbers exactly, whatever C0 and
                // the exponent are, because the exponential term is 1 at input 1.0.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.44, 0.00, 0.35, 0.20 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE624 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE625
        {
            get
            {
                // For PANTONE625 the fourth entry, 0.33, is larger than the 0.20 of PANTONE624, so
                // the darker steps of this run differ mostly in that component.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.56, 0.00, 0.44, 0.33 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE625 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE626
        {
            get
            {
                // With a linear function (C0 zero, exponent 1), a tint of 0.1 gives 0.076, 0,
                // 0.064, 0.062.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.76, 0.00, 0.64, 0.62 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE626 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE627 ends the run begun at PANTONE621 and has its largest fourth entry, 0.83.
        /// </summary>
        public static PdfPantoneColor PANTONE627
        {
            get
            {
                // Every entry shown in this file lies between 0.00 and 1.00 inclusive; values
                // outside that range would go beyond what the other arrays here use.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.90, 0.00, 0.75, 0.83 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE627 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE628 begins a run through PANTONE634 with the second entry again 0.00 and a first
        /// entry that climbs to 1.00.
        /// </summary>
        public static PdfPantoneColor PANTONE628
        {
            get
            {
                // Here the fourth entry is 0.00, so at full tint only the first and third
                // components are non-zero.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.19, 0.00, 0.06, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE628 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE629
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.34, 0.00, 0.09, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE629 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE630
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.47, 0.00, 0.11, 0.00 }
                };
                // The colorant string and the property name carry the same number. A copied getter
                // needs both edited, or two properties will write the same separation name.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE630 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE631
        {
            get
            {
                // PANTONE631 is the first in its run with a non-zero fourth entry, 0.02.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.67, 0.00, 0.12, 0.02 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE631 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE632
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.92, 0.00, 0.15, 0.05 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE632 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE633 reaches 1.00 in the first entry, the top of the range used by these arrays.
        /// </summary>
        public static PdfPantoneColor PANTONE633
        {
            get
            {
                // If C0 is zero and the exponent is 1, a tint of 0.4 gives 0.4, 0, 0.04, 0.1.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.00, 0.10, 0.25 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE633 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE634 shares the 1.00 first entry with PANTONE633. The two differ only in the third
        /// entry (0.09 against 0.10) and the fourth (0.40 against 0.25).
        /// </summary>
        public static PdfPantoneColor PANTONE634
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.00, 0.09, 0.40 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE634 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE635 starts a further run, through PANTONE640, whose second entry stays 0.00 and
        /// whose first entry again rises toward 1.00.
        /// </summary>
        public static PdfPantoneColor PANTONE635
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.32, 0.00, 0.08, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE635 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE636
        {
            get
            {
                // The fourth entry is 0.00 for PANTONE635 through PANTONE638, so these steps vary
                // only in the first and third components.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.45, 0.00, 0.09, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE636 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE637
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.55, 0.00, 0.09, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE637 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE638
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.83, 0.00, 0.10, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE638 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE639
        {
            get
            {
                // PANTONE639 has equal third and fourth entries, 0.05 each, beside a full first
                // entry.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.00, 0.05, 0.05 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE639 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE640 has exactly two non-zero entries, 1.00 and 0.22, and its third entry is 0.00.
        /// </summary>
        public static PdfPantoneColor PANTONE640
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.00, 0.00, 0.22 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE640 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// From PANTONE641 through PANTONE679 every array has 0.00 as its third entry, and the
        /// variation sits in the other three.
        /// </summary>
        public static PdfPantoneColor PANTONE641
        {
            get
            {
                // PANTONE641 is the first with a non-zero second entry since PANTONE620, here
                // 0.04.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.04, 0.00, 0.30 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE641 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE642
        {
            get
            {
                // PANTONE642 opens a run through PANTONE648 in which the first and second entries
                // rise together.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.16, 0.04, 0.00, 0.02 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE642 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE643
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.25, 0.07, 0.00, 0.04 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE643 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE644
        {
            get
            {
                // If C0 is zero and the exponent is 1, a tint of 0.5 maps to 0.21, 0.075, 0, 0.03.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.42, 0.15, 0.00, 0.06 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE644 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE645
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.55, 0.24, 0.00, 0.09 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE645 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE646
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.65, 0.30, 0.00, 0.11 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE646 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE647
        {
            get
            {
                // PANTONE647 jumps to 1.00 in the first entry, while PANTONE646 has 0.65.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.56, 0.00, 0.23 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE647 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE648
        {
            get
            {
                // PANTONE648 differs from PANTONE647 mainly in the fourth entry, 0.52 against
                // 0.23, with the second entry moving from 0.56 to 0.62.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.62, 0.00, 0.52 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE648 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE649 restarts with small values and runs through PANTONE655 in the same pattern of
        /// rising first, second and fourth entries.
        /// </summary>
        public static PdfPantoneColor PANTONE649
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.10, 0.04, 0.00, 0.01 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE649 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE650
        {
            get
            {
                // At full tint these are output as written. At tint 0 they play no part, because
                // the exponential term is then zero.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.24, 0.09, 0.00, 0.02 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE650 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE651
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.38, 0.18, 0.00, 0.06 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE651 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE652
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.50, 0.25, 0.00, 0.10 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE652 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE653
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.62, 0.00, 0.20 }
                };
                // PANTONE653 and PANTONE661 both have 1.00 in the first entry but differ in the
                // others (0.62 and 0.20 against 0.69 and 0.09).
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE653 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE654
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.67, 0.00, 0.38 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE654 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE655
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.68, 0.00, 0.52 }
                };
                // PANTONE655 has the same fourth entry, 0.52, as PANTONE648. Their first entries
                // are also equal, so at full tint they differ only in the second entry (0.68
                // against 0.62).
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE655 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE656 through PANTONE660 keep the fourth entry at 0.00, so at full tint only the
        /// first two components are non-zero.
        /// </summary>
        public static PdfPantoneColor PANTONE656
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.14, 0.03, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE656 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE657
        {
            get
            {
                // If C0 is zero and the exponent is 1, a tint of 0.5 gives 0.12, 0.035, 0, 0.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.24, 0.07, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE657 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE658
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.30, 0.15, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE658 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE659
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.55, 0.30, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE659 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE660
        {
            get
            {
                // PANTONE660 has the largest values of its 0.00-fourth run, 0.90 and 0.57.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.90, 0.57, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE660 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE661
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.69, 0.00, 0.09 }
                };
                // PANTONE661 and PANTONE662 leave that run by giving the fourth entry 0.09 and
                // 0.18.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE661 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE662
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 1.00, 0.71, 0.00, 0.18 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE662 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE663 starts a run through PANTONE669 in which the first and second entries stay
        /// close to each other and grow together.
        /// </summary>
        public static PdfPantoneColor PANTONE663
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.07, 0.06, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE663 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE664
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.11, 0.09, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE664 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE665
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.20, 0.17, 0.00, 0.02 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE665 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE666
        {
            get
            {
                // For PANTONE666, a linear tint of 0.5 would give 0.155, 0.15, 0, 0.035.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.31, 0.30, 0.00, 0.07 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE666 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE667
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.52, 0.49, 0.00, 0.14 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE667 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE668
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.65, 0.64, 0.00, 0.30 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE668 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE669
        {
            get
            {
                // PANTONE669 is the only array here whose second entry, 0.78, exceeds its first,
                // 0.76, within that run.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.76, 0.78, 0.00, 0.47 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE669 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE670 has a single non-zero entry, 0.13 in the second position, so at full tint it
        /// lies on one component only.
        /// </summary>
        public static PdfPantoneColor PANTONE670
        {
            get
            {
                // PANTONE677 uses the same 0.13 second entry and adds 0.02 in the first, so the
                // two colors differ only in that first value.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.00, 0.13, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE670 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE671
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.01, 0.20, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE671 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE670 through PANTONE674 keep the first entry small and let the second rise from
        /// 0.13 to 0.67.
        /// </summary>
        public static PdfPantoneColor PANTONE672
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.03, 0.34, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE672 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE673
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.06, 0.49, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE673 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE674
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.09, 0.67, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE674 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE675 and PANTONE676 both carry 1.00 in the second entry. The first entry (0.17
        /// against 0.06) and the fourth (0.03 against 0.22) tell them apart.
        /// </summary>
        public static PdfPantoneColor PANTONE675
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.17, 1.00, 0.00, 0.03 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE675 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE676
        {
            get
            {
                // If C0 is zero and the exponent is 1, a tint of 0.5 maps to 0.03, 0.5, 0, 0.11.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.06, 1.00, 0.00, 0.22 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE676 CV", TintTransform = function });
            }
        }

        public static PdfPantoneColor PANTONE677
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.02, 0.13, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE677 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// PANTONE677 through PANTONE679 form a short run with the fourth entry at 0.00 and the
        /// second rising from 0.13 to 0.27.
        /// </summary>
        public static PdfPantoneColor PANTONE678
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.03, 0.21, 0.00, 0.00 }
                };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE678 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// A new color added after PANTONE679 follows the same steps: a new function, a four-entry
        /// C1, a unique colorant name, and a new space and color built per read.
        /// </summary>
        public static PdfPantoneColor PANTONE679
        {
            get
            {
                // PANTONE679 ends the file with 0.05 and 0.27 as its only non-zero entries.
                PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true)
                {
                    C1 = new double[] { 0.05, 0.27, 0.00, 0.00 }
                };
                // The returned color owns this space and function. Because they are created in
                // this call, nothing else in this class holds a reference to them.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE679 CV", TintTransform = function });
            }
        }

        #endregion
    }
}
