/*
 * Builds named spot colors on demand as static read-only properties of the partial class
 * PdfPantoneColor. Each getter runs the same four steps. It creates a PdfExponentialFunction,
 * passing true, and sets its four-entry C1 array. It creates a new PdfSeparationColorSpace, sets
 * its Colorant to the string that ClientSettings.CloneDirectory returns for that property's own
 * integer key, and attaches the function as its TintTransform. It then wraps the color space in a
 * new PdfPantoneColor. Nothing is cached, so every read builds fresh objects, and properties share
 * no objects with each other.
 */
namespace MivaFen.Graphics
{
	public partial class PdfPantoneColor
	{
		/// <summary>
		/// Each read runs the whole getter again, so two reads give two distinct PdfPantoneColor
		/// instances, each with its own color space and function. Callers that compare colors by
		/// reference will never find two reads equal.
		/// </summary>
		public static MivaFen.Graphics.PdfPantoneColor PANTONE132
		{
			get
			{
				// The function is built first because it must already have its C1 values when it
				// is attached as the tint transform below. The true argument is passed the same
				// way in every getter of this file.
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Each C1 array in this file has exactly four entries, starts with 0, and keeps
				// every value between 0 and 1. The odd decimals are float literals widened to
				// double: 0.2800000011920929 is 0.28f and 0.30000001192092896 is 0.3f. Editing
				// them as plain doubles such as 0.28 gives slightly different values.
				function.C1 = new double[] { 0, 0.2800000011920929, 1, 0.30000001192092896 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				// The cast to string throws InvalidCastException if the returned object is not a
				// string, and passes a null result through unchanged as a null Colorant. Each
				// getter uses a different key, and the keys rise down the file in declaration
				// order.
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36171)));
				// The color space gets both Colorant and TintTransform before it reaches the
				// PdfPantoneColor constructor, so the constructor always receives a fully set
				// color space.
				colorSpace.TintTransform = function;
				// The new color holds the color space built in this same call, so no other
				// property or read shares it.
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE133
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.20000000298023224 is 0.2f and 0.5600000023841858 is 0.56f widened to double.
				// The third entry is 1 and the last is nonzero, unlike the arrays that end in 0.
				function.C1 = new double[] { 0, 0.20000000298023224, 1, 0.5600000023841858 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				// Key 36198 selects this property's colorant string. Changing the key changes only
				// the colorant name, not the C1 values above.
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36198)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE134
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Here the last entry is 0 and the third is below 1: 0.10999999940395355 is 0.11f
				// and 0.44999998807907104 is 0.45f.
				function.C1 = new double[] { 0, 0.10999999940395355, 0.44999998807907104, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36225)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE135
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.1899999976158142 comes from 0.19f and 0.6000000238418579 from 0.6f. Neither
				// third nor fourth entry reaches 1 in this array.
				function.C1 = new double[] { 0, 0.1899999976158142, 0.6000000238418579, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36252)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE136
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.27000001072883606 is 0.27f and 0.7599999904632568 is 0.76f. The same 0.76f
				// third entry appears in PANTONE142, where the second entry is 0.28f instead.
				function.C1 = new double[] { 0, 0.27000001072883606, 0.7599999904632568, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36279)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE137
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.3499999940395355 is 0.35f and 0.8999999761581421 is 0.9f, the same third entry
				// as PANTONE1375 and PANTONE1585.
				function.C1 = new double[] { 0, 0.3499999940395355, 0.8999999761581421, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36306)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE138
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The fourth entry 0.009999999776482582 is 0.01f, small but not zero.
				// 0.41999998688697815 is 0.42f.
				function.C1 = new double[] { 0, 0.41999998688697815, 1, 0.009999999776482582 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36333)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE139
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.3700000047683716 is 0.37f and 0.23000000417232513 is 0.23f. The third entry
				// stays at the maximum of 1.
				function.C1 = new double[] { 0, 0.3700000047683716, 1, 0.23000000417232513 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36360)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE140
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.27000001072883606 is 0.27f and 0.5400000214576721 is 0.54f. With the third
				// entry at 1, only the second and fourth differ from PANTONE139.
				function.C1 = new double[] { 0, 0.27000001072883606, 1, 0.5400000214576721 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36387)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1345
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.14000000059604645 is 0.14f and 0.4699999988079071 is 0.47f. The trailing 0
				// matches the other four-digit keys up to PANTONE1375.
				function.C1 = new double[] { 0, 0.14000000059604645, 0.4699999988079071, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36414)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1355
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Same second entry as PANTONE133, 0.2f. This array ends in 0 and its third entry
				// is 0.56f rather than 1.
				function.C1 = new double[] { 0, 0.20000000298023224, 0.5600000023841858, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				// Key 36443 is 29 above the previous key rather than 27. Only the key selects the
				// colorant, so the spacing has no effect on the C1 values.
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36443)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1365
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.28999999165534973 is 0.29f and 0.7200000286102295 is 0.72f, both just off the
				// decimal because float cannot hold them exactly.
				function.C1 = new double[] { 0, 0.28999999165534973, 0.7200000286102295, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36472)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1375
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.4000000059604645 is 0.4f. The third entry, 0.9f, is the same as in PANTONE137.
				function.C1 = new double[] { 0, 0.4000000059604645, 0.8999999761581421, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36501)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1385
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.4399999976158142 is 0.44f and 0.07000000029802322 is 0.07f. The third entry is
				// back at 1.
				function.C1 = new double[] { 0, 0.4399999976158142, 1, 0.07000000029802322 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36530)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1395
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.4099999964237213 is 0.41f and 0.3700000047683716 is 0.37f.
				function.C1 = new double[] { 0, 0.4099999964237213, 1, 0.3700000047683716 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36559)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1405
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.36000001430511475 is 0.36f and 0.6299999952316284 is 0.63f, the largest fourth
				// entry among the 14xx keys.
				function.C1 = new double[] { 0, 0.36000001430511475, 1, 0.6299999952316284 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36588)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE141
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.1899999976158142 is 0.19f and 0.5099999904632568 is 0.51f, with a zero last
				// entry.
				function.C1 = new double[] { 0, 0.1899999976158142, 0.5099999904632568, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36617)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE142
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.2800000011920929 is 0.28f and 0.7599999904632568 is 0.76f.
				function.C1 = new double[] { 0, 0.2800000011920929, 0.7599999904632568, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36644)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE143
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.8500000238418579 is 0.85f, a value that rounds up when widened, while
				// 0.3499999940395355 (0.35f) rounds down.
				function.C1 = new double[] { 0, 0.3499999940395355, 0.8500000238418579, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36671)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE144
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// The only nonzero middle entry here is 0.47999998927116394, which is 0.48f. The
				// array ends in an exact 0 while the third entry is exactly 1.
				function.C1 = new double[] { 0, 0.47999998927116394, 1, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36698)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE145
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.4699999988079071 is 0.47f and 0.07999999821186066 is 0.08f.
				function.C1 = new double[] { 0, 0.4699999988079071, 1, 0.07999999821186066 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36725)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE146
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.4300000071525574 is 0.43f and 0.33000001311302185 is 0.33f.
				function.C1 = new double[] { 0, 0.4300000071525574, 1, 0.33000001311302185 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36752)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE147
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Shares 0.28f with PANTONE132 and 0.56f with PANTONE133 but combines them
				// differently: 0.28f second and 0.56f fourth.
				function.C1 = new double[] { 0, 0.2800000011920929, 1, 0.5600000023841858 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36779)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE148
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.1599999964237213 is 0.16f and 0.3700000047683716 is 0.37f, small values ending
				// in 0.
				function.C1 = new double[] { 0, 0.1599999964237213, 0.3700000047683716, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36806)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE149
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.23000000417232513 is 0.23f and 0.4699999988079071 is 0.47f.
				function.C1 = new double[] { 0, 0.23000000417232513, 0.4699999988079071, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36833)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE150
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.699999988079071 is 0.7f, which float stores slightly below 0.7.
				// 0.3499999940395355 is 0.35f.
				function.C1 = new double[] { 0, 0.3499999940395355, 0.699999988079071, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36860)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE151
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.949999988079071 is 0.95f and 0.47999998927116394 is 0.48f, with the last entry
				// 0.
				function.C1 = new double[] { 0, 0.47999998927116394, 0.949999988079071, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36887)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE152
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5099999904632568 is 0.51f. The fourth entry 0.009999999776482582 (0.01f) is
				// the same as in PANTONE138.
				function.C1 = new double[] { 0, 0.5099999904632568, 1, 0.009999999776482582 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36914)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE153
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.46000000834465027 is 0.46f and 0.18000000715255737 is 0.18f.
				function.C1 = new double[] { 0, 0.46000000834465027, 1, 0.18000000715255737 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36941)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE154
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Same second entry as PANTONE153, 0.46f, but a larger fourth entry:
				// 0.3400000035762787, which is 0.34f.
				function.C1 = new double[] { 0, 0.46000000834465027, 1, 0.3400000035762787 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36968)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1485
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.27000001072883606 is 0.27f and 0.5400000214576721 is 0.54f, here with the
				// 0.54f in third place and a zero fourth.
				function.C1 = new double[] { 0, 0.27000001072883606, 0.5400000214576721, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(36995)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1495
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.33000001311302185 is 0.33f and 0.6700000166893005 is 0.67f.
				function.C1 = new double[] { 0, 0.33000001311302185, 0.6700000166893005, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				// Key 37024 again lies 29 above its predecessor. Each 4-digit-named property from
				// here to PANTONE1545 uses that spacing.
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37024)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1505
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.41999998688697815 is 0.42f and 0.7699999809265137 is 0.77f.
				function.C1 = new double[] { 0, 0.41999998688697815, 0.7699999809265137, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37053)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1525
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5799999833106995 is 0.58f and 0.10000000149011612 is 0.1f widened, not the
				// exact decimal.
				function.C1 = new double[] { 0, 0.5799999833106995, 1, 0.10000000149011612 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37082)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1535
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5299999713897705 is 0.53f and 0.3799999952316284 is 0.38f.
				function.C1 = new double[] { 0, 0.5299999713897705, 1, 0.3799999952316284 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37111)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1545
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Shares 0.53f with PANTONE1535. Its fourth entry 0.7200000286102295 (0.72f) is
				// the largest fourth value among the 15xx keys.
				function.C1 = new double[] { 0, 0.5299999713897705, 1, 0.7200000286102295 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37140)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE155
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.11999999731779099 is 0.12f and 0.2800000011920929 is 0.28f, both small, ending
				// in 0.
				function.C1 = new double[] { 0, 0.11999999731779099, 0.2800000011920929, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37169)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE156
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.2199999988079071 is 0.22f and 0.41999998688697815 is 0.42f.
				function.C1 = new double[] { 0, 0.2199999988079071, 0.41999998688697815, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37196)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE157
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.4300000071525574 is 0.43f and 0.699999988079071 is 0.7f.
				function.C1 = new double[] { 0, 0.4300000071525574, 0.699999988079071, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37223)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE158
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6100000143051147 is 0.61f and 0.9700000286102295 is 0.97f, close to but below
				// 1.
				function.C1 = new double[] { 0, 0.6100000143051147, 0.9700000286102295, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37250)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE159
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6600000262260437 is 0.66f and 0.07000000029802322 is 0.07f.
				function.C1 = new double[] { 0, 0.6600000262260437, 1, 0.07000000029802322 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37277)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE160
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6200000047683716 is 0.62f and 0.3199999928474426 is 0.32f.
				function.C1 = new double[] { 0, 0.6200000047683716, 1, 0.3199999928474426 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37304)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE161
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5199999809265137 is 0.52f and 0.6399999856948853 is 0.64f.
				function.C1 = new double[] { 0, 0.5199999809265137, 1, 0.6399999856948853 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37331)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1555
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.2199999988079071 is 0.22f and 0.3400000035762787 is 0.34f.
				function.C1 = new double[] { 0, 0.2199999988079071, 0.3400000035762787, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37358)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1565
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.3400000035762787 is 0.34f and 0.49000000953674316 is 0.49f.
				function.C1 = new double[] { 0, 0.3400000035762787, 0.49000000953674316, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37387)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1575
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.44999998807907104 is 0.45f and 0.7200000286102295 is 0.72f.
				function.C1 = new double[] { 0, 0.44999998807907104, 0.7200000286102295, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37416)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1585
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5600000023841858 is 0.56f and 0.8999999761581421 is 0.9f, ending in 0.
				function.C1 = new double[] { 0, 0.5600000023841858, 0.8999999761581421, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37445)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1595
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5899999737739563 is 0.59f and 0.05000000074505806 is 0.05f.
				function.C1 = new double[] { 0, 0.5899999737739563, 1, 0.05000000074505806 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37474)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1605
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// Same second entry as PANTONE1585, 0.56f, but with the third at 1 and a fourth of
				// 0.30000001192092896 (0.3f).
				function.C1 = new double[] { 0, 0.5600000023841858, 1, 0.30000001192092896 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37503)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1615
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.56f again, now with 0.4300000071525574 (0.43f) as the fourth entry.
				function.C1 = new double[] { 0, 0.5600000023841858, 1, 0.4300000071525574 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37532)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE162
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.15000000596046448 is 0.15f and 0.2199999988079071 is 0.22f, the smallest pair
				// among the 16x keys.
				function.C1 = new double[] { 0, 0.15000000596046448, 0.2199999988079071, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37561)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE163
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.3100000023841858 is 0.31f and 0.4399999976158142 is 0.44f.
				function.C1 = new double[] { 0, 0.3100000023841858, 0.4399999976158142, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37588)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE164
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.46000000834465027 is 0.46f and 0.7300000190734863 is 0.73f.
				function.C1 = new double[] { 0, 0.46000000834465027, 0.7300000190734863, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37615)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE165
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5899999737739563 is 0.59f and 0.9599999785423279 is 0.96f.
				function.C1 = new double[] { 0, 0.5899999737739563, 0.9599999785423279, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37642)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE166
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6399999856948853 is 0.64f. The third entry is exactly 1 and the fourth exactly
				// 0.
				function.C1 = new double[] { 0, 0.6399999856948853, 1, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37669)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE167
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6000000238418579 is 0.6f and 0.17000000178813934 is 0.17f.
				function.C1 = new double[] { 0, 0.6000000238418579, 1, 0.17000000178813934 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37696)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE168
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.5699999928474426 is 0.57f and 0.5899999737739563 is 0.59f.
				function.C1 = new double[] { 0, 0.5699999928474426, 1, 0.5899999737739563 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37723)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1625
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.3100000023841858 is 0.31f and 0.3700000047683716 is 0.37f.
				function.C1 = new double[] { 0, 0.3100000023841858, 0.3700000047683716, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37750)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1635
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.38999998569488525 is 0.39f and 0.47999998927116394 is 0.48f.
				function.C1 = new double[] { 0, 0.38999998569488525, 0.47999998927116394, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37779)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1645
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.49000000953674316 is 0.49f and 0.6600000262260437 is 0.66f.
				function.C1 = new double[] { 0, 0.49000000953674316, 0.6600000262260437, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37808)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1655
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6299999952316284 is 0.63f and 0.9100000262260437 is 0.91f.
				function.C1 = new double[] { 0, 0.6299999952316284, 0.9100000262260437, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37837)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
		
		public static MivaFen.Graphics.PdfPantoneColor PANTONE1665
		{
			get
			{
				var function = new MivaFen.PdfFunctions.PdfExponentialFunction(true);
				// 0.6800000071525574 is 0.68f. The third entry is 1 and the fourth 0, the same
				// layout as PANTONE166.
				function.C1 = new double[] { 0, 0.6800000071525574, 1, 0 };
				var colorSpace = new MivaFen.Graphics.PdfSeparationColorSpace();
				// Key 37866 is the highest in this file. Like every key here, it is used by
				// exactly one property.
				colorSpace.Colorant = ((string)(global::MivaFen.Mono.ClientSettings.CloneDirectory(37866)));
				colorSpace.TintTransform = function;
				return new MivaFen.Graphics.PdfPantoneColor(colorSpace);
			}
		}
	}
}
