/*
 * Supplies static getters that each build a PdfPantoneColor from a PdfSeparationColorSpace. In
 * that space, Colorant comes from the matching PantoneNames member and TintTransform is a new
 * PdfExponentialFunction. Every getter follows the same order: create the function with the
 * argument true, assign a four-entry C1 array, build the color space with an object initializer,
 * then pass that space to the PdfPantoneColor constructor. No state is shared between getters or
 * between calls, because each read allocates a new function, array, color space and color. The
 * getters differ only in the PantoneNames member and the four C1 values.
 */
using MivaFen.Internal;
using MivaFen.IO;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PANTONE color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {

        #region Pantone Miscellaneous Colors
        /// <summary>
        /// Gets Pantone 2727 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2727
        {
            // The body runs again on every read, so two reads of PANTONE2727 yield two separate
            // objects. A caller that needs one shared instance must store the result itself.
            get
            {
                // A new function is created per call, so no two reads share a function object or a
                // C1 array.
                var function = new PdfExponentialFunction(true);

                // The f suffix makes 0.71f a float that is widened to double, so it is stored as
                // about 0.70999998 rather than exactly 0.71. The integer 0 entries convert
                // exactly. With four entries, the tint transform yields four output values.
                function.C1 = new double[]
                {
                  0.71f,
                  0.42f,
                  0,
                  0
                };

                // The object initializer sets Colorant and TintTransform after the parameterless
                // PdfSeparationColorSpace constructor runs. The finished space is then handed to
                // the PdfPantoneColor constructor.
                PdfPantoneColor pantone2727 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2727, TintTransform = function });

                // The caller receives the only reference to this new color, since the getter keeps
                // no copy.
                return pantone2727;
            }

        }
        /// <summary>
        /// Gets Pantone 2747 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2747
        {
            get
            {
                // The construction follows the same order as PANTONE2727: function first, then C1,
                // then the color space, then the color.
                var function = new PdfExponentialFunction(true);

                // The integer 1 converts to exactly 1.0, while 0.85f is stored near 0.85000002 and
                // 0.13f near 0.12999999.
                function.C1 = new double[]
                {
                  1,
                  0.85f,
                  0,
                  0.13f
                };

                // cv2000pf2747 pairs this colorant name with the C1 values above. Changing one
                // without the other would give the named colorant a different tint transform.
                PdfPantoneColor pantone2747 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2747, TintTransform = function });

                return pantone2747;
            }

        }
        /// <summary>
        /// Gets Pantone 2757 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2757
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Compared with PANTONE2747, the second entry drops from 0.85f to 0.82f and the
                // fourth rises from 0.13f to 0.3f, which is stored near 0.30000001. The first and
                // third entries stay 1 and 0.
                function.C1 = new double[]
                {
                  1,
                  0.82f,
                  0,
                  0.3f
                };

                // The colorant member cv2000pf2757 is the only thing besides C1 that separates
                // this getter from its neighbours.
                PdfPantoneColor pantone2757 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2757, TintTransform = function });

                return pantone2757;
            }

        }
        /// <summary>
        /// Gets Pantone 2767 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2767
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The second entry, 0.78f, is the same as in PANTONE2768, but the fourth is 0.54f
                // here against 0.44f there. That fourth value alone tells the two getters'
                // transforms apart.
                function.C1 = new double[]
                {
                  1,
                  0.78f,
                  0,
                  0.54f
                };

                PdfPantoneColor pantone2767 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2767, TintTransform = function });

                // A new color is returned each time, so changes made to it do not reach later
                // reads.
                return pantone2767;

            }

        }
        /// <summary>
        /// Gets Pantone 2708 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2708
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.1f widens to about 0.10000000149 rather than exactly 0.1. The last two entries
                // are both 0, the same as in PANTONE2727.
                function.C1 = new double[]
                {
                  0.26f,
                  0.1f,
                  0,
                  0
                };

                // Colorant and TintTransform are set together in one initializer, so the space is
                // passed on with both already assigned.
                PdfPantoneColor pantone2708 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2708, TintTransform = function });

                return pantone2708;
            }

        }
        /// <summary>
        /// Gets Pantone 2718 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2718
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The values 0.67f and 0.41f sit close to PANTONE2727's 0.71f and 0.42f. Both
                // arrays end in two zeros.
                function.C1 = new double[]
                {
                  0.67f,
                  0.41f,
                  0,
                  0
                };

                // cv2000pf2718 must stay matched with this getter's C1 array; the name alone does
                // not supply any values.
                PdfPantoneColor pantone2718 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2718, TintTransform = function });

                return pantone2718;
            }

        }
        /// <summary>
        /// Gets Pantone 2728 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2728
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.96f is stored near 0.95999998. The third and fourth entries are 0, as in the
                // other getters whose first entry is below 1.
                function.C1 = new double[]
                {
                  0.96f,
                  0.69f,
                  0,
                  0
                };

                // The space built here is used only by this new PdfPantoneColor and is not kept
                // anywhere else in the getter.
                PdfPantoneColor pantone2728 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2728, TintTransform = function });

                return pantone2728;
            }

        }
        /// <summary>
        /// Gets Pantone 2738 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2738
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The fourth entry, 0.02f, widens to about 0.0199999996, so code comparing it with
                // the decimal 0.02 for exact equality would not match.
                function.C1 = new double[]
                {
                  1,
                  0.87f,
                  0,
                  0.02f
                };

                // The space gets the cv2000pf2738 colorant and the function built just above.
                PdfPantoneColor pantone2738 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2738, TintTransform = function });

                return pantone2738;
            }

        }
        /// <summary>
        /// Gets Pantone 2748 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2748
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // This array differs from PANTONE2747's only in the second entry, 0.88f here
                // against 0.85f there. The first, third and fourth entries are 1, 0 and 0.13f or
                // 0.14f.
                function.C1 = new double[]
                {
                  1,
                  0.88f,
                  0,
                  0.14f
                };

                // The new space and color are built from this call's function, independent of
                // earlier reads.
                PdfPantoneColor pantone2748 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2748, TintTransform = function });

                return pantone2748;
            }

        }
        /// <summary>
        /// Gets Pantone 2758 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2758
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.8f is stored near 0.80000001. The fourth entry, 0.26f, lies between
                // PANTONE2748's 0.14f and PANTONE2768's 0.44f.
                function.C1 = new double[]
                {
                  1,
                  0.8f,
                  0,
                  0.26f
                };

                // cv2000pf2758 names the colorant of this separation space.
                PdfPantoneColor pantone2758 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2758, TintTransform = function });

                return pantone2758;
            }

        }
        /// <summary>
        /// Gets Pantone 2768 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2768
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The fourth entry, 0.44f, is the only value that separates this array from
                // PANTONE2767's, whose fourth entry is 0.54f.
                function.C1 = new double[]
                {
                  1,
                  0.78f,
                  0,
                  0.44f
                };

                // Building the color from a new space on every call keeps this result separate
                // from any other PANTONE2768 read.
                PdfPantoneColor pantone2768 = new PdfPantoneColor(
                      new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2768, TintTransform = function });

                return pantone2768;
            }

        }
        /// <summary>
        /// Gets Pantone 277 color.
        /// </summary>
        public static PdfPantoneColor PANTONE277
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.07f is stored near 0.07000000030. The first two entries are the only nonzero
                // ones.
                function.C1 = new double[]
                {
                  0.27f,
                  0.07f,
                  0,
                  0
                };

                // cv2000pf277 is the colorant for this three-digit name. The getter is built the
                // same way as the four-digit ones.
                PdfPantoneColor pantone277 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf277, TintTransform = function });

                return pantone277;
            }

        }
        /// <summary>
        /// Gets Pantone 278 color.
        /// </summary>
        public static PdfPantoneColor PANTONE278
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The values 0.39f and 0.14f both rise over PANTONE277's 0.27f and 0.07f. The last
                // two entries stay 0.
                function.C1 = new double[]
                {
                  0.39f,
                  0.14f,
                  0,
                  0
                };

                // The same construction order holds here: the function is filled before the
                // initializer assigns it as TintTransform.
                PdfPantoneColor pantone278 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf278, TintTransform = function });

                return pantone278;
            }

        }
        /// <summary>
        /// Gets Pantone 279 color.
        /// </summary>
        public static PdfPantoneColor PANTONE279
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.68f and 0.34f continue the rise from PANTONE278. The third and fourth entries
                // remain 0.
                function.C1 = new double[]
                {
                  0.68f,
                  0.34f,
                  0,
                  0
                };

                // The space gets the cv2000pf279 colorant with this getter's own function.
                PdfPantoneColor pantone279 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf279, TintTransform = function });

                return pantone279;
            }

        }
        /// <summary>
        /// Gets Pantone 280 color.
        /// </summary>
        public static PdfPantoneColor PANTONE280
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // From here on the first entry is 1. The fourth entry, 0.18f, is stored near
                // 0.18000001.
                function.C1 = new double[]
                {
                  1,
                  0.72f,
                  0,
                  0.18f
                };

                // The colorant member is cv2000pf280, and the function's C1 is {1, 0.72f, 0,
                // 0.18f}.
                PdfPantoneColor pantone280 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf280, TintTransform = function });

                return pantone280;

            }

        }
        /// <summary>
        /// Gets Pantone 281 color.
        /// </summary>
        public static PdfPantoneColor PANTONE281
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The first three entries equal PANTONE280's {1, 0.72f, 0}. Only the fourth
                // changes, from 0.18f to 0.32f.
                function.C1 = new double[]
                {
                  1,
                  0.72f,
                  0,
                  0.32f
                };

                // A new space and color are made per read; nothing is cached between reads.
                PdfPantoneColor pantone281 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf281, TintTransform = function });

                return pantone281;
            }

        }

        /// <summary>
        /// Gets Pantone 282 color.
        /// </summary>
        public static PdfPantoneColor PANTONE282
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The second entry falls to 0.68f and the fourth rises to 0.54f, the largest
                // fourth value in this 280 to 282 run.
                function.C1 = new double[]
                {
                  1,
                  0.68f,
                  0,
                  0.54f
                };

                // cv2000pf282 goes with the array above.
                PdfPantoneColor pantone282 = new PdfPantoneColor(
                 new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf282, TintTransform = function });

                return pantone282;
            }

        }
        /// <summary>
        /// Gets Pantone 283 color.
        /// </summary>
        public static PdfPantoneColor PANTONE283
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.35f and 0.09f are the only nonzero entries. 0.09f is stored near 0.090000004.
                function.C1 = new double[]
                {
                  0.35f,
                  0.09f,
                  0,
                  0
                };

                // Object initializer syntax means the space's constructor runs before Colorant and
                // TintTransform are set.
                PdfPantoneColor pantone283 = new PdfPantoneColor(
                     new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf283, TintTransform = function });

                return pantone283;
            }

        }
        /// <summary>
        /// Gets Pantone 284 color.
        /// </summary>
        public static PdfPantoneColor PANTONE284
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.55f widens to about 0.55000001 and 0.19f to about 0.19. The last two entries
                // are exactly 0.
                function.C1 = new double[]
                {
                  0.55f,
                  0.19f,
                  0,
                  0
                };

                // The space gets the cv2000pf284 colorant.
                PdfPantoneColor pantone284 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf284, TintTransform = function });

                return pantone284;
            }

        }
        /// <summary>
        /// Gets Pantone 285 color.
        /// </summary>
        public static PdfPantoneColor PANTONE285
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.89f and 0.43f keep the pattern of zero third and fourth entries used in the
                // lighter getters above.
                function.C1 = new double[]
                {
                  0.89f,
                  0.43f,
                  0,
                  0
                };

                // This getter returns a new PdfPantoneColor whose space carries cv2000pf285.
                PdfPantoneColor pantone285 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf285, TintTransform = function });

                return pantone285;
            }

        }
        /// <summary>
        /// Gets Pantone 286 color.
        /// </summary>
        public static PdfPantoneColor PANTONE286
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // {1, 0.66f, 0, 0.02f} has the same 0.02f fourth entry as PANTONE2738, stored near
                // 0.0199999996.
                function.C1 = new double[]
                {
                  1,
                  0.66f,
                  0,
                  0.02f
                };

                // cv2000pf286 is the colorant for this tint transform.
                PdfPantoneColor pantone286 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf286, TintTransform = function });

                return pantone286;
            }

        }
        /// <summary>
        /// Gets Pantone 287 color.
        /// </summary>
        public static PdfPantoneColor PANTONE287
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Next to PANTONE286, the second entry moves from 0.66f to 0.68f and the fourth
                // from 0.02f to 0.12f.
                function.C1 = new double[]
                {
                  1,
                  0.68f,
                  0,
                  0.12f
                };

                // The construction steps here match those of every other getter in this region.
                PdfPantoneColor pantone287 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf287, TintTransform = function });

                return pantone287;
            }

        }
        /// <summary>
        /// Gets Pantone 288 color.
        /// </summary>
        public static PdfPantoneColor PANTONE288
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The fourth entry, 0.23f, continues the increase from PANTONE287's 0.12f. The
                // second entry changes little, from 0.68f to 0.67f.
                function.C1 = new double[]
                {
                  1,
                  0.67f,
                  0,
                  0.23f
                };

                // cv2000pf288 pairs with this four-entry C1.
                PdfPantoneColor pantone288 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf288, TintTransform = function });

                return pantone288;
            }

        }
        /// <summary>
        /// Gets Pantone 289 color.
        /// </summary>
        public static PdfPantoneColor PANTONE289
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.6f is stored near 0.60000002, the largest fourth entry between PANTONE286 and
                // PANTONE289.
                function.C1 = new double[]
                {
                  1,
                  0.64f,
                  0,
                  0.6f
                };

                // A fresh space is created here, so the colorant and transform cannot be shared
                // with any other read.
                PdfPantoneColor pantone289 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf289, TintTransform = function });

                return pantone289;
            }

        }
        /// <summary>
        /// Gets Pantone 290 color.
        /// </summary>
        public static PdfPantoneColor PANTONE290
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.25 has no f suffix, so it is a double literal and is stored exactly. 0.02f is
                // a float widened to about 0.0199999996.
                function.C1 = new double[]
                {
                  0.25,
                  0.02f,
                  0,
                  0
                };

                // cv2000pf290 sets the colorant name for this space.
                PdfPantoneColor pantone290 = new PdfPantoneColor(
                  new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf290, TintTransform = function });

                return pantone290;
            }

        }
        /// <summary>
        /// Gets Pantone 291 color.
        /// </summary>
        public static PdfPantoneColor PANTONE291
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.33f is stored near 0.33000001 and 0.03f near 0.029999999. Both are higher than
                // PANTONE290's first two entries.
                function.C1 = new double[]
                {
                  0.33f,
                  0.03f,
                  0,
                  0
                };

                // The space gets cv2000pf291 and this call's function.
                PdfPantoneColor pantone291 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf291, TintTransform = function });

                return pantone291;
            }

        }
        /// <summary>
        /// Gets Pantone 292 color.
        /// </summary>
        public static PdfPantoneColor PANTONE292
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.49f and 0.11f are the nonzero entries. The array keeps the two trailing zeros.
                function.C1 = new double[]
                {
                  0.49f,
                  0.11f,
                  0,
                  0
                };

                // The getter allocates a new PdfPantoneColor each call.
                PdfPantoneColor pantone292 = new PdfPantoneColor(
                     new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf292, TintTransform = function });

                return pantone292;
            }

        }
        /// <summary>
        /// Gets Pantone 293 color.
        /// </summary>
        public static PdfPantoneColor PANTONE293
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // {1, 0.57f, 0, 0.02f} shares its 1, 0 and 0.02f positions with PANTONE286,
                // differing only in the second entry.
                function.C1 = new double[]
                {
                  1,
                  0.57f,
                  0,
                  0.02f
                };

                // cv2000pf293 is the colorant paired with these values.
                PdfPantoneColor pantone293 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf293, TintTransform = function });

                return pantone293;
            }

        }
        /// <summary>
        /// Gets Pantone 294 color.
        /// </summary>
        public static PdfPantoneColor PANTONE294
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Next to PANTONE293, the second entry is nearly unchanged at 0.58f, while the
                // fourth rises from 0.02f to 0.21f.
                function.C1 = new double[]
                {
                  1,
                  0.58f,
                  0,
                  0.21f
                };

                // Each read returns a new object built on cv2000pf294.
                PdfPantoneColor pantone294 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf294, TintTransform = function });

                return pantone294;
            }

        }
        /// <summary>
        /// Gets Pantone 295 color.
        /// </summary>
        public static PdfPantoneColor PANTONE295
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.4f is stored near 0.40000001. The second entry returns to 0.57f, the same as
                // in PANTONE293.
                function.C1 = new double[]
                {
                  1,
                  0.57f,
                  0,
                  0.4f
                };

                // The space gets cv2000pf295 and the function above.
                PdfPantoneColor pantone295 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf295, TintTransform = function });

                return pantone295;
            }

        }
        /// <summary>
        /// Gets Pantone 296 color.
        /// </summary>
        public static PdfPantoneColor PANTONE296
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.7f widens to about 0.69999999. The second entry, 0.46f, is the lowest in the
                // 293 to 296 run.
                function.C1 = new double[]
                {
                  1,
                  0.46f,
                  0,
                  0.7f
                };

                // cv2000pf296 is passed as Colorant with this getter's function.
                PdfPantoneColor pantone296 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf296, TintTransform = function });

                return pantone296;
            }

        }
        /// <summary>
        /// Gets Pantone 2905 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2905
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.41f and 0.02f are the only nonzero values. 0.02f is stored near 0.0199999996.
                function.C1 = new double[]
                {
                   0.41f,
                   0.02f,
                   0,
                   0
               };

                // A new space and color wrap cv2000pf2905.
                PdfPantoneColor pantone2905 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2905, TintTransform = function });

                return pantone2905;
            }

        }
        /// <summary>
        /// Gets Pantone 2915 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2915
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.59f and 0.07f rise over PANTONE2905's first two entries. The trailing pair
                // stays 0.
                function.C1 = new double[]
                {
                  0.59f,
                  0.07f,
                  0,
                  0
                };

                // The colorant here is cv2000pf2915.
                PdfPantoneColor pantone2915 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2915, TintTransform = function });

                return pantone2915;
            }

        }
        /// <summary>
        /// Gets Pantone 2925 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2925
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.85f is stored near 0.85000002 and 0.24f near 0.23999999.
                function.C1 = new double[]
                {
                  0.85f,
                  0.24f,
                  0,
                  0
                };

                // cv2000pf2925 is the colorant member, set alongside TintTransform.
                PdfPantoneColor pantone2925 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2925, TintTransform = function });

                return pantone2925;
            }

        }
        /// <summary>
        /// Gets Pantone 2935 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2935
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // {1, 0.46f, 0, 0}: the first entry reaches 1 while the fourth is still 0, unlike
                // the neighbouring getters where a first entry of 1 comes with a nonzero fourth.
                function.C1 = new double[]
                {
                  1,
                  0.46f,
                  0,
                  0
                };

                // A new color is built around cv2000pf2935.
                PdfPantoneColor pantone2935 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2935, TintTransform = function });

                return pantone2935;
            }

        }
        /// <summary>
        /// Gets Pantone 2945 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2945
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The second entry, 0.45f, is close to PANTONE2935's 0.46f. The fourth entry is
                // 0.14f.
                function.C1 = new double[]
                {
                  1,
                  0.45f,
                  0,
                  0.14f
                };

                // The space gets cv2000pf2945.
                PdfPantoneColor pantone2945 = new PdfPantoneColor(
                  new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2945, TintTransform = function });

                return pantone2945;
            }

        }
        /// <summary>
        /// Gets Pantone 2955 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2955
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Same first three entries as PANTONE2945 ({1, 0.45f, 0}); only the fourth moves
                // from 0.14f to 0.37f.
                function.C1 = new double[]
                {
                  1,
                  0.45f,
                  0,
                  0.37f
                };

                // cv2000pf2955 is the colorant; this function is the transform.
                PdfPantoneColor pantone2955 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2955, TintTransform = function });

                return pantone2955;
            }

        }
        /// <summary>
        /// Gets Pantone 2965 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2965
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.38f and 0.64f give this array the lowest second entry and the highest fourth
                // entry in the 2935 to 2965 run.
                function.C1 = new double[]
                {
                  1,
                  0.38f,
                  0,
                  0.64f
                };

                // Each call yields a distinct color built on cv2000pf2965.
                PdfPantoneColor pantone2965 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2965, TintTransform = function });

                return pantone2965;
            }

        }
        /// <summary>
        /// Gets Pantone 297 color.
        /// </summary>
        public static PdfPantoneColor PANTONE297
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.01f is stored near 0.0099999998. Only the first two entries are nonzero.
                function.C1 = new double[]
                {
                  0.49f,
                  0.01f,
                  0,
                  0
                };

                // cv2000pf297 is set as the colorant.
                PdfPantoneColor pantone297 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf297, TintTransform = function });

                return pantone297;
            }

        }
        /// <summary>
        /// Gets Pantone 298 color.
        /// </summary>
        public static PdfPantoneColor PANTONE298
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.69f and 0.07f follow the same two-nonzero-entry layout as PANTONE297.
                function.C1 = new double[]
                {
                  0.69f,
                  0.07f,
                  0,
                  0
                };

                // The space is built with cv2000pf298 and this call's function.
                PdfPantoneColor pantone298 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf298, TintTransform = function });

                return pantone298;
            }

        }
        /// <summary>
        /// Gets Pantone 299 color.
        /// </summary>
        public static PdfPantoneColor PANTONE299
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.85f and 0.19f are widened floats, stored near 0.85000002 and 0.19.
                function.C1 = new double[]
                {
                  0.85f,
                  0.19f,
                  0,
                  0
                };

                // cv2000pf299 is the colorant for this getter.
                PdfPantoneColor pantone299 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf299, TintTransform = function });

                return pantone299;
            }

        }
        /// <summary>
        /// Gets Pantone 300 color.
        /// </summary>
        public static PdfPantoneColor PANTONE300
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // {1, 0.44f, 0, 0} has both trailing entries at 0, like PANTONE2935.
                function.C1 = new double[]
                {
                  1,
                  0.44f,
                  0,
                  0
                };

                // A new PdfPantoneColor with cv2000pf300 is created on every access.
                PdfPantoneColor pantone300 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf300, TintTransform = function });

                return pantone300;
            }

        }
        /// <summary>
        /// Gets Pantone 301 color.
        /// </summary>
        public static PdfPantoneColor PANTONE301
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The first three entries are close to PANTONE300's, with 0.45f for 0.44f. The
                // fourth is 0.18f instead of 0.
                function.C1 = new double[]
                {
                  1,
                  0.45f,
                  0,
                  0.18f
                };

                // The colorant is cv2000pf301.
                PdfPantoneColor pantone301 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf301, TintTransform = function });

                return pantone301;
            }

        }
        /// <summary>
        /// Gets Pantone 302 color.
        /// </summary>
        public static PdfPantoneColor PANTONE302
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Every entry is a double or integer literal with no f suffix, so 1, 0.25, 0 and
                // 0.5 are all stored exactly.
                function.C1 = new double[]
                {
                  1,
                  0.25,
                  0,
                  0.5
                };

                // cv2000pf302 goes with the exact-valued array above.
                PdfPantoneColor pantone302 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf302, TintTransform = function });

                return pantone302;
            }

        }
        /// <summary>
        /// Gets Pantone 303 color.
        /// </summary>
        public static PdfPantoneColor PANTONE303
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.74f is the largest fourth entry among the 300 to 303 getters. 0.11f is stored
                // near 0.11.
                function.C1 = new double[]
                {
                  1,
                  0.11f,
                  0,
                  0.74f
                };

                // The space uses cv2000pf303.
                PdfPantoneColor pantone303 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf303, TintTransform = function });

                return pantone303;
            }

        }
        /// <summary>
        /// Gets Pantone 2975 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2975
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Here the nonzero entries are in the first and third positions (0.3f and 0.05f),
                // with the second entry 0. This differs from the getters above, where the third
                // entry is always 0.
                function.C1 = new double[]
                {
                  0.3f,
                  0,
                  0.05f,
                  0
                };

                // cv2000pf2975 is the colorant set with this function.
                PdfPantoneColor pantone2975 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2975, TintTransform = function });

                return pantone2975;
            }

        }
        /// <summary>
        /// Gets Pantone 2985 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2985
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Like PANTONE2975, the second entry is 0 and the third is nonzero: 0.06f, stored
                // near 0.059999999.
                function.C1 = new double[]
                {
                  0.59f,
                  0,
                  0.06f,
                  0
                };

                // The space gets cv2000pf2985.
                PdfPantoneColor pantone2985 = new PdfPantoneColor(
                  new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2985, TintTransform = function });

                return pantone2985;
            }

        }
        /// <summary>
        /// Gets Pantone 2995 color.
        /// </summary>
        public static PdfPantoneColor PANTONE2995
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.9f is stored near 0.89999998. This array returns to a nonzero second entry and
                // a zero third.
                function.C1 = new double[]
                {
                  0.9f,
                  0.11f,
                  0,
                  0
                };

                // The colorant member is cv2000pf2995.
                PdfPantoneColor pantone2995 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf2995, TintTransform = function });


                // The return follows directly after construction; the blank lines above carry no
                // further step.
                return pantone2995;
            }

        }
        /// <summary>
        /// Gets Pantone 3005 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3005
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // {1, 0.34f, 0, 0.02f} reuses the 0.02f fourth entry seen in PANTONE286 and
                // PANTONE293.
                function.C1 = new double[]
                {
                  1,
                  0.34f,
                  0,
                  0.02f
                };

                // cv2000pf3005 is the colorant.
                PdfPantoneColor pantone3005 = new PdfPantoneColor(
                  new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf3005, TintTransform = function });

                return pantone3005;
            }

        }
        /// <summary>
        /// Gets Pantone 3015 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3015
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.30f and 0.20f are the same floats as 0.3f and 0.2f, so the trailing zero
                // changes nothing. They are stored near 0.30000001 and 0.20000000298.
                function.C1 = new double[]
                {
                  1,
                  0.30f,
                  0,
                  0.20f
                };

                // The space carries cv2000pf3015.
                PdfPantoneColor pantone3015 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf3015, TintTransform = function });

                return pantone3015;
            }

        }
        /// <summary>
        /// Gets Pantone 3025 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3025
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The fourth entry, 0.51f, is more than double PANTONE3015's 0.20f, while the
                // second falls to 0.17f.
                function.C1 = new double[]
                {
                  1,
                  0.17f,
                  0,
                  0.51f
                };

                // cv2000pf3025 pairs with this array.
                PdfPantoneColor pantone3025 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf3025, TintTransform = function });

                return pantone3025;
            }

        }
        /// <summary>
        /// Gets Pantone 3035 color.
        /// </summary>
        public static PdfPantoneColor PANTONE3035
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The second entry is 0 and the third is 0.05f, stored near 0.050000001. The
                // fourth entry, 0.72f, is the largest in the 3005 to 3035 run.
                function.C1 = new double[]
                {
                  1,
                  0,
                  0.05f,
                  0.72f
                };

                // The colorant is cv2000pf3035.
                PdfPantoneColor pantone3035 = new PdfPantoneColor(
                  new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf3035, TintTransform = function });

                return pantone3035;
            }

        }
        /// <summary>
        /// Gets Pantone 304 color.
        /// </summary>
        public static PdfPantoneColor PANTONE304
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // Same layout as PANTONE2975: a nonzero first entry, a zero second, a small third
                // (0.08f) and a zero fourth.
                function.C1 = new double[]
                {
                  0.30f,
                  0,
                  0.08f,
                  0
                };

                // cv2000pf304 names this space's colorant.
                PdfPantoneColor pantone304 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf304, TintTransform = function });

                return pantone304;
            }

        }

        /// <summary>
        /// Gets Pantone 305 color.
        /// </summary>
        public static PdfPantoneColor PANTONE305
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.51f and 0.09f fill the first and third positions. The second and fourth
                // entries are 0.
                function.C1 = new double[]
                {
                  0.51f,
                  0,
                  0.09f,
                  0
                };

                // A new space with cv2000pf305 is built on each read.
                PdfPantoneColor pantone305 = new PdfPantoneColor(
                 new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf305, TintTransform = function });

                return pantone305;
            }

        }
        /// <summary>
        /// Gets Pantone 306 color.
        /// </summary>
        public static PdfPantoneColor PANTONE306
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.75 is a double literal and is stored exactly, while 0.07f is a float widened
                // to about 0.07000000030.
                function.C1 = new double[]
                {
                  0.75,
                  0,
                  0.07f,
                  0
                };

                // cv2000pf306 is the colorant.
                PdfPantoneColor pantone306 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf306, TintTransform = function });

                return pantone306;
            }

        }
        /// <summary>
        /// Gets Pantone 307 color.
        /// </summary>
        public static PdfPantoneColor PANTONE307
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // This array goes back to a nonzero second entry (0.16f) and a zero third, with
                // 0.27f fourth.
                function.C1 = new double[]
                {
                  1,
                  0.16f,
                  0,
                  0.27f
                };

                // The colorant member is cv2000pf307.
                PdfPantoneColor pantone307 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf307, TintTransform = function });

                return pantone307;
            }

        }
        /// <summary>
        /// Gets Pantone 308 color.
        /// </summary>
        public static PdfPantoneColor PANTONE308
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.05f second and 0.47f fourth. The first entry stays 1 and the third stays 0, as
                // in PANTONE307.
                function.C1 = new double[]
                {
                  1,
                  0.05f,
                  0,
                  0.47f
                };

                // cv2000pf308 is paired with this function.
                PdfPantoneColor pantone308 = new PdfPantoneColor(
                  new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf308, TintTransform = function });

                return pantone308;
            }

        }
        /// <summary>
        /// Gets Pantone 309 color.
        /// </summary>
        public static PdfPantoneColor PANTONE309
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // The layout matches PANTONE3035, {1, 0, 0.05f, 0.72f}, except that the third
                // entry is 0.09f here.
                function.C1 = new double[]
                {
                  1,
                  0,
                  0.09f,
                  0.72f
                };

                // The space uses cv2000pf309.
                PdfPantoneColor pantone309 = new PdfPantoneColor(
                      new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf309, TintTransform = function });

                return pantone309;
            }

        }
        /// <summary>
        /// Gets Pantone 310 color.
        /// </summary>

        public static PdfPantoneColor PANTONE310
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.43f and 0.1f are in the first and third positions. 0.1f is stored near
                // 0.10000000149.
                function.C1 = new double[]
                {
                  0.43f,
                  0,
                  0.1f,
                  0
                };

                // cv2000pf310 is set as the colorant.
                PdfPantoneColor pantone310 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf310, TintTransform = function });

                return pantone310;
            }

        }
        /// <summary>
        /// Gets Pantone 311 color.
        /// </summary>
        public static PdfPantoneColor PANTONE311
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.63f and 0.12f rise over PANTONE310's 0.43f and 0.1f. The second and fourth
                // entries stay 0.
                function.C1 = new double[]
                {
                  0.63f,
                  0,
                  0.12f,
                  0
                };

                // The new space carries cv2000pf311.
                PdfPantoneColor pantone311 = new PdfPantoneColor(
                   new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf311, TintTransform = function });

                return pantone311;
            }

        }
        /// <summary>
        /// Gets Pantone 312 color.
        /// </summary>
        public static PdfPantoneColor PANTONE312
        {
            get
            {
                var function = new PdfExponentialFunction(true);

                // 0.96f, stored near 0.95999998, is the largest first entry below 1 among the
                // getters whose second entry is 0. The third entry is 0.11f.
                function.C1 = new double[]
                {
                  0.96f,
                  0,
                  0.11f,
                  0
                };

                // cv2000pf312 is the colorant for this last getter in the region.
                PdfPantoneColor pantone312 = new PdfPantoneColor(
                    new PdfSeparationColorSpace() { Colorant = PantoneNames.cv2000pf312, TintTransform = function });

                // As with every getter here, the result is a new instance that the caller owns
                // outright.
                return pantone312;
            }

        }
        #endregion

    }

}
