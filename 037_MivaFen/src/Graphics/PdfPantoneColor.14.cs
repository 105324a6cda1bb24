/*
 * Exposes a run of named spot colors as static read-only properties, each built on demand by the
 * same three-step recipe. A getter creates an exponential PDF function and sets its C1 array to
 * four output values. It then wraps that function as the tint transform of a new separation color
 * space, whose colorant comes from MemoryInfo.BatchBuildMethod with an integer specific to that
 * property, and hands the space to the PdfPantoneColor constructor. Nothing is cached, so every
 * read builds a fresh function, color space and color, and two reads of one property give
 * different objects. The getters share no state and can be read in any order.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// No backing field stands behind this property, so every read allocates a new function, a
        /// new color space and a new color, and reference comparison between two reads is always
        /// false.
        /// </summary>
        public static PdfPantoneColor PANTONE7481
        {
            get
            {
                // The true argument is passed unchanged to the PdfExponentialFunction constructor,
                // and every getter in this class passes the same value.
                var func = new PdfExponentialFunction(true);
                // By the PDF exponential function formula C0 + x^N × (C1 − C0), a full tint x = 1
                // yields C1 whatever C0 and N are, so this color maps to 0.6000000238418579, 0,
                // 0.550000011920929, 0 at full tint. The long decimals are the exact double values
                // of single-precision numbers such as 0.6 and 0.55, so writing 0.6 as a double
                // literal would give a slightly different value.
                func.C1 = new double[] { 0.6000000238418579, 0, 0.550000011920929, 0 };

                // The object initializer assigns Colorant and TintTransform after the color space
                // constructor has run. The space holds the func built above, whose C1 was set
                // first, and the getter never touches func again.
                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66338),
                    TintTransform = func
                };

                // The separation space is the only input this getter gives the PdfPantoneColor
                // constructor. The tint function and the colorant both reach the color only
                // through that space.
                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Same recipe as PANTONE7481. Only the C1 array and the BatchBuildMethod argument differ,
        /// and the argument is 29 higher than the previous one (66367 against 66338).
        /// </summary>
        public static PdfPantoneColor PANTONE7482
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.800000011920929, 0, 0.75, 0. The value 0.75 has an
                // exact single-precision form, so it carries no long decimal tail.
                func.C1 = new double[] { 0.800000011920929, 0, 0.75, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66367),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// This is the first property in the run whose fourth C1 entry is nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE7483
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.8500000238418579, 0, 1, 0.550000011920929, so the
                // third output reaches its maximum of 1.
                func.C1 = new double[] { 0.8500000238418579, 0, 1, 0.550000011920929 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66396),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// The BatchBuildMethod argument keeps the same step of 29, here 66425.
        /// </summary>
        public static PdfPantoneColor PANTONE7484
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 1, 0, 0.8500000238418579, 0.5. The values 1 and 0.5 are
                // exact in single precision, so only the third entry shows a tail.
                func.C1 = new double[] { 1, 0, 0.8500000238418579, 0.5 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66425),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// This is one of the lightest entries in the run, and its four C1 values are all 0.1 or
        /// less.
        /// </summary>
        public static PdfPantoneColor PANTONE7485
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.05999999865889549, 0, 0.10000000149011612, 0. These
                // are the single-precision forms of 0.06 and 0.1.
                func.C1 = new double[] { 0.05999999865889549, 0, 0.10000000149011612, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66454),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// The same recipe runs on from PANTONE7485 with larger C1 values.
        /// </summary>
        public static PdfPantoneColor PANTONE7486
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.20000000298023224, 0, 0.30000001192092896, 0, which
                // is the single-precision 0.2 and 0.3.
                func.C1 = new double[] { 0.20000000298023224, 0, 0.30000001192092896, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66483),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// The BatchBuildMethod argument here is 66512, which is 29 above the one for PANTONE7486.
        /// </summary>
        public static PdfPantoneColor PANTONE7487
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.30000001192092896, 0, 0.44999998807907104, 0.
                // Single-precision 0.45 rounds below 0.45, unlike 0.3, which rounds above.
                func.C1 = new double[] { 0.30000001192092896, 0, 0.44999998807907104, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66512),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7488
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.4300000071525574, 0, 0.6000000238418579, 0, and the
                // fourth output stays at zero.
                func.C1 = new double[] { 0.4300000071525574, 0, 0.6000000238418579, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66541),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// From this property on, several entries also give the fourth output a nonzero value.
        /// </summary>
        public static PdfPantoneColor PANTONE7489
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.6000000238418579, 0, 0.800000011920929,
                // 0.07000000029802322, so the fourth output is small but nonzero.
                func.C1 = new double[] { 0.6000000238418579, 0, 0.800000011920929, 0.07000000029802322 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66570),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7490
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.44999998807907104, 0, 0.800000011920929,
                // 0.3499999940395355.
                func.C1 = new double[] { 0.44999998807907104, 0, 0.800000011920929, 0.3499999940395355 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66599),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7491
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.3199999928474426, 0, 1, 0.4000000059604645, so the
                // third output is at its maximum.
                func.C1 = new double[] { 0.3199999928474426, 0, 1, 0.4000000059604645 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66628),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7492
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.11999999731779099, 0, 0.5, 0.07000000029802322.
                func.C1 = new double[] { 0.11999999731779099, 0, 0.5, 0.07000000029802322 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66657),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7493
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.14000000059604645, 0, 0.36000001430511475,
                // 0.10000000149011612.
                func.C1 = new double[] { 0.14000000059604645, 0, 0.36000001430511475, 0.10000000149011612 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66686),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7494
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.25, 0, 0.4000000059604645, 0.15000000596046448. The
                // value 0.25 is exact in single precision.
                func.C1 = new double[] { 0.25, 0, 0.4000000059604645, 0.15000000596046448 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66715),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7495
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.25, 0, 0.800000011920929, 0.30000001192092896.
                func.C1 = new double[] { 0.25, 0, 0.800000011920929, 0.30000001192092896 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66744),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7496
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.4000000059604645, 0, 1, 0.3799999952316284.
                func.C1 = new double[] { 0.4000000059604645, 0, 1, 0.3799999952316284 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66773),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// This is the only property from PANTONE7481 to PANTONE7498 whose second C1 entry is
        /// nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE7497
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.4000000059604645, 0.30000001192092896,
                // 0.699999988079071, 0.25, so all four outputs are nonzero.
                func.C1 = new double[] { 0.4000000059604645, 0.30000001192092896, 0.699999988079071, 0.25 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66802),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7498
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.25, 0, 1, 0.800000011920929, which is the largest
                // fourth output so far in the run.
                func.C1 = new double[] { 0.25, 0, 1, 0.800000011920929 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66831),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// From here to PANTONE7536 the first C1 entry is zero in every property except
        /// PANTONE7519. The second entry carries a value instead.
        /// </summary>
        public static PdfPantoneColor PANTONE7499
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.019999999552965164, 0.15000000596046448, 0.
                func.C1 = new double[] { 0, 0.019999999552965164, 0.15000000596046448, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66860),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7500
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // The only difference from PANTONE7499 is the fourth output, 0.029999999329447746,
                // which is the single-precision 0.03.
                func.C1 = new double[] { 0, 0.019999999552965164, 0.15000000596046448, 0.029999999329447746 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66889),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7501
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.03999999910593033, 0.20000000298023224,
                // 0.05999999865889549.
                func.C1 = new double[] { 0, 0.03999999910593033, 0.20000000298023224, 0.05999999865889549 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66918),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7502
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.07999999821186066, 0.3499999940395355,
                // 0.10000000149011612.
                func.C1 = new double[] { 0, 0.07999999821186066, 0.3499999940395355, 0.10000000149011612 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66947),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7503
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.11999999731779099, 0.3499999940395355, 0.25.
                func.C1 = new double[] { 0, 0.11999999731779099, 0.3499999940395355, 0.25 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(66976),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7504
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.25, 0.44999998807907104, 0.4000000059604645.
                func.C1 = new double[] { 0, 0.25, 0.44999998807907104, 0.4000000059604645 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67005),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7505
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.30000001192092896, 0.699999988079071,
                // 0.550000011920929.
                func.C1 = new double[] { 0, 0.30000001192092896, 0.699999988079071, 0.550000011920929 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67034),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7506
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.05000000074505806, 0.15000000596046448, 0, so only
                // the middle two outputs are nonzero.
                func.C1 = new double[] { 0, 0.05000000074505806, 0.15000000596046448, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67063),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7507
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.10000000149011612, 0.30000001192092896, 0.
                func.C1 = new double[] { 0, 0.10000000149011612, 0.30000001192092896, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67092),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7508
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.15000000596046448, 0.4000000059604645,
                // 0.03999999910593033.
                func.C1 = new double[] { 0, 0.15000000596046448, 0.4000000059604645, 0.03999999910593033 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67121),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7509
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.20000000298023224, 0.5, 0.05000000074505806.
                func.C1 = new double[] { 0, 0.20000000298023224, 0.5, 0.05000000074505806 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67150),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7510
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.30000001192092896, 0.7200000286102295,
                // 0.10999999940395355.
                func.C1 = new double[] { 0, 0.30000001192092896, 0.7200000286102295, 0.10999999940395355 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67179),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7511
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.44999998807907104, 1, 0.25. Two of its four
                // entries, 1 and 0.25, are exact in single precision.
                func.C1 = new double[] { 0, 0.44999998807907104, 1, 0.25 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67208),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7512
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.46000000834465027, 1, 0.33000001311302185.
                func.C1 = new double[] { 0, 0.46000000834465027, 1, 0.33000001311302185 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67237),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7513
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.18000000715255737, 0.2800000011920929,
                // 0.029999999329447746.
                func.C1 = new double[] { 0, 0.18000000715255737, 0.2800000011920929, 0.029999999329447746 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67266),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7514
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.23999999463558197, 0.3799999952316284,
                // 0.05000000074505806.
                func.C1 = new double[] { 0, 0.23999999463558197, 0.3799999952316284, 0.05000000074505806 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67295),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7515
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.3499999940395355, 0.5, 0.11999999731779099.
                func.C1 = new double[] { 0, 0.3499999940395355, 0.5, 0.11999999731779099 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67324),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7516
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.5199999809265137, 1, 0.3499999940395355.
                func.C1 = new double[] { 0, 0.5199999809265137, 1, 0.3499999940395355 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67353),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7517
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.6000000238418579, 1, 0.4399999976158142.
                func.C1 = new double[] { 0, 0.6000000238418579, 1, 0.4399999976158142 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67382),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7518
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.4000000059604645, 0.550000011920929,
                // 0.6000000238418579, so the fourth output is the largest of the four.
                func.C1 = new double[] { 0, 0.4000000059604645, 0.550000011920929, 0.6000000238418579 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67411),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// Within the stretch from PANTONE7499 to PANTONE7536, this is the only property with a
        /// nonzero first C1 entry.
        /// </summary>
        public static PdfPantoneColor PANTONE7519
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.5, 0.6000000238418579, 1, 0.47999998927116394, so all
                // four outputs are nonzero.
                func.C1 = new double[] { 0.5, 0.6000000238418579, 1, 0.47999998927116394 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67440),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7520
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.1599999964237213, 0.1899999976158142, 0, so the
                // first and last outputs stay at zero.
                func.C1 = new double[] { 0, 0.1599999964237213, 0.1899999976158142, 0 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67469),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7521
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.25, 0.20000000298023224, 0.10000000149011612. Here
                // the second output is larger than the third.
                func.C1 = new double[] { 0, 0.25, 0.20000000298023224, 0.10000000149011612 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67498),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7522
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.4000000059604645, 0.30000001192092896,
                // 0.1599999964237213.
                func.C1 = new double[] { 0, 0.4000000059604645, 0.30000001192092896, 0.1599999964237213 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67527),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7523
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.4000000059604645, 0.3499999940395355,
                // 0.20000000298023224.
                func.C1 = new double[] { 0, 0.4000000059604645, 0.3499999940395355, 0.20000000298023224 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67556),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7524
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.550000011920929, 0.6000000238418579,
                // 0.27000001072883606.
                func.C1 = new double[] { 0, 0.550000011920929, 0.6000000238418579, 0.27000001072883606 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67585),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7525
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.44999998807907104, 0.5, 0.30000001192092896.
                func.C1 = new double[] { 0, 0.44999998807907104, 0.5, 0.30000001192092896 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67614),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7526
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.6499999761581421, 1, 0.3499999940395355.
                func.C1 = new double[] { 0, 0.6499999761581421, 1, 0.3499999940395355 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67643),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7527
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.019999999552965164, 0.05999999865889549,
                // 0.07000000029802322, which are all small values.
                func.C1 = new double[] { 0, 0.019999999552965164, 0.05999999865889549, 0.07000000029802322 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67672),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7528
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.029999999329447746, 0.10000000149011612,
                // 0.10000000149011612, with equal third and fourth outputs.
                func.C1 = new double[] { 0, 0.029999999329447746, 0.10000000149011612, 0.10000000149011612 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67701),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7529
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.03999999910593033, 0.11999999731779099,
                // 0.17000000178813934.
                func.C1 = new double[] { 0, 0.03999999910593033, 0.11999999731779099, 0.17000000178813934 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67730),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7530
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.07999999821186066, 0.20999999344348907,
                // 0.3199999928474426.
                func.C1 = new double[] { 0, 0.07999999821186066, 0.20999999344348907, 0.3199999928474426 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67759),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7531
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.10000000149011612, 0.27000001072883606, 0.5.
                func.C1 = new double[] { 0, 0.10000000149011612, 0.27000001072883606, 0.5 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67788),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7532
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.17000000178813934, 0.5, 0.6499999761581421.
                func.C1 = new double[] { 0, 0.17000000178813934, 0.5, 0.6499999761581421 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67817),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7533
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.2199999988079071, 0.8500000238418579,
                // 0.8500000238418579, again with equal third and fourth outputs.
                func.C1 = new double[] { 0, 0.2199999988079071, 0.8500000238418579, 0.8500000238418579 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67846),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7534
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.019999999552965164, 0.07999999821186066,
                // 0.10000000149011612.
                func.C1 = new double[] { 0, 0.019999999552965164, 0.07999999821186066, 0.10000000149011612 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67875),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7535
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.029999999329447746, 0.15000000596046448,
                // 0.20000000298023224.
                func.C1 = new double[] { 0, 0.029999999329447746, 0.15000000596046448, 0.20000000298023224 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67904),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7536
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0, 0.03999999910593033, 0.2199999988079071,
                // 0.3199999928474426.
                func.C1 = new double[] { 0, 0.03999999910593033, 0.2199999988079071, 0.3199999928474426 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67933),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// From here to PANTONE7539 the pattern flips back: the first C1 entry is nonzero and the
        /// second is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE7537
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.029999999329447746, 0, 0.10000000149011612,
                // 0.20000000298023224.
                func.C1 = new double[] { 0.029999999329447746, 0, 0.10000000149011612, 0.20000000298023224 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67962),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7538
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.09000000357627869, 0, 0.12999999523162842,
                // 0.30000001192092896.
                func.C1 = new double[] { 0.09000000357627869, 0, 0.12999999523162842, 0.30000001192092896 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(67991),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        public static PdfPantoneColor PANTONE7539
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // At full tint this yields 0.019999999552965164, 0, 0.09000000357627869,
                // 0.36000001430511475.
                func.C1 = new double[] { 0.019999999552965164, 0, 0.09000000357627869, 0.36000001430511475 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(68020),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }

        /// <summary>
        /// This is the last property in the run, and its BatchBuildMethod argument of 68049 is 59
        /// steps of 29 above the 66338 used by PANTONE7481.
        /// </summary>
        public static PdfPantoneColor PANTONE7540
        {
            get
            {
                var func = new PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, so at full tint this yields 0, 0, 0,
                // 0.7200000286102295, and the first three outputs stay at zero at every tint.
                func.C1 = new double[] { 0, 0, 0, 0.7200000286102295 };

                var colorSpace = new PdfSeparationColorSpace
                {
                    Colorant = MemoryInfo.BatchBuildMethod(68049),
                    TintTransform = func
                };

                return new PdfPantoneColor(colorSpace);
            }
        }
    }
}
