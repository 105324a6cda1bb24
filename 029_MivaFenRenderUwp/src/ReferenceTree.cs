/*
 * Blends a source onto a run of destination pixels in place using a lighten rule. Channels are
 * first premultiplied by alpha. Each output channel then takes the larger of "source weighted by
 * destination alpha" and "destination weighted by source alpha", and adds the part of each side
 * that the other does not cover. Each method pair serves one destination layout: packed ARGB ints,
 * four RGBA bytes, three RGB bytes treated as opaque, one opaque byte, or a value byte plus an
 * alpha byte. In each pair, one overload reads a per-pixel source and the other a single packed
 * color. A coverage byte per pixel skips the pixel, keeps the source alpha or scales it. The
 * methods share no state, so they can be called in any order.
 */
using System;

namespace MivaFen.Render.Uwp;

/// <summary>
/// Holds only overrides of the base's blend entry points. Each takes a destination array and start
/// index, a pixel count, a source, and a coverage array with its own start index.
/// </summary>
internal class ReferenceTree : TeltanexSettings
{
	public ReferenceTree() : base()
	{
	}

	/// <summary>
	/// Per-pixel source in packed ints, alpha in bits 24–31, then red, green and blue. keywordsSet
	/// holds the destination in the same packing from handlerInstance, pathInitialized the source
	/// from sessionLength, and messageList the coverage from nextAddress.
	/// </summary>
	internal override void SaveAddin(int[] keywordsSet, int handlerInstance, int wrapperCollection, 
									 int[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
	{
		// Indices are start index plus i, so each array must hold its start index plus
		// wrapperCollection entries, or the indexing throws.
		for (int i = 0; i < wrapperCollection; i++)
		{
			// Coverage 0 leaves the destination pixel exactly as it was.
			if (messageList[nextAddress + i] != 0)
			{
				// The & 0xFF is needed because >> on a negative int fills with sign bits whenever
				// the alpha byte is 128 or more.
				byte srcA = (byte)((pathInitialized[sessionLength + i] >> 24) & 0xFF);
				byte srcR = (byte)((pathInitialized[sessionLength + i] >> 16) & 0xFF);
				byte srcG = (byte)((pathInitialized[sessionLength + i] >> 8) & 0xFF);
				byte srcB = (byte)(pathInitialized[sessionLength + i] & 0xFF);

				// Coverage 255 keeps the source alpha as it is, and smaller values scale it: alpha
				// 200 with coverage 128 gives (25600 + 255) >> 8 = 100.
				if (messageList[nextAddress + i] < 255)
				{
					srcA = (byte)(((srcA * messageList[nextAddress + i]) + 255) >> 8);
				}

				// A zero effective alpha would add nothing. Skipping it also keeps the later
				// divide by dstA safe, because with srcA at least 1 the union alpha is never below
				// srcA.
				if (srcA != 0)
				{
					// (x * a + 255) >> 8 stands in for x * a / 255 on 0–255 values; it gives 255
					// for 255 × 255 and 0 when either factor is 0.
					byte preSrcR = (byte)(((srcR * srcA) + 255) >> 8);
					byte preSrcG = (byte)(((srcG * srcA) + 255) >> 8);
					byte preSrcB = (byte)(((srcB * srcA) + 255) >> 8);

					byte dstA = (byte)((keywordsSet[handlerInstance + i] >> 24) & 0xFF);
					byte dstR = (byte)((keywordsSet[handlerInstance + i] >> 16) & 0xFF);
					byte dstG = (byte)((keywordsSet[handlerInstance + i] >> 8) & 0xFF);
					byte dstB = (byte)(keywordsSet[handlerInstance + i] & 0xFF);

					byte preDstR = (byte)(((dstR * dstA) + 255) >> 8);
					byte preDstG = (byte)(((dstG * dstA) + 255) >> 8);
					byte preDstB = (byte)(((dstB * dstA) + 255) >> 8);

					// i1 and i2 are the uncovered fractions of destination and source; they weight
					// the part of each side that lies outside the other.
					byte i1 = (byte)(255 - dstA);
					byte i2 = (byte)(255 - srcA);

					// The lighten rule keeps the larger cross-weighted term. For opaque red over a
					// fully transparent pixel, preSrcR is 255, preDstR 0, i1 255 and i2 0, so R =
					// (0 + 65025 + 0 + 255) >> 8 = 255.
					dstR = (byte)(((Math.Max(preSrcR * dstA, preDstR * srcA) + (preSrcR * i1) + (preDstR * i2) + 255) >> 8));
					dstG = (byte)(((Math.Max(preSrcG * dstA, preDstG * srcA) + (preSrcG * i1) + (preDstG * i2) + 255) >> 8));
					dstB = (byte)(((Math.Max(preSrcB * dstA, preDstB * srcA) + (preSrcB * i1) + (preDstB * i2) + 255) >> 8));
					// Union alpha srcA + dstA − srcA·dstA: srcA 100 over dstA 200 gives 300 −
					// ((20000 + 255) >> 8) = 300 − 79 = 221.
					dstA = (byte)(srcA + dstA - (((srcA * dstA) + 255) >> 8));
					// Dividing by the union alpha undoes the premultiplication. Rounding can push
					// the quotient past 255, so Min stops the byte cast from wrapping.
					dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
					dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
					dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

					keywordsSet[handlerInstance + i] = ((int)dstA << 24) |
													   ((int)dstR << 16) |
													   ((int)dstG << 8) |
													   (int)dstB;
				}
			}
		}
	}

	/// <summary>
	/// Solid-color form. pathInitialized is one packed ARGB color, sessionLength the coverage array
	/// and messageList its start index; the per-pixel blend is unchanged.
	/// </summary>
	internal override void SaveAddin(int[] keywordsSet, int handlerInstance, int wrapperCollection,
									 int pathInitialized, byte[] sessionLength, int messageList)
	{
		byte srcA;
		byte dstA, dstR, dstG, dstB;

		// The color channels are the same for every pixel, so they are unpacked once before the
		// loop.
		byte srcR = (byte)((pathInitialized >> 16) & 0xFF);
		byte srcG = (byte)((pathInitialized >> 8) & 0xFF);
		byte srcB = (byte)((pathInitialized) & 0xFF);
		byte preSrcR, preSrcG, preSrcB;

		byte preDstR, preDstG, preDstB;
		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (sessionLength[messageList + i] != 0)
			{
				// Alpha is reread for each pixel because coverage scaling overwrites srcA for that
				// pixel only.
				srcA = (byte)((pathInitialized >> 24) & 0xFF);

				if (sessionLength[messageList + i] < 255)
				{
					srcA = (byte)(((srcA * sessionLength[messageList + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcR = (byte)(((srcR * srcA) + 255) >> 8);
					preSrcG = (byte)(((srcG * srcA) + 255) >> 8);
					preSrcB = (byte)(((srcB * srcA) + 255) >> 8);

					dstA = (byte)((keywordsSet[handlerInstance + i] >> 24) & 0xFF);
					dstR = (byte)((keywordsSet[handlerInstance + i] >> 16) & 0xFF);
					dstG = (byte)((keywordsSet[handlerInstance + i] >> 8) & 0xFF);
					dstB = (byte)(keywordsSet[handlerInstance + i] & 0xFF);

					preDstR = (byte)(((dstR * dstA) + 255) >> 8);
					preDstG = (byte)(((dstG * dstA) + 255) >> 8);
					preDstB = (byte)(((dstB * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcR * dstA, preDstR * srcA) + (preSrcR * i1) + (preDstR * i2) + 255) >> 8));
					dstG = (byte)(((Math.Max(preSrcG * dstA, preDstG * srcA) + (preSrcG * i1) + (preDstG * i2) + 255) >> 8));
					dstB = (byte)(((Math.Max(preSrcB * dstA, preDstB * srcA) + (preSrcB * i1) + (preDstB * i2) + 255) >> 8));
					dstA = (byte)(srcA + dstA - (((srcA * dstA) + 255) >> 8));
					dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
					dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
					dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

					keywordsSet[handlerInstance + i] = ((int)dstA << 24) |
													   ((int)dstR << 16) |
													   ((int)dstG << 8) |
													   (int)dstB;
				}
			}
		}
	}

	/// <summary>
	/// Byte layout with four bytes per pixel in R, G, B, A order on both sides, so pixel i starts
	/// at its offset plus i &lt;&lt; 2, that is i × 4.
	/// </summary>
	internal override void SaveAddin(byte[] keywordsSet, int handlerInstance, int wrapperCollection,
									 byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
	{
		byte srcA, srcR, srcG, srcB;
		byte dstA, dstR, dstG, dstB;

		byte preSrcR, preSrcG, preSrcB;
		byte preDstR, preDstG, preDstB;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (messageList[nextAddress + i] != 0)
			{
				srcR = pathInitialized[sessionLength + (i << 2)];
				srcG = pathInitialized[sessionLength + (i << 2) + 1];
				srcB = pathInitialized[sessionLength + (i << 2) + 2];
				// Alpha is the fourth byte of each pixel, and coverage then scales it exactly as
				// in the packed form.
				srcA = pathInitialized[sessionLength + (i << 2) + 3];

				if (messageList[nextAddress + i] < 255)
				{
					srcA = (byte)(((srcA * messageList[nextAddress + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcR = (byte)(((srcR * srcA) + 255) >> 8);
					preSrcG = (byte)(((srcG * srcA) + 255) >> 8);
					preSrcB = (byte)(((srcB * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + (i << 2)];
					dstG = keywordsSet[handlerInstance + (i << 2) + 1];
					dstB = keywordsSet[handlerInstance + (i << 2) + 2];
					dstA = keywordsSet[handlerInstance + (i << 2) + 3];

					preDstR = (byte)(((dstR * dstA) + 255) >> 8);
					preDstG = (byte)(((dstG * dstA) + 255) >> 8);
					preDstB = (byte)(((dstB * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcR * dstA, preDstR * srcA) + (preSrcR * i1) + (preDstR * i2) + 255) >> 8));
					dstG = (byte)(((Math.Max(preSrcG * dstA, preDstG * srcA) + (preSrcG * i1) + (preDstG * i2) + 255) >> 8));
					dstB = (byte)(((Math.Max(preSrcB * dstA, preDstB * srcA) + (preSrcB * i1) + (preDstB * i2) + 255) >> 8));
					dstA = (byte)(srcA + dstA - (((srcA * dstA) + 255) >> 8));
					dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
					dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
					dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

					keywordsSet[handlerInstance + (i << 2)] = dstR;
					keywordsSet[handlerInstance + (i << 2) + 1] = dstG;
					keywordsSet[handlerInstance + (i << 2) + 2] = dstB;
					keywordsSet[handlerInstance + (i << 2) + 3] = dstA;
				}
			}
		}
	}

	/// <summary>
	/// A solid packed ARGB color blended into a four-byte RGBA destination. The color is unpacked
	/// once, and the alpha is reread per pixel for coverage scaling.
	/// </summary>
	internal override void SaveAddin(byte[] keywordsSet, int handlerInstance, int wrapperCollection,
									 int pathInitialized, byte[] sessionLength, int messageList)
	{
		byte srcA;
		byte dstA, dstR, dstG, dstB;

		byte srcR = (byte)((pathInitialized >> 16) & 0xFF);
		byte srcG = (byte)((pathInitialized >> 8) & 0xFF);
		byte srcB = (byte)((pathInitialized) & 0xFF);
		byte preSrcR, preSrcG, preSrcB;

		byte preDstR, preDstG, preDstB;
		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (sessionLength[messageList + i] != 0)
			{
				srcA = (byte)((pathInitialized >> 24) & 0xFF);

				if (sessionLength[messageList + i] < 255)
				{
					srcA = (byte)(((srcA * sessionLength[messageList + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcR = (byte)(((srcR * srcA) + 255) >> 8);
					preSrcG = (byte)(((srcG * srcA) + 255) >> 8);
					preSrcB = (byte)(((srcB * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + (i << 2)];
					dstG = keywordsSet[handlerInstance + (i << 2) + 1];
					dstB = keywordsSet[handlerInstance + (i << 2) + 2];
					dstA = keywordsSet[handlerInstance + (i << 2) + 3];

					preDstR = (byte)(((dstR * dstA) + 255) >> 8);
					preDstG = (byte)(((dstG * dstA) + 255) >> 8);
					preDstB = (byte)(((dstB * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcR * dstA, preDstR * srcA) + (preSrcR * i1) + (preDstR * i2) + 255) >> 8));
					dstG = (byte)(((Math.Max(preSrcG * dstA, preDstG * srcA) + (preSrcG * i1) + (preDstG * i2) + 255) >> 8));
					dstB = (byte)(((Math.Max(preSrcB * dstA, preDstB * srcA) + (preSrcB * i1) + (preDstB * i2) + 255) >> 8));
					dstA = (byte)(srcA + dstA - (((srcA * dstA) + 255) >> 8));
					dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);
					dstG = (byte)System.Math.Min(255, dstG * 255 / dstA);
					dstB = (byte)System.Math.Min(255, dstB * 255 / dstA);

					keywordsSet[handlerInstance + (i << 2)] = dstR;
					keywordsSet[handlerInstance + (i << 2) + 1] = dstG;
					keywordsSet[handlerInstance + (i << 2) + 2] = dstB;
					keywordsSet[handlerInstance + (i << 2) + 3] = dstA;
				}
			}
		}
	}

	/// <summary>
	/// The destination has three bytes per pixel (R, G, B) and no alpha, so it is treated as fully
	/// opaque; the source is four-byte RGBA.
	/// </summary>
	internal override void CloseConfig(byte[] keywordsSet, int handlerInstance, int wrapperCollection,
									   byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
	{
		// With dstA fixed at 255, i1 is 0 and the source-only term drops out. The union alpha
		// would always stay 255, so no divide or alpha write is needed.
		byte dstA = 0xFF;

		byte dstR, dstG, dstB;
		byte preDstR, preDstG, preDstB;

		byte srcA, srcR, srcG, srcB;
		byte preSrcR, preSrcG, preSrcB;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (messageList[nextAddress + i] != 0)
			{
				srcR = pathInitialized[sessionLength + (i << 2)];
				srcG = pathInitialized[sessionLength + (i << 2) + 1];
				srcB = pathInitialized[sessionLength + (i << 2) + 2];
				srcA = pathInitialized[sessionLength + (i << 2) + 3];

				if (messageList[nextAddress + i] < 255)
				{
					srcA = (byte)(((srcA * messageList[nextAddress + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcR = (byte)(((srcR * srcA) + 255) >> 8);
					preSrcG = (byte)(((srcG * srcA) + 255) >> 8);
					preSrcB = (byte)(((srcB * srcA) + 255) >> 8);

					// Destination pixel i starts at i × 3 because no alpha byte is stored.
					dstR = keywordsSet[handlerInstance + i * 3];
					dstG = keywordsSet[handlerInstance + i * 3 + 1];
					dstB = keywordsSet[handlerInstance + i * 3 + 2];

					preDstR = (byte)(((dstR * dstA) + 255) >> 8);
					preDstG = (byte)(((dstG * dstA) + 255) >> 8);
					preDstB = (byte)(((dstB * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					// Source R 200 at alpha 128 over destination R 50 gives preSrcR 100, preDstR
					// 50 and i2 127, so R = (max(25500, 6400) + 6350 + 255) >> 8 = 125.
					dstR = (byte)(((Math.Max(preSrcR * 0xFF, preDstR * srcA) + (preSrcR * i1) + (preDstR * i2) + 255) >> 8));
					dstG = (byte)(((Math.Max(preSrcG * 0xFF, preDstG * srcA) + (preSrcG * i1) + (preDstG * i2) + 255) >> 8));
					dstB = (byte)(((Math.Max(preSrcB * 0xFF, preDstB * srcA) + (preSrcB * i1) + (preDstB * i2) + 255) >> 8));

					keywordsSet[handlerInstance + i * 3] = dstR;
					keywordsSet[handlerInstance + i * 3 + 1] = dstG;
					keywordsSet[handlerInstance + i * 3 + 2] = dstB;
				}
			}
		}
	}

	/// <summary>
	/// Solid-color form of the three-byte opaque blend. pathInitialized packs ARGB, and coverage
	/// comes from sessionLength starting at messageList.
	/// </summary>
	internal override void CloseConfig(byte[] keywordsSet, int handlerInstance, int wrapperCollection,
									   int pathInitialized, byte[] sessionLength, int messageList)
	{
		byte dstA = 0xFF;

		byte dstR, dstG, dstB;
		byte preDstR, preDstG, preDstB;

		byte srcA;
		byte srcR = (byte)((pathInitialized >> 16) & 0xFF);
		byte srcG = (byte)((pathInitialized >> 8) & 0xFF);
		byte srcB = (byte)((pathInitialized) & 0xFF);
		byte preSrcR, preSrcG, preSrcB;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (sessionLength[messageList + i] != 0)
			{
				// Reread per pixel because scaling by a coverage below 255 replaces it.
				srcA = (byte)((pathInitialized >> 24) & 0xFF);

				if (sessionLength[messageList + i] < 255)
				{
					srcA = (byte)(((srcA * sessionLength[messageList + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcR = (byte)(((srcR * srcA) + 255) >> 8);
					preSrcG = (byte)(((srcG * srcA) + 255) >> 8);
					preSrcB = (byte)(((srcB * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + i * 3];
					dstG = keywordsSet[handlerInstance + i * 3 + 1];
					dstB = keywordsSet[handlerInstance + i * 3 + 2];

					preDstR = (byte)(((dstR * dstA) + 255) >> 8);
					preDstG = (byte)(((dstG * dstA) + 255) >> 8);
					preDstB = (byte)(((dstB * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcR * 0xFF, preDstR * srcA) + (preSrcR * i1) + (preDstR * i2) + 255) >> 8));
					dstG = (byte)(((Math.Max(preSrcG * 0xFF, preDstG * srcA) + (preSrcG * i1) + (preDstG * i2) + 255) >> 8));
					dstB = (byte)(((Math.Max(preSrcB * 0xFF, preDstB * srcA) + (preSrcB * i1) + (preDstB * i2) + 255) >> 8));

					keywordsSet[handlerInstance + i * 3] = dstR;
					keywordsSet[handlerInstance + i * 3 + 1] = dstG;
					keywordsSet[handlerInstance + i * 3 + 2] = dstB;
				}
			}
		}
	}

	/// <summary>
	/// The destination is one byte per pixel treated as opaque. The source is two bytes per pixel,
	/// value then alpha, starting at its offset plus i × 2, and only the single channel is written
	/// back.
	/// </summary>
	internal override void JoinDeployment(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, 
										  int sessionLength, byte[] messageList, int nextAddress)
	{
		byte dstA = 0xFF;
		byte dstR;

		byte srcA, srcV, preSrcV;
		byte preDstR;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (messageList[nextAddress + i] != 0)
			{
				srcV = pathInitialized[sessionLength + (i << 1)];
				srcA = pathInitialized[sessionLength + (i << 1) + 1];

				if (messageList[nextAddress + i] < 255)
				{
					srcA = (byte)(((srcA * messageList[nextAddress + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcV = (byte)(((srcV * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + i];
					preDstR = (byte)(((dstR * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					// With dstA at 255 the term preSrcV × i1 is always 0, and preDstR equals the
					// stored byte except for rounding.
					dstR = (byte)(((Math.Max(preSrcV * 0xFF, preDstR * srcA) + (preSrcV * i1) + (preDstR * i2) + 255) >> 8));

					keywordsSet[handlerInstance + i] = dstR;
				}
			}
		}
	}

	/// <summary>
	/// Solid form for single-byte destinations. The value sits in bits 0–7 and the alpha in bits
	/// 8–15 of pathInitialized, unlike the ARGB packing of the color overloads.
	/// </summary>
	internal override void JoinDeployment(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
	{
		byte dstA = 0xFF;
		byte dstR;

		byte srcA;
		byte srcV = (byte)((pathInitialized) & 0xFF);
		byte preSrcV;
		byte preDstR;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (sessionLength[messageList + i] != 0)
			{
				// Alpha is reread each pixel because coverage scaling overwrites srcA.
				srcA = (byte)((pathInitialized >> 8) & 0xFF);

				if (sessionLength[messageList + i] < 255)
				{
					srcA = (byte)(((srcA * sessionLength[messageList + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcV = (byte)(((srcV * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + i];
					preDstR = (byte)(((dstR * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcV * 0xFF, preDstR * srcA) + (preSrcV * i1) + (preDstR * i2) + 255) >> 8));

					keywordsSet[handlerInstance + i] = dstR;
				}
			}
		}
	}

	/// <summary>
	/// Value-plus-alpha layout, two bytes per pixel on both sides. Unlike the opaque single-byte
	/// form, the destination alpha is blended as a union and stored back, and the value is divided
	/// back out of premultiplied form.
	/// </summary>
	internal override void OrderPane(byte[] keywordsSet, int handlerInstance, int wrapperCollection,
									 byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
	{
		byte srcA;
		byte dstR, dstA;

		byte srcV, preSrcV;
		byte preDstR;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (messageList[nextAddress + i] != 0)
			{
				srcV = pathInitialized[sessionLength + (i << 1)];
				srcA = pathInitialized[sessionLength + (i << 1) + 1];

				if (messageList[nextAddress + i] < 255)
				{
					srcA = (byte)(((srcA * messageList[nextAddress + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcV = (byte)(((srcV * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + (i << 1)];
					dstA = keywordsSet[handlerInstance + (i << 1) + 1];
					preDstR = (byte)(((dstR * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcV * dstA, preDstR * srcA) + (preSrcV * i1) + (preDstR * i2) + 255) >> 8));
					// The same union as the color paths, so the new dstA is at least srcA and
					// never 0 here.
					dstA = (byte)(srcA + dstA - (((srcA * dstA) + 255) >> 8));
					// Min keeps a rounded quotient above 255 from wrapping in the byte cast.
					dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);

					keywordsSet[handlerInstance + (i << 1)] = dstR;
					keywordsSet[handlerInstance + (i << 1) + 1] = dstA;
				}
			}
		}
	}

	/// <summary>
	/// Solid form of the value-plus-alpha blend, with the value in bits 0–7 and the alpha in bits
	/// 8–15 of pathInitialized; coverage comes from sessionLength starting at messageList.
	/// </summary>
	internal override void OrderPane(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized,
									 byte[] sessionLength, int messageList)
	{
		byte srcA;
		byte dstR, dstA;

		byte srcV = (byte)((pathInitialized) & 0xFF);
		byte preSrcV;
		byte preDstR;

		byte i1, i2;

		for (int i = 0; i < wrapperCollection; i++)
		{
			if (sessionLength[messageList + i] != 0)
			{
				// Reread each pixel since coverage scaling changes srcA for one pixel only.
				srcA = (byte)((pathInitialized >> 8) & 0xFF);

				if (sessionLength[messageList + i] < 255)
				{
					srcA = (byte)(((srcA * sessionLength[messageList + i]) + 255) >> 8);
				}

				if (srcA != 0)
				{
					preSrcV = (byte)(((srcV * srcA) + 255) >> 8);

					dstR = keywordsSet[handlerInstance + (i << 1)];
					dstA = keywordsSet[handlerInstance + (i << 1) + 1];
					preDstR = (byte)(((dstR * dstA) + 255) >> 8);

					i1 = (byte)(255 - dstA);
					i2 = (byte)(255 - srcA);

					dstR = (byte)(((Math.Max(preSrcV * dstA, preDstR * srcA) + (preSrcV * i1) + (preDstR * i2) + 255) >> 8));
					dstA = (byte)(srcA + dstA - (((srcA * dstA) + 255) >> 8));
					dstR = (byte)System.Math.Min(255, dstR * 255 / dstA);

					keywordsSet[handlerInstance + (i << 1)] = dstR;
					keywordsSet[handlerInstance + (i << 1) + 1] = dstA;
				}
			}
		}
	}
}
