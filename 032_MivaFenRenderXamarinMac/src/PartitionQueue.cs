/*
 * Blends source pixels onto a destination buffer in place, one pixel per mask byte, using a
 * screen-style combine (s + d - s·d) on premultiplied channels. Each overload walks messageLength
 * pixels and skips a pixel when its mask byte is 0. A mask below 255 scales the source first, and
 * a source alpha of 0 leaves the destination untouched. The overloads differ only in pixel layout
 * (packed int ARGB, 4-byte RGBA, 3-byte RGB, or 1-byte gray) and in whether the source is a
 * per-pixel array or one solid colour. Products are divided by 255 with the rounding form (a·b +
 * 255) >> 8.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class PartitionQueue:ImageSerializer
	{
		public PartitionQueue ()
		{
		}

		#region Algorithm implementation

		/// <summary>
		/// Source and destination are packed ints with alpha in bits 24–31, red 16–23, green 8–15
		/// and blue 0–7; firstUserData is read from idInstance, idLength is written from windowID,
		/// and variableInitialized from versionHeader gives one mask byte per pixel.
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
					// A partial mask scales all four source channels, including alpha, so the
					// colour is later scaled again by that reduced alpha; for example, with mask
					// 128 and alpha 255, (255·128 + 255) >> 8 = 128.
					if (variableInitialized [versionHeader + i] < 0xFF) {
						bs = (byte)((bs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						gs = (byte)((gs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						rs = (byte)((rs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					}
					// A fully transparent source cannot change the pixel, so the destination is
					// neither read nor written; the source colour is then premultiplied by its
					// alpha.
					if (sa != 0) {
						rs = (byte)((rs * sa + 0xFF) >> 8);
						gs = (byte)((gs * sa + 0xFF) >> 8);
						bs = (byte)((bs * sa + 0xFF) >> 8);
						rd = (byte)((idLength [windowID + i] >> 16) & 0xFF);
						gd = (byte)((idLength [windowID + i] >> 8) & 0xFF);
						bd = (byte)((idLength [windowID + i]) & 0xFF);
						da = (byte)((idLength [windowID + i] >> 24) & 0xFF);
						// The destination colour is premultiplied by its own alpha so both
						// operands are on the same scale before combining.
						rd = (byte)((rd * da + 0xFF) >> 8);
						gd = (byte)((gd * da + 0xFF) >> 8);
						bd = (byte)((bd * da + 0xFF) >> 8);
						// Screen combine s + d − s·d/255: for rs = 200 and rd = 100, (200·100 +
						// 255) >> 8 = 79, giving 200 + 100 − 79 = 221; the result cannot exceed
						// 255, so the byte cast does not wrap.
						rd = (byte)(rs + rd - ((rs * rd + 0xFF) >> 8));
						gd = (byte)(gs + gd - ((gs * gd + 0xFF) >> 8));
						bd = (byte)(bs + bd - ((bs * bd + 0xFF) >> 8));
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						// The combined premultiplied channels are repacked into the same ARGB bit
						// positions they were read from, with no un-premultiply step.
						idLength [windowID + i] = (da << 24) + (rd << 16) + (gd << 8) + (bd);
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour form: firstUserData is one packed ARGB colour and idInstance, read from
		/// variableInitialized, is the mask. The colour is unpacked again on every pixel because
		/// the mask scaling and premultiply steps overwrite rs, gs, bs and sa.
		/// </summary>
		internal override void GenerateContext (int[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da;
			byte rs, gs, bs;
			byte rd, gd, bd;
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					rs = (byte)((firstUserData >> 16) & 0xFF);
					gs = (byte)((firstUserData >> 8) & 0xFF);
					bs = (byte)((firstUserData) & 0xFF);
					sa = (byte)((firstUserData >> 24) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF) {
						bs = (byte)((bs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						gs = (byte)((gs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						rs = (byte)((rs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					}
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
						rd = (byte)(rs + rd - ((rs * rd + 0xFF) >> 8));
						gd = (byte)(gs + gd - ((gs * gd + 0xFF) >> 8));
						bd = (byte)(bs + bd - ((bs * bd + 0xFF) >> 8));
						da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));
						idLength [windowID + i] = (da << 24) + (rd << 16) + (gd << 8) + (bd);
					}
				}
			}
		}


		/// <summary>
		/// Byte-array form with four bytes per pixel in R, G, B, A order, so pixel i starts at
		/// offset + 4·i in both firstUserData and idLength.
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
					if (variableInitialized [versionHeader + i] < 0xFF) {
						bs = (byte)((bs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						gs = (byte)((gs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						rs = (byte)((rs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					}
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
						rd = (byte)(rs + rd - ((rs * rd + 0xFF) >> 8));
						gd = (byte)(gs + gd - ((gs * gd + 0xFF) >> 8));
						bd = (byte)(bs + bd - ((bs * bd + 0xFF) >> 8));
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
		/// Solid packed ARGB colour blended into a 4-byte R, G, B, A destination; as in the int
		/// form, the colour is unpacked anew for each pixel because its channels are modified in
		/// place.
		/// </summary>
		internal override void GenerateContext (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da;
			byte rs, gs, bs;
			byte rd, gd, bd;
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					rs = (byte)((firstUserData >> 16) & 0xFF);
					gs = (byte)((firstUserData >> 8) & 0xFF);
					bs = (byte)((firstUserData) & 0xFF);
					sa = (byte)((firstUserData >> 24) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF) {
						bs = (byte)((bs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						gs = (byte)((gs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						rs = (byte)((rs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					}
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
						rd = (byte)(rs + rd - ((rs * rd + 0xFF) >> 8));
						gd = (byte)(gs + gd - ((gs * gd + 0xFF) >> 8));
						bd = (byte)(bs + bd - ((bs * bd + 0xFF) >> 8));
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
		/// Destination has three bytes per pixel (R, G, B) and no alpha, so da is fixed at 255;
		/// (rd·255 + 255) &gt;&gt; 8 equals rd for every byte value, which makes the destination
		/// premultiply a no-op.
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
					if (variableInitialized [versionHeader + i] < 0xFF) {
						bs = (byte)((bs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						gs = (byte)((gs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						rs = (byte)((rs * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					}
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
						rd = (byte)(rs + rd - ((rs * rd + 0xFF) >> 8));
						gd = (byte)(gs + gd - ((gs * gd + 0xFF) >> 8));
						bd = (byte)(bs + bd - ((bs * bd + 0xFF) >> 8));
						// Only the three colour bytes are written; the combined alpha is not
						// computed because the destination stores none.
						idLength [windowID + 3 * i] = rd;
						idLength [windowID + 3 * i + 1] = gd;
						idLength [windowID + 3 * i + 2] = bd;
					}
				}
			}
		}

		/// <summary>
		/// Solid packed ARGB colour blended into a 3-byte RGB destination under the mask in
		/// idInstance, with the destination treated as opaque.
		/// </summary>
		internal override void ReduceResource (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da = 255;
			byte rs, gs, bs;
			byte rd, gd, bd;
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					rs = (byte)((firstUserData >> 16) & 0xFF);
					gs = (byte)((firstUserData >> 8) & 0xFF);
					bs = (byte)((firstUserData) & 0xFF);
					sa = (byte)((firstUserData >> 24) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF) {
						bs = (byte)((bs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						gs = (byte)((gs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						rs = (byte)((rs * idInstance [variableInitialized + i] + 0xFF) >> 8);
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					}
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
						rd = (byte)(rs + rd - ((rs * rd + 0xFF) >> 8));
						gd = (byte)(gs + gd - ((gs * gd + 0xFF) >> 8));
						bd = (byte)(bs + bd - ((bs * bd + 0xFF) >> 8));
						idLength [windowID + 3 * i] = rd;
						idLength [windowID + 3 * i + 1] = gd;
						idLength [windowID + 3 * i + 2] = bd;
					}
				}
			}
		}

		/// <summary>
		/// Gray form: the source has two bytes per pixel (gray value, then alpha) and the
		/// destination has one gray byte per pixel, treated as opaque through da = 255.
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
					if (variableInitialized [versionHeader + i] < 0xFF) {
						sas = (byte)((sas * variableInitialized [versionHeader + i] + 0xFF) >> 8);
						sa = (byte)((sa * variableInitialized [versionHeader + i] + 0xFF) >> 8);
					}
					if (sa != 0) {
						sas = (byte)((sas * sa + 0xFF) >> 8);
						das = idLength [windowID + i];
						das = (byte)((das * da + 0xFF) >> 8);
						das = (byte)(sas + das - ((sas * das + 0xFF) >> 8));
						idLength [windowID + i] = das;
					}
				}
			}
		}


		/// <summary>
		/// Solid gray colour: bits 8–15 of firstUserData hold alpha and bits 0–7 hold the gray
		/// value; it is re-read each pixel because mask scaling overwrites sas and sa.
		/// </summary>
		internal override void QuoteXmlFile (byte[] idLength, int windowID, int messageLength, int firstUserData, byte[] idInstance, int variableInitialized)
		{
			byte sa, da = 255;
			byte sas, das;
			int i = 0;
			for (; i < messageLength; i++) {
				if (idInstance [variableInitialized + i] != 0) {
					sa = (byte)((firstUserData >> 8) & 0xFF);
					sas = (byte)((firstUserData) & 0xFF);
					if (idInstance [variableInitialized + i] < 0xFF) {
						sas = (byte)((sas * idInstance [variableInitialized + i] + 0xFF) >> 8);
						sa = (byte)((sa * idInstance [variableInitialized + i] + 0xFF) >> 8);
					}
					if (sa != 0) {
						sas = (byte)((sas * sa + 0xFF) >> 8);
						das = idLength [windowID + i];
						das = (byte)((das * da + 0xFF) >> 8);
						das = (byte)(sas + das - ((sas * das + 0xFF) >> 8));
						idLength [windowID + i] = das;
					}
				}
			}
		}

		#endregion
	}
}
