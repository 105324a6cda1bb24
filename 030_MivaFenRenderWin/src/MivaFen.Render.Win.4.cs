/*
 * Blends a run of pixels, either from a source span or from one packed color, into a destination
 * span in place, weighting each pixel by a byte coverage mask. BitmapManager is the base: every
 * virtual member throws NotSupportedException except the color overload of CopyEmulator, which
 * returns without doing anything. StoreDictionary overrides all ten members with floating-point
 * source-over blending that also updates destination alpha. AddinDesigner overrides eight of them
 * with an integer two-branch per-channel formula and leaves ReplaceReference to the throwing base.
 * Each member name picks a destination layout: packed ARGB ints, RGBA bytes, RGB bytes, gray
 * bytes, or gray-alpha byte pairs. No state is shared between calls, so a caller only picks an
 * instance and passes arrays and offsets.
 */
using System;
using System.Runtime.CompilerServices;
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Source-over blending computed in doubles. The output alpha is the union of the two alphas,
	/// and the colour mix uses the source's share of that union, so a transparent destination takes
	/// the source colour unchanged. Every override walks i from 0 to count - 1, and a count of zero
	/// or less writes nothing. Each array must hold its offset plus count pixels at its layout's
	/// stride, or the loop throws IndexOutOfRangeException partway through with earlier pixels
	/// already written.
	/// </summary>
	internal class StoreDictionary:BitmapManager
	{
		/// <summary>
		/// Works on packed ints with alpha in bits 24-31, red in 16-23, green in 8-15 and blue in
		/// 0-7, for both source and destination.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destA;
				byte destR;
				byte destG;
				byte destB;
				byte sourceA;
				byte sourceR;
				byte sourceG;
				byte sourceB;
				double sourceFactor;
				double outAlpha;
				double destFactor;

				for (int i = 0; i < count; i++)
				{
					// Scales the source alpha by the mask and rounds up by 255 before dividing by
					// 256. A mask of 0 gives 0, so no separate mask test is needed. Worked case:
					// alpha 255 and mask 128 give (32640 + 255) >> 8 = 128.
					sourceA = (byte)(((source[sourceOffset + i] >> 24 & 0xFF) * mask[maskOffset + i] + 0xFF) >> 8);
					if (sourceA != 0)
					{
						// This value reaches 255 only when source alpha and mask are both 255, so
						// the whole source int, alpha included, can be copied without blending.
						if (sourceA == 0xFF)
						{
							destination[destinationOffset + i] = source[sourceOffset + i];
						}
						else
						{
							sourceR = (byte)(source[sourceOffset + i] >> 16 & 0xFF);
							sourceG = (byte)(source[sourceOffset + i] >> 8 & 0xFF);
							sourceB = (byte)(source[sourceOffset + i] >> 0 & 0xFF);
							// Destination channels are read only on the partial-coverage path, so
							// fully opaque pixels skip this unpacking.
							destA = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
							destR = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
							destG = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
							destB = (byte)(destination[destinationOffset + i] >> 0 & 0xFF);

							sourceFactor = sourceA / 255d;
							// An opaque destination stays opaque and keeps the plain mix.
							// Otherwise the union alpha is computed and the source weight is
							// rescaled to the source's share of it.
							if (destA != 0xFF)
							{
								outAlpha = destA / 255d;
								// Union of the two alphas, a + b - ab. With destination alpha 128
								// and source factor 128/255, this gives about 0.752, and the byte
								// below becomes 191 after truncation.
								outAlpha = outAlpha + sourceFactor - (outAlpha * sourceFactor);
								destA = (byte)(outAlpha * 255);
								// Turns the weight into the source's share of the union. With
								// destination alpha 0 the union equals the source factor, so the
								// weight becomes 1 and the colour is taken from the source alone.
								// The union cannot be zero here because sourceA is nonzero.
								sourceFactor /= outAlpha;					
							}

							// The destination keeps whatever weight the source does not take, so
							// the two weights always sum to one.
							destFactor = 1d - sourceFactor;
							destB = (byte)(destB * destFactor + (sourceB * sourceFactor));
							destG = (byte)(destG * destFactor + (sourceG * sourceFactor));
							destR = (byte)(destR * destFactor + (sourceR * sourceFactor));
							
							// The shifted fields do not overlap, so addition acts as a bitwise OR.
							// An alpha of 128 or more makes the packed int negative, which matches
							// the packed format.
							destination[destinationOffset + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
						}
					}							
				}
			}
		}


		/// <summary>
		/// Blends one packed ARGB colour into packed ints, with each pixel's effective alpha being
		/// the colour's alpha scaled by that pixel's mask.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destR;
			byte destG;
			byte destB;

			// The colour is unpacked once, outside the loop, because it is the same for every
			// pixel.
			byte colorA = (byte)(color >> 24 & 0xFF);
			byte sourceA;
			byte colorR = (byte)(color >> 16 & 0xFF);
			byte colorG = (byte)(color >> 8 & 0xFF);
			byte colorB = (byte)(color >> 0 & 0xFF);

			{
				double sourceFactor;
				double outAlpha;
				double destFactor;

				for (int i = 0; i < count; i++)
				{
					// Same rounding as the span overload: only colour alpha 255 with mask 255
					// reaches 255, and mask 0 always gives 0.
					sourceA = (byte)((colorA * mask[maskOffset + i] + 0xFF) >> 8);
					if (sourceA != 0)
					{
						if (sourceA == 0xFF)
						{
							// Under full coverage the colour is stored unchanged, including its
							// own alpha of 255.
							destination[destinationOffset + i] = color;
						}
						else
						{
							destA = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
							destR = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
							destG = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
							destB = (byte)(destination[destinationOffset + i] >> 0 & 0xFF);

							// From here the maths is the same as the source-span overload, with
							// the fixed colour channels taking the place of per-pixel source
							// channels.
							sourceFactor = sourceA / 255d;
							if (destA != 0xFF)
							{
								outAlpha = destA / 255d;
								outAlpha = outAlpha + sourceFactor - (outAlpha * sourceFactor);
								destA = (byte)(outAlpha * 255);
								sourceFactor /= outAlpha;					
							}

							destFactor = 1d - sourceFactor;
							destB = (byte)(destB * destFactor + (colorB * sourceFactor));
							destG = (byte)(destG * destFactor + (colorG * sourceFactor));
							destR = (byte)(destR * destFactor + (colorR * sourceFactor));

							destination[destinationOffset + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
						}
					}								
				}

			}
		}

		/// <summary>
		/// Works on byte spans where each pixel is four bytes in R, G, B, A order, in both source
		/// and destination. Pixel i starts at offset + 4i.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destA;
				byte destR;
				byte destG;
				byte destB;
				byte sourceA;
				byte sourceR;
				byte sourceG;
				byte sourceB;
				double sourceFactor;
				double outAlpha;
				double destFactor;

				for (int i = 0; i < count; i++)
				{
					// The mask is tested first so pixels with no coverage never touch the source.
					// There is no fully-opaque shortcut in this overload, so every covered pixel
					// goes through the blend.
					if (mask[maskOffset + i] != 0)
					{
						sourceA = source[sourceOffset + i * 4 + 3];
						if (sourceA != 0)
						{
							sourceR = source[sourceOffset + i * 4 + 0];
							sourceG = source[sourceOffset + i * 4 + 1];
							sourceB = source[sourceOffset + i * 4 + 2];
							destR = destination[destinationOffset + i * 4 + 0];
							destG = destination[destinationOffset + i * 4 + 1];
							destB = destination[destinationOffset + i * 4 + 2];
							destA = destination[destinationOffset + i * 4 + 3];

							// Mask and alpha are multiplied as ints, at most 65025, and then
							// normalised to 0..1. Worked case: mask 128 and alpha 255 give 32640 /
							// 65025, about 0.502.
							sourceFactor = mask[maskOffset + i] * sourceA / 255d / 255d;
							if (destA != 0xFF)
							{
								outAlpha = destA / 255d;
								outAlpha = outAlpha + sourceFactor - (outAlpha * sourceFactor);
								destA = (byte)(outAlpha * 255);
								sourceFactor /= outAlpha;
							}
							destFactor = 1d - sourceFactor;
							destB = (byte)(destB * destFactor + (sourceB * sourceFactor));
							destG = (byte)(destG * destFactor + (sourceG * sourceFactor));
							destR = (byte)(destR * destFactor + (sourceR * sourceFactor));

							// Channels are written back in the same R, G, B, A byte order they
							// were read in.
							destination[destinationOffset + i * 4 + 0] = destR;
							destination[destinationOffset + i * 4 + 1] = destG;
							destination[destinationOffset + i * 4 + 2] = destB;
							destination[destinationOffset + i * 4 + 3] = destA;
						}
					}	
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB colour into four-byte RGBA pixels. The colour is given as an int
		/// but stored here as separate bytes.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destR;
			byte destG;
			byte destB;

			byte colorA = (byte)(color >> 24 & 0xFF);
			byte sourceA;
			byte colorR = (byte)(color >> 16 & 0xFF);
			byte colorG = (byte)(color >> 8 & 0xFF);
			byte colorB = (byte)(color >> 0 & 0xFF);

			{
				double sourceFactor;
				double outAlpha;
				double destFactor;

				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Addition binds tighter than the shift, so this equals (colorA * mask +
						// 255) >> 8, the same rounding used in the int overloads.
						sourceA = (byte)(colorA * mask[maskOffset + i] + 0xFF >> 8);
						if (sourceA != 0)
						{
							// Full coverage writes the colour's channels directly. The alpha byte
							// written is sourceA, which equals 255 on this path.
							if (sourceA == 0xFF)
							{
								destination[destinationOffset + i * 4 + 0] = colorR;
								destination[destinationOffset + i * 4 + 1] = colorG;
								destination[destinationOffset + i * 4 + 2] = colorB;
								destination[destinationOffset + i * 4 + 3] = sourceA;
							}
							else
							{
								destR = destination[destinationOffset + i * 4 + 0];
								destG = destination[destinationOffset + i * 4 + 1];
								destB = destination[destinationOffset + i * 4 + 2];
								destA = destination[destinationOffset + i * 4 + 3];

								// Weight used on the partial path. The union-alpha adjustment
								// below matches the other overloads.
								sourceFactor = sourceA / 255d;
								if (destA != 0xFF)
								{
									outAlpha = destA / 255d;
									outAlpha = outAlpha + sourceFactor - (outAlpha * sourceFactor);
									destA = (byte)(outAlpha * 255);
									sourceFactor /= outAlpha;					
								}

								destFactor = 1d - sourceFactor;
								destB = (byte)(destB * destFactor + (colorB * sourceFactor));
								destG = (byte)(destG * destFactor + (colorG * sourceFactor));
								destR = (byte)(destR * destFactor + (colorR * sourceFactor));

								destination[destinationOffset + i * 4 + 0] = destR;
								destination[destinationOffset + i * 4 + 1] = destG;
								destination[destinationOffset + i * 4 + 2] = destB;
								destination[destinationOffset + i * 4 + 3] = destA;
							}
						}								
					}	
				}
			}
		}

		/// <summary>
		/// Blends four-byte RGBA source pixels into three-byte RGB destination pixels. The
		/// destination has no alpha, so it is treated as opaque and only a straight linear mix is
		/// done. The source stride is 4 and the destination stride is 3.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destR;
				byte destG;
				byte destB;
				byte sourceA;
				byte sourceR;
				byte sourceG;
				byte sourceB;
				double sourceFactor;
				double destFactor;
					
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceA = source[sourceOffset + i * 4 + 3];
						if (sourceA != 0)
						{
							sourceR = source[sourceOffset + i * 4 + 0];
							sourceG = source[sourceOffset + i * 4 + 1];
							sourceB = source[sourceOffset + i * 4 + 2];
							// Destination pixel i starts at offset + 3i because the destination
							// has no alpha byte.
							destR = destination[destinationOffset + i * 3 + 0];
							destG = destination[destinationOffset + i * 3 + 1];
							destB = destination[destinationOffset + i * 3 + 2];
								
							// The weight is mask times source alpha over 255 squared. With no
							// destination alpha there is no union step, and the destination keeps
							// 1 minus this weight.
							sourceFactor = mask[maskOffset + i] * sourceA / 255d / 255d;
							destFactor = 1d - sourceFactor;
							destB = (byte)(destB * destFactor + sourceB * sourceFactor);
							destG = (byte)(destG * destFactor + sourceG * sourceFactor);
							destR = (byte)(destR * destFactor + sourceR * sourceFactor);

							destination[destinationOffset + i * 3 + 0] = destR;
							destination[destinationOffset + i * 3 + 1] = destG;
							destination[destinationOffset + i * 3 + 2] = destB;
						}
					}	
				}

			}
		}

		/// <summary>
		/// Blends one packed ARGB colour into three-byte RGB pixels, with the colour alpha scaled
		/// by each pixel's mask.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destR;
			byte destG;
			byte destB;

			byte colorA = (byte)(color >> 24 & 0xFF);
			byte colorR = (byte)(color >> 16 & 0xFF);
			byte colorG = (byte)(color >> 8 & 0xFF);
			byte colorB = (byte)(color >> 0 & 0xFF);

			{
				double sourceFactor;
				double destFactor;


				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// A colour alpha of 0 leaves every pixel unchanged, since the blend weight
						// would be zero.
						if (colorA != 0)
						{
							destR = destination[destinationOffset + i * 3 + 0];
							destG = destination[destinationOffset + i * 3 + 1];
							destB = destination[destinationOffset + i * 3 + 2];

							// Worked case: colour alpha 255 and mask 255 give weight 1, so the
							// pixel becomes the colour exactly. Mask 128 gives a weight of about
							// 0.502.
							sourceFactor = mask[maskOffset + i] * colorA / 255d / 255d;
							destFactor = 1d - sourceFactor;
							destB = (byte)(destB * destFactor + colorB * sourceFactor);
							destG = (byte)(destG * destFactor + colorG * sourceFactor);
							destR = (byte)(destR * destFactor + colorR * sourceFactor);

							destination[destinationOffset + i * 3 + 0] = destR;
							destination[destinationOffset + i * 3 + 1] = destG;
							destination[destinationOffset + i * 3 + 2] = destB;
						}
					}	
				}

			}
		}

		/// <summary>
		/// Blends two-byte gray-alpha source pixels (gray first, then alpha) into one-byte gray
		/// destination pixels, which are treated as opaque.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destGray;
				byte sourceA;
				byte sourceGray;
				double sourceFactor;
				double destFactor;

				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The source stride is 2 and the destination stride is 1, so source pixel
						// i starts at offset + 2i while destination pixel i is at offset + i.
						sourceA = source[sourceOffset + 2 * i + 1];
						if (sourceA != 0)
						{
							sourceGray = source[sourceOffset + 2 * i + 0];
							destGray = destination[destinationOffset + i];

							// Same weighting as the RGB case, applied to a single gray channel.
							sourceFactor = mask[maskOffset + i] * sourceA / 255d / 255d;
							destFactor = 1d - sourceFactor;
							destGray = (byte)(destGray * destFactor + (sourceGray * sourceFactor));
							
							destination[destinationOffset + i] = destGray;
						}
					}							
				}
			}

		}

		/// <summary>
		/// Blends one gray colour into one-byte gray pixels.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destGray;
			// For gray targets the colour int carries alpha in bits 8-15 and gray in bits 0-7, not
			// the ARGB layout. For example, 0x80C0 gives alpha 128 and gray 192.
			byte colorA = (byte)(color >> 8 & 0xFF);
			byte colorGray = (byte)(color >> 0 & 0xFF);

			{
				double sourceFactor;
				double destFactor;

				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						if (colorA != 0)
						{
							destGray = destination[destinationOffset + i];
							// Weight is mask times colour alpha over 255 squared. The gray value
							// is then mixed linearly.
							sourceFactor = mask[maskOffset + i] * colorA / 255d / 255d;
							destFactor = 1d - sourceFactor;
							destGray = (byte)(destGray * destFactor + (colorGray * sourceFactor));
							
							destination[destinationOffset + i] = destGray;
						}
					}	
				}
			}
		}

		/// <summary>
		/// Blends gray-alpha source pixels into gray-alpha destination pixels, both two bytes per
		/// pixel with gray first. The destination alpha is updated the same way as in the RGBA
		/// overloads.
		/// </summary>
		internal override void ReplaceReference(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			{
				byte destA;
				byte destGray;
				byte sourceA;
				byte sourceGray;
				double sourceFactor;
				double destFactor;
				double outAlpha;

				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceA = source[sourceOffset + 2 * i + 1];
						if (sourceA != 0)
						{
							sourceGray = source[sourceOffset + 2 * i + 0];
							destGray = destination[destinationOffset + i * 2 + 0];
							// The destination alpha byte is read because, unlike the one-byte gray
							// target, this layout can be translucent.
							destA = destination[destinationOffset + i * 2 + 1];

							sourceFactor = mask[maskOffset + i] * sourceA / 255d / 255d;
							// As in the colour overloads, a non-opaque destination gets the union
							// alpha and the source weight is rescaled to its share, so a
							// destination with alpha 0 takes the source gray directly.
							if (destA != 0xFF)
							{
								outAlpha = destA / 255d;
								outAlpha = outAlpha + sourceFactor - (outAlpha * sourceFactor);
								destA = (byte)(outAlpha * 255);
								sourceFactor /= outAlpha;
							}
							destFactor = 1d - sourceFactor;
							destGray = (byte)(destGray * destFactor + (sourceGray * sourceFactor));

							// Both bytes are written back, because the alpha may have grown even
							// when the gray value did not change.
							destination[destinationOffset + i * 2 + 0] = destGray;
							destination[destinationOffset + i * 2 + 1] = destA;						
						}
					}							
				}
			}
		}

		/// <summary>
		/// Blends one gray colour, packed with alpha in bits 8-15 and gray in bits 0-7, into
		/// two-byte gray-alpha pixels.
		/// </summary>
		internal override void ReplaceReference(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destGray;
			byte colorA = (byte)(color >> 8 & 0xFF);
			byte colorGray = (byte)(color >> 0 & 0xFF);

			{
				double sourceFactor;
				double destFactor;
				double outAlpha;

				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						if (colorA != 0)
						{
							destGray = destination[destinationOffset + i * 2 + 0];
							destA = destination[destinationOffset + i * 2 + 1];

							// From this point the step is identical to the span overload, with the
							// fixed colour gray in place of the per-pixel source gray.
							sourceFactor = mask[maskOffset + i] * colorA / 255d / 255d;
							if (destA != 0xFF)
							{
								outAlpha = destA / 255d;
								outAlpha = outAlpha + sourceFactor - (outAlpha * sourceFactor);
								destA = (byte)(outAlpha * 255);
								sourceFactor /= outAlpha;
							}
							destFactor = 1d - sourceFactor;
							destGray = (byte)(destGray * destFactor + (colorGray * sourceFactor));

							destination[destinationOffset + i * 2 + 0] = destGray;
							destination[destinationOffset + i * 2 + 1] = destA;						
						}
					}	
				}
			}
		}
	}

	/// <summary>
	/// Base of the blenders. Each operation a subclass does not override throws
	/// NotSupportedException, so callers must pick an instance that supports the layout they pass.
	/// </summary>
	internal class BitmapManager
	{
		internal virtual void AllocateTextFile(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void AllocateTextFile(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void AllocateTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void AllocateTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void RebuildEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void RebuildEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void ReplaceReference(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void ReplaceReference(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		internal virtual void CopyEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Unlike the other base members, this overload has an empty body, so calling it on an
		/// instance that does not override it leaves the destination as it is.
		/// </summary>
		internal virtual void CopyEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
		}

	}	

	/// <summary>
	/// Integer blender. For each channel it takes one of two branches depending on how the source
	/// and destination values, weighted by each other's alpha, compare with the product of the
	/// alphas. The output alpha is the rounded union of the two alphas. It does not override
	/// ReplaceReference, so that operation throws from the base class.
	/// </summary>
	internal class AddinDesigner:BitmapManager
	{
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destR;
			byte destG;
			byte destB;
			byte sourceA;
			byte sourceR;
			byte sourceG;
			byte sourceB;

			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceA = (byte)(source[sourceOffset + i] >> 24 & 0xFF);
						sourceR = (byte)(source[sourceOffset + i] >> 16 & 0xFF);
						sourceG = (byte)(source[sourceOffset + i] >> 8 & 0xFF);
						sourceB = (byte)(source[sourceOffset + i] >> 0 & 0xFF);

						// A mask of 255 leaves the alpha untouched instead of running it through
						// the rounding formula. For alpha 100 both routes give 100 anyway.
						if (mask[maskOffset + i] < 255)
						{
							// Worked case: alpha 200 and mask 64 give (12800 + 255) >> 8 = 51.
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						// Pixels whose scaled alpha drops to 0 are skipped, so the destination,
						// including its alpha, is left unchanged.
						if (sourceA != 0)
						{
							destA = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
							destR = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
							destG = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
							destB = (byte)(destination[destinationOffset + i] >> 0 & 0xFF);

							// These complements weight the parts of each colour that the other
							// layer does not cover.
							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destRWeighted = destR * sourceA;
							int destGWeighted = destG * sourceA;
							int destBWeighted = destB * sourceA;
							int sourceRWeighted = sourceR * destA;
							int sourceGWeighted = sourceG * destA;
							int sourceBWeighted = sourceB * destA;
							// All products stay in int range, at most 255 * 255, because every
							// factor is a byte.
							int alphaProduct = sourceA * destA;

							// Compares sR*dA + dR*sA with sA*dA. When it is at least as large, the
							// channel is the rounded (sA*dA + sR*(255-dA) + dR*(255-sA)) / 256.
							// Otherwise it is dR*sA divided by (255 - sR*256/sA), plus the rounded
							// complement terms. Worked case with both layers opaque, sR 100 and dR
							// 100: 51000 < 65025, so the result is 25500 / 155 + 0 = 164.
							destR = (byte)((sourceRWeighted + destRWeighted) >= alphaProduct ?
								(alphaProduct + (sourceR * inverseDestA) + (destR * inverseSourceA) + 0xFF) >> 8 :
								(destRWeighted) / (255 - ((sourceR << 8) / sourceA)) + ((sourceR * inverseDestA + destR * inverseSourceA + 0xFF) >> 8));

							destG = (byte)((sourceGWeighted + destGWeighted) >= alphaProduct ? 
								(alphaProduct + (sourceG * inverseDestA) + (destG * inverseSourceA) + 0xFF) >> 8 : 
								(destGWeighted) / (255 - ((sourceG << 8) / sourceA)) + ((sourceG * inverseDestA + destG * inverseSourceA + 0xFF) >> 8));

							destB = (byte)((sourceBWeighted + destBWeighted) >= alphaProduct ?
								(alphaProduct + (sourceB * inverseDestA) + (destB * inverseSourceA) + 0xFF) >> 8 :
								(destBWeighted) / (255 - ((sourceB << 8) / sourceA)) + ((sourceB * inverseDestA + destB * inverseSourceA + 0xFF) >> 8));

							// Union alpha in integer form, a + b - ab/255 rounded up. Worked case:
							// 128 and 128 give 256 - ((16384 + 255) >> 8) = 192.
							destA = (byte)(sourceA + destA - ((sourceA * destA + 0xFF) >> 8));

							// Packed the same way as in StoreDictionary: the fields do not
							// overlap, so the sum equals an OR.
							destination[destinationOffset + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
						}
					}	
				}
			}
		}

		/// <summary>
		/// Same per-channel formula as the span overload, but with one packed ARGB colour as the
		/// source for every pixel.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destR;
			byte destG;
			byte destB;
			byte sourceA;

			byte colorA = (byte)(color >> 24 & 0xFF);
			byte colorR = (byte)(color >> 16 & 0xFF);
			byte colorG = (byte)(color >> 8 & 0xFF);
			byte colorB = (byte)(color >> 0 & 0xFF);

			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// The working alpha starts from the colour's alpha on each pixel, because
						// the mask scaling below overwrites it.
						sourceA = colorA;
						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destA = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
							destR = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
							destG = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
							destB = (byte)(destination[destinationOffset + i] >> 0 & 0xFF);

							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destRWeighted = destR * sourceA;
							int destGWeighted = destG * sourceA;
							int destBWeighted = destB * sourceA;
							int sourceRWeighted = colorR * destA;
							int sourceGWeighted = colorG * destA;
							int sourceBWeighted = colorB * destA;
							int alphaProduct = sourceA * destA;

							destR = (byte)((sourceRWeighted + destRWeighted) >= alphaProduct ?
								(alphaProduct + (colorR * inverseDestA) + (destR * inverseSourceA) + 0xFF) >> 8 :
								(destRWeighted) / (255 - ((colorR << 8) / sourceA)) + ((colorR * inverseDestA + destR * inverseSourceA + 0xFF) >> 8));

							destG = (byte)((sourceGWeighted + destGWeighted) >= alphaProduct ? 
								(alphaProduct + (colorG * inverseDestA) + (destG * inverseSourceA) + 0xFF) >> 8 : 
								(destGWeighted) / (255 - ((colorG << 8) / sourceA)) + ((colorG * inverseDestA + destG * inverseSourceA + 0xFF) >> 8));

							destB = (byte)((sourceBWeighted + destBWeighted) >= alphaProduct ?
								(alphaProduct + (colorB * inverseDestA) + (destB * inverseSourceA) + 0xFF) >> 8 :
								(destBWeighted) / (255 - ((colorB << 8) / sourceA)) + ((colorB * inverseDestA + destB * inverseSourceA + 0xFF) >> 8));

							destA = (byte)(sourceA + destA - ((sourceA * destA + 0xFF) >> 8));

							destination[destinationOffset + i] = (destA << 24) + (destR << 16) + (destG << 8) + destB;
						}
					}	
				}
			}
		}

		/// <summary>
		/// Same formula on four-byte RGBA spans, with pixel i at offset + 4i in both arrays.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destR;
			byte destG;
			byte destB;
			byte sourceA;
			byte sourceR;
			byte sourceG;
			byte sourceB;

			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceR = source[sourceOffset + i * 4 + 0];
						sourceG = source[sourceOffset + i * 4 + 1];
						sourceB = source[sourceOffset + i * 4 + 2];
						// Alpha sits in the fourth byte of each source pixel, after the three
						// colour bytes.
						sourceA = source[sourceOffset + i * 4 + 3];

						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destR = destination[destinationOffset + i * 4 + 0];
							destG = destination[destinationOffset + i * 4 + 1];
							destB = destination[destinationOffset + i * 4 + 2];
							destA = destination[destinationOffset + i * 4 + 3];


							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destRWeighted = destR * sourceA;
							int destGWeighted = destG * sourceA;
							int destBWeighted = destB * sourceA;
							int sourceRWeighted = sourceR * destA;
							int sourceGWeighted = sourceG * destA;
							int sourceBWeighted = sourceB * destA;
							int alphaProduct = sourceA * destA;

							destR = (byte)((sourceRWeighted + destRWeighted) >= alphaProduct ?
								(alphaProduct + (sourceR * inverseDestA) + (destR * inverseSourceA) + 0xFF) >> 8 :
								(destRWeighted) / (255 - ((sourceR << 8) / sourceA)) + ((sourceR * inverseDestA + destR * inverseSourceA + 0xFF) >> 8));

							destG = (byte)((sourceGWeighted + destGWeighted) >= alphaProduct ? 
								(alphaProduct + (sourceG * inverseDestA) + (destG * inverseSourceA) + 0xFF) >> 8 : 
								(destGWeighted) / (255 - ((sourceG << 8) / sourceA)) + ((sourceG * inverseDestA + destG * inverseSourceA + 0xFF) >> 8));

							destB = (byte)((sourceBWeighted + destBWeighted) >= alphaProduct ?
								(alphaProduct + (sourceB * inverseDestA) + (destB * inverseSourceA) + 0xFF) >> 8 :
								(destBWeighted) / (255 - ((sourceB << 8) / sourceA)) + ((sourceB * inverseDestA + destB * inverseSourceA + 0xFF) >> 8));

							destA = (byte)(sourceA + destA - ((sourceA * destA + 0xFF) >> 8));

							destination[destinationOffset + i * 4 + 0] = destR;
							destination[destinationOffset + i * 4 + 1] = destG;
							destination[destinationOffset + i * 4 + 2] = destB;
							destination[destinationOffset + i * 4 + 3] = destA;
						}
					}	
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour blended into four-byte RGBA pixels with the same per-channel
		/// formula. The results are stored as separate bytes in R, G, B, A order.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA;
			byte destR;
			byte destG;
			byte destB;
			byte sourceA;

			byte colorA = (byte)(color >> 24 & 0xFF);
			byte colorR = (byte)(color >> 16 & 0xFF);
			byte colorG = (byte)(color >> 8 & 0xFF);
			byte colorB = (byte)(color >> 0 & 0xFF);


			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceA = colorA;
						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destR = destination[destinationOffset + i * 4 + 0];
							destG = destination[destinationOffset + i * 4 + 1];
							destB = destination[destinationOffset + i * 4 + 2];
							destA = destination[destinationOffset + i * 4 + 3];

							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destRWeighted = destR * sourceA;
							int destGWeighted = destG * sourceA;
							int destBWeighted = destB * sourceA;
							int sourceRWeighted = colorR * destA;
							int sourceGWeighted = colorG * destA;
							int sourceBWeighted = colorB * destA;
							int alphaProduct = sourceA * destA;

							destR = (byte)((sourceRWeighted + destRWeighted) >= alphaProduct ?
								(alphaProduct + (colorR * inverseDestA) + (destR * inverseSourceA) + 0xFF) >> 8 :
								(destRWeighted) / (255 - ((colorR << 8) / sourceA)) + ((colorR * inverseDestA + destR * inverseSourceA + 0xFF) >> 8));

							destG = (byte)((sourceGWeighted + destGWeighted) >= alphaProduct ? 
								(alphaProduct + (colorG * inverseDestA) + (destG * inverseSourceA) + 0xFF) >> 8 : 
								(destGWeighted) / (255 - ((colorG << 8) / sourceA)) + ((colorG * inverseDestA + destG * inverseSourceA + 0xFF) >> 8));

							destB = (byte)((sourceBWeighted + destBWeighted) >= alphaProduct ?
								(alphaProduct + (colorB * inverseDestA) + (destB * inverseSourceA) + 0xFF) >> 8 :
								(destBWeighted) / (255 - ((colorB << 8) / sourceA)) + ((colorB * inverseDestA + destB * inverseSourceA + 0xFF) >> 8));

							destA = (byte)(sourceA + destA - ((sourceA * destA + 0xFF) >> 8));

							destination[destinationOffset + i * 4 + 0] = destR;
							destination[destinationOffset + i * 4 + 1] = destG;
							destination[destinationOffset + i * 4 + 2] = destB;
							destination[destinationOffset + i * 4 + 3] = destA;
						}
					}	
				}
			}
		}

		/// <summary>
		/// RGBA source into a three-byte RGB destination. The destination has no alpha byte, so its
		/// alpha is fixed at opaque and only the colour channels are written back.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Holding destination alpha at 255 makes inverseDestA 0, which removes the source-only
			// term, and makes alphaProduct sA*255 in every channel formula below.
			byte destA = (byte)0xFF;
			byte destR;
			byte destG;
			byte destB;
			byte sourceA;
			byte sourceR;
			byte sourceG;
			byte sourceB;

			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceR = source[sourceOffset + i * 4 + 0];
						sourceG = source[sourceOffset + i * 4 + 1];
						sourceB = source[sourceOffset + i * 4 + 2];
						sourceA = source[sourceOffset + i * 4 + 3];

						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destR = destination[destinationOffset + i * 3 + 0];
							destG = destination[destinationOffset + i * 3 + 1];
							destB = destination[destinationOffset + i * 3 + 2];

							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destRWeighted = destR * sourceA;
							int destGWeighted = destG * sourceA;
							int destBWeighted = destB * sourceA;
							int sourceRWeighted = sourceR * destA;
							int sourceGWeighted = sourceG * destA;
							int sourceBWeighted = sourceB * destA;
							int alphaProduct = sourceA * destA;

							// With an opaque destination, full source alpha and sR + dR of at
							// least 255, the first branch gives (65025 + 255) >> 8 = 255. Worked
							// case: sR 200 and dR 100 give 255.
							destR = (byte)((sourceRWeighted + destRWeighted) >= alphaProduct ? (alphaProduct + (sourceR * inverseDestA) + (destR * inverseSourceA) + 0xFF) >> 8 : (destRWeighted) / (255 - ((sourceR << 8) / sourceA)) + ((sourceR * inverseDestA + destR * inverseSourceA + 0xFF) >> 8));
							destG = (byte)((sourceGWeighted + destGWeighted) >= alphaProduct ? (alphaProduct + (sourceG * inverseDestA) + (destG * inverseSourceA) + 0xFF) >> 8 : (destGWeighted) / (255 - ((sourceG << 8) / sourceA)) + ((sourceG * inverseDestA + destG * inverseSourceA + 0xFF) >> 8));
							destB = (byte)((sourceBWeighted + destBWeighted) >= alphaProduct ? (alphaProduct + (sourceB * inverseDestA) + (destB * inverseSourceA) + 0xFF) >> 8 : (destBWeighted) / (255 - ((sourceB << 8) / sourceA)) + ((sourceB * inverseDestA + destB * inverseSourceA + 0xFF) >> 8));

							destination[destinationOffset + i * 3 + 0] = destR;
							destination[destinationOffset + i * 3 + 1] = destG;
							destination[destinationOffset + i * 3 + 2] = destB;		
						}
					}	
				}
			}
		}

		/// <summary>
		/// One packed ARGB colour blended into three-byte RGB pixels. The destination alpha is
		/// fixed at opaque, as in the span overload.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA = (byte)0xFF;
			byte destR;
			byte destG;
			byte destB;
			byte sourceA;

			byte colorA = (byte)(color >> 24 & 0xFF);
			byte colorR = (byte)(color >> 16 & 0xFF);
			byte colorG = (byte)(color >> 8 & 0xFF);
			byte colorB = (byte)(color >> 0 & 0xFF);


			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						// Each pixel starts again from the colour's alpha before mask scaling, so
						// a partial mask on one pixel does not carry over to the next.
						sourceA = colorA;
						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destR = destination[destinationOffset + i * 3 + 0];
							destG = destination[destinationOffset + i * 3 + 1];
							destB = destination[destinationOffset + i * 3 + 2];

							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destRWeighted = destR * sourceA;
							int destGWeighted = destG * sourceA;
							int destBWeighted = destB * sourceA;
							int sourceRWeighted = colorR * destA;
							int sourceGWeighted = colorG * destA;
							int sourceBWeighted = colorB * destA;
							int alphaProduct = sourceA * destA;

							destR = (byte)((sourceRWeighted + destRWeighted) >= alphaProduct ? (alphaProduct + (colorR * inverseDestA) + (destR * inverseSourceA) + 0xFF) >> 8 : (destRWeighted) / (255 - ((colorR << 8) / sourceA)) + ((colorR * inverseDestA + destR * inverseSourceA + 0xFF) >> 8));
							destG = (byte)((sourceGWeighted + destGWeighted) >= alphaProduct ? (alphaProduct + (colorG * inverseDestA) + (destG * inverseSourceA) + 0xFF) >> 8 : (destGWeighted) / (255 - ((colorG << 8) / sourceA)) + ((colorG * inverseDestA + destG * inverseSourceA + 0xFF) >> 8));
							destB = (byte)((sourceBWeighted + destBWeighted) >= alphaProduct ? (alphaProduct + (colorB * inverseDestA) + (destB * inverseSourceA) + 0xFF) >> 8 : (destBWeighted) / (255 - ((colorB << 8) / sourceA)) + ((colorB * inverseDestA + destB * inverseSourceA + 0xFF) >> 8));

							destination[destinationOffset + i * 3 + 0] = destR;
							destination[destinationOffset + i * 3 + 1] = destG;
							destination[destinationOffset + i * 3 + 2] = destB;		
						}
					}	
				}
			}
		}

		/// <summary>
		/// Gray-alpha source pixels (gray, then alpha) blended into one-byte gray pixels with the
		/// same two-branch formula, applied to one channel.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The gray destination has no alpha, so it is held opaque here, and the union-alpha
			// step used by the RGBA overloads is left out.
			byte destA = (byte)0xFF;
			byte destGray;
			byte sourceA;
			byte sourceGray;

			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceGray = source[sourceOffset + i * 2 + 0];
						sourceA = source[sourceOffset + i * 2 + 1];

						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destGray = destination[destinationOffset + i];

							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destGrayWeighted = destGray * sourceA;
							int sourceGrayWeighted = sourceGray * destA;
							int alphaProduct = sourceA * destA;
							// Worked case with source alpha 255, source gray 0 and destination
							// gray 100: 25500 < 65025, so the result is 25500 / 255 + 0 = 100, and
							// a black source leaves the destination unchanged.
							destGray = 
								(byte)((sourceGrayWeighted + destGrayWeighted) >= alphaProduct ? 
								(alphaProduct + (sourceGray * inverseDestA) + (destGray * inverseSourceA) + 0xFF) >> 8 : 
								(destGrayWeighted) / (255 - ((sourceGray << 8) / sourceA)) + ((sourceGray * inverseDestA + destGray * inverseSourceA + 0xFF) >> 8));

							destination[destinationOffset + i] = destGray;		
						}
					}	
				}
			}
		}

		/// <summary>
		/// One gray colour blended into one-byte gray pixels with the two-branch formula. The
		/// destination is held opaque.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte destA = (byte)0xFF;
			byte destGray;
			byte sourceA;
			// The colour uses the gray packing, alpha in bits 8-15 and gray in bits 0-7, matching
			// the StoreDictionary gray overloads.
			byte colorA = (byte)(color >> 8 & 0xFF);
			byte colorGray = (byte)(color >> 0 & 0xFF);

			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						sourceA = colorA;
						if (mask[maskOffset + i] < 255)
						{
							sourceA = (byte)((sourceA * mask[maskOffset + i] + 0xFF) >> 8);
						}

						if (sourceA != 0)
						{
							destGray = destination[destinationOffset + i];

							byte inverseDestA = (byte)(255 - destA);
							byte inverseSourceA = (byte)(255 - sourceA);
							int destGrayWeighted = destGray * sourceA;
							int sourceGrayWeighted = colorGray * destA;
							int alphaProduct = sourceA * destA;
							destGray = 
								(byte)((sourceGrayWeighted + destGrayWeighted) >= alphaProduct ? 
								(alphaProduct + (colorGray * inverseDestA) + (destGray * inverseSourceA) + 0xFF) >> 8 : 
								(destGrayWeighted) / (255 - ((colorGray << 8) / sourceA)) + ((colorGray * inverseDestA + destGray * inverseSourceA + 0xFF) >> 8));

							destination[destinationOffset + i] = destGray;		
						}
					}	
				}
			}
		}
	}
}
