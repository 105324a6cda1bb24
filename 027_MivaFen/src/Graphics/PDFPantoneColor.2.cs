/*
 * Supplies a fixed set of named spot colors as static get-only properties, each of which rebuilds
 * its color on every read. A getter makes a new PdfExponentialFunction(true) whose C1 holds four
 * values. It pairs that function with a Colorant from ClientSettings.CloneDirectory, called with
 * an integer argument unique to that property, and wraps both in a new PdfSeparationColorSpace
 * that goes to the class constructor. No field or cache is shared between properties, so reads can
 * happen in any order and each returns objects of its own. Only the four C1 values and the integer
 * argument change from one property to the next.
 */
using MivaFen.Mono;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Derives from PdfSeparationColor and adds only static factory properties; every property
	/// builds its instance the same way, through the constructor that takes a
	/// PdfSeparationColorSpace, so a change to that constructor's signature touches every getter
	/// below.
	/// </summary>
	public class PdfPantoneColor : PdfSeparationColor
	{
		public static PdfPantoneColor PANTONE1675
		{
			// A get-only property with no backing field, so each access runs the whole body. A
			// caller that reads it twice gets two distinct color objects, each with its own
			// function and color space instance, rather than one shared value.
			get
			{
				// Because every array here starts with the double literal 0.0, new[] infers
				// double[] even though most entries carry an f suffix. Each float literal is
				// widened on the way in, so 0.67f is stored as 0.6700000166893005 and 0.28f as
				// 0.2800000011920929, while 0.0 and 1.0 stay exact. Rewriting the suffixed values
				// as plain doubles would change the stored numbers slightly.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.67f, 1.0, 0.28f } };
				// The object initializer assigns Colorant and TintTransform after the color space
				// is constructed but before the expression is passed on, so the constructor
				// receives a color space with both already set. 37895 is the smallest
				// CloneDirectory argument in the list, and each later property uses a strictly
				// larger one in declaration order.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(37895), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1685
		{
			get
			{
				// Differs from the previous entry in two slots: slot two moves from 0.67 to 0.68
				// and the last slot from 0.28 to 0.44, while slots one and three stay at 0.0 and
				// 1.0.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.68f, 1.0, 0.44f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(37924), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE169
		{
			get
			{
				// 0.2f sits in both middle slots, so both widen to 0.20000000298023224. The first
				// and last slots are 0.0, the same pattern kept by 170 to 172 and again by 176 to
				// 179.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.2f, 0.2f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(37953), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE170
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.4f, 0.44f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(37980), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE171
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.53f, 0.68f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38007), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE172
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.66f, 0.88f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38034), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE173
		{
			get
			{
				// Slot three reaches 1.0 here and holds it through 175 while the last slot grows
				// 0.04, 0.36, 0.6; slot two stays between 0.65 and 0.7 across those three entries.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.69f, 1.0, 0.04f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38061), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE174
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.7f, 1.0, 0.36f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38088), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE175
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.65f, 1.0, 0.6f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38115), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE176
		{
			get
			{
				// 0.25 has no f suffix and is exactly representable as a double, so it is stored
				// exactly. The 0.18f beside it is widened from float and is not exactly 0.18.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.25, 0.18f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38142), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE177
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.45f, 0.4f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38169), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE178
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.59f, 0.56f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38196), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE179
		{
			get
			{
				// Entries 179 and 180 share slots two and three (0.79 and 1.0) and differ only in
				// the last slot, 0.0 versus 0.11.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.79f, 1.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38223), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE180
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.79f, 1.0, 0.11f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38250), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE181
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.74f, 1.0, 0.47f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38277), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Declaration order does not follow the numbers in the names. After 181 the list runs
		/// 1765, 1775, 1785, 1788, 1795, 1805, 1815, then 1767 to 1817, then 182. The
		/// CloneDirectory arguments still rise in this declared order (38304, 38333, 38362 …), not
		/// in name order.
		/// </summary>
		public static PdfPantoneColor PANTONE1765
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.38f, 0.21f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38304), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1775
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.47f, 0.29f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38333), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1785
		{
			get
			{
				// 0.5 is a double literal and stored exactly, unlike the suffixed 0.67f before it.
				// Slots one and four stay 0.0.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.67f, 0.5, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38362), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1788
		{
			get
			{
				// Both middle slots, 0.84 and 0.88, sit above the 0.67 and 0.5 of the entry
				// before, with slots one and four still 0.0.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.84f, 0.88f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38391), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1795
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.94f, 1.0, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38420), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1805
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.91f, 1.0, 0.23f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38449), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1815
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.9f, 1.0, 0.51f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38478), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1767
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.27f, 0.12f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38507), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1777
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.58f, 0.36f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38536), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1787
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.76f, 0.6f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38565), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1797
		{
			get
			{
				// Slot two is the exact double 1.0, and slot three is the widened float 0.99f. The
				// next entry, 1807, keeps 1.0 in slot two and raises the last slot from 0.04 to
				// 0.28.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.99f, 0.04f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38594), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1807
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.96f, 0.28f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38623), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1817
		{
			get
			{
				// Slot two drops back to 0.9 after two entries at 1.0. The last slot, 0.66, is the
				// largest final value anywhere in the list.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.9f, 1.0, 0.66f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38652), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE182
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.26f, 0.1f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38681), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE183
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.46f, 0.21f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38708), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE184
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.68f, 0.41f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38735), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE185
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.91f, 0.76f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38762), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE186
		{
			get
			{
				// From 186 through 188, slot two stays at or near 1.0 (1.0, 1.0, 0.97) while the
				// last slot climbs 0.04, 0.2, 0.5.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.81f, 0.04f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38789), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE187
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.79f, 0.2f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38816), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE188
		{
			get
			{
				// The trailing 0.5 is an exact double, so this is one of the few arrays whose last
				// slot carries no widening error.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.97f, 1.0, 0.5 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38843), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE189
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.37f, 0.1f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38870), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE190
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.55f, 0.22f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38897), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE191
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.76f, 0.38f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38924), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE192
		{
			get
			{
				// Entries 192 to 195 hold slot two at 1.0 and move slot three only from 0.68 to
				// 0.6, while the last slot rises 0.0, 0.13, 0.33, 0.55. Their CloneDirectory
				// arguments step by 27: 38951, 38978, 39005, 39032.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.68f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38951), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE193
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.66f, 0.13f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(38978), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE194
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.64f, 0.33f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39005), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE195
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.6f, 0.55f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39032), TintTransform = tintTransform });
			}
		}

		/// <summary>
		/// Another out-of-order run: 1895 to 1955 sit between 195 and 196 in the declarations.
		/// Their CloneDirectory arguments step by 29 (39059, 39088 … 39233) rather than the 27 seen
		/// between 192 and 195.
		/// </summary>
		public static PdfPantoneColor PANTONE1895
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.28f, 0.07f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39059), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1905
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.41f, 0.09f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39088), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1915
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.71f, 0.2f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39117), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1925
		{
			get
			{
				// 1925 to 1955 keep slot two at 1.0 and slot three between 0.55 and 0.6, with the
				// last slot stepping 0.0, 0.05, 0.19, 0.37.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.55f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39146), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1935
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.57f, 0.05f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39175), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1945
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.56f, 0.19f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39204), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE1955
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.6f, 0.37f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39233), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE196
		{
			get
			{
				// 0.25 is again an exact double. 0.04f in slot three is the smallest nonzero third
				// value up to this point; 203 and 204 go lower with 0.03f.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.25, 0.04f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39262), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE197
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.45f, 0.1f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39289), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE198
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.78f, 0.33f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39316), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE199
		{
			get
			{
				// 199 to 202 hold slot two at 1.0 and slot three at 0.61 to 0.63, while the last
				// slot runs 0.0, 0.12, 0.29, 0.43.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.62f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39343), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE200
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.63f, 0.12f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39370), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE201
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.63f, 0.29f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39397), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE202
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.61f, 0.43f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39424), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE203
		{
			get
			{
				// 203 and 204 share 0.03f in slot three and 0.0 in the outer slots. They differ
				// only in slot two, 0.34 versus 0.58.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.34f, 0.03f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39451), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE204
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.58f, 0.03f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39478), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE205
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 0.84f, 0.09f, 0.0 } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39505), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE206
		{
			get
			{
				// 206 to 208 keep slot two at 1.0 and slot three between 0.36 and 0.43, with the
				// last slot going 0.03, 0.19, 0.37.
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.38f, 0.03f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39532), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE207
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.43f, 0.19f } };
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39559), TintTransform = tintTransform });
			}
		}

		public static PdfPantoneColor PANTONE208
		{
			get
			{
				var tintTransform = new PdfExponentialFunction(true) { C1 = new[] { 0.0, 1.0, 0.36f, 0.37f } };
				// 39586 is the largest CloneDirectory argument in the list. As in every entry
				// above, the first C1 slot is 0.0 and no C1 value falls outside 0 to 1.
				return new PdfPantoneColor(new PdfSeparationColorSpace { Colorant = ClientSettings.CloneDirectory(39586), TintTransform = tintTransform });
			}
		}
	}
}
