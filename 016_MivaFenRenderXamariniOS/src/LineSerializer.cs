/*
 * Blends source pixels over a destination in place, weighting each one by its alpha scaled by a
 * byte mask. Each overload walks filterInitialized pixels from the given offsets. The byte[]
 * overloads differ only in layout: four bytes with alpha last, three bytes with no alpha, two
 * bytes holding a value and an alpha, or one value byte. Where the destination has an alpha below
 * 255, the result alpha is the union of both alphas and the source weight is divided by that
 * union. Over a fully transparent pixel, this gives the source color unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Overrides all ten GroupQueue overloads, so none of them throws on this type.
	/// </summary>
	internal class LineSerializer : GroupQueue
	{    
		public LineSerializer ()
		{        
		}

		internal override void UpdateFile (int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{       
			{
				// e is the source alpha scaled by the mask, and f, g, h are the source bits 16, 8
				// and 0. a to d are the destination alpha and the same three fields.
				byte a, b, c, d, e, f, g, h;
				double n, inverseSourceAlpha, og;
				for (int i = 0; i < filterInitialized; i++) {
					// Adding 255 and then shifting right by 8 scales the product back to a byte.
					// Alpha 255 with mask 255 gives (65025+255)>>8 = 255, and mask 0 gives 255>>8
					// = 0. Alpha 200 with mask 128 gives 25855>>8 = 100.
					e = (byte)((((nextVersion [addressMap + i] >> 24) & ((byte)255)) * filterID [childSession + i] + 255) >> 8);
					if (e != 0) {
						if (e == 255) {
							// At full coverage the source int is copied whole, alpha included.
							uriCollection [containerCache + i] = nextVersion [addressMap + i];
						} else {
							f = (byte)((nextVersion [addressMap + i] >> 16) & ((byte)255));
							g = (byte)((nextVersion [addressMap + i] >> 8) & ((byte)255));
							h = (byte)((nextVersion [addressMap + i]) & ((byte)255));
							a = (byte)((uriCollection [containerCache + i] >> 24) & ((byte)255));
							b = (byte)((uriCollection [containerCache + i] >> 16) & ((byte)255));
							c = (byte)((uriCollection [containerCache + i] >> 8) & ((byte)255));
							d = (byte)((uriCollection [containerCache + i]) & ((byte)255));
							n = e / 255.0;
							// An opaque destination keeps alpha 255 and n stays e/255. Otherwise,
							// with a = 102 and e = 51, og is 0.4 + 0.2 - 0.08 = 0.52, the new
							// alpha is 132 and n becomes about 0.385. The union is never below n,
							// so n never exceeds 1.
							if (a != 255) {
								og = a / 255.0;
								og = og + n - og * n;
								a = (byte)(og * 255);
								n /= og;
							}
							inverseSourceAlpha = 1d - n;
							// The two weights sum to 1 and the inputs are at most 255, so the
							// double stays in byte range and the cast truncates it.
							d = (byte)((d * inverseSourceAlpha) + (h * n));
							c = (byte)((c * inverseSourceAlpha) + (g * n));
							b = (byte)((b * inverseSourceAlpha) + (f * n));
							// The fields do not overlap, so + packs them as a bitwise or would. An
							// alpha of 128 or more sets the sign bit, which the & 255 after each
							// shift strips again on read.
							uriCollection [containerCache + i] = (a << 24) + (b << 16) + (c << 8) + d;
						}
					}
				}
			}
		}

		/// <summary>
		/// The color is unpacked once before the loop. h is its alpha and g, f, e are its bits 16,
		/// 8 and 0, the reverse lettering of the overload above.
		/// </summary>
		internal override void UpdateFile (int[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{       
			{
				byte a, b, c, d, e, f, g, h, z;
				double n, inverseSourceAlpha, og;
				h = (byte)((nextVersion >> 24) & 255);
				g = (byte)((nextVersion >> 16) & 255);
				f = (byte)((nextVersion >> 8) & 255);
				e = (byte)((nextVersion) & 255);
				for (int i = 0; i < filterInitialized; i++) {
					// Only the mask varies per pixel. A scaled alpha of 255 writes the color int
					// unchanged.
					d = (byte)((h * addressMap [filterID + i] + 255) >> 8);
					if (d != 0) {
						if (d == 255) {
							uriCollection [containerCache + i] = nextVersion;
						} else {
							c = (byte)((uriCollection [containerCache + i] >> 24) & ((byte)255));
							b = (byte)((uriCollection [containerCache + i] >> 16) & ((byte)255));
							a = (byte)((uriCollection [containerCache + i] >> 8) & ((byte)255));
							z = (byte)((uriCollection [containerCache + i]) & ((byte)255));
							n = d / 255.0;
							// c, b, a and z hold the destination alpha and bits 16, 8 and 0. The
							// alpha union and the weight rescale match the per-pixel overload.
							if (c != 255) {
								og = c / 255.0;
								og = og + n - og * n;
								c = (byte)(og * 255);
								n /= og;
							}
							inverseSourceAlpha = 1d - n;
							z = (byte)((z * inverseSourceAlpha) + (e * n));
							a = (byte)((a * inverseSourceAlpha) + (f * n));
							b = (byte)((b * inverseSourceAlpha) + (g * n));
							uriCollection [containerCache + i] = (c << 24) + (b << 16) + (a << 8) + z;
						}
					}
				}
			}
		}

		/// <summary>
		/// Pixels are four bytes with alpha at index 3, addressed at offset + 4*i. The mask still
		/// steps one byte per pixel.
		/// </summary>
		internal override void UpdateFile (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{       
			{
				byte a, b, c, d, e, f, g, h;
				double n, inverseSourceAlpha, og;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						e = nextVersion [addressMap + 4 * i + 3];
						if (e != 0) {
							f = nextVersion [addressMap + 4 * i];
							g = nextVersion [addressMap + 4 * i + 1];
							h = nextVersion [addressMap + 4 * i + 2];

							b = uriCollection [containerCache + 4 * i];
							c = uriCollection [containerCache + 4 * i + 1];
							d = uriCollection [containerCache + 4 * i + 2];
							a = uriCollection [containerCache + 4 * i + 3];
							// The mask and the alpha multiply as ints and are divided twice by
							// 255.0, so 255 and 255 give n = 1. There is no full-coverage
							// shortcut. With n = 1 over an opaque destination, inverseSourceAlpha
							// is 0 and the source bytes replace the destination.
							n = filterID [childSession + i] * e / 255.0 / 255.0;
							if (a != 255) {
								og = a / 255.0;
								og = og + n - og * n;
								a = (byte)(og * 255);
								n /= og;
							}
							inverseSourceAlpha = 1d - n;
							d = (byte)((d * inverseSourceAlpha) + (h * n));
							c = (byte)((c * inverseSourceAlpha) + (g * n));
							b = (byte)((b * inverseSourceAlpha) + (f * n));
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
		/// The color's bits 16, 8 and 0 fill bytes 0, 1 and 2 of each pixel, and its bits 24 fill
		/// byte 3.
		/// </summary>
		internal override void UpdateFile (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{       
			{
				byte a, b, c, d, e, f, g, h;
				f = (byte)((nextVersion >> 16) & 255);
				g = (byte)((nextVersion >> 8) & 255);
				h = (byte)((nextVersion) & 255);
				double n, inverseSourceAlpha, og;
				for (int i = 0; i < filterInitialized; i++) {
					if (addressMap [filterID + i] != 0) {
						// e is re-read from the color on each pixel because the next line
						// overwrites it with the mask-scaled value.
						e = (byte)((nextVersion >> 24) & 255);
						if (e != 0) {
							e = (byte)((e * addressMap [filterID + i] + 255) >> 8);
							if (e == 255) {
								uriCollection [containerCache + 4 * i] = f;
								uriCollection [containerCache + 4 * i + 1] = g;
								uriCollection [containerCache + 4 * i + 2] = h;
								uriCollection [containerCache + 4 * i + 3] = e;
							} else {
								b = uriCollection [containerCache + 4 * i];
								c = uriCollection [containerCache + 4 * i + 1];
								d = uriCollection [containerCache + 4 * i + 2];
								a = uriCollection [containerCache + 4 * i + 3];
								n = e / 255.0;
								if (a != 255) {
									og = a / 255.0;
									og = og + n - og * n;
									a = (byte)(og * 255);
									n /= og;
								}
								inverseSourceAlpha = 1d - n;
								d = (byte)((d * inverseSourceAlpha) + (h * n));
								c = (byte)((c * inverseSourceAlpha) + (g * n));
								b = (byte)((b * inverseSourceAlpha) + (f * n));
								uriCollection [containerCache + 4 * i] = b;
								uriCollection [containerCache + 4 * i + 1] = c;
								uriCollection [containerCache + 4 * i + 2] = d;
								uriCollection [containerCache + 4 * i + 3] = a;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is one byte per pixel with no alpha. The source is two bytes per pixel,
		/// value at 2*i and alpha at 2*i + 1.
		/// </summary>
		internal override void CheckConnection (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{       
			{
				byte a, b, c;
				double n, inverseSourceAlpha;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						c = nextVersion [addressMap + 2 * i + 1];
						if (c != 0) {
							b = nextVersion [addressMap + 2 * i];
							a = uriCollection [containerCache + i];
							// With no destination alpha, n is used as is: mask 255 and alpha 128
							// give 32640/65025, about 0.502.
							n = filterID [childSession + i] * c / 255.0 / 255.0;
							inverseSourceAlpha = 1d - n;
							a = (byte)((a * inverseSourceAlpha) + (b * n));
							uriCollection [containerCache + i] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// The color's bits 8 act as the alpha c and bits 0 as the value d. A c of 0 leaves every
		/// pixel unchanged.
		/// </summary>
		internal override void CheckConnection (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{       
			byte b;
			byte c = (byte)((nextVersion >> 8) & 255);
			byte d = (byte)((nextVersion) & 255);
			{
				double n, inverseSourceAlpha;
				for (int i = 0; i < filterInitialized; i++) {
					if (addressMap [filterID + i] != 0) {
						if (c != 0) {
							b = uriCollection [containerCache + i];
							n = addressMap [filterID + i] * c / 255.0 / 255.0;
							inverseSourceAlpha = 1d - n;
							b = (byte)((b * inverseSourceAlpha) + (d * n));
							uriCollection [containerCache + i] = b;
						}
					}
				}
			}
		}

		/// <summary>
		/// Destination and source are both two bytes per pixel, value then alpha. The destination
		/// alpha takes the same union as in the ARGB overloads.
		/// </summary>
		internal override void SavePartition (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{       
			{
				byte a, b, c, d;
				double n, inverseSourceAlpha, og;
				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						d = nextVersion [addressMap + 2 * i + 1];
						if (d != 0) {
							c = nextVersion [addressMap + 2 * i];
							b = uriCollection [containerCache + 2 * i];
							a = uriCollection [containerCache + 2 * i + 1];
							n = filterID [childSession + i] * d / 255.0 / 255.0;
							if (a != 255) {
								og = a / 255.0;
								og = og + n - og * n;
								a = (byte)(og * 255);
								n /= og;
							}
							inverseSourceAlpha = 1d - n;
							b = (byte)((b * inverseSourceAlpha) + (c * n));
							uriCollection [containerCache + 2 * i] = b;
							uriCollection [containerCache + 2 * i + 1] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// The same two-byte destination, with one color: bits 8 are the alpha c and bits 0 the
		/// value d.
		/// </summary>
		internal override void SavePartition (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{       
			byte a, b;
			byte c = (byte)((nextVersion >> 8) & 255);
			byte d = (byte)((nextVersion) & 255);
			{
				double n, inverseSourceAlpha, og;
				for (int i = 0; i < filterInitialized; i++) {
					if (addressMap [filterID + i] != 0) {
						if (c != 0) {
							b = uriCollection [containerCache + 2 * i];
							a = uriCollection [containerCache + 2 * i + 1];
							n = addressMap [filterID + i] * c / 255.0 / 255.0;
							if (a != 255) {
								og = a / 255.0;
								og = og + n - og * n;
								a = (byte)(og * 255);
								n /= og;
							}
							inverseSourceAlpha = 1d - n;
							b = (byte)((b * inverseSourceAlpha) + (d * n));
							uriCollection [containerCache + 2 * i] = b;
							uriCollection [containerCache + 2 * i + 1] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// The destination is three bytes per pixel with no alpha, and the source is four bytes
		/// with alpha last. Source bytes 0 to 2 blend into destination bytes 0 to 2.
		/// </summary>
		internal override void DeployResource (byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{       
			{
				byte a, b, c, d, e, f, g;
				double n, inverseSourceAlpha;

				for (int i = 0; i < filterInitialized; i++) {
					if (filterID [childSession + i] != 0) {
						d = nextVersion [addressMap + 4 * i + 3];
						if (d != 0) {
							e = nextVersion [addressMap + 4 * i];
							f = nextVersion [addressMap + 4 * i + 1];
							g = nextVersion [addressMap + 4 * i + 2];
							a = uriCollection [containerCache + 3 * i];
							b = uriCollection [containerCache + 3 * i + 1];
							c = uriCollection [containerCache + 3 * i + 2];
							n = filterID [childSession + i] * d / 255.0 / 255.0;
							inverseSourceAlpha = 1d - n;
							c = (byte)((c * inverseSourceAlpha) + (g * n));
							b = (byte)((b * inverseSourceAlpha) + (f * n));
							a = (byte)((a * inverseSourceAlpha) + (e * n));
							uriCollection [containerCache + 3 * i] = a;
							uriCollection [containerCache + 3 * i + 1] = b;
							uriCollection [containerCache + 3 * i + 2] = c;
						}
					}
				}
			}
		}

		/// <summary>
		/// The color's bits 24 are the weight d, and bits 16, 8 and 0 blend into destination bytes
		/// 0, 1 and 2.
		/// </summary>
		internal override void DeployResource (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{       
			byte a, b, c;
			byte d = (byte)((nextVersion >> 24) & 255);
			byte e = (byte)((nextVersion >> 16) & 255);
			byte f = (byte)((nextVersion >> 8) & 255);
			byte g = (byte)((nextVersion) & 255);
			{
				double n, inverseSourceAlpha;
				for (int i = 0; i < filterInitialized; i++) {
					if (addressMap [filterID + i] != 0) {
						// d is fixed for the whole call, so a color alpha of 0 skips every pixel.
						if (d != 0) {
							a = uriCollection [containerCache + 3 * i];
							b = uriCollection [containerCache + 3 * i + 1];
							c = uriCollection [containerCache + 3 * i + 2];
							n = addressMap [filterID + i] * d / 255.0 / 255.0;
							inverseSourceAlpha = 1d - n;
							c = (byte)((c * inverseSourceAlpha) + (g * n));
							b = (byte)((b * inverseSourceAlpha) + (f * n));
							a = (byte)((a * inverseSourceAlpha) + (e * n));
							uriCollection [containerCache + 3 * i] = a;
							uriCollection [containerCache + 3 * i + 1] = b;
							uriCollection [containerCache + 3 * i + 2] = c;
						}
					}
				}
			}
		}
	}
}
