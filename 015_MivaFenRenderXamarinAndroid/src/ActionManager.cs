/*
 * Blends source pixels or a single colour into a destination buffer, one pixel at a time under a
 * per-pixel coverage mask. It handles several pixel layouts: packed ARGB integers, 4-byte RGBA,
 * 3-byte opaque RGB, 1-byte gray and 2-byte gray-plus-alpha. Each method skips a pixel when its
 * mask byte is 0, scales the incoming alpha by the mask when it is below 255, and skips again when
 * that alpha is 0. It then premultiplies both colours, combines them with a lighten-style rule
 * where the larger cross-weighted colour wins, and writes the result back in place. Where the
 * destination stores alpha, the new alpha is the union of both, and the colour is divided back out
 * of premultiplied form before storing.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Implements the base type's blend entry points for one composite rule; it holds no fields, so
	/// calls share no state.
	/// </summary>
	internal class ActionManager : AssistantType
	{
		public ActionManager()
			: base()
		{
		}

		/// <summary>
		/// Blends count packed ARGB pixels from pixels into target, both indexed one Int32 per
		/// pixel from their offsets, with mask read one byte per pixel from maskOffset; all three
		/// arrays must hold count entries past their offsets.
		/// </summary>
		internal override void ToggleTemplate(Int32[] target, Int32 targetOffset, Int32 count, Int32[] pixels, Int32 pixelsOffset, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceB;
			Byte sourceG;
			Byte sourceR;

			Byte premulR;
			Byte premulG;
			Byte premulB;

			Byte resultA;
			Byte resultB;
			Byte resultG;
			Byte resultR;

			for (int i = 0; i < count; i++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (mask[maskOffset + i] != 0)
				{
					resultA = (Byte)((pixels[pixelsOffset + i] >> 24) & 0xFF);
					resultR = (Byte)((pixels[pixelsOffset + i] >> 16) & 0xFF);
					resultG = (Byte)((pixels[pixelsOffset + i] >> 8) & 0xFF);
					resultB = (Byte)(pixels[pixelsOffset + i] & 0xFF);

					// Full coverage 255 keeps the source alpha as is; partial coverage scales it,
					// e.g. alpha 255 with mask 128 gives (255*128+255)>>8 = 128.
					if (mask[maskOffset + i] < 0xFF)
					{
						resultA = (Byte)((resultA * mask[maskOffset + i] + 0xFF) >> 8);
					}

					// A fully transparent source would not change the pixel, so it is skipped;
					// this also keeps the union alpha computed below from being zero.
					if (resultA != 0)
					{
						// (x*y+255)>>8 approximates x*y/255 for bytes and maps 255*255 back to
						// 255; here the source colour is premultiplied by its own alpha.
						resultR = (Byte)((resultR * resultA + 0xFF) >> 8);
						resultG = (Byte)((resultG * resultA + 0xFF) >> 8);
						resultB = (Byte)((resultB * resultA + 0xFF) >> 8);

						// The target is unpacked as straight colour and premultiplied by its own
						// alpha next, so both operands are in the same form.
						sourceA = (Byte)((target[targetOffset + i] >> 24) & 0xFF);
						sourceR = (Byte)((target[targetOffset + i] >> 16) & 0xFF);
						sourceG = (Byte)((target[targetOffset + i] >> 8) & 0xFF);
						sourceB = (Byte)(target[targetOffset + i] & 0xFF);

						premulR = (Byte)((sourceR * sourceA + 0xFF) >> 8);
						premulG = (Byte)((sourceG * sourceA + 0xFF) >> 8);
						premulB = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						// temp4 and temp5 are the transparency of the target and of the source,
						// weighting each colour where the other does not cover.
						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - resultA);

						// Each channel is max(source*targetAlpha, target*sourceAlpha) plus
						// source*(255-targetAlpha) plus target*(255-sourceAlpha), all
						// premultiplied; e.g. opaque source red 200 over opaque target red 100
						// gives (max(51000, 25500)+0+0+255)>>8 = 200.
						sourceR = (Byte)((Math.Max(resultR * sourceA, premulR * resultA) + resultR * temp4 + premulR * temp5 + 0xFF) >> 8);
						sourceG = (Byte)((Math.Max(resultG * sourceA, premulG * resultA) + resultG * temp4 + premulG * temp5 + 0xFF) >> 8);
						sourceB = (Byte)((Math.Max(resultB * sourceA, premulB * resultA) + resultB * temp4 + premulB * temp5 + 0xFF) >> 8);

						// Union alpha a+b-ab: source 128 over target 128 gives
						// 256-((16384+255)>>8) = 192; it is at least the source alpha, which is
						// nonzero here, so the divisions below cannot divide by zero.
						resultA = (Byte)(resultA + sourceA - ((resultA * sourceA + 0xFF) >> 8));

						// The premultiplied result is divided by the union alpha so it is written as
						// straight colour, matching how the target is read above.
						sourceR = (Byte)Math.Min(0xFF, sourceR * 0xFF / resultA);
						sourceG = (Byte)Math.Min(0xFF, sourceG * 0xFF / resultA);
						sourceB = (Byte)Math.Min(0xFF, sourceB * 0xFF / resultA);
						// Repacks alpha into the top byte with R, G and B below it, the same
						// layout the pixel was unpacked from.
						target[targetOffset + i] = (Int32)((resultA << 24) + (sourceR << 16) + (sourceG << 8) + sourceB);
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the overload above, but every masked pixel takes the one packed ARGB
		/// colour instead of reading a source array.
		/// </summary>
		internal override void ToggleTemplate(Int32[] target, Int32 targetOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceB;
			Byte sourceG;
			Byte sourceR;

			Byte premulR;
			Byte premulG;
			Byte premulB;

			Byte colorR;
			Byte colorG;
			Byte colorB;

			Byte resultA;
			// The colour's RGB is unpacked once outside the loop because only its alpha varies per
			// pixel.
			Byte resultR = (Byte)((color >> 16) & 0xFF);
			Byte resultG = (Byte)((color >> 8) & 0xFF);
			Byte resultB = (Byte)(color & 0xFF);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is reloaded for every pixel because resultA is overwritten by the mask
					// scaling and by the union alpha of the previous pixel.
					resultA = (Byte)((color >> 24) & 0xFF);

					if (mask[maskOffset + i] < 0xFF)
					{
						resultA = (Byte)((resultA * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (resultA != 0)
					{
						// Premultiplied values go into colorR/G/B so that resultR/G/B keep the
						// straight colour for later pixels.
						colorR = (Byte)((resultR * resultA + 0xFF) >> 8);
						colorG = (Byte)((resultG * resultA + 0xFF) >> 8);
						colorB = (Byte)((resultB * resultA + 0xFF) >> 8);

						sourceA = (Byte)((target[targetOffset + i] >> 24) & 0xFF);
						sourceR = (Byte)((target[targetOffset + i] >> 16) & 0xFF);
						sourceG = (Byte)((target[targetOffset + i] >> 8) & 0xFF);
						sourceB = (Byte)(target[targetOffset + i] & 0xFF);

						premulR = (Byte)((sourceR * sourceA + 0xFF) >> 8);
						premulG = (Byte)((sourceG * sourceA + 0xFF) >> 8);
						premulB = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - resultA);

						sourceR = (Byte)((Math.Max(colorR * sourceA, premulR * resultA) + colorR * temp4 + premulR * temp5 + 0xFF) >> 8);
						sourceG = (Byte)((Math.Max(colorG * sourceA, premulG * resultA) + colorG * temp4 + premulG * temp5 + 0xFF) >> 8);
						sourceB = (Byte)((Math.Max(colorB * sourceA, premulB * resultA) + colorB * temp4 + premulB * temp5 + 0xFF) >> 8);

						resultA = (Byte)(resultA + sourceA - ((resultA * sourceA + 0xFF) >> 8));

						// Divides the premultiplied result by the union alpha; e.g. premultiplied
						// 96 with union alpha 192 gives 96*255/192 = 127.
						sourceR = (Byte)Math.Min(0xFF, sourceR * 0xFF / resultA);
						sourceG = (Byte)Math.Min(0xFF, sourceG * 0xFF / resultA);
						sourceB = (Byte)Math.Min(0xFF, sourceB * 0xFF / resultA);

						target[targetOffset + i] = (Int32)((resultA << 24) + (sourceR << 16) + (sourceG << 8) + sourceB);
					}
				}
			}
		}

		/// <summary>
		/// Byte-array variant: target and pixels hold four bytes per pixel in R, G, B, A order, so
		/// pixel i starts at offset + 4*i, while the mask still has one byte per pixel.
		/// </summary>
		internal override void ToggleTemplate(Byte[] target, Int32 targetOffset, Int32 count, Byte[] pixels, Int32 pixelsOffset, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceB;
			Byte sourceG;
			Byte sourceR;

			Byte premulR;
			Byte premulG;
			Byte premulB;

			Byte resultA;
			Byte resultB;
			Byte resultG;
			Byte resultR;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					resultR = pixels[pixelsOffset + 4 * i];
					resultG = pixels[pixelsOffset + 4 * i + 1];
					resultB = pixels[pixelsOffset + 4 * i + 2];
					resultA = pixels[pixelsOffset + 4 * i + 3];

					if (mask[maskOffset + i] < 0xFF)
					{
						resultA = (Byte)((resultA * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (resultA != 0)
					{
						resultR = (Byte)((resultR * resultA + 0xFF) >> 8);
						resultG = (Byte)((resultG * resultA + 0xFF) >> 8);
						resultB = (Byte)((resultB * resultA + 0xFF) >> 8);

						// The target is read in the same R, G, B, A order it is written back in
						// below.
						sourceR = target[targetOffset + 4 * i];
						sourceG = target[targetOffset + 4 * i + 1];
						sourceB = target[targetOffset + 4 * i + 2];
						sourceA = target[targetOffset + 4 * i + 3];

						premulR = (Byte)((sourceR * sourceA + 0xFF) >> 8);
						premulG = (Byte)((sourceG * sourceA + 0xFF) >> 8);
						premulB = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - resultA);

						sourceR = (Byte)((Math.Max(resultR * sourceA, premulR * resultA) + resultR * temp4 + premulR * temp5 + 0xFF) >> 8);
						sourceG = (Byte)((Math.Max(resultG * sourceA, premulG * resultA) + resultG * temp4 + premulG * temp5 + 0xFF) >> 8);
						sourceB = (Byte)((Math.Max(resultB * sourceA, premulB * resultA) + resultB * temp4 + premulB * temp5 + 0xFF) >> 8);

						resultA = (Byte)(resultA + sourceA - ((resultA * sourceA + 0xFF) >> 8));

						sourceR = (Byte)Math.Min(0xFF, sourceR * 0xFF / resultA);
						sourceG = (Byte)Math.Min(0xFF, sourceG * 0xFF / resultA);
						sourceB = (Byte)Math.Min(0xFF, sourceB * 0xFF / resultA);

						target[targetOffset + 4 * i] = sourceR;
						target[targetOffset + 4 * i + 1] = sourceG;
						target[targetOffset + 4 * i + 2] = sourceB;
						target[targetOffset + 4 * i + 3] = resultA;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte RGBA target filled with one packed ARGB colour; the colour is unpacked by
		/// shifts while the target is read and written by byte position.
		/// </summary>
		internal override void ToggleTemplate(Byte[] target, Int32 targetOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceB;
			Byte sourceG;
			Byte sourceR;

			Byte premulR;
			Byte premulG;
			Byte premulB;

			Byte colorR;
			Byte colorG;
			Byte colorB;

			Byte resultA;
			Byte resultR = (Byte)((color >> 16) & 0xFF);
			Byte resultG = (Byte)((color >> 8) & 0xFF);
			Byte resultB = (Byte)(color & 0xFF);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					resultA = (Byte)((color >> 24) & 0xFF);

					if (mask[maskOffset + i] < 0xFF)
					{
						resultA = (Byte)((resultA * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (resultA != 0)
					{
						colorR = (Byte)((resultR * resultA + 0xFF) >> 8);
						colorG = (Byte)((resultG * resultA + 0xFF) >> 8);
						colorB = (Byte)((resultB * resultA + 0xFF) >> 8);

						sourceR = target[targetOffset + 4 * i];
						sourceG = target[targetOffset + 4 * i + 1];
						sourceB = target[targetOffset + 4 * i + 2];
						sourceA = target[targetOffset + 4 * i + 3];

						premulR = (Byte)((sourceR * sourceA + 0xFF) >> 8);
						premulG = (Byte)((sourceG * sourceA + 0xFF) >> 8);
						premulB = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - resultA);

						sourceR = (Byte)((Math.Max(colorR * sourceA, premulR * resultA) + colorR * temp4 + premulR * temp5 + 0xFF) >> 8);
						sourceG = (Byte)((Math.Max(colorG * sourceA, premulG * resultA) + colorG * temp4 + premulG * temp5 + 0xFF) >> 8);
						sourceB = (Byte)((Math.Max(colorB * sourceA, premulB * resultA) + colorB * temp4 + premulB * temp5 + 0xFF) >> 8);

						resultA = (Byte)(resultA + sourceA - ((resultA * sourceA + 0xFF) >> 8));

						sourceR = (Byte)Math.Min(0xFF, sourceR * 0xFF / resultA);
						sourceG = (Byte)Math.Min(0xFF, sourceG * 0xFF / resultA);
						sourceB = (Byte)Math.Min(0xFF, sourceB * 0xFF / resultA);

						target[targetOffset + 4 * i] = sourceR;
						target[targetOffset + 4 * i + 1] = sourceG;
						target[targetOffset + 4 * i + 2] = sourceB;
						target[targetOffset + 4 * i + 3] = resultA;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte RGBA source pixels into a 3-byte RGB target with no alpha channel; target
		/// pixel i starts at targetOffset + 3*i.
		/// </summary>
		internal override void LoadControl(Byte[] target, Int32 targetOffset, Int32 count, Byte[] pixels, Int32 pixelsOffset, Byte[] mask, Int32 maskOffset)
		{
			// The target is treated as fully opaque, so premultiplying it leaves it unchanged and
			// temp4 is 0, dropping the source-only term of the blend.
			Byte sourceA = 0xFF;
			Byte sourceB;
			Byte sourceG;
			Byte sourceR;

			Byte premulR;
			Byte premulG;
			Byte premulB;

			Byte resultA;
			Byte resultB;
			Byte resultG;
			Byte resultR;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					resultR = pixels[pixelsOffset + 4 * i];
					resultG = pixels[pixelsOffset + 4 * i + 1];
					resultB = pixels[pixelsOffset + 4 * i + 2];
					resultA = pixels[pixelsOffset + 4 * i + 3];

					if (mask[maskOffset + i] < 0xFF)
					{
						resultA = (Byte)((resultA * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (resultA != 0)
					{
						resultR = (Byte)((resultR * resultA + 0xFF) >> 8);
						resultG = (Byte)((resultG * resultA + 0xFF) >> 8);
						resultB = (Byte)((resultB * resultA + 0xFF) >> 8);

						sourceR = target[targetOffset + 3 * i];
						sourceG = target[targetOffset + 3 * i + 1];
						sourceB = target[targetOffset + 3 * i + 2];

						premulR = (Byte)((sourceR * sourceA + 0xFF) >> 8);
						premulG = (Byte)((sourceG * sourceA + 0xFF) >> 8);
						premulB = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - resultA);

						// With an opaque target this reduces to max(source*255, target*alpha) +
						// target*(255-alpha); e.g. red 40 at alpha 128 premultiplies to 20, and
						// over target 200 gives (25600+25400+255)>>8 = 200, keeping the lighter
						// target.
						sourceR = (Byte)((Math.Max(resultR * sourceA, premulR * resultA) + resultR * temp4 + premulR * temp5 + 0xFF) >> 8);
						sourceG = (Byte)((Math.Max(resultG * sourceA, premulG * resultA) + resultG * temp4 + premulG * temp5 + 0xFF) >> 8);
						sourceB = (Byte)((Math.Max(resultB * sourceA, premulB * resultA) + resultB * temp4 + premulB * temp5 + 0xFF) >> 8);

						// Only colour is stored; the target stays implicitly opaque, so no
						// division by alpha is needed.
						target[targetOffset + 3 * i] = sourceR;
						target[targetOffset + 3 * i + 1] = sourceG;
						target[targetOffset + 3 * i + 2] = sourceB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour version of the opaque RGB blend: the packed ARGB colour replaces the
		/// source array, and its alpha is reloaded per pixel as in the other colour overloads.
		/// </summary>
		internal override void LoadControl(Byte[] target, Int32 targetOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA = 0xFF;
			Byte sourceB;
			Byte sourceG;
			Byte sourceR;

			Byte premulR;
			Byte premulG;
			Byte premulB;

			Byte colorR;
			Byte colorG;
			Byte colorB;

			Byte resultA;
			Byte resultR = (Byte)((color >> 16) & 0xFF);
			Byte resultG = (Byte)((color >> 8) & 0xFF);
			Byte resultB = (Byte)(color & 0xFF);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					resultA = (Byte)((color >> 24) & 0xFF);

					if (mask[maskOffset + i] < 0xFF)
					{
						resultA = (Byte)((resultA * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (resultA != 0)
					{
						colorR = (Byte)((resultR * resultA + 0xFF) >> 8);
						colorG = (Byte)((resultG * resultA + 0xFF) >> 8);
						colorB = (Byte)((resultB * resultA + 0xFF) >> 8);

						sourceR = target[targetOffset + 3 * i];
						sourceG = target[targetOffset + 3 * i + 1];
						sourceB = target[targetOffset + 3 * i + 2];

						premulR = (Byte)((sourceR * sourceA + 0xFF) >> 8);
						premulG = (Byte)((sourceG * sourceA + 0xFF) >> 8);
						premulB = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - resultA);

						sourceR = (Byte)((Math.Max(colorR * sourceA, premulR * resultA) + colorR * temp4 + premulR * temp5 + 0xFF) >> 8);
						sourceG = (Byte)((Math.Max(colorG * sourceA, premulG * resultA) + colorG * temp4 + premulG * temp5 + 0xFF) >> 8);
						sourceB = (Byte)((Math.Max(colorB * sourceA, premulB * resultA) + colorB * temp4 + premulB * temp5 + 0xFF) >> 8);

						target[targetOffset + 3 * i] = sourceR;
						target[targetOffset + 3 * i + 1] = sourceG;
						target[targetOffset + 3 * i + 2] = sourceB;
					}
				}
			}
		}

		/// <summary>
		/// Blends 2-byte gray-plus-alpha source pixels into a target of one gray byte per pixel;
		/// the target has no alpha channel and is treated as opaque.
		/// </summary>
		internal override void PrintDevice(Byte[] target, Int32 targetOffset, Int32 count, Byte[] pixels, Int32 pixelsOffset, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceC;

			Byte gray;
			Byte alpha;
			Byte premulGray;

			// Fixed opaque alpha for the target, so sourceC equals the target byte and temp4 is 0.
			Byte resultA = 0xFF;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Source pixel i is the pair gray at 2*i and alpha at 2*i+1.
					gray = pixels[pixelsOffset + 2 * i];
					alpha = pixels[pixelsOffset + 2 * i + 1];

					if (mask[maskOffset + i] < 0xFF)
					{
						alpha = (Byte)((alpha * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (alpha != 0)
					{
						premulGray = (Byte)((gray * alpha + 0xFF) >> 8);

						sourceA = target[targetOffset + i];
						sourceC = (Byte)((sourceA * resultA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - resultA);
						Byte temp5 = (Byte)(0xFF - alpha);

						// Same lighten-style rule in one channel; e.g. gray 255 at alpha 255 over
						// target 10 gives (max(65025, 2550)+0+0+255)>>8 = 255.
						sourceA = (Byte)((Math.Max(premulGray * resultA, sourceC * alpha) + premulGray * temp4 + sourceC * temp5 + 0xFF) >> 8);

						target[targetOffset + i] = sourceA;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour gray version: the gray value is the colour's low byte and its alpha the
		/// next byte (bits 8 to 15), not the ARGB positions used by the RGB overloads.
		/// </summary>
		internal override void PrintDevice(Byte[] target, Int32 targetOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte resultA = 0xFF;

			Byte sourceA;
			Byte sourceC;

			Byte alpha;
			Byte gray = (Byte)(color & 0xFF);
			Byte premulGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					alpha = (Byte)((color >> 8) & 0xFF);

					if (mask[maskOffset + i] < 0xFF)
					{
						alpha = (Byte)((alpha * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (alpha != 0)
					{
						premulGray = (Byte)((gray * alpha + 0xFF) >> 8);

						sourceA = target[targetOffset + i];
						sourceC = (Byte)((sourceA * resultA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - resultA);
						Byte temp5 = (Byte)(0xFF - alpha);

						sourceA = (Byte)((Math.Max(premulGray * resultA, sourceC * alpha) + premulGray * temp4 + sourceC * temp5 + 0xFF) >> 8);

						target[targetOffset + i] = sourceA;
					}
				}
			}
		}

		/// <summary>
		/// Blends gray-plus-alpha source pairs into a target that also holds gray-plus-alpha pairs;
		/// unlike the 1-byte variant, it computes union alpha and divides it back out of the gray
		/// before storing.
		/// </summary>
		internal override void ClearMemory(Byte[] target, Int32 targetOffset, Int32 count, Byte[] pixels, Int32 pixelsOffset, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceB;
			Byte sourceC;

			Byte gray;
			Byte alpha;
			Byte premulGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					gray = pixels[pixelsOffset + 2 * i];
					alpha = pixels[pixelsOffset + 2 * i + 1];

					if (mask[maskOffset + i] < 0xFF)
					{
						alpha = (Byte)((alpha * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (alpha != 0)
					{
						premulGray = (Byte)((gray * alpha + 0xFF) >> 8);

						// Target pair order is gray first and alpha second, matching the order
						// written back below.
						sourceB = target[targetOffset + 2 * i];
						sourceA = target[targetOffset + 2 * i + 1];

						sourceC = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - alpha);

						sourceB = (Byte)((Math.Max(premulGray * sourceA, sourceC * alpha) + premulGray * temp4 + sourceC * temp5 + 0xFF) >> 8);

						// Union alpha is at least the nonzero source alpha, so the division that
						// follows cannot hit zero.
						sourceA = (Byte)(alpha + sourceA - ((alpha * sourceA + 0xFF) >> 8));
						sourceB = (Byte)Math.Min(0xFF, sourceB * 0xFF / sourceA);

						target[targetOffset + 2 * i] = sourceB;
						target[targetOffset + 2 * i + 1] = sourceA;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha target filled with one colour whose gray is the low byte and whose alpha
		/// is the second byte.
		/// </summary>
		internal override void ClearMemory(Byte[] target, Int32 targetOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			Byte sourceA;
			Byte sourceB;
			Byte sourceC;

			Byte alpha;
			Byte gray = (Byte)(color & 0xFF);
			Byte premulGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Reloaded per pixel because the mask scaling overwrites alpha.
					alpha = (Byte)((color >> 8) & 0xFF);

					if (mask[maskOffset + i] < 0xFF)
					{
						alpha = (Byte)((alpha * mask[maskOffset + i] + 0xFF) >> 8);
					}

					if (alpha != 0)
					{
						premulGray = (Byte)((gray * alpha + 0xFF) >> 8);

						sourceB = target[targetOffset + 2 * i];
						sourceA = target[targetOffset + 2 * i + 1];

						sourceC = (Byte)((sourceB * sourceA + 0xFF) >> 8);

						Byte temp4 = (Byte)(0xFF - sourceA);
						Byte temp5 = (Byte)(0xFF - alpha);

						sourceB = (Byte)((Math.Max(premulGray * sourceA, sourceC * alpha) + premulGray * temp4 + sourceC * temp5 + 0xFF) >> 8);

						sourceA = (Byte)(alpha + sourceA - ((alpha * sourceA + 0xFF) >> 8));
						sourceB = (Byte)Math.Min(0xFF, sourceB * 0xFF / sourceA);

						target[targetOffset + 2 * i] = sourceB;
						target[targetOffset + 2 * i + 1] = sourceA;
					}
				}
			}
		}
	}
}
