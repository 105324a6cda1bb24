/*
 * Static read-only properties each return a named separation color that is built in place. The
 * getter creates a PdfSeparationColorSpace and sets its Colorant from
 * ClientSettings.CloneDirectory with a getter-specific integer. It sets the TintTransform to a
 * PdfExponentialFunction whose C1 holds four output values, then hands the finished space to the
 * PdfPantoneColor constructor. The getters share no state and cache nothing, so every read
 * allocates new objects, and two reads of one property give distinct instances. Under PDF's
 * exponential function, output j is C0[j] + t^N × (C1[j] − C0[j]), so at full tint t = 1 each
 * output equals its C1 entry whatever N is.
 */
using MivaFen.Graphics;
using MivaFen.Mono;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents pantone color.
    /// </summary>
    public partial class PdfPantoneColor : PdfSeparationColor
    {
        /// <summary>
        /// Returns PANTONE 209 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE209
        { get
		{
			// The object initializer finishes setting Colorant and TintTransform before the space
			// reaches the PdfPantoneColor constructor, so that constructor never receives a
			// half-configured space. At full tint this color outputs 0.0, 1.0, 0.34, 0.53. The
			// f-suffixed entries are float literals widened to double, so 0.34f is stored as about
			// 0.3400000036.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39613),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.34f ,0.53f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 210 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE210
        { get
		{
			// The returned color and its color space are new objects on every read. At tint 1 the
			// outputs are 0.0, 0.39, 0.06, 0.0, with the first and last left at zero.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39640),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.39f ,0.06f ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 211 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE211
        { get
		{
			// The CloneDirectory argument, 39667 here, is passed unchanged and is the only input
			// that determines this property's Colorant. Full tint yields 0.0, 0.55, 0.08, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39667),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.55f ,0.08f ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 212 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE212
        { get
		{
			// Compared with the two previous getters, the second output keeps rising (0.39, 0.55,
			// now 0.72) while the first and fourth stay 0.0. Full tint gives 0.0, 0.72, 0.11, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39694),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.72f ,0.11f ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 213 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE213
        { get
		{
			// Full tint maps to 0.0, 0.95, 0.27, 0.0. A tint of 0 instead gives the C0 values,
			// which are not assigned in this initializer.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39721),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.95f ,0.27f ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 214 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE214
        { get
		{
			// The second entry reaches 1.0 here, so at full tint that output is as high as any in
			// this class. The outputs are 0.0, 1.0, 0.34, 0.08.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39748),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.34f ,0.08f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 215 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE215
        { get
		{
			// At tint 1 the function returns 0.0, 1.0, 0.35, 0.27. Only the last two entries
			// differ from the previous getter's 0.34 and 0.08.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39775),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.35f ,0.27f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 216 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE216
        { get
		{
			// Full tint gives 0.0, 0.95, 0.4, 0.49. Because the exponential function works
			// component by component, changing one C1 entry never alters the other outputs.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39802),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.95f ,0.4f ,0.49f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 217 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE217
        { get
		{
			// Only the second output is nonzero at tint 1: 0.0, 0.28, 0.0, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39829),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.28f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 218 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE218
        { get
		{
			// The first entry becomes nonzero here for the first time in this class, at 0.02. Full
			// tint gives 0.02, 0.61, 0.0, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39856),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.02f ,0.61f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 219 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE219
        { get
		{
			// Full tint yields 0.01, 0.88, 0.0, 0.0, pairing a small first output with a high
			// second one and zeros after.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39883),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.01f ,0.88f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 220 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE220
        { get
		{
			// The fourth entry is nonzero again, at 0.17. Full tint gives 0.0, 1.0, 0.13, 0.17,
			// built from the getter argument 39910 and this array.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39910),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.13f ,0.17f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 221 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE221
        { get
		{
			// Full tint gives 0.0, 1.0, 0.15, 0.3. A half tint yields C0 + 0.5^N × (C1 − C0) per
			// component, which is halfway between C0 and C1 only when N is 1.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39937),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.15f ,0.3f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 222 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE222
        { get
		{
			// Full tint gives 0.0, 1.0, 0.1, 0.59, the largest fourth output of the getters from
			// 220 to 222 (0.17, 0.3, 0.59).
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39964),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.1f ,0.59f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 223 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE223
        { get
		{
			// Again only the second output is nonzero: at tint 1 this color evaluates to 0.0,
			// 0.46, 0.0, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(39991),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.46f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 224 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE224
        { get
		{
			// Full tint gives 0.01, 0.63, 0.0, 0.0. Every getter here uses a four-entry array, so
			// every color has the same number of outputs.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40018),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.01f ,0.63f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 225 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE225
        { get
		{
			// Full tint gives 0.01, 0.83, 0.0, 0.0, the same first output as the previous getter
			// with a higher second one.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40045),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.01f ,0.83f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 226 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE226
        { get
		{
			// Full tint gives 0.0, 0.99, 0.0, 0.0. The 0.99f is a float literal, widened to double
			// when it is stored in the array.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40072),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.99f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 227 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE227
        { get
		{
			// Full tint gives 0.0, 1.0, 0.07, 0.19. The property builds this from scratch on each
			// read, so reading it repeatedly inside a loop allocates each time.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40099),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.07f ,0.19f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 228 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE228
        { get
		{
			// Full tint gives 0.0, 1.0, 0.04, 0.41, keeping the second output at 1.0 while the
			// fourth rises from the previous 0.19.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40126),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.04f ,0.41f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 229 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE229
        { get
		{
			// Full tint gives 0.0, 1.0, 0.15, 0.6 for the getter argument 40153.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40153),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,1.0 ,0.15f ,0.6f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 230 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE230
        { get
		{
			// Only the second component is nonzero at full tint: 0.0, 0.34, 0.0, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40180),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.0 ,0.34f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 231 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE231
        { get
		{
			// Full tint gives 0.01, 0.52, 0.0, 0.0, close to the previous getter's shape with a
			// small first output added.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40207),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.01f ,0.52f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 232 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE232
        { get
		{
			// Full tint gives 0.03, 0.67, 0.0, 0.0. The two trailing zeros are double literals and
			// the first two are floats, and both kinds land in the same double array.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40234),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.03f ,0.67f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 233 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE233
        { get
		{
			// Here the second entry is 1.0 and the first rises to 0.11, so full tint gives 0.11,
			// 1.0, 0.0, 0.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40261),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.11f ,1.0 ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 234 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE234
        { get
		{
			// Full tint gives 0.06, 1.0, 0.0, 0.26, nonzero in the first, second and fourth
			// outputs.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40288),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.06f ,1.0 ,0.0 ,0.26f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 235 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE235
        { get
		{
			// Full tint gives 0.05, 1.0, 0.0, 0.4, a larger fourth output than the previous
			// getter's 0.26.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40315),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.05f ,1.0 ,0.0 ,0.4f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 236 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE236
        { get
		{
			// Full tint gives 0.01, 0.3, 0.0, 0.0, with only the first two outputs nonzero.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40342),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.01f ,0.3f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 237 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE237
        { get
		{
			// Full tint gives 0.03, 0.49, 0.0, 0.0, both nonzero outputs above the previous
			// getter's.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40369),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.03f ,0.49f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 238 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE238
        { get
		{
			// Full tint gives 0.06, 0.63, 0.0, 0.0 for the getter argument 40396.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40396),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.06f ,0.63f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 239 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE239
        { get
		{
			// Full tint gives 0.11, 0.79, 0.0, 0.0, both of its nonzero outputs again above those
			// of the previous getter.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40423),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.11f ,0.79f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 240 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE240
        { get
		{
			// Full tint gives 0.18, 0.94, 0.0, 0.0, continuing the rise of the first two outputs
			// from the getters before it.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40450),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.18f ,0.94f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 241 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE241
        { get
		{
			// Full tint gives 0.27, 1.0, 0.0, 0.02. As in every getter here, the color space is
			// complete before PdfPantoneColor receives it.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40477),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.27f ,1.0 ,0.0 ,0.02f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 242 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE242
        { get
		{
			// Full tint gives 0.1, 1.0, 0.0, 0.49, the largest fourth output among the getters
			// from 233 to 242.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40504),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.1f ,1.0 ,0.0 ,0.49f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2365 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2365
        { get
		{
			// Each property is independent, so the order of getters in the class does not affect
			// any result. This one gives 0.02, 0.27, 0.0, 0.0 at full tint.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40531),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.02f ,0.27f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2375 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2375
        { get
		{
			// Full tint gives 0.1, 0.57, 0.0, 0.0 for the getter argument 40560.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40560),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.1f ,0.57f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2385 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2385
        { get
		{
			// Full tint gives 0.19, 0.79, 0.0, 0.0, higher in both nonzero outputs than the
			// previous getter.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40589),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.19f ,0.79f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2395 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2395
        { get
		{
			// Full tint gives 0.27, 0.95, 0.0, 0.0 for the getter argument 40618.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40618),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.27f ,0.95f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2405 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2405
        { get
		{
			// Full tint gives 0.34, 1.0, 0.0, 0.0, the first getter from 2365 onward whose second
			// output reaches 1.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40647),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.34f ,1.0 ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2415 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2415
        { get
		{
			// Full tint gives 0.33, 1.0, 0.0, 0.08, adding a small fourth output to the previous
			// getter's shape.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40676),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.33f ,1.0 ,0.0 ,0.08f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2425 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2425
        { get
		{
			// Full tint gives 0.37, 1.0, 0.0, 0.26 for the getter argument 40705.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40705),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.37f ,1.0 ,0.0 ,0.26f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 243 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE243
        { get
		{
			// Full tint gives 0.05, 0.29, 0.0, 0.0, the lightest of the getters from 243 to 249 in
			// both nonzero outputs.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40734),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.05f ,0.29f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 244 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE244
        { get
		{
			// Full tint gives 0.09, 0.38, 0.0, 0.0 for the getter argument 40761.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40761),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.09f ,0.38f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 245 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE245
        { get
		{
			// Full tint gives 0.14, 0.53, 0.0, 0.0, with both nonzero outputs above the previous
			// getter's.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40788),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.14f ,0.53f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 246 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE246
        { get
		{
			// Full tint gives 0.29, 0.9, 0.0, 0.0 for the getter argument 40815.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40815),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.29f ,0.9f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 247 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE247
        { get
		{
			// Full tint gives 0.36, 1.0, 0.0, 0.0, reaching 1.0 in the second output.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40842),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.36f ,1.0 ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 248 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE248
        { get
		{
			// Full tint gives 0.4, 1.0, 0.0, 0.02, a nonzero fourth output for the first time
			// since 242.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40869),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.4f ,1.0 ,0.0 ,0.02f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 249 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE249
        { get
		{
			// Full tint gives 0.4, 1.0, 0.0, 0.28. Only the fourth output differs from the
			// previous getter.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40896),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.4f ,1.0 ,0.0 ,0.28f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 250 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE250
        { get
		{
			// Full tint gives 0.05, 0.18, 0.0, 0.0 for the getter argument 40923.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40923),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.05f ,0.18f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 251 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE251
        { get
		{
			// Full tint gives 0.13, 0.39, 0.0, 0.0, with both nonzero outputs above the previous
			// getter's.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40950),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.13f ,0.39f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 252 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE252
        { get
		{
			// Full tint gives 0.24, 0.56, 0.0, 0.0 for the getter argument 40977.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(40977),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.24f ,0.56f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 253 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE253
        { get
		{
			// Full tint gives 0.43, 0.95, 0.0, 0.0, continuing the rise from the three previous
			// getters.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41004),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.43f ,0.95f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 254 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE254
        { get
		{
			// Every entry here is a double literal, including 0.5, so the stored values are
			// exactly 0.5, 1.0, 0.0, 0.0, and full tint returns them unchanged.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41031),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.5 ,1.0 ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 255 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE255
        { get
		{
			// Full tint gives 0.51, 1.0, 0.0, 0.25. The 0.25 is a double literal and, like 0.5,
			// exact in binary, while 0.51f is a widened float.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41058),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.51f ,1.0 ,0.0 ,0.25 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 256 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE256
        { get
		{
			// Full tint gives 0.07, 0.2, 0.0, 0.0 for the getter argument 41085.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41085),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.07f ,0.2f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 257 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE257
        { get
		{
			// Full tint gives 0.14, 0.34, 0.0, 0.0, doubling the previous getter's first output.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41112),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.14f ,0.34f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 258 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE258
        { get
		{
			// Full tint gives 0.43, 0.76, 0.0, 0.0 for the getter argument 41139.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41139),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.43f ,0.76f ,0.0 ,0.0 } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 259 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE259
        { get
		{
			// Full tint gives 0.55, 1.0, 0.0, 0.15, the largest first output in this class.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41166),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.55f ,1.0 ,0.0 ,0.15f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 260 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE260
        { get
		{
			// Full tint gives 0.52, 1.0, 0.0, 0.26 for the getter argument 41193.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41193),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.52f ,1.0 ,0.0 ,0.26f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 261 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE261
        { get
		{
			// Full tint gives 0.48, 1.0, 0.0, 0.4, keeping the second output at 1.0.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41220),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.48f ,1.0 ,0.0 ,0.4f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 262 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE262
        { get
		{
			// Full tint gives 0.45, 1.0, 0.0, 0.55. Across the getters from 259 to 262, the first
			// output falls (0.55 to 0.45) while the fourth rises (0.15 to 0.55).
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41247),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.45f ,1.0 ,0.0 ,0.55f } 
				}
			});
		}
        }

        /// <summary>
        /// Returns PANTONE 2562 pantone color.
        /// </summary>
        public static PdfPantoneColor PANTONE2562
        { get
		{
			// Full tint gives 0.19, 0.35, 0.0, 0.0, built from the getter argument 41274 in the
			// same way as every other property in this class.
			return new PdfPantoneColor(new PdfSeparationColorSpace()
			{
				Colorant = ClientSettings.CloneDirectory(41274),
				TintTransform =new PdfExponentialFunction(true){
					C1 = new  double[]{0.19f ,0.35f ,0.0 ,0.0 } 
				}
			});
		}
        }
    }
}
