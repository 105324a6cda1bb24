/*
 * Blends pixels with the difference formula S + D − 2·min(S·Da, D·Sa), keeping channels in 0–255
 * and dividing products by 256 after adding 255. It overrides only the four InsertAssistant
 * variants, for packed ARGB int and 4-byte RGBA destinations, each fed by a source array or a
 * single packed color. Its other entry points fall through to TemplateInvoker, where all but one
 * throw NotSupportedException. Coverage first scales all four source components, and a pixel whose
 * scaled alpha is zero is skipped. The result alpha is Sa + Da − Sa·Da.
 */
using System;

namespace SeldaZo
{
	internal class PackageScope : TemplateInvoker
	{
		public PackageScope()
		{
		}

		/// <summary>
		/// Source and destination are packed ARGB ints indexed one per pixel. Coverage is read from
		/// rootValues at outputLength + i.
		/// </summary>
		internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			int i;
			byte alpha, r, g, b, flatAlpha, flatR, flatG, flatB;
			for (i = 0; i < versionList; i++)
			{
				if (rootValues[outputLength + i] == 0)
					continue;
				alpha = (byte)((lockAvailable[lockInstance + i] >> 24) & 0xFF);
				r = (byte)((lockAvailable[lockInstance + i] >> 16) & 0xFF);
				g = (byte)((lockAvailable[lockInstance + i] >> 8) & 0xFF);
				b = (byte)(lockAvailable[lockInstance + i] & 0xFF);
				// Coverage below 255 scales color and alpha together with the rounded-up product,
				// so the scaled color stays proportional to its alpha. Full coverage leaves the
				// source untouched.
				if (rootValues[outputLength + i] < 255)
				{
					r = (byte)((r * rootValues[outputLength + i] + 0xFF) >> 8);
					g = (byte)((g * rootValues[outputLength + i] + 0xFF) >> 8);
					b = (byte)((b * rootValues[outputLength + i] + 0xFF) >> 8);
					alpha = (byte)((alpha * rootValues[outputLength + i] + 0xFF) >> 8);
				}
				if (alpha == 0)
					continue;
				flatAlpha = (byte)((previousName[nextLog + i] >> 24) & 0xFF);
				flatR = (byte)((previousName[nextLog + i] >> 16) & 0xFF);
				flatG = (byte)((previousName[nextLog + i] >> 8) & 0xFF);
				flatB = (byte)(previousName[nextLog + i] & 0xFF);
				// Example with both alphas at 255: source red 200 and destination 50 give
				// min(51000, 12750) = 12750, then (25500 + 255) >> 8 = 100, and 200 + 50 − 100 =
				// 150, the absolute difference. Over a transparent destination with zero color,
				// the min term is 0 and the source passes through unchanged.
				flatR = (byte)(r + flatR - ((2 * (int)Math.Min(r * flatAlpha, flatR * alpha) + 255) >> 8));
				flatG = (byte)(g + flatG - ((2 * (int)Math.Min(g * flatAlpha, flatG * alpha) + 255) >> 8));
				flatB = (byte)(b + flatB - ((2 * (int)Math.Min(b * flatAlpha, flatB * alpha) + 255) >> 8));
				// Alpha is the union Sa + Da − Sa·Da: 255 over 255 gives 255 + 255 − 255 = 255,
				// and 128 over 0 stays 128.
				flatAlpha = (byte)(alpha + flatAlpha - (((int)(alpha * flatAlpha) + 255) >> 8));
				previousName[nextLog + i] = (flatAlpha << 24) + (flatR << 16) + (flatG << 8) + flatB;
			}
		}

