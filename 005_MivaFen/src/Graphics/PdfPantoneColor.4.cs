/*
 * Builds a set of named spot colors as static properties, and each getter constructs its result
 * again on every read. Each getter creates an exponential tint-transform function and sets its C1
 * array to four output values. It then wraps that function, together with a colorant string, in a
 * new separation color space and passes the space to the PdfPantoneColor constructor. No fields or
 * other state are shared between properties or between calls, so two reads of the same property
 * return two distinct objects. The four-entry C1 array and the colorant string are the only data
 * that differ from one property to the next.
 */
namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor : PdfSeparationColor
	{
		/// <summary>
		/// Nothing is cached, so the function and color space below are allocated on every access.
		/// A caller that reads this property inside a loop gets a fresh object graph each time.
		/// </summary>
		public static PdfPantoneColor PANTONE203
		{
			get
			{
				// The boolean argument is the same in every entry of this file, so a new color
				// should copy it as is rather than choose a value.
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Under the PDF exponential function form, the output at tint 1.0 is exactly C1,
				// whatever C0 and the exponent are. Full tint here therefore gives 0.00, 0.34,
				// 0.03, 0.00, and every entry in this file stays between 0.0 and 1.0.
				function.C1 = new double[] { 0.000000, 0.340000, 0.030000, 0.000000 };
				// The object initializer sets the colorant and the transform before the space
				// reaches the constructor. The number inside the string has to match the property
				// name by hand, because nothing in the code checks the two against each other.
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 203 CVC", TintTransform = function });
			}
		}

		/// <summary>
		/// Follows the same pattern as the entry above: fresh objects on every read, with no link
		/// to the instance that PANTONE203 returns.
		/// </summary>
		public static PdfPantoneColor PANTONE204
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Compared with 203, only the second output changes at full tint, from 0.34 to
				// 0.58, while the third stays at 0.03.
				function.C1 = new double[] { 0.000000, 0.580000, 0.030000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 204 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE205
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// At full tint this yields 0.84 and 0.09 in the second and third slots, while the
				// first and fourth stay at zero.
				function.C1 = new double[] { 0.000000, 0.840000, 0.090000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 205 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE206
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// This is the first entry with the second output at its 1.0 ceiling and a nonzero
				// fourth output, 0.03. Entries from here to 209 differ mainly in their third and
				// fourth values.
				function.C1 = new double[] { 0.000000, 1.000000, 0.380000, 0.030000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 206 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE207
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The fourth output rises to 0.19 here, and the third is 0.43.
				function.C1 = new double[] { 0.000000, 1.000000, 0.430000, 0.190000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 207 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE208
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The fourth output at 0.37 now exceeds the third at 0.36.
				function.C1 = new double[] { 0.000000, 1.000000, 0.360000, 0.370000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 208 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE209
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// This has the largest fourth output of the 206 to 209 run, 0.53, with the second
				// still at 1.0.
				function.C1 = new double[] { 0.000000, 1.000000, 0.340000, 0.530000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 209 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE210
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The values drop back to a light entry at full tint: 0.39 in the second slot and
				// 0.06 in the third.
				function.C1 = new double[] { 0.000000, 0.390000, 0.060000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 210 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE211
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output rises to 0.55 and the third to 0.08, and the first and fourth
				// remain at zero.
				function.C1 = new double[] { 0.000000, 0.550000, 0.080000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 211 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE212
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output is 0.72 and the third is 0.11.
				function.C1 = new double[] { 0.000000, 0.720000, 0.110000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 212 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE213
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output is 0.95, just short of the 1.0 that the entries after it
				// reach.
				function.C1 = new double[] { 0.000000, 0.950000, 0.270000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 213 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE214
		{
			get
			{
				// The function is a local variable, so it never outlives the returned color unless
				// that color keeps a reference to it.
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output is at 1.0 with a third of 0.34 and a fourth of 0.08.
				function.C1 = new double[] { 0.000000, 1.000000, 0.340000, 0.080000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 214 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE215
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The fourth output grows to 0.27, while the third changes little, at 0.35.
				function.C1 = new double[] { 0.000000, 1.000000, 0.350000, 0.270000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 215 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE216
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Although this closes a darker run, the second output is 0.95 rather than 1.0,
				// with a third of 0.40 and a fourth of 0.49.
				function.C1 = new double[] { 0.000000, 0.950000, 0.400000, 0.490000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 216 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE217
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// This is the first entry with a zero third output, giving 0.00, 0.28, 0.00, 0.00
				// at full tint.
				function.C1 = new double[] { 0.000000, 0.280000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 217 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE218
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// A small first output appears here (0.02) beside a second output of 0.61.
				function.C1 = new double[] { 0.020000, 0.610000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 218 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE219
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output falls back to 0.01 while the second climbs to 0.88.
				function.C1 = new double[] { 0.010000, 0.880000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 219 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE220
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output returns to 1.0, and the third and fourth become nonzero again,
				// at 0.13 and 0.17.
				function.C1 = new double[] { 0.000000, 1.000000, 0.130000, 0.170000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 220 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE221
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The fourth output rises to 0.30 and the third to 0.15.
				function.C1 = new double[] { 0.000000, 1.000000, 0.150000, 0.300000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 221 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE222
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// This has the largest fourth output in the 220 to 222 run, 0.59, with a third of
				// 0.10.
				function.C1 = new double[] { 0.000000, 1.000000, 0.100000, 0.590000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 222 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE223
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Only the second output is nonzero, at 0.46.
				function.C1 = new double[] { 0.000000, 0.460000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 223 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE224
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 0.01, 0.63, 0.00, 0.00.
				function.C1 = new double[] { 0.010000, 0.630000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 224 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE225
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The values match 224 except for the second output, which is 0.83 instead of
				// 0.63.
				function.C1 = new double[] { 0.010000, 0.830000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 225 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE226
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output stops at 0.99 rather than 1.0, and the other three slots are
				// zero.
				function.C1 = new double[] { 0.000000, 0.990000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 226 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE227
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output is 1.0 with a small third of 0.07 and a fourth of 0.19.
				function.C1 = new double[] { 0.000000, 1.000000, 0.070000, 0.190000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 227 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE228
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The third output shrinks to 0.04 while the fourth grows to 0.41.
				function.C1 = new double[] { 0.000000, 1.000000, 0.040000, 0.410000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 228 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE229
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The fourth output reaches 0.60, the highest value in that slot anywhere in this
				// file.
				function.C1 = new double[] { 0.000000, 1.000000, 0.150000, 0.600000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 229 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE230
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output of 0.34 matches 203, but the third is 0.00 rather than 0.03,
				// so the two colors differ at full tint.
				function.C1 = new double[] { 0.000000, 0.340000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 230 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE231
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 0.01, 0.52, 0.00, 0.00.
				function.C1 = new double[] { 0.010000, 0.520000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 231 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE232
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.03 and the second is 0.67.
				function.C1 = new double[] { 0.030000, 0.670000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 232 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE233
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output rises to 0.11 with the second at 1.0, and the third and fourth
				// are zero.
				function.C1 = new double[] { 0.110000, 1.000000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 233 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE234
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// A fourth output of 0.26 appears while the third stays at zero, a pattern that
				// continues through 235.
				function.C1 = new double[] { 0.060000, 1.000000, 0.000000, 0.260000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 234 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE235
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The fourth output rises to 0.40 and the first eases to 0.05.
				function.C1 = new double[] { 0.050000, 1.000000, 0.000000, 0.400000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 235 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE236
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Values restart at a light entry: 0.01 first and 0.30 second.
				function.C1 = new double[] { 0.010000, 0.300000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 236 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE237
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.03 and the second is 0.49.
				function.C1 = new double[] { 0.030000, 0.490000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 237 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE238
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.06 and the second is 0.63.
				function.C1 = new double[] { 0.060000, 0.630000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 238 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE239
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.11 and the second is 0.79.
				function.C1 = new double[] { 0.110000, 0.790000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 239 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE240
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.18 and the second is 0.94.
				function.C1 = new double[] { 0.180000, 0.940000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 240 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE241
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output reaches 1.0 alongside a first of 0.27 and a small fourth of
				// 0.02.
				function.C1 = new double[] { 0.270000, 1.000000, 0.000000, 0.020000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 241 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE242
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output drops to 0.10 while the fourth jumps to 0.49.
				function.C1 = new double[] { 0.100000, 1.000000, 0.000000, 0.490000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 242 CVC", TintTransform = function });
			}
		}

		/// <summary>
		/// The four-digit entries sit between 242 and 243 only by their place in the source. Each
		/// property is reached by name, so declaration order changes nothing at runtime.
		/// </summary>
		public static PdfPantoneColor PANTONE2365
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 0.02, 0.27, 0.00, 0.00.
				function.C1 = new double[] { 0.020000, 0.270000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2365 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE2375
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.10 and the second is 0.57.
				function.C1 = new double[] { 0.100000, 0.570000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2375 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE2385
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.19 and the second is 0.79.
				function.C1 = new double[] { 0.190000, 0.790000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2385 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE2395
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.27 and the second is 0.95.
				function.C1 = new double[] { 0.270000, 0.950000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2395 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE2405
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output reaches 1.0 with a first of 0.34 and a zero fourth.
				function.C1 = new double[] { 0.340000, 1.000000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2405 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE2415
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output eases to 0.33 while a fourth of 0.08 appears.
				function.C1 = new double[] { 0.330000, 1.000000, 0.000000, 0.080000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2415 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE2425
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Full tint gives 0.37, 1.00, 0.00, 0.26.
				function.C1 = new double[] { 0.370000, 1.000000, 0.000000, 0.260000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 2425 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE243
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Values restart at a light entry: 0.05 first and 0.29 second.
				function.C1 = new double[] { 0.050000, 0.290000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 243 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE244
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.09 and the second is 0.38.
				function.C1 = new double[] { 0.090000, 0.380000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 244 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE245
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.14 and the second is 0.53.
				function.C1 = new double[] { 0.140000, 0.530000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 245 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE246
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.29 and the second is 0.90.
				function.C1 = new double[] { 0.290000, 0.900000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 246 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE247
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The second output reaches 1.0 with a first of 0.36.
				function.C1 = new double[] { 0.360000, 1.000000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 247 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE248
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.40, with a small fourth of 0.02.
				function.C1 = new double[] { 0.400000, 1.000000, 0.000000, 0.020000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 248 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE249
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The values match 248 except for the fourth output, which is 0.28.
				function.C1 = new double[] { 0.400000, 1.000000, 0.000000, 0.280000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 249 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE250
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// Values restart at a light entry: 0.05 first and 0.18 second, the smallest second
				// output in this file.
				function.C1 = new double[] { 0.050000, 0.180000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 250 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE251
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.13 and the second is 0.39.
				function.C1 = new double[] { 0.130000, 0.390000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 251 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE252
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.24 and the second is 0.56.
				function.C1 = new double[] { 0.240000, 0.560000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 252 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE253
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.43 and the second is 0.95.
				function.C1 = new double[] { 0.430000, 0.950000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 253 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE254
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// The first output is 0.50 and the second is 1.0, with the other slots zero.
				function.C1 = new double[] { 0.500000, 1.000000, 0.000000, 0.000000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 254 CVC", TintTransform = function });
			}
		}

		public static PdfPantoneColor PANTONE255
		{
			get
			{
				PdfFunctions.PdfExponentialFunction function = new PdfFunctions.PdfExponentialFunction(true);
				// This is the last entry here: 0.51, 1.00, 0.00, 0.25 at full tint. A new color
				// added after it should copy a whole block, so that its getter also builds its own
				// function and space on every call.
				function.C1 = new double[] { 0.510000, 1.000000, 0.000000, 0.250000 };
				return new PdfPantoneColor(new PdfSeparationColorSpace() { Colorant = "PANTONE 255 CVC", TintTransform = function });
			}
		}
	}
}
