/*
 * Builds named spot colors for PDF output as static PdfPantoneColor properties, each one
 * constructing its color from scratch on every read. A getter writes fixed tint numbers into the
 * four-entry C1 array of a new PdfExponentialFunction and assigns that function as the
 * TintTransform of a new PdfSeparationColorSpace. It sets the Colorant from
 * FileCollection.DetachQueue called with a constant argument, then wraps the space in a new
 * PdfPantoneColor and returns it. No getter stores its result or writes to any field of the class,
 * so the properties can be read in any order.
 */
using System;
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets the Pantone 3395 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3395
        {
            // Each read runs this body again and builds a new function, space and color, so two
            // reads give two distinct objects. Changing the color, space or function returned by
            // one read does not affect what a later read builds.
            get
            {
                // The f suffix makes 0.61f and 0.45f float literals that widen to Double. The
                // stored values are therefore the nearest floats, for example 0.61f becomes about
                // 0.6100000143, not the nearest doubles. Literals written without the suffix, such
                // as 1.0 elsewhere in this class, are plain doubles.
                Double tintM = 0.61f;
                Double tintY = 0.45f;

                // The function is created first so it can be assigned as TintTransform further
                // down. Every getter in this class passes the same true argument to this
                // constructor.
                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Under the PDF exponential (Type 2) function rule, the output at input 1 equals
                // C1. A full tint therefore maps to [0.61, 0, 0.45, 0]. The value in tintM fills
                // the first of the four slots, tintY fills the third, and the second and fourth
                // slots are literal zeros.
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                // Colorant is taken from FileCollection.DetachQueue with a constant argument. That
                // argument and the tint values are the only inputs that differ between getters, so
                // adding a color means copying this body and changing both.
                colorSpace.Colorant = FileCollection.DetachQueue(46434);
                colorSpace.TintTransform = tintTransform;

                // The constructor receives the space with Colorant and TintTransform already
                // assigned, and the new color is returned without being cached anywhere.
                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 3405 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3405
        {
            // Same two-value layout as PANTONE3395 with larger numbers. At tint 1 the output is
            // [0.85, 0, 0.65, 0].
            get
            {
                Double tintM = 0.85f;
                Double tintY = 0.65f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                // The DetachQueue argument here differs from the one in PANTONE3395. Reusing
                // another getter's argument would give this color that getter's colorant.
                colorSpace.Colorant = FileCollection.DetachQueue(46463);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 3415 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3415
        {
            // Unlike the two getters above, this one names four locals and places them in order
            // tintC, tintM, tintY, tintK. The first slot holds 1.0, the second 0.0, and at full
            // tint the output is [1.0, 0.0, 0.77, 0.22].
            get
            {
                // tintC and tintM are written without the f suffix and are exact doubles. Only
                // tintY and tintK are float literals.
                Double tintC = 1.0;
                Double tintM = 0.0;
                Double tintY = 0.77f;
                Double tintK = 0.22f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintC, tintM, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46492);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 3425 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3425
        {
            // Differs from PANTONE3415 only in tintY and tintK. With 0.78f and 0.42f, the fourth
            // slot at full tint rises from 0.22 to 0.42.
            get
            {
                Double tintC = 1.0;
                Double tintM = 0.0;
                Double tintY = 0.78f;
                Double tintK = 0.42f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintC, tintM, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46521);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 3435 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3435
        {
            // Keeps the layout of PANTONE3415 and PANTONE3425: first slot 1.0, second 0.0. The
            // fourth slot rises to 0.66, giving [1.0, 0.0, 0.81, 0.66] at tint 1.
            get
            {
                Double tintC = 1.0;
                Double tintM = 0.0;
                Double tintY = 0.81f;
                Double tintK = 0.66f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintC, tintM, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46550);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 344 color.
        /// </summary>
        public static PdfPantoneColor PANTONE344
        {
            // Returns to the two-value layout, with the second and fourth slots fixed at zero.
            // Full tint gives [0.27, 0, 0.23, 0], the lowest first-slot value among the 344 to 349
            // getters.
            get
            {
                Double tintM = 0.27f;
                Double tintY = 0.23f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46579);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 345 color.
        /// </summary>
        public static PdfPantoneColor PANTONE345
        {
            // From PANTONE344 to this getter, tintM goes from 0.27 to 0.38 and tintY from 0.23 to
            // 0.32. The zero slots do not change.
            get
            {
                Double tintM = 0.38f;
                Double tintY = 0.32f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46606);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 346 color.
        /// </summary>
        public static PdfPantoneColor PANTONE346
        {
            // At tint 1 the output is [0.55, 0, 0.47, 0], still with zeros in the second and
            // fourth slots.
            get
            {
                Double tintM = 0.55f;
                Double tintY = 0.47f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46633);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 347 color.
        /// </summary>
        public static PdfPantoneColor PANTONE347
        {
            // Switches to the four-local layout with tintC 1.0 and tintM 0.0. tintK is only 0.03f,
            // so at full tint the fourth slot is barely above zero: [1.0, 0.0, 0.86, 0.03].
            get
            {
                Double tintC = 1.0;
                Double tintM = 0.0;
                Double tintY = 0.86f;
                Double tintK = 0.03f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintC, tintM, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46660);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 348 color.
        /// </summary>
        public static PdfPantoneColor PANTONE348
        {
            // Same layout as PANTONE347. Only tintY (0.85f) and tintK (0.24f) change.
            get
            {
                Double tintC = 1.0;
                Double tintM = 0.0;
                Double tintY = 0.85f;
                Double tintK = 0.24f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintC, tintM, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46687);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 349 color.
        /// </summary>
        public static PdfPantoneColor PANTONE349
        {
            // tintY 0.91f is the largest third-slot value among the 347 to 349 getters. tintK
            // 0.42f equals the fourth-slot value of PANTONE3425.
            get
            {
                Double tintC = 1.0;
                Double tintM = 0.0;
                Double tintY = 0.91f;
                Double tintK = 0.42f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintC, tintM, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46714);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 350 color.
        /// </summary>
        public static PdfPantoneColor PANTONE350
        {
            // Uses a third layout: tintM, a literal zero, tintY and tintK fill the slots, so the
            // fourth slot is taken from a variable instead of being fixed at zero. At tint 1 the
            // output is [0.79, 0, 1.0, 0.75].
            get
            {
                Double tintM = 0.79f;
                Double tintY = 1.0;
                // tintY 1.0 and tintK 0.75 have no f suffix and stay exact doubles. Only tintM
                // above is a float literal.
                Double tintK = 0.75;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46741);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 351 color.
        /// </summary>
        public static PdfPantoneColor PANTONE351
        {
            // Back to two values with the fourth slot zero. 0.17 and 0.16 are the smallest first
            // and third values among the 351 to 357 getters.
            get
            {
                Double tintM = 0.17f;
                Double tintY = 0.16f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46768);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 352 color.
        /// </summary>
        public static PdfPantoneColor PANTONE352
        {
            get
            {
                // tintM carries the f suffix but tintY = 0.25 does not, so the two values are
                // written differently. 0.25 is exactly representable as either a float or a
                // double.
                Double tintM = 0.27f;
                Double tintY = 0.25;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // At full tint the output is [0.27, 0, 0.25, 0].
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46795);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 353 color.
        /// </summary>
        public static PdfPantoneColor PANTONE353
        {
            get
            {
                // At tint 1 the output is [0.38, 0, 0.36, 0]. Both values are 0.11 higher than in
                // PANTONE352, with the tintY step being 0.36 minus 0.25.
                Double tintM = 0.38f;
                Double tintY = 0.36f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46822);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 354 color.
        /// </summary>
        public static PdfPantoneColor PANTONE354
        {
            get
            {
                // Here tintY 0.9f exceeds tintM 0.8f. As with every float literal in this class,
                // 0.8f widens to about 0.8000000119 rather than exactly 0.8.
                Double tintM = 0.8f;
                Double tintY = 0.9f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46849);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 355 color.
        /// </summary>
        public static PdfPantoneColor PANTONE355
        {
            get
            {
                Double tintM = 0.94f;
                // tintY reaches 1.0, but the fourth slot stays zero because the array literal has
                // 0 there rather than a tintK variable.
                Double tintY = 1.0;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46876);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 356 color.
        /// </summary>
        public static PdfPantoneColor PANTONE356
        {
            get
            {
                // Adds a tintK local, so the fourth slot is no longer zero. The getter reuses the
                // layout of PANTONE350, giving [0.95, 0, 1.0, 0.27] at full tint.
                Double tintM = 0.95f;
                Double tintY = 1.0;
                Double tintK = 0.27f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46903);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 357 color.
        /// </summary>
        public static PdfPantoneColor PANTONE357
        {
            get
            {
                // Compared with PANTONE356, tintM drops from 0.95 to 0.8 and tintK rises from 0.27
                // to 0.56, while tintY stays 1.0.
                Double tintM = 0.8f;
                Double tintY = 1.0;
                Double tintK = 0.56f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46930);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 358 color.
        /// </summary>
        public static PdfPantoneColor PANTONE358
        {
            // Two-value layout again. At tint 1 the output is [0.27, 0, 0.38, 0], and here the
            // third slot exceeds the first.
            get
            {
                Double tintM = 0.27f;
                Double tintY = 0.38f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46957);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 359 color.
        /// </summary>
        public static PdfPantoneColor PANTONE359
        {
            // At full tint the output is [0.36, 0, 0.49, 0].
            get
            {
                Double tintM = 0.36f;
                Double tintY = 0.49f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(46984);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 360 color.
        /// </summary>
        public static PdfPantoneColor PANTONE360
        {
            // At full tint the output is [0.58, 0, 0.8, 0]. The gap between the third and first
            // slots is 0.22.
            get
            {
                Double tintM = 0.58f;
                Double tintY = 0.8f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47011);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 361 color.
        /// </summary>
        public static PdfPantoneColor PANTONE361
        {
            // tintY is 1.0 while the fourth slot stays a literal zero, giving [0.69, 0, 1.0, 0] at
            // tint 1.
            get
            {
                Double tintM = 0.69f;
                Double tintY = 1.0;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47038);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 362 color.
        /// </summary>
        public static PdfPantoneColor PANTONE362
        {
            // Three-local layout with a small tintK. At full tint the output is [0.7, 0, 1.0,
            // 0.09].
            get
            {
                Double tintM = 0.7f;
                Double tintY = 1.0;
                Double tintK = 0.09f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47065);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 363 color.
        /// </summary>
        public static PdfPantoneColor PANTONE363
        {
            // At tint 1 the output is [0.68, 0, 1.0, 0.24]. tintM is slightly below PANTONE362 and
            // tintK is higher.
            get
            {
                Double tintM = 0.68f;
                Double tintY = 1.0;
                Double tintK = 0.24f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47092);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 364 color.
        /// </summary>
        public static PdfPantoneColor PANTONE364
        {
            // tintK 0.42f is the highest fourth-slot value among the 362 to 364 getters. The
            // full-tint output is [0.65, 0, 1.0, 0.42].
            get
            {
                Double tintM = 0.65f;
                Double tintY = 1.0;
                Double tintK = 0.42f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47119);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 365 color.
        /// </summary>
        public static PdfPantoneColor PANTONE365
        {
            // Two-value layout with a low first slot. At full tint the output is [0.12, 0, 0.29,
            // 0].
            get
            {
                Double tintM = 0.12f;
                Double tintY = 0.29f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47146);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 366 color.
        /// </summary>
        public static PdfPantoneColor PANTONE366
        {
            // At tint 1 the output is [0.2, 0, 0.44, 0]. The f suffix makes 0.2f about
            // 0.2000000030 once widened.
            get
            {
                Double tintM = 0.2f;
                Double tintY = 0.44f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47173);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 367 color.
        /// </summary>
        public static PdfPantoneColor PANTONE367
        {
            // At full tint the output is [0.32, 0, 0.59, 0].
            get
            {
                Double tintM = 0.32f;
                Double tintY = 0.59f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47200);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 368 color.
        /// </summary>
        public static PdfPantoneColor PANTONE368
        {
            // tintY is 1.0 and the fourth slot stays zero, giving [0.57, 0, 1.0, 0].
            get
            {
                Double tintM = 0.57f;
                Double tintY = 1.0;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47227);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 369 color.
        /// </summary>
        public static PdfPantoneColor PANTONE369
        {
            // Three-local layout with a small black-slot value taken from tintK. At tint 1 the
            // output is [0.59, 0, 1.0, 0.07].
            get
            {
                Double tintM = 0.59f;
                Double tintY = 1.0;
                Double tintK = 0.07f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47254);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 370 color.
        /// </summary>
        public static PdfPantoneColor PANTONE370
        {
            // At full tint the output is [0.56, 0, 1.0, 0.27].
            get
            {
                Double tintM = 0.56f;
                Double tintY = 1.0;
                Double tintK = 0.27f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47281);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 371 color.
        /// </summary>
        public static PdfPantoneColor PANTONE371
        {
            // Lower tintM and higher tintK than PANTONE370. At tint 1 the output is [0.43, 0, 1.0,
            // 0.56].
            get
            {
                Double tintM = 0.43f;
                Double tintY = 1.0;
                Double tintK = 0.56f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47308);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 372 color.
        /// </summary>
        public static PdfPantoneColor PANTONE372
        {
            // Two-value layout. At full tint the output is [0.1, 0, 0.33, 0].
            get
            {
                Double tintM = 0.1f;
                Double tintY = 0.33f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47335);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 373 color.
        /// </summary>
        public static PdfPantoneColor PANTONE373
        {
            // At tint 1 the output is [0.16, 0, 0.46, 0].
            get
            {
                Double tintM = 0.16f;
                Double tintY = 0.46f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47362);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 374 color.
        /// </summary>
        public static PdfPantoneColor PANTONE374
        {
            // At full tint the output is [0.24, 0, 0.57, 0].
            get
            {
                Double tintM = 0.24f;
                Double tintY = 0.57f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47389);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 375 color.
        /// </summary>
        public static PdfPantoneColor PANTONE375
        {
            // At tint 1 the output is [0.41, 0, 0.78, 0].
            get
            {
                Double tintM = 0.41f;
                Double tintY = 0.78f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47416);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 376 color.
        /// </summary>
        public static PdfPantoneColor PANTONE376
        {
            get
            {
                // tintM = 0.5 has no f suffix and is an exact double; tintY is 1.0. The full-tint
                // output is [0.5, 0, 1.0, 0].
                Double tintM = 0.5;
                Double tintY = 1.0;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47443);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 377 color.
        /// </summary>
        public static PdfPantoneColor PANTONE377
        {
            // Three-local layout. At tint 1 the output is [0.45, 0, 1.0, 0.24].
            get
            {
                Double tintM = 0.45f;
                Double tintY = 1.0;
                Double tintK = 0.24f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47470);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 378 color.
        /// </summary>
        public static PdfPantoneColor PANTONE378
        {
            // tintK 0.6f is the largest fourth-slot value in the 377 and 378 pair. The full-tint
            // output is [0.34, 0, 1.0, 0.6].
            get
            {
                Double tintM = 0.34f;
                Double tintY = 1.0;
                Double tintK = 0.6f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47497);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 379 color.
        /// </summary>
        public static PdfPantoneColor PANTONE379
        {
            // Two-value layout with a very small first slot. At tint 1 the output is [0.09, 0,
            // 0.58, 0].
            get
            {
                Double tintM = 0.09f;
                Double tintY = 0.58f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47524);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 380 color.
        /// </summary>
        public static PdfPantoneColor PANTONE380
        {
            // At full tint the output is [0.13, 0, 0.72, 0].
            get
            {
                Double tintM = 0.13f;
                Double tintY = 0.72f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47551);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 381 color.
        /// </summary>
        public static PdfPantoneColor PANTONE381
        {
            // At tint 1 the output is [0.2, 0, 0.91, 0].
            get
            {
                Double tintM = 0.2f;
                Double tintY = 0.91f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47578);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 382 color.
        /// </summary>
        public static PdfPantoneColor PANTONE382
        {
            // tintY is 1.0 with a literal zero in the fourth slot, giving [0.29, 0, 1.0, 0].
            get
            {
                Double tintM = 0.29f;
                Double tintY = 1.0;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47605);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 383 color.
        /// </summary>
        public static PdfPantoneColor PANTONE383
        {
            // Three-local layout. At full tint the output is [0.2, 0, 1.0, 0.19].
            get
            {
                Double tintM = 0.2f;
                Double tintY = 1.0;
                Double tintK = 0.19f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47632);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 384 color.
        /// </summary>
        public static PdfPantoneColor PANTONE384
        {
            // At tint 1 the output is [0.18, 0, 1.0, 0.31].
            get
            {
                Double tintM = 0.18f;
                Double tintY = 1.0;
                Double tintK = 0.31f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47659);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 385 color.
        /// </summary>
        public static PdfPantoneColor PANTONE385
        {
            // tintM is only 0.03f while tintK is 0.58f. The full-tint output is [0.03, 0, 1.0,
            // 0.58].
            get
            {
                Double tintM = 0.03f;
                Double tintY = 1.0;
                Double tintK = 0.58f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47686);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 386 color.
        /// </summary>
        public static PdfPantoneColor PANTONE386
        {
            // Two-value layout. At tint 1 the output is [0.06, 0, 0.56, 0].
            get
            {
                Double tintM = 0.06f;
                Double tintY = 0.56f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47713);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 387 color.
        /// </summary>
        public static PdfPantoneColor PANTONE387
        {
            // At full tint the output is [0.1, 0, 0.74, 0].
            get
            {
                Double tintM = 0.1f;
                Double tintY = 0.74f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47740);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 388 color.
        /// </summary>
        public static PdfPantoneColor PANTONE388
        {
            // At tint 1 the output is [0.14, 0, 0.79, 0].
            get
            {
                Double tintM = 0.14f;
                Double tintY = 0.79f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47767);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 389 color.
        /// </summary>
        public static PdfPantoneColor PANTONE389
        {
            // At full tint the output is [0.2, 0, 0.85, 0].
            get
            {
                Double tintM = 0.2f;
                Double tintY = 0.85f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47794);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 390 color.
        /// </summary>
        public static PdfPantoneColor PANTONE390
        {
            // Three-local layout with a small tintK. At tint 1 the output is [0.22, 0, 1.0, 0.08].
            get
            {
                Double tintM = 0.22f;
                Double tintY = 1.0;
                Double tintK = 0.08f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47821);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 391 color.
        /// </summary>
        public static PdfPantoneColor PANTONE391
        {
            // At full tint the output is [0.13, 0, 1.0, 0.33].
            get
            {
                Double tintM = 0.13f;
                Double tintY = 1.0;
                Double tintK = 0.33f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47848);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 392 color.
        /// </summary>
        public static PdfPantoneColor PANTONE392
        {
            // At tint 1 the output is [0.07, 0, 1.0, 0.49], with tintK much larger than tintM.
            get
            {
                Double tintM = 0.07f;
                Double tintY = 1.0;
                Double tintK = 0.49f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47875);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 393 color.
        /// </summary>
        public static PdfPantoneColor PANTONE393
        {
            // Two-value layout. At full tint the output is [0.03, 0, 0.55, 0].
            get
            {
                Double tintM = 0.03f;
                Double tintY = 0.55f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47902);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 394 color.
        /// </summary>
        public static PdfPantoneColor PANTONE394
        {
            // At tint 1 the output is [0.06, 0, 0.76, 0].
            get
            {
                Double tintM = 0.06f;
                Double tintY = 0.76f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47929);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 395 color.
        /// </summary>
        public static PdfPantoneColor PANTONE395
        {
            // At full tint the output is [0.08, 0, 0.85, 0].
            get
            {
                Double tintM = 0.08f;
                Double tintY = 0.85f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47956);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 396 color.
        /// </summary>
        public static PdfPantoneColor PANTONE396
        {
            // At tint 1 the output is [0.11, 0, 0.94, 0]. Of the 393 to 396 getters, this has the
            // largest third-slot value.
            get
            {
                Double tintM = 0.11f;
                Double tintY = 0.94f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, 0 };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(47983);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 397 color.
        /// </summary>
        public static PdfPantoneColor PANTONE397
        {
            // Three-local layout. At full tint the output is [0.1, 0, 1.0, 0.11].
            get
            {
                Double tintM = 0.1f;
                Double tintY = 1.0;
                Double tintK = 0.11f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(48010);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 398 color.
        /// </summary>
        public static PdfPantoneColor PANTONE398
        {
            // At tint 1 the output is [0.07, 0, 1.0, 0.28].
            get
            {
                Double tintM = 0.07f;
                Double tintY = 1.0;
                Double tintK = 0.28f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                tintTransform.C1 = new Double[] { tintM, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                colorSpace.Colorant = FileCollection.DetachQueue(48037);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }

        /// <summary>
        /// Gets the Pantone 399 color.
        /// </summary>
        public static PdfPantoneColor PANTONE399
        {
            // The only getter here that has neither a tintC nor a tintM local. Its array starts
            // with two literal zeros.
            get
            {
                Double tintY = 1.0;
                Double tintK = 0.43f;

                PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
                // Only the third and fourth slots are non-zero, so full tint gives [0, 0, 1.0,
                // 0.43].
                tintTransform.C1 = new Double[] { 0, 0, tintY, tintK };

                PdfSeparationColorSpace colorSpace = new PdfSeparationColorSpace();
                // As in every other getter, the colorant comes from DetachQueue with a constant
                // argument. The space is filled in before the color is constructed from it.
                colorSpace.Colorant = FileCollection.DetachQueue(48064);
                colorSpace.TintTransform = tintTransform;

                PdfPantoneColor color = new PdfPantoneColor(colorSpace);
                return color;
            }
        }
    }
}
