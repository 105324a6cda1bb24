/*
 * Supplies a catalogue of named spot colors, each exposed as a static read-only property that
 * builds a PdfPantoneColor when it is read. Every getter takes the same two steps. It creates a
 * PdfExponentialFunction and sets its C1 to four numbers. It then makes that function the
 * TintTransform of a new PdfSeparationColorSpace, gives the space a colorant string, and passes
 * the space to the PdfPantoneColor constructor. No static field backs any property, so reads share
 * no state and can happen in any order.
 */
using System;
using MivaFen;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Property identifiers and colorant strings are kept in step by hand. For example, PANTONE3105
    /// writes "PANTONE 3105 CP". Only the string and the C1 numbers reach the separation color
    /// space. Renaming a property therefore changes the API but not the output, while editing a
    /// string changes which separation the color names.
    /// </summary>
    public class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// The property has no backing field, so every read of PANTONE308 builds a fresh function,
        /// color space and color. Two reads return distinct objects: changing one result never
        /// affects another, and any code that compares results by reference will see them as
        /// different.
        /// </summary>
        public static PdfPantoneColor PANTONE308 {
            get {
                // The PDF type 2 exponential function computes each output as C0 + t^N × (C1 − C0)
                // for a tint t. Suppose C0 is zero and N is 1. Then a tint of 0.5 gives 0.5,
                // 0.025, 0.0, 0.235 here, and a tint of 1 gives C1 itself.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.05, 0.0, 0.47 } };
                // Every C1 in this class has four entries, so each tint transform produces four
                // outputs, and every colorant string here is unique. A separation names its
                // colorant by this string, so a copied or mistyped string would make two
                // properties name one colorant with different transforms.
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 308 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// PANTONE309 differs from PANTONE308 in three of its four C1 entries. The values are
        /// literals written for each property, not derived from a neighbour, so an edit must be
        /// checked against the intended entry for that property alone.
        /// </summary>
        public static PdfPantoneColor PANTONE309 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.09, 0.72 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 309 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE310 {
            get {
                // Every C1 entry in this class lies between 0.0 and 1.0 inclusive, and any new
                // entry should stay in that range. PANTONE310 starts at 0.43 rather than 1.0, so
                // even at full tint its first output reaches only 0.43.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.43, 0.0, 0.1, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 310 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE311 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.63, 0.0, 0.12, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 311 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE312 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.96, 0.0, 0.11, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 312 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE313 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.08, 0.13 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 313 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE314 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.09, 0.3 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 314 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE315 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.12, 0.43 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 315 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE316 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.27, 0.68 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 316 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// The four-digit run from 3105 to 3165 sits between PANTONE316 and PANTONE317 instead of
        /// in numeric order, so look properties up by name rather than by position.
        /// </summary>
        public static PdfPantoneColor PANTONE3105 {
            get {
                // PANTONE3105 matches PANTONE310 except for its third entry, 0.12 against 0.1.
                // When nearby blocks are copied, a one-digit slip produces a plausible but
                // different color that nothing here would detect.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.43, 0.0, 0.12, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3105 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3115 {
            get {
                // Compared with PANTONE311 (0.63, 0.0, 0.12, 0.0), only the third entry changes
                // here, to 0.18. This mirrors the 310/3105 pair above.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.63, 0.0, 0.18, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3115 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3125 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.83, 0.0, 0.21, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3125 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3135 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.16, 0.09 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3135 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3145 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.19, 0.23 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3145 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3155 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.24, 0.38 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3155 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3165 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.28, 0.65 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3165 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// Numbering returns to three digits with 317 to 319 after the four-digit run ends at 3165.
        /// </summary>
        public static PdfPantoneColor PANTONE317 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.18, 0.0, 0.08, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 317 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE318 {
            get {
                // With the interpolation traced at PANTONE308 (zero C0, N of 1), a tint of 0.5
                // here yields 0.19, 0.0, 0.075, 0.0.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.38, 0.0, 0.15, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 318 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE319 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.52, 0.0, 0.19, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 319 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE320 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.31, 0.07 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 320 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE321 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.31, 0.23 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 321 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE322 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.33, 0.35 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 322 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE323 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.38, 0.47 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 323 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// The 324 to 330 run follows 323 in order. In it the first entry climbs to 1.0 by
        /// PANTONE327, after which the fourth entry grows instead.
        /// </summary>
        public static PdfPantoneColor PANTONE324 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.28, 0.0, 0.12, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 324 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE325 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.56, 0.0, 0.26, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 325 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE326 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.87, 0.0, 0.38, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 326 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE327 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.44, 0.17 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 327 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE328 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.45, 0.32 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 328 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE329 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.46, 0.46 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 329 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE330 {
            get {
                // PANTONE330 ends the three-digit run before the four-digit groups. Its fourth
                // entry of 0.6 is the largest in that run.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.48, 0.6 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 330 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// PANTONE3242 is a different property from PANTONE324. The strings "PANTONE 3242 CP" and
        /// "PANTONE 324 CP" differ by one trailing digit, so a dropped digit in either the
        /// identifier or the string silently selects another color.
        /// </summary>
        public static PdfPantoneColor PANTONE3242 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.37, 0.0, 0.18, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3242 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3252 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.47, 0.0, 0.24, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3252 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3262 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.71, 0.0, 0.33, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3262 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3272 {
            get {
                // PANTONE3272 keeps its fourth entry at 0.0, while PANTONE3282 below sets it to
                // 0.15. Within this ending-in-2 group the fourth entry is zero up to here and
                // nonzero after.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.44, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3272 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3282 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.46, 0.15 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3282 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3292 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.49, 0.46 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3292 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3302 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.54, 0.69 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3302 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// The groups ending in 5 (3245 to 3305) and in 8 (3248 to 3308) repeat the layout of the
        /// ending-in-2 group. Each steps up through the same hundreds.
        /// </summary>
        public static PdfPantoneColor PANTONE3245 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.34, 0.0, 0.19, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3245 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3255 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.49, 0.0, 0.28, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3255 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3265 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.69, 0.0, 0.37, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3265 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3275 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.95, 0.0, 0.47, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3275 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3285 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.5, 0.07 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3285 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3295 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.53, 0.21 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3295 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3305 {
            get {
                // The third and fourth entries are equal here, so under a linear transform with
                // zero C0 they stay equal at every tint. For example, a tint of 0.25 gives 0.25,
                // 0.0, 0.1525, 0.1525.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.61, 0.61 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3305 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// PANTONE3248 begins the group ending in 8. Its first entry of 0.43 matches PANTONE310 and
        /// PANTONE3105, but its third entry is 0.24.
        /// </summary>
        public static PdfPantoneColor PANTONE3248 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.43, 0.0, 0.24, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3248 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3258 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.59, 0.0, 0.33, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3258 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3268 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.9, 0.0, 0.49, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3268 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3278 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.55, 0.05 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3278 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3288 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.54, 0.2 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3288 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3298 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.57, 0.42 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3298 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE3308 {
            get {
                // PANTONE3308 closes the four-digit groups. Its fourth entry of 0.72 equals that
                // of PANTONE309, the highest fourth entry in the class.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.6, 0.72 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 3308 CP", TintTransform = result });
            }
        }

        /// <summary>
        /// Three-digit numbering resumes at 331 after the four-digit groups, continuing from
        /// PANTONE330.
        /// </summary>
        public static PdfPantoneColor PANTONE331 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.24, 0.0, 0.16, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 331 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE332 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.3, 0.0, 0.2, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 332 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE333 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.43, 0.0, 0.27, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 333 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE334 {
            get {
                // PANTONE334 is the first in the 331 to 339 run whose first entry reaches 1.0.
                // PANTONE335 and PANTONE336 then raise the third and fourth entries.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.6, 0.03 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 334 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE335 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.65, 0.3 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 335 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE336 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 1.0, 0.0, 0.67, 0.47 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 336 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE337 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.31, 0.0, 0.2, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 337 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE338 {
            get {
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.47, 0.0, 0.32, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 338 CP", TintTransform = result });
            }
        }

        public static PdfPantoneColor PANTONE339 {
            get {
                // A color added after PANTONE339 needs the same parts as the rest: a four-entry C1
                // in the 0 to 1 range, a colorant string no other property uses, and a getter that
                // builds a new PdfPantoneColor on each read.
                var result = new PdfExponentialFunction(true) { C1 = new Double[] { 0.84, 0.0, 0.56, 0.0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = "PANTONE 339 CP", TintTransform = result });
            }
        }
    }
}
