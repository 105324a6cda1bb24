/*
 * Blends a run of source pixels into destination pixels in place with the hard light formula,
 * treating channels as premultiplied by alpha. ConnectForm overloads write 32-bit destinations
 * stored as packed ARGB ints or as R, G, B, A byte quads, ReduceOutline writes opaque three-byte
 * RGB destinations and ShowDomain one-byte destinations, each in a form reading a source array and
 * a form reading one packed colour. Every overload walks activeTimer pixels, skips zero coverage,
 * scales the source by coverage, skips zero scaled alpha and writes the blend over the backdrop.
 * The methods use only their arguments and locals.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Implements `HardLight` blend mode.
	/// </summary>
	internal class DialogTable : OutlineList
	{
		// constructor

		/// <summary>
		/// Initializes instance of `DialogTable`.
		/// </summary>
		public DialogTable ()
		{
		}

		/// <summary>
		/// Hard light blend of packed ARGB source pixels into packed ARGB backdrop pixels. All
		/// source channels are scaled by coverage. The colour channels are then compared
		/// against that scaled alpha.
		/// </summary>
		internal override void ConnectForm (int [] versionCache, int currentHandler, int activeTimer, int [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// Destination pixels are packed ARGB ints in versionCache from currentHandler, source
			// pixels are packed ARGB ints in optionsCount from sessionSet, and coverage is one
			// byte per pixel in nodeCache from lastWrapper; all three advance one element per
			// pixel, and an activeTimer of zero or less leaves the destination untouched.
			byte backdropA, backdropR, backdropG, backdropB;

			for (var x = 0; x < activeTimer; x++)
			{
				// Zero coverage leaves this destination pixel unchanged without reading the
				// source.
				if (nodeCache [lastWrapper + x] == 0) continue;

				var sourceA = (byte) (optionsCount [sessionSet + x] >> 24 & 0xff);
				var sourceR = (byte) (optionsCount [sessionSet + x] >> 16 & 0xff);
				var sourceG = (byte) (optionsCount [sessionSet + x] >> 8 & 0xff);
				var sourceB = (byte) (optionsCount [sessionSet + x] & 0xff);

				// Coverage m below 255 scales a channel c as (c * m + 255) >> 8; at m = 255 that
				// formula returns c itself (255 * 255 + 255 = 65280, and 65280 >> 8 = 255), so
				// full coverage can skip the work. Example: alpha 255 at coverage 128 gives (32640
				// + 255) >> 8 = 128.
				if (nodeCache [lastWrapper + x] < 255)
				{
					// Colour channels are scaled with alpha here, like the difference
					// and exclusion blends.
					sourceR = (byte) ((sourceR * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * nodeCache [lastWrapper + x] + 255) >> 8);
				}

				// For nonzero alpha and nonzero coverage the scaled sum is at least 256, so
				// scaling never rounds alpha down to zero; this skip fires only when the source
				// pixel's own alpha is zero.
				if (sourceA == 0) continue;

				backdropA = (byte) ((versionCache [currentHandler + x] >> 24) & 0xff);
				backdropR = (byte) ((versionCache [currentHandler + x] >> 16) & 0xff);
				backdropG = (byte) ((versionCache [currentHandler + x] >> 8) & 0xff);
				backdropB = (byte) (versionCache [currentHandler + x] & 0xff);

				// isa (255 minus backdrop alpha) weights the source where the backdrop is
				// transparent and isc (255 minus source alpha) weights the backdrop where the
				// source is transparent; these terms carry each layer through unblended where the
				// other is absent.
				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				// ca is source alpha times backdrop alpha, on the 0 to 65025 scale where the
				// products below are summed before >> 8 brings them back to 0 to 255.
				var ca = sourceA * backdropA;

				// The test 2 * Sc < Sa picks the multiply half (2 * Sc * Dc) for dark source
				// values and the screen half (Sa * Da - 2 * (Da - Dc) * (Sa - Sc)) otherwise, and
				// >> 8 divides by 256 as a close approximation of dividing by 255. Example, both
				// opaque: source 200 over backdrop 100 gives 400 >= 255, then 65025 - 2 * 155 * 55
				// + 255 = 48230, and 48230 >> 8 = 188; source 50 gives 100 < 255 and 2 * 50 * 100
				// = 10000, and 10000 >> 8 = 39.
				backdropR = (byte) (((2 * sourceR < sourceA) ? 2 * sourceR * backdropR + sourceR * isa + backdropR * isc : ca - 2 * (backdropA - backdropR) * (sourceA - sourceR) + sourceR * isa + backdropR * isc + 255) >> 8);
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);
				backdropB = (byte) (((2 * sourceB < sourceA) ? 2 * sourceB * backdropB + sourceB * isa + backdropB * isc : ca - 2 * (backdropA - backdropB) * (sourceA - sourceB) + sourceB * isa + backdropB * isc + 255) >> 8);

				// Result alpha is the union Sa + Da - Sa * Da / 255, using (x + 255) >> 8 for the
				// division; Sa = 128 over Da = 255 gives 383 - 128 = 255, and over Da = 0 gives
				// 128.
				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				// Shifting an alpha of 128 or more into bits 24 to 31 yields a negative int, but
				// each channel sits in its own eight bits, so the additions never carry and the
				// bits match the ARGB layout read above.
				versionCache [currentHandler + x] = ((backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
			}
		}

		internal override void ConnectForm (int [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// Same blend as the array overload, but every pixel takes the one packed ARGB colour
			// in optionsCount, with coverage bytes in sessionSet from nodeCache.
			byte backdropA, backdropR, backdropG, backdropB;

			for (var x = 0; x < activeTimer; x++)
			{
				if (sessionSet [nodeCache + x] == 0) continue;

				// The colour is unpacked afresh on each pass because the coverage scaling below
				// overwrites these locals with per-pixel values.
				var sourceA = (byte) (optionsCount >> 24 & 0xff);
				var sourceR = (byte) (optionsCount >> 16 & 0xff);
				var sourceG = (byte) (optionsCount >> 8 & 0xff);
				var sourceB = (byte) (optionsCount & 0xff);

				if (sessionSet [nodeCache + x] < 255)
				{
					sourceR = (byte) ((sourceR * sessionSet [nodeCache + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * sessionSet [nodeCache + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * sessionSet [nodeCache + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * sessionSet [nodeCache + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				backdropA = (byte) ((versionCache [currentHandler + x] >> 24) & 0xff);
				backdropR = (byte) ((versionCache [currentHandler + x] >> 16) & 0xff);
				backdropG = (byte) ((versionCache [currentHandler + x] >> 8) & 0xff);
				backdropB = (byte) (versionCache [currentHandler + x] & 0xff);

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				backdropR = (byte) (((2 * sourceR < sourceA) ? 2 * sourceR * backdropR + sourceR * isa + backdropR * isc : ca - 2 * (backdropA - backdropR) * (sourceA - sourceR) + sourceR * isa + backdropR * isc + 255) >> 8);
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);
				backdropB = (byte) (((2 * sourceB < sourceA) ? 2 * sourceB * backdropB + sourceB * isa + backdropB * isc : ca - 2 * (backdropA - backdropB) * (sourceA - sourceB) + sourceB * isa + backdropB * isc + 255) >> 8);

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x] = ((backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
			}
		}

		internal override void ConnectForm (byte [] versionCache, int currentHandler, int activeTimer, byte [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// Both versionCache and optionsCount store four bytes per pixel in R, G, B, A order,
			// so pixel x starts at its offset plus x * 4, while coverage in nodeCache stays one
			// byte per pixel.
			byte backdropA, backdropR, backdropG, backdropB;

			for (var x = 0; x < activeTimer; x++)
			{
				if (nodeCache [lastWrapper + x] == 0) continue;

				var sourceR = optionsCount [sessionSet + x * 4];
				var sourceG = optionsCount [sessionSet + x * 4 + 1];
				var sourceB = optionsCount [sessionSet + x * 4 + 2];
				var sourceA = optionsCount [sessionSet + x * 4 + 3];

				if (nodeCache [lastWrapper + x] < 255)
				{
					sourceR = (byte) ((sourceR * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * nodeCache [lastWrapper + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				backdropR = versionCache [currentHandler + x * 4];
				backdropG = versionCache [currentHandler + x * 4 + 1];
				backdropB = versionCache [currentHandler + x * 4 + 2];
				backdropA = versionCache [currentHandler + x * 4 + 3];

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				backdropR = (byte) (((2 * sourceR < sourceA) ? 2 * sourceR * backdropR + sourceR * isa + backdropR * isc : ca - 2 * (backdropA - backdropR) * (sourceA - sourceR) + sourceR * isa + backdropR * isc + 255) >> 8);
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);
				backdropB = (byte) (((2 * sourceB < sourceA) ? 2 * sourceB * backdropB + sourceB * isa + backdropB * isc : ca - 2 * (backdropA - backdropB) * (sourceA - sourceB) + sourceB * isa + backdropB * isc + 255) >> 8);

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x * 4] = backdropR;
				versionCache [currentHandler + x * 4 + 1] = backdropG;
				versionCache [currentHandler + x * 4 + 2] = backdropB;
				versionCache [currentHandler + x * 4 + 3] = backdropA;
			}
		}

		internal override void ConnectForm (byte [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// Formats are mixed here: the destination is R, G, B, A byte quads while the colour in
			// optionsCount is a packed ARGB int, so source alpha comes from bits 24 to 31 but
			// backdrop alpha from byte 3 of each pixel.
			byte backdropR, backdropG, backdropB, backdropA;

			for (var x = 0; x < activeTimer; x++)
			{
				if (sessionSet [nodeCache + x] == 0) continue;

				var sourceA = (byte) (optionsCount >> 24 & 0xff);
				var sourceR = (byte) (optionsCount >> 16 & 0xff);
				var sourceG = (byte) (optionsCount >> 8 & 0xff);
				var sourceB = (byte) (optionsCount & 0xff);

				if (sessionSet [nodeCache + x] < 255)
				{
					sourceR = (byte) ((sourceR * sessionSet [nodeCache + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * sessionSet [nodeCache + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * sessionSet [nodeCache + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * sessionSet [nodeCache + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				backdropR = versionCache [currentHandler + x * 4];
				backdropG = versionCache [currentHandler + x * 4 + 1];
				backdropB = versionCache [currentHandler + x * 4 + 2];
				backdropA = versionCache [currentHandler + x * 4 + 3];

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				backdropR = (byte) (((2 * sourceR < sourceA) ? 2 * sourceR * backdropR + sourceR * isa + backdropR * isc : ca - 2 * (backdropA - backdropR) * (sourceA - sourceR) + sourceR * isa + backdropR * isc + 255) >> 8);
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);
				backdropB = (byte) (((2 * sourceB < sourceA) ? 2 * sourceB * backdropB + sourceB * isa + backdropB * isc : ca - 2 * (backdropA - backdropB) * (sourceA - sourceB) + sourceB * isa + backdropB * isc + 255) >> 8);

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x * 4] = backdropR;
				versionCache [currentHandler + x * 4 + 1] = backdropG;
				versionCache [currentHandler + x * 4 + 2] = backdropB;
				versionCache [currentHandler + x * 4 + 3] = backdropA;
			}
		}

		internal override void ReduceOutline (byte [] versionCache, int currentHandler, int activeTimer, byte [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// The destination has three bytes per pixel, R, G, B, with no alpha stored, so
			// backdrop alpha is fixed at 255: isa becomes 0 and drops the source-only term, ca
			// reduces to 255 * Sa, and no alpha is written back.
			const byte backdropA = 255;
			byte backdropR, backdropG, backdropB;

			for (var x = 0; x < activeTimer; x++)
			{
				if (nodeCache [lastWrapper + x] == 0) continue;

				var sourceR = optionsCount [sessionSet + x * 4];
				var sourceG = optionsCount [sessionSet + x * 4 + 1];
				var sourceB = optionsCount [sessionSet + x * 4 + 2];
				var sourceA = optionsCount [sessionSet + x * 4 + 3];

				if (nodeCache [lastWrapper + x] < 255)
				{
					sourceR = (byte) ((sourceR * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * nodeCache [lastWrapper + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				// Backdrop stride is 3 while source stride stays 4, so the two offsets drift apart
				// as x grows: pixel 2 reads source bytes from sessionSet + 8 but destination bytes
				// from currentHandler + 6.
				backdropR = versionCache [currentHandler + x * 3];
				backdropG = versionCache [currentHandler + x * 3 + 1];
				backdropB = versionCache [currentHandler + x * 3 + 2];

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				// With Da fixed at 255 the screen half becomes 255 * Sa - 2 * (255 - Dc) * (Sa -
				// Sc). Example: Sa = 128, Sc = 100, Dc = 50 gives 200 >= 128, then 32640 - 11480 +
				// 50 * 127 + 255 = 27765, and 27765 >> 8 = 108.
				backdropR = (byte) (((2 * sourceR < sourceA) ? 2 * sourceR * backdropR + sourceR * isa + backdropR * isc : ca - 2 * (backdropA - backdropR) * (sourceA - sourceR) + sourceR * isa + backdropR * isc + 255) >> 8);
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);
				backdropB = (byte) (((2 * sourceB < sourceA) ? 2 * sourceB * backdropB + sourceB * isa + backdropB * isc : ca - 2 * (backdropA - backdropB) * (sourceA - sourceB) + sourceB * isa + backdropB * isc + 255) >> 8);

				versionCache [currentHandler + x * 3] = backdropR;
				versionCache [currentHandler + x * 3 + 1] = backdropG;
				versionCache [currentHandler + x * 3 + 2] = backdropB;
			}
		}

		internal override void ReduceOutline (byte [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// Single-colour form of the RGB case: the colour is read as packed ARGB, and its
			// coverage-scaled alpha decides through isc how much of the backdrop survives.
			const byte backdropA = 255;
			byte backdropR, backdropG, backdropB;

			for (var x = 0; x < activeTimer; x++)
			{
				if (sessionSet [nodeCache + x] == 0) continue;

				var sourceA = (byte) (optionsCount >> 24 & 0xff);
				var sourceR = (byte) (optionsCount >> 16 & 0xff);
				var sourceG = (byte) (optionsCount >> 8 & 0xff);
				var sourceB = (byte) (optionsCount & 0xff);

				if (sessionSet [nodeCache + x] < 255)
				{
					sourceR = (byte) ((sourceR * sessionSet [nodeCache + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * sessionSet [nodeCache + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * sessionSet [nodeCache + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * sessionSet [nodeCache + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				backdropR = versionCache [currentHandler + x * 3];
				backdropG = versionCache [currentHandler + x * 3 + 1];
				backdropB = versionCache [currentHandler + x * 3 + 2];

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				backdropR = (byte) (((2 * sourceR < sourceA) ? 2 * sourceR * backdropR + sourceR * isa + backdropR * isc : ca - 2 * (backdropA - backdropR) * (sourceA - sourceR) + sourceR * isa + backdropR * isc + 255) >> 8);
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);
				backdropB = (byte) (((2 * sourceB < sourceA) ? 2 * sourceB * backdropB + sourceB * isa + backdropB * isc : ca - 2 * (backdropA - backdropB) * (sourceA - sourceB) + sourceB * isa + backdropB * isc + 255) >> 8);

				versionCache [currentHandler + x * 3] = backdropR;
				versionCache [currentHandler + x * 3 + 1] = backdropG;
				versionCache [currentHandler + x * 3 + 2] = backdropB;
			}
		}

		internal override void ShowDomain (byte [] versionCache, int currentHandler, int activeTimer, byte [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// The destination holds one byte per pixel and is treated as opaque, and optionsCount
			// holds two bytes per source pixel, a value at x * 2 followed by its alpha, so only
			// that one channel is blended.
			const byte backdropA = 255;
			byte backdropG;

			for (var x = 0; x < activeTimer; x++)
			{
				if (nodeCache [lastWrapper + x] == 0) continue;

				var sourceG = optionsCount [sessionSet + x * 2];
				var sourceA = optionsCount [sessionSet + x * 2 + 1];

				if (nodeCache [lastWrapper + x] < 255)
				{
					sourceG = (byte) ((sourceG * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * nodeCache [lastWrapper + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				backdropG = versionCache [currentHandler + x];

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				// The same hard light formula on the single channel; with isa at 0 and Da at 255,
				// only the source value, its alpha and the backdrop byte affect the result.
				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);

				versionCache [currentHandler + x] = backdropG;
			}
		}

		internal override void ShowDomain (byte [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			const byte backdropA = 255;
			byte backdropG;

			for (var x = 0; x < activeTimer; x++)
			{
				if (sessionSet [nodeCache + x] == 0) continue;

				// The colour packs alpha in bits 8 to 15 and the value in bits 0 to 7, matching
				// the value-then-alpha byte pair of the array overload; higher bits are ignored.
				var sourceA = (byte) (optionsCount >> 8 & 0xff);
				var sourceG = (byte) (optionsCount & 0xff);

				if (sessionSet [nodeCache + x] < 255)
				{
					sourceG = (byte) ((sourceG * sessionSet [nodeCache + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * sessionSet [nodeCache + x] + 255) >> 8);
				}

				if (sourceA == 0) continue;

				backdropG = versionCache [currentHandler + x];

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				var ca = sourceA * backdropA;

				backdropG = (byte) (((2 * sourceG < sourceA) ? 2 * sourceG * backdropG + sourceG * isa + backdropG * isc : ca - 2 * (backdropA - backdropG) * (sourceA - sourceG) + sourceG * isa + backdropG * isc + 255) >> 8);

				versionCache [currentHandler + x] = backdropG;
			}
		}
	}
}
