/*
 * Blends source pixels into destination pixel buffers in place under an 8-bit coverage mask, one
 * mask byte per pixel, and hashes strings to 32-bit values. Two subclasses of LineTable override
 * families of overloads that differ in buffer layout: packed int ARGB, 4-byte BGRA or RGBA, 3-byte
 * BGR or RGB, or 1-byte gray destinations, fed either by a per-pixel source array or by one
 * constant packed color. OptionsOptions combines colors with the screen formula s + d − s·d in
 * premultiplied 8-bit integers. TemplateSet uses a three-branch formula in doubles, one branch
 * with a square root. Each overload walks lastNames pixels from the given start offsets and skips
 * any pixel whose mask or masked source alpha is 0.
 */
namespace MivaFen.Render.Xamarin.iOS {
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	
	/// <summary>
	/// Holds only a static string hash and has no state.
	/// </summary>
	internal sealed class PaneStream
	{
		/// <summary>
		/// Hashes the UTF-16 chars of a string with the FNV-1a scheme. It starts from the offset
		/// basis 2166136261, then for each char XORs the char into the hash and multiplies by
		/// 16777619. The product wraps modulo 2^32 in the default unchecked context. A null string
		/// returns 0 and an empty string returns 2166136261, so the two give different results.
		/// </summary>
		internal static uint QuoteSolution (string previousOutput)
		{

			uint mixProcessing = default;
			
			if (previousOutput != null)
			{
				// Non-null input starts from the offset basis rather than 0. With 0, a leading NUL
				// char would XOR in nothing and the multiply would keep the hash at 0, so such
				// prefixes would not change the result.
				mixProcessing = (uint)(2166136261U);
				// Each char is XORed in as its full 16-bit value rather than byte by byte.
				for (int i = 0; i < previousOutput.Length; ++i)
					mixProcessing = ((uint)(previousOutput[i]) ^ mixProcessing) * 16777619;
			}
			
			return mixProcessing;

		}
	}
	
