/*
 * Provides named spot colors as static properties of the partial PdfPantoneColor class. Each
 * getter builds a separation color from a padded colorant name and a tint transform. Every getter
 * takes the same three steps: create a PdfExponentialFunction, assign its four-element C1 array,
 * and pass a new PdfSeparationColorSpace holding that function and the name to the PdfPantoneColor
 * constructor. Nothing is cached in a static field, so properties share no state and each read
 * builds new objects. The using directive brings PdfExponentialFunction into scope.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
        /// <summary>
        /// Reading PANTONE692 twice gives two distinct PdfPantoneColor objects, each with its own
        /// function and C1 array. A caller that changes one result's color space or array leaves
        /// later reads untouched. In the same way, ReferenceEquals on two reads is false, so code
        /// that matches colors by identity will not find a match.
        /// </summary>
        public static PdfPantoneColor PANTONE692
        {
            // The getter takes no input and has no branches, so it has no invalid-argument case.
            // Each call allocates at least the function, the C1 array, the color space and the
            // color, so callers reading it in a loop pay that cost on every pass.
            get
            {
                // A new function per read means no two colors, and no two reads of one color, hold
                // the same function object. The true argument is passed as written.
                var tintTransform = new PdfExponentialFunction(true);
                // A PDF exponential interpolation function computes C0 + x^N·(C1 − C0) for tint x.
                // At full tint, x = 1, the result equals C1 whatever N is: here 0,
                // 0.23000000417232513, 0.10000000149011612 and 0.019999999552965164. The array
                // length sets how many outputs the function yields. A separation's tint transform
                // must yield as many values as its alternate space has components.
                tintTransform.C1 = new double[] { 0d, 0.23000000417232513, 0.10000000149011612, 0.019999999552965164 };
                // The colorant name has four spaces before and after its text, and the string is
                // stored exactly as written. Any lookup or comparison by colorant name must
                // include that padding to match. The color space is built inline and handed
                // straight to the constructor, and the getter keeps no other reference to it.
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 692 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        /// <summary>
        /// Built the same way as PANTONE692. Only the C1 values and the number inside the colorant
        /// name change, and the property name's digits repeat that number, so the two must be kept
        /// in step when a block is copied for a new color.
        /// </summary>
        public static PdfPantoneColor PANTONE693
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // At full tint the outputs are 0, about 0.30, about 0.12 and about 0.06. Each
                // nonzero entry is larger than in PANTONE692; for example, the second rises from
                // 0.23 to 0.30.
                tintTransform.C1 = new double[] { 0d, 0.30000001192092896, 0.11999999731779099, 0.05999999865889549 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 693 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE694
        {
            get
            {
                // Each property creates its own function before setting C1. Assigning C1 on an
                // object shared between properties would change every color that held it, and this
                // per-call creation avoids that.
                var tintTransform = new PdfExponentialFunction(true);
                // The first entry is 0 here, as it is in every C1 array in this file. Only the
                // last three outputs carry a nonzero value at full tint.
                tintTransform.C1 = new double[] { 0d, 0.36000001430511475, 0.20999999344348907, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 694 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE695
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second entry is exactly 0.5. If a function were given N = 1 and C0 of all
                // zeros (neither is set here), tint 0.5 would give 0, 0.25, 0.14 and 0.1, which is
                // half of each C1 entry.
                tintTransform.C1 = new double[] { 0d, 0.5, 0.2800000011920929, 0.20000000298023224 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 695 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE696
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Across 692 to 697 the second entry climbs from 0.23 to 0.68 and the fourth from
                // 0.02 to 0.42. Each later number in that run has larger outputs at full tint than
                // the one before.
                tintTransform.C1 = new double[] { 0d, 0.6000000238418579, 0.36000001430511475, 0.3199999928474426 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 696 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE697
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The largest values of the 692–697 run: about 0.68, 0.47 and 0.42 after the
                // leading 0.
                tintTransform.C1 = new double[] { 0d, 0.6800000071525574, 0.4699999988079071, 0.41999998688697815 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 697 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        /// <summary>
        /// From here to PANTONE701 the pattern changes: the fourth C1 entry is 0, so at full tint
        /// the last output is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE698
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // At full tint this yields 0, about 0.16, about 0.08 and 0. The fourth entry is
                // written as 0d, an exact zero rather than a small fraction.
                tintTransform.C1 = new double[] { 0d, 0.1599999964237213, 0.07999999821186066, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 698 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE699
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The third entry, 0.10000000149011612, is the same literal used as the third
                // entry of PANTONE692. Only the second and fourth entries differ between the two.
                tintTransform.C1 = new double[] { 0d, 0.23999999463558197, 0.10000000149011612, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 699 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE700
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Within 698–701 the second entry rises 0.16, 0.24, 0.36, 0.45, and the third
                // rises 0.08, 0.10, 0.14, 0.20.
                tintTransform.C1 = new double[] { 0d, 0.36000001430511475, 0.14000000059604645, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 700 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE701
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Ends the run whose fourth entry is zero: the next property, PANTONE702, sets it
                // to about 0.05 again.
                tintTransform.C1 = new double[] { 0d, 0.44999998807907104, 0.20000000298023224, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 701 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE702
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The fourth entry is nonzero again, about 0.05. It grows to about 0.16 in
                // PANTONE703 and about 0.29 in PANTONE704.
                tintTransform.C1 = new double[] { 0d, 0.6899999976158142, 0.3400000035762787, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 702 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE703
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.8299999833106995, 0.5400000214576721, 0.1599999964237213 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 703 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE704
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // About 0.9 is the largest second entry of the 702–704 run. The third entry, about
                // 0.72, is also that run's largest.
                tintTransform.C1 = new double[] { 0d, 0.8999999761581421, 0.7200000286102295, 0.28999999165534973 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 704 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE705
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Starts another run whose fourth entry is 0, covering PANTONE705 through
                // PANTONE710. The second entry starts low here at about 0.09.
                tintTransform.C1 = new double[] { 0d, 0.09000000357627869, 0.05999999865889549, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 705 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE706
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.17000000178813934, 0.10000000149011612, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 706 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE707
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second entry, 0.30000001192092896, is the same literal as in PANTONE693. The
                // other entries differ, so the two colors resolve to different outputs at full
                // tint.
                tintTransform.C1 = new double[] { 0d, 0.30000001192092896, 0.14000000059604645, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 707 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE708
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.46000000834465027, 0.2199999988079071, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 708 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE709
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Within 705–710 the second entry goes 0.09, 0.17, 0.30, 0.46, 0.66, 0.79, and the
                // fourth stays at 0 throughout.
                tintTransform.C1 = new double[] { 0d, 0.6600000262260437, 0.3799999952316284, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 709 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE710
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.7900000214576721, 0.5799999833106995, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 710 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        /// <summary>
        /// Each getter is a separate property body with no shared helper, so a change to how the
        /// color is assembled must be repeated in every property to keep them alike.
        /// </summary>
        public static PdfPantoneColor PANTONE711
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second entry reaches 1d, the upper end of the values used here. Every C1
                // entry in this file lies between 0 and 1 inclusive.
                tintTransform.C1 = new double[] { 0d, 1d, 0.800000011920929, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 711 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE712
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // From PANTONE712 on, the third entry is larger than the second: about 0.31
                // against about 0.14 here.
                tintTransform.C1 = new double[] { 0d, 0.14000000059604645, 0.3100000023841858, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 712 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE713
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.1899999976158142, 0.4099999964237213, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 713 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE714
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Within 712–716 the third entry rises 0.31, 0.41, 0.55, 0.71, 0.91 while the
                // fourth stays 0.
                tintTransform.C1 = new double[] { 0d, 0.27000001072883606, 0.550000011920929, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 714 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE715
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.36000001430511475, 0.7099999785423279, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 715 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE716
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.44999998807907104, 0.9100000262260437, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 716 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE717
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The third entry reaches 1d. It also stays at 1 for PANTONE718 and again for
                // PANTONE724 and PANTONE725.
                tintTransform.C1 = new double[] { 0d, 0.5299999713897705, 1d, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 717 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE718
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Identical to PANTONE717 in its second and third entries apart from the second's
                // small rise from about 0.53 to 0.56. The fourth entry grows from about 0.02 to
                // about 0.08.
                tintTransform.C1 = new double[] { 0d, 0.5600000023841858, 1d, 0.07999999821186066 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 718 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE719
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The values drop back to a light start of another run: 0, 0.10000000149011612,
                // 0.25 and 0.
                tintTransform.C1 = new double[] { 0d, 0.10000000149011612, 0.25, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 719 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE720
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The fourth entry, about 0.01, is the smallest nonzero fourth value in this file.
                tintTransform.C1 = new double[] { 0d, 0.15000000596046448, 0.36000001430511475, 0.009999999776482582 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 720 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE721
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.23999999463558197, 0.5199999809265137, 0.029999999329447746 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 721 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE722
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.36000001430511475, 0.7599999904632568, 0.09000000357627869 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 722 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE723
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // In 719–725 the fourth entry climbs 0, 0.01, 0.03, 0.09, 0.17, 0.36, 0.48, so
                // each step ends at a higher full-tint output than the one before.
                tintTransform.C1 = new double[] { 0d, 0.4300000071525574, 0.9700000286102295, 0.17000000178813934 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 723 C    ",
                        TintTransform = tintTransform
                    });
            }
	}
	/// <summary>
	/// Same construction as every other property. Its body sits at a different indentation, which
	/// has no effect on how it compiles or behaves.
	/// </summary>
	public static PdfPantoneColor PANTONE724
	{
		get
		{
			var tintTransform = new PdfExponentialFunction(true);
			tintTransform.C1 = new double[] { 0d, 0.5099999904632568, 1d, 0.36000001430511475 };
			return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = "    PANTONE 724 C    ",
					TintTransform = tintTransform
				});
		}
	}
	public static PdfPantoneColor PANTONE725
	{
		get
		{
			var tintTransform = new PdfExponentialFunction(true);
			// The third entry stays at 1 while the fourth rises from about 0.36 in PANTONE724 to
			// about 0.48 here.
			tintTransform.C1 = new double[] { 0d, 0.5299999713897705, 1d, 0.47999998927116394 };
			return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = "    PANTONE 725 C    ",
					TintTransform = tintTransform
				});
		}
	}
        public static PdfPantoneColor PANTONE726
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Another light start: 0, about 0.08, about 0.23, about 0.02. The 726–732 run then
                // grows steadily in all three nonzero entries.
                tintTransform.C1 = new double[] { 0d, 0.07999999821186066, 0.23000000417232513, 0.019999999552965164 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 726 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE727
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.15000000596046448, 0.3400000035762787, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 727 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE728
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.20999999344348907, 0.47999998927116394, 0.10000000149011612 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 728 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE729
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Full-tint outputs are 0, 0.31, 0.62 and 0.18 (rounded), between PANTONE728's
                // 0.21, 0.48, 0.10 and PANTONE730's 0.38, 0.78, 0.29.
                tintTransform.C1 = new double[] { 0d, 0.3100000023841858, 0.6200000047683716, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 729 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE730
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.3799999952316284, 0.7799999713897705, 0.28999999165534973 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 730 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE731
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.5199999809265137, 1d, 0.5400000214576721 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 731 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE732
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // At about 0.64, the fourth entry here is the largest fourth value in this file.
                // The third entry is 1.
                tintTransform.C1 = new double[] { 0d, 0.550000011920929, 1d, 0.6399999856948853 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 732 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        /// <summary>
        /// Four-digit numbers use the same construction. The property name carries all four digits,
        /// and the colorant name holds the same four digits within the same padding.
        /// </summary>
        public static PdfPantoneColor PANTONE7401
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Full-tint outputs are 0, about 0.04, about 0.18 and 0. The second entry, about
                // 0.04, is the smallest second value in this file.
                tintTransform.C1 = new double[] { 0d, 0.03999999910593033, 0.18000000715255737, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7401 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7402
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.05999999865889549, 0.30000001192092896, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7402 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7403
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.10000000149011612, 0.5, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7403 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7404
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second entry, about 0.09, is lower than PANTONE7403's 0.1, so values do not
                // rise steadily with the number. Neighbouring colors cannot be derived from each
                // other by interpolation.
                tintTransform.C1 = new double[] { 0d, 0.09000000357627869, 0.7900000214576721, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7404 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7405
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.10000000149011612, 0.9900000095367432, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7405 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7406
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The third entry reaches 1d with the fourth at 0, giving 0, about 0.18, 1 and 0
                // at full tint.
                tintTransform.C1 = new double[] { 0d, 0.18000000715255737, 1d, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7406 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7407
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Unlike PANTONE7406 and PANTONE7408 on either side, this color has a nonzero
                // fourth entry, about 0.11.
                tintTransform.C1 = new double[] { 0d, 0.2199999988079071, 0.8500000238418579, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7407 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7408
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.25, 0.949999988079071, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7408 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7409
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // PANTONE7408 and PANTONE7409 share a third entry of about 0.95 and differ only in
                // the second, 0.25 against about 0.30.
                tintTransform.C1 = new double[] { 0d, 0.30000001192092896, 0.949999988079071, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7409 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7410
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second entry is the same as PANTONE7409's, about 0.30, but the third falls
                // from 0.95 to 0.55. Full-tint outputs are therefore not ordered by number in this
                // range.
                tintTransform.C1 = new double[] { 0d, 0.30000001192092896, 0.550000011920929, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7410 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7411
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.3499999940395355, 0.6899999976158142, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7411 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7412
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.41999998688697815, 1d, 0.07000000029802322 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7412 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7413
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The fourth entry, about 0.04, is smaller than PANTONE7412's 0.07 even though the
                // second entry is larger, 0.53 against 0.42.
                tintTransform.C1 = new double[] { 0d, 0.5299999713897705, 1d, 0.03999999910593033 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7413 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7414
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.46000000834465027, 1d, 0.10999999940395355 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7414 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7415
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second entry exceeds the third again, about 0.18 against 0.15, reversing the
                // pattern of the 7401–7414 group.
                tintTransform.C1 = new double[] { 0d, 0.18000000715255737, 0.15000000596046448, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7415 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7416
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The second and third entries share the literal 0.6000000238418579, so both
                // outputs reach the same value at full tint.
                tintTransform.C1 = new double[] { 0d, 0.6000000238418579, 0.6000000238418579, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7416 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7417
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Both middle entries are exactly 0.75, and the fourth is 0.
                tintTransform.C1 = new double[] { 0d, 0.75, 0.75, 0d };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7417 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7418
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0d, 0.699999988079071, 0.6000000238418579, 0.05000000074505806 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7418 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
        public static PdfPantoneColor PANTONE7419
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // At full tint this gives 0, about 0.60, about 0.45 and about 0.18. As in
                // PANTONE7418, the second entry is larger than the third and the fourth is
                // nonzero.
                tintTransform.C1 = new double[] { 0d, 0.6000000238418579, 0.44999998807907104, 0.18000000715255737 };
                return new PdfPantoneColor(new PdfSeparationColorSpace
                    {
                        Colorant = "    PANTONE 7419 C    ",
                        TintTransform = tintTransform
                    });
            }
        }
    }
}
