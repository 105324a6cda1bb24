/*
 * Exposes sixty static PdfPantoneColor properties, and each builds a new separation colour every
 * time it is read. A getter fills a new PdfExponentialFunction with a four-entry array of doubles.
 * It gets the colorant from SelectionResolver.NavigateProcess, passing an integer that rises from
 * one getter to the next, so no two getters pass the same value. It then wraps the colorant and
 * the function in a new PdfSeparationColorSpace, which it hands to the PdfPantoneColor
 * constructor. The getters share no state and can be read in any order.
 */
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// There is no backing field, so each read constructs a new function, array, colour space
        /// and colour. Two reads of PANTONE256 therefore return distinct objects, and changing one
        /// leaves the other untouched.
        /// </summary>
        public static PdfPantoneColor PANTONE256
        {
            get
            {
                // Every getter below passes the same constructor argument, true.
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                // The left C1 is the local function object and the right C1 is its member. Every
                // array has four entries between 0.0 and 1.0 inclusive, and index 2 is 0.0 in all
                // sixty getters.
                C1.C1 = new double[]
                {
                    0.07000000029802322,
                    0.20000000298023224,
                    0.0,
                    0.0
                };
                
                // In the object initializer, the PdfSeparationColorSpace constructor runs first,
                // then Colorant is set, then TintTransform. Only the finished space reaches the
                // PdfPantoneColor constructor, and NavigateProcess runs on every read, after the
                // function is built.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41216),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Has the same shape as PANTONE256, with larger leading entries (0.14 and 0.34 instead of
        /// 0.07 and 0.20) and both trailing entries at 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE257
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                // The long decimals are the double values of single-precision 0.14 and 0.34. An
                // exact comparison against the literal 0.14 is false, so equality checks on these
                // arrays need a tolerance.
                C1.C1 = new double[]
                {
                    0.14000000059604645,
                    0.3400000035762787,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41243),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The leading entries climb to 0.43 and 0.76 while the trailing pair stays 0.0. The
        /// argument 41270 keeps the sequence strictly increasing after 41243.
        /// </summary>
        public static PdfPantoneColor PANTONE258
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.4300000071525574,
                    0.7599999904632568,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41270),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// First getter in this run with a nonzero fourth entry (0.15), and the first whose second
        /// entry reaches the upper end, 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE259
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.550000011920929,
                    1.0,
                    0.0,
                    0.15000000596046448
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41297),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Differs from PANTONE259 only in entries 0 and 3: the first drops from 0.55 to 0.52 while
        /// the fourth rises from 0.15 to 0.26.
        /// </summary>
        public static PdfPantoneColor PANTONE260
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5199999809265137,
                    1.0,
                    0.0,
                    0.25999999046325684
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41324),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The fourth entry keeps rising, to 0.40, while the first falls to 0.48. Index 1 stays at
        /// 1.0 for PANTONE259 through PANTONE262.
        /// </summary>
        public static PdfPantoneColor PANTONE261
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.47999998927116394,
                    1.0,
                    0.0,
                    0.4000000059604645
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41351),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Closes the PANTONE256 to PANTONE262 run with that run's largest fourth entry, 0.55, the
        /// same double as PANTONE259's first entry.
        /// </summary>
        public static PdfPantoneColor PANTONE262
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.44999998807907104,
                    1.0,
                    0.0,
                    0.550000011920929
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41378),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Its array (0.19, 0.35, 0.0, 0.0) is near PANTONE257's (0.14, 0.34, 0.0, 0.0) but not
        /// equal to it, so swapping one property for the other changes the resulting colour.
        /// </summary>
        public static PdfPantoneColor PANTONE2562
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.1899999976158142,
                    0.3499999940395355,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41405),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// 0.30000001192092896 is single-precision 0.3 widened to double. The same double is the
        /// first entry of PANTONE2573, the second of PANTONE2705 and the fourth of PANTONE2755.
        /// </summary>
        public static PdfPantoneColor PANTONE2572
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.30000001192092896,
                    0.4699999988079071,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41434),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The argument 41463 follows 41434, so the values passed to NavigateProcess stay strictly
        /// increasing in declaration order across these sixty getters.
        /// </summary>
        public static PdfPantoneColor PANTONE2582
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                // Entries are 0.46 and 0.72. The 0.46 double also heads PANTONE2583's array and is
                // the fourth entry of PANTONE2622.
                C1.C1 = new double[]
                {
                    0.46000000834465027,
                    0.7200000286102295,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41463),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Has the highest leading pair among the getters whose trailing entries are both 0.0 in
        /// this run: 0.60 and 0.90.
        /// </summary>
        public static PdfPantoneColor PANTONE2592
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6000000238418579,
                    0.8999999761581421,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41492),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Entry 1 reaches 1.0 and a small fourth entry, 0.03, appears. PANTONE2603 uses the same
        /// pattern with 0.69 and 0.02 in those slots.
        /// </summary>
        public static PdfPantoneColor PANTONE2602
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6299999952316284,
                    1.0,
                    0.0,
                    0.029999999329447746
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41521),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Only entries 0 and 3 separate it from PANTONE2613: 0.64 against 0.63, and 0.14 against
        /// 0.15.
        /// </summary>
        public static PdfPantoneColor PANTONE2612
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6399999856948853,
                    1.0,
                    0.0,
                    0.14000000059604645
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41550),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Its second entry, 0.98, is one of the values just under 1.0 in these arrays. The fourth,
        /// 0.46, equals the first entries of PANTONE2582 and PANTONE2583.
        /// </summary>
        public static PdfPantoneColor PANTONE2622
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5699999928474426,
                    0.9800000190734863,
                    0.0,
                    0.46000000834465027
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41579),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.22, 0.33, 0.0, 0.0). Its second entry is smaller than PANTONE2562's 0.35 even though
        /// its first is larger, so entries do not rise together from one run to the next.
        /// </summary>
        public static PdfPantoneColor PANTONE2563
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.2199999988079071,
                    0.33000001311302185,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41608),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Shares 0.30 with PANTONE2572 in entry 0 but carries 0.43 instead of 0.47 in entry 1, so
        /// the two arrays are not equal.
        /// </summary>
        public static PdfPantoneColor PANTONE2573
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.30000001192092896,
                    0.4300000071525574,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41637),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Same first entry as PANTONE2582 (0.46) with a lower second entry, 0.63 against 0.72;
        /// both trailing entries stay 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE2583
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.46000000834465027,
                    0.6299999952316284,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41666),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.61, 0.89, 0.0, 0.0). This is the last getter of the PANTONE2563 run with both
        /// trailing entries at 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE2593
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6100000143051147,
                    0.8899999856948853,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41695),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Its fourth entry, 0.02, is the smallest nonzero fourth entry among all sixty arrays.
        /// </summary>
        public static PdfPantoneColor PANTONE2603
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6899999976158142,
                    1.0,
                    0.0,
                    0.019999999552965164
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41724),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Its fourth entry, 0.15, is the same double used by PANTONE259, PANTONE2617 and
        /// PANTONE2745.
        /// </summary>
        public static PdfPantoneColor PANTONE2613
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6299999952316284,
                    1.0,
                    0.0,
                    0.15000000596046448
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41753),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.59, 1.0, 0.0, 0.32). The 0.59 double also heads PANTONE2587's array.
        /// </summary>
        public static PdfPantoneColor PANTONE2623
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5899999737739563,
                    1.0,
                    0.0,
                    0.3199999928474426
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41782),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.29, 0.36, 0.0, 0.0). The 0.36 double reappears as the second entry of PANTONE2645.
        /// </summary>
        public static PdfPantoneColor PANTONE2567
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.28999999165534973,
                    0.36000001430511475,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41811),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The 0.4000000059604645 double here is also the first entry of PANTONE2645 and
        /// PANTONE2705 and the fourth entry of PANTONE261.
        /// </summary>
        public static PdfPantoneColor PANTONE2577
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.4000000059604645,
                    0.44999998807907104,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41840),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.59, 0.66, 0.0, 0.0). Its second entry matches PANTONE2726's 0.66, while its first
        /// entry differs from PANTONE2726's 0.79.
        /// </summary>
        public static PdfPantoneColor PANTONE2587
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5899999737739563,
                    0.6600000262260437,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41869),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.85, 1.0, 0.0, 0.0) reaches 1.0 in entry 1 with nothing in entry 3, like PANTONE267's
        /// (0.89, 1.0, 0.0, 0.0).
        /// </summary>
        public static PdfPantoneColor PANTONE2597
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.8500000238418579,
                    1.0,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41898),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Adds a fourth entry of 0.07, the same double as PANTONE256's first entry, while entry 1
        /// stays 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE2607
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.8100000023841858,
                    1.0,
                    0.0,
                    0.07000000029802322
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41927),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The fourth entry rises to 0.15 and the first eases from 0.81 to 0.79 compared with
        /// PANTONE2607.
        /// </summary>
        public static PdfPantoneColor PANTONE2617
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.7900000214576721,
                    1.0,
                    0.0,
                    0.15000000596046448
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41956),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.77, 1.0, 0.0, 0.31) ends the PANTONE2567 run. Its fourth entry is close to
        /// PANTONE2623's 0.32 but not equal to it.
        /// </summary>
        public static PdfPantoneColor PANTONE2627
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.7699999809265137,
                    1.0,
                    0.0,
                    0.3100000023841858
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(41985),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.10, 0.14, 0.0, 0.0) holds the smallest first entry after PANTONE256's 0.07.
        /// </summary>
        public static PdfPantoneColor PANTONE263
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.10000000149011612,
                    0.14000000059604645,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42014),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Its leading entries 0.26 and 0.28 differ by only 0.02, closer than in any earlier
        /// getter.
        /// </summary>
        public static PdfPantoneColor PANTONE264
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.25999999046325684,
                    0.2800000011920929,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42041),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.54, 0.56, 0.0, 0.0). The 0.54 double recurs as PANTONE2655's first entry.
        /// </summary>
        public static PdfPantoneColor PANTONE265
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5400000214576721,
                    0.5600000023841858,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42068),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.79, 0.90, 0.0, 0.0). The 0.90 double is also PANTONE2592's second entry.
        /// </summary>
        public static PdfPantoneColor PANTONE266
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.7900000214576721,
                    0.8999999761581421,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42095),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.89, 1.0, 0.0, 0.0). Entry 1 is at the 1.0 upper end while entry 3 is still 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE267
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.8899999856948853,
                    1.0,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42122),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Adds a fourth entry of 0.12 on top of PANTONE267's pattern, with the first entry lowered
        /// to 0.82.
        /// </summary>
        public static PdfPantoneColor PANTONE268
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.8199999928474426,
                    1.0,
                    0.0,
                    0.11999999731779099
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42149),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.78, 1.0, 0.0, 0.33). The fourth entry's double equals PANTONE2563's second entry.
        /// </summary>
        public static PdfPantoneColor PANTONE269
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.7799999713897705,
                    1.0,
                    0.0,
                    0.33000001311302185
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42176),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// First array in declaration order whose entry 1 (0.27) is below its entry 0 (0.28). Every
        /// earlier getter has entry 1 at or above entry 0.
        /// </summary>
        public static PdfPantoneColor PANTONE2635
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.2800000011920929,
                    0.27000001072883606,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42203),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.40, 0.36, 0.0, 0.0) keeps entry 1 below entry 0, by 0.04 here.
        /// </summary>
        public static PdfPantoneColor PANTONE2645
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.4000000059604645,
                    0.36000001430511475,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42232),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.54, 0.49, 0.0, 0.0). The gap between the leading entries widens to 0.05.
        /// </summary>
        public static PdfPantoneColor PANTONE2655
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5400000214576721,
                    0.49000000953674316,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42261),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.62, 0.60, 0.0, 0.0). The 0.60 double matches PANTONE2592's first entry.
        /// </summary>
        public static PdfPantoneColor PANTONE2665
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.6200000047683716,
                    0.6000000238418579,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42290),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The arguments jump from 42290 to 42319 here, and the getter pattern is otherwise
        /// unchanged. Its array is (0.96, 1.0, 0.0, 0.10).
        /// </summary>
        public static PdfPantoneColor PANTONE2685
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.9599999785423279,
                    1.0,
                    0.0,
                    0.10000000149011612
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42319),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.91, 1.0, 0.0, 0.49). The 0.49 double is also PANTONE2655's second entry.
        /// </summary>
        public static PdfPantoneColor PANTONE2695
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.9100000262260437,
                    1.0,
                    0.0,
                    0.49000000953674316
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42348),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.31, 0.27, 0.0, 0.0) shares its second entry with PANTONE2635.
        /// </summary>
        public static PdfPantoneColor PANTONE270
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.3100000023841858,
                    0.27000001072883606,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42377),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.43, 0.37, 0.0, 0.0). The 0.43 double here is also the first entry of PANTONE258 and
        /// the fourth entry of PANTONE275.
        /// </summary>
        public static PdfPantoneColor PANTONE271
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.4300000071525574,
                    0.3700000047683716,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42404),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.58, 0.48, 0.0, 0.0). The 0.58 double reappears as PANTONE276's fourth entry.
        /// </summary>
        public static PdfPantoneColor PANTONE272
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5799999833106995,
                    0.47999998927116394,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42431),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// The first entry reaches 1.0 for the first time in declaration order. Later, 1.0 also
        /// heads PANTONE274, PANTONE276, PANTONE2735 through PANTONE2765, PANTONE2736 and
        /// PANTONE2746.
        /// </summary>
        public static PdfPantoneColor PANTONE273
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.9599999785423279,
                    0.0,
                    0.07999999821186066
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42458),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Both leading entries are 1.0, so only the fourth entry separates it from PANTONE276:
        /// 0.28 against 0.58.
        /// </summary>
        public static PdfPantoneColor PANTONE274
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    1.0,
                    0.0,
                    0.2800000011920929
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42485),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.98, 1.0, 0.0, 0.43). Its first entry, just below 1.0, breaks the 1.0 run between
        /// PANTONE274 and PANTONE276.
        /// </summary>
        public static PdfPantoneColor PANTONE275
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.9800000190734863,
                    1.0,
                    0.0,
                    0.4300000071525574
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42512),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (1.0, 1.0, 0.0, 0.58) has the largest fourth entry among the getters whose first two
        /// entries are both 1.0.
        /// </summary>
        public static PdfPantoneColor PANTONE276
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    1.0,
                    0.0,
                    0.5799999833106995
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42539),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.40, 0.30, 0.0, 0.0). Entry 1 sits 0.10 below entry 0.
        /// </summary>
        public static PdfPantoneColor PANTONE2705
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.4000000059604645,
                    0.30000001192092896,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42566),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.57, 0.45, 0.0, 0.0). The 0.57 double also heads PANTONE2622's array.
        /// </summary>
        public static PdfPantoneColor PANTONE2715
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.5699999928474426,
                    0.44999998807907104,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42595),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.77, 0.68, 0.0, 0.0). The 0.77 double is also PANTONE2627's first entry.
        /// </summary>
        public static PdfPantoneColor PANTONE2725
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.7699999809265137,
                    0.6800000071525574,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42624),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// PANTONE2735 and PANTONE2745 differ only in the fourth entry, 0.03 against 0.15. Both
        /// have 1.0 and 0.95 in front.
        /// </summary>
        public static PdfPantoneColor PANTONE2735
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.949999988079071,
                    0.0,
                    0.029999999329447746
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42653),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Of the four getters from PANTONE2735 to PANTONE2765, this one has the second-smallest
        /// fourth entry (0.15), which rises through those four as 0.03, 0.15, 0.30 and 0.45.
        /// </summary>
        public static PdfPantoneColor PANTONE2745
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.949999988079071,
                    0.0,
                    0.15000000596046448
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42682),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Entry 1 moves up to 0.97. PANTONE2755 and PANTONE2765 then differ only in the fourth
        /// entry, 0.30 against 0.45.
        /// </summary>
        public static PdfPantoneColor PANTONE2755
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.9700000286102295,
                    0.0,
                    0.30000001192092896
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42711),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (1.0, 0.97, 0.0, 0.45) ends the PANTONE2705 run. Its fourth entry matches
        /// PANTONE2767-free neighbours nowhere else except PANTONE2577's second entry, 0.45.
        /// </summary>
        public static PdfPantoneColor PANTONE2765
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.9700000286102295,
                    0.0,
                    0.44999998807907104
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42740),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.19, 0.09, 0.0, 0.0). Its 0.09 is the smallest second entry among the sixty arrays.
        /// </summary>
        public static PdfPantoneColor PANTONE2706
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.1899999976158142,
                    0.09000000357627869,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42769),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.45, 0.29, 0.0, 0.0). The two entries swap the roles they play in PANTONE2567, whose
        /// first entry is 0.29.
        /// </summary>
        public static PdfPantoneColor PANTONE2716
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.44999998807907104,
                    0.28999999165534973,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42798),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (0.79, 0.66, 0.0, 0.0) shares 0.79 with PANTONE266 and PANTONE2617 and 0.66 with
        /// PANTONE2587.
        /// </summary>
        public static PdfPantoneColor PANTONE2726
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    0.7900000214576721,
                    0.6600000262260437,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42827),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// (1.0, 0.91, 0.0, 0.0) is the only array with a first entry of 1.0 and a fourth entry of
        /// 0.0.
        /// </summary>
        public static PdfPantoneColor PANTONE2736
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.9100000262260437,
                    0.0,
                    0.0
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42856),
                    TintTransform = C1
                });
            }
        }

        /// <summary>
        /// Last getter here: (1.0, 0.92, 0.0, 0.10). It has the same fourth entry as PANTONE2685
        /// and the largest argument, 42885.
        /// </summary>
        public static PdfPantoneColor PANTONE2746
        {
            get
            {
                PdfExponentialFunction C1 = new PdfExponentialFunction(true);
                C1.C1 = new double[]
                {
                    1.0,
                    0.9200000166893005,
                    0.0,
                    0.10000000149011612
                };
                
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = SelectionResolver.NavigateProcess(42885),
                    TintTransform = C1
                });
            }
        }
    }
}
