/*
 * Supplies named separation colors as static properties, each rebuilt from scratch on every read.
 * A getter creates a PdfExponentialFunction with constructor argument true and fills its C1 with
 * four doubles. It then wraps that function as the TintTransform of a new PdfSeparationColorSpace,
 * whose Colorant comes from ClientSettings.CloneDirectory called with an integer fixed for that
 * property. The color space goes to the PdfPantoneColor constructor, and the result is returned.
 * The function, its C1 array, the color space and the color are all new objects on each read, so
 * no two reads share them.
 */
using MivaFen.Mono;
using MivaFen.PdfFunctions;
namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Two reads of CoolGray5 run the getter twice and yield two separate instances, each with
        /// its own function and C1 array, so changing tf.C1 on one returned color's transform
        /// cannot reach another read.
        /// </summary>
        public static PdfPantoneColor CoolGray5
        {
            // The getter fills tf.C1 first, then sets Colorant and TintTransform through the
            // object initializer and passes the finished color space to the constructor. In the
            // PDF exponential-function model that the TintTransform name points to, C1 is the
            // output at input 1, so these four values are what full tint maps to. Only the fourth
            // value is non-zero here. 0.28999999165534973 is the single-precision 0.29 widened to
            // double, so an exact comparison with the double literal 0.29 would fail.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0, 0, 0.28999999165534973 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50108), TintTransform = tf }); }
        }

        public static PdfPantoneColor CoolGray6
        {
            // Same build as CoolGray5, with argument 50151 and a fourth value of 0.31, stored as
            // 0.31000000238418579. Across CoolGray5 to CoolGray11 that fourth value rises 0.29,
            // 0.31, 0.37, 0.43, 0.51, 0.60, 0.68 while the first and third stay 0.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0, 0, 0.31000000238418579 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50151), TintTransform = tf }); }
        }

        public static PdfPantoneColor CoolGray7
        {
            // 0.37000000476837158 is 0.37 held at single precision; the other three components
            // remain zero, as in CoolGray5 and CoolGray6.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0, 0, 0.37000000476837158 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50194), TintTransform = tf }); }
        }

        public static PdfPantoneColor CoolGray8
        {
            // From here on the second value is no longer zero: 0.01 for CoolGray8 and CoolGray9,
            // and 0.02 for CoolGray10 and CoolGray11.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.0099999997764825821, 0, 0.43000000715255737 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50237), TintTransform = tf }); }
        }

        public static PdfPantoneColor CoolGray9
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.0099999997764825821, 0, 0.50999999046325684 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50280), TintTransform = tf }); }
        }

        public static PdfPantoneColor CoolGray10
        {
            // The fourth value of 0.60000002384185791 shows the same single-precision widening;
            // 0.6 read back from a float gives this double, not 0.6 exactly.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.019999999552965164, 0, 0.60000002384185791 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50323), TintTransform = tf }); }
        }

        public static PdfPantoneColor CoolGray11
        {
            // Argument 51 for this property is 50368, 45 above CoolGray10's 50323. The gaps
            // between arguments are not uniform across the file, so no argument can be worked out
            // from its neighbours.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.019999999552965164, 0, 0.68000000715255737 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50368), TintTransform = tf }); }
        }

        public static PdfPantoneColor Black2
        {
            // Black2 is the first here to set the third value, 0.55, alongside 0.03 second and
            // 0.87 fourth, with the first still 0.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.029999999329447746, 0.55000001192092896, 0.87000000476837158 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50413), TintTransform = tf }); }
        }

        public static PdfPantoneColor Black3
        {
            // Black3 sets first and third to the same 0.60 and the fourth to 0.91, which is the
            // largest fourth value among Black2 to Black7 except Black6's 1.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.60000002384185791, 0, 0.60000002384185791, 0.91000002622604371 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50448), TintTransform = tf }); }
        }

        public static PdfPantoneColor Black4
        {
            // Black4 has a third value of exactly 1, which converts to double with no rounding,
            // unlike the 0.22 and 0.89 beside it.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.2199999988079071, 1, 0.88999998569488525 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50483), TintTransform = tf }); }
        }

        public static PdfPantoneColor Black5
        {
            // The second value, 0.40, is larger than the third, 0.22, the reverse of Black2 and
            // Black4.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.40000000596046448, 0.2199999988079071, 0.87000000476837158 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50518), TintTransform = tf }); }
        }

        public static PdfPantoneColor Black6
        {
            // Black6 puts both the first and the fourth value at 1, the only property in this
            // listing where two components reach 1.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 1, 0.34999999403953552, 0, 1 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50553), TintTransform = tf }); }
        }

        public static PdfPantoneColor Black7
        {
            // Black7 has only the third and fourth values set, 0.15 and 0.82. Its argument, 50588,
            // is the last of the 35-step run that starts at Black2's 50413.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0, 0.15000000596046448, 0.81999999284744263 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50588), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE448
        {
            // Every one of the four values is non-zero here. PANTONE448 to PANTONE450 keep the
            // third at 1 while the fourth falls 0.35, 0.28, 0.22, and the first goes 0.65, 0.65,
            // 0.60.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.64999997615814209, 0.57999998331069946, 1, 0.34999999403953552 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50623), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE449
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.64999997615814209, 0.55000001192092896, 1, 0.28000000119209289 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50650), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE450
        {
            // The second value is exactly 0.5, which a double stores with no rounding, so it
            // prints without the long tail seen elsewhere.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.60000002384185791, 0.5, 1, 0.2199999988079071 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50677), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE451
        {
            // PANTONE451 to PANTONE454 set the fourth value to 0, and the other three shrink at
            // each step; for example the first goes 0.33, 0.24, 0.14, 0.09.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.33000001311302185, 0.28000000119209289, 0.57999998331069946, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50704), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE452
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.23999999463558197, 0.18000000715255737, 0.41999998688697815, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50731), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE453
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.14000000059604645, 0.10000000149011612, 0.27000001072883606, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50758), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE454
        {
            // 0.090000003576278687 and 0.059999998658895493 are 0.09 and 0.06 at single precision.
            // Exact-match tests against these properties must use the widened values, not the
            // short decimals.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.090000003576278687, 0.059999998658895493, 0.17000000178813934, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50785), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4485
        {
            // Although it is listed after PANTONE454, this property takes the next argument,
            // 50812. From PANTONE4485 to PANTONE4545 the first value is always 0 and the fourth
            // falls 0.69, 0.46, 0.36, 0.24, 0.17, 0.11, 0.06.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.25999999046325684, 1, 0.68999999761581421 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50812), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4495
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.20000000298023224, 0.94999998807907104, 0.46000000834465027 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50841), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4505
        {
            // Arguments to ClientSettings.CloneDirectory rise with each property down the file,
            // and no two properties pass the same one. A getter copied to make a new color without
            // changing its argument would pass the same argument as the one it came from.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.15000000596046448, 0.77999997138977051, 0.36000001430511475 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50870), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4515
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.090000003576278687, 0.5, 0.23999999463558197 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50899), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4525
        {
            // The third value, 0.39, stays the largest of the four, as it does throughout the
            // PANTONE4485 to PANTONE4545 run.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.070000000298023224, 0.38999998569488525, 0.17000000178813934 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50928), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4535
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.039999999105930328, 0.30000001192092896, 0.10999999940395355 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50957), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4545
        {
            // This ends the four-digit run started at PANTONE4485, with the smallest values of
            // that run: 0.03, 0.19 and 0.06 after a zero first value.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.029999999329447746, 0.18999999761581421, 0.059999998658895493 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(50986), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE455
        {
            // PANTONE455 to PANTONE457 keep the third value at 1 and the first at 0. The second
            // holds near 0.15 to 0.17 while the fourth drops 0.65, 0.43, 0.28.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.17000000178813934, 1, 0.64999997615814209 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51015), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE456
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.15000000596046448, 1, 0.43000000715255737 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51042), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE457
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.15000000596046448, 1, 0.28000000119209289 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51069), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE458
        {
            // PANTONE458 to PANTONE461 zero the fourth value, and the third drops 0.73, 0.55,
            // 0.44, 0.35. The first and second values stay at 0.10 or below.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.10000000149011612, 0.10000000149011612, 0.73000001907348633, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51096), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE459
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.059999998658895493, 0.070000000298023224, 0.55000001192092896, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51123), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE460
        {
            // 0.050000000745058060 is 0.05 at single precision. Writing the double literal 0.05
            // instead would change the stored value slightly, and with it any exact output
            // compared against.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.039999999105930328, 0.050000000745058060, 0.43999999761581421, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51150), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE461
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.029999999329447746, 0.029999999329447746, 0.34999999403953552, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51177), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE462
        {
            // PANTONE462 to PANTONE464 fix the third value at 1, and the first falls 0.5, 0.3,
            // 0.1. The fourth goes 0.45, 0.37, 0.35, so these sit darker than PANTONE465 to
            // PANTONE468 below, whose fourth is 0.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.5, 0.57999998331069946, 1, 0.44999998807907104 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51204), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE463
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.30000001192092896, 0.56000000238418579, 1, 0.37000000476837158 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51231), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE464
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.10000000149011612, 0.49000000953674316, 1, 0.34999999403953552 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51258), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE465
        {
            // From PANTONE465 to PANTONE468 the fourth value is 0, and the third falls 0.58, 0.43,
            // 0.34, 0.23, each step also lowering the first and second.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.20000000298023224, 0.31999999284744263, 0.57999998331069946, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51285), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE466
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.11999999731779099, 0.2199999988079071, 0.43000000715255737, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51312), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE467
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.090000003576278687, 0.15000000596046448, 0.34000000357627869, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51339), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE468
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0.059999998658895493, 0.090000003576278687, 0.23000000417232513, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51366), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4625
        {
            // PANTONE4625 to PANTONE4685 keep the first value at 0, and the fourth falls 0.79,
            // 0.44, 0.28, 0.18, 0.10, 0.06, 0.04. The third starts at 1 only for PANTONE4625.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.60000002384185791, 1, 0.79000002145767212 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51393), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4635
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.47999998927116394, 0.95999997854232788, 0.43999999761581421 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51422), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4645
        {
            // Same pattern as its neighbours: a new function and a new color space on each read,
            // with argument 51451, 29 above PANTONE4635's.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.37000000476837158, 0.68000000715255737, 0.28000000119209289 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51451), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4655
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.25999999046325684, 0.44999998807907104, 0.18000000715255737 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51480), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4665
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.18000000715255737, 0.31999999284744263, 0.10000000149011612 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51509), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4675
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.10999999940395355, 0.20999999344348907, 0.059999998658895493 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51538), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4685
        {
            // This is the lightest of the PANTONE4625 run: 0.07, 0.14 and 0.04 after a zero first
            // value.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.070000000298023224, 0.14000000059604645, 0.039999999105930328 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51567), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE469
        {
            // PANTONE469 to PANTONE471 set the third value to 1 and the first to 0. The second
            // rises 0.52, 0.58, 0.59 while the fourth falls 0.62, 0.33, 0.18.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.51999998092651367, 1, 0.62000000476837158 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51596), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE470
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.57999998331069946, 1, 0.33000001311302185 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51623), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE471
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.58999997377395630, 1, 0.18000000715255737 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51650), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE472
        {
            // PANTONE472 to PANTONE475 set both the first and the fourth value to 0, and the
            // second falls 0.34, 0.23, 0.15, 0.11.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.34000000357627869, 0.51999998092651367, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51677), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE473
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.23000000417232513, 0.36000001430511475, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51704), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE474
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.15000000596046448, 0.25999999046325684, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51731), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE475
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.10999999940395355, 0.20000000298023224, 0 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51758), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4695
        {
            // PANTONE4695 to PANTONE4745 have a zero first value, and the fourth falls 0.77, 0.49,
            // 0.34, 0.25, 0.15, 0.10. The second stays just below or equal to the third from
            // PANTONE4715 on.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.81000000238418579, 1, 0.76999998092651367 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51785), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4705
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.62000000476837158, 0.70999997854232788, 0.49000000953674316 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51814), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4715
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.41999998688697815, 0.44999998807907104, 0.34000000357627869 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51843), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4725
        {
            // The fourth value here, 0.25, is exact in binary and shows no widening tail, unlike
            // 0.32 and 0.35 beside it.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.31999999284744263, 0.34999999403953552, 0.25 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51872), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4735
        {
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.2199999988079071, 0.23000000417232513, 0.15000000596046448 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51901), TintTransform = tf }); }
        }

        public static PdfPantoneColor PANTONE4745
        {
            // This last property passes 51930, the highest argument in the file. A color added
            // after it would continue the ascending order with its own unused argument and its own
            // four-value C1.
            get { PdfExponentialFunction tf = new PdfExponentialFunction(true); tf.C1 = new double[4] { 0, 0.17000000178813934, 0.18000000715255737, 0.10000000149011612 }; return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = ClientSettings.CloneDirectory(51930), TintTransform = tf }); }
        }
    }
}
