/*
 * Supplies named spot colors as static read-only properties, and every read builds a new
 * PdfPantoneColor. Each getter takes the same three steps. It creates an exponential PDF function
 * whose C1 holds four fractions, attaches that function and a colorant name to a new
 * PdfSeparationColorSpace, then passes the space to the PdfPantoneColor constructor. The colorant
 * string names the separation ink, and the function gives the values a viewer can fall back on
 * when that ink cannot be shown. No object is reused between getters or between calls, so getters
 * can be called in any order.
 */
namespace MivaFen.Graphics
{

    /// <summary>
    /// Pantone spot color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        #region Properties

        /// <summary>
        /// Gets the Pantone 3935 CV.
        /// </summary>
        /// <value>The Pantone 3935 CV.</value>
        static public PdfPantoneColor PANTONE3935
        {
            // Runs the whole build on every read, so each access allocates a new function, space
            // and color, and two reads never yield the same object.
            get
            {
                // Under the PDF Type 2 function rule y = C0 + t^N × (C1 − C0), C1 is the output
                // for a full tint t of 1.0.
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Each entry is a percentage divided by 100 in float arithmetic and then widened
                // to double. So 68.0f / 100.0f is stored as about 0.680000007 rather than exactly
                // 0.68, and 1.0f / 100.0f becomes 0.009999999776482582.
                tintTransform.C1 = new double[4] { 1.0f / 100.0f, 0f, 68.0f / 100.0f, 0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                // The colorant string is the ink name a separating output device matches against,
                // so any change to its spelling or spacing names a different ink.
                space.Colorant = "PANTONE 3935 CV";
                // C1 is filled before the function is attached, so the space receives a finished
                // transform. Its four outputs must suit the space's alternate color space.
                space.TintTransform = tintTransform;

                // The new space goes straight into the constructor and no other object here keeps
                // it.
                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 3945 CV.
        /// </summary>
        /// <value>The Pantone 3945 CV.</value>
        static public PdfPantoneColor PANTONE3945
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // At full tint the alternate values are 0.03 in the first position and 0.85 in the
                // third, with zeros elsewhere. If C0 is zero and N is 1, a half tint traces to
                // about 0.015 and 0.425.
                tintTransform.C1 = new double[4] { 3.0f / 100.0f, 0f, 85.0f / 100.0f, 0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                // Names follow the pattern PANTONE, the number, then CV, separated by single
                // spaces, with the number matching the property name.
                space.Colorant = "PANTONE 3945 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 3955 CV.
        /// </summary>
        /// <value>The Pantone 3955 CV.</value>
        static public PdfPantoneColor PANTONE3955
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Mixes literal kinds. 100.0 / 100.0 is double division and gives exactly 1.0,
                // 6.0f / 100.0f is float division and widens to about 0.0599999987, and the bare 0
                // converts to 0.0.
                tintTransform.C1 = new double[4] { 6.0f / 100.0f, 0, 100.0 / 100.0, 0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 3955 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 3965 CV.
        /// </summary>
        /// <value>The Pantone 3965 CV.</value>
        static public PdfPantoneColor PANTONE3965
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the first entry differs from PANTONE3955: 8.0f / 100.0f gives about
                // 0.0799999982, and the third entry stays exactly 1.0.
                tintTransform.C1 = new double[4] { 8.0f / 100.0f, 0, 100.0 / 100.0, 0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 3965 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 3975 CV.
        /// </summary>
        /// <value>The Pantone 3975 CV.</value>
        static public PdfPantoneColor PANTONE3975
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Unlike the four colors above, the fourth entry is nonzero here (0.29) and the
                // first two are zero. 0f and 0.0 both store the same 0.0.
                tintTransform.C1 = new double[4] { 0f, 0.0, 100.0 / 100.0, 29.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 3975 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 3985 CV.
        /// </summary>
        /// <value>The Pantone 3985 CV.</value>
        static public PdfPantoneColor PANTONE3985
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Compared with PANTONE3975, the second entry rises to 0.03 and the fourth to
                // 0.41, while the third remains exactly 1.0.
                tintTransform.C1 = new double[4] { 0.0, 3.0f / 100.0f, 100.0 / 100.0, 41.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 3985 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 3995 CV.
        /// </summary>
        /// <value>The Pantone 3995 CV.</value>
        static public PdfPantoneColor PANTONE3995
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Identical to PANTONE3985 except for the fourth entry, 0.64, so the two colors
                // share their first three alternate values at every tint.
                tintTransform.C1 = new double[4] { 0.0, 3.0f / 100.0f, 100.0 / 100.0, 64.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 3995 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 400 CV.
        /// </summary>
        /// <value>The Pantone 400 CV.</value>
        static public PdfPantoneColor PANTONE400
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // All four entries stay at or below 0.16, so even at full tint the alternate
                // rendering is light. At tint 0.5, with C0 zero and N 1, the fourth output would
                // be 0.08.
                tintTransform.C1 = new double[4] { 0.0, 3.0f / 100.0f, 6.0f / 100.0f, 16.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                // The numbered colorants from here to PANTONE447 keep the same naming pattern, and
                // each getter pairs one name with its own C1 array.
                space.Colorant = "PANTONE 400 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 401 CV.
        /// </summary>
        /// <value>The Pantone 401 CV.</value>
        static public PdfPantoneColor PANTONE401
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first entry stays zero, and every other value is larger than its counterpart
                // in PANTONE400: 0.05, 0.11 and 0.23.
                tintTransform.C1 = new double[4] { 0.0, 5.0f / 100.0f, 11.0f / 100.0f, 23.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 401 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 402 CV.
        /// </summary>
        /// <value>The Pantone 402 CV.</value>
        static public PdfPantoneColor PANTONE402
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Keeps the first entry at zero while the others grow: 0.06, 0.14 and 0.31.
                tintTransform.C1 = new double[4] { 0f, 6.0f / 100.0f, 14.0f / 100.0f, 31.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 402 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 403 CV.
        /// </summary>
        /// <value>The Pantone 403 CV.</value>
        static public PdfPantoneColor PANTONE403
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.43, is the largest value in this array. The third, 0.17, is
                // stored as the widened float, about 0.170000002.
                tintTransform.C1 = new double[4] { 0f, 7.0f / 100.0f, 17.0f / 100.0f, 43.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 403 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 404 CV.
        /// </summary>
        /// <value>The Pantone 404 CV.</value>
        static public PdfPantoneColor PANTONE404
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Values 0.08, 0.22 and 0.56 follow the leading zero. None reaches 1.0, so no
                // alternate component saturates at full tint.
                tintTransform.C1 = new double[4] { 0f, 8.0f / 100.0f, 22.0f / 100.0f, 56.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 404 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 405 CV.
        /// </summary>
        /// <value>The Pantone 405 CV.</value>
        static public PdfPantoneColor PANTONE405
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The last of the 400 to 405 run: second 0.10, third 0.33, fourth 0.72, with the
                // first still zero.
                tintTransform.C1 = new double[4] { 0f, 10.0f / 100.0f, 33.0f / 100.0f, 72.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 405 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 406 CV.
        /// </summary>
        /// <value>The Pantone 406 CV.</value>
        static public PdfPantoneColor PANTONE406
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Reuses PANTONE400's third and fourth values, 0.06 and 0.16, and differs only in
                // the second entry, 0.05 instead of 0.03.
                tintTransform.C1 = new double[4] { 0.0, 5.0f / 100.0f, 6.0f / 100.0f, 16.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 406 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 407 CV.
        /// </summary>
        /// <value>The Pantone 407 CV.</value>
        static public PdfPantoneColor PANTONE407
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The leading 0 is an int literal. In a double[] initializer it converts
                // implicitly, so the array equals one written with 0.0.
                tintTransform.C1 = new double[4] { 0, 8.0f / 100.0f, 9.0f / 100.0f, 26.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 407 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 408 CV.
        /// </summary>
        /// <value>The Pantone 408 CV.</value>
        static public PdfPantoneColor PANTONE408
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second and third entries stay close (0.10 and 0.11), while the fourth is
                // about three times either, at 0.34.
                tintTransform.C1 = new double[4] { 0.0, 10.0f / 100.0f, 11.0f / 100.0f, 34.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 408 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 409 CV.
        /// </summary>
        /// <value>The Pantone 409 CV.</value>
        static public PdfPantoneColor PANTONE409
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Entries 0.13, 0.15 and 0.45 follow the zero. With C0 zero and N 1, a tint of 0.2
                // traces to 0.026, 0.03 and 0.09.
                tintTransform.C1 = new double[4] { 0.0, 13.0f / 100.0f, 15.0f / 100.0f, 45.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 409 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 410 CV.
        /// </summary>
        /// <value>The Pantone 410 CV.</value>
        static public PdfPantoneColor PANTONE410
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 0.56, equals PANTONE404's fourth, while the second and third
                // differ at 0.18 and 0.21.
                tintTransform.C1 = new double[4] { 0.0, 18.0f / 100.0f, 21.0f / 100.0f, 56.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 410 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 411 CV.
        /// </summary>
        /// <value>The Pantone 411 CV.</value>
        static public PdfPantoneColor PANTONE411
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Values 0.27, 0.36 and 0.72, where the fourth matches PANTONE405's fourth entry.
                tintTransform.C1 = new double[4] { 0.0, 27.0f / 100.0f, 36.0f / 100.0f, 72.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 411 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 412 CV.
        /// </summary>
        /// <value>The Pantone 412 CV.</value>
        static public PdfPantoneColor PANTONE412
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Holds a fourth entry of 0.98, which after widening is about 0.980000019 and so
                // stays below 1.0.
                tintTransform.C1 = new double[4] { 0.0, 30.0f / 100.0f, 66.0f / 100.0f, 98.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 412 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 413 CV.
        /// </summary>
        /// <value>The Pantone 413 CV.</value>
        static public PdfPantoneColor PANTONE413
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first two entries are zero here, and only the third and fourth, 0.09 and
                // 0.20, carry values.
                tintTransform.C1 = new double[4] { 0f, 0.0, 9.0f / 100.0f, 20.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 413 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 414 CV.
        /// </summary>
        /// <value>The Pantone 414 CV.</value>
        static public PdfPantoneColor PANTONE414
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Keeps the same zero first pair, with third 0.10 and fourth 0.30.
                tintTransform.C1 = new double[4] { 0f, 0.0, 10.0f / 100.0f, 30.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 414 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 415 CV.
        /// </summary>
        /// <value>The Pantone 415 CV.</value>
        static public PdfPantoneColor PANTONE415
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The zero pair is written with 0.0 literals, which store the same values as 0f.
                // Third is 0.12 and fourth 0.41.
                tintTransform.C1 = new double[4] { 0.0, 0.0, 12.0f / 100.0f, 41.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 415 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 416 CV.
        /// </summary>
        /// <value>The Pantone 416 CV.</value>
        static public PdfPantoneColor PANTONE416
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 50.0 / 100.0, is double division and exactly 0.5, unlike the
                // float quotient beside it.
                tintTransform.C1 = new double[4] { 0f, 0.0, 16.0f / 100.0f, 50.0 / 100.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 416 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 417 CV.
        /// </summary>
        /// <value>The Pantone 417 CV.</value>
        static public PdfPantoneColor PANTONE417
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first literal, 0.009999999776482582, is the same double that 1.0f / 100.0f
                // produces after widening, so it stores 1 percent the same way the other entries
                // do. 25.0 / 100.0 is exactly 0.25.
                tintTransform.C1 = new double[4] { 0.009999999776482582, 0.0, 25.0 / 100.0, 65.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 417 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 418 CV.
        /// </summary>
        /// <value>The Pantone 418 CV.</value>
        static public PdfPantoneColor PANTONE418
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first literal, 0.029999999329447746, equals 3.0f / 100.0f widened to double,
                // and 75.0 / 100.0 is exactly 0.75.
                tintTransform.C1 = new double[4] { 0.029999999329447746, 0.0, 31.0f / 100.0f, 75.0 / 100.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 418 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 419 CV.
        /// </summary>
        /// <value>The Pantone 419 CV.</value>
        static public PdfPantoneColor PANTONE419
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is the literal 1.0, so with C0 zero and N 1 that output equals
                // the tint itself, for example 0.4 at tint 0.4.
                tintTransform.C1 = new double[4] { 29.0f / 100.0f, 0.0, 36.0f / 100.0f, 1.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 419 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 420 CV.
        /// </summary>
        /// <value>The Pantone 420 CV.</value>
        static public PdfPantoneColor PANTONE420
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, at 0.15. With C0 zero, the first three outputs
                // are zero at every tint.
                tintTransform.C1 = new double[4] { 0f, 0.0, 0.0, 15.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                // The colorant number rises by one per getter in this run, while only the fourth
                // C1 entry changes.
                space.Colorant = "PANTONE 420 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 421 CV.
        /// </summary>
        /// <value>The Pantone 421 CV.</value>
        static public PdfPantoneColor PANTONE421
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Another array where only the fourth entry is nonzero: 0.26 at full tint, or 0.13
                // at half tint when C0 is zero and N is 1.
                tintTransform.C1 = new double[4] { 0f, 0.0, 0.0, 26.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 421 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 422 CV.
        /// </summary>
        /// <value>The Pantone 422 CV.</value>
        static public PdfPantoneColor PANTONE422
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, at 0.33. The array is written entirely with
                // 0.0 literals and stores the same zeros as arrays that use 0f.
                tintTransform.C1 = new double[4] { 0.0, 0.0, 0.0, 33.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 422 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 423 CV.
        /// </summary>
        /// <value>The Pantone 423 CV.</value>
        static public PdfPantoneColor PANTONE423
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, at 0.44. With C0 zero and N 1, a tint of 0.25
                // traces to 0.11.
                tintTransform.C1 = new double[4] { 0.0, 0.0, 0.0, 44.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 423 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 424 CV.
        /// </summary>
        /// <value>The Pantone 424 CV.</value>
        static public PdfPantoneColor PANTONE424
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, at 0.61, which is about 0.610000014 after
                // widening.
                tintTransform.C1 = new double[4] { 0f, 0.0, 0.0, 61.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 424 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 425 CV.
        /// </summary>
        /// <value>The Pantone 425 CV.</value>
        static public PdfPantoneColor PANTONE425
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, at 0.77, which is about 0.769999981 after
                // widening.
                tintTransform.C1 = new double[4] { 0f, 0.0, 0.0, 77.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 425 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 426 CV.
        /// </summary>
        /// <value>The Pantone 426 CV.</value>
        static public PdfPantoneColor PANTONE426
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is 0.99, the highest fourth value among the 420 to 427 getters,
                // yet it is not exactly 1.0 after widening.
                tintTransform.C1 = new double[4] { 0.0, 0.0, 0.0, 99.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 426 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 427 CV.
        /// </summary>
        /// <value>The Pantone 427 CV.</value>
        static public PdfPantoneColor PANTONE427
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Only the fourth entry is nonzero, at 0.11. That is lighter than PANTONE420's
                // 0.15 even though the number is higher, so getter order says nothing about value
                // order.
                tintTransform.C1 = new double[4] { 0f, 0.0, 0.0, 11.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 427 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 428 CV.
        /// </summary>
        /// <value>The Pantone 428 CV.</value>
        static public PdfPantoneColor PANTONE428
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first entry, 0.019999999552965164, is 2.0f / 100.0f after widening, and the
                // fourth is 0.18.
                tintTransform.C1 = new double[4] { 0.019999999552965164, 0.0, 0.0, 18.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 428 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 429 CV.
        /// </summary>
        /// <value>The Pantone 429 CV.</value>
        static public PdfPantoneColor PANTONE429
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first entry, 0.029999999329447746, is 3.0f / 100.0f after widening. The
                // middle two are zero and the fourth is 0.32.
                tintTransform.C1 = new double[4] { 0.029999999329447746, 0.0, 0.0, 32.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 429 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 430 CV.
        /// </summary>
        /// <value>The Pantone 430 CV.</value>
        static public PdfPantoneColor PANTONE430
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // First 0.05 and fourth 0.45, with zero middle entries. At tint 0.5, with C0 zero
                // and N 1, these trace to 0.025 and 0.225.
                tintTransform.C1 = new double[4] { 5.0f / 100.0f, 0.0, 0.0, 45.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 430 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 431 CV.
        /// </summary>
        /// <value>The Pantone 431 CV.</value>
        static public PdfPantoneColor PANTONE431
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.009999999776482582, is 1.0f / 100.0f widened, the same value
                // written as a fraction elsewhere in this class.
                tintTransform.C1 = new double[4] { 11.0f / 100.0f, 0.009999999776482582, 0.0, 64.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 431 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 432 CV.
        /// </summary>
        /// <value>The Pantone 432 CV.</value>
        static public PdfPantoneColor PANTONE432
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.019999999552965164, is 2.0f / 100.0f widened. First is 0.23
                // and fourth is 0.77.
                tintTransform.C1 = new double[4] { 23.0f / 100.0f, 0.019999999552965164, 0.0, 77.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 432 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 433 CV.
        /// </summary>
        /// <value>The Pantone 433 CV.</value>
        static public PdfPantoneColor PANTONE433
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 0.029999999329447746, is 3.0f / 100.0f widened. First is 0.33
                // and fourth is 0.95, the highest fourth value of the 431 to 433 run.
                tintTransform.C1 = new double[4] { 33.0f / 100.0f, 0.029999999329447746, 0.0, 95.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 433 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 434 CV.
        /// </summary>
        /// <value>The Pantone 434 CV.</value>
        static public PdfPantoneColor PANTONE434
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is 0.0 here, so with C0 zero the last output is zero at every
                // tint. The first three are 0.07, 0.09 and 0.10.
                tintTransform.C1 = new double[4] { 7.0f / 100.0f, 9.0f / 100.0f, 10.0f / 100.0f, 0.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 434 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 435 CV.
        /// </summary>
        /// <value>The Pantone 435 CV.</value>
        static public PdfPantoneColor PANTONE435
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is zero, and the second and third are both 15.0f / 100.0f, so
                // they store the identical double.
                tintTransform.C1 = new double[4] { 13.0f / 100.0f, 15.0f / 100.0f, 15.0f / 100.0f, 0.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 435 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 436 CV.
        /// </summary>
        /// <value>The Pantone 436 CV.</value>
        static public PdfPantoneColor PANTONE436
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry, 25.0 / 100.0, is double division and exactly 0.25, while its
                // neighbours 0.24 and 0.26 are widened float quotients.
                tintTransform.C1 = new double[4] { 24.0f / 100.0f, 25.0 / 100.0, 26.0f / 100.0f, 0.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 436 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 437 CV.
        /// </summary>
        /// <value>The Pantone 437 CV.</value>
        static public PdfPantoneColor PANTONE437
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry is zero, and the first three are 0.46, 0.45 and 0.49, close to
                // one another.
                tintTransform.C1 = new double[4] { 46.0f / 100.0f, 45.0f / 100.0f, 49.0f / 100.0f, 0.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 437 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 438 CV.
        /// </summary>
        /// <value>The Pantone 438 CV.</value>
        static public PdfPantoneColor PANTONE438
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The third entry is the literal 1.0 and the first is 75.0 / 100.0, exactly 0.75.
                // The second (0.68) and fourth (0.10) are widened floats.
                tintTransform.C1 = new double[4] { 75.0 / 100.0, 68.0f / 100.0f, 1.0, 10.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 438 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 439 CV.
        /// </summary>
        /// <value>The Pantone 439 CV.</value>
        static public PdfPantoneColor PANTONE439
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The third stays exactly 1.0, while first 0.80, second 0.73 and fourth 0.20 are
                // widened floats.
                tintTransform.C1 = new double[4] { 80.0f / 100.0f, 73.0f / 100.0f, 1.0, 20.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 439 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 440 CV.
        /// </summary>
        /// <value>The Pantone 440 CV.</value>
        static public PdfPantoneColor PANTONE440
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The third stays exactly 1.0, with first 0.82, second 0.76 and fourth 0.30.
                tintTransform.C1 = new double[4] { 82.0f / 100.0f, 76.0f / 100.0f, 1.0, 30.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 440 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 441 CV.
        /// </summary>
        /// <value>The Pantone 441 CV.</value>
        static public PdfPantoneColor PANTONE441
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry is zero here: 0.06, 0, 0.07, 0.09.
                tintTransform.C1 = new double[4] { 6.0f / 100.0f, 0.0, 7.0f / 100.0f, 9.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 441 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 442 CV.
        /// </summary>
        /// <value>The Pantone 442 CV.</value>
        static public PdfPantoneColor PANTONE442
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The second entry is zero, and the others are 0.08, 0.09 and 0.19.
                tintTransform.C1 = new double[4] { 8.0f / 100.0f, 0.0, 9.0f / 100.0f, 19.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 442 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 443 CV.
        /// </summary>
        /// <value>The Pantone 443 CV.</value>
        static public PdfPantoneColor PANTONE443
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first and third are both 12.0f / 100.0f, so they store the same double. The
                // fourth is 0.30.
                tintTransform.C1 = new double[4] { 12.0f / 100.0f, 0.0, 12.0f / 100.0f, 30.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 443 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 444 CV.
        /// </summary>
        /// <value>The Pantone 444 CV.</value>
        static public PdfPantoneColor PANTONE444
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first and third are both 0.15 and the fourth is 0.42. With C0 zero and N 1,
                // a tint of 0.2 traces to 0.03, 0, 0.03 and 0.084.
                tintTransform.C1 = new double[4] { 15.0f / 100.0f, 0.0, 15.0f / 100.0f, 42.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 444 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 445 CV.
        /// </summary>
        /// <value>The Pantone 445 CV.</value>
        static public PdfPantoneColor PANTONE445
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first and third are both 0.20, and the fourth is 0.65.
                tintTransform.C1 = new double[4] { 20.0f / 100.0f, 0.0, 20.0f / 100.0f, 65.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 445 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 446 CV.
        /// </summary>
        /// <value>The Pantone 446 CV.</value>
        static public PdfPantoneColor PANTONE446
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The fourth entry, 75.0 / 100.0, is exactly 0.75, while 0.21 and 0.23 are widened
                // floats.
                tintTransform.C1 = new double[4] { 21.0f / 100.0f, 0.0, 23.0f / 100.0f, 75.0 / 100.0 };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 446 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone 447 CV.
        /// </summary>
        /// <value>The Pantone 447 CV.</value>
        static public PdfPantoneColor PANTONE447
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The last numbered color: 0.16, 0, 0.31, 0.82, where the fourth is the highest of
                // the 441 to 447 run.
                tintTransform.C1 = new double[4] { 16.0f / 100.0f, 0.0, 31.0f / 100.0f, 82.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE 447 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone Warm Gray 1 CV.
        /// </summary>
        /// <value>The Pantone Warm Gray 1 CV.</value>
        static public PdfPantoneColor WarmGray1
        {
            // The property name WarmGray1 is not the colorant string word for word. The string set
            // below, not the property name, identifies the ink.
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The first entry is zero, followed by small rising values 0.02, 0.03 and 0.06.
                tintTransform.C1 = new double[4] { 0, 2.0f / 100.0f, 3.0f / 100.0f, 6.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                // This colorant name holds words and several spaces, so each space is part of the
                // ink name a device matches against.
                space.Colorant = "PANTONE Warm Gray 1 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone Warm Gray 2 CV.
        /// </summary>
        /// <value>The Pantone Warm Gray 2 CV.</value>
        static public PdfPantoneColor WarmGray2
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Differs from WarmGray1 only in the third and fourth entries, 0.05 and 0.09.
                tintTransform.C1 = new double[4] { 0, 2.0f / 100.0f, 5.0f / 100.0f, 9.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE Warm Gray 2 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }
        /// <summary>
        /// Gets the Pantone Warm Gray 3 CV.
        /// </summary>
        /// <value>The Pantone Warm Gray 3 CV.</value>
        static public PdfPantoneColor WarmGray3
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // Values 0.04, 0.08 and 0.17 follow a zero first entry, with each entry at or
                // above WarmGray2's.
                tintTransform.C1 = new double[4] { 0, 4.0f / 100.0f, 8.0f / 100.0f, 17.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE Warm Gray 3 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }
        /// <summary>
        /// Gets the Pantone Warm Gray 4 CV.
        /// </summary>
        /// <value>The Pantone Warm Gray 4 CV.</value>
        static public PdfPantoneColor WarmGray4
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The leading zero is written as 0f, which stores the same 0.0 as the int 0 used
                // in the Warm Gray getters above.
                tintTransform.C1 = new double[4] { 0f, 4.0f / 100.0f, 9.0f / 100.0f, 24.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE Warm Gray 4 CV";
                space.TintTransform = tintTransform;

                return new PdfPantoneColor(space);
            }
        }

        /// <summary>
        /// Gets the Pantone Warm Gray 5 CV.
        /// </summary>
        /// <value>The Pantone Warm Gray 5 CV.</value>
        static public PdfPantoneColor WarmGray5
        {
            get
            {
                PdfFunctions.PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The last Warm Gray: 0.05, 0.10, 0.29. A new color is added by repeating this
                // build as a new static property with its own colorant string and C1 array.
                tintTransform.C1 = new double[4] { 0.0, 5.0f / 100.0f, 10.0f / 100.0f, 29.0f / 100.0f };

                PdfSeparationColorSpace space = new PdfSeparationColorSpace();
                space.Colorant = "PANTONE Warm Gray 5 CV";
                space.TintTransform = tintTransform;

                // As with the other getters, a new instance is returned on each read.
                return new PdfPantoneColor(space);
            }
        }

        #endregion Properties

    }
}
