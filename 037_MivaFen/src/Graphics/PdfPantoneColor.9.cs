/*
 * Supplies a group of named spot colors as static, get-only properties of the partial
 * PdfPantoneColor class, and rebuilds each one from scratch every time it is read. Each getter
 * creates a PdfExponentialFunction and fills its C1 array with four fractions: the C, M, Y and K
 * percentages from the property's summary, each divided by 100. That function becomes the
 * TintTransform of a new PdfSeparationColorSpace, alongside a fixed Colorant string, and the space
 * is passed to the PdfPantoneColor constructor. Nothing is cached or shared between properties, so
 * no call order is needed, and every read allocates new function, array, color space and color
 * objects.
 */
namespace MivaFen.Graphics
{
    using MivaFen.PdfFunctions;

    /// <summary>
    /// Represents predefined pantone colors.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Gets color C=52 M=6 Y=0 K=25.
        /// </summary>
        public static PdfPantoneColor PANTONE549
        {
            // Nothing is cached, so each read runs this body again. Two reads of PANTONE549
            // therefore return two different PdfPantoneColor instances, and they compare unequal
            // by reference.
            get
            {
                // Every getter in this group passes the same true argument. The colors differ only
                // in their C1 values and their Colorant strings.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // Each entry is the summary percentage over 100, in C, M, Y, K order: C=52 gives
                // 0.52, M=6 gives 0.06, Y=0 gives 0.00 and K=25 gives 0.25. Under the PDF
                // exponential-interpolation rule, a full tint of 1.0 maps to exactly these values.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.52,
                    0.06,
                    0.00,
                    0.25
                };

                // The object initializer sets Colorant and TintTransform on the new space before
                // the PdfPantoneColor constructor receives it. The result of new is never null, so
                // callers need no null check on this property.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3A8475A0C05140AB8AEAD768EB2E2EFA",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=38 M=4 Y=0 K=19.
        /// </summary>
        public static PdfPantoneColor PANTONE550
        {
            // Like every property here, this one is get-only. Callers cannot replace the color;
            // they can only read a newly built instance.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // Every entry here is lower than in PANTONE549: cyan is 0.38 against 0.52, magenta
                // 0.04 against 0.06, and black 0.19 against 0.25. The arithmetic is 38/100 = 0.38
                // and 4/100 = 0.04.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.38,
                    0.04,
                    0.00,
                    0.19
                };

                // Each read builds its own space and function. A change made through one read's
                // objects therefore never reaches the objects of another read.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "8452FE99EAE6493890F550D0CC048872",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=27 M=3 Y=0 K=13.
        /// </summary>
        public static PdfPantoneColor PANTONE551
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // Worked example: C=27 gives 0.27, M=3 gives 0.03, Y=0 gives 0.00 and K=13 gives
                // 0.13. Across PANTONE549 to 551, magenta falls 0.06, 0.04, 0.03.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.27,
                    0.03,
                    0.00,
                    0.13
                };

                // The Colorant literal is used exactly as written and is not built from the C1
                // values. Editing the percentages above leaves the Colorant unchanged.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "C06E14612C2844B5BD11BBE6FE530A5D",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=15 M=0 Y=0 K=9.
        /// </summary>
        public static PdfPantoneColor PANTONE552
        {
            // Each read allocates a function, a four-element array, a separation space and a
            // color. A caller that uses this color many times can keep one result in a variable.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // Magenta is 0.00 here, unlike the three properties before it, so full tint
                // carries no magenta. Worked values: C=15 gives 0.15 and K=9 gives 0.09.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.15,
                    0.00,
                    0.00,
                    0.09
                };