	/// <summary>
	/// Screen-style compositor. Source and destination channels are premultiplied by their alpha,
	/// combined as s + d − s·d/255, and the color is then divided back by the combined alpha. The
	/// 3-byte and gray overloads treat the destination as opaque and skip the divide-back.
	/// </summary>
	internal class OptionsOptions : LineTable
	{
		public OptionsOptions()
		{
		}

		
		/// <summary>
		/// Blends a per-pixel ARGB source (firstColor from rootSession) into ARGB destination ints
		/// (previousOutput from activeLock), gated by mask bytes in nextCategory from lastPath. All
		/// three indices advance one element per pixel. Alpha is bits 24–31, red 16–23, green 8–15
		/// and blue 0–7.
		/// </summary>
		internal override void FindView (int[] previousOutput, int activeLock, int lastNames, int[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
			
					// One pixel per iteration, so a lastNames of 0 or less leaves the destination
					// untouched.
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							ta = (byte)((firstColor [rootSession + x] >> 24) & 255);
							tr = (byte)((firstColor [rootSession + x] >> 16) & 255);
							tg = (byte)((firstColor [rootSession + x] >> 8) & 255);
							tb = (byte)((firstColor [rootSession + x] >> 0) & 255);
							// A mask below 255 scales all four source channels by m/255 using (t·m
							// + 255) >> 8. For t = 255 and m = 128 this gives (32640 + 255) >> 8 =
							// 128. At m = 255 the formula would return t unchanged, since (255t +
							// 255) >> 8 = t for t ≤ 255.
							if (nextCategory [lastPath + x] < 255) {												
								// Mask the color
								tr = (byte)((tr * nextCategory [lastPath + x] + 255) >> 8);
								tg = (byte)((tg * nextCategory [lastPath + x] + 255) >> 8);
								tb = (byte)((tb * nextCategory [lastPath + x] + 255) >> 8);
								ta = (byte)((ta * nextCategory [lastPath + x] + 255) >> 8);
							}
							// A masked alpha of 0 leaves the destination pixel as it was. A
							// nonzero sa also keeps the combined alpha at least sa, because (sa·da
							// + 255) >> 8 never exceeds da, so the divisions by da below never see
							// 0.
							if (ta != 0) {
								sa = (byte)ta;
								// Premultiplies the source color by its masked alpha, with the
								// same rounding as the mask step.
								sr = (byte)((tr * sa + 255) >> 8);
								sg = (byte)((tg * sa + 255) >> 8);
								sb = (byte)((tb * sa + 255) >> 8);
								
								// Unpacks the destination in the same ARGB layout as the source.
								da = (byte)((previousOutput [activeLock + x] >> 24) & 255);
								dr = (byte)((previousOutput [activeLock + x] >> 16) & 255);
								dg = (byte)((previousOutput [activeLock + x] >> 8) & 255);
								db = (byte)((previousOutput [activeLock + x] >> 0) & 255);
								
								// Premultiplies the destination by its own alpha. The result is
								// divided back by the new alpha before it is written.
								dr = (byte)((dr * da + 255) >> 8);
								dg = (byte)((dg * da + 255) >> 8);
								db = (byte)((db * da + 255) >> 8);
								
								// Screen combine on premultiplied values. For s = d = 128: 128 +
								// 128 − ((16384 + 255) >> 8) = 256 − 64 = 192.
								dr = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								dg = (byte)((sg + dg - ((sg * dg + 255) >> 8)));
								db = (byte)((sb + db - ((sb * db + 255) >> 8)));
								// Alpha is screened the same way, so the new alpha is never below
								// sa or below the old da.
								da = (byte)((sa + da - ((sa * da + 255) >> 8)));
								// Divides the premultiplied color back by the new alpha, rounding
								// to nearest through the da/2 term, and clamps to 255 before the
								// byte cast. For c = 96 and da = 192: (24480 + 96) / 192 = 128.
								dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
								dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
								db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
								
								// Repacks into one int in ARGB layout, overwriting the destination
								// pixel.
								previousOutput [activeLock + x] = (int)(((int)da << 24) | (dr << 16) | (dg << 8) | (db << 0));
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Same blend as the array overload, with one constant ARGB color firstColor used for every
		/// pixel. The mask is rootSession from nextCategory and the destination is previousOutput
		/// from activeLock. The color is unpacked again inside the loop because masking overwrites
		/// ta, tr, tg and tb in place. Unpacking it once outside the loop would make the mask
		/// compound from pixel to pixel.
		/// </summary>
		internal override void FindView (int[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (rootSession [nextCategory + x] != 0) {
							// Calculate the source:
							ta = (byte)((firstColor >> 24) & 255);
							tr = (byte)((firstColor >> 16) & 255);
							tg = (byte)((firstColor >> 8) & 255);
							tb = (byte)((firstColor >> 0) & 255);
							if (rootSession [nextCategory + x] < 255) {												
								// Mask the color
								tr = (byte)((tr * rootSession [nextCategory + x] + 255) >> 8);
								tg = (byte)((tg * rootSession [nextCategory + x] + 255) >> 8);
								tb = (byte)((tb * rootSession [nextCategory + x] + 255) >> 8);
								ta = (byte)((ta * rootSession [nextCategory + x] + 255) >> 8);
							}
							if (ta != 0) {
								sa = (byte)ta;
								sr = (byte)((tr * sa + 255) >> 8);
								sg = (byte)((tg * sa + 255) >> 8);
								sb = (byte)((tb * sa + 255) >> 8);
								
								// From here on, the destination layout and arithmetic are the same
								// as in the per-pixel int overload.
								da = (byte)((previousOutput [activeLock + x] >> 24) & 255);
								dr = (byte)((previousOutput [activeLock + x] >> 16) & 255);
								dg = (byte)((previousOutput [activeLock + x] >> 8) & 255);
								db = (byte)((previousOutput [activeLock + x] >> 0) & 255);
								
								dr = (byte)((dr * da + 255) >> 8);
								dg = (byte)((dg * da + 255) >> 8);
								db = (byte)((db * da + 255) >> 8);
								
								dr = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								dg = (byte)((sg + dg - ((sg * dg + 255) >> 8)));
								db = (byte)((sb + db - ((sb * db + 255) >> 8)));
								da = (byte)((sa + da - ((sa * da + 255) >> 8)));
								dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
								dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
								db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
								
								previousOutput [activeLock + x] = (int)(((int)da << 24) | (dr << 16) | (dg << 8) | (db << 0));
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Byte-buffer variant. Source and destination are 4 bytes per pixel in B, G, R, A order
		/// (index 0 blue, index 3 alpha), addressed as offset + 4·x, while the mask still advances
		/// one byte per pixel.
		/// </summary>
		internal override void FindView (byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							ta = firstColor [rootSession + 4 * x + 3];
							tr = firstColor [rootSession + 4 * x + 2];
							tg = firstColor [rootSession + 4 * x + 1];
							tb = firstColor [rootSession + 4 * x + 0];
							if (nextCategory [lastPath + x] < 255) {												
								// Mask the color
								tr = (byte)((tr * nextCategory [lastPath + x] + 255) >> 8);
								tg = (byte)((tg * nextCategory [lastPath + x] + 255) >> 8);
								tb = (byte)((tb * nextCategory [lastPath + x] + 255) >> 8);
								ta = (byte)((ta * nextCategory [lastPath + x] + 255) >> 8);
							}
							if (ta != 0) {
								sa = (byte)ta;
								sr = (byte)((tr * sa + 255) >> 8);
								sg = (byte)((tg * sa + 255) >> 8);
								sb = (byte)((tb * sa + 255) >> 8);
								
								// Reads the destination in the same B, G, R, A order that is
								// written back below.
								db = previousOutput [activeLock + 4 * x + 0];
								dg = previousOutput [activeLock + 4 * x + 1];
								dr = previousOutput [activeLock + 4 * x + 2];
								da = previousOutput [activeLock + 4 * x + 3];
								
								dr = (byte)((dr * da + 255) >> 8);
								dg = (byte)((dg * da + 255) >> 8);
								db = (byte)((db * da + 255) >> 8);
								
								dr = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								dg = (byte)((sg + dg - ((sg * dg + 255) >> 8)));
								db = (byte)((sb + db - ((sb * db + 255) >> 8)));
								da = (byte)((sa + da - ((sa * da + 255) >> 8)));
								// Same divide-back by the new alpha, which is nonzero here for the
								// same reason as in the int overloads.
								dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
								dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
								db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
								
								// Writes the four channels back in place, with no packing needed.
								previousOutput [activeLock + 4 * x + 0] = db;
								previousOutput [activeLock + 4 * x + 1] = dg;
								previousOutput [activeLock + 4 * x + 2] = dr;
								previousOutput [activeLock + 4 * x + 3] = da;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Constant-color variant for 4-byte destinations. firstColor is unpacked as ARGB, but the
		/// destination is read and written in R, G, B, A order (index 0 red).
		/// </summary>
		internal override void FindView (byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (rootSession [nextCategory + x] != 0) {
							// Calculate the source:
							ta = (byte)((firstColor >> 24) & 255);
							tr = (byte)((firstColor >> 16) & 255);
							tg = (byte)((firstColor >> 8) & 255);
							tb = (byte)((firstColor >> 0) & 255);
							if (rootSession [nextCategory + x] < 255) {												
								// Mask the color
								tr = (byte)((tr * rootSession [nextCategory + x] + 255) >> 8);
								tg = (byte)((tg * rootSession [nextCategory + x] + 255) >> 8);
								tb = (byte)((tb * rootSession [nextCategory + x] + 255) >> 8);
								ta = (byte)((ta * rootSession [nextCategory + x] + 255) >> 8);
							}
							if (ta != 0) {
								sa = (byte)ta;
								sr = (byte)((tr * sa + 255) >> 8);
								sg = (byte)((tg * sa + 255) >> 8);
								sb = (byte)((tb * sa + 255) >> 8);
								
								// Index 0 is red here, the reverse of the B, G, R order used by
								// the per-pixel byte overload.
								dr = previousOutput [activeLock + 4 * x + 0];
								dg = previousOutput [activeLock + 4 * x + 1];
								db = previousOutput [activeLock + 4 * x + 2];
								da = previousOutput [activeLock + 4 * x + 3];
								
								dr = (byte)((dr * da + 255) >> 8);
								dg = (byte)((dg * da + 255) >> 8);
								db = (byte)((db * da + 255) >> 8);
								
								dr = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								dg = (byte)((sg + dg - ((sg * dg + 255) >> 8)));
								db = (byte)((sb + db - ((sb * db + 255) >> 8)));
								da = (byte)((sa + da - ((sa * da + 255) >> 8)));
								dr = (byte)System.Math.Min(255, (dr * 255 + da / 2) / da);
								dg = (byte)System.Math.Min(255, (dg * 255 + da / 2) / da);
								db = (byte)System.Math.Min(255, (db * 255 + da / 2) / da);
								
								previousOutput [activeLock + 4 * x + 0] = dr;
								previousOutput [activeLock + 4 * x + 1] = dg;
								previousOutput [activeLock + 4 * x + 2] = db;
								previousOutput [activeLock + 4 * x + 3] = da;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Blends a 4-byte B, G, R, A source into a 3-byte B, G, R destination that has no alpha.
		/// The destination is treated as opaque, and screening any alpha with 255 gives 255.
		/// Premultiplied and straight colors are therefore equal, so there is no divide-back step
		/// and no alpha is written.
		/// </summary>
		internal override void NavigateTemplate (byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			// Fixed opaque alpha. With da = 255 the premultiply step below returns each channel
			// unchanged, since (255c + 255) >> 8 = c.
			byte da = (byte)(255);
			unchecked {
					byte sa, sr, sg, sb;
					byte dr, dg, db;
					byte ta, tr, tg, tb;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							ta = firstColor [rootSession + 4 * x + 3];
							tr = firstColor [rootSession + 4 * x + 2];
							tg = firstColor [rootSession + 4 * x + 1];
							tb = firstColor [rootSession + 4 * x + 0];
							if (nextCategory [lastPath + x] < 255) {												
								// Mask the color
								tr = (byte)((tr * nextCategory [lastPath + x] + 255) >> 8);
								tg = (byte)((tg * nextCategory [lastPath + x] + 255) >> 8);
								tb = (byte)((tb * nextCategory [lastPath + x] + 255) >> 8);
								ta = (byte)((ta * nextCategory [lastPath + x] + 255) >> 8);
							}
							if (ta != 0) {
								sa = (byte)ta;
								sr = (byte)((tr * sa + 255) >> 8);
								sg = (byte)((tg * sa + 255) >> 8);
								sb = (byte)((tb * sa + 255) >> 8);
								
								// Destination pixels are 3 bytes wide, so the destination offset
								// steps by 3·x while the source steps by 4·x.
								db = previousOutput [activeLock + 3 * x + 0];
								dg = previousOutput [activeLock + 3 * x + 1];
								dr = previousOutput [activeLock + 3 * x + 2];
								
								dr = (byte)((dr * da + 255) >> 8);
								dg = (byte)((dg * da + 255) >> 8);
								db = (byte)((db * da + 255) >> 8);
								
								// Screen over the opaque destination. A black source gives d − ((0
								// + 255) >> 8) = d, and a fully opaque white source gives 255 + d
								// − d = 255.
								dr = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								dg = (byte)((sg + dg - ((sg * dg + 255) >> 8)));
								db = (byte)((sb + db - ((sb * db + 255) >> 8)));
								
								previousOutput [activeLock + 3 * x + 0] = db;
								previousOutput [activeLock + 3 * x + 1] = dg;
								previousOutput [activeLock + 3 * x + 2] = dr;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Constant-color variant for 3-byte destinations read and written in R, G, B order (index
		/// 0 red). firstColor is unpacked as ARGB again on each masked pixel so the mask does not
		/// compound.
		/// </summary>
		internal override void NavigateTemplate (byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
		{
			byte da = (byte)(255);
			unchecked {
					byte sa, sr, sg, sb;
					byte dr, dg, db;
					byte ta, tr, tg, tb;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (rootSession [nextCategory + x] != 0) {
							// Calculate the source:
							ta = (byte)((firstColor >> 24) & 255);
							tr = (byte)((firstColor >> 16) & 255);
							tg = (byte)((firstColor >> 8) & 255);
							tb = (byte)((firstColor >> 0) & 255);
							if (rootSession [nextCategory + x] < 255) {												
								// Mask the color
								tr = (byte)((tr * rootSession [nextCategory + x] + 255) >> 8);
								tg = (byte)((tg * rootSession [nextCategory + x] + 255) >> 8);
								tb = (byte)((tb * rootSession [nextCategory + x] + 255) >> 8);
								ta = (byte)((ta * rootSession [nextCategory + x] + 255) >> 8);
							}
							if (ta != 0) {
								sa = (byte)ta;
								sr = (byte)((tr * sa + 255) >> 8);
								sg = (byte)((tg * sa + 255) >> 8);
								sb = (byte)((tb * sa + 255) >> 8);
								
								dr = previousOutput [activeLock + 3 * x + 0];
								dg = previousOutput [activeLock + 3 * x + 1];
								db = previousOutput [activeLock + 3 * x + 2];
								
								// With da = 255 these lines return the channels unchanged.
								dr = (byte)((dr * da + 255) >> 8);
								dg = (byte)((dg * da + 255) >> 8);
								db = (byte)((db * da + 255) >> 8);
								
								dr = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								dg = (byte)((sg + dg - ((sg * dg + 255) >> 8)));
								db = (byte)((sb + db - ((sb * db + 255) >> 8)));
								
								previousOutput [activeLock + 3 * x + 0] = dr;
								previousOutput [activeLock + 3 * x + 1] = dg;
								previousOutput [activeLock + 3 * x + 2] = db;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Gray-with-alpha blend. The source is 2 bytes per pixel and the destination is 1 gray
		/// byte per pixel with an implied alpha of 255, so only one channel is screened and nothing
		/// is divided back.
		/// </summary>
		internal override void EditConnection (byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			byte da = (byte)(255);
			unchecked {
					byte sa;
					byte sr, dr;
					byte db;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							sa = firstColor [rootSession + 2 * x + 1];
							// Gray is byte 0 and alpha is byte 1 of each source pixel, so the
							// source offset steps by 2·x.
							sr = firstColor [rootSession + 2 * x + 0];
							if (nextCategory [lastPath + x] < 255) {												
								// Mask the color
								sr = (byte)((sr * nextCategory [lastPath + x] + 255) >> 8);
								sa = (byte)((sa * nextCategory [lastPath + x] + 255) >> 8);
							}
							// A masked alpha of 0 leaves the gray byte as it was.
							if (sa != 0) {
								// Blend the result
								sr = (byte)((sr * sa + 255) >> 8);
								db = previousOutput [activeLock + x];
								// Multiplying by the fixed da of 255 returns db unchanged, as in
								// the 3-byte overloads.
								dr = (byte)((db * da + 255) >> 8);
								
								// Screen of one channel. For sr = 100 and db = 100: 200 − ((10000
								// + 255) >> 8) = 200 − 40 = 160.
								db = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								
								previousOutput [activeLock + x] = db;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Constant-color gray variant. Gray comes from bits 0–7 of firstColor and alpha from bits
		/// 8–15, and the upper 16 bits are not read. The mask is rootSession from nextCategory and
		/// the destination is one byte per pixel from activeLock.
		/// </summary>
		internal override void EditConnection (byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
		{
			byte da = (byte)(255);
			unchecked {
					byte sa;
					byte sr, dr;
					byte db;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (rootSession [nextCategory + x] != 0) {
							// Calculate the source:
							sa = (byte)((firstColor >> 8) & 255);
							sr = (byte)((firstColor >> 0) & 255);
							if (rootSession [nextCategory + x] < 255) {												
								// Mask the color
								sr = (byte)((sr * rootSession [nextCategory + x] + 255) >> 8);
								sa = (byte)((sa * rootSession [nextCategory + x] + 255) >> 8);
							}
							if (sa != 0) {
								// Blend the result
								sr = (byte)((sr * sa + 255) >> 8);
								db = previousOutput [activeLock + x];
								dr = (byte)((db * da + 255) >> 8);
								
								db = (byte)((sr + dr - ((sr * dr + 255) >> 8)));
								
								previousOutput [activeLock + x] = db;
							}
						}
					}
				}
		}
	}
	
	internal enum ActivatorDictionary
		: int
	{
		previousOutput = 0,
		activeLock = 1,
		lastNames = 2,
		firstColor = 3,
	}
	
	/// <summary>
	/// Compositor whose color math runs in doubles normalized to 0..1. For each channel it picks
	/// one of three formulas by comparing twice the masked source with the masked source alpha,
	/// then eight times the destination with the destination alpha; one formula uses a square root.
	/// Alpha is still combined with the 8-bit screen formula s + d − s·d/255.
	/// </summary>
	internal class TemplateSet
		: LineTable
	{
		public TemplateSet()
		{
		}

		
		/// <summary>
		/// Per-pixel ARGB source into ARGB destination ints, gated by the mask. Parameter roles and
		/// bit layout are the same as in the OptionsOptions overload with this signature.
		/// </summary>
		internal override void FindView (int[] previousOutput, int activeLock, int lastNames, int[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
					double tr_, tg_, tb_, ta_;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							ta = (byte)((firstColor [rootSession + x] >> 24) & 255);
							tr = (byte)((firstColor [rootSession + x] >> 16) & 255);
							tg = (byte)((firstColor [rootSession + x] >> 8) & 255);
							tb = (byte)((firstColor [rootSession + x] >> 0) & 255);											
							// Mask the color
							tr_ = (tr * nextCategory [lastPath + x]) / 65025.0;
							tg_ = (tg * nextCategory [lastPath + x]) / 65025.0;
							tb_ = (tb * nextCategory [lastPath + x]) / 65025.0;
							ta_ = (ta * nextCategory [lastPath + x]) / 65025.0;
							// Because the mask is nonzero on this path, ta_ is zero only when the
							// source alpha is 0, and such pixels are skipped.
							if (ta_ > 0) {
								da = (byte)((previousOutput [activeLock + x] >> 24) & 255);
								dr = (byte)((previousOutput [activeLock + x] >> 16) & 255);
								dg = (byte)((previousOutput [activeLock + x] >> 8) & 255);
								db = (byte)((previousOutput [activeLock + x] >> 0) & 255);
								double dr_ = (dr) / (255.0);
								double dg_ = (dg) / (255.0);
								double db_ = (db) / (255.0);
								// A destination alpha of 0 is replaced by 1, giving da_ = 1/255
								// rather than 0, so the d/da_ ratios below never divide by zero.
								double da_ = ((da == 0) ? (1) : (da)) / (255.0);
								// Masks the byte alpha used only by the final alpha screen. ta_
								// was computed from the unmasked byte above and is not affected.
								if (nextCategory [lastPath + x] < 255)
									ta = (byte)((ta * nextCategory [lastPath + x] + 255) >> 8);
								// First branch, taken when 2·s < ta_, which makes (2s − ta_)
								// negative and scales the destination term down by (1 − d/da_).
								// The s·(1 − da_) and d·(1 − ta_) terms add the uncovered parts of
								// each side. For s = 0.2, ta_ = 1, d = 0.5, da_ = 1: 0.5·(1 +
								// 0.5·(−0.6)) = 0.35.
								if ((2 * tr_) < ta_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else if ((8 * dr_) <= da_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_) * (3 - (8 * dr_) / da_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else
									dr_ = dr_ * ta_ + ((Math.Sqrt(dr_ / da_) * da_) - dr_) * (2 * tr_ - ta_) + tr_ * (1 - da_) + dr_ * (1 - ta_);
									// Green repeats the red logic with its own values. The second
									// branch, for a dark destination (8·d ≤ da_), multiplies the
									// same term by (3 − 8d/da_). The third branch uses
									// √(d/da_)·da_ − d.
									if ((2 * tg_) < ta_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else if ((8 * dg_) <= da_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_) * (3 - (8 * dg_) / da_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else
									dg_ = dg_ * ta_ + ((Math.Sqrt(dg_ / da_) * da_) - dg_) * (2 * tg_ - ta_) + tg_ * (1 - da_) + dg_ * (1 - ta_);
									// Blue repeats the logic again. As a third-branch example, s =
									// 0.8, ta_ = 1, d = 0.25, da_ = 1 gives 0.25 + (0.5 −
									// 0.25)·0.6 = 0.4.
									if ((2 * tb_) < ta_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else if ((8 * db_) <= da_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_) * (3 - (8 * db_) / da_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else
									db_ = db_ * ta_ + ((Math.Sqrt(db_ / da_) * da_) - db_) * (2 * tb_ - ta_) + tb_ * (1 - da_) + db_ * (1 - ta_);
								
								// Back to bytes by adding 0.5 and truncating. 0.35·255 + 0.5 =
								// 89.75 becomes 89.
								dr = (byte)(dr_ * 255.0 + 0.5);
								dg = (byte)(dg_ * 255.0 + 0.5);
								db = (byte)(db_ * 255.0 + 0.5);
								// Alpha screens the masked byte alpha with the destination alpha,
								// so the result is never below ta.
								da = (byte)((ta + da - ((ta * da + 255) >> 8)));
								previousOutput [activeLock + x] = (int)(((int)da << 24) | (dr << 16) | (dg << 8) | (db << 0));
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Constant-color variant. firstColor is unpacked once before the loop, and the per-pixel
		/// masked alpha goes into a separate sa. ta therefore stays the unmasked color alpha for
		/// every pixel.
		/// </summary>
		internal override void FindView (int[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
					double tr_, tg_, tb_, ta_;
			
					ta = (byte)((firstColor >> 24) & 255);
					tr = (byte)((firstColor >> 16) & 255);
					tg = (byte)((firstColor >> 8) & 255);
					tb = (byte)((firstColor >> 0) & 255);
					
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (rootSession [nextCategory + x] != 0) {
							// Mask the color
							tr_ = (tr * rootSession [nextCategory + x]) / 65025.0;
							tg_ = (tg * rootSession [nextCategory + x]) / 65025.0;
							tb_ = (tb * rootSession [nextCategory + x]) / 65025.0;
							ta_ = (ta * rootSession [nextCategory + x]) / 65025.0;
							// With a nonzero mask, ta_ is zero only when the constant color's own
							// alpha is 0, in which case every pixel is skipped.
							if (ta_ > 0) {
								da = (byte)((previousOutput [activeLock + x] >> 24) & 255);
								dr = (byte)((previousOutput [activeLock + x] >> 16) & 255);
								dg = (byte)((previousOutput [activeLock + x] >> 8) & 255);
								db = (byte)((previousOutput [activeLock + x] >> 0) & 255);
								double dr_ = (dr) / (255.0);
								double dg_ = (dg) / (255.0);
								double db_ = (db) / (255.0);
								double da_ = ((da == 0) ? (1) : (da)) / (255.0);
								// sa is reset from ta on each pixel. Masking ta itself would
								// compound the mask across the row, because ta is not reloaded
								// inside the loop.
								sa = ta;
								if (rootSession [nextCategory + x] < 255)
									sa = (byte)((ta * rootSession [nextCategory + x] + 255) >> 8);
								if ((2 * tr_) < ta_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else if ((8 * dr_) <= da_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_) * (3 - (8 * dr_) / da_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else
									dr_ = dr_ * ta_ + ((Math.Sqrt(dr_ / da_) * da_) - dr_) * (2 * tr_ - ta_) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								if ((2 * tg_) < ta_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else if ((8 * dg_) <= da_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_) * (3 - (8 * dg_) / da_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else
									dg_ = dg_ * ta_ + ((Math.Sqrt(dg_ / da_) * da_) - dg_) * (2 * tg_ - ta_) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								if ((2 * tb_) < ta_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else if ((8 * db_) <= da_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_) * (3 - (8 * db_) / da_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else
									db_ = db_ * ta_ + ((Math.Sqrt(db_ / da_) * da_) - db_) * (2 * tb_ - ta_) + tb_ * (1 - da_) + db_ * (1 - ta_);
								
								dr = (byte)(dr_ * 255.0 + 0.5);
								dg = (byte)(dg_ * 255.0 + 0.5);
								db = (byte)(db_ * 255.0 + 0.5);
								// Alpha screens the masked sa, not ta, with the destination alpha.
								da = (byte)((sa + da - ((sa * da + 255) >> 8)));
								previousOutput [activeLock + x] = (int)(((int)da << 24) | (dr << 16) | (dg << 8) | (db << 0));
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Byte-buffer variant with 4-byte B, G, R, A source and destination (index 0 blue) and a
		/// mask of one byte per pixel. The source is re-read each iteration, so masking ta in place
		/// does not carry over to the next pixel.
		/// </summary>
		internal override void FindView (byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
					double tr_, tg_, tb_, ta_;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							ta = firstColor [rootSession + 4 * x + 3];
							tr = firstColor [rootSession + 4 * x + 2];
							tg = firstColor [rootSession + 4 * x + 1];
							tb = firstColor [rootSession + 4 * x + 0];											
							// Mask the color
							tr_ = (tr * nextCategory [lastPath + x]) / 65025.0;
							tg_ = (tg * nextCategory [lastPath + x]) / 65025.0;
							tb_ = (tb * nextCategory [lastPath + x]) / 65025.0;
							ta_ = (ta * nextCategory [lastPath + x]) / 65025.0;
							if (ta_ > 0) {
								// Destination order matches the write-back below: blue at index 0,
								// alpha at index 3.
								db = previousOutput [activeLock + 4 * x + 0];
								dg = previousOutput [activeLock + 4 * x + 1];
								dr = previousOutput [activeLock + 4 * x + 2];
								da = previousOutput [activeLock + 4 * x + 3];
								double dr_ = (dr) / (255.0);
								double dg_ = (dg) / (255.0);
								double db_ = (db) / (255.0);
								double da_ = ((da == 0) ? (1) : (da)) / (255.0);
								if (nextCategory [lastPath + x] < 255)
									ta = (byte)((ta * nextCategory [lastPath + x] + 255) >> 8);
								if ((2 * tr_) < ta_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else if ((8 * dr_) <= da_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_) * (3 - (8 * dr_) / da_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else
									dr_ = dr_ * ta_ + ((Math.Sqrt(dr_ / da_) * da_) - dr_) * (2 * tr_ - ta_) + tr_ * (1 - da_) + dr_ * (1 - ta_);
									if ((2 * tg_) < ta_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else if ((8 * dg_) <= da_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_) * (3 - (8 * dg_) / da_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else
									dg_ = dg_ * ta_ + ((Math.Sqrt(dg_ / da_) * da_) - dg_) * (2 * tg_ - ta_) + tg_ * (1 - da_) + dg_ * (1 - ta_);
									if ((2 * tb_) < ta_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else if ((8 * db_) <= da_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_) * (3 - (8 * db_) / da_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else
									db_ = db_ * ta_ + ((Math.Sqrt(db_ / da_) * da_) - db_) * (2 * tb_ - ta_) + tb_ * (1 - da_) + db_ * (1 - ta_);
								
								dr = (byte)(dr_ * 255.0 + 0.5);
								dg = (byte)(dg_ * 255.0 + 0.5);
								db = (byte)(db_ * 255.0 + 0.5);
								// Combined alpha uses the masked ta, matching the int per-pixel
								// overload.
								da = (byte)((ta + da - ((ta * da + 255) >> 8)));
								previousOutput [activeLock + 4 * x + 0] = db;
								previousOutput [activeLock + 4 * x + 1] = dg;
								previousOutput [activeLock + 4 * x + 2] = dr;
								previousOutput [activeLock + 4 * x + 3] = da;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// Constant-color variant for 4-byte destinations read and written in R, G, B, A order
		/// (index 0 red). As in the int constant-color overload, ta is unpacked once and its masked
		/// copy is kept in sa.
		/// </summary>
		internal override void FindView (byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
					double tr_, tg_, tb_, ta_;
			
					ta = (byte)((firstColor >> 24) & 255);
					tr = (byte)((firstColor >> 16) & 255);
					tg = (byte)((firstColor >> 8) & 255);
					tb = (byte)((firstColor >> 0) & 255);
					
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (rootSession [nextCategory + x] != 0) {
							// Mask the color
							tr_ = (tr * rootSession [nextCategory + x]) / 65025.0;
							tg_ = (tg * rootSession [nextCategory + x]) / 65025.0;
							tb_ = (tb * rootSession [nextCategory + x]) / 65025.0;
							ta_ = (ta * rootSession [nextCategory + x]) / 65025.0;
							if (ta_ > 0) {
								// Index 0 is red here, the reverse of the per-pixel byte overload
								// above.
								dr = previousOutput [activeLock + 4 * x + 0];
								dg = previousOutput [activeLock + 4 * x + 1];
								db = previousOutput [activeLock + 4 * x + 2];
								da = previousOutput [activeLock + 4 * x + 3];
								double dr_ = (dr) / (255.0);
								double dg_ = (dg) / (255.0);
								double db_ = (db) / (255.0);
								double da_ = ((da == 0) ? (1) : (da)) / (255.0);
								sa = ta;
								if (rootSession [nextCategory + x] < 255)
									sa = (byte)((ta * rootSession [nextCategory + x] + 255) >> 8);
								if ((2 * tr_) < ta_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else if ((8 * dr_) <= da_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_) * (3 - (8 * dr_) / da_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else
									dr_ = dr_ * ta_ + ((Math.Sqrt(dr_ / da_) * da_) - dr_) * (2 * tr_ - ta_) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								if ((2 * tg_) < ta_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else if ((8 * dg_) <= da_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_) * (3 - (8 * dg_) / da_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else
									dg_ = dg_ * ta_ + ((Math.Sqrt(dg_ / da_) * da_) - dg_) * (2 * tg_ - ta_) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								if ((2 * tb_) < ta_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else if ((8 * db_) <= da_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_) * (3 - (8 * db_) / da_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else
									db_ = db_ * ta_ + ((Math.Sqrt(db_ / da_) * da_) - db_) * (2 * tb_ - ta_) + tb_ * (1 - da_) + db_ * (1 - ta_);
								
								dr = (byte)(dr_ * 255.0 + 0.5);
								dg = (byte)(dg_ * 255.0 + 0.5);
								db = (byte)(db_ * 255.0 + 0.5);
								da = (byte)((sa + da - ((sa * da + 255) >> 8)));
								previousOutput [activeLock + 4 * x + 0] = dr;
								previousOutput [activeLock + 4 * x + 1] = dg;
								previousOutput [activeLock + 4 * x + 2] = db;
								previousOutput [activeLock + 4 * x + 3] = da;
							}
						}
					}
				}
		}

		
		/// <summary>
		/// 4-byte B, G, R, A source into a 3-byte B, G, R destination treated as opaque. With da at
		/// 255, da_ is 1 and the s·(1 − da_) terms vanish, so each channel depends only on the
		/// masked source, its alpha and the destination color.
		/// </summary>
		internal override void NavigateTemplate (byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
		{
			unchecked {
					byte sa, sr, sg, sb;
					byte da, dr, dg, db;
					byte ta, tr, tg, tb;
					double tr_, tg_, tb_, ta_;
			
					for (int x = 0; x < lastNames; ++x) {
						// Fetch the mask
						if (nextCategory [lastPath + x] != 0) {
							// Calculate the source:
							ta = firstColor [rootSession + 4 * x + 3];
							tr = firstColor [rootSession + 4 * x + 2];
							tg = firstColor [rootSession + 4 * x + 1];
							tb = firstColor [rootSession + 4 * x + 0];											
							// Mask the color
							tr_ = (tr * nextCategory [lastPath + x]) / 65025.0;
							tg_ = (tg * nextCategory [lastPath + x]) / 65025.0;
							tb_ = (tb * nextCategory [lastPath + x]) / 65025.0;
							ta_ = (ta * nextCategory [lastPath + x]) / 65025.0;
							if (ta_ > 0) {
								db = previousOutput [activeLock + 3 * x + 0];
								dg = previousOutput [activeLock + 3 * x + 1];
								dr = previousOutput [activeLock + 3 * x + 2];
								// Fixed opaque alpha, so the zero check a few lines down always
								// takes the da branch and da_ is exactly 1.
								da = (byte)255;
								double dr_ = (dr) / (255.0);
								double dg_ = (dg) / (255.0);
								double db_ = (db) / (255.0);
								double da_ = ((da == 0) ? (1) : (da)) / (255.0);
								if (nextCategory [lastPath + x] < 255)
									ta = (byte)((ta * nextCategory [lastPath + x] + 255) >> 8);
								if ((2 * tr_) < ta_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else if ((8 * dr_) <= da_)
									dr_ = dr_ * (ta_ + (1 - dr_ / da_) * (2 * tr_ - ta_) * (3 - (8 * dr_) / da_)) + tr_ * (1 - da_) + dr_ * (1 - ta_);
								else
									dr_ = dr_ * ta_ + ((Math.Sqrt(dr_ / da_) * da_) - dr_) * (2 * tr_ - ta_) + tr_ * (1 - da_) + dr_ * (1 - ta_);
									if ((2 * tg_) < ta_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else if ((8 * dg_) <= da_)
									dg_ = dg_ * (ta_ + (1 - dg_ / da_) * (2 * tg_ - ta_) * (3 - (8 * dg_) / da_)) + tg_ * (1 - da_) + dg_ * (1 - ta_);
								else
									dg_ = dg_ * ta_ + ((Math.Sqrt(dg_ / da_) * da_) - dg_) * (2 * tg_ - ta_) + tg_ * (1 - da_) + dg_ * (1 - ta_);
									if ((2 * tb_) < ta_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else if ((8 * db_) <= da_)
									db_ = db_ * (ta_ + (1 - db_ / da_) * (2 * tb_ - ta_) * (3 - (8 * db_) / da_)) + tb_ * (1 - da_) + db_ * (1 - ta_);
								else
									db_ = db_ * ta_ + ((Math.Sqrt(db_ / da_) * da_) - db_) * (2 * tb_ - ta_) + tb_ * (1 - da_) + db_ * (1 - ta_);
								
								// Stores only the three color bytes, in the same B, G, R order
								// they were read.
								dr = (byte)(dr_ * 255.0 + 0.5);
								dg = (byte)(dg_ * 255.0 + 0.5);
								db = (byte)(db_ * 255.0 + 0.5);
								previousOutput [activeLock + 3 * x + 0] = db;
								previousOutput [activeLock + 3 * x + 1] = dg;
								previousOutput [activeLock + 3 * x + 2] = dr;
							}
						}
					}
				}
		}
	}
	/// <summary>
	/// Callback that receives the rendering graphics state.
	/// </summary>
	internal delegate void ActivityProvider (MivaFen.Rendering.PdfRenderingGraphicsState gs);
	/// <summary>
	/// Callback that receives a shading together with the rendering graphics state.
	/// </summary>
	internal delegate void AddinToken (MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	/// <summary>
	/// Callback that receives a form XObject stream, the graphics state, a boolean named
	/// isType3Glyph, and a set of dictionaries named ancestors in which each dictionary can appear
	/// at most once.
	/// </summary>
	internal delegate void DirectoryDesigner (MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
}
