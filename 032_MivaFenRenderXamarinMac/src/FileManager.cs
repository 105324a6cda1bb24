/*
 * Composites source pixels onto destination buffers in place with a multiply-style rule: the
 * product of the premultiplied source and destination colours, plus each side's share left
 * uncovered by the other's alpha. Each method walks optionsSet pixels, skips any with coverage 0,
 * scales source alpha by coverage below 255 and skips pixels whose alpha rounds to 0. The
 * overloads cover packed ARGB ints, 4-byte RGBA, opaque 3-byte RGB, opaque 1-byte grey and 2-byte
 * grey-alpha, each with a per-pixel source form and a single-colour form. Blended colour is stored
 * without being divided back by the new alpha.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds no state; every method touches only the arrays and offsets it is handed.
	/// </summary>
	class FileManager : SelectionProvider
	{
		public FileManager()
		{
		}

		/// <summary>
		/// Per-pixel form on packed ints, with alpha in bits 24–31 then red, green and blue for
		/// both source and destination; coverage is one byte per pixel starting at node.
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
				if (variableCollection[node + i] != 0)
				{
					// The & 0xff drops the sign bits that >> copies in for alpha bytes of 128 and
					// above.
					sA = (byte)((versionHeader[logPosition + i] >> 24) & 0xff);
					sR = (byte)((versionHeader[logPosition + i] >> 16) & 0xff);
					sG = (byte)((versionHeader[logPosition + i] >> 8) & 0xff);
					sB = (byte)(versionHeader[logPosition + i] & 0xff);

					// Scales alpha by coverage: sA 255 at coverage 64 gives (16320+255)>>8 = 64;
					// coverage 255 skips this step.
					if (variableCollection[node + i] < 255)
					{
						sA = (byte)((sA * variableCollection[node + i] + 255) >> 8);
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

						// A destination with alpha takes part in the multiply, while a fully
						// transparent one is handled by the else branch.
						if (dA != 0)
						{
							tmpR = (byte)((dR * dA + 255) >> 8);
							tmpG = (byte)((dG * dA + 255) >> 8);
							tmpB = (byte)((dB * dA + 255) >> 8);
							var sourceBlendAlpha = (byte)(255 - sA);
							var targetBlendAlpha = (byte)(255 - dA);
							// For example, an opaque destination 128 under an opaque source 128
							// gives pR 128 and tmpR 128 with both uncovered shares 0, so
							// (16384+255)>>8 = 64: the product darkens.
							dR = (byte)(((pR * tmpR) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
							dG = (byte)(((pG * tmpG) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
							dB = (byte)(((pB * tmpB) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
							// Union alpha, a + b − a·b/255, stored next to the blended colour.
							dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						}
						else
						{
							// Onto a fully transparent pixel, the source colour is copied
							// unpremultiplied with its coverage-scaled alpha instead of being
							// multiplied by empty colour.
							dR = sR;
							dG = sG;
							dB = sB;
							dA = sA;
						}

						// Repacked in the ARGB bit layout it was read from.
						managerMap[logCache + i] = (dA << 24) | (dR << 16) | (dG << 8) | dB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour form: versionHeader is one packed ARGB colour and
		/// logPosition[variableCollection+i] is the coverage of pixel i.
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

			// The colour is constant across pixels, so it is unpacked once.
			sR = (byte)((versionHeader >> 16) & 0xff);
			sG = (byte)((versionHeader >> 8) & 0xff);
			sB = (byte)(versionHeader & 0xff);

			for (int i = 0; i < optionsSet; i++)
			{
				if (logPosition[variableCollection + i] != 0)
				{
					// Alpha is reloaded each pixel because coverage scaling overwrites sA.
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

						if (dA != 0)
						{
							tmpR = (byte)((dR * dA + 255) >> 8);
							tmpG = (byte)((dG * dA + 255) >> 8);
							tmpB = (byte)((dB * dA + 255) >> 8);
							var sourceBlendAlpha = (byte)(255 - sA);
							var targetBlendAlpha = (byte)(255 - dA);
							dR = (byte)(((pR * tmpR) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
							dG = (byte)(((pG * tmpG) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
							dB = (byte)(((pB * tmpB) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
							dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						}
						else
						{
							dR = sR;
							dG = sG;
							dB = sB;
							dA = sA;
						}

						managerMap[logCache + i] = (dA << 24) | (dR << 16) | (dG << 8) | dB;
					}
				}
			}
		}

		/// <summary>
		/// Byte form with 4 bytes per pixel in R, G, B, A order on both sides, so pixel i starts at
		/// offset + 4·i.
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
						dA = managerMap[logCache + (4 * i) + 3];

						// A zero destination alpha falls to the straight copy below; otherwise the
						// destination is premultiplied and multiplied with the source.
						if (dA != 0)
						{
							tmpR = (byte)((dR * dA + 255) >> 8);
							tmpG = (byte)((dG * dA + 255) >> 8);
							tmpB = (byte)((dB * dA + 255) >> 8);
							var sourceBlendAlpha = (byte)(255 - sA);
							var targetBlendAlpha = (byte)(255 - dA);
							dR = (byte)(((pR * tmpR) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
							dG = (byte)(((pG * tmpG) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
							dB = (byte)(((pB * tmpB) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
							dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						}
						else
						{
							dR = sR;
							dG = sG;
							dB = sB;
							dA = sA;
						}

						// All four bytes are rewritten, including alpha.
						managerMap[logCache + (4 * i)] = dR;
						managerMap[logCache + (4 * i) + 1] = dG;
						managerMap[logCache + (4 * i) + 2] = dB;
						managerMap[logCache + (4 * i) + 3] = dA;
					}
				}
			}
		}

		/// <summary>
		/// A single packed ARGB int colour onto 4-byte RGBA pixels, so source and destination
		/// channel orders differ.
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

						if (dA != 0)
						{
							tmpR = (byte)((dR * dA + 255) >> 8);
							tmpG = (byte)((dG * dA + 255) >> 8);
							tmpB = (byte)((dB * dA + 255) >> 8);
							var sourceBlendAlpha = (byte)(255 - sA);
							var targetBlendAlpha = (byte)(255 - dA);
							dR = (byte)(((pR * tmpR) + (pR * targetBlendAlpha) + (tmpR * sourceBlendAlpha) + 255) >> 8);
							dG = (byte)(((pG * tmpG) + (pG * targetBlendAlpha) + (tmpG * sourceBlendAlpha) + 255) >> 8);
							dB = (byte)(((pB * tmpB) + (pB * targetBlendAlpha) + (tmpB * sourceBlendAlpha) + 255) >> 8);
							dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));
						}
						else
						{
							dR = sR;
							dG = sG;
							dB = sB;
							dA = sA;
						}

						managerMap[logCache + (4 * i)] = dR;
						managerMap[logCache + (4 * i) + 1] = dG;
						managerMap[logCache + (4 * i) + 2] = dB;
						managerMap[logCache + (4 * i) + 3] = dA;
					}
				}
			}
		}

		/// <summary>
		/// The 3-byte RGB destination has no alpha and is treated as opaque; source pixels are 4
		/// bytes apart and destination pixels 3.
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
			// With dA fixed at 255, targetBlendAlpha is 0, so the pR·targetBlendAlpha term drops
			// out and the destination colour is used as read, without premultiplying.
			byte dA = 255;
			byte srcR;
			byte srcG;
			byte srcB;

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

						dR = managerMap[logCache + (3 * i)];
						dG = managerMap[logCache + (3 * i) + 1];
						dB = managerMap[logCache + (3 * i) + 2];
						srcR = dR;
						srcG = dG;
						srcB = dB;
						var sourceBlendAlpha = (byte)(255 - sA);
						var targetBlendAlpha = (byte)(255 - dA);
						// For example, an opaque white source leaves a destination of 128
						// unchanged, since (255·128+255)>>8 = 128, while an opaque mid-grey 128
						// halves it to 64.
						dR = (byte)(((pR * srcR) + (pR * targetBlendAlpha) + (srcR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)(((pG * srcG) + (pG * targetBlendAlpha) + (srcG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)(((pB * srcB) + (pB * targetBlendAlpha) + (srcB * sourceBlendAlpha) + 255) >> 8);

						managerMap[logCache + (3 * i)] = dR;
						managerMap[logCache + (3 * i) + 1] = dG;
						managerMap[logCache + (3 * i) + 2] = dB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour counterpart onto opaque 3-byte RGB pixels.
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
			byte srcR;
			byte srcG;
			byte srcB;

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
						srcR = dR;
						srcG = dG;
						srcB = dB;
						var sourceBlendAlpha = (byte)(255 - sA);
						var targetBlendAlpha = (byte)(255 - dA);
						dR = (byte)(((pR * srcR) + (pR * targetBlendAlpha) + (srcR * sourceBlendAlpha) + 255) >> 8);
						dG = (byte)(((pG * srcG) + (pG * targetBlendAlpha) + (srcG * sourceBlendAlpha) + 255) >> 8);
						dB = (byte)(((pB * srcB) + (pB * targetBlendAlpha) + (srcB * sourceBlendAlpha) + 255) >> 8);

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
			byte src;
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
						src = dC;
						var sourceBlendAlpha = (byte)(255 - sA);
						var targetBlendAlpha = (byte)(255 - dA);
						// For example, source grey 128 at alpha 255 over grey 200 gives
						// (128·200+255)>>8 = 100.
						dC = (byte)(((pC * src) + (pC * targetBlendAlpha) + (src * sourceBlendAlpha) + 255) >> 8);
						managerMap[logCache + i] = dC;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour grey: the low byte of versionHeader is the grey level and bits 8–15 are
		/// its alpha.
		/// </summary>
		internal override void FindView(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte src;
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
						src = dC;
						var sourceBlendAlpha = (byte)(255 - sA);
						var targetBlendAlpha = (byte)(255 - dA);
						dC = (byte)(((pC * src) + (pC * targetBlendAlpha) + (src * sourceBlendAlpha) + 255) >> 8);
						managerMap[logCache + i] = dC;
					}
				}
			}
		}

		/// <summary>
		/// Grey-with-alpha destination. The stored value is premultiplied by dA before blending,
		/// and there is no zero-alpha branch, unlike the RGB methods.
		/// </summary>
		internal override void DeployCommand(byte[] managerMap, int logCache, int optionsSet, byte[] versionHeader, int logPosition, byte[] variableCollection, int node)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte dA;
			byte src;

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
						// Source and destination both use 2 bytes per pixel, grey then alpha.
						dC = managerMap[logCache + (2 * i)];
						dA = managerMap[logCache + (2 * i) + 1];
						src = (byte)((dC * dA + 255) >> 8);
						var sourceBlendAlpha = (byte)(255 - sA);
						var targetBlendAlpha = (byte)(255 - dA);
						// For example, an opaque destination grey 128 under opaque source 128
						// gives src 128, and the product (16384+255)>>8 = 64.
						dC = (byte)(((pC * src) + (pC * targetBlendAlpha) + (src * sourceBlendAlpha) + 255) >> 8);
						// Union alpha is stored; the blended grey is written as computed, without
						// being divided by it.
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));

						managerMap[logCache + (2 * i)] = dC;
						managerMap[logCache + (2 * i) + 1] = dA;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour grey-alpha: the low byte is grey and bits 8–15 are alpha, onto 2-byte
		/// destination pixels.
		/// </summary>
		internal override void DeployCommand(byte[] managerMap, int logCache, int optionsSet, int versionHeader, byte[] logPosition, int variableCollection)
		{
			byte sC;
			byte sA;
			byte pC;
			byte dC;
			byte dA;
			byte src;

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
						src = (byte)((dC * dA + 255) >> 8);
						var sourceBlendAlpha = (byte)(255 - sA);
						var targetBlendAlpha = (byte)(255 - dA);
						dC = (byte)(((pC * src) + (pC * targetBlendAlpha) + (src * sourceBlendAlpha) + 255) >> 8);
						dA = (byte)((sA + dA) - ((sA * dA + 255) >> 8));

						managerMap[logCache + (2 * i)] = dC;
						managerMap[logCache + (2 * i) + 1] = dA;
					}
				}
			}
		}
	}
}