                // The summary and the C1 array each hold the percentages, and nothing in the code
                // links them. A change to one must be copied to the other by hand.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "DC999B32C99A445DA642D182148E78AC",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=100 M=0 Y=18 K=83.
        /// </summary>
        public static PdfPantoneColor PANTONE5463
        {
            // Nothing in the getter body reads the property name. The name serves only as the
            // identifier callers use.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=100 gives 1.00, the top of the 0 to 1 range these fractions use. Y=18 gives
                // 0.18 and K=83 gives 0.83.
                pdfExponentialFunction.C1 = new double[] 
                {
                    1.00,
                    0.00,
                    0.18,
                    0.83
                };

                // The function object is created inside this property and handed only to this
                // space, so no other property shares it.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "2DDAE98B4A4A41068B9B98CC2FDEAC6B",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=82 M=0 Y=28 K=52.
        /// </summary>
        public static PdfPantoneColor PANTONE5473
        {
            // The getter takes no input, so there is nothing to validate. Every value it produces
            // comes from the literals below.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=82 gives 0.82, Y=28 gives 0.28 and K=52 gives 0.52. Compared with PANTONE5463,
                // cyan and black are lower and yellow is higher.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.82,
                    0.00,
                    0.28,
                    0.52
                };

                // Colorant and TintTransform are the only two members set on the new space, here
                // and in every other getter of this group.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "36F2DBD153F5485395E025AB0397FE38",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=62 M=0 Y=21 K=31.
        /// </summary>
        public static PdfPantoneColor PANTONE5483
        {
            get
            {
                // The local variable lives only inside this getter. Once the color is returned,
                // the returned objects are its only references to the function.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=62 gives 0.62, Y=21 gives 0.21 and K=31 gives 0.31, with magenta at 0.00.
                // Across the run from 5463 to 5523, cyan steps down 1.00, 0.82, 0.62, 0.43, 0.29,
                // 0.18, 0.11.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.62,
                    0.00,
                    0.21,
                    0.31
                };

                // A new PdfPantoneColor is created on every read, so reference comparisons between
                // two reads of this property are always false.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "C163227E740C40518A70E03C5804CBA6",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=43 M=0 Y=14 K=21.
        /// </summary>
        public static PdfPantoneColor PANTONE5493
        {
            // Like its neighbours, this property is a fresh build on every access rather than a
            // stored field.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=43 gives 0.43, Y=14 gives 0.14 and K=21 gives 0.21. Every nonzero entry is
                // lower than in PANTONE5483.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.43,
                    0.00,
                    0.14,
                    0.21
                };

                // The function is assigned to TintTransform only after its C1 array is filled, so
                // the space receives a function that already holds its values.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "29A197BF76AB47D488F45BE9FB9B8725",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=29 M=0 Y=10 K=14.
        /// </summary>
        public static PdfPantoneColor PANTONE5503
        {
            get
            {
                // Only C1 is set on the function in this group. Any other settings come from the
                // constructor call with true.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=29 gives 0.29, Y=10 gives 0.10 and K=14 gives 0.14.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.29,
                    0.00,
                    0.10,
                    0.14 
                };

                // The four C1 entries match the four components in the summary. Under the PDF
                // function rules, a C1 of a different length would change how many outputs the
                // tint transform produces.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "844F12E85A944131AE7B54755E3DB3FD",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=18 M=0 Y=7 K=5.
        /// </summary>
        public static PdfPantoneColor PANTONE5513
        {
            // Each access builds and returns a new color. Holding a result does not keep later
            // reads from allocating again.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=18 gives 0.18, Y=7 gives 0.07 and K=5 gives 0.05. Black here is lower than the
                // 0.14 in PANTONE5503.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.18,
                    0.00,
                    0.07,
                    0.05 
                };

                // This Colorant literal is set independently of the numbers above and is used
                // without any transformation.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "38AACCA781E8434FB999BA1BB526D8B6",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=11 M=0 Y=5 K=3.
        /// </summary>
        public static PdfPantoneColor PANTONE5523
        {
            get
            {
                // The same constructor call with the same true argument is used again, so only the
                // array below tells this color apart in its tint transform.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=11 gives 0.11, Y=5 gives 0.05 and K=3 gives 0.03. These are the lightest
                // entries in the run from 5463 to 5523.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.11,
                    0.00,
                    0.05,
                    0.03 
                };

                // A full tint of 1.0 evaluates to the C1 values above: 0.11, 0.00, 0.05, 0.03.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "6F8A29F61B534ED598FCF3B51B5DACB2",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=100 M=0 Y=33 K=94.
        /// </summary>
        public static PdfPantoneColor PANTONE5467
        {
            // Nothing is cached, so reading this property twice gives two separate objects.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=100 gives 1.00, Y=33 gives 0.33 and K=94 gives 0.94. This starts a second run
                // in which cyan falls 1.00, 0.55, 0.35, 0.17, 0.10, 0.08, 0.06.
                pdfExponentialFunction.C1 = new double[] 
                {
                    1.00,
                    0.00,
                    0.33,
                    0.94 
                };

                // The space is built with an object initializer, so both members are set before
                // the PdfPantoneColor constructor runs.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "11EBB84E8724471A9EEB33B5444092FA",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=55 M=0 Y=27 K=73.
        /// </summary>
        public static PdfPantoneColor PANTONE5477
        {
            get
            {
                // The function is local to this getter and never reused, so each returned color
                // has its own tint function.
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=55 gives 0.55, Y=27 gives 0.27 and K=73 gives 0.73. Black stays the largest
                // entry, as it does in PANTONE5467.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.55,
                    0.00,
                    0.27,
                    0.73 
                };

                // The Colorant literal here is not derived from the property name or from C1.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "E402D27E89F7469D9A30C334BC72A9B9",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=35 M=0 Y=16 K=54.
        /// </summary>
        public static PdfPantoneColor PANTONE5487
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=35 gives 0.35, Y=16 gives 0.16 and K=54 gives 0.54.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.35,
                    0.00,
                    0.16,
                    0.54 
                };

                // A new color is built on every read, and the result is never null.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "83F908F7C04F41EEB8268253D792FEB5",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=17 M=0 Y=9 K=36.
        /// </summary>
        public static PdfPantoneColor PANTONE5497
        {
            // Like every property in this class part, this one is static and get-only.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=17 gives 0.17, Y=9 gives 0.09 and K=36 gives 0.36. Black stays above cyan, and
                // yellow is below both.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.17,
                    0.00,
                    0.09,
                    0.36 
                };

                // If this percentage set is changed, the C1 literals and the summary must both be
                // edited, because the code does not derive one from the other.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "52D70C0D9F0342F6B80C5EACBD96ABF3",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=10 M=0 Y=6 K=27.
        /// </summary>
        public static PdfPantoneColor PANTONE5507
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=10 gives 0.10, Y=6 gives 0.06 and K=27 gives 0.27.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.10,
                    0.00,
                    0.06,
                    0.27 
                };

                // A full tint of 1.0 yields 0.10, 0.00, 0.06, 0.27, the C1 values above.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "5BB87C47AFAD44A7B5E1D319964B8336",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=8 M=0 Y=5 K=17.
        /// </summary>
        public static PdfPantoneColor PANTONE5517
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=8 gives 0.08, Y=5 gives 0.05 and K=17 gives 0.17.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.08,
                    0.00,
                    0.05,
                    0.17 
                };

                // Each read allocates a new space and color, so callers get independent objects.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "786C4C1E4A874E3CA0B9E82698508787",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=6 M=0 Y=4 K=11.
        /// </summary>
        public static PdfPantoneColor PANTONE5527
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=6 gives 0.06, Y=4 gives 0.04 and K=11 gives 0.11. Every entry is at or below
                // its PANTONE5517 counterpart.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.06,
                    0.00,
                    0.04,
                    0.11 
                };

                // This getter follows the same three-step build as all the others: create the
                // function, fill C1, then wrap the function in a new separation space and color.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "7632872C956147B4BEB58BBDCBEBCB16",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=59 M=0 Y=53 K=80.
        /// </summary>
        public static PdfPantoneColor PANTONE553
        {
            // The property holds no state of its own, and its value is rebuilt on each access.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=59 gives 0.59, Y=53 gives 0.53 and K=80 gives 0.80.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.59,
                    0.00,
                    0.53,
                    0.80 
                };

                // The function handed over here carries the four values above as its full-tint
                // output.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "FE1D8EE207D3449ABC630BB303E9C903",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=78 M=0 Y=63 K=67.
        /// </summary>
        public static PdfPantoneColor PANTONE554
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=78 gives 0.78, Y=63 gives 0.63 and K=67 gives 0.67. From here to PANTONE559,
                // black falls 0.67, 0.55, 0.27, 0.15, 0.09, 0.06.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.78,
                    0.00,
                    0.63,
                    0.67 
                };

                // A new PdfPantoneColor is returned per read, so two reads are different
                // instances.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "5552629FC45D468F987A8EE422EE79B1",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=75 M=0 Y=60 K=55.
        /// </summary>
        public static PdfPantoneColor PANTONE555
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=75 gives 0.75, Y=60 gives 0.60 and K=55 gives 0.55.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.75,
                    0.00,
                    0.60,
                    0.55 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "A9CAF4124F4F41FFBAE7EF956D819A25",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=42 M=0 Y=33 K=27.
        /// </summary>
        public static PdfPantoneColor PANTONE556
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=42 gives 0.42, Y=33 gives 0.33 and K=27 gives 0.27.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.42,
                    0.00,
                    0.33,
                    0.27 
                };

