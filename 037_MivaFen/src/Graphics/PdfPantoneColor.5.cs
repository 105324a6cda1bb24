/*
 * Builds ready-made spot colours, one per static property, and each read of a property creates a
 * new PdfPantoneColor. Each getter creates a PdfExponentialFunction, sets its C1 array to four
 * fractions and makes that function the TintTransform of a new PdfSeparationColorSpace. The same
 * colour space gets a Colorant from MemoryInfo.BatchBuildMethod, called with an integer that
 * belongs to that property. The colour space is then passed to the PdfPantoneColor constructor.
 * Under the PDF exponential (Type 2) function the output is C0 + t^N × (C1 − C0), so at full tint
 * 1.0 the output equals C1 whatever C0 and N are. The getters keep no cached fields, so two reads
 * of a property give separate objects.
 */
using MivaFen.PdfFunctions;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Pantone color.
	/// </summary>
	public class PdfPantoneColor : PdfSeparationColor
	{
		#region Properties.

		/// <summary>
		/// Pantone 313.
		/// </summary>
		public static PdfPantoneColor PANTONE313
		{
			// A new function, colour space and colour are built on every read. Callers that use a
			// colour often can keep the returned instance. Changing that instance does not affect
			// what the next read returns.
			get
			{
				// Only C1 is set after this call, so C0, the exponent N and any domain come from
				// this constructor. The output at tint 0 depends on those values, while the output
				// at tint 1.0 does not. Every getter in this file passes true here.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// At tint 1.0 the Type 2 formula reduces to C1, so this colour's full-strength
				// output is 1.0, 0.0, about 0.08 and about 0.13. Four entries give four output
				// components, and under PDF rules the separation's alternate space must match that
				// count. Stored values such as 0.07999999821186066 are not exactly 0.08, so tests
				// should compare with a tolerance.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.07999999821186066,
					0.12999999523162842
				};
					
				// The object initializer assigns Colorant and TintTransform before the colour
				// space is handed over, so the PdfPantoneColor constructor receives both already
				// set. The BatchBuildMethod argument is 47575 here, and the arguments rise in
				// source order to 49253 at PANTONE3385. Each argument must stay with its own
				// property.
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47575),
					TintTransform = tintTransform  	
				});

				// Nothing in this getter keeps a reference to the result, so the caller is its
				// only holder after return.
				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 314.
		/// </summary>
		public static PdfPantoneColor PANTONE314
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint gives 1.0, 0.0, about 0.09 and 0.30. Compared with PANTONE313, only
				// the last two entries grow. The second entry is 0.0 here, as in every property of
				// this file.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.09000000357627869,
					0.30000001192092896
				};
					
				// This is the same construction as PANTONE313. Only the Colorant integer and the
				// C1 array differ between properties, so a new colour needs just those two inputs.
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47602),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 315.
		/// </summary>
		public static PdfPantoneColor PANTONE315
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint gives 1.0, 0.0, 0.12 and 0.43, continuing the rise in the third and
				// fourth outputs from PANTONE313 and PANTONE314.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.11999999731779099,
					0.4300000071525574
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47629),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 316.
		/// </summary>
		public static PdfPantoneColor PANTONE316
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint gives 1.0, 0.0, 0.27 and 0.68. If the constructor leaves C0 at zeros
				// and N at 1, a tint of 0.5 traces to 0.5, 0.0, 0.135 and 0.34, half of each
				// entry. Any other C0 or N changes every tint except 1.0.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.27000001072883606,
					0.6800000071525574
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47656),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3105.
		/// </summary>
		public static PdfPantoneColor PANTONE3105
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Here the first output is below 1.0 and the fourth is 0.0. Full tint gives 0.43,
				// 0.0, 0.12 and 0.0, so only two of the four components are non-zero.
				tintTransform.C1 = new double[]
				{ 
					0.4300000071525574,
					0.00000000,
					0.11999999731779099,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47683),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3115.
		/// </summary>
		public static PdfPantoneColor PANTONE3115
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.63, 0.0, 0.18 and 0.0. This has the same shape as
				// PANTONE3105, with both non-zero entries larger.
				tintTransform.C1 = new double[]
				{ 
					0.6299999952316284,
					0.00000000,
					0.18000000715255737,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47712),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3125.
		/// </summary>
		public static PdfPantoneColor PANTONE3125
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.83, 0.0, 0.21 and 0.0. That is the largest first output of
				// the three properties starting at PANTONE3105.
				tintTransform.C1 = new double[]
				{ 
					0.8299999833106995,
					0.00000000,
					0.20999999344348907,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47741),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3135.
		/// </summary>
		public static PdfPantoneColor PANTONE3135
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// The first output is back to 1.0: full tint yields 1.0, 0.0, 0.16 and 0.09. Here
				// the fourth entry is smaller than the third, unlike PANTONE313 to PANTONE316.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.1599999964237213,
					0.09000000357627869
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47770),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3145.
		/// </summary>
		public static PdfPantoneColor PANTONE3145
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.19 and 0.23. Both trailing entries are larger than
				// in PANTONE3135.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.1899999976158142,
					0.23000000417232513
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47799),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3155.
		/// </summary>
		public static PdfPantoneColor PANTONE3155
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.24 and 0.38.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.23999999463558197,
					0.3799999952316284
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47828),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3165.
		/// </summary>
		public static PdfPantoneColor PANTONE3165
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.28 and 0.65. This is the largest fourth entry in
				// the run from PANTONE3135 to here.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.2800000011920929,
					0.6499999761581421
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47857),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 317.
		/// </summary>
		public static PdfPantoneColor PANTONE317
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.18, 0.0, 0.08 and 0.0, the smallest first output in this
				// file. With zero C0 and N of 1, a tint of 0.5 would give 0.09 and 0.04 for the
				// two non-zero entries.
				tintTransform.C1 = new double[]
				{ 
					0.18000000715255737,
					0.00000000,
					0.07999999821186066,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47886),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 318.
		/// </summary>
		public static PdfPantoneColor PANTONE318
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.38, 0.0, 0.15 and 0.0, the same two-value shape as PANTONE317
				// with larger entries.
				tintTransform.C1 = new double[]
				{ 
					0.3799999952316284,
					0.00000000,
					0.15000000596046448,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47913),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 319.
		/// </summary>
		public static PdfPantoneColor PANTONE319
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.52, 0.0, 0.19 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.5199999809265137,
					0.00000000,
					0.1899999976158142,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47940),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 320.
		/// </summary>
		public static PdfPantoneColor PANTONE320
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.31 and 0.07. The fourth entry is small here and
				// grows through PANTONE321 to PANTONE323 while the third stays near 0.31 to 0.38.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.3100000023841858,
					0.07000000029802322
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47967),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 321.
		/// </summary>
		public static PdfPantoneColor PANTONE321
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.31 and 0.23. The third entry is identical to
				// PANTONE320's, and only the fourth changes.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.3100000023841858,
					0.23000000417232513
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(47994),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 322.
		/// </summary>
		public static PdfPantoneColor PANTONE322
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.33 and 0.35.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.33000001311302185,
					0.3499999940395355
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48021),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 323.
		/// </summary>
		public static PdfPantoneColor PANTONE323
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.38 and 0.47.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.3799999952316284,
					0.4699999988079071
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48048),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 324.
		/// </summary>
		public static PdfPantoneColor PANTONE324
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.28, 0.0, 0.12 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.2800000011920929,
					0.00000000,
					0.11999999731779099,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48075),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 325.
		/// </summary>
		public static PdfPantoneColor PANTONE325
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.56, 0.0, 0.26 and 0.0. Both non-zero entries are roughly
				// double those of PANTONE324.
				tintTransform.C1 = new double[]
				{ 
					0.5600000023841858,
					0.00000000,
					0.25999999046325684,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48102),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 326.
		/// </summary>
		public static PdfPantoneColor PANTONE326
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.87, 0.0, 0.38 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.8700000047683716,
					0.00000000,
					0.3799999952316284,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48129),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 327.
		/// </summary>
		public static PdfPantoneColor PANTONE327
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.44 and 0.17.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.4399999976158142,
					0.17000000178813934
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48156),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 328.
		/// </summary>
		public static PdfPantoneColor PANTONE328
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.45 and 0.32.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.44999998807907104,
					0.3199999928474426
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48183),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 329.
		/// </summary>
		public static PdfPantoneColor PANTONE329
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.46 and 0.46. The third and fourth entries are the
				// same double, so those two outputs are equal at every tint if C0 gives them equal
				// starts.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.46000000834465027,
					0.46000000834465027
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48210),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 330.
		/// </summary>
		public static PdfPantoneColor PANTONE330
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.48 and 0.60.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.47999998927116394,
					0.6000000238418579
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48237),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3242.
		/// </summary>
		public static PdfPantoneColor PANTONE3242
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.37, 0.0, 0.18 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.3700000047683716,
					0.00000000,
					0.18000000715255737,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48264),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3252.
		/// </summary>
		public static PdfPantoneColor PANTONE3252
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.47, 0.0, 0.24 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.4699999988079071,
					0.00000000,
					0.23999999463558197,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48293),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3262.
		/// </summary>
		public static PdfPantoneColor PANTONE3262
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.71, 0.0, 0.33 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.7099999785423279,
					0.00000000,
					0.33000001311302185,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48322),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3272.
		/// </summary>
		public static PdfPantoneColor PANTONE3272
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.44 and 0.0. A first entry of 1.0 does not imply a
				// non-zero fourth entry, as this property shows.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.4399999976158142,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48351),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3282.
		/// </summary>
		public static PdfPantoneColor PANTONE3282
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.46 and 0.15.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.46000000834465027,
					0.15000000596046448
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48380),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3292.
		/// </summary>
		public static PdfPantoneColor PANTONE3292
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.49 and 0.46.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.49000000953674316,
					0.46000000834465027
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48409),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3302.
		/// </summary>
		public static PdfPantoneColor PANTONE3302
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.54 and 0.69.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.5400000214576721,
					0.6899999976158142
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48438),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3245.
		/// </summary>
		public static PdfPantoneColor PANTONE3245
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.34, 0.0, 0.19 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.3400000035762787,
					0.00000000,
					0.1899999976158142,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48467),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3255.
		/// </summary>
		public static PdfPantoneColor PANTONE3255
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.49, 0.0, 0.28 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.49000000953674316,
					0.00000000,
					0.2800000011920929,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48496),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3265.
		/// </summary>
		public static PdfPantoneColor PANTONE3265
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.69, 0.0, 0.37 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.6899999976158142,
					0.00000000,
					0.3700000047683716,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48525),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3275.
		/// </summary>
		public static PdfPantoneColor PANTONE3275
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.95, 0.0, 0.47 and 0.0, the largest first entry below 1.0
				// among the two-value colours.
				tintTransform.C1 = new double[]
				{ 
					0.949999988079071,
					0.00000000,
					0.4699999988079071,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48554),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3285.
		/// </summary>
		public static PdfPantoneColor PANTONE3285
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.5 and 0.07. The third entry, 0.5, is exactly
				// representable in binary, unlike most entries here.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.50000000,
					0.07000000029802322
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48583),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3295.
		/// </summary>
		public static PdfPantoneColor PANTONE3295
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.53 and 0.21.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.5299999713897705,
					0.20999999344348907
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48612),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3305.
		/// </summary>
		public static PdfPantoneColor PANTONE3305
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.61 and 0.61. The last two entries are the same
				// double, as in PANTONE329.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6100000143051147,
					0.6100000143051147
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48641),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3248.
		/// </summary>
		public static PdfPantoneColor PANTONE3248
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.43, 0.0, 0.24 and 0.0. The first entry equals PANTONE3105's,
				// but the third differs, so the two colours do not match.
				tintTransform.C1 = new double[]
				{ 
					0.4300000071525574,
					0.00000000,
					0.23999999463558197,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48670),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3258.
		/// </summary>
		public static PdfPantoneColor PANTONE3258
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.59, 0.0, 0.33 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.5899999737739563,
					0.00000000,
					0.33000001311302185,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48699),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3268.
		/// </summary>
		public static PdfPantoneColor PANTONE3268
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.90, 0.0, 0.49 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.8999999761581421,
					0.00000000,
					0.49000000953674316,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48728),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3278.
		/// </summary>
		public static PdfPantoneColor PANTONE3278
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.55 and 0.05.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.550000011920929,
					0.05000000074505806
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48757),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3288.
		/// </summary>
		public static PdfPantoneColor PANTONE3288
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.54 and 0.20. The third entry is slightly lower than
				// in PANTONE3278, so this run does not rise strictly.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.5400000214576721,
					0.20000000298023224
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48786),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3298.
		/// </summary>
		public static PdfPantoneColor PANTONE3298
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.57 and 0.42.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.5699999928474426,
					0.41999998688697815
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48815),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3308.
		/// </summary>
		public static PdfPantoneColor PANTONE3308
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.60 and 0.72. That is the largest fourth entry in
				// this file.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6000000238418579,
					0.7200000286102295
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48844),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 331.
		/// </summary>
		public static PdfPantoneColor PANTONE331
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.24, 0.0, 0.16 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.23999999463558197,
					0.00000000,
					0.1599999964237213,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48873),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 332.
		/// </summary>
		public static PdfPantoneColor PANTONE332
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.30, 0.0, 0.20 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.30000001192092896,
					0.00000000,
					0.20000000298023224,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48900),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 333.
		/// </summary>
		public static PdfPantoneColor PANTONE333
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.43, 0.0, 0.27 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.4300000071525574,
					0.00000000,
					0.27000001072883606,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48927),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 334.
		/// </summary>
		public static PdfPantoneColor PANTONE334
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.60 and 0.03. The fourth entry is the smallest
				// non-zero fourth value in this file.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6000000238418579,
					0.029999999329447746
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48954),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 335.
		/// </summary>
		public static PdfPantoneColor PANTONE335
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.65 and 0.30.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6499999761581421,
					0.30000001192092896
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(48981),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 336.
		/// </summary>
		public static PdfPantoneColor PANTONE336
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.67 and 0.47.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6700000166893005,
					0.4699999988079071
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49008),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 337.
		/// </summary>
		public static PdfPantoneColor PANTONE337
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.31, 0.0, 0.20 and 0.0. This is close to PANTONE332 but not
				// equal, since the first entries differ.
				tintTransform.C1 = new double[]
				{ 
					0.3100000023841858,
					0.00000000,
					0.20000000298023224,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49035),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 338.
		/// </summary>
		public static PdfPantoneColor PANTONE338
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.47, 0.0, 0.32 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.4699999988079071,
					0.00000000,
					0.3199999928474426,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49062),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 339.
		/// </summary>
		public static PdfPantoneColor PANTONE339
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.84, 0.0, 0.56 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.8399999737739563,
					0.00000000,
					0.5600000023841858,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49089),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 340.
		/// </summary>
		public static PdfPantoneColor PANTONE340
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.66 and 0.09.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6600000262260437,
					0.09000000357627869
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49116),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 341.
		/// </summary>
		public static PdfPantoneColor PANTONE341
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.67 and 0.29. The third entry equals PANTONE336's.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.6700000166893005,
					0.28999999165534973
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49143),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 342.
		/// </summary>
		public static PdfPantoneColor PANTONE342
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 1.0, 0.0, 0.71 and 0.43.
				tintTransform.C1 = new double[]
				{ 
					1.00000000,
					0.00000000,
					0.7099999785423279,
					0.4300000071525574
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49170),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 343.
		/// </summary>
		public static PdfPantoneColor PANTONE343
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.98, 0.0, 0.72 and 0.61. This is the only property in this
				// file with a first entry below 1.0 together with a non-zero fourth entry, and
				// 0.72 is the largest third entry here.
				tintTransform.C1 = new double[]
				{ 
					0.9800000190734863,
					0.00000000,
					0.7200000286102295,
					0.6100000143051147
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49197),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3375.
		/// </summary>
		public static PdfPantoneColor PANTONE3375
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.35, 0.0, 0.25 and 0.0. The third entry, 0.25, is exact in
				// binary.
				tintTransform.C1 = new double[]
				{ 
					0.3499999940395355,
					0.00000000,
					0.25,
					0.00000000
				};
					
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49224),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}


		/// <summary>
		/// Pantone 3385.
		/// </summary>
		public static PdfPantoneColor PANTONE3385
		{
			// Like every property above, this getter allocates new objects on each read.
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);
				// Full tint yields 0.45, 0.0, 0.33 and 0.0.
				tintTransform.C1 = new double[]
				{ 
					0.44999998807907104,
					0.00000000,
					0.33000001311302185,
					0.00000000
				};
					
				// 49253 is the last and largest BatchBuildMethod argument in this file. Editing
				// this colour means keeping this integer paired with this C1 array.
				PdfPantoneColor pantoneColor = new PdfPantoneColor(new PdfSeparationColorSpace()
				{
					Colorant = MemoryInfo.BatchBuildMethod(49253),
					TintTransform = tintTransform  	
				});

				return pantoneColor;
			}
		}
		#endregion
	}
}
