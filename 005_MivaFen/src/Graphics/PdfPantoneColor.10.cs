/*
 * Supplies ready-made PdfPantoneColor values as static properties. Each one wraps a
 * PdfSeparationColorSpace whose Colorant is the result of SelectionResolver.NavigateProcess called
 * with that property's own numeric argument, and whose TintTransform is a PdfExponentialFunction
 * holding a four-value C1 array. The properties are expression-bodied, so every read runs the
 * whole initializer again and makes a new color, color space, function and array, plus a new
 * NavigateProcess call. Reads share no state and need no order. Changing C1 or Colorant on one
 * returned instance leaves later reads untouched.
 */
namespace MivaFen.Graphics {
    public partial class PdfPantoneColor : PdfSeparationColor {
        /// <summary>
        /// All blocks follow this three-part pattern. To add an entry, copy one block and change
        /// both the NavigateProcess argument and the C1 array. Each argument in this file is
        /// distinct, and reusing one would make two properties issue the identical Colorant call.
        /// </summary>
        public static PdfPantoneColor PANTONE508 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53186),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The PDF exponential function gives out = C0 + t^N·(C1 − C0) for each
                            // component, so C1 is the output at tint t = 1. These literals are
                            // single-precision values widened to double, which is why 0.04 reads
                            // as 0.03999999910593033. Comparing against these arrays needs the
                            // exact digits or a tolerance.
                            C1 =  new double[] { 0.03999999910593033, 0.3400000035762787, 0.10999999940395355, 0.0 }
                        }
        });
        /// <summary>
        /// Each read allocates afresh. A caller that draws with this color many times can keep one
        /// instance rather than re-read the property. The only outside input the initializer
        /// depends on is the NavigateProcess call.
        /// </summary>
        public static PdfPantoneColor PANTONE509 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53213),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // Only the second and third outputs are non-zero (0.24 and 0.07 after
                            // widening). At t = 1 the first and fourth components stay at whatever
                            // C0 gives.
                            C1 =  new double[] { 0.0, 0.23999999463558197, 0.07000000029802322, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE510 continues the 508–510 run: the second value falls 0.34, 0.24, 0.17, and the
        /// fourth stays 0.0 across all three.
        /// </summary>
        public static PdfPantoneColor PANTONE510 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53240),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.17000000178813934 and 0.05999999865889549 are the widened forms of
                            // 0.17 and 0.06. Keep them as written so output matches the other
                            // blocks that use the same digits.
                            C1 =  new double[] { 0.0, 0.17000000178813934, 0.05999999865889549, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE511 opens the 511–517 run, in which the first C1 value falls from 0.60 to 0.0
        /// step by step. Every value in every array here stays inside [0, 1].
        /// </summary>
        public static PdfPantoneColor PANTONE511 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53267),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // Here the fourth output, 0.30, is non-zero, unlike in 508–510. The
                            // second output is 1.0, exact in double, so it carries no widening
                            // digits.
                            C1 =  new double[] { 0.6000000238418579, 1.0, 0.44999998807907104, 0.30000001192092896 }
                        }
        });
        /// <summary>
        /// As with every property, reading PANTONE512 twice yields two separate objects. Reference
        /// equality between two reads is false even though their contents match.
        /// </summary>
        public static PdfPantoneColor PANTONE512 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53294),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.5 and 1.0 are exact in binary, while 0.15 and 0.10 carry float
                            // widening digits. This is how exact and widened literals can sit in
                            // one array.
                            C1 =  new double[] { 0.5, 1.0, 0.15000000596046448, 0.10000000149011612 }
                        }
        });
        /// <summary>
        /// From PANTONE513 through 517 the third and fourth C1 values are both 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE513 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53321),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // Trace for t = 1: the outputs are 0.44, 0.83, 0.0, 0.0 as widened
                            // doubles. This is the last of the 511–517 run whose first value is
                            // above 0.4.
                            C1 =  new double[] { 0.4399999976158142, 0.8299999833106995, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE514 keeps the two-non-zero shape of 513 with smaller values, 0.15 and 0.5.
        /// </summary>
        public static PdfPantoneColor PANTONE514 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53348),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The second output is 0.5, exact in double. Only the first value,
                            // 0.15, shows widening digits.
                            C1 =  new double[] { 0.15000000596046448, 0.5, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE515 and the two properties after it differ from 514 only in the first two C1
        /// values. Colorant and the function setup stay the same in shape.
        /// </summary>
        public static PdfPantoneColor PANTONE515 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53375),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.07 and 0.38 after widening; the first value keeps shrinking along
                            // the run.
                            C1 =  new double[] { 0.07000000029802322, 0.3799999952316284, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// Like every entry, PANTONE516 calls NavigateProcess on each read. Any cost or side effect
        /// of that call repeats per access.
        /// </summary>
        public static PdfPantoneColor PANTONE516 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53402),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.03 and 0.27 after widening, still with the third and fourth
                            // outputs at zero.
                            C1 =  new double[] { 0.029999999329447746, 0.27000001072883606, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE517 closes the 511–517 run.
        /// </summary>
        public static PdfPantoneColor PANTONE517 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53429),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // Only the second output is non-zero, 0.18 after widening. At t = 1
                            // the other three come solely from C0.
                            C1 =  new double[] { 0.0, 0.18000000715255737, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// Properties are not in numeric order: the four-digit 5115–5175 run sits between 517 and
        /// 518. Look a color up by name, not by position in the file.
        /// </summary>
        public static PdfPantoneColor PANTONE5115 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53456),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.75 is exact in double; 0.70 and 0.15 are widened float values. All
                            // four outputs are non-zero.
                            C1 =  new double[] { 0.75, 1.0, 0.699999988079071, 0.15000000596046448 }
                        }
        });
        /// <summary>
        /// PANTONE5125 uses the same pattern as its neighbours. Only the argument and C1 values set
        /// it apart.
        /// </summary>
        public static PdfPantoneColor PANTONE5125 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53485),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The fourth output drops to 0.0 here and stays zero through 5175.
                            C1 =  new double[] { 0.6499999761581421, 0.8600000143051147, 0.49000000953674316, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5135 continues the 5115–5175 run, whose second value falls 1.0, 0.86, 0.64, 0.44,
        /// 0.29, 0.17, 0.10.
        /// </summary>
        public static PdfPantoneColor PANTONE5135 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53514),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.47, 0.64, 0.28, 0.0 after widening.
                            C1 =  new double[] { 0.4699999988079071, 0.6399999856948853, 0.2800000011920929, 0.0 }
                        }
        });
        /// <summary>
        /// A returned PdfPantoneColor can be changed by the caller without affecting this property.
        /// The next read rebuilds everything from these literals.
        /// </summary>
        public static PdfPantoneColor PANTONE5145 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53543),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.30, 0.44, 0.13, 0.0 after widening; the first three components all
                            // shrink from 5135 to 5145.
                            C1 =  new double[] { 0.30000001192092896, 0.4399999976158142, 0.12999999523162842, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5155 is the third-last step of the run.
        /// </summary>
        public static PdfPantoneColor PANTONE5155 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53572),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.17, 0.29, 0.08, 0.0 after widening.
                            C1 =  new double[] { 0.17000000178813934, 0.28999999165534973, 0.07999999821186066, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5165 follows the same construction. Nothing here caches the NavigateProcess
        /// result between reads.
        /// </summary>
        public static PdfPantoneColor PANTONE5165 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53601),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.08, 0.17, 0.05, 0.0 after widening.
                            C1 =  new double[] { 0.07999999821186066, 0.17000000178813934, 0.05000000074505806, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5175 ends the four-digit run before the three-digit 518 series resumes.
        /// </summary>
        public static PdfPantoneColor PANTONE5175 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53630),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // This array holds the smallest values of the 5115–5175 run: 0.05,
                            // 0.10, 0.03 and 0.0 after widening.
                            C1 =  new double[] { 0.05000000074505806, 0.10000000149011612, 0.029999999329447746, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE518 begins the 518–524 run, placed after the 5175 block rather than after 517.
        /// </summary>
        public static PdfPantoneColor PANTONE518 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53659),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.25 is exact in double, while 0.70 and 0.55 carry widening digits.
                            // All four outputs are non-zero.
                            C1 =  new double[] { 0.699999988079071, 1.0, 0.550000011920929, 0.25 }
                        }
        });
        /// <summary>
        /// PANTONE519 keeps the second output at 1.0 like 518 but lowers the others.
        /// </summary>
        public static PdfPantoneColor PANTONE519 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53686),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.67, 1.0, 0.30, 0.10 after widening.
                            C1 =  new double[] { 0.6700000166893005, 1.0, 0.30000001192092896, 0.10000000149011612 }
                        }
        });
        /// <summary>
        /// PANTONE520 is the last entry of its run with a second value of 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE520 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53713),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The fourth output is 0.0 from here through 524.
                            C1 =  new double[] { 0.6399999856948853, 1.0, 0.11999999731779099, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE521 drops the third output to zero as well, leaving two non-zero values.
        /// </summary>
        public static PdfPantoneColor PANTONE521 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53740),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.27 and 0.47 after widening.
                            C1 =  new double[] { 0.27000001072883606, 0.4699999988079071, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE522 uses the same two-value shape as 521 with smaller numbers.
        /// </summary>
        public static PdfPantoneColor PANTONE522 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53767),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.17 and 0.37 after widening.
                            C1 =  new double[] { 0.17000000178813934, 0.3700000047683716, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE523 is the second-last step of the 518–524 run.
        /// </summary>
        public static PdfPantoneColor PANTONE523 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53794),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.10 and 0.26 after widening.
                            C1 =  new double[] { 0.10000000149011612, 0.25999999046325684, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE524 ends the 518–524 run.
        /// </summary>
        public static PdfPantoneColor PANTONE524 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53821),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.06 and 0.15 after widening; every component is at or below 0.15.
                            C1 =  new double[] { 0.05999999865889549, 0.15000000596046448, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5185 starts the 5185–5245 run, again placed between three-digit runs.
        /// </summary>
        public static PdfPantoneColor PANTONE5185 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53848),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.80, 1.0, 0.85, 0.25 after widening. Only 1.0 and 0.25 are exact
                            // doubles here.
                            C1 =  new double[] { 0.800000011920929, 1.0, 0.8500000238418579, 0.25 }
                        }
        });
        /// <summary>
        /// PANTONE5195 has a first value of 0.72, down from 0.80 in 5185.
        /// </summary>
        public static PdfPantoneColor PANTONE5195 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53877),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.75 is exact, while 0.72, 0.90 and 0.15 are widened.
                            C1 =  new double[] { 0.7200000286102295, 0.8999999761581421, 0.75, 0.15000000596046448 }
                        }
        });
        /// <summary>
        /// PANTONE5205 has the first array in this run with no non-zero fourth value.
        /// </summary>
        public static PdfPantoneColor PANTONE5205 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53906),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.5 appears twice and is exact. Only 0.58 carries widening digits.
                            C1 =  new double[] { 0.5, 0.5799999833106995, 0.5, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5215 keeps the 0.0 fourth output.
        /// </summary>
        public static PdfPantoneColor PANTONE5215 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53935),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.28, 0.35, 0.24, 0.0 after widening.
                            C1 =  new double[] { 0.2800000011920929, 0.3499999940395355, 0.23999999463558197, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5225 is built the same way and yields a new instance per read.
        /// </summary>
        public static PdfPantoneColor PANTONE5225 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53964),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.25 is exact; 0.17 and 0.15 are widened.
                            C1 =  new double[] { 0.17000000178813934, 0.25, 0.15000000596046448, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5235 is the second-last step of the run.
        /// </summary>
        public static PdfPantoneColor PANTONE5235 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(53993),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.10, 0.15, 0.10, 0.0 after widening; the first and third values are
                            // the same number.
                            C1 =  new double[] { 0.10000000149011612, 0.15000000596046448, 0.10000000149011612, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5245 ends the 5185–5245 run.
        /// </summary>
        public static PdfPantoneColor PANTONE5245 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54022),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.06, 0.08, 0.07, 0.0 after widening, the smallest values in that
                            // run.
                            C1 =  new double[] { 0.05999999865889549, 0.07999999821186066, 0.07000000029802322, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE525 opens the 525–531 run.
        /// </summary>
        public static PdfPantoneColor PANTONE525 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54051),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.84, 1.0, 0.45, 0.05 after widening.
                            C1 =  new double[] { 0.8399999737739563, 1.0, 0.44999998807907104, 0.05000000074505806 }
                        }
        });
        /// <summary>
        /// PANTONE526 keeps the second output at 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE526 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54078),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.76, 1.0, 0.07, 0.0 after widening; the fourth output is zero from
                            // here to 531.
                            C1 =  new double[] { 0.7599999904632568, 1.0, 0.07000000029802322, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE527 is the last entry of the run with a second value of 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE527 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54105),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // Both the third and fourth outputs are 0.0, leaving 0.73 and 1.0.
                            C1 =  new double[] { 0.7300000190734863, 1.0, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE528 keeps the two-value shape of 527 with smaller numbers.
        /// </summary>
        public static PdfPantoneColor PANTONE528 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54132),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.41 and 0.55 after widening.
                            C1 =  new double[] { 0.4099999964237213, 0.550000011920929, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE529 continues the run.
        /// </summary>
        public static PdfPantoneColor PANTONE529 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54159),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.26 and 0.40 after widening.
                            C1 =  new double[] { 0.25999999046325684, 0.4000000059604645, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE530 is the second-last step of the run.
        /// </summary>
        public static PdfPantoneColor PANTONE530 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54186),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.18 and 0.31 after widening.
                            C1 =  new double[] { 0.18000000715255737, 0.3100000023841858, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE531 ends the 525–531 run.
        /// </summary>
        public static PdfPantoneColor PANTONE531 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54213),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.10 and 0.20 after widening.
                            C1 =  new double[] { 0.10000000149011612, 0.20000000298023224, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE5255 starts the 5255–5315 run, where the third output is 0.0 in every block.
        /// </summary>
        public static PdfPantoneColor PANTONE5255 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54240),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The first output is 1.0 and the fourth is 0.55, a different non-zero
                            // pattern from the runs above.
                            C1 =  new double[] { 1.0, 0.800000011920929, 0.0, 0.550000011920929 }
                        }
        });
        /// <summary>
        /// PANTONE5265 keeps the zero third output.
        /// </summary>
        public static PdfPantoneColor PANTONE5265 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54269),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.77, 0.70, 0.0, 0.40 after widening.
                            C1 =  new double[] { 0.7699999809265137, 0.699999988079071, 0.0, 0.4000000059604645 }
                        }
        });
        /// <summary>
        /// PANTONE5275 continues the run.
        /// </summary>
        public static PdfPantoneColor PANTONE5275 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54298),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.60, 0.47, 0.0, 0.30 after widening.
                            C1 =  new double[] { 0.6000000238418579, 0.4699999988079071, 0.0, 0.30000001192092896 }
                        }
        });
        /// <summary>
        /// PANTONE5285 is the midpoint of the run.
        /// </summary>
        public static PdfPantoneColor PANTONE5285 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54327),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.31, 0.27, 0.0, 0.20 after widening.
                            C1 =  new double[] { 0.3100000023841858, 0.27000001072883606, 0.0, 0.20000000298023224 }
                        }
        });
        /// <summary>
        /// PANTONE5295 continues the run.
        /// </summary>
        public static PdfPantoneColor PANTONE5295 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54356),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.20, 0.15, 0.0, 0.10 after widening.
                            C1 =  new double[] { 0.20000000298023224, 0.15000000596046448, 0.0, 0.10000000149011612 }
                        }
        });
        /// <summary>
        /// PANTONE5305 is the second-last step of the run.
        /// </summary>
        public static PdfPantoneColor PANTONE5305 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54385),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.14, 0.10, 0.0, 0.06 after widening.
                            C1 =  new double[] { 0.14000000059604645, 0.10000000149011612, 0.0, 0.05999999865889549 }
                        }
        });
        /// <summary>
        /// PANTONE5315 ends the 5255–5315 run.
        /// </summary>
        public static PdfPantoneColor PANTONE5315 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54414),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The first two values are the same widened 0.06, and the fourth is
                            // 0.05.
                            C1 =  new double[] { 0.05999999865889549, 0.05999999865889549, 0.0, 0.05000000074505806 }
                        }
        });
        /// <summary>
        /// PANTONE532 starts the 532–538 run.
        /// </summary>
        public static PdfPantoneColor PANTONE532 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54443),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.25 and 1.0 are exact, while 0.80 and 0.70 are widened.
                            C1 =  new double[] { 1.0, 0.800000011920929, 0.699999988079071, 0.25 }
                        }
        });
        /// <summary>
        /// PANTONE533 keeps the first output at 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE533 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54470),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 1.0, 0.83, 0.46, 0.13 after widening.
                            C1 =  new double[] { 1.0, 0.8299999833106995, 0.46000000834465027, 0.12999999523162842 }
                        }
        });
        /// <summary>
        /// PANTONE534 is the last entry of its run with a first value of 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE534 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54497),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 1.0, 0.80, 0.30, 0.05 after widening.
                            C1 =  new double[] { 1.0, 0.800000011920929, 0.30000001192092896, 0.05000000074505806 }
                        }
        });
        /// <summary>
        /// PANTONE535 drops the fourth output to 0.0, and it stays zero through 538.
        /// </summary>
        public static PdfPantoneColor PANTONE535 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54524),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.42, 0.27, 0.07, 0.0 after widening.
                            C1 =  new double[] { 0.41999998688697815, 0.27000001072883606, 0.07000000029802322, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE536 continues the run.
        /// </summary>
        public static PdfPantoneColor PANTONE536 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54551),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.31, 0.20, 0.05, 0.0 after widening.
                            C1 =  new double[] { 0.3100000023841858, 0.20000000298023224, 0.05000000074505806, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE537 is the second-last step of the run.
        /// </summary>
        public static PdfPantoneColor PANTONE537 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54578),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.22, 0.12, 0.03, 0.0 after widening.
                            C1 =  new double[] { 0.2199999988079071, 0.11999999731779099, 0.029999999329447746, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE538 ends the 532–538 run.
        /// </summary>
        public static PdfPantoneColor PANTONE538 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54605),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.12, 0.07, 0.02, 0.0 after widening.
                            C1 =  new double[] { 0.11999999731779099, 0.07000000029802322, 0.019999999552965164, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE539 starts the final run, 539–545.
        /// </summary>
        public static PdfPantoneColor PANTONE539 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54632),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The fourth output, 0.70, is the largest fourth value of any array in
                            // this file.
                            C1 =  new double[] { 1.0, 0.49000000953674316, 0.0, 0.699999988079071 }
                        }
        });
        /// <summary>
        /// PANTONE540 keeps the first output at 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE540 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54659),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The second and fourth values are the same widened 0.55.
                            C1 =  new double[] { 1.0, 0.550000011920929, 0.0, 0.550000011920929 }
                        }
        });
        /// <summary>
        /// PANTONE541 is the last entry of the file with a first value of 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE541 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54686),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 1.0, 0.57, 0.0, 0.38 after widening.
                            C1 =  new double[] { 1.0, 0.5699999928474426, 0.0, 0.3799999952316284 }
                        }
        });
        /// <summary>
        /// PANTONE542 has a first value of 0.62.
        /// </summary>
        public static PdfPantoneColor PANTONE542 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54713),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // The fourth output here, 0.03, is the last non-zero fourth value in
                            // the file.
                            C1 =  new double[] { 0.6200000047683716, 0.2199999988079071, 0.0, 0.029999999329447746 }
                        }
        });
        /// <summary>
        /// PANTONE543 uses the two-value shape.
        /// </summary>
        public static PdfPantoneColor PANTONE543 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54740),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.41 and 0.11 after widening.
                            C1 =  new double[] { 0.4099999964237213, 0.10999999940395355, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE544 continues the run.
        /// </summary>
        public static PdfPantoneColor PANTONE544 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54767),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.30 and 0.06 after widening.
                            C1 =  new double[] { 0.30000001192092896, 0.05999999865889549, 0.0, 0.0 }
                        }
        });
        /// <summary>
        /// PANTONE545 is the last property, and it follows the same per-read construction as every
        /// entry above.
        /// </summary>
        public static PdfPantoneColor PANTONE545 => new PdfPantoneColor(new PdfSeparationColorSpace {
            Colorant = global::MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(54794),
            TintTransform =  new global::MivaFen.PdfFunctions.PdfExponentialFunction(true) {
                            // 0.22 and 0.03 after widening; the third and fourth outputs are both
                            // zero.
                            C1 =  new double[] { 0.2199999988079071, 0.029999999329447746, 0.0, 0.0 }
                        }
        });
    }
}
