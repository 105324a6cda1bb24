/*
 * Supplies named spot colors as static read-only properties, each built on demand in the same
 * three steps. An exponential tint function is created with a fixed four-entry C1 array. That
 * function and a colorant name go into a new PdfSeparationColorSpace, which is then handed to the
 * PdfPantoneColor constructor. No state is shared between properties or between calls; every read
 * allocates new objects, so a caller may change a returned color without affecting later reads.
 * Because PdfPantoneColor derives from PdfSeparationColor, each result can go wherever a
 * separation color is accepted.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets PANTONE 517 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE517
        {
            // There is no backing field, so each access runs this body again and allocates three
            // objects. ReferenceEquals on two reads of PANTONE517 returns false. Callers that use
            // a color many times can hold the result in a local instead of reading the property
            // repeatedly.
            get
            {
                // Under the PDF Type 2 (exponential) function definition, the output at tint t is
                // C0 + t^N × (C1 − C0), so C1 is the output at tint 1.0. Painting this color at
                // full tint therefore maps to {0, 0.18, 0, 0}. At tint 0 the output is C0, and the
                // exponent N shapes the curve between the two. Both C0 and N are left to whatever
                // this constructor sets. The four outputs must match the component count of the
                // separation's alternate space.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0, 0.18, 0, 0 } };
                // The object initializer assigns Colorant and TintTransform after the
                // parameterless constructor runs, so the space already holds both when it reaches
                // the PdfPantoneColor constructor. Colorant is the ink name: a PDF consumer with
                // an ink of exactly that name paints on it, and otherwise evaluates TintTransform
                // to approximate the color. Uses that share one name share one plate.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 517 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5115 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5115
        {
            // Built exactly as PANTONE517, differing only in C1 and the colorant string. A new
            // color can be added by copying one getter and changing those two values.
            get
            {
                // All four outputs are nonzero here; at tint 1.0 the function yields {0.75, 1,
                // 0.7, 0.15}. The second entry is already at 1, and every C1 entry in this class
                // lies between 0 and 1.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.75, 1, 0.7, 0.15 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5115 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5125 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5125
        {
            get
            {
                // At full tint the result is {0.65, 0.86, 0.49, 0}. The zero fourth entry means
                // the fourth output at tint 1.0 is exactly C0's fourth entry scaled out, that is
                // 0.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.65, 0.86, 0.49, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5125 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5135 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5135
        {
            get
            {
                // Each C1 entry here is lower than or equal to the matching entry of PANTONE5125,
                // for example 0.47 against 0.65 in the first position.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.47, 0.64, 0.28, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5135 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5145 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5145
        {
            get
            {
                // Full tint gives {0.3, 0.44, 0.13, 0}. The second output is the largest, as in
                // the other members of this series.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.3, 0.44, 0.13, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5145 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5155 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5155
        {
            get
            {
                // C1 {0.17, 0.29, 0.08, 0}; only the last output is zero at tint 1.0.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.17, 0.29, 0.08, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5155 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5165 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5165
        {
            get
            {
                // C1 {0.08, 0.17, 0.05, 0}; the second entry is about double the first.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.08, 0.17, 0.05, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5165 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5175 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5175
        {
            get
            {
                // The smallest C1 of this series, {0.05, 0.1, 0.03, 0}. At tint 1.0 no output
                // exceeds 0.1.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.05, 0.1, 0.03, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5175 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 518 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE518
        {
            // Like every getter here, this one returns a new instance per call, so changing the
            // result does not change what the next read of PANTONE518 returns.
            get
            {
                // C1 {0.7, 1, 0.55, 0.25}: two outputs reach 0.5 or more and the second is at its
                // upper bound of 1.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.7, 1, 0.55, 0.25 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 518 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 519 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE519
        {
            get
            {
                // Full tint gives {0.67, 1, 0.3, 0.1}. It shares the leading 1 in the second
                // position with PANTONE518 and PANTONE520.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.67, 1, 0.3, 0.1 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 519 U",
                    TintTransform = function
                });
            }
        }

        /// <summary>
        /// Gets PANTONE 520 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE520
        {
            get
            {
                // C1 {0.64, 1, 0.12, 0}. Compared with PANTONE519, the third output falls from 0.3
                // to 0.12 and the fourth from 0.1 to 0.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.64, 1, 0.12, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 520 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 521 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE521
        {
            get
            {
                // From here through PANTONE524 the last two C1 entries are both zero, so only the
                // first two outputs vary with tint. This one ends at {0.27, 0.47} in those
                // positions.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.27, 0.47, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 521 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 522 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE522
        {
            get
            {
                // C1 {0.17, 0.37, 0, 0}; at tint 1.0 the second output is a little more than
                // double the first.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.17, 0.37, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 522 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 523 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE523
        {
            get
            {
                // C1 {0.1, 0.26, 0, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.1, 0.26, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 523 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 524 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE524
        {
            get
            {
                // C1 {0.06, 0.15, 0, 0}: the smallest first two entries among PANTONE521 to
                // PANTONE524.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.06, 0.15, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 524 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5185 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5185
        {
            get
            {
                // C1 {0.8, 1, 0.85, 0.25}; the third output at full tint, 0.85, is higher than the
                // first.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.8, 1, 0.85, 0.25 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5185 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5195 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5195
        {
            get
            {
                // Full tint gives {0.72, 0.9, 0.75, 0.15}; this is one of the few C1 arrays here
                // with no entry at 0 or 1.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.72, 0.9, 0.75, 0.15 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5195 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5205 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5205
        {
            get
            {
                // C1 {0.5, 0.58, 0.5, 0}; the first and third outputs are equal at tint 1.0.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.5, 0.58, 0.5, 0 } };
                // The colorant string must match the property name's number exactly if callers
                // rely on the pattern used everywhere in this class, here "PANTONE 5205 U".
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5205 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5215 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5215
        {
            get
            {
                // C1 {0.28, 0.35, 0.24, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.28, 0.35, 0.24, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5215 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5225 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5225
        {
            get
            {
                // C1 {0.17, 0.25, 0.15, 0}; each entry is below the matching one in PANTONE5215.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.17, 0.25, 0.15, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5225 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5235 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5235
        {
            get
            {
                // C1 {0.1, 0.15, 0.1, 0}; first and third outputs match again, as in PANTONE5205.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.1, 0.15, 0.1, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5235 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5245 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5245
        {
            get
            {
                // C1 {0.06, 0.08, 0.07, 0}; at tint 1.0 every output stays below 0.1.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.06, 0.08, 0.07, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5245 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 525 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE525
        {
            get
            {
                // C1 {0.84, 1, 0.45, 0.05}; the fourth output is small but nonzero.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.84, 1, 0.45, 0.05 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 525 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 526 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE526
        {
            get
            {
                // C1 {0.76, 1, 0.07, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.76, 1, 0.07, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 526 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 527 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE527
        {
            get
            {
                // C1 {0.73, 1, 0, 0} holds three integer literals. C# still infers double[]
                // because 0.73 is a double. An all-integer list such as {1, 0, 0, 0} would infer
                // int[] instead, so write 1.0 when editing such a row.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.73, 1, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 527 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 528 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE528
        {
            get
            {
                // C1 {0.41, 0.55, 0, 0}; from PANTONE527 to PANTONE531 only the first two outputs
                // are nonzero.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.41, 0.55, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 528 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 529 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE529
        {
            get
            {
                // C1 {0.26, 0.4, 0, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.26, 0.4, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 529 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 530 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE530
        {
            get
            {
                // C1 {0.18, 0.31, 0, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.18, 0.31, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 530 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 531 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE531
        {
            get
            {
                // C1 {0.1, 0.2, 0, 0}: the second output is exactly twice the first at full tint.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.1, 0.2, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 531 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5255 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5255
        {
            get
            {
                // C1 {1, 0.8, 0, 0.55}. From PANTONE5255 through PANTONE5315 the third entry is
                // zero while the fourth is not.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.8, 0, 0.55 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5255 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5265 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5265
        {
            get
            {
                // C1 {0.77, 0.7, 0, 0.4}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.77, 0.7, 0, 0.4 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5265 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5275 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5275
        {
            get
            {
                // C1 {0.6, 0.47, 0, 0.3}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.6, 0.47, 0, 0.3 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5275 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5285 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5285
        {
            get
            {
                // C1 {0.31, 0.27, 0, 0.2}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.31, 0.27, 0, 0.2 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5285 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5295 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5295
        {
            get
            {
                // C1 {0.2, 0.15, 0, 0.1}; the fourth output is half the first at tint 1.0.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.2, 0.15, 0, 0.1 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5295 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5305 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5305
        {
            get
            {
                // C1 {0.14, 0.1, 0, 0.06}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.14, 0.1, 0, 0.06 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5305 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5315 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5315
        {
            get
            {
                // C1 {0.06, 0.06, 0, 0.05}; the first two outputs are equal.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.06, 0.06, 0, 0.05 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5315 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 532 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE532
        {
            get
            {
                // C1 {1, 0.8, 0.7, 0.25}: the first output is at its upper bound and all four are
                // nonzero.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.8, 0.7, 0.25 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 532 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 533 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE533
        {
            get
            {
                // C1 {1, 0.83, 0.46, 0.13}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.83, 0.46, 0.13 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 533 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 534 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE534
        {
            get
            {
                // C1 {1, 0.8, 0.3, 0.05}. Compared with PANTONE532, only the third and fourth
                // entries differ.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.8, 0.3, 0.05 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 534 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 535 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE535
        {
            get
            {
                // C1 {0.42, 0.27, 0.07, 0}; from PANTONE535 to PANTONE538 the fourth entry is
                // zero.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.42, 0.27, 0.07, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 535 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 536 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE536
        {
            get
            {
                // C1 {0.31, 0.2, 0.05, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.31, 0.2, 0.05, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 536 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 537 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE537
        {
            get
            {
                // C1 {0.22, 0.12, 0.03, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.22, 0.12, 0.03, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 537 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 538 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE538
        {
            get
            {
                // C1 {0.12, 0.07, 0.02, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.12, 0.07, 0.02, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 538 U",
                    TintTransform = function
                });
            }
        }

        /// <summary>
        /// Gets PANTONE 539 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE539
        {
            get
            {
                // C1 {1, 0.49, 0, 0.7}; the fourth output at full tint, 0.7, is larger than the
                // second.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.49, 0, 0.7 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 539 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 540 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE540
        {
            get
            {
                // C1 {1, 0.55, 0, 0.55}; the second and fourth outputs are equal.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.55, 0, 0.55 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 540 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 541 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE541
        {
            get
            {
                // C1 {1, 0.57, 0, 0.38}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.57, 0, 0.38 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 541 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 542 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE542
        {
            get
            {
                // C1 {0.62, 0.22, 0, 0.03}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.62, 0.22, 0, 0.03 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 542 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 543 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE543
        {
            get
            {
                // C1 {0.41, 0.11, 0, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.41, 0.11, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 543 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 544 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE544
        {
            get
            {
                // C1 {0.3, 0.06, 0, 0}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.3, 0.06, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 544 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 545 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE545
        {
            get
            {
                // C1 {0.22, 0.03, 0, 0}; at tint 1.0 the second output is just 0.03.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.22, 0.03, 0, 0 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 545 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5395 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5395
        {
            get
            {
                // C1 {1, 0.44, 0, 0.76}. From PANTONE5395 through PANTONE5455 the third entry is
                // zero and the fourth is nonzero.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.44, 0, 0.76 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5395 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5405 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5405
        {
            get
            {
                // C1 {0.58, 0.17, 0, 0.46}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.58, 0.17, 0, 0.46 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5405 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5415 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5415
        {
            get
            {
                // C1 {0.42, 0.08, 0, 0.4}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.42, 0.08, 0, 0.4 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5415 U",
                    TintTransform = function
                });
            }
        }

        /// <summary>
        /// Gets PANTONE 5425 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5425
        {
            get
            {
                // C1 {0.3, 0.04, 0, 0.31}; here the fourth output is slightly above the first.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.3, 0.04, 0, 0.31 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5425 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5435 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5435
        {
            get
            {
                // C1 {0.13, 0.03, 0, 0.17}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.13, 0.03, 0, 0.17 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5435 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5445 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5445
        {
            get
            {
                // C1 {0.08, 0.01, 0, 0.13}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.08, 0.01, 0, 0.13 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5445 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 5455 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE5455
        {
            get
            {
                // C1 {0.06, 0, 0, 0.09}: two zero entries, so at tint 1.0 only the first and
                // fourth outputs are nonzero.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.06, 0, 0, 0.09 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 5455 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 546 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE546
        {
            get
            {
                // C1 {0.95, 0.09, 0, 0.83}; the first output is just under 1, not at it.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 0.95, 0.09, 0, 0.83 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 546 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 547 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE547
        {
            get
            {
                // C1 {1, 0.19, 0, 0.75}.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.19, 0, 0.75 } };
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 547 U",
                    TintTransform = function
                });
            }
        }
        /// <summary>
        /// Gets PANTONE 548 Uncoated color.
        /// </summary>
        public static PdfPantoneColor PANTONE548
        {
            // The last getter follows the same pattern: a new function, a new space and a new
            // color on every read, with nothing cached.
            get
            {
                // C1 {1, 0.24, 0, 0.64}; at full tint the fourth output is 0.64.
                PdfExponentialFunction function = new PdfExponentialFunction(true) { C1 = new[] { 1, 0.24, 0, 0.64 } };
                // The colorant is "PANTONE 548 U". Renaming it would send this color to a
                // different ink plate in any PDF output that also uses the old name.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "PANTONE 548 U",
                    TintTransform = function
                });
            }
        }
    }
}
