/*
 * Builds named spot colors for PDF output, each as a separation color space whose tint transform
 * is an exponential-interpolation function. Every static getter follows the same three steps:
 * create a function, set its four-value C1 array, then wrap it with a colorant value from
 * Win.ActivatorEditor.ConnectActivity in a new PdfSeparationColorSpace passed to the
 * PdfPantoneColor constructor. No static field is shared. Each read runs the getter again and
 * returns new objects, so callers can change one result without affecting later reads. Under PDF's
 * exponential function model, C1 gives the alternate-space values reached at full tint.
 */
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    public class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Builds a new color on every read, not a cached singleton, so two reads of PANTONE521
        /// give two distinct objects. Reference equality between them is false, and a caller that
        /// reads this in a loop pays for the allocations each time.
        /// </summary>
        public static PdfPantoneColor PANTONE521
        {
            get
            {
                // A new function object is created per call, so setting C1 below can never change
                // the transform held by a color returned earlier. The constructor argument is
                // passed as it stands and is the same for every property in this class.
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                // The array type is inferred as double[] because it mixes double and int literals,
                // and the ints 0 and 0 become 0.0. The long digits, such as 0.27000001072883606,
                // match the single-precision value of 0.27 widened to double. A test comparing
                // against the literal 0.27 would therefore fail. The order of the four values must
                // match the component order of the alternate space the function feeds.
                tintTransform.C1 = new[] { 0.27000001072883606, 0.4699999988079071, 0, 0 };

                // The colorant comes from the ConnectActivity call with 56804. That argument
                // differs from the one in every other property here, so a copied property that
                // keeps the old argument would give two colors the same colorant. The color space
                // is built with an object initializer and then handed to the PdfPantoneColor
                // constructor.
                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56804),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Same construction as PANTONE521. At full tint the alternate values are about 0.17, 0.37,
        /// 0 and 0, and the colorant argument is 56831. Like every property here, it allocates a
        /// new function, color space and color on each read.
        /// </summary>
        public static PdfPantoneColor PANTONE522
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.17000000178813934,
                    0.3700000047683716,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56831),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.10, 0.26, 0 and 0, with colorant argument
        /// 56858. This is lighter than PANTONE522 in both nonzero components, and the last two stay
        /// zero.
        /// </summary>
        public static PdfPantoneColor PANTONE523
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.10000000149011612,
                    0.25999999046325684,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56858),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.06, 0.15, 0 and 0 at full tint, with colorant argument 56885. All four
        /// C1 entries lie between 0 and 1, as they do in every property in this file.
        /// </summary>
        public static PdfPantoneColor PANTONE524
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.05999999865889549,
                    0.15000000596046448,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56885),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The first entry of the 5185 group, whose C1 uses all four components: about 0.80, 1,
        /// 0.85 and 0.25. The integer literal 1 is stored as 1.0 because the array is double[]. The
        /// colorant argument is 56912.
        /// </summary>
        public static PdfPantoneColor PANTONE5185
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.800000011920929,
                    1,
                    0.8500000238418579,
                    0.25
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56912),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.72, 0.90, 0.75 and 0.15, with colorant
        /// argument 56941. Changing one of these numbers changes only colors read after the edit,
        /// because nothing is cached.
        /// </summary>
        public static PdfPantoneColor PANTONE5195
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.7200000286102295,
                    0.8999999761581421,
                    0.75,
                    0.15000000596046448
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56941),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.50, 0.58, 0.50 and 0 at full tint, with colorant argument 56970. The 0.5
        /// entries are exact in binary, so unlike most entries they carry no trailing digits.
        /// </summary>
        public static PdfPantoneColor PANTONE5205
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.5,
                    0.5799999833106995,
                    0.5,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56970),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.28, 0.35, 0.24 and 0, with colorant argument 56999. Properties are
        /// reached by name, so their order in the file matters only for reading.
        /// </summary>
        public static PdfPantoneColor PANTONE5215
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.2800000011920929,
                    0.3499999940395355,
                    0.23999999463558197,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(56999),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.17, 0.25, 0.15 and 0, with colorant
        /// argument 57028. The 0.25 is exact in binary, while the 0.17 and 0.15 carry widened
        /// single-precision digits.
        /// </summary>
        public static PdfPantoneColor PANTONE5225
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.17000000178813934,
                    0.25,
                    0.15000000596046448,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57028),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.10, 0.15, 0.10 and 0, with colorant argument 57057. The first and third
        /// entries hold the same stored double, 0.10000000149011612.
        /// </summary>
        public static PdfPantoneColor PANTONE5235
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.10000000149011612,
                    0.15000000596046448,
                    0.10000000149011612,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57057),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The lightest of the 5185 to 5245 run, at about 0.06, 0.08, 0.07 and 0, with colorant
        /// argument 57086. Each read builds a new PdfSeparationColorSpace, so callers may change
        /// the returned space's fields without affecting other reads.
        /// </summary>
        public static PdfPantoneColor PANTONE5245
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.05999999865889549,
                    0.07999999821186066,
                    0.07000000029802322,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57086),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.84, 1, 0.45 and 0.05 at full tint, with colorant argument 57115. It is
        /// listed after PANTONE5245 even though its number is lower, so file order is not numeric.
        /// </summary>
        public static PdfPantoneColor PANTONE525
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.8399999737739563,
                    1,
                    0.44999998807907104,
                    0.05000000074505806
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57115),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.76, 1, 0.07 and 0, with colorant argument
        /// 57142. The second entry is the int literal 1, widened to 1.0 by the inferred double[]
        /// type.
        /// </summary>
        public static PdfPantoneColor PANTONE526
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.7599999904632568,
                    1,
                    0.07000000029802322,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57142),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.73, 1, 0 and 0, with colorant argument 57169. Only the first two
        /// components are nonzero here.
        /// </summary>
        public static PdfPantoneColor PANTONE527
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.7300000190734863,
                    1,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57169),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.41, 0.55, 0 and 0 at full tint, with colorant argument 57196. A function
        /// object is never shared with PANTONE527 or any other property, since each getter calls
        /// new.
        /// </summary>
        public static PdfPantoneColor PANTONE528
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.4099999964237213,
                    0.550000011920929,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57196),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.26, 0.40, 0 and 0, with colorant argument 57223. The stored
        /// 0.4000000059604645 is the single-precision 0.4 widened to double.
        /// </summary>
        public static PdfPantoneColor PANTONE529
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.25999999046325684,
                    0.4000000059604645,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57223),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.18, 0.31, 0 and 0, with colorant argument
        /// 57250. As with the others, two reads give colors that are equal in content but not the
        /// same reference.
        /// </summary>
        public static PdfPantoneColor PANTONE530
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.18000000715255737,
                    0.3100000023841858,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57250),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.10, 0.20, 0 and 0, with colorant argument 57277. This is the last of
        /// the 525 to 531 run, whose third and fourth components are both zero.
        /// </summary>
        public static PdfPantoneColor PANTONE531
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.10000000149011612,
                    0.20000000298023224,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57277),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The first of the 5255 group, where the third component is zero and the fourth is not. At
        /// full tint it gives 1, 0.80, 0 and 0.55, with colorant argument 57304.
        /// </summary>
        public static PdfPantoneColor PANTONE5255
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.800000011920929,
                    0,
                    0.550000011920929
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57304),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.77, 0.70, 0 and 0.40 at full tint, with colorant argument 57333. Keeping
        /// the third entry at zero preserves the pattern of this group; changing it affects only
        /// this color.
        /// </summary>
        public static PdfPantoneColor PANTONE5265
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.7699999809265137,
                    0.699999988079071,
                    0,
                    0.4000000059604645
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57333),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.60, 0.47, 0 and 0.30, with colorant argument 57362. The
        /// 0.30000001192092896 entry is the single-precision 0.3 widened to double.
        /// </summary>
        public static PdfPantoneColor PANTONE5275
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.6000000238418579,
                    0.4699999988079071,
                    0,
                    0.30000001192092896
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57362),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.31, 0.27, 0 and 0.20, with colorant
        /// argument 57391. Allocation happens on every read, so hold the result in a local when it
        /// is used several times.
        /// </summary>
        public static PdfPantoneColor PANTONE5285
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.3100000023841858,
                    0.27000001072883606,
                    0,
                    0.20000000298023224
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57391),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.20, 0.15, 0 and 0.10, with colorant argument 57420. All four entries
        /// remain within 0 to 1.
        /// </summary>
        public static PdfPantoneColor PANTONE5295
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.20000000298023224,
                    0.15000000596046448,
                    0,
                    0.10000000149011612
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57420),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.14, 0.10, 0 and 0.06 at full tint, with colorant argument 57449. Each
        /// getter builds its own function, so this one's C1 is fixed only at creation time.
        /// </summary>
        public static PdfPantoneColor PANTONE5305
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.14000000059604645,
                    0.10000000149011612,
                    0,
                    0.05999999865889549
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57449),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The lightest of the 5255 to 5315 run, at about 0.06, 0.06, 0 and 0.05, with colorant
        /// argument 57478. Its first two entries are the same stored double, 0.05999999865889549.
        /// </summary>
        public static PdfPantoneColor PANTONE5315
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.05999999865889549,
                    0.05999999865889549,
                    0,
                    0.05000000074505806
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57478),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields 1, 0.80, 0.70 and 0.25 at full tint, with colorant argument 57507. Here all four
        /// components are nonzero, unlike the 5255 group just before it.
        /// </summary>
        public static PdfPantoneColor PANTONE532
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.800000011920929,
                    0.699999988079071,
                    0.25
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57507),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are 1, about 0.83, 0.46 and 0.13, with colorant
        /// argument 57534. The leading 1 is an int literal stored as 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE533
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.8299999833106995,
                    0.46000000834465027,
                    0.12999999523162842
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57534),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces 1, 0.80, 0.30 and 0.05, with colorant argument 57561. The 0.05000000074505806
        /// entry is the single-precision 0.05 widened to double.
        /// </summary>
        public static PdfPantoneColor PANTONE534
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.800000011920929,
                    0.30000001192092896,
                    0.05000000074505806
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57561),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.42, 0.27, 0.07 and 0 at full tint, with colorant argument 57588. The
        /// fourth component drops to zero from here through PANTONE538.
        /// </summary>
        public static PdfPantoneColor PANTONE535
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.41999998688697815,
                    0.27000001072883606,
                    0.07000000029802322,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57588),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.31, 0.20, 0.05 and 0, with colorant argument 57615. Every read produces a
        /// new color whose function holds these four values.
        /// </summary>
        public static PdfPantoneColor PANTONE536
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.3100000023841858,
                    0.20000000298023224,
                    0.05000000074505806,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57615),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.22, 0.12, 0.03 and 0, with colorant
        /// argument 57642. The 0.029999999329447746 entry is the single-precision 0.03 widened to
        /// double.
        /// </summary>
        public static PdfPantoneColor PANTONE537
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.2199999988079071,
                    0.11999999731779099,
                    0.029999999329447746,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57642),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.12, 0.07, 0.02 and 0, with colorant argument 57669. This is the
        /// lightest of the 532 to 538 run.
        /// </summary>
        public static PdfPantoneColor PANTONE538
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.11999999731779099,
                    0.07000000029802322,
                    0.019999999552965164,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57669),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives 1, about 0.49, 0 and 0.70 at full tint, with colorant argument 57696. The third
        /// component is zero and the fourth is large, a pattern shared by 540 and 541.
        /// </summary>
        public static PdfPantoneColor PANTONE539
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.49000000953674316,
                    0,
                    0.699999988079071
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57696),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields 1, 0.55, 0 and 0.55, with colorant argument 57723. The second and fourth entries
        /// hold the same stored double, 0.550000011920929.
        /// </summary>
        public static PdfPantoneColor PANTONE540
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.550000011920929,
                    0,
                    0.550000011920929
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57723),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are 1, about 0.57, 0 and 0.38, with colorant argument
        /// 57750. Two reads never share a color-space instance.
        /// </summary>
        public static PdfPantoneColor PANTONE541
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.5699999928474426,
                    0,
                    0.3799999952316284
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57750),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.62, 0.22, 0 and 0.03, with colorant argument 57777. Its small fourth
        /// component separates it from PANTONE543, whose fourth entry is zero.
        /// </summary>
        public static PdfPantoneColor PANTONE542
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.6200000047683716,
                    0.2199999988079071,
                    0,
                    0.029999999329447746
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57777),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.41, 0.11, 0 and 0 at full tint, with colorant argument 57804. Only the
        /// first two entries are nonzero.
        /// </summary>
        public static PdfPantoneColor PANTONE543
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.4099999964237213,
                    0.10999999940395355,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57804),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.30, 0.06, 0 and 0, with colorant argument 57831. As everywhere in this
        /// file, the colorant argument is unique among the properties.
        /// </summary>
        public static PdfPantoneColor PANTONE544
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.30000001192092896,
                    0.05999999865889549,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57831),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.22, 0.03, 0 and 0, with colorant argument
        /// 57858. This is the lightest of the 539 to 545 run.
        /// </summary>
        public static PdfPantoneColor PANTONE545
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.2199999988079071,
                    0.029999999329447746,
                    0,
                    0
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57858),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The first of the 5395 group, giving 1, about 0.44, 0 and 0.76 at full tint, with
        /// colorant argument 57885. The third component is zero across this group.
        /// </summary>
        public static PdfPantoneColor PANTONE5395
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.4399999976158142,
                    0,
                    0.7599999904632568
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57885),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.58, 0.17, 0 and 0.46, with colorant argument 57914. Changing these
        /// entries affects only colors read after the change, because the getter recreates
        /// everything.
        /// </summary>
        public static PdfPantoneColor PANTONE5405
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.5799999833106995,
                    0.17000000178813934,
                    0,
                    0.46000000834465027
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57914),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.42, 0.08, 0 and 0.40 at full tint, with colorant argument 57943. The
        /// fourth component is nearly as large as the first.
        /// </summary>
        public static PdfPantoneColor PANTONE5415
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.41999998688697815,
                    0.07999999821186066,
                    0,
                    0.4000000059604645
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57943),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.30, 0.04, 0 and 0.31, with colorant argument 57972. Here the fourth entry
        /// is slightly larger than the first.
        /// </summary>
        public static PdfPantoneColor PANTONE5425
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.30000001192092896,
                    0.03999999910593033,
                    0,
                    0.3100000023841858
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(57972),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.13, 0.03, 0 and 0.17, with colorant
        /// argument 58001. The fourth component is the largest of the four.
        /// </summary>
        public static PdfPantoneColor PANTONE5435
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.12999999523162842,
                    0.029999999329447746,
                    0,
                    0.17000000178813934
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58001),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.08, 0.01, 0 and 0.13, with colorant argument 58030. The
        /// 0.009999999776482582 entry is the single-precision 0.01 widened to double.
        /// </summary>
        public static PdfPantoneColor PANTONE5445
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.07999999821186066,
                    0.009999999776482582,
                    0,
                    0.12999999523162842
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58030),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.06, 0, 0 and 0.09 at full tint, with colorant argument 58059. Two of its
        /// four components are zero, the most of any entry in the 5395 group.
        /// </summary>
        public static PdfPantoneColor PANTONE5455
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.05999999865889549,
                    0,
                    0,
                    0.09000000357627869
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58059),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.95, 0.09, 0 and 0.83, with colorant argument 58088. Each read allocates a
        /// new function, color space and color.
        /// </summary>
        public static PdfPantoneColor PANTONE546
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.949999988079071,
                    0.09000000357627869,
                    0,
                    0.8299999833106995
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58088),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are 1, about 0.19, 0 and 0.75, with colorant argument
        /// 58115. The 0.75 is exact in binary, so it has no trailing digits.
        /// </summary>
        public static PdfPantoneColor PANTONE547
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.1899999976158142,
                    0,
                    0.75
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58115),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces 1, about 0.24, 0 and 0.64, with colorant argument 58142. The third entry stays
        /// zero, as it does from 546 through 552.
        /// </summary>
        public static PdfPantoneColor PANTONE548
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0.23999999463558197,
                    0,
                    0.6399999856948853
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58142),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.52, 0.06, 0 and 0.25 at full tint, with colorant argument 58169. The
        /// fourth entry, 0.25, is exact in binary.
        /// </summary>
        public static PdfPantoneColor PANTONE549
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.5199999809265137,
                    0.05999999865889549,
                    0,
                    0.25
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58169),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.38, 0.04, 0 and 0.19, with colorant argument 58196. Two reads give two
        /// objects that are equal in content but differ by reference.
        /// </summary>
        public static PdfPantoneColor PANTONE550
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.3799999952316284,
                    0.03999999910593033,
                    0,
                    0.1899999976158142
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58196),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.27, 0.03, 0 and 0.13, with colorant
        /// argument 58223. All entries lie between 0 and 1.
        /// </summary>
        public static PdfPantoneColor PANTONE551
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.27000001072883606,
                    0.029999999329447746,
                    0,
                    0.12999999523162842
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58223),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.15, 0, 0 and 0.09, with colorant argument 58250. This is the lightest
        /// of the 546 to 552 run.
        /// </summary>
        public static PdfPantoneColor PANTONE552
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.15000000596046448,
                    0,
                    0,
                    0.09000000357627869
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58250),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The first of the 5463 group, where the second component is zero instead of the third. At
        /// full tint it gives 1, 0, 0.18 and 0.83, with colorant argument 58277.
        /// </summary>
        public static PdfPantoneColor PANTONE5463
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0,
                    0.18000000715255737,
                    0.8299999833106995
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58277),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.82, 0, 0.28 and 0.52 at full tint, with colorant argument 58306. The
        /// second entry stays zero throughout this group.
        /// </summary>
        public static PdfPantoneColor PANTONE5473
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.8199999928474426,
                    0,
                    0.2800000011920929,
                    0.5199999809265137
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58306),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Yields about 0.62, 0, 0.21 and 0.31, with colorant argument 58335. Nothing is cached, so
        /// an edit here applies on the next read.
        /// </summary>
        public static PdfPantoneColor PANTONE5483
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.6200000047683716,
                    0,
                    0.20999999344348907,
                    0.3100000023841858
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58335),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// At full tint the alternate values are about 0.43, 0, 0.14 and 0.21, with colorant
        /// argument 58364. Each read gives a new function object.
        /// </summary>
        public static PdfPantoneColor PANTONE5493
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.4300000071525574,
                    0,
                    0.14000000059604645,
                    0.20999999344348907
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58364),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Produces about 0.29, 0, 0.10 and 0.14, with colorant argument 58393. The
        /// 0.10000000149011612 entry is the single-precision 0.1 widened to double.
        /// </summary>
        public static PdfPantoneColor PANTONE5503
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.28999999165534973,
                    0,
                    0.10000000149011612,
                    0.14000000059604645
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58393),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives about 0.18, 0, 0.07 and 0.05 at full tint, with colorant argument 58422. Here the
        /// third component is slightly larger than the fourth.
        /// </summary>
        public static PdfPantoneColor PANTONE5513
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.18000000715255737,
                    0,
                    0.07000000029802322,
                    0.05000000074505806
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58422),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// The lightest of the 5463 to 5523 run, at about 0.11, 0, 0.05 and 0.03, with colorant
        /// argument 58451. It is constructed the same way as every other property.
        /// </summary>
        public static PdfPantoneColor PANTONE5523
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    0.10999999940395355,
                    0,
                    0.05000000074505806,
                    0.029999999329447746
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58451),
                    TintTransform = tintTransform
                });
            }
        }

        /// <summary>
        /// Gives 1, 0, 0.33 and 0.94 at full tint, with colorant argument 58480, the largest
        /// argument in this file. It comes last in the file even though 5467 sorts before several
        /// earlier names, so file order is not numeric.
        /// </summary>
        public static PdfPantoneColor PANTONE5467
        {
            get
            {
                PdfExponentialFunction tintTransform = new PdfFunctions.PdfExponentialFunction(true);
                tintTransform.C1 = new[]
                {
                    1,
                    0,
                    0.33000001311302185,
                    0.9399999976158142
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace
                {
                    Colorant = Win.ActivatorEditor.ConnectActivity(58480),
                    TintTransform = tintTransform
                });
            }
        }
    }
}
