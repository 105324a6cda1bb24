/*
 * Supplies named Pantone spot colors as static read-only properties of the partial PdfPantoneColor
 * class. Each getter builds a PdfExponentialFunction, sets its C1 array to four fractions,
 * attaches it as the TintTransform of a new PdfSeparationColorSpace whose Colorant is the ink
 * name, and passes that space to the PdfPantoneColor constructor. The getters have no backing
 * fields and share no state, so every read constructs new objects that a caller may change without
 * affecting later reads. The getters differ only in the colorant string and the four C1 values.
 */
using System;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Pantone special-purpose ink color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets Pantone SP 3935 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3935
        {
            // This getter runs on every read. Two reads of PANTONE3935 therefore give two distinct
            // objects, which a reference comparison treats as different.
            get
            {
                // The Boolean argument goes to the PdfExponentialFunction constructor unchanged,
                // and only C1 is set afterwards, so C0, the exponent and the domain are whatever
                // that constructor leaves. A PDF exponential (Type 2) function computes C0 + x^N ×
                // (C1 − C0). At input 1.0 its result equals C1 for any N, so C1 is what the tint
                // transform returns for a full tint of this ink.
                var tintTransform = new PdfExponentialFunction(true);
                // C# has no octal literals, so a leading zero is plain decimal: 01.00f is 1.00,
                // and 01.00f / 100f is 0.01. 68f / 100f is 0.68. The divisions run in float and
                // the results widen to double, so each stored value is the float nearest the
                // fraction rather than the double nearest it. The unsuffixed 0 entries are int
                // constants that convert exactly to 0.0.
                tintTransform.C1 = new Double[4] { 01.00f / 100f, 0, 68f / 100f, 0 };

                // The object initializer sets Colorant and TintTransform after the
                // PdfSeparationColorSpace constructor returns, and only then is the space handed
                // to the PdfPantoneColor constructor. Under PDF Separation rules the colorant
                // string names the ink that output uses, so changing the string changes which ink
                // is targeted.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3935 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 3945 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3945
        {
            // Like every getter here, this one caches nothing and rebuilds the whole object graph
            // on each access.
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 003f is decimal 3, so the first entry is 0.03, and 85f / 100f gives 0.85. The
                // array size 4 is written into the expression, so the compiler rejects an
                // initializer with any other number of entries.
                tintTransform.C1 = new Double[4] { 003f / 100f, 0, 85f / 100f, 0 };

                // Apart from the C1 values, the colorant "3945 C" is the only thing that
                // distinguishes this space from its neighbours.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3945 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 3955 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3955
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 06f / 100f is 0.06, and 100f / 100f is exactly 1.0. Writing 1 as a division
                // keeps the form of the other entries but stores the same value as a literal 1.
                tintTransform.C1 = new Double[4] { 06f / 100f, 0, 100f / 100f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3955 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 3965 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3965
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The last entry, 0f / 100f, evaluates to 0.0, the same value as the unsuffixed 0
                // in the second slot.
                tintTransform.C1 = new Double[4] { 08f / 100f, 0, 100f / 100f, 0f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3965 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 3975 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3975
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // The first two entries are 0. The last two are 1.0 and 0.29, where 029f / 100f
                // gives 0.29 because the leading zero is ignored.
                tintTransform.C1 = new Double[4] { 0, 0, 100f / 100f, 029f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3975 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 3985 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3985
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 003f / 100f gives 0.03 and 041f / 100f gives 0.41, with the remaining entries 0
                // and 1.0.
                tintTransform.C1 = new Double[4] { 0, 003f / 100f, 100f / 100f, 041f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3985 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 3995 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE3995
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // This array matches PANTONE3985 in its first three entries and differs only in
                // the last, which is 064f / 100f = 0.64 instead of 0.41.
                tintTransform.C1 = new Double[4] { 0, 003f / 100f, 100f / 100f, 064f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3995 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 400 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE400
        {
            // Each getter from here through PANTONE412 keeps the first C1 entry at 0 and varies
            // the other three.
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 3f / 100f = 0.03, 006f / 100f = 0.06 and 016f / 100f = 0.16. The first entry is
                // the int 0, widened to 0.0.
                tintTransform.C1 = new Double[4] { 0, 3f / 100f, 006f / 100f, 016f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "400 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 401 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE401
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 005f / 100f = 0.05, 11f / 100f = 0.11 and 023f / 100f = 0.23.
                tintTransform.C1 = new Double[4] { 0, 005f / 100f, 11f / 100f, 023f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "401 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 402 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE402
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 6f / 100f = 0.06, 14f / 100f = 0.14 and 031f / 100f = 0.31.
                tintTransform.C1 = new Double[4] { 0, 6f / 100f, 14f / 100f, 031f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "402 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 403 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE403
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // None of these literals has a leading zero: 7f / 100f = 0.07, 17f / 100f = 0.17
                // and 43f / 100f = 0.43.
                tintTransform.C1 = new Double[4] { 0, 7f / 100f, 17f / 100f, 43f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "403 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 404 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE404
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 8f / 100f = 0.08, 22f / 100f = 0.22 and 056f / 100f = 0.56.
                tintTransform.C1 = new Double[4] { 0, 8f / 100f, 22f / 100f, 056f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "404 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 405 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE405
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 1f / 10f is another way of writing 0.1, and it yields the same float as 10f /
                // 100f because both divisions are correctly rounded from the same exact quotient.
                // Widened to double, that float reads about 0.100000001. The other entries are 33f
                // / 100f = 0.33 and 072f / 100f = 0.72.
                tintTransform.C1 = new Double[4] { 0, 1f / 10f, 33f / 100f, 072f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "405 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 406 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE406
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 5f / 100f = 0.05, 6f / 100f = 0.06 and 016f / 100f = 0.16. The third and fourth
                // entries equal those of PANTONE400, and only the second entry is larger.
                tintTransform.C1 = new Double[4] { 0, 5f / 100f, 6f / 100f, 016f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "406 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 407 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE407
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 8f / 100f = 0.08, 9f / 100f = 0.09 and 026f / 100f = 0.26.
                tintTransform.C1 = new Double[4] { 0, 8f / 100f, 9f / 100f, 026f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "407 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 408 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE408
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 1f / 10f = 0.1, 11f / 100f = 0.11 and 034f / 100f = 0.34. The divisors differ
                // between entries, so each one has to be read with its own denominator.
                tintTransform.C1 = new Double[4] { 0, 1f / 10f, 11f / 100f, 034f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "408 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 409 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE409
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 13f / 100f = 0.13, 15f / 100f = 0.15 and 045f / 100f = 0.45.
                tintTransform.C1 = new Double[4] { 0, 13f / 100f, 15f / 100f, 045f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "409 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 410 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE410
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 18f / 100f = 0.18, 21f / 100f = 0.21 and 056f / 100f = 0.56.
                tintTransform.C1 = new Double[4] { 0, 18f / 100f, 21f / 100f, 056f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "410 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 411 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE411
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 27f / 100f = 0.27, 36f / 100f = 0.36 and 072f / 100f = 0.72.
                tintTransform.C1 = new Double[4] { 0, 27f / 100f, 36f / 100f, 072f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "411 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 412 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE412
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 3f / 10f = 0.3, 66f / 100f = 0.66 and 098f / 100f = 0.98. The last is the
                // largest entry in this array and still below 1.0.
                tintTransform.C1 = new Double[4] { 0, 3f / 10f, 66f / 100f, 098f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "412 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 413 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE413
        {
            // From PANTONE413 through PANTONE416 the first two C1 entries are both 0.
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Only the last two entries are non-zero: 9f / 100f = 0.09 and 02f / 10f = 0.2.
                // The second of these is divided by 10, not 100.
                tintTransform.C1 = new Double[4] { 0, 0, 9f / 100f, 02f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "413 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 414 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE414
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 1f / 10f = 0.1 and 03f / 10f = 0.3. Both divisors are 10, so the leading zero in
                // 03f does not make it a hundredths value.
                tintTransform.C1 = new Double[4] { 0, 0, 1f / 10f, 03f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "414 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 415 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE415
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 12f / 100f = 0.12 and 041f / 100f = 0.41, after two zero entries.
                tintTransform.C1 = new Double[4] { 0, 0, 12f / 100f, 041f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "415 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 416 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE416
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 16f / 100f = 0.16 and 05f / 10f = 0.5.
                tintTransform.C1 = new Double[4] { 0, 0, 16f / 100f, 05f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "416 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 417 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE417
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 01f / 100f = 0.01, 25f / 100f = 0.25 and 065f / 100f = 0.65, with the second
                // entry 0.
                tintTransform.C1 = new Double[4] { 01f / 100f, 0, 25f / 100f, 065f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "417 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 418 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE418
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 003f / 100f = 0.03, 31f / 100f = 0.31 and 075f / 100f = 0.75.
                tintTransform.C1 = new Double[4] { 003f / 100f, 0, 31f / 100f, 075f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "418 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 419 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE419
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 29f / 100f = 0.29 and 36f / 100f = 0.36. The final entry is the int literal 1,
                // which converts exactly to 1.0.
                tintTransform.C1 = new Double[4] { 29f / 100f, 0, 36f / 100f, 1 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "419 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 420 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE420
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // Only the final entry is non-zero, 015f / 100f = 0.15. The getters PANTONE420
                // through PANTONE427 all follow this pattern, each with a different last value.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 015f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "420 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 421 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE421
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 026f / 100f = 0.26 in the last slot.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 026f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "421 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 422 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE422
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 033f / 100f = 0.33 in the last slot.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 033f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "422 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 423 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE423
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 044f / 100f = 0.44 in the last slot.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 044f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "423 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 424 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE424
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 061f / 100f = 0.61 in the last slot.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 061f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "424 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 425 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE425
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 077f / 100f = 0.77 in the last slot.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 077f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "425 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 426 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE426
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 099f / 100f = 0.99, so even the largest value in this group stays below 1.0.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 099f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "426 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 427 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE427
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 011f / 100f = 0.11. This is lower than PANTONE420's 0.15 even though the
                // colorant number is higher, so the values are not ordered by name.
                tintTransform.C1 = new Double[4] { 0, 0, 0, 011f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "427 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 428 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE428
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 2f / 100f = 0.02 in the first slot and 18f / 100f = 0.18 in the last, with zeros
                // between them.
                tintTransform.C1 = new Double[4] { 2f / 100f, 0, 0, 18f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "428 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 429 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE429
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 003f / 100f = 0.03 and 032f / 100f = 0.32, with zeros in the middle slots.
                tintTransform.C1 = new Double[4] { 003f / 100f, 0, 0, 032f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "429 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 430 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE430
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 5f / 100f = 0.05 and 045f / 100f = 0.45.
                tintTransform.C1 = new Double[4] { 5f / 100f, 0, 0, 045f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "430 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 431 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE431
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 11f / 100f = 0.11, 01f / 100f = 0.01 and 064f / 100f = 0.64, with the third
                // entry 0.
                tintTransform.C1 = new Double[4] { 11f / 100f, 01f / 100f, 0, 064f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "431 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 432 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE432
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 23f / 100f = 0.23, 02f / 100f = 0.02 and 077f / 100f = 0.77. The middle value is
                // 0.02 rather than 0.2 because its divisor is 100, unlike 02f / 10f elsewhere.
                tintTransform.C1 = new Double[4] { 23f / 100f, 02f / 100f, 0, 077f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "432 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 433 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE433
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 33f / 100f = 0.33, 03f / 100f = 0.03 and 095f / 100f = 0.95.
                tintTransform.C1 = new Double[4] { 33f / 100f, 03f / 100f, 0, 095f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "433 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 434 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE434
        {
            // From PANTONE434 through PANTONE437 the last C1 entry is 0 and the first three vary.
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 07f / 100f = 0.07, 09f / 100f = 0.09 and 01f / 10f = 0.1.
                tintTransform.C1 = new Double[4] { 07f / 100f, 09f / 100f, 01f / 10f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "434 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 435 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE435
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 13f / 100f = 0.13, and both 15f / 100f and 015f / 100f give 0.15. The second and
                // third entries are therefore equal even though they are written differently.
                tintTransform.C1 = new Double[4] { 13f / 100f, 15f / 100f, 015f / 100f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "435 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 436 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE436
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 024f / 100f, 025f / 100f and 026f / 100f give 0.24, 0.25 and 0.26.
                tintTransform.C1 = new Double[4] { 024f / 100f, 025f / 100f, 026f / 100f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "436 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 437 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE437
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 046f / 100f, 045f / 100f and 049f / 100f give 0.46, 0.45 and 0.49.
                tintTransform.C1 = new Double[4] { 046f / 100f, 045f / 100f, 049f / 100f, 0 };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "437 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 438 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE438
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 075f / 100f = 0.75 and 068f / 100f = 0.68. The third entry is the int 1, which
                // becomes 1.0, and 01f / 10f = 0.1.
                tintTransform.C1 = new Double[4] { 075f / 100f, 068f / 100f, 1, 01f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "438 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 439 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE439
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 8f / 10f = 0.8, 073f / 100f = 0.73, the int 1 becomes 1.0, and 02f / 10f = 0.2.
                tintTransform.C1 = new Double[4] { 8f / 10f, 073f / 100f, 1, 02f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "439 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 440 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE440
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 082f / 100f = 0.82, 076f / 100f = 0.76, the int 1 becomes 1.0, and 03f / 10f =
                // 0.3.
                tintTransform.C1 = new Double[4] { 082f / 100f, 076f / 100f, 1, 03f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "440 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 441 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE441
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 06f / 100f = 0.06, 7f / 100f = 0.07 and 009f / 100f = 0.09, with the second
                // entry 0.
                tintTransform.C1 = new Double[4] { 06f / 100f, 0, 7f / 100f, 009f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "441 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 442 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE442
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 08f / 100f = 0.08, 9f / 100f = 0.09 and 019f / 100f = 0.19.
                tintTransform.C1 = new Double[4] { 08f / 100f, 0, 9f / 100f, 019f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "442 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 443 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE443
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 012f / 100f gives 0.12 in both the first and third slots, and 03f / 10f = 0.3.
                tintTransform.C1 = new Double[4] { 012f / 100f, 0, 012f / 100f, 03f / 10f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "443 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 444 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE444
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 015f / 100f gives 0.15 in both the first and third slots, and 042f / 100f =
                // 0.42.
                tintTransform.C1 = new Double[4] { 015f / 100f, 0, 015f / 100f, 042f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "444 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 445 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE445
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 02f / 10f gives 0.2 in both the first and third slots, and 065f / 100f = 0.65.
                tintTransform.C1 = new Double[4] { 02f / 10f, 0, 02f / 10f, 065f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "445 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 446 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE446
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 021f / 100f = 0.21, 023f / 100f = 0.23 and 075f / 100f = 0.75.
                tintTransform.C1 = new Double[4] { 021f / 100f, 0, 023f / 100f, 075f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "446 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP 447 C color.
        /// </summary>
        public static PdfPantoneColor PANTONE447
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 016f / 100f = 0.16, 031f / 100f = 0.31 and 082f / 100f = 0.82.
                tintTransform.C1 = new Double[4] { 016f / 100f, 0, 031f / 100f, 082f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "447 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP Warm Gray C color.
        /// </summary>
        public static PdfPantoneColor WarmGray1
        {
            // The property is named WarmGray1, while the Colorant string is "Warm Gray 1 C", with
            // spaces and a trailing C. Only the string reaches the color space.
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 2f / 100f = 0.02, 3f / 100f = 0.03 and 06f / 100f = 0.06, with the first entry
                // 0, as in every Warm Gray getter.
                tintTransform.C1 = new Double[4] { 0, 2f / 100f, 3f / 100f, 06f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "Warm Gray 1 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP Warm Gray C color.
        /// </summary>
        public static PdfPantoneColor WarmGray2
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 2f / 100f = 0.02, 5f / 100f = 0.05 and 09f / 100f = 0.09.
                tintTransform.C1 = new Double[4] { 0, 2f / 100f, 5f / 100f, 09f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "Warm Gray 2 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP Warm Gray C color.
        /// </summary>
        public static PdfPantoneColor WarmGray3
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 4f / 100f = 0.04, 8f / 100f = 0.08 and 017f / 100f = 0.17.
                tintTransform.C1 = new Double[4] { 0, 4f / 100f, 8f / 100f, 017f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "Warm Gray 3 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP Warm Gray C color.
        /// </summary>
        public static PdfPantoneColor WarmGray4
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 4f / 100f = 0.04, 9f / 100f = 0.09 and 024f / 100f = 0.24.
                tintTransform.C1 = new Double[4] { 0, 4f / 100f, 9f / 100f, 024f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "Warm Gray 4 C",
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gets Pantone SP Warm Gray C color.
        /// </summary>
        public static PdfPantoneColor WarmGray5
        {
            get
            {
                var tintTransform = new PdfExponentialFunction(true);
                // 5f / 100f = 0.05, 1f / 10f = 0.1 and 029f / 100f = 0.29. Like every getter here,
                // this one returns a newly built color on each read.
                tintTransform.C1 = new Double[4] { 0, 5f / 100f, 1f / 10f, 029f / 100f };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "Warm Gray 5 C",
                    TintTransform = tintTransform
                });
            }
        }
    }
}
