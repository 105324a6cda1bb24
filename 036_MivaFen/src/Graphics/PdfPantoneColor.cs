/*
 * Builds named separation colors on demand: every static getter creates a new exponential
 * function, sets its C1 to a four-value array, and uses it as the TintTransform of a new
 * PdfSeparationColorSpace. That space's Colorant comes from Win.ActivatorEditor.ConnectActivity,
 * called with an integer that differs per entry, and the finished space is passed to the
 * PdfPantoneColor constructor. The getters share no fields and cache nothing, so they can be read
 * in any order, and every read allocates fresh objects. Entries differ only in the C1 numbers and
 * the integer handed to ConnectActivity.
 */
namespace MivaFen.Graphics {
    public partial class PdfPantoneColor : PdfSeparationColor {

        /// <summary>
        /// Each read returns a new PdfPantoneColor, so two reads of PANTONE208 are distinct
        /// objects; a caller that needs one shared instance or reference equality must store the
        /// result itself.
        /// </summary>
        public static PdfPantoneColor PANTONE208
        {
            get
            {
                // A new function per read means no two returned colors share a tint transform
                // object, so changing one color's function cannot change another.
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // In the PDF exponential function y = C0 + x^N·(C1 − C0), an input of 1 gives
                // exactly C1 whatever C0 and N hold, so these four numbers are the output at full
                // tint. The long tails come from float literals widened to double:
                // 0.36000001430511475 is the float nearest 0.36, so comparing it with the double
                // 0.36 gives false.
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.36000001430511475,
            0.3700000047683716
          };
                // The object initializer runs after the parameterless constructor, so Colorant and
                // TintTransform are both set before the space reaches the PdfPantoneColor
                // constructor. ConnectActivity(42781) supplies the colorant for this entry only,
                // and each entry passes its own integer.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42781), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Keeps 0 and 1 in the first two slots like PANTONE208, but the third value drops from
        /// 0.36 to 0.34 and the fourth rises from 0.37 to 0.53.
        /// </summary>
        public static PdfPantoneColor PANTONE209
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.3400000035762787,
            0.5299999713897705
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42808), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// The first entry whose second value is below 1: full tint gives 0, 0.39, 0.06, 0.
        /// PANTONE211 through PANTONE213 raise the second and third values from this start.
        /// </summary>
        public static PdfPantoneColor PANTONE210
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // If the constructor left C0 at zeros and N at 1, a tint of 0.5 would give 0,
                // 0.195, 0.03, 0; with other C0 or N values the midpoint differs, but full tint
                // still gives this array.
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.38999998569488525,
            0.05999999865889549,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42835), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Full tint gives 0, 0.55, 0.08, 0, between PANTONE210 at 0.39 and PANTONE212 at 0.72 in
        /// the second slot.
        /// </summary>
        public static PdfPantoneColor PANTONE211
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.550000011920929,
            0.07999999821186066,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42862), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Continues the same step, with the second value at 0.72 and the third at 0.11; the first
        /// and fourth stay 0.
        /// </summary>
        public static PdfPantoneColor PANTONE212
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.7200000286102295,
            0.10999999940395355,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42889), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value 0.95 and third 0.27, the largest values in the run that began at
        /// PANTONE210.
        /// </summary>
        public static PdfPantoneColor PANTONE213
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.949999988079071,
            0.27000001072883606,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42916), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value reaches 1.0 and the fourth becomes nonzero at 0.08; 1.0 is exact in float,
        /// so unlike 0.34 it carries no tail.
        /// </summary>
        public static PdfPantoneColor PANTONE214
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.3400000035762787,
            0.07999999821186066
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42943), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Matches PANTONE214 in the first two slots but raises the fourth from 0.08 to 0.27, with
        /// the third at 0.35.
        /// </summary>
        public static PdfPantoneColor PANTONE215
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.3499999940395355,
            0.27000001072883606
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42970), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value is 0.95 rather than 1, with third 0.40 and fourth 0.49, the largest fourth
        /// value in the entries up to here.
        /// </summary>
        public static PdfPantoneColor PANTONE216
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.949999988079071,
            0.4000000059604645,
            0.49000000953674316
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(42997), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Only the second value is nonzero, at 0.28; full tint gives 0, 0.28, 0, 0.
        /// </summary>
        public static PdfPantoneColor PANTONE217
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.2800000011920929,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43024), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// The first entry with a nonzero first value (0.02); full tint gives 0.02, 0.61, 0, 0.
        /// </summary>
        public static PdfPantoneColor PANTONE218
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // 0.019999999552965164 is the float nearest 0.02, widened to double like the other
                // values.
                pdfExponentialFunction.C1 = new double[] {
            0.019999999552965164,
            0.6100000143051147,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43051), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.01 and second 0.88, with the last two at 0.
        /// </summary>
        public static PdfPantoneColor PANTONE219
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.009999999776482582,
            0.8799999952316284,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43078), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value back at 1 with third 0.13 and fourth 0.17, a pattern PANTONE221 and
        /// PANTONE222 repeat with larger fourth values.
        /// </summary>
        public static PdfPantoneColor PANTONE220
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.12999999523162842,
            0.17000000178813934
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43105), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Same layout as PANTONE220, third 0.15 and fourth 0.30.
        /// </summary>
        public static PdfPantoneColor PANTONE221
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.15000000596046448,
            0.30000001192092896
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43132), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Third value 0.10 and fourth 0.59, so the fourth slot grows across PANTONE220 to
        /// PANTONE222 while the third stays between 0.10 and 0.15.
        /// </summary>
        public static PdfPantoneColor PANTONE222
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.10000000149011612,
            0.5899999737739563
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43159), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// A single nonzero component, 0.46 in the second slot.
        /// </summary>
        public static PdfPantoneColor PANTONE223
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.46000000834465027,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43186), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.01, 0.63, 0, 0 at full tint, a slight shift from PANTONE223 through a nonzero first
        /// value.
        /// </summary>
        public static PdfPantoneColor PANTONE224
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.009999999776482582,
            0.6299999952316284,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43213), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.01, 0.83, 0, 0; the second value keeps rising from PANTONE223.
        /// </summary>
        public static PdfPantoneColor PANTONE225
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.009999999776482582,
            0.8299999833106995,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43240), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value 0.99 with every other slot 0; 0.9900000095367432 is the widened float of
        /// 0.99, not 1.
        /// </summary>
        public static PdfPantoneColor PANTONE226
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.9900000095367432,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43267), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value 1 with third 0.07 and fourth 0.19.
        /// </summary>
        public static PdfPantoneColor PANTONE227
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.07000000029802322,
            0.1899999976158142
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43294), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Third value 0.04 and fourth 0.41, so more weight moves into the fourth slot than in
        /// PANTONE227.
        /// </summary>
        public static PdfPantoneColor PANTONE228
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.03999999910593033,
            0.4099999964237213
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43321), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Third 0.15 and fourth 0.60, the largest fourth value among PANTONE227 to PANTONE229.
        /// </summary>
        public static PdfPantoneColor PANTONE229
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            1.0,
            0.15000000596046448,
            0.6000000238418579
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43348), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Only the second slot is nonzero, at 0.34.
        /// </summary>
        public static PdfPantoneColor PANTONE230
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.0,
            0.3400000035762787,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43375), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.01, 0.52, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE231
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.009999999776482582,
            0.5199999809265137,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43402), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.03 and second 0.67, with the last two at 0.
        /// </summary>
        public static PdfPantoneColor PANTONE232
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.029999999329447746,
            0.6700000166893005,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43429), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.11 with second at 1; the third and fourth stay 0.
        /// </summary>
        public static PdfPantoneColor PANTONE233
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.10999999940395355,
            1.0,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43456), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Second value 1, first 0.06 and fourth 0.26; here the third slot is 0 and the fourth is
        /// not, unlike PANTONE227, where both were nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE234
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.05999999865889549,
            1.0,
            0.0,
            0.25999999046325684
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43483), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Fourth value 0.40 with first 0.05, continuing the darker step from PANTONE234.
        /// </summary>
        public static PdfPantoneColor PANTONE235
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.05000000074505806,
            1.0,
            0.0,
            0.4000000059604645
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43510), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// The lightest entry in its run, 0.01, 0.30, 0, 0; PANTONE237 through PANTONE242 build up
        /// from it.
        /// </summary>
        public static PdfPantoneColor PANTONE236
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.009999999776482582,
            0.30000001192092896,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43537), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.03, 0.49, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE237
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.029999999329447746,
            0.49000000953674316,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43564), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.06, 0.63, 0, 0; both nonzero values grow from PANTONE237.
        /// </summary>
        public static PdfPantoneColor PANTONE238
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.05999999865889549,
            0.6299999952316284,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43591), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.11, 0.79, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE239
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.10999999940395355,
            0.7900000214576721,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43618), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.18, 0.94, 0, 0; the second value nears 1 before PANTONE241 reaches it.
        /// </summary>
        public static PdfPantoneColor PANTONE240
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.18000000715255737,
            0.9399999976158142,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43645), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.27 with second 1 and a small fourth value of 0.02.
        /// </summary>
        public static PdfPantoneColor PANTONE241
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.27000001072883606,
            1.0,
            0.0,
            0.019999999552965164
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43672), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.10, second 1, fourth 0.49.
        /// </summary>
        public static PdfPantoneColor PANTONE242
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.10000000149011612,
            1.0,
            0.0,
            0.49000000953674316
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43699), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// The four-digit entries sit between PANTONE242 and PANTONE243; since no getter depends on
        /// another, their order in the class changes nothing at run time. This one gives 0.02,
        /// 0.27, 0, 0.
        /// </summary>
        public static PdfPantoneColor PANTONE2365
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.019999999552965164,
            0.27000001072883606,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43726), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.10, 0.57, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE2375
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.10000000149011612,
            0.5699999928474426,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43755), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.19, 0.79, 0, 0; the first value grows with the second through this four-digit run.
        /// </summary>
        public static PdfPantoneColor PANTONE2385
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.1899999976158142,
            0.7900000214576721,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43784), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.27, 0.95, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE2395
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.27000001072883606,
            0.949999988079071,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43813), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.34 and second 1; the third and fourth slots are 0.
        /// </summary>
        public static PdfPantoneColor PANTONE2405
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.3400000035762787,
            1.0,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43842), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.33, slightly below PANTONE2405, with a fourth value of 0.08 added.
        /// </summary>
        public static PdfPantoneColor PANTONE2415
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.33000001311302185,
            1.0,
            0.0,
            0.07999999821186066
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43871), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.37 and fourth 0.26, the darkest of the four-digit entries.
        /// </summary>
        public static PdfPantoneColor PANTONE2425
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.3700000047683716,
            1.0,
            0.0,
            0.25999999046325684
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43900), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.05, 0.29, 0, 0; a new run that PANTONE244 through PANTONE249 deepen.
        /// </summary>
        public static PdfPantoneColor PANTONE243
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.05000000074505806,
            0.28999999165534973,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43929), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.09, 0.38, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE244
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.09000000357627869,
            0.3799999952316284,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43956), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.14, 0.53, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE245
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.14000000059604645,
            0.5299999713897705,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(43983), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.29, 0.90, 0, 0; the first value roughly doubles from PANTONE245.
        /// </summary>
        public static PdfPantoneColor PANTONE246
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.28999999165534973,
            0.8999999761581421,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44010), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.36 with second 1.
        /// </summary>
        public static PdfPantoneColor PANTONE247
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.36000001430511475,
            1.0,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44037), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.40 with second 1 and fourth 0.02.
        /// </summary>
        public static PdfPantoneColor PANTONE248
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.4000000059604645,
            1.0,
            0.0,
            0.019999999552965164
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44064), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// Same first two values as PANTONE248, with the fourth raised from 0.02 to 0.28.
        /// </summary>
        public static PdfPantoneColor PANTONE249
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.4000000059604645,
            1.0,
            0.0,
            0.2800000011920929
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44091), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.05, 0.18, 0, 0, the smallest second value in the entries so far.
        /// </summary>
        public static PdfPantoneColor PANTONE250
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.05000000074505806,
            0.18000000715255737,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44118), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.13, 0.39, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE251
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.12999999523162842,
            0.38999998569488525,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44145), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.24, 0.56, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE252
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.23999999463558197,
            0.5600000023841858,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44172), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.43, 0.95, 0, 0; the first value passes 0.4 here.
        /// </summary>
        public static PdfPantoneColor PANTONE253
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.4300000071525574,
            0.949999988079071,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44199), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.5 and second 1.0; both are exact in float, so these literals carry no
        /// rounding tail.
        /// </summary>
        public static PdfPantoneColor PANTONE254
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // With the tint at 1 the output is exactly 0.5, 1, 0, 0; at 0 it is whatever C0
                // holds.
                pdfExponentialFunction.C1 = new double[] {
            0.5,
            1.0,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44226), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.51, second 1, fourth 0.25; 0.25 is exact in float, while 0.51 widens to
        /// 0.5099999904632568.
        /// </summary>
        public static PdfPantoneColor PANTONE255
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.5099999904632568,
            1.0,
            0.0,
            0.25
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44253), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.07, 0.20, 0, 0; a new run that PANTONE257 through PANTONE262 build on.
        /// </summary>
        public static PdfPantoneColor PANTONE256
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.07000000029802322,
            0.20000000298023224,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44280), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.14, 0.34, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE257
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.14000000059604645,
            0.3400000035762787,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44307), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// 0.43, 0.76, 0, 0 at full tint.
        /// </summary>
        public static PdfPantoneColor PANTONE258
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.4300000071525574,
            0.7599999904632568,
            0.0,
            0.0
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44334), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.55, second 1, fourth 0.15, the largest first value among these entries.
        /// </summary>
        public static PdfPantoneColor PANTONE259
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.550000011920929,
            1.0,
            0.0,
            0.15000000596046448
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44361), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.52 and fourth 0.26; the fourth grows while the first falls back from
        /// PANTONE259.
        /// </summary>
        public static PdfPantoneColor PANTONE260
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.5199999809265137,
            1.0,
            0.0,
            0.25999999046325684
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44388), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// First value 0.48 and fourth 0.40, following the same trade-off as PANTONE260.
        /// </summary>
        public static PdfPantoneColor PANTONE261
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.47999998927116394,
            1.0,
            0.0,
            0.4000000059604645
          };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44415), TintTransform = pdfExponentialFunction });
            }
        }
        /// <summary>
        /// The last entry: 0.45, 1, 0, 0.55 at full tint. Its fourth value is the largest in the
        /// run from PANTONE259, while its first value is the smallest there.
        /// </summary>
        public static PdfPantoneColor PANTONE262
        {
            get
            {
                MivaFen.PdfFunctions.PdfExponentialFunction pdfExponentialFunction = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                pdfExponentialFunction.C1 = new double[] {
            0.44999998807907104,
            1.0,
            0.0,
            0.550000011920929
          };
                // ConnectActivity(44442) supplies this entry's colorant. Like every getter above,
                // the result is built fresh on each read and nothing is kept on the class.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = Win.ActivatorEditor.ConnectActivity(44442), TintTransform = pdfExponentialFunction });
            }
        }
    }
}
