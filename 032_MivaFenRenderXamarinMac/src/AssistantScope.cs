/*
 * Composites source pixels onto a destination buffer in place, keeping per channel the lighter of
 * the two premultiplied colours. Each method walks optionsSet pixels, skips any whose coverage
 * byte is 0, scales source alpha by coverage below 255, premultiplies the source, blends it and
 * writes the result back. The overloads differ in pixel layout: packed ARGB ints, 4-byte RGBA,
 * 3-byte RGB treated as opaque, 1-byte grey treated as opaque, and 2-byte grey-alpha. Each layout
 * has a per-pixel source form and a single-colour form driven by a coverage mask. Only
 * destinations that carry alpha get a new alpha stored and their colour divided back by it.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no state: every method works only on the arrays and offsets passed in, so one instance
	/// can serve any number of calls.
	/// </summary>
	class AssistantScope : SelectionProvider
	{
		public AssistantScope()
		{
		}

		/// <summary>
		/// Per-pixel form on packed ints: managerMap[logCache+i] and versionHeader[logPosition+i]
		/// keep alpha in bits 24–31, then red, green and blue, and variableCollection[node+i] is
		/// the coverage of pixel i. Each array must hold optionsSet entries past its offset, or
		/// indexing throws partway through with earlier pixels already written.
		/// </summary>
		internal override void AddClient(int[] managerMap, int logCache, int optionsSet, int[] versionHeader, int logPosition, byte[] variableCollection, int node)
		{
			byte sR;
			byte sG;
			byte sB;
			byte sA;
			byte pR;
			byte pG;
			byte pB;
			byte dR;
			byte dG;
			byte dB;
			byte dA;
			byte tmpR;
			byte tmpG;
			byte tmpB;

			for (int i = 0; i < optionsSet; i++)
			{
				// Coverage 0 leaves the destination pixel untouched, and the source is not even
				// read.
				if (variableCollection[node + i] != 0)
				{
					// The & 0xff drops the sign bits that >> copies in when the alpha byte is 128
					// or more.
					sA = (byte)((versionHeader[logPosition + i] >> 24) & 0xff);
					sR = (byte)((versionHeader[logPosition + i] >> 16) & 0xff);
					sG = (byte)((versionHeader[logPosition + i] >> 8) & 0xff);
					sB = (byte)(versionHeader[logPosition + i] & 0xff);

					// (a*m+255)>>8 stands in for a*m/255 and keeps 0 and 255 exact; for example sA
					// 200 under coverage 128 gives (25600+255)>>8 = 100.
					if (variableCollection[node + i] < 255)
					{
						sA = (byte)((sA * variableCollection[node + i] + 255) >> 8);
					}

					// An alpha that rounds to 0 adds nothing, so the pixel is left as it is.
					if (sA != 0)
					{
						// Premultiply the source: sR 200 at sA 128 gives pR 100.
						pR = (byte)((sR * sA + 255) >> 8);
						pG = (byte)((sG * sA + 255) >> 8);
						pB = (byte)((sB * sA + 255) >> 8);

						dA = (byte)((managerMap[logCache + i] >> 24) & 0xff);
						dR = (byte)((managerMap[logCache + i] >> 16) & 0xff);
						dG = (byte)((managerMap[logCache + i] >> 8) & 0xff);
						dB = (byte)(managerMap[logCache + i] & 0xff);

						// The destination is stored as straight colour, so it is premultiplied by
						// its own alpha before the blend.
						tmpR = (byte)((dR * dA + 255) >> 8);
						tmpG = (byte)((dG * dA + 255) >> 8);
						tmpB = (byte)((dB * dA + 255) >> 8);

						// The share of each side that the other side's alpha leaves uncovered.
						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						// Per channel, this takes the larger of source-times-destination-alpha and
						// destination-times-source-alpha, then adds each side's uncovered share.
						// For example, an opaque destination 100 under source 200 at alpha 128
						// gives pR 100 and tmpR 100, then max(25500, 12800) + 0 + 100·127 = 38200,
						// and (38200+255)>>8 = 150.
						dR = (byte)((Math.Max(pR * dA, tmpR * sA) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)((Math.Max(pG * dA, tmpG * sA) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)((Math.Max(pB * dA, tmpB * sA) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
						// Union of the two alphas, a + b − a·b/255. It is never below max(sA, dA),
						// so with sA nonzero the divisions below cannot hit 0; 255 over 255 stays
						// 255.
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));

						// The stored colour is divided back by the new alpha, so it is read as
						// straight colour on the next blend.
						dR = (byte)Math.Min(255, (dR * 255 + dA / 2) / dA);
						// This rounds to nearest: premultiplied 64 at new alpha 128 becomes
						// (16320+64)/128 = 128. Math.Min caps any rounding overshoot at a byte.
						dG = (byte)Math.Min(255, (dG * 255 + dA / 2) / dA);
						dB = (byte)Math.Min(255, (dB * 255 + dA / 2) / dA);
						// Repacked in the same ARGB bit layout the pixel was read from.
						managerMap[logCache + i] = (dA << 24) | (dR << 16) | (dG << 8) | dB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form: versionHeader is one packed ARGB colour,
		/// logPosition[variableCollection+i] is the coverage of pixel i, and managerMap is laid out
		/// as in the per-pixel int overload.
		/// </summary>
		internal override void AddClient(int[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sR;
			byte sG;
			byte sB;
			byte sA;
			byte pR;
			byte pG;
			byte pB;
			byte dR;
			byte dG;
			byte dB;
			byte dA;
			byte tmpR;
			byte tmpG;
			byte tmpB;

			// The colour channels do not change across pixels, so they are unpacked once, before
			// the loop.
			sR = (byte)((versionHeader >> 16) & 0xff);
			sG = (byte)((versionHeader >> 8) & 0xff);
			sB = (byte)(versionHeader & 0xff);

			for (int i = 0; i < optionsSet; i++)
			{
				if (logPosition[variableCollection + i] != 0)
				{
					// Alpha is reloaded for each pixel because the coverage scaling below
					// overwrites sA.
					sA = (byte)((versionHeader >> 24) & 0xff);

					if (logPosition[variableCollection + i] < 255)
					{
						sA = (byte)((sA * logPosition[variableCollection + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pR = (byte)((sR * sA + 255) >> 8);
						pG = (byte)((sG * sA + 255) >> 8);
						pB = (byte)((sB * sA + 255) >> 8);

						dA = (byte)((managerMap[logCache + i] >> 24) & 0xff);
						dR = (byte)((managerMap[logCache + i] >> 16) & 0xff);
						dG = (byte)((managerMap[logCache + i] >> 8) & 0xff);
						dB = (byte)(managerMap[logCache + i] & 0xff);

						tmpR = (byte)((dR * dA + 255) >> 8);
						tmpG = (byte)((dG * dA + 255) >> 8);
						tmpB = (byte)((dB * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dR = (byte)((Math.Max(pR * dA, tmpR * sA) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)((Math.Max(pG * dA, tmpG * sA) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)((Math.Max(pB * dA, tmpB * sA) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						dR = (byte)Math.Min(255, (dR * 255 + dA / 2) / dA);
						dG = (byte)Math.Min(255, (dG * 255 + dA / 2) / dA);
						dB = (byte)Math.Min(255, (dB * 255 + dA / 2) / dA);

						managerMap[logCache + i] = (dA << 24) | (dR << 16) | (dG << 8) | dB;
					}
				}
			}
		}

		/// <summary>
		/// Byte form: source and destination both use 4 bytes per pixel in R, G, B, A order, so
		/// pixel i starts at offset + 4·i, while coverage stays one byte per pixel.
		/// </summary>
		internal override void AddClient(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
		{
			byte sR;
			byte sG;
			byte sB;
			byte sA;
			byte pR;
			byte pG;
			byte pB;
			byte dR;
			byte dG;
			byte dB;
			byte dA;
			byte tmpR;
			byte tmpG;
			byte tmpB;

			for (int i = 0; i < optionsSet; i++)
			{
				if (variableCollection[node + i] != 0)
				{
					sR = versionHeader[logPosition + (4 * i)];
					sG = versionHeader[logPosition + (4 * i) + 1];
					sB = versionHeader[logPosition + (4 * i) + 2];
					sA = versionHeader[logPosition + (4 * i) + 3];

					if (variableCollection[node + i] < 255)
					{
						sA = (byte)((sA * variableCollection[node + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pR = (byte)((sR * sA + 255) >> 8);
						pG = (byte)((sG * sA + 255) >> 8);
						pB = (byte)((sB * sA + 255) >> 8);

						dR = managerMap[logCache + (4 * i)];
						dG = managerMap[logCache + (4 * i) + 1];
						dB = managerMap[logCache + (4 * i) + 2];
						// Destination alpha is the fourth byte of the pixel and is blended like
						// the packed form.
						dA = managerMap[logCache + (4 * i) + 3];

						tmpR = (byte)((dR * dA + 255) >> 8);
						tmpG = (byte)((dG * dA + 255) >> 8);
						tmpB = (byte)((dB * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dR = (byte)((Math.Max(pR * dA, tmpR * sA) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)((Math.Max(pG * dA, tmpG * sA) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)((Math.Max(pB * dA, tmpB * sA) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						dR = (byte)Math.Min(255, (dR * 255 + dA / 2) / dA);
						dG = (byte)Math.Min(255, (dG * 255 + dA / 2) / dA);
						dB = (byte)Math.Min(255, (dB * 255 + dA / 2) / dA);

						// All four bytes are rewritten, alpha included.
						managerMap[logCache + (4 * i)] = dR;
						managerMap[logCache + (4 * i) + 1] = dG;
						managerMap[logCache + (4 * i) + 2] = dB;
						managerMap[logCache + (4 * i) + 3] = dA;
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB int colour onto a 4-byte RGBA destination, so the source and
		/// destination channel orders differ.
		/// </summary>
		internal override void AddClient(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sR;
			byte sG;
			byte sB;
			byte sA;
			byte pR;
			byte pG;
			byte pB;
			byte dR;
			byte dG;
			byte dB;
			byte dA;
			byte tmpR;
			byte tmpG;
			byte tmpB;

			sR = (byte)((versionHeader >> 16) & 0xff);
			sG = (byte)((versionHeader >> 8) & 0xff);
			sB = (byte)(versionHeader & 0xff);

			for (int i = 0; i < optionsSet; i++)
			{
				if (logPosition[variableCollection + i] != 0)
				{
					// Reloaded each pixel because coverage scaling overwrites sA.
					sA = (byte)((versionHeader >> 24) & 0xff);

					if (logPosition[variableCollection + i] < 255)
					{
						sA = (byte)((sA * logPosition[variableCollection + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pR = (byte)((sR * sA + 255) >> 8);
						pG = (byte)((sG * sA + 255) >> 8);
						pB = (byte)((sB * sA + 255) >> 8);

						dR = managerMap[logCache + (4 * i)];
						dG = managerMap[logCache + (4 * i) + 1];
						dB = managerMap[logCache + (4 * i) + 2];
						dA = managerMap[logCache + (4 * i) + 3];

						tmpR = (byte)((dR * dA + 255) >> 8);
						tmpG = (byte)((dG * dA + 255) >> 8);
						tmpB = (byte)((dB * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dR = (byte)((Math.Max(pR * dA, tmpR * sA) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)((Math.Max(pG * dA, tmpG * sA) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)((Math.Max(pB * dA, tmpB * sA) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						dR = (byte)Math.Min(255, (dR * 255 + dA / 2) / dA);
						dG = (byte)Math.Min(255, (dG * 255 + dA / 2) / dA);
						dB = (byte)Math.Min(255, (dB * 255 + dA / 2) / dA);

						managerMap[logCache + (4 * i)] = dR;
						managerMap[logCache + (4 * i) + 1] = dG;
						managerMap[logCache + (4 * i) + 2] = dB;
						managerMap[logCache + (4 * i) + 3] = dA;
					}
				}
			}
		}

		/// <summary>
		/// The 3-byte RGB destination has no alpha and is treated as opaque through the fixed dA of
		/// 255. No new alpha is computed or stored, and nothing is divided back.
		/// </summary>
		internal override void PublishDatabase(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
		{
			byte sR;
			byte sG;
			byte sB;
			byte sA;
			byte pR;
			byte pG;
			byte pB;
			byte dR;
			byte dG;
			byte dB;
			// With dA at 255, targetBlendAlpha is 0 and tmpR equals dR, because (d·255+255)>>8
			// returns d for every byte. The blend therefore reduces to max(pR·255, dR·sA) +
			// dR·(255−sA), shifted down by 8.
			byte dA = 255;
			byte tmpR;
			byte tmpG;
			byte tmpB;

			for (int i = 0; i < optionsSet; i++)
			{
				if (variableCollection[node + i] != 0)
				{
					sR = versionHeader[logPosition + (4 * i)];
					sG = versionHeader[logPosition + (4 * i) + 1];
					sB = versionHeader[logPosition + (4 * i) + 2];
					sA = versionHeader[logPosition + (4 * i) + 3];

					if (variableCollection[node + i] < 255)
					{
						sA = (byte)((sA * variableCollection[node + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pR = (byte)((sR * sA + 255) >> 8);
						pG = (byte)((sG * sA + 255) >> 8);
						pB = (byte)((sB * sA + 255) >> 8);

						// Destination pixels are 3 bytes apart, while source pixels are 4 bytes
						// apart.
						dR = managerMap[logCache + (3 * i)];
						dG = managerMap[logCache + (3 * i) + 1];
						dB = managerMap[logCache + (3 * i) + 2];

						tmpR = (byte)((dR * dA + 255) >> 8);
						tmpG = (byte)((dG * dA + 255) >> 8);
						tmpB = (byte)((dB * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dR = (byte)((Math.Max(pR * dA, tmpR * sA) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)((Math.Max(pG * dA, tmpG * sA) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)((Math.Max(pB * dA, tmpB * sA) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);

						managerMap[logCache + (3 * i)] = dR;
						managerMap[logCache + (3 * i) + 1] = dG;
						managerMap[logCache + (3 * i) + 2] = dB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour counterpart onto the opaque 3-byte RGB destination.
		/// </summary>
		internal override void PublishDatabase(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sR;
			byte sG;
			byte sB;
			byte sA;
			byte pR;
			byte pG;
			byte pB;
			byte dR;
			byte dG;
			byte dB;
			byte dA = 255;
			byte tmpR;
			byte tmpG;
			byte tmpB;

			sR = (byte)((versionHeader >> 16) & 0xff);
			sG = (byte)((versionHeader >> 8) & 0xff);
			sB = (byte)(versionHeader & 0xff);

			for (int i = 0; i < optionsSet; i++)
			{
				if (logPosition[variableCollection + i] != 0)
				{
					// Reloaded each pixel because coverage scaling overwrites sA.
					sA = (byte)((versionHeader >> 24) & 0xff);

					if (logPosition[variableCollection + i] < 255)
					{
						sA = (byte)((sA * logPosition[variableCollection + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pR = (byte)((sR * sA + 255) >> 8);
						pG = (byte)((sG * sA + 255) >> 8);
						pB = (byte)((sB * sA + 255) >> 8);

						dR = managerMap[logCache + (3 * i)];
						dG = managerMap[logCache + (3 * i) + 1];
						dB = managerMap[logCache + (3 * i) + 2];

						tmpR = (byte)((dR * dA + 255) >> 8);
						tmpG = (byte)((dG * dA + 255) >> 8);
						tmpB = (byte)((dB * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dR = (byte)((Math.Max(pR * dA, tmpR * sA) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)((Math.Max(pG * dA, tmpG * sA) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)((Math.Max(pB * dA, tmpB * sA) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);

						managerMap[logCache + (3 * i)] = dR;
						managerMap[logCache + (3 * i) + 1] = dG;
						managerMap[logCache + (3 * i) + 2] = dB;
					}
				}
			}
		}

		/// <summary>
		/// Grey destination of one byte per pixel, treated as opaque; the source has 2 bytes per
		/// pixel, grey then alpha.
		/// </summary>
		internal override void FindView(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte tmpC;
			byte dA = 255;

			for (int i = 0; i < optionsSet; i++)
			{
				if (variableCollection[node + i] != 0)
				{
					sC = versionHeader[logPosition + (2 * i)];
					sA = versionHeader[logPosition + (2 * i) + 1];

					if (variableCollection[node + i] < 255)
					{
						sA = (byte)((sA * variableCollection[node + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pC = (byte)((sC * sA + 255) >> 8);

						dC = managerMap[logCache + i];
						tmpC = (byte)((dC * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						// For example, opaque grey 100 under source grey 200 at alpha 255 gives
						// max(51000, 25500) + 0 + 0 = 51000, and (51000+255)>>8 = 200.
						dC = (byte)((Math.Max(pC * dA, tmpC * sA) + (pC * targetBlendAlpha) + (tmpC * sourceBlendAlpha) + 255) >> 8);

						managerMap[logCache + i] = dC;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour grey: the low byte of versionHeader is the grey level and bits 8–15 are
		/// its alpha; the higher bits are never read.
		/// </summary>
		internal override void FindView(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte tmpC;
			byte dA = 255;

			sC = (byte)(versionHeader & 0xff);

			for (int i = 0; i < optionsSet; i++)
			{
				if (logPosition[variableCollection + i] != 0)
				{
					// Reloaded each pixel because coverage scaling overwrites sA.
					sA = (byte)((versionHeader >> 8) & 0xff);

					if (logPosition[variableCollection + i] < 255)
					{
						sA = (byte)((sA * logPosition[variableCollection + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pC = (byte)((sC * sA + 255) >> 8);

						dC = managerMap[logCache + i];
						tmpC = (byte)((dC * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dC = (byte)((Math.Max(pC * dA, tmpC * sA) + (pC * targetBlendAlpha) + (tmpC * sourceBlendAlpha) + 255) >> 8);

						managerMap[logCache + i] = dC;
					}
				}
			}
		}

		/// <summary>
		/// Grey-alpha destination with 2 bytes per pixel like the source. Its colour is
		/// premultiplied by its own alpha, and a new alpha is stored alongside the blended grey.
		/// </summary>
		internal override void DeployCommand(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte dA;
			byte tmpC;

			for (int i = 0; i < optionsSet; i++)
			{
				if (variableCollection[node + i] != 0)
				{
					sC = versionHeader[logPosition + (2 * i)];
					sA = versionHeader[logPosition + (2 * i) + 1];

					if (variableCollection[node + i] < 255)
					{
						sA = (byte)((sA * variableCollection[node + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pC = (byte)((sC * sA + 255) >> 8);

						dC = managerMap[logCache + (2 * i)];
						dA = managerMap[logCache + (2 * i) + 1];
						tmpC = (byte)((dC * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dC = (byte)((Math.Max(pC * dA, tmpC * sA) + (pC * targetBlendAlpha) + (tmpC * sourceBlendAlpha) + 255) >> 8);
						// The new alpha is at least sA, which is nonzero here, so the next
						// division cannot be by 0.
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						// For example, premultiplied grey 64 at new alpha 128 becomes
						// (16320+64)/128 = 128.
						dC = (byte)Math.Min(255, (dC * 255 + dA / 2) / dA);

						managerMap[logCache + (2 * i)] = dC;
						managerMap[logCache + (2 * i) + 1] = dA;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour grey-alpha: the low byte is grey and bits 8–15 are alpha, painted onto
		/// 2-byte destination pixels.
		/// </summary>
		internal override void DeployCommand(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte dA;
			byte tmpC;

			sC = (byte)(versionHeader & 0xff);

			for (int i = 0; i < optionsSet; i++)
			{
				if (logPosition[variableCollection + i] != 0)
				{
					// Reloaded each pixel because coverage scaling overwrites sA.
					sA = (byte)((versionHeader >> 8) & 0xff);

					if (logPosition[variableCollection + i] < 255)
					{
						sA = (byte)((sA * logPosition[variableCollection + i] + 255) >> 8);
					}

					if (sA != 0)
					{
						pC = (byte)((sC * sA + 255) >> 8);

						dC = managerMap[logCache + (2 * i)];
						dA = managerMap[logCache + (2 * i) + 1];
						tmpC = (byte)((dC * dA + 255) >> 8);

						var targetBlendAlpha = (byte)(255 - dA);
						var sourceBlendAlpha = (byte)(255 - sA);
						dC = (byte)((Math.Max(pC * dA, tmpC * sA) + (pC * targetBlendAlpha) + (tmpC * sourceBlendAlpha) + 255) >> 8);
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						dC = (byte)Math.Min(255, (dC * 255 + dA / 2) / dA);

						managerMap[logCache + (2 * i)] = dC;
						managerMap[logCache + (2 * i) + 1] = dA;
					}
				}
			}
		}
	}
}
