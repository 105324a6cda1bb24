/*
 * Exposes named spot colors as static properties of the partial PdfPantoneColor class, each built
 * fresh on every read. Every getter follows the same three steps: it creates an exponential
 * function, sets that function's C1 array to four numbers, and installs the function as the tint
 * transform of a new separation color space whose Colorant string names the ink. That space is
 * then passed to the PdfPantoneColor constructor. No field is cached and no state is shared
 * between getters, so properties may be read in any order and two reads never return the same
 * object. The entries differ only in the colorant string and the four C1 values.
 */
namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PANTONE spot color defined by separation color space with tint transform exponential function.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets PANTONE313 color.
        /// </summary>
        public static PdfPantoneColor PANTONE313
        {
            // Runs on every access, so PANTONE313 returns a new PdfPantoneColor each time: two
            // reads compared by reference are not equal, and changing one result's function leaves
            // later reads untouched.
            get
            {
                // Every getter in this file passes true to this constructor; what that flag does
                // is decided inside PdfExponentialFunction, not here.
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // For a PDF exponential function the output at input 1.0 equals C1 whatever C0 and
                // the exponent are, since C0 + 1^N × (C1 − C0) = C1. Full tint of this ink
                // therefore yields 1.0, 0.0, 0.08, 0.13. The f-suffixed literals are floats
                // widened to double, so 0.08f is stored as about 0.0799999982, not exactly 0.08.
                function.C1 = new double[] { 1.0, 0.0, 0.08f, 0.13f };
                // The object initializer sets Colorant and TintTransform after the
                // PdfSeparationColorSpace constructor runs but before the space is handed to the
                // PdfPantoneColor constructor, so that constructor receives both already filled
                // in.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 313 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE314 color
        /// </summary>
        public static PdfPantoneColor PANTONE314
        {
            // Each read allocates a function, an array, a color space and a color; keep the result
            // in a local when the same color is used many times.
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Against PANTONE313 only the last two outputs change, 0.08 to 0.09 and 0.13 to
                // 0.3, giving 1.0, 0.0, about 0.09, about 0.3 at full tint.
                function.C1 = new double[] { 1.0, 0.0, 0.09f, 0.3f };
                // The property name drops the spaces and the trailing "CV" that the colorant
                // string keeps, so the two cannot be used interchangeably as lookup keys.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 314 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE315 color
        /// </summary>
        public static PdfPantoneColor PANTONE315
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output is 1.0, 0.0, about 0.12, about 0.43; 0.43f widens to roughly
                // 0.430000007, so an exact equality test against the double 0.43 fails.
                function.C1 = new double[] { 1.0, 0.0, 0.12f, 0.43f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 315 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE316 color
        /// </summary>
        public static PdfPantoneColor PANTONE316
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Last of the 313 to 316 run: the first two values stay 1.0 and 0.0 while the
                // third and fourth grow to 0.27 and 0.68.
                function.C1 = new double[] { 1.0, 0.0, 0.27f, 0.68f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 316 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3105 color
        /// </summary>
        public static PdfPantoneColor PANTONE3105
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first value is below 1.0 and the last is 0.0, so full tint gives about 0.43,
                // 0.0, about 0.12, 0.0; the 3105, 3115 and 3125 entries raise only the first and
                // third values.
                function.C1 = new double[] { 0.43f, 0.0, 0.12f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3105 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3115 color
        /// </summary>
        public static PdfPantoneColor PANTONE3115
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output is about 0.63, 0.0, 0.18, 0.0; compared with PANTONE3105 the
                // first value grows by 0.2 and the third by 0.06.
                function.C1 = new double[] { 0.63f, 0.0, 0.18f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3115 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3125 color
        /// </summary>
        public static PdfPantoneColor PANTONE3125
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Outputs at full tint are about 0.83, 0.0, 0.21, 0.0, the highest first value of
                // the three entries ending in 0.0 before PANTONE3135 returns to 1.0.
                function.C1 = new double[] { 0.83f, 0.0, 0.21f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3125 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3135 color
        /// </summary>
        public static PdfPantoneColor PANTONE3135
        {
            // Same construction as the other getters; only the colorant name and the C1 numbers
            // set below distinguish this color.
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first value is back to 1.0 and the fourth is nonzero: 1.0, 0.0, about 0.16,
                // about 0.09 at full tint.
                function.C1 = new double[] { 1.0, 0.0, 0.16f, 0.09f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3135 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3145 color
        /// </summary>
        public static PdfPantoneColor PANTONE3145
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full tint gives 1.0, 0.0, about 0.19, about 0.23; this array belongs to this one
                // function, since every read allocates a new one.
                function.C1 = new double[] { 1.0, 0.0, 0.19f, 0.23f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3145 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3155 color
        /// </summary>
        public static PdfPantoneColor PANTONE3155
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.24, about 0.38.
                function.C1 = new double[] { 1.0, 0.0, 0.24f, 0.38f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3155 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3165 color
        /// </summary>
        public static PdfPantoneColor PANTONE3165
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.28, about 0.65, the largest fourth value of
                // the 3135 to 3165 run.
                function.C1 = new double[] { 1.0, 0.0, 0.28f, 0.65f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3165 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE317 color
        /// </summary>
        public static PdfPantoneColor PANTONE317
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.18, 0.0, about 0.08, 0.0; 0.18f widens to about
                // 0.180000007.
                function.C1 = new double[] { 0.18f, 0.0, 0.08f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 317 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE318 color
        /// </summary>
        public static PdfPantoneColor PANTONE318
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.38, 0.0, about 0.15, 0.0.
                function.C1 = new double[] { 0.38f, 0.0, 0.15f, 0.0 };
                // Changing this string renames the separation that the color space describes,
                // while C1 stays the same.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 318 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE319 color
        /// </summary>
        public static PdfPantoneColor PANTONE319
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.52, 0.0, about 0.19, 0.0, closing the 317 to 319 run in
                // which only the first and third values rise.
                function.C1 = new double[] { 0.52f, 0.0, 0.19f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 319 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE320 color
        /// </summary>
        public static PdfPantoneColor PANTONE320
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.31, about 0.07.
                function.C1 = new double[] { 1.0, 0.0, 0.31f, 0.07f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 320 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE321 color
        /// </summary>
        public static PdfPantoneColor PANTONE321
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Same third value as PANTONE320 (0.31f); only the fourth differs, about 0.23
                // instead of about 0.07.
                function.C1 = new double[] { 1.0, 0.0, 0.31f, 0.23f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 321 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE322 color
        /// </summary>
        public static PdfPantoneColor PANTONE322
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.33, about 0.35.
                function.C1 = new double[] { 1.0, 0.0, 0.33f, 0.35f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 322 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE323 color
        /// </summary>
        public static PdfPantoneColor PANTONE323
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.38, about 0.47.
                function.C1 = new double[] { 1.0, 0.0, 0.38f, 0.47f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 323 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE324 color
        /// </summary>
        public static PdfPantoneColor PANTONE324
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.28, 0.0, about 0.12, 0.0.
                function.C1 = new double[] { 0.28f, 0.0, 0.12f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 324 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE325 color
        /// </summary>
        public static PdfPantoneColor PANTONE325
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.56, 0.0, about 0.26, 0.0.
                function.C1 = new double[] { 0.56f, 0.0, 0.26f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 325 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE326 color
        /// </summary>
        public static PdfPantoneColor PANTONE326
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.87, 0.0, about 0.38, 0.0.
                function.C1 = new double[] { 0.87f, 0.0, 0.38f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 326 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE327 color
        /// </summary>
        public static PdfPantoneColor PANTONE327
        {
            // The getter holds no lock and touches no shared data, so concurrent reads each build
            // their own objects.
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.44, about 0.17.
                function.C1 = new double[] { 1.0, 0.0, 0.44f, 0.17f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 327 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE328 color
        /// </summary>
        public static PdfPantoneColor PANTONE328
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.45, about 0.32.
                function.C1 = new double[] { 1.0, 0.0, 0.45f, 0.32f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 328 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE329 color
        /// </summary>
        public static PdfPantoneColor PANTONE329
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third and fourth values are both 0.46f; they widen to the same double, so
                // the two outputs at full tint are equal to each other, about 0.46.
                function.C1 = new double[] { 1.0, 0.0, 0.46f, 0.46f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 329 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE330 color
        /// </summary>
        public static PdfPantoneColor PANTONE330
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.48, about 0.6; 0.6f widens to about
                // 0.600000024.
                function.C1 = new double[] { 1.0, 0.0, 0.48f, 0.6f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 330 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3242 color
        /// </summary>
        public static PdfPantoneColor PANTONE3242
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.37, 0.0, about 0.18, 0.0.
                function.C1 = new double[] { 0.37f, 0.0, 0.18f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3242 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3252 color
        /// </summary>
        public static PdfPantoneColor PANTONE3252
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.47, 0.0, about 0.24, 0.0.
                function.C1 = new double[] { 0.47f, 0.0, 0.24f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3252 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3262 color
        /// </summary>
        public static PdfPantoneColor PANTONE3262
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.71, 0.0, about 0.33, 0.0.
                function.C1 = new double[] { 0.71f, 0.0, 0.33f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3262 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3272 color
        /// </summary>
        public static PdfPantoneColor PANTONE3272
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Only two outputs are nonzero, 1.0 and about 0.44; the fourth is 0.0 even though
                // the first is 1.0, unlike the 3282 to 3302 entries that follow.
                function.C1 = new double[] { 1.0, 0.0, 0.44f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3272 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3282 color
        /// </summary>
        public static PdfPantoneColor PANTONE3282
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.46, about 0.15.
                function.C1 = new double[] { 1.0, 0.0, 0.46f, 0.15f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3282 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3292 color
        /// </summary>
        public static PdfPantoneColor PANTONE3292
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.49, about 0.46.
                function.C1 = new double[] { 1.0, 0.0, 0.49f, 0.46f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3292 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3302 color
        /// </summary>
        public static PdfPantoneColor PANTONE3302
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.54, about 0.69.
                function.C1 = new double[] { 1.0, 0.0, 0.54f, 0.69f };
                // The colorant string is the only place the ink name appears in the built object;
                // the property name is not passed on.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3302 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3245 color
        /// </summary>
        public static PdfPantoneColor PANTONE3245
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.34, 0.0, about 0.19, 0.0.
                function.C1 = new double[] { 0.34f, 0.0, 0.19f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3245 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3255 color
        /// </summary>
        public static PdfPantoneColor PANTONE3255
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.49, 0.0, about 0.28, 0.0.
                function.C1 = new double[] { 0.49f, 0.0, 0.28f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3255 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3265 color
        /// </summary>
        public static PdfPantoneColor PANTONE3265
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.69, 0.0, about 0.37, 0.0.
                function.C1 = new double[] { 0.69f, 0.0, 0.37f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3265 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3275 color
        /// </summary>
        public static PdfPantoneColor PANTONE3275
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.95, 0.0, about 0.47, 0.0.
                function.C1 = new double[] { 0.95f, 0.0, 0.47f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3275 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3285 color
        /// </summary>
        public static PdfPantoneColor PANTONE3285
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The 0.5 literal has no f suffix and is a double; 0.5 is exact in both types, so
                // the third full-tint output is exactly 0.5, while 0.07f becomes about
                // 0.0700000003.
                function.C1 = new double[] { 1.0, 0.0, 0.5, 0.07f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3285 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3295 color
        /// </summary>
        public static PdfPantoneColor PANTONE3295
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.53, about 0.21.
                function.C1 = new double[] { 1.0, 0.0, 0.53f, 0.21f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3295 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3305 color
        /// </summary>
        public static PdfPantoneColor PANTONE3305
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The third and fourth values are both 0.61f and widen to the same double, so full
                // tint gives 1.0, 0.0 and two equal outputs of about 0.61.
                function.C1 = new double[] { 1.0, 0.0, 0.61f, 0.61f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3305 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3248 color
        /// </summary>
        public static PdfPantoneColor PANTONE3248
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.43, 0.0, about 0.24, 0.0.
                function.C1 = new double[] { 0.43f, 0.0, 0.24f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3248 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3258 color
        /// </summary>
        public static PdfPantoneColor PANTONE3258
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.59, 0.0, about 0.33, 0.0.
                function.C1 = new double[] { 0.59f, 0.0, 0.33f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3258 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3268 color
        /// </summary>
        public static PdfPantoneColor PANTONE3268
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.9, 0.0, about 0.49, 0.0; 0.9f widens to about
                // 0.899999976, slightly below 0.9.
                function.C1 = new double[] { 0.9f, 0.0, 0.49f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3268 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3278 color
        /// </summary>
        public static PdfPantoneColor PANTONE3278
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.55, about 0.05.
                function.C1 = new double[] { 1.0, 0.0, 0.55f, 0.05f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3278 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3288 color
        /// </summary>
        public static PdfPantoneColor PANTONE3288
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.54, about 0.2; 0.2f widens to about
                // 0.200000003.
                function.C1 = new double[] { 1.0, 0.0, 0.54f, 0.2f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3288 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3298 color
        /// </summary>
        public static PdfPantoneColor PANTONE3298
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.57, about 0.42.
                function.C1 = new double[] { 1.0, 0.0, 0.57f, 0.42f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3298 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3308 color
        /// </summary>
        public static PdfPantoneColor PANTONE3308
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.6, about 0.72, the largest fourth value among
                // the entries in this file.
                function.C1 = new double[] { 1.0, 0.0, 0.6f, 0.72f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3308 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE331 color
        /// </summary>
        public static PdfPantoneColor PANTONE331
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.24, 0.0, about 0.16, 0.0.
                function.C1 = new double[] { 0.24f, 0.0, 0.16f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 331 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE332 color
        /// </summary>
        public static PdfPantoneColor PANTONE332
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.3, 0.0, about 0.2, 0.0; 0.3f widens to about
                // 0.300000012.
                function.C1 = new double[] { 0.3f, 0.0, 0.2f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 332 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE333 color
        /// </summary>
        public static PdfPantoneColor PANTONE333
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.43, 0.0, about 0.27, 0.0.
                function.C1 = new double[] { 0.43f, 0.0, 0.27f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 333 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE334 color
        /// </summary>
        public static PdfPantoneColor PANTONE334
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.6, about 0.03.
                function.C1 = new double[] { 1.0, 0.0, 0.6f, 0.03f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 334 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE335 color
        /// </summary>
        public static PdfPantoneColor PANTONE335
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.65, about 0.3.
                function.C1 = new double[] { 1.0, 0.0, 0.65f, 0.3f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 335 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE336 color
        /// </summary>
        public static PdfPantoneColor PANTONE336
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.67, about 0.47.
                function.C1 = new double[] { 1.0, 0.0, 0.67f, 0.47f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 336 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE337 color
        /// </summary>
        public static PdfPantoneColor PANTONE337
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.31, 0.0, about 0.2, 0.0.
                function.C1 = new double[] { 0.31f, 0.0, 0.2f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 337 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE338 color
        /// </summary>
        public static PdfPantoneColor PANTONE338
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.47, 0.0, about 0.32, 0.0.
                function.C1 = new double[] { 0.47f, 0.0, 0.32f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 338 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE339 color
        /// </summary>
        public static PdfPantoneColor PANTONE339
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.84, 0.0, about 0.56, 0.0.
                function.C1 = new double[] { 0.84f, 0.0, 0.56f, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 339 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE340 color
        /// </summary>
        public static PdfPantoneColor PANTONE340
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.66, about 0.09.
                function.C1 = new double[] { 1.0, 0.0, 0.66f, 0.09f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 340 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE341 color
        /// </summary>
        public static PdfPantoneColor PANTONE341
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.67, about 0.29.
                function.C1 = new double[] { 1.0, 0.0, 0.67f, 0.29f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 341 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE342 color
        /// </summary>
        public static PdfPantoneColor PANTONE342
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output 1.0, 0.0, about 0.71, about 0.43.
                function.C1 = new double[] { 1.0, 0.0, 0.71f, 0.43f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 342 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE343 color
        /// </summary>
        public static PdfPantoneColor PANTONE343
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // The first value, 0.98f, is below 1.0, yet the fourth is nonzero; no other entry
                // in this file pairs a first value under 1.0 with a nonzero fourth. Full tint
                // gives about 0.98, 0.0, about 0.72, about 0.61.
                function.C1 = new double[] { 0.98f, 0.0, 0.72f, 0.61f };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 343 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3375 color
        /// </summary>
        public static PdfPantoneColor PANTONE3375
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Mixes the float 0.35f with the double literal 0.25; 0.25 is exact in both types,
                // so full tint gives about 0.35, 0.0, exactly 0.25, 0.0.
                function.C1 = new double[] { 0.35f, 0.0, 0.25, 0.0 };
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3375 CV", TintTransform = function });
            }
        }

        /// <summary>
        /// Gets PANTONE3385 color
        /// </summary>
        public static PdfPantoneColor PANTONE3385
        {
            get
            {
                PdfFunctions.PdfExponentialFunction function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
                // Full-tint output about 0.45, 0.0, about 0.33, 0.0.
                function.C1 = new double[] { 0.45f, 0.0, 0.33f, 0.0 };
                // Like every getter here, this returns a new color whose colorant string, "PANTONE
                // 3385 CV", is the name the separation carries.
                return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 3385 CV", TintTransform = function });
            }
        }
    }
}