                // The Colorant literal is used as written. Only the C1 values carry the color's
                // component amounts.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "65442395E70F46E4891951A1A2EA8069",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=30 M=0 Y=20 K=15.
        /// </summary>
        public static PdfPantoneColor PANTONE557
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=30 gives 0.30, Y=20 gives 0.20 and K=15 gives 0.15.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.30,
                    0.00,
                    0.20,
                    0.15 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "0B952277DC334C9A876F01185A8960AF",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=19 M=0 Y=14 K=9.
        /// </summary>
        public static PdfPantoneColor PANTONE558
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=19 gives 0.19, Y=14 gives 0.14 and K=9 gives 0.09. A one-digit percentage such
                // as 9 becomes 0.09, not 0.9.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.19,
                    0.00,
                    0.14,
                    0.09 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "9442DBEF0E2848089E733D34E1D7A930",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=14 M=0 Y=10 K=6.
        /// </summary>
        public static PdfPantoneColor PANTONE559
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=14 gives 0.14, Y=10 gives 0.10 and K=6 gives 0.06. Apart from black, these
                // match PANTONE566, whose K is 0.00.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.14,
                    0.00,
                    0.10,
                    0.06 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "1F323D64888B4779910333332488EB28",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=66 M=0 Y=57 K=82.
        /// </summary>
        public static PdfPantoneColor PANTONE5535
        {
            // Each access builds its own function and space, so nothing links this color to
            // PANTONE553 even though their numbers are close.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=66 gives 0.66, Y=57 gives 0.57 and K=82 gives 0.82.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.66,
                    0.00,
                    0.57,
                    0.82 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "1227A8500DBD4EA78BB268E81FD13797",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=59 M=0 Y=50 K=52.
        /// </summary>
        public static PdfPantoneColor PANTONE5545
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=59 gives 0.59, Y=50 gives 0.50 and K=52 gives 0.52.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.59,
                    0.00,
                    0.50,
                    0.52 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "F1EB69AC25A5409AA09188F08439C123",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=43 M=0 Y=34 K=38.
        /// </summary>
        public static PdfPantoneColor PANTONE5555
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=43 gives 0.43, Y=34 gives 0.34 and K=38 gives 0.38.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.43,
                    0.00,
                    0.34,
                    0.38 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "138375ECCE954CFA992369B54759A431",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=30 M=0 Y=24 K=26.
        /// </summary>
        public static PdfPantoneColor PANTONE5565
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=30 gives 0.30, Y=24 gives 0.24 and K=26 gives 0.26. Black sits slightly above
                // cyan here.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.30,
                    0.00,
                    0.24,
                    0.26 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "09DE1BF962EB424EB3EE8C07CBB31579",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=20 M=0 Y=16 K=17.
        /// </summary>
        public static PdfPantoneColor PANTONE5575
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=20 gives 0.20, Y=16 gives 0.16 and K=17 gives 0.17.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.20,
                    0.00,
                    0.16,
                    0.17 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "D5EE8108F3A54472B6497FC4762E466E",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        /// <summary>
        /// Gets color C=12 M=0 Y=11 K=10.
        /// </summary>
        public static PdfPantoneColor PANTONE5585
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=12 gives 0.12, Y=11 gives 0.11 and K=10 gives 0.10.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.12,
                    0.00,
                    0.11,
                    0.10 
                };

