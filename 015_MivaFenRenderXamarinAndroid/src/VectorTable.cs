/*
 * Blends a run of source pixels into destination pixels in place with the difference formula,
 * treating channels as premultiplied by alpha, with Math.Min from System choosing the smaller
 * cross product per channel. Four ConnectForm overloads cover packed ARGB int destinations and R,
 * G, B, A byte destinations, each fed by a per-pixel source array or by one packed ARGB colour.
 * Every overload skips zero coverage, scales the source by coverage, skips zero scaled alpha and
 * rewrites colour and alpha in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Implements `Difference` blend mode.
	/// </summary>
	internal class VectorTable : OutlineList
	{
		// constructor

		/// <summary>
		/// Initializes instance of `VectorTable`.
		/// </summary>
		public VectorTable ()
		{
		}

		internal override void ConnectForm (int [] versionCache, int currentHandler, int activeTimer, int [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// Destination ARGB ints are in versionCache from currentHandler, source ARGB ints are
			// in optionsCount from sessionSet and coverage bytes are in nodeCache from
			// lastWrapper, for activeTimer pixels.
			byte backdropA, backdropR, backdropB, backdropG;

			for (var x = 0; x < activeTimer; x++)
			{
				if (nodeCache [lastWrapper + x] == 0) continue;

				var sourceA = (byte) (optionsCount [sessionSet + x] >> 24 & 0xff);
				var sourceR = (byte) (optionsCount [sessionSet + x] >> 16 & 0xff);
				var sourceG = (byte) (optionsCount [sessionSet + x] >> 8 & 0xff);
				var sourceB = (byte) (optionsCount [sessionSet + x] & 0xff);

				// (c * m + 255) >> 8 maps alpha 255 at coverage 128 to 128; colour and alpha are
				// scaled by the same factor, so a channel that did not exceed its alpha still does
				// not after scaling.
				if (nodeCache [lastWrapper + x] < 255)
				{
					sourceR = (byte) ((sourceR * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceG = (byte) ((sourceG * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceB = (byte) ((sourceB * nodeCache [lastWrapper + x] + 255) >> 8);
					sourceA = (byte) ((sourceA * nodeCache [lastWrapper + x] + 255) >> 8);
				}

				// Only a zero source alpha reaches zero here, since (a * m + 255) >> 8 is at least
				// 1 for nonzero a and m.
				if (sourceA == 0) continue;

				backdropA = (byte) ((versionCache [currentHandler + x] >> 24) & 0xff);
				backdropR = (byte) ((versionCache [currentHandler + x] >> 16) & 0xff);
				backdropG = (byte) ((versionCache [currentHandler + x] >> 8) & 0xff);
				backdropB = (byte) (versionCache [currentHandler + x] & 0xff);

				// Each channel is Sc + Dc - 2 * min(Sc * Da, Dc * Sa) / 255, where the smaller
				// cross product is taken from the darker layer. Example, both opaque: Sc = 200
				// over Dc = 100 gives min(51000, 25500) = 25500, then (51000 + 255) >> 8 = 200,
				// and 200 + 100 - 200 = 100.
				backdropR = (byte) (sourceR + backdropR - ((2 * Math.Min (sourceR * backdropA, backdropR * sourceA) + 255) >> 8));
				backdropG = (byte) (sourceG + backdropG - ((2 * Math.Min (sourceG * backdropA, backdropG * sourceA) + 255) >> 8));
				backdropB = (byte) (sourceB + backdropB - ((2 * Math.Min (sourceB * backdropA, backdropB * sourceA) + 255) >> 8));

				// Alpha union example: Sa = 128 over Da = 128 gives 256 - ((16384 + 255) >> 8) =
				// 256 - 64 = 192.
				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x] = ((backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
			}
		}

		internal override void ConnectForm (int [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// The one packed ARGB colour in optionsCount serves every pixel, with coverage in
			// sessionSet from nodeCache; it is unpacked inside the loop because coverage scaling
			// overwrites the locals.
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

				backdropR = (byte) (sourceR + backdropR - ((2 * Math.Min (sourceR * backdropA, backdropR * sourceA) + 255) >> 8));
				backdropG = (byte) (sourceG + backdropG - ((2 * Math.Min (sourceG * backdropA, backdropG * sourceA) + 255) >> 8));
				backdropB = (byte) (sourceB + backdropB - ((2 * Math.Min (sourceB * backdropA, backdropB * sourceA) + 255) >> 8));

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x] = ((backdropA << 24) + (backdropR << 16) + (backdropG << 8) + backdropB);
			}
		}

		internal override void ConnectForm (byte [] versionCache, int currentHandler, int activeTimer, byte [] optionsCount, int sessionSet, byte [] nodeCache, int lastWrapper)
		{
			// Both versionCache and optionsCount hold four bytes per pixel in R, G, B, A order,
			// addressed as offset plus x * 4, while coverage stays one byte per pixel.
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

				backdropR = (byte) (sourceR + backdropR - ((2 * Math.Min (sourceR * backdropA, backdropR * sourceA) + 255) >> 8));
				backdropG = (byte) (sourceG + backdropG - ((2 * Math.Min (sourceG * backdropA, backdropG * sourceA) + 255) >> 8));
				backdropB = (byte) (sourceB + backdropB - ((2 * Math.Min (sourceB * backdropA, backdropB * sourceA) + 255) >> 8));

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x * 4] = backdropR;
				versionCache [currentHandler + x * 4 + 1] = backdropG;
				versionCache [currentHandler + x * 4 + 2] = backdropB;
				versionCache [currentHandler + x * 4 + 3] = backdropA;
			}
		}

		internal override void ConnectForm (byte [] versionCache, int currentHandler, int activeTimer, int optionsCount, byte [] sessionSet, int nodeCache)
		{
			// With a byte destination and a packed ARGB colour, source alpha comes from bits 24 to
			// 31 of optionsCount but backdrop alpha from byte 3 of each destination pixel.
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

				backdropR = (byte) (sourceR + backdropR - ((2 * Math.Min (sourceR * backdropA, backdropR * sourceA) + 255) >> 8));
				backdropG = (byte) (sourceG + backdropG - ((2 * Math.Min (sourceG * backdropA, backdropG * sourceA) + 255) >> 8));
				backdropB = (byte) (sourceB + backdropB - ((2 * Math.Min (sourceB * backdropA, backdropB * sourceA) + 255) >> 8));

				backdropA = (byte) (sourceA + backdropA - ((sourceA * backdropA + 255) >> 8));//alpha

				versionCache [currentHandler + x * 4] = backdropR;
				versionCache [currentHandler + x * 4 + 1] = backdropG;
				versionCache [currentHandler + x * 4 + 2] = backdropB;
				versionCache [currentHandler + x * 4 + 3] = backdropA;
			}
		}
	}
}
