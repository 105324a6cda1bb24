/*
 * Composites source pixels onto a destination in place with a color-burn blend, using integer
 * arithmetic for every pixel. Each overload scales the source alpha by a byte mask and skips
 * pixels where the mask or the scaled alpha is zero. For each color channel it then keeps either
 * the uncovered terms alone or those terms plus a burn term. Where the destination has an alpha
 * byte, it becomes the integer union e + a - e*a/255. The three-byte and one-byte destinations
 * carry no alpha and are treated as alpha 255. Buffer layouts per overload match those of the
 * plain blend in LineSerializer.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Overrides all ten GroupQueue overloads with the burn formula.
	/// </summary>
	internal class TemplateLoader : GroupQueue
	{
		public TemplateLoader ()
		{
		}
		internal override void UpdateFile (int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			{
				// e is the source alpha and f, g, h are its bits 16, 8 and 0. a to d are the
				// destination alpha and the same fields. The other four-channel overloads keep
				// this lettering.
				byte a, b, c, d, e, f, g, h;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						e = (byte)((nextVersion [addressMap + i] >> 24) & ((byte)255));
						f = (byte)((nextVersion [addressMap + i] >> 16) & ((byte)255));
						g = (byte)((nextVersion [addressMap + i] >> 8) & ((byte)255));
						h = (byte)((nextVersion [addressMap + i]) & ((byte)255));
						// Skipping a mask of 255 does not change the result, because (e*255 + 255)
						// >> 8 equals e for every byte e. For example, 200 gives 51255 >> 8 = 200.
						if (filterID [childSession + i] < 255) {
							e = (byte)((e * filterID [childSession + i] + 255) >> 8);
						}
						if (e != 0) {
							a = (byte)((uriCollection [containerCache + i] >> 24) & ((byte)255));
							b = (byte)((uriCollection [containerCache + i] >> 16) & ((byte)255));
							c = (byte)((uriCollection [containerCache + i] >> 8) & ((byte)255));
							d = (byte)((uriCollection [containerCache + i]) & (byte)255);
							// ac and ay are the uncovered shares 255 - a and 255 - e. ai, ag, af
							// multiply each destination channel by the source alpha, au, aw, av
							// multiply each source channel by the destination alpha, and aa
							// multiplies the two alphas. Every product is an int of at most 65025.
							byte ac = (byte)(255 - a);
							byte ay = (byte)(255 - e);
							int ai = b * e;
							int ag = c * e;
							int af = d * e;
							int au = f * a;
							int aw = g * a;
							int av = h * a;
							int aa = e * a;

							// When the summed source and destination products reach no further
							// than the alpha product, only the uncovered terms are kept; otherwise
							// the burn term divides by the source channel, which is not zero here
							// because a zero channel takes the first branch. The
							// sum plus 255 is shifted by 8 to scale back to a byte.
							b = (byte)(((f == 0 || au + ai <= aa) ? f * ac + b * ay : System.Math.Min(e * (au + ai - aa) / f + (f * ac + b * ay) + 255, 0xffff)) >> 8);
							// Each channel follows the same form as b. With both alphas 255,
							// source 100 over 200 gives 76500, above 65025, so 255 * 11475 / 100 =
							// 29261, plus 255 is 29516, and >> 8 is 115. Over 100 instead, the sum
							// is 51000 and the result is 0. Math.Min keeps the shift at most 255.
							c = (byte)(((g == 0 || aw + ag <= aa) ? g * ac + c * ay : System.Math.Min(e * (aw + ag - aa) / g + (g * ac + c * ay) + 255, 0xffff)) >> 8);
							d = (byte)(((h == 0 || av + af <= aa) ? h * ac + d * ay : System.Math.Min(e * (av + af - aa) / h + (h * ac + d * ay) + 255, 0xffff)) >> 8);
							// The alpha union in bytes: 255 over 255 gives 510 - 255 = 255, and
							// 128 over 0 gives 128.
							a = (byte)(e + a - ((e * a + 255) >> 8));
							uriCollection [containerCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}

		/// <summary>
		/// e is re-read inside the loop because a partial mask overwrites it for that pixel. The
		/// channels f, g, h never change and are read once.
		/// </summary>
		internal override void UpdateFile (int[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte a, b, c, d, e;
			byte f = (byte)((nextVersion >> 16) & ((byte)255));
			byte g = (byte)((nextVersion >> 8) & ((byte)255));
			byte h = (byte)((nextVersion) & ((byte)255));
			for (int i = 0; i < filterInitialized; i++) {
				if (addressMap [filterID + i] != 0) {
					e = (byte)((nextVersion >> 24) & ((byte)255));
					if (addressMap [filterID + i] < 255) {
						e = (byte)((e * addressMap [filterID + i] + 255) >> 8);
					}
					if (e != 0) {
						a = (byte)((uriCollection [containerCache + i] >> 24) & ((byte)255));
						b = (byte)((uriCollection [containerCache + i] >> 16) & ((byte)255));
						c = (byte)((uriCollection [containerCache + i] >> 8) & ((byte)255));
						d = (byte)((uriCollection [containerCache + i]) & (byte)255);
						byte ac = (byte)(255 - a);
						byte ay = (byte)(255 - e);
						int ai = b * e;
						int ag = c * e;
						int af = d * e;
						int au = f * a;
						int aw = g * a;
						int av = h * a;
						int aa = e * a;

						b = (byte)(((f == 0 || au + ai <= aa) ? f * ac + b * ay : System.Math.Min(e * (au + ai - aa) / f + (f * ac + b * ay) + 255, 0xffff)) >> 8);
						c = (byte)(((g == 0 || aw + ag <= aa) ? g * ac + c * ay : System.Math.Min(e * (aw + ag - aa) / g + (g * ac + c * ay) + 255, 0xffff)) >> 8);
						d = (byte)(((h == 0 || av + af <= aa) ? h * ac + d * ay : System.Math.Min(e * (av + af - aa) / h + (h * ac + d * ay) + 255, 0xffff)) >> 8);
						a = (byte)(e + a - ((e * a + 255) >> 8));
						uriCollection [containerCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Pixels are four bytes with alpha at byte 3, at offset + 4*i in both buffers, while the
		/// mask steps one byte per pixel.
		/// </summary>
		internal override void UpdateFile (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			{
				byte a, b, c, d, e, f, g, h;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						f = nextVersion [addressMap + 4 * i];
						g = nextVersion [addressMap + 4 * i + 1];
						h = nextVersion [addressMap + 4 * i + 2];
						e = nextVersion [addressMap + 4 * i + 3];
						if (filterID [childSession + i] < 255) {
							e = (byte)((e * filterID [childSession + i] + 255) >> 8);
						}
						if (e != 0) {
							b = uriCollection [containerCache + 4 * i];
							c = uriCollection [containerCache + 4 * i + 1];
							d = uriCollection [containerCache + 4 * i + 2];
							a = uriCollection [containerCache + 4 * i + 3];
							byte ac = (byte)(255 - a);
							byte ay = (byte)(255 - e);
							int ai = b * e;
							int ag = c * e;
							int af = d * e;
							int au = f * a;
							int aw = g * a;
							int av = h * a;
							int aa = e * a;

							b = (byte)(((f == 0 || au + ai <= aa) ? f * ac + b * ay : System.Math.Min(e * (au + ai - aa) / f + (f * ac + b * ay) + 255, 0xffff)) >> 8);
							c = (byte)(((g == 0 || aw + ag <= aa) ? g * ac + c * ay : System.Math.Min(e * (aw + ag - aa) / g + (g * ac + c * ay) + 255, 0xffff)) >> 8);
							d = (byte)(((h == 0 || av + af <= aa) ? h * ac + d * ay : System.Math.Min(e * (av + af - aa) / h + (h * ac + d * ay) + 255, 0xffff)) >> 8);
							a = (byte)(e + a - ((e * a + 255) >> 8));
							uriCollection [containerCache + 4 * i] = b;
							uriCollection [containerCache + 4 * i + 1] = c;
							uriCollection [containerCache + 4 * i + 2] = d;
							uriCollection [containerCache + 4 * i + 3] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// The same four-byte layout with one color: bits 16, 8 and 0 go to bytes 0, 1 and 2, and
		/// only e is rescaled per pixel.
		/// </summary>
		internal override void UpdateFile (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte a, b, c, d, e;
			byte f = (byte)((nextVersion >> 16) & ((byte)255));
			byte g = (byte)((nextVersion >> 8) & ((byte)255));
			byte h = (byte)((nextVersion) & ((byte)255));
			for (int i = 0; i < filterInitialized; i++) {
				if (addressMap [filterID + i] != 0) {
					e = (byte)((nextVersion >> 24) & ((byte)255));
					if (addressMap [filterID + i] < 255) {
						e = (byte)((e * addressMap [filterID + i] + 255) >> 8);
					}
					if (e != 0) {
						b = uriCollection [containerCache + 4 * i];
						c = uriCollection [containerCache + 4 * i + 1];
						d = uriCollection [containerCache + 4 * i + 2];
						a = uriCollection [containerCache + 4 * i + 3];
						byte ac = (byte)(255 - a);
						byte ay = (byte)(255 - e);
						int ai = b * e;
						int ag = c * e;
						int af = d * e;
						int au = f * a;
						int aw = g * a;
						int av = h * a;
						int aa = e * a;

						b = (byte)(((f == 0 || au + ai <= aa) ? f * ac + b * ay : System.Math.Min(e * (au + ai - aa) / f + (f * ac + b * ay) + 255, 0xffff)) >> 8);
						c = (byte)(((g == 0 || aw + ag <= aa) ? g * ac + c * ay : System.Math.Min(e * (aw + ag - aa) / g + (g * ac + c * ay) + 255, 0xffff)) >> 8);
						d = (byte)(((h == 0 || av + af <= aa) ? h * ac + d * ay : System.Math.Min(e * (av + af - aa) / h + (h * ac + d * ay) + 255, 0xffff)) >> 8);
						a = (byte)(e + a - ((e * a + 255) >> 8));
						uriCollection [containerCache + 4 * i] = b;
						uriCollection [containerCache + 4 * i + 1] = c;
						uriCollection [containerCache + 4 * i + 2] = d;
						uriCollection [containerCache + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// The destination has three bytes and no alpha, so a is fixed at 255 and ac is 0. The
		/// uncovered term is then just the destination channel times 255 - e.
		/// </summary>
		internal override void DeployResource (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte a = (byte)255;
			{
				byte b, c, d, e, f, g, h;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						f = nextVersion [addressMap + 4 * i];
						g = nextVersion [addressMap + 4 * i + 1];
						h = nextVersion [addressMap + 4 * i + 2];
						e = nextVersion [addressMap + 4 * i + 3];
						if (filterID [childSession + i] < 255) {
							e = (byte)((e * filterID [childSession + i] + 255) >> 8);
						}
						if (e != 0) {
							b = uriCollection [containerCache + 3 * i];
							c = uriCollection [containerCache + 3 * i + 1];
							d = uriCollection [containerCache + 3 * i + 2];
							byte ac = (byte)(255 - a);
							byte ay = (byte)(255 - e);
							int ai = b * e;
							int ag = c * e;
							int af = d * e;
							int au = f * a;
							int aw = g * a;
							int av = h * a;
							int aa = e * a;

							// With a at 255, a zero source channel gives au = 0 and ai = b*e,
							// which is at most aa, so the first branch is taken and the division
							// is not reached. The second sum is at most 255*e + 255*(255 - e) +
							// 255 = 65280, so >> 8 stays at most 255.
							b = (byte)(((au + ai <= aa) ? f * ac + b * ay : e * (au + ai - aa) / f + (f * ac + b * ay) + 255) >> 8);
							c = (byte)(((aw + ag <= aa) ? g * ac + c * ay : e * (aw + ag - aa) / g + (g * ac + c * ay) + 255) >> 8);
							d = (byte)(((av + af <= aa) ? h * ac + d * ay : e * (av + af - aa) / h + (h * ac + d * ay) + 255) >> 8);
							uriCollection [containerCache + 3 * i] = b;
							uriCollection [containerCache + 3 * i + 1] = c;
							uriCollection [containerCache + 3 * i + 2] = d;
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other solid-color overloads, a partial mask scales the channels f, g, h as
		/// well as the alpha e. All four are therefore re-read from the color at the start of each
		/// pixel, before scaling.
		/// </summary>
		internal override void DeployResource (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte a = (byte)255;
			byte b, c, d, e;
			byte f = (byte)((nextVersion >> 16) & ((byte)255));
			byte g = (byte)((nextVersion >> 8) & ((byte)255));
			byte h = (byte)((nextVersion) & ((byte)255));
			for (int i = 0; i < filterInitialized; i++) {
				if (addressMap [filterID + i] != 0) {
					f = (byte)((nextVersion >> 16) & ((byte)255));
					g = (byte)((nextVersion >> 8) & ((byte)255));
					h = (byte)((nextVersion) & ((byte)255));
					e = (byte)((nextVersion >> 24) & (byte)255);
					if (addressMap [filterID + i] < 255) {
						f = (byte)((f * addressMap [filterID + i] + 255) >> 8);
						g = (byte)((g * addressMap [filterID + i] + 255) >> 8);
						h = (byte)((h * addressMap [filterID + i] + 255) >> 8);
						e = (byte)((e * addressMap [filterID + i] + 255) >> 8);
					}
					if (e != 0) {
						b = uriCollection [containerCache + 3 * i];
						c = uriCollection [containerCache + 3 * i + 1];
						d = uriCollection [containerCache + 3 * i + 2];
						byte ac = (byte)(255 - a);
						byte ay = (byte)(255 - e);
						int ai = b * e;
						int ag = c * e;
						int af = d * e;
						int au = f * a;
						int aw = g * a;
						int av = h * a;
						int aa = e * a;

						b = (byte)(((au + ai <= aa) ? f * ac + b * ay : e * (au + ai - aa) / f + (f * ac + b * ay) + 255) >> 8);
						c = (byte)(((aw + ag <= aa) ? g * ac + c * ay : e * (aw + ag - aa) / g + (g * ac + c * ay) + 255) >> 8);
						d = (byte)(((av + af <= aa) ? h * ac + d * ay : e * (av + af - aa) / h + (h * ac + d * ay) + 255) >> 8);
						uriCollection [containerCache + 3 * i] = b;
						uriCollection [containerCache + 3 * i + 1] = c;
						uriCollection [containerCache + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// The destination is one byte per pixel with no alpha, and the source is two bytes, value
		/// at 2*i and alpha at 2*i + 1. a is fixed at 255, and the burn formula runs on the single
		/// channel.
		/// </summary>
		internal override void CheckConnection (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte a = (byte)255;
			{
				byte b, c, d;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						d = nextVersion [addressMap + 2 * i];
						c = nextVersion [addressMap + 2 * i + 1];
						if (filterID [childSession + i] < 255) {
							c = (byte)((c * filterID [childSession + i] + 255) >> 8);
						}
						if (c != 0) {
							b = uriCollection [containerCache + i];
							byte ac = (byte)(255 - a);
							byte ay = (byte)(255 - c);
							int ai = b * c;
							int af = d * a;
							int aa = c * a;

							// As in the three-byte overload, a = 255 sends d = 0 to the first
							// branch, and the sum cannot pass 65280.
							b = (byte)(((af + ai <= aa) ? d * ac + b * ay : c * (af + ai - aa) / d + (d * ac + b * ay) + 255) >> 8);
							uriCollection [containerCache + i] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// One color over one-byte pixels: bits 8 are the alpha and bits 0 the value.
		/// </summary>
		internal override void CheckConnection (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte a = (byte)255;
			byte b;
			byte c = (byte)((nextVersion >> 8) & ((byte)255));
			byte d = (byte)((nextVersion) & ((byte)255));
			for (int i = 0; i < filterInitialized; i++) {
				if (addressMap [filterID + i] != 0) {
					// c is reset from the color on each pixel because a partial mask overwrote it
					// on the previous one. d stays fixed.
					c = (byte)((nextVersion >> 8) & ((byte)255));
					if (addressMap [filterID + i] < 255) {
						c = (byte)((c * addressMap [filterID + i] + 255) >> 8);
					}
					if (c != 0) {
						b = uriCollection [containerCache + i];
						byte ac = (byte)(255 - a);
						byte ay = (byte)(255 - c);
						int ai = b * c;
						int af = d * a;
						int aa = c * a;

						b = (byte)(((af + ai <= aa) ? d * ac + b * ay : c * (af + ai - aa) / d + (d * ac + b * ay) + 255) >> 8);
						uriCollection [containerCache + i] = b;
					}
				}
			}
		}

		/// <summary>
		/// Here the destination alpha varies. A zero source value can therefore reach the division
		/// whenever b exceeds a, which the d == 0 test prevents, and the result alpha is the union.
		/// </summary>
		internal override void SavePartition (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			{
				byte a, b, c, d;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						d = nextVersion [addressMap + 2 * i];
						c = nextVersion [addressMap + 2 * i + 1];
						if (filterID [childSession + i] < 255) {
							c = (byte)((c * filterID [childSession + i] + 255) >> 8);
						}
						if (c != 0) {
							b = uriCollection [containerCache + 2 * i];
							a = uriCollection [containerCache + 2 * i + 1];
							byte ac = (byte)(255 - a);
							byte ay = (byte)(255 - c);
							int ai = b * c;
							int af = d * a;
							int aa = c * a;

							b = (byte)(((d == 0 || af + ai <= aa) ? d * ac + b * ay : System.Math.Min(c * (af + ai - aa) / d + (d * ac + b * ay) + 255, 0xffff)) >> 8);
							a = (byte)(c + a - ((c * a + 255) >> 8));
							uriCollection [containerCache + 2 * i] = b;
							uriCollection [containerCache + 2 * i + 1] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// One color over two-byte pixels. Bits 8 give the alpha c, which is reset on each pixel
		/// before masking, and bits 0 give the value d.
		/// </summary>
		internal override void SavePartition (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte a = (byte)255;
			byte b;
			byte c = (byte)((nextVersion >> 8) & ((byte)255));
			byte d = (byte)((nextVersion) & ((byte)255));
			for (int i = 0; i < filterInitialized; i++) {
				if (addressMap [filterID + i] != 0) {
					c = (byte)((nextVersion >> 8) & ((byte)255));
					if (addressMap [filterID + i] < 255) {
						c = (byte)((c * addressMap [filterID + i] + 255) >> 8);
					}
					if (c != 0) {
						b = uriCollection [containerCache + 2 * i];
						a = uriCollection [containerCache + 2 * i + 1];
						byte ac = (byte)(255 - a);
						byte ay = (byte)(255 - c);
						int ai = b * c;
						int af = d * a;
						int aa = c * a;

						b = (byte)(((d == 0 || af + ai <= aa) ? d * ac + b * ay : System.Math.Min(c * (af + ai - aa) / d + (d * ac + b * ay) + 255, 0xffff)) >> 8);
						a = (byte)(c + a - ((c * a + 255) >> 8));
						uriCollection [containerCache + 2 * i] = b;
						uriCollection [containerCache + 2 * i + 1] = a;
					}
				}
			}
		}
	}
}
