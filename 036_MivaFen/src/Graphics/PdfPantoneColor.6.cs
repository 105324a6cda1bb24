/*
 * Provides a fixed set of named spot colors as static properties of the partial PdfPantoneColor
 * class, and builds each color from scratch on every read. Each getter follows the same steps. It
 * creates a PdfExponentialFunction with the argument true and stores four numbers in its C1 array.
 * It then uses that function as the TintTransform of a new PdfSeparationColorSpace with a fixed
 * Colorant string, and passes that space to the PdfPantoneColor constructor. The getters share no
 * state and cache nothing, so they can be read in any order. The properties cover every number
 * from 645 to 705 with no gaps.
 */
using System.Drawing;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
        /// <summary>
        /// Each read returns a newly constructed object, so reading PANTONE645 twice gives two
        /// distinct references. Each of the two has its own separation color space, function and C1
        /// array, and Object.ReferenceEquals on the two results is false.
        /// </summary>
        public static PdfPantoneColor PANTONE645
        {
            // Each read allocates a function, a four-element array, a color space and a color. A
            // caller that needs this color many times, for example inside a loop, can read it once
            // and keep the result.
            get
            {
                // Every getter passes true to this constructor. If one getter alone were changed
                // to pass false, its function would be built differently from all the others, even
                // with the same C1 values.
                var tintTransform = new PdfExponentialFunction(true);
                // C1 holds four output values. Under the PDF Type 2 exponential formula y = C0 +
                // x^N × (C1 − C0), a full tint x = 1 gives exactly C1 whatever C0 and N are, which
                // here is 0.55, 0.24, 0, 0.09. The long decimals are the exact double values of
                // single-precision floats, so 0.550000011920929 is what float 0.55 becomes when
                // widened to double.
                tintTransform.C1 = new double[] { 0.550000011920929, 0.23999999463558197, 0, 0.09000000357627869 };
                // The Colorant string is the name stored on the separation space, and it is
                // separate from the property name. Renaming the property leaves the stored name
                // alone, and editing the string changes the stored name without affecting callers.
                // The object initializer sets both Colorant and TintTransform before the space is
                // passed to the constructor.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 645 C", TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Same steps as PANTONE645, with only the Colorant and the numbers changed. Every nonzero
        /// value is higher than in 645: 0.65 against 0.55, 0.30 against 0.24, and 0.11 against
        /// 0.09. The third value stays 0.
        /// </summary>
        public static PdfPantoneColor PANTONE646
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6499999761581421, 0.30000001192092896, 0, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 646 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE647
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The first entry is the integer literal 1, which converts to exactly 1.0. It
                // therefore has none of the float rounding tail that the other entries carry.
                tintTransform.C1 = new double[] { 1, 0.5600000023841858, 0, 0.23000000417232513 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 647 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE648
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The literal 0.5199999809265137 (float 0.52) also ends PANTONE655, and
                // 0.6200000047683716 (float 0.62) is also the second value of PANTONE653.
                // Searching the file for one number therefore finds more than one color.
                tintTransform.C1 = new double[] { 1, 0.6200000047683716, 0, 0.5199999809265137 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 648 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE649
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // At full tint this gives 0.1, 0.04, 0, 0.01. If C0 were all zeros and N were 1, a
                // half tint would give half of each value: 0.05, 0.02, 0, 0.005.
                tintTransform.C1 = new double[] { 0.10000000149011612, 0.03999999910593033, 0, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 649 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE650
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // From PANTONE650 to PANTONE652 each of the three nonzero values rises step by
                // step. The first goes 0.24, 0.38, 0.5; the second 0.09, 0.18, 0.25; and the last
                // 0.02, 0.06, 0.1.
                tintTransform.C1 = new double[] { 0.23999999463558197, 0.09000000357627869, 0, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 650 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE651
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3799999952316284, 0.18000000715255737, 0, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 651 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE652
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 0.5 and 0.25 are exact in both float and double, so they carry no rounding tail.
                // In contrast, 0.10000000149011612 beside them is float 0.1 widened.
                tintTransform.C1 = new double[] { 0.5, 0.25, 0, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 652 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE653
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Shares its first value 1 and its second value 0.6200000047683716 with
                // PANTONE648. The two colors differ only in the last value: 0.2 here against 0.52
                // there.
                tintTransform.C1 = new double[] { 1, 0.6200000047683716, 0, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 653 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE654
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.6700000166893005, 0, 0.3799999952316284 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 654 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE655
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.6800000071525574, 0, 0.5199999809265137 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 655 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE656
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE656 to PANTONE660 end with 0, so at full tint only the first two outputs
                // are nonzero. PANTONE661 brings back a nonzero last value of 0.09.
                tintTransform.C1 = new double[] { 0.14000000059604645, 0.029999999329447746, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 656 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE657
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.23999999463558197, 0.07000000029802322, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 657 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE658
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.30000001192092896, 0.15000000596046448, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 658 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE659
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.550000011920929, 0.30000001192092896, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 659 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE660
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.8999999761581421, 0.5699999928474426, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 660 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE661
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.6899999976158142, 0, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 661 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE662
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 1, 0.7099999785423279, 0, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 662 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE663
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // In PANTONE663 to PANTONE668 the first two values stay within 0.03 of each other.
                // For example, 0.07 and 0.06 here, and 0.65 and 0.64 in PANTONE668. The first
                // value is always the larger of the two.
                tintTransform.C1 = new double[] { 0.07000000029802322, 0.05999999865889549, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 663 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE664
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.10999999940395355, 0.09000000357627869, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 664 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE665
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.20000000298023224, 0.17000000178813934, 0, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 665 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE666
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.3100000023841858, 0.30000001192092896, 0, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 666 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE667
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5199999809265137, 0.49000000953674316, 0, 0.14000000059604645 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 667 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE668
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.6499999761581421, 0.6399999856948853, 0, 0.30000001192092896 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 668 C", TintTransform = tintTransform });
            }
        }
        public static PdfPantoneColor PANTONE669
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Here the second value, 0.78, is larger than the first, 0.76. In every color from
                // PANTONE645 to PANTONE668 the first value is the larger one.
                tintTransform.C1 = new double[] { 0.7599999904632568, 0.7799999713897705, 0, 0.4699999988079071 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 669 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE670
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // A 0 is written as an integer literal and converts to exactly 0.0. From
                // PANTONE670 to PANTONE690 the second value is larger than the first in every
                // color, for example 0.13 against 0 here.
                tintTransform.C1 = new double[] { 0, 0.12999999523162842, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 670 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE671
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.009999999776482582, 0.20000000298023224, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 671 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE672
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.029999999329447746, 0.3400000035762787, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 672 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE673
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05999999865889549, 0.49000000953674316, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 673 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE674
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.09000000357627869, 0.6700000166893005, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 674 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE675
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Here the exact value 1 is in the second position, where the earlier colors had
                // it in the first. PANTONE676 and PANTONE683 also have 1 in the second position.
                tintTransform.C1 = new double[] { 0.17000000178813934, 1, 0, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 675 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE676
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05999999865889549, 1, 0, 0.2199999988079071 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 676 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE677
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.019999999552965164, 0.12999999523162842, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 677 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE678
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.029999999329447746, 0.20999999344348907, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 678 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE679
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05000000074505806, 0.27000001072883606, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 679 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE680
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.10000000149011612, 0.4300000071525574, 0, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 680 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE681
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.20999999344348907, 0.6100000143051147, 0, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 681 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE682
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.25, 0.7900000214576721, 0, 0.11999999731779099 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 682 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE683
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.10999999940395355, 1, 0, 0.4300000071525574 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 683 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE684
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The first value is 0 here and in PANTONE685, PANTONE686 and PANTONE690.
                // PANTONE687 to PANTONE689 have small nonzero first values (0.02, 0.05 and 0.07).
                tintTransform.C1 = new double[] { 0, 0.17000000178813934, 0, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 684 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE685
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.25, 0, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 685 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE686
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.30000001192092896, 0, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 686 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE687
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.019999999552965164, 0.4399999976158142, 0, 0.11999999731779099 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 687 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE688
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05000000074505806, 0.5699999928474426, 0, 0.1899999976158142 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 688 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE689
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.07000000029802322, 0.7699999809265137, 0, 0.3400000035762787 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 689 C", TintTransform = tintTransform });
            }
        }
        public static PdfPantoneColor PANTONE690
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The last color whose third value is 0. Its full-tint output is 0, 0.97, 0, 0.59.
                tintTransform.C1 = new double[] { 0, 0.9700000286102295, 0, 0.5899999737739563 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 690 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE691
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // From PANTONE691 to PANTONE705 the first value is 0 and the third is nonzero in
                // every color. Every color from PANTONE645 to PANTONE690 has 0 in the third
                // position, so the nonzero position moves here.
                tintTransform.C1 = new double[] { 0, 0.15000000596046448, 0.07999999821186066, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 691 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE692
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.23000000417232513, 0.10000000149011612, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 692 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE693
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // From PANTONE691 to PANTONE697 the second, third and fourth values all rise at
                // each step. For example, the third goes 0.08, 0.1, 0.12, 0.21, 0.28, 0.36, 0.47.
                tintTransform.C1 = new double[] { 0, 0.30000001192092896, 0.11999999731779099, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 693 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE694
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.36000001430511475, 0.20999999344348907, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 694 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE695
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.5, 0.2800000011920929, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 695 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE696
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.6000000238418579, 0.36000001430511475, 0.3199999928474426 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 696 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE697
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.6800000071525574, 0.4699999988079071, 0.41999998688697815 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 697 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE698
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE698 to PANTONE701 end with 0, so at full tint only the second and third
                // outputs are nonzero. PANTONE702 brings back a nonzero last value of 0.05.
                tintTransform.C1 = new double[] { 0, 0.1599999964237213, 0.07999999821186066, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 698 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE699
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.23999999463558197, 0.10000000149011612, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 699 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE700
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.36000001430511475, 0.14000000059604645, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 700 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE701
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.44999998807907104, 0.20000000298023224, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 701 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE702
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.6899999976158142, 0.3400000035762787, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 702 C", TintTransform = tintTransform });
            }
        }
        public static PdfPantoneColor PANTONE703
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // At full tint this gives 0, 0.83, 0.54, 0.16. Each value is larger than the
                // matching value of PANTONE702 (0, 0.69, 0.34, 0.05).
                tintTransform.C1 = new double[] { 0, 0.8299999833106995, 0.5400000214576721, 0.1599999964237213 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 703 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE704
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.8999999761581421, 0.7200000286102295, 0.28999999165534973 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 704 C", TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE705
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Adding a color after this one means repeating the same three steps with a new
                // property name, its own four C1 values in the same order, and a matching Colorant
                // string. A C1 array of a different length would not match the four outputs every
                // other getter produces.
                tintTransform.C1 = new double[] { 0, 0.09000000357627869, 0.05999999865889549, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 705 C", TintTransform = tintTransform });
            }
        }
    }
}
