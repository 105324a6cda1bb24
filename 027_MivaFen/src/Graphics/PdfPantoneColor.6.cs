using MivaFen.Mono;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PANTONE color.
	/// </summary>
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3135 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3135
		{
			// Every read builds a new color, function and color space, so callers never share an
			// instance. Changing one result leaves later reads untouched, and two reads are never
			// reference-equal. Code that uses this color often should keep the result rather than
			// read the property in a loop.
			get
			{
				// Every color in this file passes the same constructor flag. C0 and the exponent
				// are left as the constructor sets them; only C1 is assigned.
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// C1 is the function's output at full tint, input 1.0. It holds four values, one
				// per process ink in the fallback mix, each between 0 and 1. Its length must equal
				// the component count of the fallback space, or a reader cannot evaluate the
				// color. The f suffix makes these float literals, which are widened to double and
				// so sit slightly off the decimal written: 0.16f becomes about 0.15999999.
				tintTransform.C1 = new double[] { 1, 0, 0.16f, 0.09f };

				// Colorant is set from ClientSettings.CloneDirectory with an argument that differs
				// for every color in this file. A block copied to add a color must change both
				// this argument and C1.
				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44791),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3145 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3145
		{
			// Same construction as PANTONE3135; only the C1 values and the CloneDirectory argument
			// differ.
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// Example: if C0 is zero and the exponent is 1, a tint of 0.5 gives 0.5, 0, 0.095
				// and 0.115, which is half of each full-tint entry.
				tintTransform.C1 = new double[] { 1, 0, 0.19f, 0.23f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44820),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3155 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3155
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.24f, 0.38f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44849),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3165 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3165
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.28f, 0.65f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44878),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE317 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE317
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first and fourth entries are zero here, so the fallback at any tint uses
				// only the second-listed nonzero pair, 0.18 and 0.08. Under a zero C0 and an
				// exponent of 1, half tint gives 0.09 and 0.04.
				tintTransform.C1 = new double[] { 0.18f, 0, 0.08f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44907),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE318 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE318
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The values scale up through 317, 318 and 319 in the first and third entries
				// (0.18/0.08, 0.38/0.15, 0.52/0.19) while the others stay zero. Keep that pattern
				// in mind when editing one member of the group.
				tintTransform.C1 = new double[] { 0.38f, 0, 0.15f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44934),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE319 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE319
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.52f, 0, 0.19f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44961),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE320 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE320
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The integer literal 1 converts exactly to 1.0, so a full first entry carries no
				// float rounding, unlike the f-suffixed entries beside it.
				tintTransform.C1 = new double[] { 1, 0, 0.31f, 0.07f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(44988),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE321 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE321
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.31f, 0.23f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45015),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE322 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE322
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.33f, 0.35f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45042),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE323 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE323
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.38f, 0.47f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45069),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE324 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE324
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.28f, 0, 0.12f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45096),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE325 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE325
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// Under a zero C0 and an exponent of 1, a tint of 0.25 gives 0.14, 0, 0.065 and 0;
				// output scales linearly with tint in that case.
				tintTransform.C1 = new double[] { 0.56f, 0, 0.26f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45123),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE326 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE326
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.87f, 0, 0.38f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45150),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE327 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE327
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// From here the first entry is pinned at 1 and the fourth grows through 327, 328
				// and 329 (0.17, 0.32, 0.46). Only the third and fourth entries tell these colors
				// apart in the fallback.
				tintTransform.C1 = new double[] { 1, 0, 0.44f, 0.17f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45177),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE328 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE328
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.45f, 0.32f };

				// The color space object is passed straight to the constructor and is not kept
				// anywhere else in this getter.
				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45204),
											TintTransform = tintTransform
										});

			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE329 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE329
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.46f, 0.46f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45231),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE330 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE330
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.48f, 0.6f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45258),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3242 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3242
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.37f, 0, 0.18f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45285),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3252 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3252
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.47f, 0, 0.24f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45314),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3262 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3262
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.71f, 0, 0.33f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45343),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3272 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3272
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The fourth entry is exactly 0 while the first is 1, so this fallback has no
				// share of the fourth ink at any tint.
				tintTransform.C1 = new double[] { 1, 0, 0.44f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45372),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3282 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3282
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.46f, 0.15f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45401),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3292 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3292
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.49f, 0.46f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45430),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3302 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3302
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.54f, 0.69f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45459),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3245 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3245
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.34f, 0, 0.19f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45488),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3255 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3255
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.49f, 0, 0.28f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45517),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3265 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3265
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.69f, 0, 0.37f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45546),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3275 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3275
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.95f, 0, 0.47f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45575),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3285 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3285
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.5 is a double literal among float ones. It is exactly representable in both
				// float and double, so the stored value is the same as 0.5f.
				tintTransform.C1 = new double[] { 1, 0, 0.5, 0.07f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45604),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3295 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3295
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.53f, 0.21f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45633),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3305 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3305
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.61f, 0.61f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45662),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3248 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3248
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.43f, 0, 0.24f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45691),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3258 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3258
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.59f, 0, 0.33f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45720),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3268 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3268
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.9f, 0, 0.49f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45749),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3278 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3278
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.55f, 0.05f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45778),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3288 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3288
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.20f is the same float as 0.2f; the trailing zero does not change the stored
				// value.
				tintTransform.C1 = new double[] { 1, 0, 0.54f, 0.20f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45807),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3298 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3298
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.57f, 0.42f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45836),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3308 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3308
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.6f, 0.72f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45865),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE331 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE331
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.24f, 0, 0.16f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45894),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE332 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE332
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.3f, 0, 0.2f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45921),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE333 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE333
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.43f, 0, 0.27f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45948),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE334 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE334
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.6f, 0.03f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(45975),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE335 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE335
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.65f, 0.3f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46002),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE336 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE336
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.67f, 0.47f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46029),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE337 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE337
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.31f, 0, 0.2f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46056),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE338 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE338
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.47f, 0, 0.32f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46083),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE339 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE339
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.84f, 0, 0.56f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46110),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE340 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE340
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.66f, 0.09f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46137),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE341 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE341
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.67f, 0.29f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46164),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE342 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE342
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.71f, 0.43f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46191),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE343 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE343
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// The first entry here is 0.98, not 1 as in 340 to 342. Under a zero C0 and an
				// exponent of 1, full tint gives 0.98, 0, 0.72 and 0.61, and half tint gives 0.49,
				// 0, 0.36 and 0.305.
				tintTransform.C1 = new double[] { 0.98f, 0, 0.72f, 0.61f };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46218),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3375 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3375
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// 0.25 is written as a double literal. Like 0.5 it is exact in float as well, so
				// the stored value matches 0.25f.
				tintTransform.C1 = new double[] { 0.35f, 0, 0.25, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46245),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3385 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3385
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.45f, 0, 0.33f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46274),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3395 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3395
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.61f, 0, 0.45f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46303),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3405 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3405
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// Under a zero C0 and an exponent of 1, a tint of 0.2 gives 0.17, 0, 0.13 and 0.
				tintTransform.C1 = new double[] { 0.85f, 0, 0.65f, 0 };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46332),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3415 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3415
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// From 3415 to 3435 the first entry stays 1 and the fourth rises (0.22, 0.42,
				// 0.66) together with the third (0.77, 0.78, 0.81).
				tintTransform.C1 = new double[] { 1, 0, 0.77f, 0.22f };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46361),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3425 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3425
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.78f, 0.42f };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46390),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE3435 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE3435
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 1, 0, 0.81f, 0.66f };

				return new PdfPantoneColor(new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46419),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE344 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE344
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.27f, 0, 0.23f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46448),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE345 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE345
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				tintTransform.C1 = new double[] { 0.38f, 0, 0.32f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46475),
											TintTransform = tintTransform
										});
			}
		}

		/// <summary>
		/// Gets an instance of <see cref="PdfPantoneColor"/> with PANTONE346 CVU parameters.
		/// </summary>
		public static PdfPantoneColor PANTONE346
		{
			get
			{
				PdfExponentialFunction tintTransform = new PdfExponentialFunction(true);

				// All entries stay within 0 to 1. An entry above 1 would ask for more than a full
				// share of an ink, and the fallback would not match the other colors in this file.
				tintTransform.C1 = new double[] { 0.55f, 0, 0.47f, 0 };

				return new PdfPantoneColor(	new PdfSeparationColorSpace()
										{
											Colorant = ClientSettings.CloneDirectory(46502),
											TintTransform = tintTransform
										});
			}
		}
	}
}
