/*
 * Supplies ready-made spot colors as static properties, and each read builds a new one-colorant
 * separation color. Every getter follows the same three steps: it creates a
 * PdfExponentialFunction, sets its C1 array to four output values, and then makes that function
 * the TintTransform of a new PdfSeparationColorSpace. That space's Colorant comes from
 * MivaFen.Wpf.MemoryInfo.BatchBuildMethod, called with an integer that differs per color. The
 * space is handed to the PdfPantoneColor constructor, so the function, the space and the color are
 * fresh objects with no state shared between properties or between reads.
 */
using MivaFen.PdfFunctions;
namespace MivaFen.Graphics
{
	/// <summary>
	/// Each property below returns this type, built through a constructor whose only argument is a
	/// separation color space.
	/// </summary>
	public class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// The getter constructs new objects on every access, so two reads return different
		/// instances, and changing one returned color or its function leaves every other read
		/// untouched.
		/// </summary>
		public static PdfPantoneColor PANTONE7541 {
			get {
				// The true argument goes to PdfExponentialFunction as is, and that class decides
				// what it selects; every property here passes the same value.
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				// Under the PDF exponential-function rules, C1 is the output at tint 1.0, so these
				// four numbers are the alternate-space components used at full strength. The array
				// length must match the alternate space's component count. Long decimals such as
				// 0.019999999552965164 are the double form of the single-precision value nearest
				// 0.02, and replacing them with short literals changes the output in the last
				// digits.
				pdfExponentialFunction.C1 = new double[4]
				{
					0.019999999552965164,
					0.0,
					0.0,
					0.05000000074505806
				};
				// Colorant names the separation and is fetched at run time from BatchBuildMethod;
				// TintTransform is the function built above. To rename a color, change the integer
				// argument; to recolor it, change C1.
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68078),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// At full tint this gives (0.1, 0, 0.03, 0.16), with a heavier fourth component than the
		/// 0.05 of the property above.
		/// </summary>
		public static PdfPantoneColor PANTONE7542 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.10000000149011612,
					0.0,
					0.029999999329447746,
					0.1599999964237213
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68107),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.07, 0, 0, 0.3), and the second and third outputs stay at zero.
		/// </summary>
		public static PdfPantoneColor PANTONE7543 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.07000000029802322,
					0.0,
					0.0,
					0.30000001192092896
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68136),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.1, 0.01, 0, 0.4), a small second component joining the series.
		/// </summary>
		public static PdfPantoneColor PANTONE7544 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.10000000149011612,
					0.009999999776482582,
					0.0,
					0.4000000059604645
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68165),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// From here through the next two properties the fourth full-tint value climbs from 0.63 to
		/// 0.72 to 0.94, while the first goes from 0.23 to 0.33 to 0.35.
		/// </summary>
		public static PdfPantoneColor PANTONE7545 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.23000000417232513,
					0.019999999552965164,
					0.0,
					0.6299999952316284
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68194),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE7546 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.33000001311302185,
					0.03999999910593033,
					0.0,
					0.7200000286102295
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68223),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE7547 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.3499999940395355,
					0.03999999910593033,
					0.0,
					0.9399999976158142
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68252),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.9, 0.05, 0.05, 0), and unlike the series above the fourth output is
		/// zero.
		/// </summary>
		public static PdfPantoneColor PANTONE801 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.8999999761581421,
					0.05000000074505806,
					0.05000000074505806,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68281),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.35, 0, 0.6, 0), with the color split between the first and third
		/// outputs.
		/// </summary>
		public static PdfPantoneColor PANTONE802 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.3499999940395355,
					0.0,
					0.6000000238418579,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68308),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Only the third output is nonzero: full tint gives (0, 0, 0.7, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE803 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.0,
					0.699999988079071,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68335),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE804 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.20000000298023224,
					0.3499999940395355,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68362),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.4, 0.25, 0), with more weight in the second output than the
		/// property above's 0.2.
		/// </summary>
		public static PdfPantoneColor PANTONE805 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.4000000059604645,
					0.25,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68389),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Only the second output carries color: full tint gives (0, 0.5, 0, 0).
		/// </summary>
		public static PdfPantoneColor PANTONE806 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.5,
					0.0,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68416),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE807 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.15000000596046448,
					0.75,
					0.0,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68443),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE808 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.800000011920929,
					0.0,
					0.4000000059604645,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68470),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// The third value is 1.0, the highest C1 entry in this file; every entry here lies between
		/// 0 and 1.
		/// </summary>
		public static PdfPantoneColor PANTONE809 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.10000000149011612,
					0.0,
					1.0,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68497),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE810 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.10000000149011612,
					0.3499999940395355,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68524),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.25, 0.25, 0), equal second and third outputs.
		/// </summary>
		public static PdfPantoneColor PANTONE811 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.25,
					0.25,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68551),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE812 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.5,
					0.15000000596046448,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68578),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.7, 0, 0), the same single-output shape as the 0.5 property above.
		/// </summary>
		public static PdfPantoneColor PANTONE813 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.699999988079071,
					0.0,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68605),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.55, 0.6, 0, 0), the only property here with just the first two
		/// outputs set.
		/// </summary>
		public static PdfPantoneColor PANTONE814 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.550000011920929,
					0.6000000238418579,
					0.0,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68632),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// From here the entries often set all four outputs; this one gives (0.2, 0.25, 0.6, 0.25)
		/// at full tint.
		/// </summary>
		public static PdfPantoneColor PANTONE871 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.20000000298023224,
					0.25,
					0.6000000238418579,
					0.25
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68659),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE872 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.20000000298023224,
					0.30000001192092896,
					0.699999988079071,
					0.15000000596046448
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68686),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE873 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.30000001192092896,
					0.30000001192092896,
					0.6000000238418579,
					0.10000000149011612
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68713),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0, 0.2, 0.5, 0.3), with a zero first output unlike its neighbors.
		/// </summary>
		public static PdfPantoneColor PANTONE874 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.20000000298023224,
					0.5,
					0.30000001192092896
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68740),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE875 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.30000001192092896,
					0.4000000059604645,
					0.699999988079071,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68767),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE876 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.30000001192092896,
					0.5,
					0.8500000238418579,
					0.0
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68794),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Only the fourth output is nonzero: full tint gives (0, 0, 0, 0.4).
		/// </summary>
		public static PdfPantoneColor PANTONE877 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.0,
					0.0,
					0.4000000059604645
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68821),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.3, 0.25, 0.4, 0.2), all four outputs set.
		/// </summary>
		public static PdfPantoneColor PANTONE8003 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.30000001192092896,
					0.25,
					0.4000000059604645,
					0.20000000298023224
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68848),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE8021 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.0,
					0.20000000298023224,
					0.30000001192092896,
					0.25
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68877),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.05, 0.35, 0.15, 0.25), the largest share in the second output.
		/// </summary>
		public static PdfPantoneColor PANTONE8062 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.05000000074505806,
					0.3499999940395355,
					0.15000000596046448,
					0.25
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68906),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE8100 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.10000000149011612,
					0.15000000596046448,
					0.05000000074505806,
					0.20000000298023224
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68935),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.25, 0, 0, 0.25), the first and fourth outputs equal.
		/// </summary>
		public static PdfPantoneColor PANTONE8201 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.25,
					0.0,
					0.0,
					0.25
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68964),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		public static PdfPantoneColor PANTONE8281 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.3499999940395355,
					0.0,
					0.20000000298023224,
					0.25
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 68993),
					TintTransform = pdfExponentialFunction
				});
			}
		}

		/// <summary>
		/// Full tint gives (0.2, 0, 0.3, 0.25). A color added after this one needs its own
		/// function, array and colorant argument, because none of them is shared.
		/// </summary>
		public static PdfPantoneColor PANTONE8321 {
			get {
				PdfExponentialFunction pdfExponentialFunction = new PdfExponentialFunction(true);
				pdfExponentialFunction.C1 = new double[4]
				{
					0.20000000298023224,
					0.0,
					0.30000001192092896,
					0.25
				};
				return new PdfPantoneColor(new PdfSeparationColorSpace
				{
					Colorant = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 69022),
					TintTransform = pdfExponentialFunction
				});
			}
		}
	}
}