                // The returned color is new on each read, so callers can change it without
                // affecting other reads.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "DD502EB33B3B4DDDB42D640D4605AFD5",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=7 M=0 Y=8 K=7.
        /// </summary>
        public static PdfPantoneColor PANTONE5595
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=7 gives 0.07, Y=8 gives 0.08 and K=7 gives 0.07. Yellow exceeds cyan here, the
                // reverse of PANTONE5585.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.07,
                    0.00,
                    0.08,
                    0.07 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "21237376692443C9A48BEBC89B1D3A43",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=80 M=0 Y=63 K=75.
        /// </summary>
        public static PdfPantoneColor PANTONE560
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=80 gives 0.80, Y=63 gives 0.63 and K=75 gives 0.75.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.80,
                    0.00,
                    0.63,
                    0.75 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "8678AAF7E973440F8C0D0C7DF77CC45A",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=85 M=0 Y=54 K=52.
        /// </summary>
        public static PdfPantoneColor PANTONE561
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=85 gives 0.85, Y=54 gives 0.54 and K=52 gives 0.52.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.85,
                    0.00,
                    0.54,
                    0.52 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "87F97A9F769642B3893394EADEB1D98A",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=85 M=0 Y=50 K=31.
        /// </summary>
        public static PdfPantoneColor PANTONE562
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=85 gives 0.85, Y=50 gives 0.50 and K=31 gives 0.31. Cyan matches PANTONE561,
                // while black drops from 0.52.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.85,
                    0.00,
                    0.50,
                    0.31 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "74844BE16C564C32878533BA3E407D5C",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=52 M=0 Y=32 K=1.
        /// </summary>
        public static PdfPantoneColor PANTONE563
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=52 gives 0.52, Y=32 gives 0.32 and K=1 gives 0.01. A single percent becomes
                // 0.01.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.52,
                    0.00,
                    0.32,
                    0.01 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "BB4DD127ABC04BD58F21D86F68904D66",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=37 M=0 Y=20 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE564
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=37 gives 0.37, Y=20 gives 0.20 and K=0 gives 0.00, so full tint carries no
                // black.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.37,
                    0.00,
                    0.20,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "A4F305CDBF564B1BA53616A86CF22A65",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=23 M=0 Y=13 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE565
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=23 gives 0.23, Y=13 gives 0.13 and K=0 gives 0.00.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.23,
                    0.00,
                    0.13,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "3E7735368A544AF98655134D5CECAC79",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=14 M=0 Y=10 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE566
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=14 gives 0.14, Y=10 gives 0.10 and K=0 gives 0.00. Only magenta and black are
                // zero here.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.14,
                    0.00,
                    0.10,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "F1BB3C1059C84FF8B9A2C1855EB4956A",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=65 M=0 Y=56 K=94.
        /// </summary>
        public static PdfPantoneColor PANTONE5605
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=65 gives 0.65, Y=56 gives 0.56 and K=94 gives 0.94.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.65,
                    0.00,
                    0.56,
                    0.94 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "402A28C1F5DD4E4A9318405BE19D3984",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=49 M=0 Y=44 K=64.
        /// </summary>
        public static PdfPantoneColor PANTONE5615
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=49 gives 0.49, Y=44 gives 0.44 and K=64 gives 0.64.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.49,
                    0.00,
                    0.44,
                    0.64 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "BE35A339644341C5944B1243DC719D4B",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=28 M=0 Y=29 K=48.
        /// </summary>
        public static PdfPantoneColor PANTONE5625
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=28 gives 0.28, Y=29 gives 0.29 and K=48 gives 0.48. Yellow edges just above
                // cyan here.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.28,
                    0.00,
                    0.29,
                    0.48 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "BB00458F30B24F50988B398A1C23E454",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=13 M=0 Y=18 K=33.
        /// </summary>
        public static PdfPantoneColor PANTONE5635
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=13 gives 0.13, Y=18 gives 0.18 and K=33 gives 0.33.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.13,
                    0.00,
                    0.18,
                    0.33 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "FE2FD8F18C6247E78D52372053BA3411",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=7 M=0 Y=11 K=23.
        /// </summary>
        public static PdfPantoneColor PANTONE5645
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=7 gives 0.07, Y=11 gives 0.11 and K=23 gives 0.23.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.07,
                    0.00,
                    0.11,
                    0.23 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "7E9D1D3E81E84F828E72A59CAD4394B3",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=6 M=0 Y=9 K=16.
        /// </summary>
        public static PdfPantoneColor PANTONE5655
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=6 gives 0.06, Y=9 gives 0.09 and K=16 gives 0.16.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.06,
                    0.00,
                    0.09,
                    0.16 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "C098B864E97C4098AE9F59C05BBC2DCB",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=5 M=0 Y=7 K=10.
        /// </summary>
        public static PdfPantoneColor PANTONE5665
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=5 gives 0.05, Y=7 gives 0.07 and K=10 gives 0.10. Every entry is below its
                // PANTONE5655 counterpart.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.05,
                    0.00,
                    0.07,
                    0.10
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "E80C704FF32849C1A34708BAB8D40EED",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=82 M=0 Y=64 K=70.
        /// </summary>
        public static PdfPantoneColor PANTONE567
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=82 gives 0.82, Y=64 gives 0.64 and K=70 gives 0.70.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.82,
                    0.00,
                    0.64,
                    0.70 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "2E39EBC2D58C49FC9658D8AD9204555F",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=88 M=0 Y=57 K=36.
        /// </summary>
        public static PdfPantoneColor PANTONE568
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=88 gives 0.88, Y=57 gives 0.57 and K=36 gives 0.36.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.88,
                    0.00,
                    0.57,
                    0.36 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "AC6A22A790004A37BC4CE11660B46853",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=98 M=0 Y=57 K=17.
        /// </summary>
        public static PdfPantoneColor PANTONE569
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=98 gives 0.98, Y=57 gives 0.57 and K=17 gives 0.17. Yellow equals
                // PANTONE568's, while black is lower.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.98,
                    0.00,
                    0.57,
                    0.17
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "676A37F098564B4DA0863580F6010EFE",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=48 M=0 Y=29 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE570
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=48 gives 0.48, Y=29 gives 0.29 and K=0 gives 0.00.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.48,
                    0.00,
                    0.29,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "90693916D9E44ACE8E569EC66E3F957F",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=32 M=0 Y=19 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE571
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=32 gives 0.32, Y=19 gives 0.19 and K=0 gives 0.00.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.32,
                    0.00,
                    0.19,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "8150F62C3CE446A8B109522FF9DA8D26",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=23 M=0 Y=14 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE572
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=23 gives 0.23, Y=14 gives 0.14 and K=0 gives 0.00. This differs from
                // PANTONE565 only in yellow, 0.14 against 0.13.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.23,
                    0.00,
                    0.14,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "134806BE8AC941878D765611D91F0D3E",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=14 M=0 Y=9 K=0.
        /// </summary>
        public static PdfPantoneColor PANTONE573
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=14 gives 0.14, Y=9 gives 0.09 and K=0 gives 0.00.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.14,
                    0.00,
                    0.09,
                    0.00 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "71D03E741FDD44F39FE1B4158BFAE6DD",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=34 M=0 Y=81 K=71.
        /// </summary>
        public static PdfPantoneColor PANTONE574
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=34 gives 0.34, Y=81 gives 0.81 and K=71 gives 0.71. Yellow is now larger than
                // cyan.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.34,
                    0.00,
                    0.81,
                    0.71 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "7C44B244275D49B7B7816E8B207BD0CA",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=48 M=0 Y=100 K=53.
        /// </summary>
        public static PdfPantoneColor PANTONE575
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // Y=100 gives 1.00, the top of the range. C=48 gives 0.48 and K=53 gives 0.53.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.48,
                    0.00,
                    1.00,
                    0.53 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "13AAAA3E8B3E4E6C887170E4042EA96C",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=49 M=0 Y=100 K=39.
        /// </summary>
        public static PdfPantoneColor PANTONE576
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=49 gives 0.49, Y=100 gives 1.00 and K=39 gives 0.39.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.49,
                    0.00,
                    1.00,
                    0.39 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "5711109116F044C593C5837A8D81C919",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=24 M=0 Y=46 K=10.
        /// </summary>
        public static PdfPantoneColor PANTONE577
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=24 gives 0.24, Y=46 gives 0.46 and K=10 gives 0.10.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.24,
                    0.00,
                    0.46,
                    0.10 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "E7A8E19CABF04DB98A35FD4889544451",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=20 M=0 Y=40 K=6.
        /// </summary>
        public static PdfPantoneColor PANTONE578
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=20 gives 0.20, Y=40 gives 0.40 and K=6 gives 0.06.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.20,
                    0.00,
                    0.40,
                    0.06 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "673EA188A63740338822A09F589A9AFE",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
        
