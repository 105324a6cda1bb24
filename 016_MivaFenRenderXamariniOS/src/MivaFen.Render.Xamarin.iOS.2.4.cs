/*
 * Blends spans of source pixels into destination pixel buffers in place, with a per-pixel byte
 * mask scaling how much of the source reaches each pixel. DeploymentType does source-over
 * compositing with every source alpha halved first. TeltanexToken applies a three-branch
 * soft-light style blend. Both override GroupQueue methods in pairs, one pair per destination
 * layout (packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB, and in DeploymentType also 1-byte gray
 * and 2-byte gray/alpha). In each pair one method reads a source buffer at an offset and the other
 * blends a single packed color. Every method indexes from the given offsets for filterInitialized
 * pixels, so each array must hold that many pixels past its offset.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Source-over compositing with each source alpha halved after masking, so a fully opaque,
	/// fully masked source pixel contributes at most 127/255 opacity. A pixel is left untouched
	/// when its mask byte or halved alpha is zero. Where the destination has alpha, the new alpha
	/// follows the union rule a + b − a·b and the color weight is rescaled by it; byte casts
	/// truncate rather than round.
	/// </summary>
	internal class DeploymentType : GroupQueue
	{
		public DeploymentType()
		{
		}

		/// <summary>
		/// Int ARGB destination with per-pixel source. uriCollection from containerCache is the
		/// destination, nextVersion from addressMap the source, filterID from childSession the
		/// mask, and filterInitialized the pixel count. Alpha is bits 24–31, then red, green and
		/// blue in descending bytes.
		/// </summary>
		internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < filterInitialized; i++)
			{
				// Mask multiply with +255 rounding keeps a full mask neutral and a zero mask
				// fatal. For m = 255 the result is a for every byte a (a = 200 gives 51255 >> 8 =
				// 200), and for m = 0 it is 255 >> 8 = 0, which skips the pixel below.
				srcAlpha = (byte)((nextVersion[addressMap + i] >> 24 & 255) * (int)filterID[childSession + i] + 255 >> 8);
				// Halving comes after the mask, so a = 200 with m = 255 ends at 100, an opacity of
				// 100/255 ≈ 0.392.
				srcAlpha /= 2;
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						uriCollection[containerCache + i] = nextVersion[addressMap + i];
					}
					else
					{
						srcRed = (byte)(nextVersion[addressMap + i] >> 16 & 255);
						srcGreen = (byte)(nextVersion[addressMap + i] >> 8 & 255);
						srcBlue = (byte)(nextVersion[addressMap + i] & 255);
						dstAlpha = (byte)(uriCollection[containerCache + i] >> 24 & 255);
						dstRed = (byte)(uriCollection[containerCache + i] >> 16 & 255);
						dstGreen = (byte)(uriCollection[containerCache + i] >> 8 & 255);
						dstBlue = (byte)(uriCollection[containerCache + i] & 255);
						// Normalized source opacity in the range 0 to 1, used as the weight of the
						// source color.
						var opacity = (double)srcAlpha / 255.0;
						// An opaque destination keeps alpha 255 and uses opacity as is. Otherwise
						// the union alpha is stored and opacity is divided by it, giving the
						// source's share of the new coverage. Example: dst alpha 128 (0.502) and
						// opacity 0.392 give 0.502 + 0.392 − 0.197 = 0.697, stored as 177, and
						// opacity becomes 0.563. With dst alpha 0 the union equals opacity, so
						// opacity becomes 1 and the source color replaces the destination.
						if (dstAlpha != 255)
						{
							var combinedAlpha = (double)dstAlpha / 255.0;
							combinedAlpha = combinedAlpha + opacity - combinedAlpha * opacity;
							dstAlpha = (byte)(combinedAlpha * 255.0);
							opacity /= combinedAlpha;
						}
						// Linear mix per channel, truncated by the byte casts: destination 100 and
						// source 200 at opacity 0.563 give 43.7 + 112.6 = 156.3, stored as 156.
						double inverse = 1.0 - opacity;
						dstBlue = (byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (byte)(dstRed * inverse + srcRed * opacity);
						// The four byte fields do not overlap, so adding the shifted values gives
						// the same bits as OR-ing them. An alpha of 128 or more lands in the sign
						// bit of the int.
						uriCollection[containerCache + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (int)dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Int ARGB destination blended with one packed ARGB color, nextVersion. The mask is
		/// addressMap from filterID. The color channels are unpacked once before the loop, so only
		/// the mask byte changes from pixel to pixel.
		/// </summary>
		internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte colorAlpha = (byte)(nextVersion >> 24 & 255);
			byte colorRed = (byte)(nextVersion >> 16 & 255);
			byte colorGreen = (byte)(nextVersion >> 8 & 255);
			byte colorBlue = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				// Same masked rounding as the per-source method. Color alpha 255 with mask 128
				// gives (32640 + 255) >> 8 = 128, halved to 64, an opacity of about 0.251.
				var srcAlpha = (byte)((int)colorAlpha * (int)addressMap[filterID + i] + 255 >> 8);
				srcAlpha /= 2;
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
					{
						uriCollection[containerCache + i] = nextVersion;
					}
					else
					{
						dstAlpha = (byte)(uriCollection[containerCache + i] >> 24 & 255);
						dstRed = (byte)(uriCollection[containerCache + i] >> 16 & 255);
						dstGreen = (byte)(uriCollection[containerCache + i] >> 8 & 255);
						dstBlue = (byte)(uriCollection[containerCache + i] & 255);
						var opacity = (double)srcAlpha / 255.0;
						// Same union-alpha step and opacity rescale as the per-source method,
						// applied against the packed color.
						if (dstAlpha != 255)
						{
							var combinedAlpha = (double)dstAlpha / 255.0;
							combinedAlpha = combinedAlpha + opacity - combinedAlpha * opacity;
							dstAlpha = (byte)(combinedAlpha * 255.0);
							opacity /= combinedAlpha;
						}
						double inverse = 1.0 - opacity;
						dstBlue = (byte)(dstBlue * inverse + colorBlue * opacity);
						dstGreen = (byte)(dstGreen * inverse + colorGreen * opacity);
						dstRed = (byte)(dstRed * inverse + colorRed * opacity);
						uriCollection[containerCache + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (int)dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// 4-byte RGBA buffers in both source and destination, with R, G, B, A at byte offsets 0 to
		/// 3 of each pixel, stepping 4 bytes per pixel. A zero mask byte is skipped up front. The
		/// mask then joins opacity as a double product instead of being folded into an integer
		/// alpha, so there is no full-opacity copy path here.
		/// </summary>
		internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					srcAlpha = nextVersion[addressMap + 4 * i + 3];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcRed = nextVersion[addressMap + 4 * i];
						srcGreen = nextVersion[addressMap + 4 * i + 1];
						srcBlue = nextVersion[addressMap + 4 * i + 2];
						dstRed = uriCollection[containerCache + 4 * i];
						dstGreen = uriCollection[containerCache + 4 * i + 1];
						dstBlue = uriCollection[containerCache + 4 * i + 2];
						dstAlpha = uriCollection[containerCache + 4 * i + 3];
						// opacity = mask · halvedAlpha / 255². Mask 255 with source alpha 255
						// (halved to 127) gives 127/255 ≈ 0.498. Mask 128 gives 16256/65025 ≈
						// 0.250.
						var opacity = (double)filterID[childSession + i] * (double)srcAlpha / 255.0 / 255.0;
						// Union alpha and opacity rescale work as in the int ARGB method. A
						// transparent destination therefore takes the source color fully.
						if (dstAlpha != 255)
						{
							var combinedAlpha = (double)dstAlpha / 255.0;
							combinedAlpha = combinedAlpha + opacity - combinedAlpha * opacity;
							dstAlpha = (byte)(combinedAlpha * 255.0);
							opacity /= combinedAlpha;
						}
						double inverse = 1.0 - opacity;
						dstBlue = (byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (byte)(dstRed * inverse + srcRed * opacity);
						// Results are written back in the same R, G, B, A byte order they were
						// read.
						uriCollection[containerCache + 4 * i] = dstRed;
						uriCollection[containerCache + 4 * i + 1] = dstGreen;
						uriCollection[containerCache + 4 * i + 2] = dstBlue;
						uriCollection[containerCache + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// 4-byte RGBA destination blended with one packed ARGB color, nextVersion, and mask
		/// addressMap from filterID. The color alpha is halved first and only then scaled by the
		/// mask with (a·m + 255) &gt;&gt; 8. Color alpha 255 with mask 255 gives 127, then (32385 +
		/// 255) &gt;&gt; 8 = 127.
		/// </summary>
		internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			byte colorRed = (byte)(nextVersion >> 16 & 255);
			byte colorGreen = (byte)(nextVersion >> 8 & 255);
			byte colorBlue = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				if (addressMap[filterID + i] != 0)
				{
					// The packed alpha is re-extracted each pixel because srcAlpha is overwritten
					// by the mask scaling below.
					srcAlpha = (byte)(nextVersion >> 24 & 255);
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcAlpha = (byte)((int)srcAlpha * (int)addressMap[filterID + i] + 255 >> 8);
						if (srcAlpha == 255)
						{
							uriCollection[containerCache + 4 * i] = colorRed;
							uriCollection[containerCache + 4 * i + 1] = colorGreen;
							uriCollection[containerCache + 4 * i + 2] = colorBlue;
							uriCollection[containerCache + 4 * i + 3] = srcAlpha;
						}
						else
						{
							dstRed = uriCollection[containerCache + 4 * i];
							dstGreen = uriCollection[containerCache + 4 * i + 1];
							dstBlue = uriCollection[containerCache + 4 * i + 2];
							dstAlpha = uriCollection[containerCache + 4 * i + 3];
							// Opacity here comes only from the masked, halved alpha byte. The mask
							// is not multiplied in a second time as in the per-source RGBA method.
							var opacity = (double)srcAlpha / 255.0;
							if (dstAlpha != 255)
							{
								var combinedAlpha = (double)dstAlpha / 255.0;
								combinedAlpha = combinedAlpha + opacity - combinedAlpha * opacity;
								dstAlpha = (byte)(combinedAlpha * 255.0);
								opacity /= combinedAlpha;
							}
							double inverse = 1.0 - opacity;
							dstBlue = (byte)(dstBlue * inverse + colorBlue * opacity);
							dstGreen = (byte)(dstGreen * inverse + colorGreen * opacity);
							dstRed = (byte)(dstRed * inverse + colorRed * opacity);
							uriCollection[containerCache + 4 * i] = dstRed;
							uriCollection[containerCache + 4 * i + 1] = dstGreen;
							uriCollection[containerCache + 4 * i + 2] = dstBlue;
							uriCollection[containerCache + 4 * i + 3] = dstAlpha;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel, blended from a two-byte source with gray at 2·i
		/// and alpha at 2·i + 1. The destination has no alpha, so there is no union-alpha step;
		/// opacity = mask · halvedAlpha / 255² weights the gray mix directly. Example: mask 255 and
		/// alpha 200 give opacity 100/255, and destination 200 over source 0 becomes 200 · 0.608 =
		/// 121.6, stored as 121.
		/// </summary>
		internal override void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					srcAlpha = nextVersion[addressMap + 2 * i + 1];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcGray = nextVersion[addressMap + 2 * i];
						dstGray = uriCollection[containerCache + i];
						var opacity = (double)filterID[childSession + i] * (double)srcAlpha / 255.0 / 255.0;
						double inverse = 1.0 - opacity;
						dstGray = (byte)(dstGray * inverse + srcGray * opacity);
						uriCollection[containerCache + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray destination of one byte per pixel, blended with a packed color whose low byte is
		/// gray and next byte alpha. The alpha is halved, and the mask byte enters opacity as mask
		/// · alpha / 255². A color alpha of 0 or 1 halves to 0, so no pixel changes.
		/// </summary>
		internal override void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstGray;
			byte colorAlpha = (byte)(nextVersion >> 8 & 255);
			byte colorGray = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				if (addressMap[filterID + i] != 0)
				{
					byte srcAlpha = (byte)(colorAlpha / 2);
					if (srcAlpha != 0)
					{
						dstGray = uriCollection[containerCache + i];
						var opacity = (double)addressMap[filterID + i] * (double)srcAlpha / 255.0 / 255.0;
						double inverse = 1.0 - opacity;
						dstGray = (byte)(dstGray * inverse + colorGray * opacity);
						uriCollection[containerCache + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Gray/alpha destination and source of two bytes per pixel each, gray at 2·i and alpha at
		/// 2·i + 1. This follows the per-source RGBA method, with the union-alpha step and opacity
		/// rescale, for a single color channel.
		/// </summary>
		internal override void SavePartition(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstAlpha;
			byte dstGray;
			byte srcAlpha;
			byte srcGray;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					srcAlpha = nextVersion[addressMap + 2 * i + 1];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcGray = nextVersion[addressMap + 2 * i];
						// The destination steps 2 bytes per pixel here, unlike the one-byte gray
						// layout used by CheckConnection.
						dstGray = uriCollection[containerCache + 2 * i];
						dstAlpha = uriCollection[containerCache + 2 * i + 1];
						var opacity = (double)filterID[childSession + i] * (double)srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							var combinedAlpha = (double)dstAlpha / 255.0;
							combinedAlpha = combinedAlpha + opacity - combinedAlpha * opacity;
							dstAlpha = (byte)(combinedAlpha * 255.0);
							opacity /= combinedAlpha;
						}
						double inverse = 1.0 - opacity;
						dstGray = (byte)(dstGray * inverse + srcGray * opacity);
						uriCollection[containerCache + 2 * i] = dstGray;
						uriCollection[containerCache + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Gray/alpha destination blended with a packed color whose low byte is gray and next byte
		/// alpha. The halved alpha times the mask gives opacity. The destination alpha is updated
		/// by the union rule before the gray mix.
		/// </summary>
		internal override void SavePartition(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstAlpha;
			byte dstGray;
			byte colorAlpha = (byte)(nextVersion >> 8 & 255);
			byte colorGray = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				if (addressMap[filterID + i] != 0)
				{
					byte srcAlpha = (byte)(colorAlpha / 2);
					if (srcAlpha != 0)
					{
						dstGray = uriCollection[containerCache + 2 * i];
						dstAlpha = uriCollection[containerCache + 2 * i + 1];
						var opacity = (double)addressMap[filterID + i] * (double)srcAlpha / 255.0 / 255.0;
						if (dstAlpha != 255)
						{
							var combinedAlpha = (double)dstAlpha / 255.0;
							combinedAlpha = combinedAlpha + opacity - combinedAlpha * opacity;
							dstAlpha = (byte)(combinedAlpha * 255.0);
							opacity /= combinedAlpha;
						}
						double inverse = 1.0 - opacity;
						dstGray = (byte)(dstGray * inverse + colorGray * opacity);
						uriCollection[containerCache + 2 * i] = dstGray;
						uriCollection[containerCache + 2 * i + 1] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination blended from a four-byte RGBA source. The source steps 4
		/// bytes per pixel and the destination 3. The destination is treated as opaque, so no alpha
		/// is read or written and opacity is never rescaled.
		/// </summary>
		internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstBlue;
			byte dstRed;
			byte dstGreen;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					srcAlpha = nextVersion[addressMap + 4 * i + 3];
					srcAlpha /= 2;
					if (srcAlpha != 0)
					{
						srcRed = nextVersion[addressMap + 4 * i];
						srcGreen = nextVersion[addressMap + 4 * i + 1];
						srcBlue = nextVersion[addressMap + 4 * i + 2];
						dstRed = uriCollection[containerCache + 3 * i];
						dstGreen = uriCollection[containerCache + 3 * i + 1];
						dstBlue = uriCollection[containerCache + 3 * i + 2];
						// Same opacity as the RGBA method: mask 255 with source alpha 200 (halved
						// to 100) gives 100/255 ≈ 0.392.
						var opacity = (double)filterID[childSession + i] * (double)srcAlpha / 255.0 / 255.0;
						double inverse = 1.0 - opacity;
						dstBlue = (byte)(dstBlue * inverse + srcBlue * opacity);
						dstGreen = (byte)(dstGreen * inverse + srcGreen * opacity);
						dstRed = (byte)(dstRed * inverse + srcRed * opacity);
						uriCollection[containerCache + 3 * i] = dstRed;
						uriCollection[containerCache + 3 * i + 1] = dstGreen;
						uriCollection[containerCache + 3 * i + 2] = dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination blended with one packed ARGB color. Opacity is the halved
		/// color alpha times the mask byte over 255². The color bytes are written in R, G, B order
		/// like the per-source method.
		/// </summary>
		internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstBlue;
			byte dstRed;
			byte dstGreen;
			byte colorAlpha = (byte)(nextVersion >> 24 & 255);
			byte colorRed = (byte)(nextVersion >> 16 & 255);
			byte colorGreen = (byte)(nextVersion >> 8 & 255);
			byte colorBlue = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				if (addressMap[filterID + i] != 0)
				{
					byte srcAlpha = (byte)(colorAlpha / 2);
					if (srcAlpha != 0)
					{
						dstRed = uriCollection[containerCache + 3 * i];
						dstGreen = uriCollection[containerCache + 3 * i + 1];
						dstBlue = uriCollection[containerCache + 3 * i + 2];
						var opacity = (double)addressMap[filterID + i] * (double)srcAlpha / 255.0 / 255.0;
						double inverse = 1.0 - opacity;
						dstBlue = (byte)(dstBlue * inverse + colorBlue * opacity);
						dstGreen = (byte)(dstGreen * inverse + colorGreen * opacity);
						dstRed = (byte)(dstRed * inverse + colorRed * opacity);
						uriCollection[containerCache + 3 * i] = dstRed;
						uriCollection[containerCache + 3 * i + 1] = dstGreen;
						uriCollection[containerCache + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
	}

	/// <summary>
	/// Soft-light style blending. Each color channel takes one of three formulas, chosen by
	/// comparing the masked source with source alpha and the backdrop with its alpha, and the
	/// formulas add the usual (1 − alpha) coverage terms. Colors round to nearest with +0.5 before
	/// the byte cast. Alpha uses the integer union a + b − ((a·b + 255) &gt;&gt; 8). Only the int
	/// ARGB, RGBA byte and RGB byte methods are overridden here.
	/// </summary>
	internal class TeltanexToken : GroupQueue
	{
		public TeltanexToken()
		{
		}

		/// <summary>
		/// Int ARGB destination with per-pixel source; the parameters are laid out as in
		/// DeploymentType's int method. A pixel is left alone when its mask byte is zero or the
		/// masked source alpha is zero. Unlike DeploymentType, the source alpha is not halved.
		/// </summary>
		internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					var srcAlpha = (byte)(nextVersion[addressMap + i] >> 24 & 255);
					var srcRed = (byte)(nextVersion[addressMap + i] >> 16 & 255);
					var srcGreen = (byte)(nextVersion[addressMap + i] >> 8 & 255);
					var srcBlue = (byte)(nextVersion[addressMap + i] & 255);
					// Each source channel is the normalized color times the normalized mask,
					// divided by 65025 = 255², and is not multiplied by source alpha. With mask
					// 255, sourceRed is simply srcRed / 255.
					var sourceRed = (double)srcRed * (double)filterID[childSession + i] / 65025.0;
					var sourceGreen = (double)srcGreen * (double)filterID[childSession + i] / 65025.0;
					var sourceBlue = (double)srcBlue * (double)filterID[childSession + i] / 65025.0;
					var sourceAlpha = (double)srcAlpha * (double)filterID[childSession + i] / 65025.0;
					if (sourceAlpha > 0.0)
					{
						dstAlpha = (byte)(uriCollection[containerCache + i] >> 24 & 255);
						dstRed = (byte)(uriCollection[containerCache + i] >> 16 & 255);
						dstGreen = (byte)(uriCollection[containerCache + i] >> 8 & 255);
						dstBlue = (byte)(uriCollection[containerCache + i] & 255);
						var backRed = (double)dstRed / 255.0;
						var backGreen = (double)dstGreen / 255.0;
						var backBlue = (double)dstBlue / 255.0;
						// A zero backdrop alpha is replaced by 1 so that back / backAlpha in the
						// branches below never divides by zero. The backdrop colors themselves are
						// only normalized, not divided by alpha.
						var alphaBase = (dstAlpha == 0) ? 1 : dstAlpha;
						var backAlpha = (double)alphaBase / 255.0;
						// Skipping the rescale at mask 255 leaves the result unchanged, because
						// (a·255 + 255) >> 8 equals a for every byte a. The rescaled srcAlpha
						// feeds only the output alpha, not the color formulas.
						if (filterID[childSession + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((int)srcAlpha * (int)filterID[childSession + i] + 255 >> 8);
						}
						// Branch 1 is taken when 2·source < sourceAlpha, branch 2 when the
						// backdrop is dark (8·back ≤ backAlpha), and otherwise the square-root
						// branch. Example: sourceRed 0.2, sourceAlpha 1, backRed 0.5, backAlpha 1
						// takes branch 1: 0.5 · (1 + 0.5 · (0.4 − 1)) = 0.35, stored as
						// (byte)(89.25 + 0.5) = 89.
						if (2.0 * sourceRed < sourceAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else if (8.0 * backRed <= backAlpha)
						{
							// Dark-backdrop branch. Example: sourceRed 0.8, sourceAlpha 1, backRed
							// 0.1, backAlpha 1 gives 0.1 · (1 + 0.9 · 0.6 · 2.2) = 0.2188, stored
							// as (byte)(55.79 + 0.5) = 56.
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha) * (3.0 - 8.0 * backRed / backAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else
						{
							// Square-root branch. Example: sourceRed 0.8, sourceAlpha 1, backRed
							// 0.25, backAlpha 1 gives 0.25 + (0.5 − 0.25) · 0.6 = 0.4, stored as
							// (byte)(102 + 0.5) = 102.
							backRed = backRed * sourceAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2.0 * sourceRed - sourceAlpha) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						// Green and blue repeat the same three-way choice on their own values, so
						// the channels of one pixel can take different branches.
						if (2.0 * sourceGreen < sourceAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else if (8.0 * backGreen <= backAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha) * (3.0 - 8.0 * backGreen / backAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else
						{
							backGreen = backGreen * sourceAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2.0 * sourceGreen - sourceAlpha) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceBlue < sourceAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else if (8.0 * backBlue <= backAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha) * (3.0 - 8.0 * backBlue / backAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else
						{
							backBlue = backBlue * sourceAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2.0 * sourceBlue - sourceAlpha) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						// Adding 0.5 before the byte cast rounds to nearest, whereas
						// DeploymentType truncates.
						dstRed = (byte)(backRed * 255.0 + 0.5);
						dstGreen = (byte)(backGreen * 255.0 + 0.5);
						dstBlue = (byte)(backBlue * 255.0 + 0.5);
						// Integer union of the masked source alpha and the backdrop alpha: 128 and
						// 128 give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192. A zero backdrop
						// alpha is used as 0 here, not the 1 substituted for division above.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						uriCollection[containerCache + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (int)dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// Int ARGB destination blended with one packed ARGB color and mask addressMap from
		/// filterID. The color is unpacked once outside the loop. srcAlpha starts as the color
		/// alpha and is rescaled only when the mask byte is below 255.
		/// </summary>
		internal override void UpdateFile(int[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte colorAlpha = (byte)(nextVersion >> 24 & 255);
			byte colorRed = (byte)(nextVersion >> 16 & 255);
			byte colorGreen = (byte)(nextVersion >> 8 & 255);
			byte colorBlue = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				if (addressMap[filterID + i] != 0)
				{
					var sourceRed = (double)colorRed * (double)addressMap[filterID + i] / 65025.0;
					var sourceGreen = (double)colorGreen * (double)addressMap[filterID + i] / 65025.0;
					var sourceBlue = (double)colorBlue * (double)addressMap[filterID + i] / 65025.0;
					var sourceAlpha = (double)colorAlpha * (double)addressMap[filterID + i] / 65025.0;
					if (sourceAlpha > 0.0)
					{
						dstAlpha = (byte)(uriCollection[containerCache + i] >> 24 & 255);
						dstRed = (byte)(uriCollection[containerCache + i] >> 16 & 255);
						dstGreen = (byte)(uriCollection[containerCache + i] >> 8 & 255);
						dstBlue = (byte)(uriCollection[containerCache + i] & 255);
						var backRed = (double)dstRed / 255.0;
						var backGreen = (double)dstGreen / 255.0;
						var backBlue = (double)dstBlue / 255.0;
						var alphaBase = (dstAlpha == 0) ? 1 : dstAlpha;
						var backAlpha = (double)alphaBase / 255.0;
						byte srcAlpha = colorAlpha;
						if (addressMap[filterID + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((int)colorAlpha * (int)addressMap[filterID + i] + 255 >> 8);
						}
						if (2.0 * sourceRed < sourceAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else if (8.0 * backRed <= backAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha) * (3.0 - 8.0 * backRed / backAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else
						{
							backRed = backRed * sourceAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2.0 * sourceRed - sourceAlpha) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceGreen < sourceAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else if (8.0 * backGreen <= backAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha) * (3.0 - 8.0 * backGreen / backAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else
						{
							backGreen = backGreen * sourceAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2.0 * sourceGreen - sourceAlpha) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceBlue < sourceAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else if (8.0 * backBlue <= backAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha) * (3.0 - 8.0 * backBlue / backAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else
						{
							backBlue = backBlue * sourceAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2.0 * sourceBlue - sourceAlpha) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						dstRed = (byte)(backRed * 255.0 + 0.5);
						dstGreen = (byte)(backGreen * 255.0 + 0.5);
						dstBlue = (byte)(backBlue * 255.0 + 0.5);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						uriCollection[containerCache + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + (int)dstBlue;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte destination and source, R, G, B, A at offsets 0 to 3 of each 4-byte pixel.
		/// This is the same blend as the int ARGB method, and all four bytes are written back.
		/// </summary>
		internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte dstBlue;
			byte srcAlpha;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					var srcRed = nextVersion[addressMap + 4 * i];
					var srcGreen = nextVersion[addressMap + 4 * i + 1];
					var srcBlue = nextVersion[addressMap + 4 * i + 2];
					// srcAlpha is read here in full, without halving, and is rescaled by the mask
					// only for the output alpha.
					srcAlpha = nextVersion[addressMap + 4 * i + 3];
					var sourceRed = (double)srcRed * (double)filterID[childSession + i] / 65025.0;
					var sourceGreen = (double)srcGreen * (double)filterID[childSession + i] / 65025.0;
					var sourceBlue = (double)srcBlue * (double)filterID[childSession + i] / 65025.0;
					var sourceAlpha = (double)srcAlpha * (double)filterID[childSession + i] / 65025.0;
					if (sourceAlpha > 0.0)
					{
						dstRed = uriCollection[containerCache + 4 * i];
						dstGreen = uriCollection[containerCache + 4 * i + 1];
						dstBlue = uriCollection[containerCache + 4 * i + 2];
						dstAlpha = uriCollection[containerCache + 4 * i + 3];
						var backRed = (double)dstRed / 255.0;
						var backGreen = (double)dstGreen / 255.0;
						var backBlue = (double)dstBlue / 255.0;
						var alphaBase = (dstAlpha == 0) ? 1 : dstAlpha;
						var backAlpha = (double)alphaBase / 255.0;
						if (filterID[childSession + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((int)srcAlpha * (int)filterID[childSession + i] + 255 >> 8);
						}
						if (2.0 * sourceRed < sourceAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else if (8.0 * backRed <= backAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha) * (3.0 - 8.0 * backRed / backAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else
						{
							backRed = backRed * sourceAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2.0 * sourceRed - sourceAlpha) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceGreen < sourceAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else if (8.0 * backGreen <= backAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha) * (3.0 - 8.0 * backGreen / backAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else
						{
							backGreen = backGreen * sourceAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2.0 * sourceGreen - sourceAlpha) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceBlue < sourceAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else if (8.0 * backBlue <= backAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha) * (3.0 - 8.0 * backBlue / backAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else
						{
							backBlue = backBlue * sourceAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2.0 * sourceBlue - sourceAlpha) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						dstRed = (byte)(backRed * 255.0 + 0.5);
						dstGreen = (byte)(backGreen * 255.0 + 0.5);
						dstBlue = (byte)(backBlue * 255.0 + 0.5);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						uriCollection[containerCache + 4 * i] = dstRed;
						uriCollection[containerCache + 4 * i + 1] = dstGreen;
						uriCollection[containerCache + 4 * i + 2] = dstBlue;
						uriCollection[containerCache + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// RGBA byte destination blended with one packed ARGB color. The color channels are
		/// unpacked once, while the mask byte from addressMap at filterID varies per pixel. All
		/// four destination bytes are written.
		/// </summary>
		internal override void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			byte dstAlpha;
			byte dstRed;
			byte dstGreen;
			byte colorAlpha = (byte)(nextVersion >> 24 & 255);
			byte colorRed = (byte)(nextVersion >> 16 & 255);
			byte colorGreen = (byte)(nextVersion >> 8 & 255);
			byte colorBlue = (byte)(nextVersion & 255);
			for (int i = 0; i < filterInitialized; i++)
			{
				if (addressMap[filterID + i] != 0)
				{
					var sourceRed = (double)colorRed * (double)addressMap[filterID + i] / 65025.0;
					var sourceGreen = (double)colorGreen * (double)addressMap[filterID + i] / 65025.0;
					var sourceBlue = (double)colorBlue * (double)addressMap[filterID + i] / 65025.0;
					var sourceAlpha = (double)colorAlpha * (double)addressMap[filterID + i] / 65025.0;
					if (sourceAlpha > 0.0)
					{
						dstRed = uriCollection[containerCache + 4 * i];
						dstGreen = uriCollection[containerCache + 4 * i + 1];
						var dstBlue = uriCollection[containerCache + 4 * i + 2];
						dstAlpha = uriCollection[containerCache + 4 * i + 3];
						var backRed = (double)dstRed / 255.0;
						var backGreen = (double)dstGreen / 255.0;
						var backBlue = (double)dstBlue / 255.0;
						var alphaBase = (dstAlpha == 0) ? 1 : dstAlpha;
						var backAlpha = (double)alphaBase / 255.0;
						byte srcAlpha = colorAlpha;
						if (addressMap[filterID + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((int)colorAlpha * (int)addressMap[filterID + i] + 255 >> 8);
						}
						if (2.0 * sourceRed < sourceAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else if (8.0 * backRed <= backAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha) * (3.0 - 8.0 * backRed / backAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else
						{
							backRed = backRed * sourceAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2.0 * sourceRed - sourceAlpha) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceGreen < sourceAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else if (8.0 * backGreen <= backAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha) * (3.0 - 8.0 * backGreen / backAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else
						{
							backGreen = backGreen * sourceAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2.0 * sourceGreen - sourceAlpha) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceBlue < sourceAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else if (8.0 * backBlue <= backAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha) * (3.0 - 8.0 * backBlue / backAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else
						{
							backBlue = backBlue * sourceAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2.0 * sourceBlue - sourceAlpha) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						dstRed = (byte)(backRed * 255.0 + 0.5);
						dstGreen = (byte)(backGreen * 255.0 + 0.5);
						dstBlue = (byte)(backBlue * 255.0 + 0.5);
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						uriCollection[containerCache + 4 * i] = dstRed;
						uriCollection[containerCache + 4 * i + 1] = dstGreen;
						uriCollection[containerCache + 4 * i + 2] = dstBlue;
						uriCollection[containerCache + 4 * i + 3] = dstAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte RGB destination blended from a four-byte RGBA source. The backdrop is taken
		/// as opaque (alpha 255, so backAlpha is 1), which makes every sourceX · (1 − backAlpha)
		/// term vanish. Only the three color bytes are written, stepping 3 bytes per destination
		/// pixel and 4 per source pixel.
		/// </summary>
		internal override void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			byte dstAlpha;
			byte dstBlue;
			byte dstRed;
			byte dstGreen;
			byte srcAlpha;
			for (int i = 0; i < filterInitialized; i++)
			{
				if (filterID[childSession + i] != 0)
				{
					var srcRed = nextVersion[addressMap + 4 * i];
					var srcGreen = nextVersion[addressMap + 4 * i + 1];
					var srcBlue = nextVersion[addressMap + 4 * i + 2];
					srcAlpha = nextVersion[addressMap + 4 * i + 3];
					var sourceRed = (double)srcRed * (double)filterID[childSession + i] / 65025.0;
					var sourceGreen = (double)srcGreen * (double)filterID[childSession + i] / 65025.0;
					var sourceBlue = (double)srcBlue * (double)filterID[childSession + i] / 65025.0;
					var sourceAlpha = (double)srcAlpha * (double)filterID[childSession + i] / 65025.0;
					if (sourceAlpha > 0.0)
					{
						dstRed = uriCollection[containerCache + 3 * i];
						dstGreen = uriCollection[containerCache + 3 * i + 1];
						dstBlue = uriCollection[containerCache + 3 * i + 2];
						// A fixed alpha of 255 stands in for the missing alpha byte, so the
						// zero-alpha guard below never triggers.
						dstAlpha = byte.MaxValue;
						var backRed = (double)dstRed / 255.0;
						var backGreen = (double)dstGreen / 255.0;
						var backBlue = (double)dstBlue / 255.0;
						var alphaBase = (dstAlpha == 0) ? 1 : dstAlpha;
						var backAlpha = (double)alphaBase / 255.0;
						if (filterID[childSession + i] < byte.MaxValue)
						{
							srcAlpha = (byte)((int)srcAlpha * (int)filterID[childSession + i] + 255 >> 8);
						}
						if (2.0 * sourceRed < sourceAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else if (8.0 * backRed <= backAlpha)
						{
							backRed = backRed * (sourceAlpha + (1.0 - backRed / backAlpha) * (2.0 * sourceRed - sourceAlpha) * (3.0 - 8.0 * backRed / backAlpha)) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						else
						{
							backRed = backRed * sourceAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2.0 * sourceRed - sourceAlpha) + sourceRed * (1.0 - backAlpha) + backRed * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceGreen < sourceAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else if (8.0 * backGreen <= backAlpha)
						{
							backGreen = backGreen * (sourceAlpha + (1.0 - backGreen / backAlpha) * (2.0 * sourceGreen - sourceAlpha) * (3.0 - 8.0 * backGreen / backAlpha)) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						else
						{
							backGreen = backGreen * sourceAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2.0 * sourceGreen - sourceAlpha) + sourceGreen * (1.0 - backAlpha) + backGreen * (1.0 - sourceAlpha);
						}
						if (2.0 * sourceBlue < sourceAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else if (8.0 * backBlue <= backAlpha)
						{
							backBlue = backBlue * (sourceAlpha + (1.0 - backBlue / backAlpha) * (2.0 * sourceBlue - sourceAlpha) * (3.0 - 8.0 * backBlue / backAlpha)) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						else
						{
							backBlue = backBlue * sourceAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2.0 * sourceBlue - sourceAlpha) + sourceBlue * (1.0 - backAlpha) + backBlue * (1.0 - sourceAlpha);
						}
						dstRed = (byte)(backRed * 255.0 + 0.5);
						dstGreen = (byte)(backGreen * 255.0 + 0.5);
						dstBlue = (byte)(backBlue * 255.0 + 0.5);
						uriCollection[containerCache + 3 * i] = dstRed;
						uriCollection[containerCache + 3 * i + 1] = dstGreen;
						uriCollection[containerCache + 3 * i + 2] = dstBlue;
					}
				}
			}
		}
	}

	/// <summary>
	/// Callback signature that takes only the rendering graphics state; PageInvoker and
	/// WindowInvoker below share this exact signature.
	/// </summary>
	internal delegate void ActivatorCollection(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Enum with three members; the same member names appear in BuilderProvider (five members) and
	/// DockingPaneTree (four members).
	/// </summary>
	internal enum AssistantFactory
	{
		uriCollection,
		containerCache,
		filterInitialized
	}

	internal enum BuilderProvider
	{
		uriCollection,
		containerCache,
		filterInitialized,
		nextVersion,
		addressMap
	}

	/// <summary>
	/// Path callback signature with a fill mode and a flag marking text paths; SolutionList and
	/// ToolboxDesigner declare the identical parameter list.
	/// </summary>
	internal delegate void ClientCollection(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Callback signature that takes a shading together with the current graphics state.
	/// </summary>
	internal delegate void ControlService(GraphicShading sh, PdfRenderingGraphicsState gs);

	/// <summary>
	/// Callback signature that takes an image together with the current graphics state.
	/// </summary>
	internal delegate void DockingPaneAttribute(GraphicImage img, PdfRenderingGraphicsState gs);

	internal enum DockingPaneTree
	{
		uriCollection,
		containerCache,
		filterInitialized,
		nextVersion
	}

	internal delegate void PageInvoker(PdfRenderingGraphicsState gs);

	internal delegate void SolutionList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);

	internal delegate void ToolboxDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);

	internal delegate void WindowInvoker(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Pattern callback that takes the pattern's COS dictionary, the graphics state, and whether
	/// the pattern applies to a stroke rather than a fill.
	/// </summary>
	internal delegate void WindowResolver(Core.Cos.PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