		/// <summary>
		/// The single color is unpacked inside the loop because coverage scaling overwrites r, g, b
		/// and alpha. Each pixel must start again from the unscaled components.
		/// </summary>
		internal override void InsertAssistant(int[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			byte alpha, r, g, b, flatAlpha, flatR, flatG, flatB;
			int i;
			for (i = 0; i < versionList; i++)
			{
				if (lockInstance[rootValues + i] == 0)
					continue;
				alpha = (byte)((lockAvailable >> 24) & 0xFF);
				r = (byte)((lockAvailable >> 16) & 0xFF);
				g = (byte)((lockAvailable >> 8) & 0xFF);
				b = (byte)(lockAvailable & 0xFF);
				if (lockInstance[rootValues + i] < 255)
				{
					r = (byte)((r * lockInstance[rootValues + i] + 0xFF) >> 8);
					g = (byte)((g * lockInstance[rootValues + i] + 0xFF) >> 8);
					b = (byte)((b * lockInstance[rootValues + i] + 0xFF) >> 8);
					alpha = (byte)((alpha * lockInstance[rootValues + i] + 0xFF) >> 8);
				}
				if (alpha == 0)
					continue;
				flatAlpha = (byte)((previousName[nextLog + i] >> 24) & 0xFF);
				flatR = (byte)((previousName[nextLog + i] >> 16) & 0xFF);
				flatG = (byte)((previousName[nextLog + i] >> 8) & 0xFF);
				flatB = (byte)(previousName[nextLog + i] & 0xFF);
				flatR = (byte)(r + flatR - ((2 * (int)Math.Min(r * flatAlpha, flatR * alpha) + 255) >> 8));
				flatG = (byte)(g + flatG - ((2 * (int)Math.Min(g * flatAlpha, flatG * alpha) + 255) >> 8));
				flatB = (byte)(b + flatB - ((2 * (int)Math.Min(b * flatAlpha, flatB * alpha) + 255) >> 8));
				flatAlpha = (byte)(alpha + flatAlpha - (((int)(alpha * flatAlpha) + 255) >> 8));
				previousName[nextLog + i] = (flatAlpha << 24) + (flatR << 16) + (flatG << 8) + flatB;
			}
		}

		/// <summary>
		/// Uses RGBA bytes in R, G, B, A order, with pixel i at offset + 4·i. The arithmetic
		/// matches the packed-int variant.
		/// </summary>
		internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			byte alpha, r, g, b, flatAlpha, flatR, flatG, flatB;
			for (int i = 0; i < versionList; ++i)
			{
				if (rootValues[outputLength + i] == 0)
					continue;
				r = lockAvailable[lockInstance + (4 * i)];
				g = lockAvailable[lockInstance + (4 * i + 1)];
				b = lockAvailable[lockInstance + (4 * i + 2)];
				alpha = lockAvailable[lockInstance + (4 * i + 3)];
				if (rootValues[outputLength + i] < 255)
				{
					r = (byte)((r * rootValues[outputLength + i] + 0xFF) >> 8);
					g = (byte)((g * rootValues[outputLength + i] + 0xFF) >> 8);
					b = (byte)((b * rootValues[outputLength + i] + 0xFF) >> 8);
					alpha = (byte)((alpha * rootValues[outputLength + i] + 0xFF) >> 8);
				}
				if (alpha == 0)
					continue;

				flatR = previousName[nextLog + (4 * i)];
				flatG = previousName[nextLog + (4 * i + 1)];
				flatB = previousName[nextLog + (4 * i + 2)];
				flatAlpha = previousName[nextLog + (4 * i + 3)];

				flatR = (byte)(r + flatR - ((2 * (int)Math.Min(r * flatAlpha, flatR * alpha) + 255) >> 8));
				flatG = (byte)(g + flatG - ((2 * (int)Math.Min(g * flatAlpha, flatG * alpha) + 255) >> 8));
				flatB = (byte)(b + flatB - ((2 * (int)Math.Min(b * flatAlpha, flatB * alpha) + 255) >> 8));
				flatAlpha = (byte)(alpha + flatAlpha - (((int)(alpha * flatAlpha) + 255) >> 8));

				previousName[nextLog + (4 * i)] = flatR;
				previousName[nextLog + (4 * i + 1)] = flatG;
				previousName[nextLog + (4 * i + 2)] = flatB;
				previousName[nextLog + (4 * i + 3)] = flatAlpha;
			}
		}

		/// <summary>
		/// Blends a packed ARGB color into RGBA bytes. It is re-unpacked at each pixel for the same
		/// reason as the int-color variant.
		/// </summary>
		internal override void InsertAssistant(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			byte alpha, r, g, b, flatAlpha, flatR, flatG, flatB;
			for (int i = 0; i < versionList; ++i)
			{
				if (lockInstance[rootValues + i] == 0)
					continue;
				alpha = (byte)((lockAvailable >> 24) & 0xFF);
				r = (byte)((lockAvailable >> 16) & 0xFF);
				g = (byte)((lockAvailable >> 8) & 0xFF);
				b = (byte)(lockAvailable & 0xFF);
				if (lockInstance[rootValues + i] < 255)
				{
					r = (byte)((r * lockInstance[rootValues + i] + 0xFF) >> 8);
					g = (byte)((g * lockInstance[rootValues + i] + 0xFF) >> 8);
					b = (byte)((b * lockInstance[rootValues + i] + 0xFF) >> 8);
					alpha = (byte)((alpha * lockInstance[rootValues + i] + 0xFF) >> 8);
				}
				if (alpha == 0)
					continue;

				flatR = previousName[nextLog + (4 * i)];
				flatG = previousName[nextLog + (4 * i + 1)];
				flatB = previousName[nextLog + (4 * i + 2)];
				flatAlpha = previousName[nextLog + (4 * i + 3)];

				flatR = (byte)(r + flatR - ((2 * (int)Math.Min(r * flatAlpha, flatR * alpha) + 255) >> 8));
				flatG = (byte)(g + flatG - ((2 * (int)Math.Min(g * flatAlpha, flatG * alpha) + 255) >> 8));
				flatB = (byte)(b + flatB - ((2 * (int)Math.Min(b * flatAlpha, flatB * alpha) + 255) >> 8));
				flatAlpha = (byte)(alpha + flatAlpha - (((int)(alpha * flatAlpha) + 255) >> 8));

				previousName[nextLog + (4 * i)] = flatR;
				previousName[nextLog + (4 * i + 1)] = flatG;
				previousName[nextLog + (4 * i + 2)] = flatB;
				previousName[nextLog + (4 * i + 3)] = flatAlpha;
			}
		}
	}
}