        /// <summary>
        /// Gets color C=17 M=0 Y=34 K=3.
        /// </summary>
        public static PdfPantoneColor PANTONE579
        {
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=17 gives 0.17, Y=34 gives 0.34 and K=3 gives 0.03.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.17,
                    0.00,
                    0.34,
                    0.03 
                };

                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "AE4B7F7A92B54BBA85E0D02742F5F377",
                    TintTransform = pdfExponentialFunction
                });
            }
        }

        /// <summary>
        /// Gets color C=12 M=0 Y=26 K=2.
        /// </summary>
        public static PdfPantoneColor PANTONE580
        {
            // This last getter uses the same build as the others, so it too returns a new instance
            // on every read.
            get
            {
                PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);

                // C=12 gives 0.12, Y=26 gives 0.26 and K=2 gives 0.02. The second entry is 0.00
                // here and in every getter of this group except PANTONE549, 550 and 551.
                pdfExponentialFunction.C1 = new double[] 
                {
                    0.12,
                    0.00,
                    0.26,
                    0.02 
                };

                // At full tint the transform yields 0.12, 0.00, 0.26, 0.02, the C1 values above.
                return new PdfPantoneColor(new PdfSeparationColorSpace()
                {
                    Colorant = "C7D410523051488C9716C2C88B50ACD8",
                    TintTransform = pdfExponentialFunction
                });
            }
        }
    }
}
