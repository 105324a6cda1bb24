/*
 * Blends a run of source pixels into destination pixels in place with the exclusion formula,
 * treating channels as premultiplied by alpha. Four ConnectForm overloads cover destinations
 * stored as packed ARGB ints or as R, G, B, A byte quads, each fed from a per-pixel source array
 * or from one packed ARGB colour. Every overload skips pixels with zero coverage, scales the
 * source by coverage, skips pixels whose scaled alpha is zero, then rewrites the three colour
 * channels and the alpha of the backdrop.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Implements `Exclusion` blend mode.
	/// </summary>
	internal class PageLoader : OutlineList
	{
		// constructor

		/// <summary>
		/// Initializes instance of `PageLoader`.
		/// </summary>
		public PageLoader ()
		{
		}

		internal override void ConnectForm (int [] versionCache, int currentHandler, int activeTimer, int [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// versionCache holds destination ARGB ints from currentHandler, optionsCount holds
			// source ARGB ints from sessionSet and nodeCache holds coverage bytes from
			// lastWrapper, one element per pixel for activeTimer pixels.
			byte backdropA, backdropR, backdropG, backdropB;

			for (var x = 0; x < activeTimer; x++)
			{
				if (nodeCache [lastWrapper + x] == 0) continue;

				var sourceA = (byte) (optionsCount [sessionSet + x] >> 24 & 0xff);
				var sourceR = (byte) (optionsCount [sessionSet + x] >> 16 & 0xff);
				var sourceG = (byte) (optionsCount [sessionSet + x] >> 8 & 0xff);
				var sourceB = (byte) (optionsCount [sessionSet + x] & 0xff);

				// Coverage m scales a channel c as (c * m + 255) >> 8; at m = 255 that returns c
				// unchanged, which is why full coverage skips this step.
				if (nodeCache [lastWrapper + x] < 255)
				{
					sourceR = (byte) ((sourceR * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * nodeCache [lastWrapper + x] + 255) >> 8);
				}

				// A scaled alpha of zero can come only from a source alpha of zero, and such a
				// pixel leaves the backdrop untouched.
				if (sourceA == 0) continue;

				backdropA = (byte) ((versionCache [currentHandler + x] >> 24) & 0xff);
				backdropR = (byte) ((versionCache [currentHandler + x] >> 16) & 0xff);
				backdropG = (byte) ((versionCache [currentHandler + x] >> 8) & 0xff);
				backdropB = (byte) (versionCache [currentHandler + x] & 0xff);

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				// Because + binds tighter than >> in C#, the whole sum is shifted. The alpha terms
				// cancel, since Sc * Da + Sc * (255 - Da) = 255 * Sc and likewise for Dc, so each
				// channel is (255 * (Sc + Dc) - 2 * Sc * Dc + 255) >> 8. Example: Sc = 200, Dc =
				// 100 gives 51000 + 25500 - 40000 + 255 = 36755, and 36755 >> 8 = 143.
				backdropR = (byte) ((sourceR * backdropA) + (backdropR * sourceA) - (2 * sourceR * backdropR) + (sourceR * isa) + (backdropR * isc) + 255 >> 8);
				backdropG = (byte) ((sourceG * backdropA) + (backdropG * sourceA) - (2 * sourceG * backdropG) + (sourceG * isa) + (backdropG * isc) + 255 >> 8);
				backdropB = (byte) ((sourceB * backdropA) + (backdropB * sourceA) - (2 * sourceB * backdropB) + (sourceB * isa) + (backdropB * isc) + 255 >> 8);

				// Alpha becomes Sa + Da - ((Sa * Da + 255) >> 8), so a half-covered source with Sa
				// = 128 over a clear backdrop leaves alpha 128.
				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				// An alpha of 128 or more makes the repacked int negative, but the bits still
				// match the ARGB layout because the channel fields do not overlap.
				versionCache [currentHandler + x] = ((backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
			}
		}

		internal override void ConnectForm (int [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// Same as the array form, with the one packed ARGB colour in optionsCount used for
			// every pixel and coverage in sessionSet from nodeCache; the colour is unpacked inside
			// the loop because coverage scaling overwrites the locals.
			byte backdropA, backdropR, backdropG, backdropB;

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

				backdropA = (byte) ((versionCache [currentHandler + x] >> 24) & 0xff);
				backdropR = (byte) ((versionCache [currentHandler + x] >> 16) & 0xff);
				backdropG = (byte) ((versionCache [currentHandler + x] >> 8) & 0xff);
				backdropB = (byte) (versionCache [currentHandler + x] & 0xff);

				var isa = (byte) (255 - backdropA);
				var isc = (byte) (255 - sourceA);

				backdropR = (byte) ((sourceR * backdropA) + (backdropR * sourceA) - (2 * sourceR * backdropR) + (sourceR * isa) + (backdropR * isc) + 255 >> 8);
				backdropG = (byte) ((sourceG * backdropA) + (backdropG * sourceA) - (2 * sourceG * backdropG) + (sourceG * isa) + (backdropG * isc) + 255 >> 8);
				backdropB = (byte) ((sourceB * backdropA) + (backdropB * sourceA) - (2 * sourceB * backdropB) + (sourceB * isa) + (backdropB * isc) + 255 >> 8);

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x] = ((backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
			}
		}

		internal override void ConnectForm (byte [] versionCache, int currentHandler, int activeTimer, byte [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// versionCache and optionsCount store four bytes per pixel in R, G, B, A order, so
			// pixel x begins at its offset plus x * 4, while coverage in nodeCache stays one byte
			// per pixel.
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

				backdropR = (byte) ((sourceR * backdropA) + (backdropR * sourceA) - (2 * sourceR * backdropR) + (sourceR * isa) + (backdropR * isc) + 255 >> 8);
				backdropG = (byte) ((sourceG * backdropA) + (backdropG * sourceA) - (2 * sourceG * backdropG) + (sourceG * isa) + (backdropG * isc) + 255 >> 8);
				backdropB = (byte) ((sourceB * backdropA) + (backdropB * sourceA) - (2 * sourceB * backdropB) + (sourceB * isa) + (backdropB * isc) + 255 >> 8);

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x * 4] = backdropR;
				versionCache [currentHandler + x * 4 + 1] = backdropG;
				versionCache [currentHandler + x * 4 + 2] = backdropB;
				versionCache [currentHandler + x * 4 + 3] = backdropA;
			}
		}

		internal override void ConnectForm (byte [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// The destination is R, G, B, A bytes and the source is one packed ARGB colour, so
			// source alpha is read from bits 24 to 31 of optionsCount but backdrop alpha from byte
			// 3 of each pixel.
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

				backdropR = (byte) ((sourceR * backdropA) + (backdropR * sourceA) - (2 * sourceR * backdropR) + (sourceR * isa) + (backdropR * isc) + 255 >> 8);
				backdropG = (byte) ((sourceG * backdropA) + (backdropG * sourceA) - (2 * sourceG * backdropG) + (sourceG * isa) + (backdropG * isc) + 255 >> 8);
				backdropB = (byte) ((sourceB * backdropA) + (backdropB * sourceA) - (2 * sourceB * backdropB) + (sourceB * isa) + (backdropB * isc) + 255 >> 8);

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x * 4] = backdropR;
				versionCache [currentHandler + x * 4 + 1] = backdropG;
				versionCache [currentHandler + x * 4 + 2] = backdropB;
				versionCache [currentHandler + x * 4 + 3] = backdropA;
			}
		}
	}
}
