/*
 * Supplies ready-made spot colours as static getter-only properties, and every read builds a new
 * PdfPantoneColor from scratch. Each getter creates an exponential tint transform and fills its C1
 * endpoint with four component values. It then gets the colorant name from
 * MivaFen.Wpf.MemoryInfo.BatchBuildMethod using an integer specific to that property. Both go into
 * a new PdfSeparationColorSpace, which is passed to the PdfPantoneColor constructor. The
 * properties share no fields and can be read in any order, and each read creates new function,
 * array and colour-space objects instead of reusing earlier ones.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Separation colorant named Pantone.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Getter-only static property with no backing field, so each access runs the whole body
        /// again and creates a new colour, colour space, tint function and C1 array. Two reads of
        /// the same property are therefore different references, and ReferenceEquals on them gives
        /// false. Holding one returned instance is the way to reuse it.
        /// </summary>
        public static PdfPantoneColor PANTONE205
        {
            get
            {
                // The tint transform maps the separation's single tint value to the components of
                // the alternate colour space. An exponential (Type 2) function does this by
                // interpolating between its C0 and C1 endpoints. Only C1 is set in this file, so
                // C0 and the exponent N are whatever this constructor call leaves in place.
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // For a Type 2 function the output for tint t is C0 + t^N·(C1 − C0). At full tint
                // (t = 1) t^N is 1 for any N, so the output is exactly C1, here (0, 0.84, 0.09,
                // 0). The number of entries has to match the component count of the alternate
                // space the tint output feeds. The literals end in f, so each is a float widened
                // to double. For example, 0.84f is stored as the double nearest that float, not as
                // the double 0.84, while 0 and 1 are exact.
                tintTransform.C1 = new double[] { 0, 0.84f, 0.09f, 0 };
                // The object initializer sets Colorant and TintTransform after the parameterless
                // PdfSeparationColorSpace constructor and before the space reaches the
                // PdfPantoneColor constructor, so that constructor already sees both values. The
                // colorant name is not a literal in the code. It is whatever BatchBuildMethod
                // returns for the integer given, and it is evaluated again on every read.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42484), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Built the same way as PANTONE205. Only the C1 values and the integer passed for the
        /// colorant differ, and every property below follows the same pattern.
        /// </summary>
        public static PdfPantoneColor PANTONE206
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // A component of exactly 1 is the top of the usual 0 to 1 component range. At full
                // tint this colour therefore drives its second output to that top, with 0.38 and
                // 0.03 in the third and fourth outputs.
                tintTransform.C1 = new double[] { 0, 1, 0.38f, 0.03f };
                // This integer differs from PANTONE205's. A property copied from a neighbour needs
                // its own argument, because reusing the neighbour's passes BatchBuildMethod
                // exactly the same input.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42511), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE207
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint of PANTONE207 gives (0, 1, 0.43, 0.19). Compared with PANTONE206 only
                // the third and fourth entries grow, and C1 is the only part of the tint transform
                // that tells the two colours apart.
                tintTransform.C1 = new double[] { 0, 1, 0.43f, 0.19f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42538), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE208
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Interpolation is per component: output i is C0[i] + t^N·(C1[i] − C0[i]). The
                // 0.37 in the fourth slot therefore affects only the fourth output and never
                // changes the other three.
                tintTransform.C1 = new double[] { 0, 1, 0.36f, 0.37f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42565), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE209
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // At full tint the outputs are (0, 1, 0.34, 0.53). The third entry is lower than
                // PANTONE208's while the fourth is higher, so the fourth slot alone carries most
                // of the difference between them.
                tintTransform.C1 = new double[] { 0, 1, 0.34f, 0.53f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42592), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE210
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // PANTONE210 has no entry of 1. Its largest is 0.39, so even at full tint no
                // output reaches the top of the range.
                tintTransform.C1 = new double[] { 0, 0.39f, 0.06f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42619), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE211
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.55f, 0.08f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42646), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE212
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.72f, 0.11f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42673), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE213
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0, 0.95, 0.27, 0). The 0.95f and 0.27f are widened from float
                // like the other fractional literals, so the doubles differ from 0.95 and 0.27 in
                // their last digits.
                tintTransform.C1 = new double[] { 0, 0.95f, 0.27f, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42700), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE214
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 1, 0.34f, 0.08f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42727), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE215
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 1, 0.35f, 0.27f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42754), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE216
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.95f, 0.4f, 0.49f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42781), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE217
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Three entries are zero, so at full tint only the second output differs from
                // zero, reaching 0.28. For a zero entry the formula reduces to C0[i]·(1 − t^N),
                // which falls to 0 at t = 1.
                tintTransform.C1 = new double[] { 0, 0.28f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42808), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE218
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // From PANTONE218 onward the first entry can be nonzero as well. Here full tint
                // yields (0.02, 0.61, 0, 0), with 0.02f widened from float.
                tintTransform.C1 = new double[] { 0.02f, 0.61f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42835), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE219
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.01f, 0.88f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42862), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE220
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 1, 0.13f, 0.17f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42889), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE221
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 1, 0.15f, 0.3f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42916), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE222
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Positions matter. The function's outputs are matched to the alternate space's
                // components in order, so swapping two entries of C1 changes which component each
                // value feeds.
                tintTransform.C1 = new double[] { 0, 1, 0.1f, 0.59f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42943), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE223
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.46f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42970), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE224
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.01f, 0.63f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(42997), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE225
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.01f, 0.83f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43024), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE226
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // 0.99f widened to double lies just above 0.99 but still below 1. At full tint
                // this colour's second output therefore stays short of exactly 1, unlike the
                // entries written as 1 elsewhere.
                tintTransform.C1 = new double[] { 0, 0.99f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43051), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE227
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 1, 0.07f, 0.19f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43078), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE228
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 1, 0.04f, 0.41f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43105), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE229
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0, 1, 0.15, 0.6). The 0.6f is a float literal, so the double
                // stored is the float nearest 0.6, not the double 0.6.
                tintTransform.C1 = new double[] { 0, 1, 0.15f, 0.6f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43132), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE230
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0, 0.34f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43159), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE231
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.01f, 0.52f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43186), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE232
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.03f, 0.67f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43213), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE233
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Here the first entry is 0.11 and the second is 1, giving (0.11, 1, 0, 0) at full
                // tint. The zeros in the last two slots pull those outputs to 0 whatever their C0
                // values were.
                tintTransform.C1 = new double[] { 0.11f, 1, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43240), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE234
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.06, 1, 0, 0.26). Every one of the four slots other than the
                // third is nonzero, so changing any of them changes the rendered colour.
                tintTransform.C1 = new double[] { 0.06f, 1, 0, 0.26f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43267), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE235
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.05f, 1, 0, 0.4f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43294), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE236
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.01f, 0.3f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43321), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE237
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.03f, 0.49f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43348), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE238
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.06f, 0.63f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43375), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE239
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.11f, 0.79f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43402), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE240
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.18, 0.94, 0, 0). Between full and zero tint each output
                // follows the same t^N curve, so intermediate tints keep the proportions set by
                // these endpoints only when C0 is zero.
                tintTransform.C1 = new double[] { 0.18f, 0.94f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43429), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE241
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.27f, 1, 0, 0.02f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43456), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE242
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.1, 1, 0, 0.49). The 0.1f is one of the literals widened from
                // float, so the double stored is not exactly 0.1.
                tintTransform.C1 = new double[] { 0.1f, 1, 0, 0.49f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43483), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// The PANTONE2365 to PANTONE2425 group sits between PANTONE242 and PANTONE243. Each static
        /// property is independent, so the order in which members are declared has no effect on
        /// what any getter returns.
        /// </summary>
        public static PdfPantoneColor PANTONE2365
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.02, 0.27, 0, 0), a low-valued endpoint. At any tint below 1
                // each output lies between its C0 value and these numbers.
                tintTransform.C1 = new double[] { 0.02f, 0.27f, 0, 0 };
                // Like every getter, this one calls BatchBuildMethod once per read, so reading the
                // property in a loop repeats that call each time.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43510), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE2375
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.1f, 0.57f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43539), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE2385
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.19f, 0.79f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43568), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE2395
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.27, 0.95, 0, 0). Both nonzero entries are fractional and
                // widened from float, so neither reaches exactly the printed decimal as a double.
                tintTransform.C1 = new double[] { 0.27f, 0.95f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43597), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE2405
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.34f, 1, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43626), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE2415
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.33f, 1, 0, 0.08f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43655), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE2425
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.37, 1, 0, 0.26), the largest first entry in the 2365 to 2425
                // group. Only the second entry is exact.
                tintTransform.C1 = new double[] { 0.37f, 1, 0, 0.26f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43684), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE243
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.05, 0.29, 0, 0). The two trailing zeros send those outputs to
                // 0 at full tint whatever C0 holds.
                tintTransform.C1 = new double[] { 0.05f, 0.29f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43713), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE244
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.09f, 0.38f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43740), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE245
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.14f, 0.53f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43767), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE246
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.29f, 0.9f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43794), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE247
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.36f, 1, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43821), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE248
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.4, 1, 0, 0.02). The 1 in the second slot is exact, and the
                // other nonzero values are float-widened.
                tintTransform.C1 = new double[] { 0.4f, 1, 0, 0.02f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43848), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE249
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.4f, 1, 0, 0.28f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43875), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE250
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.05, 0.18, 0, 0). With entries this small the outputs stay
                // near the low end of the range across all tints when C0 is zero.
                tintTransform.C1 = new double[] { 0.05f, 0.18f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43902), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE251
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.13f, 0.39f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43929), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE252
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.24f, 0.56f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43956), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE253
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.43f, 0.95f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(43983), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE254
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.5f, 1, 0, 0 };
                // Full tint gives (0.5, 1, 0, 0). 0.5f is exactly representable as a float, so the
                // double stored is exactly 0.5, unlike most fractional entries here.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(44010), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE255
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.51, 1, 0, 0.25). Like 0.5f, 0.25f is exact in binary, so only
                // 0.51 differs slightly from its decimal as a double.
                tintTransform.C1 = new double[] { 0.51f, 1, 0, 0.25f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(44037), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE256
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.07f, 0.2f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(44064), TintTransform = tintTransform });
            }
        }

        public static PdfPantoneColor PANTONE257
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new double[] { 0.14f, 0.34f, 0, 0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(44091), TintTransform = tintTransform });
            }
        }

        /// <summary>
        /// Last property in the list. A new one follows the same four steps: a new function, a
        /// four-entry C1, its own BatchBuildMethod argument, and a new separation space passed to
        /// the constructor.
        /// </summary>
        public static PdfPantoneColor PANTONE258
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Full tint gives (0.43, 0.76, 0, 0). Both values come from float literals, so
                // their doubles differ slightly from the decimals written.
                tintTransform.C1 = new double[] { 0.43f, 0.76f, 0, 0 };
                // The returned colour holds this space, with its colorant and tint transform, and
                // no later read can change it, because each read builds its own space.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod(44118), TintTransform = tintTransform });
            }
        }
    }
}
