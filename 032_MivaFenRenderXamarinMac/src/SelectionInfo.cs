/*
 * Blends source pixels into a destination buffer in place with a lighten-style combine on
 * premultiplied values: max(s·da, d·sa) + s·(255 − da) + d·(255 − sa), then divided by 255. Each
 * overload walks messageLength pixels and skips any pixel whose mask byte is 0. A mask below 255
 * scales only the source alpha, not its colour. A source alpha of 0 leaves the destination
 * untouched. Overloads cover packed int ARGB, 4-byte RGBA, 3-byte RGB, 1-byte gray and 2-byte
 * gray-plus-alpha destinations, each with a per-pixel source array or a single solid colour.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SelectionInfo : ImageSerializer
	{
		public SelectionInfo ()
		{
		}

		#region Algorithm implementation

		/// <summary>
		/// Packed ARGB source and destination (alpha bits 24–31, red 16–23, green 8–15, blue 0–7);
		/// variableInitialized from versionHeader supplies one mask byte per pixel.
		/// </summary>
		internal override void GenerateContext (int[] idLength, int windowID, int messageLength, int[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader)
		{
			byte sa, da;
			byte rs, gs, bs;
			byte rd, gd, bd;
			int i = 0;
			for (; i < messageLength; i++) {
				if (variableInitialized [versionHeader + i] != 0) {
					rs = (byte)((firstUserData [idInstance + i] >> 16) & 0xFF);
					gs = (byte)((firstUserData [idInstance + i] >> 8) & 0xFF);
					bs = (byte)((firstUserData [idInstance + i]) & 0xFF);
					sa = (byte)((firstUserData [idInstance + i] >> 24) & 0xFF);
					// Only alpha takes the mask, because the colour is weighted by alpha in the
					// premultiply step below; for example, mask 128 and alpha 255 give (255·128 +
					// 255) >> 8 = 128.
					if (variableInitialized [versionHeader + i] < 0xFF)
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					if (sa != 0) {
						rs = (byte)((rs * sa + 0xFF) >> 8);
						gs = (byte)((gs * sa + 0xFF) >> 8);
						bs = (byte)((bs * sa + 0xFF) >> 8);
						rd = (byte)((idLength [windowID + i] >> 16) & 0xFF);
						gd = (byte)((idLength [windowID + i] >> 8) & 0xFF);
						bd = (byte)((idLength [windowID + i]) & 0xFF);
						da = (byte)((idLength [windowID + i] >> 24) & 0xFF);
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						// invsrca is 255 − da and weights the source where the destination is
						// transparent; invsa is 255 − sa and weights the destination where the
						// source is transparent.
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						// With both alphas at 255 the extra terms vanish and the larger colour
						// wins: rs = 200 and rd = 100 give (max(51000, 25500) + 255) >> 8 = 200.
						rd = (byte)((Math.Max (rs * da, rd * sa) + rs * invsrca + rd * invsa + 0xFF) >> 8);
						gd = (byte)((Math.Max (gs * da, gd * sa) + gs * invsrca + gd * invsa + 0xFF) >> 8);
						bd = (byte)((Math.Max (bs * da, bd * sa) + bs * invsrca + bd * invsa + 0xFF) >> 8);
						// Result alpha is the union sa + da − sa·da/255, the same form used for
						// the colour in a screen blend.
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + i] = (da << 24) + (rd << 16) + (gd << 8) + (bd);
					}
				}
			}
		}


		/// <summary>
		/// Solid packed ARGB colour with idInstance as the mask. Because the mask touches only
		/// alpha here, the colour channels are unpacked once before the loop.
		/// </summary>
		internal override void GenerateContext (int[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da;
			byte rs, gs, bs;
			byte rsp, gsp, bsp;
			byte rd, gd, bd;
			rs = (byte)((firstUserData >> 16) & 0xFF);
			gs = (byte)((firstUserData >> 8) & 0xFF);
			bs = (byte)((firstUserData) & 0xFF);
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					sa = (byte)((firstUserData >> 24) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF)
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					if (sa != 0) {
						// Premultiplied copies go into rsp, gsp and bsp rather than back into rs,
						// gs and bs, so the unpremultiplied colour survives for the next pixel,
						// whose masked alpha may differ.
						rsp = (byte)((rs * sa + 0xFF) >> 8);
						gsp = (byte)((gs * sa + 0xFF) >> 8);
						bsp = (byte)((bs * sa + 0xFF) >> 8);
						rd = (byte)((idLength [windowID + i] >> 16) & 0xFF);
						gd = (byte)((idLength [windowID + i] >> 8) & 0xFF);
						bd = (byte)((idLength [windowID + i]) & 0xFF);
						da = (byte)((idLength [windowID + i] >> 24) & 0xFF);
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						rd = (byte)((Math.Max (rsp * da, rd * sa) + rsp * invsrca + rd * invsa + 0xFF) >> 8);
						gd = (byte)((Math.Max (gsp * da, gd * sa) + gsp * invsrca + gd * invsa + 0xFF) >> 8);
						bd = (byte)((Math.Max (bsp * da, bd * sa) + bsp * invsrca + bd * invsa + 0xFF) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + i] = (da << 24) + (rd << 16) + (gd << 8) + (bd);
					}
				}
			}
		}


		/// <summary>
		/// Byte-array form with four bytes per pixel in R, G, B, A order, so pixel i starts at
		/// offset + 4·i in both arrays.
		/// </summary>
		internal override void GenerateContext (byte[] idLength, int windowID, int messageLength, byte[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader)
		{
			byte sa, da;
			byte rs, gs, bs;
			byte rd, gd, bd;
			int i = 0;
			for (; i < messageLength; i++) {
				if (variableInitialized [versionHeader + i] != 0) {
					rs = firstUserData [idInstance + 4 * i];
					gs = firstUserData [idInstance + 4 * i + 1];
					bs = firstUserData [idInstance + 4 * i + 2];
					sa = firstUserData [idInstance + 4 * i + 3];
					if (variableInitialized [versionHeader + i] < 0xFF)
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					if (sa != 0) {
						rs = (byte)((rs * sa + 0xFF) >> 8);
						gs = (byte)((gs * sa + 0xFF) >> 8);
						bs = (byte)((bs * sa + 0xFF) >> 8);
						rd = idLength [windowID + 4 * i];
						gd = idLength [windowID + 4 * i + 1];
						bd = idLength [windowID + 4 * i + 2];
						da = idLength [windowID + 4 * i + 3];
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						rd = (byte)((Math.Max (rs * da, rd * sa) + rs * invsrca + rd * invsa + 0xFF) >> 8);
						gd = (byte)((Math.Max (gs * da, gd * sa) + gs * invsrca + gd * invsa + 0xFF) >> 8);
						bd = (byte)((Math.Max (bs * da, bd * sa) + bs * invsrca + bd * invsa + 0xFF) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + 4 * i] = rd;
						idLength [windowID + 4 * i + 1] = gd;
						idLength [windowID + 4 * i + 2] = bd;
						idLength [windowID + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB colour blended into a 4-byte R, G, B, A destination; the colour is
		/// hoisted and premultiplied into separate locals for the same reason as in the int form.
		/// </summary>
		internal override void GenerateContext (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da;
			byte rs, gs, bs;
			byte rsp, gsp, bsp;
			byte rd, gd, bd;
			rs = (byte)((firstUserData >> 16) & 0xFF);
			gs = (byte)((firstUserData >> 8) & 0xFF);
			bs = (byte)((firstUserData) & 0xFF);
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					sa = (byte)((firstUserData >> 24) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF)
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					if (sa != 0) {
						rsp = (byte)((rs * sa + 0xFF) >> 8);
						gsp = (byte)((gs * sa + 0xFF) >> 8);
						bsp = (byte)((bs * sa + 0xFF) >> 8);
						rd = idLength [windowID + 4 * i];
						gd = idLength [windowID + 4 * i + 1];
						bd = idLength [windowID + 4 * i + 2];
						da = idLength [windowID + 4 * i + 3];
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						rd = (byte)((Math.Max (rsp * da, rd * sa) + rsp * invsrca + rd * invsa + 0xFF) >> 8);
						gd = (byte)((Math.Max (gsp * da, gd * sa) + gsp * invsrca + gd * invsa + 0xFF) >> 8);
						bd = (byte)((Math.Max (bsp * da, bd * sa) + bsp * invsrca + bd * invsa + 0xFF) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + 4 * i] = rd;
						idLength [windowID + 4 * i + 1] = gd;
						idLength [windowID + 4 * i + 2] = bd;
						idLength [windowID + 4 * i + 3] = da;
					}
				}
			}
		}

		/// <summary>
		/// Destination has three bytes per pixel and no alpha, so da is fixed at 255. This makes
		/// the destination premultiply an identity and invsrca zero, and the formula reduces to
		/// max(s·255, d·sa) + d·(255 − sa).
		/// </summary>
		internal override void ReduceResource (byte[] idLength, int windowID, int messageLength, byte[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader)
		{
			byte sa, da = 255;
			byte rs, gs, bs;
			byte rd, gd, bd;
			int i = 0;
			for (; i < messageLength; i++) {
				if (variableInitialized [versionHeader + i] != 0) {
					rs = firstUserData [idInstance + 4 * i];
					gs = firstUserData [idInstance + 4 * i + 1];
					bs = firstUserData [idInstance + 4 * i + 2];
					sa = firstUserData [idInstance + 4 * i + 3];

					if (variableInitialized [versionHeader + i] < 0xFF)
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					
					if (sa != 0) {
						rs = (byte)((rs * sa + 0xFF) >> 8);
						gs = (byte)((gs * sa + 0xFF) >> 8);
						bs = (byte)((bs * sa + 0xFF) >> 8);
						rd = idLength [windowID + 3 * i];
						gd = idLength [windowID + 3 * i + 1];
						bd = idLength [windowID + 3 * i + 2];
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						rd = (byte)((Math.Max (rs * da, rd * sa) + rs * invsrca + rd * invsa + 0xFF) >> 8);
						gd = (byte)((Math.Max (gs * da, gd * sa) + gs * invsrca + gd * invsa + 0xFF) >> 8);
						bd = (byte)((Math.Max (bs * da, bd * sa) + bs * invsrca + bd * invsa + 0xFF) >> 8);
						// Only the colour bytes are stored; no alpha is tracked for an RGB
						// destination.
						idLength [windowID + 3 * i] = rd;
						idLength [windowID + 3 * i + 1] = gd;
						idLength [windowID + 3 * i + 2] = bd;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB colour blended into a 3-byte RGB destination, with the colour hoisted
		/// out of the loop and premultiplied per pixel into rsp, gsp and bsp.
		/// </summary>
		internal override void ReduceResource (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da = 255;
			byte rs, gs, bs;
			byte rsp, gsp, bsp;
			byte rd, gd, bd;
			rs = (byte)((firstUserData >> 16) & 0xFF);
			gs = (byte)((firstUserData >> 8) & 0xFF);
			bs = (byte)((firstUserData) & 0xFF);
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					sa = (byte)((firstUserData >> 24) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF)
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					if (sa != 0) {
						rsp = (byte)((rs * sa + 0xFF) >> 8);
						gsp = (byte)((gs * sa + 0xFF) >> 8);
						bsp = (byte)((bs * sa + 0xFF) >> 8);
						rd = idLength [windowID + 3 * i];
						gd = idLength [windowID + 3 * i + 1];
						bd = idLength [windowID + 3 * i + 2];
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						rd = (byte)((Math.Max (rsp * da, rd * sa) + rsp * invsrca + rd * invsa + 0xFF) >> 8);
						gd = (byte)((Math.Max (gsp * da, gd * sa) + gsp * invsrca + gd * invsa + 0xFF) >> 8);
						bd = (byte)((Math.Max (bsp * da, bd * sa) + bsp * invsrca + bd * invsa + 0xFF) >> 8);
						idLength [windowID + 3 * i] = rd;
						idLength [windowID + 3 * i + 1] = gd;
						idLength [windowID + 3 * i + 2] = bd;
					}
				}
			}
		}

		/// <summary>
		/// Gray source with two bytes per pixel (value, then alpha) blended into a destination that
		/// holds one gray byte per pixel and is treated as opaque through da = 255.
		/// </summary>
		internal override void QuoteXmlFile (byte[] idLength, int windowID, int messageLength, byte[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader)
		{
			byte sa, da = 255;
			byte sas, das;
			int i = 0;
			for (; i < messageLength; i++) {
				if (variableInitialized [versionHeader + i] != 0) {
					sas = firstUserData [idInstance + 2 * i];
					sa = firstUserData [idInstance + 2 * i + 1];
					if (variableInitialized [versionHeader + i] < 0xFF)
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					
					if (sa != 0) {
						sas = (byte)((sas * sa + 0xFF) >> 8);
						das = idLength [windowID + i];
						das = (byte)((das * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						das = (byte)((Math.Max (sas * da, das * sa) + sas * invsrca + das * invsa + 0xFF) >> 8);
						idLength [windowID + i] = das;
					}
				}
			}
		}
			

		/// <summary>
		/// Solid gray colour: bits 8–15 of firstUserData are alpha and bits 0–7 are the gray value.
		/// The value is read once, and sasp keeps each pixel's premultiplied result so sas is not
		/// overwritten.
		/// </summary>
		internal override void QuoteXmlFile (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da = 255;
			byte sas, das;
			byte sasp;
			sas = (byte)((firstUserData) & 0xFF);
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					sa = (byte)((firstUserData >> 8) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF)
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
						
					if (sa != 0) {
						sasp = (byte)((sas * sa + 0xFF) >> 8);
						das = idLength [windowID + i];
						das = (byte)((das * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						das = (byte)((Math.Max (sasp * da, das * sa) + sasp * invsrca + das * invsa + 0xFF) >> 8);
						idLength [windowID + i] = das;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha source blended into a gray-plus-alpha destination, both using two bytes
		/// per pixel (value at 2·i, alpha at 2·i + 1), so the destination alpha is read, used and
		/// updated.
		/// </summary>
		internal override void RemoveMethod (byte[] idLength, int windowID, int messageLength, byte[] firstUserData, int idInstance, byte[] variableInitialized, int versionHeader)
		{
			byte sa, da;
			byte sas, das;
			int i = 0;
			for (; i < messageLength; i++) {
				if (variableInitialized [versionHeader + i] != 0) {
					sas = firstUserData [idInstance + 2 * i];
					sa = firstUserData [idInstance + 2 * i + 1];
					if (variableInitialized [versionHeader + i] < 0xFF)
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					
					if (sa != 0) {
						sas = (byte)((sas * sa + 0xFF) >> 8);
						das = idLength [windowID + 2 * i];
						da = idLength [windowID + 2 * i + 1];
						das = (byte)((das * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						das = (byte)((Math.Max (sas * da, das * sa) + sas * invsrca + das * invsa + 0xFF) >> 8);
						// Alpha is combined only after the colour step, because the colour formula
						// needs the original destination alpha in da and invsrca.
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + 2 * i] = das;
						idLength [windowID + 2 * i + 1] = da;
					}
				}
			}
		}

		/// <summary>
		/// Solid gray colour (alpha in bits 8–15, value in bits 0–7) blended into a 2-byte
		/// gray-plus-alpha destination; sas is hoisted and sasp holds the per-pixel premultiplied
		/// value.
		/// </summary>
		internal override void RemoveMethod (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da;
			byte sas, das;
			byte sasp;
			sas = (byte)((firstUserData) & 0xFF);
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					sa = (byte)((firstUserData >> 8) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF)
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
						
					if (sa != 0) {
						sasp = (byte)((sas * sa + 0xFF) >> 8);
						das = idLength [windowID + 2 * i];
						da = idLength [windowID + 2 * i + 1];
						das = (byte)((das * da + 0xFF) >> 8);
						byte invsrca = (byte)(0xFF - da);
						byte invsa = (byte)(0xFF - sa);
						das = (byte)((Math.Max (sasp * da, das * sa) + sasp * invsrca + das * invsa + 0xFF) >> 8);
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + 2 * i] = das;
						idLength [windowID + 2 * i + 1] = da;
					}
				}
			}
		}

		#endregion
	}
}
