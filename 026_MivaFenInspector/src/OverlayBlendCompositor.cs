/*
 * Blends one row of pixels into a backdrop. For each colour channel it picks one of two
 * expressions by comparing a multiple of the backdrop channel with the backdrop alpha. There are
 * eight overrides of BlendCompositor. They differ in how the backdrop is laid out (packed int
 * words, four channel bytes, three colour bytes with one fixed backdrop alpha, or one grey byte)
 * and in whether the source is a parallel row or one solid colour. Every override follows the same
 * order: test coverage, fold coverage into the source, skip pixels whose effective source alpha is
 * not above a threshold, read the backdrop, blend, and store. The class declares no fields, so the
 * overloads need no call order.
 */
namespace MivaFen.Inspector;

/// <summary>
/// Overlay-style blend kernels for one row. Each overload reads count pixels from a source
/// row and a coverage mask, and writes the result back into the backdrop row in place.
/// </summary>
internal class OverlayBlendCompositor : BlendCompositor
{
	/// <summary>
	/// The kernels below read only their parameters and their own locals, never a field of this
	/// class.
	/// </summary>
	public OverlayBlendCompositor()
	{
	}

	/// <summary>
	/// Per-pixel source variant for packed 32-bit colour. Source pixel i is
	/// src[srcOffset + i], backdrop pixel i is dst[dstOffset + i]
	/// and its coverage is mask[maskOffset + i]. All three arrays must hold
	/// count entries past their start index.
	/// </summary>
	internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
	{
		// The loop start and step are both SaveLine results and the bound is count, so a count no
		// greater than the start writes nothing. Every array access adds i to the caller's offset,
		// which keeps a call inside its own slice of each array.
		for (int i = PaneManagerContextEditor.SaveLine(66734); i < count; i += PaneManagerContextEditor.SaveLine(66974))
		{
			// A pixel whose coverage is not above this threshold is skipped outright, and its
			// backdrop word keeps its old value.
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(66738))
			{
				// Each channel is taken out by shifting the packed source word and masking off the
				// other bits. These shift amounts decide which byte is treated as alpha, red,
				// green and blue, so they must agree with the shifts that repack the result at the
				// end of the loop body.
				byte sourceAlpha = (byte)((src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(66742)) & PaneManagerContextEditor.SaveLine(66746));
				byte sourceRed = (byte)((src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(66750)) & PaneManagerContextEditor.SaveLine(66754));
				byte sourceGreen = (byte)((src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(66758)) & PaneManagerContextEditor.SaveLine(66762));
				byte sourceBlue = (byte)(src[srcOffset + i] & PaneManagerContextEditor.SaveLine(66766));
				// Coverage below this second threshold is folded into alpha alone. At or above it,
				// the source alpha is used as read. Colour is not scaled here, because the
				// premultiply step further down multiplies it by the already reduced alpha.
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(66770))
				{
					// The product of a byte alpha and a byte coverage is an int, so it cannot
					// wrap. A constant is added before the right shift, and the byte cast keeps
					// the low eight bits of what is left.
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(66774)) >> PaneManagerContextEditor.SaveLine(66778));
				}
				// When alpha, after any coverage scaling, ends at or below this threshold, the
				// whole pixel is skipped and dst is neither read nor written for it.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(66782))
				{
					// Colour is multiplied by the effective alpha, which already carries coverage,
					// so each scaledSource channel reflects both the pixel's own alpha and the
					// mask.
					byte scaledSourceRed = (byte)((sourceRed * sourceAlpha + PaneManagerContextEditor.SaveLine(66786)) >> PaneManagerContextEditor.SaveLine(66790));
					byte scaledSourceGreen = (byte)((sourceGreen * sourceAlpha + PaneManagerContextEditor.SaveLine(66794)) >> PaneManagerContextEditor.SaveLine(66798));
					byte scaledSourceBlue = (byte)((sourceBlue * sourceAlpha + PaneManagerContextEditor.SaveLine(66802)) >> PaneManagerContextEditor.SaveLine(66806));
					// The backdrop word is read only after the source passes both tests, and it is
					// unpacked with the same pattern of shift and mask as the source.
					byte backdropAlpha = (byte)((dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(66810)) & PaneManagerContextEditor.SaveLine(66814));
					byte backdropRed = (byte)((dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(66818)) & PaneManagerContextEditor.SaveLine(66822));
					byte backdropGreen = (byte)((dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(66826)) & PaneManagerContextEditor.SaveLine(66830));
					byte backdropBlue = (byte)(dst[dstOffset + i] & PaneManagerContextEditor.SaveLine(66834));
					// The backdrop is premultiplied the same way.
					byte scaledBackdropRed = (byte)((backdropRed * backdropAlpha + PaneManagerContextEditor.SaveLine(66838)) >> PaneManagerContextEditor.SaveLine(66842));
					byte scaledBackdropGreen = (byte)((backdropGreen * backdropAlpha + PaneManagerContextEditor.SaveLine(66846)) >> PaneManagerContextEditor.SaveLine(66850));
					byte scaledBackdropBlue = (byte)((backdropBlue * backdropAlpha + PaneManagerContextEditor.SaveLine(66854)) >> PaneManagerContextEditor.SaveLine(66858));
					// Each complement subtracts an alpha from a SaveLine result. In the
					// expressions below, the complements weight the part of each operand that the
					// other operand leaves uncovered.
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(66862) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(66866) - sourceAlpha);
					// The branch tests a multiple of the premultiplied backdrop channel against
					// backdrop alpha. Darker backdrops take the multiply-style arm and lighter
					// ones the screen-style arm. Both arms include the source-over-clear and
					// backdrop-over-clear terms so the result stays premultiplied before the final
					// shift. Intermediates are int, and the byte cast keeps only the low eight
					// bits. The three channel lines must stay identical apart from the channel
					// they use.
					backdropRed = (byte)(((PaneManagerContextEditor.SaveLine(66870) * scaledBackdropRed < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(66890) * scaledSourceRed * scaledBackdropRed + scaledSourceRed * inverseBackdropAlpha + scaledBackdropRed * inverseSourceAlpha) : (scaledSourceRed * (PaneManagerContextEditor.SaveLine(66874) + backdropAlpha) + scaledBackdropRed * (PaneManagerContextEditor.SaveLine(66878) + sourceAlpha) - PaneManagerContextEditor.SaveLine(66882) * scaledBackdropRed * scaledSourceRed - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(66886))) >> PaneManagerContextEditor.SaveLine(66894));
					backdropGreen = (byte)(((PaneManagerContextEditor.SaveLine(66898) * scaledBackdropGreen < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(66918) * scaledSourceGreen * scaledBackdropGreen + scaledSourceGreen * inverseBackdropAlpha + scaledBackdropGreen * inverseSourceAlpha) : (scaledSourceGreen * (PaneManagerContextEditor.SaveLine(66902) + backdropAlpha) + scaledBackdropGreen * (PaneManagerContextEditor.SaveLine(66906) + sourceAlpha) - PaneManagerContextEditor.SaveLine(66910) * scaledBackdropGreen * scaledSourceGreen - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(66914))) >> PaneManagerContextEditor.SaveLine(66922));
					backdropBlue = (byte)(((PaneManagerContextEditor.SaveLine(66926) * scaledBackdropBlue < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(66946) * scaledSourceBlue * scaledBackdropBlue + scaledSourceBlue * inverseBackdropAlpha + scaledBackdropBlue * inverseSourceAlpha) : (scaledSourceBlue * (PaneManagerContextEditor.SaveLine(66930) + backdropAlpha) + scaledBackdropBlue * (PaneManagerContextEditor.SaveLine(66934) + sourceAlpha) - PaneManagerContextEditor.SaveLine(66938) * scaledBackdropBlue * scaledSourceBlue - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(66942))) >> PaneManagerContextEditor.SaveLine(66950));
					// The output alpha is the sum of both alphas minus their scaled product. It
					// therefore depends only on the coverage-adjusted source alpha and the
					// backdrop alpha, not on any colour channel or on which arm a channel took. It
					// is computed after the channels because their expressions still need the
					// backdrop alpha as it was read from dst.
					backdropAlpha = (byte)(sourceAlpha + backdropAlpha - ((sourceAlpha * backdropAlpha + PaneManagerContextEditor.SaveLine(66954)) >> PaneManagerContextEditor.SaveLine(66958)));
					// The four results are shifted into their fields and added into one int, which
					// overwrites this pixel's backdrop entry. This is the only store per pixel.
					dst[dstOffset + i] = (backdropAlpha << PaneManagerContextEditor.SaveLine(66962)) + (backdropRed << PaneManagerContextEditor.SaveLine(66966)) + (backdropGreen << PaneManagerContextEditor.SaveLine(66970)) + backdropBlue;
				}
			}
		}
	}

	/// <summary>
	/// Same packed 32-bit kernel, but with one solid source colour for the whole row in
	/// color. Only the mask varies per pixel, and the coverage index is maskOffset +
	/// i.
	/// </summary>
	internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// The loop has the same shape as the per-pixel kernel, but only mask and dst advance with
		// i. The colour is identical for every pixel.
		for (int i = PaneManagerContextEditor.SaveLine(66978); i < count; i += PaneManagerContextEditor.SaveLine(67218))
		{
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(66982))
			{
				// The colour is unpacked inside the coverage test, so a rejected pixel costs no
				// unpacking. sourceAlpha is a local that the mask scaling below overwrites, so
				// each pixel must start from a freshly unpacked value.
				byte sourceAlpha = (byte)((color >> PaneManagerContextEditor.SaveLine(66986)) & PaneManagerContextEditor.SaveLine(66990));
				byte sourceRed = (byte)((color >> PaneManagerContextEditor.SaveLine(66994)) & PaneManagerContextEditor.SaveLine(66998));
				byte sourceGreen = (byte)((color >> PaneManagerContextEditor.SaveLine(67002)) & PaneManagerContextEditor.SaveLine(67006));
				byte sourceBlue = (byte)(color & PaneManagerContextEditor.SaveLine(67010));
				// As in the per-pixel packed kernel, partial coverage reduces alpha only, and the
				// colour bytes of color stay as they were unpacked.
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(67014))
				{
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67018)) >> PaneManagerContextEditor.SaveLine(67022));
				}
				// A pixel whose effective alpha ends at or below this threshold keeps its backdrop
				// word unchanged.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(67026))
				{
					byte scaledSourceRed = (byte)((sourceRed * sourceAlpha + PaneManagerContextEditor.SaveLine(67030)) >> PaneManagerContextEditor.SaveLine(67034));
					byte scaledSourceGreen = (byte)((sourceGreen * sourceAlpha + PaneManagerContextEditor.SaveLine(67038)) >> PaneManagerContextEditor.SaveLine(67042));
					byte scaledSourceBlue = (byte)((sourceBlue * sourceAlpha + PaneManagerContextEditor.SaveLine(67046)) >> PaneManagerContextEditor.SaveLine(67050));
					// This is the first place the kernel touches dst, so a pixel rejected by
					// either earlier test is neither read nor written.
					byte backdropAlpha = (byte)((dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(67054)) & PaneManagerContextEditor.SaveLine(67058));
					byte backdropRed = (byte)((dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(67062)) & PaneManagerContextEditor.SaveLine(67066));
					byte backdropGreen = (byte)((dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(67070)) & PaneManagerContextEditor.SaveLine(67074));
					byte backdropBlue = (byte)(dst[dstOffset + i] & PaneManagerContextEditor.SaveLine(67078));
					byte scaledBackdropRed = (byte)((backdropRed * backdropAlpha + PaneManagerContextEditor.SaveLine(67082)) >> PaneManagerContextEditor.SaveLine(67086));
					byte scaledBackdropGreen = (byte)((backdropGreen * backdropAlpha + PaneManagerContextEditor.SaveLine(67090)) >> PaneManagerContextEditor.SaveLine(67094));
					byte scaledBackdropBlue = (byte)((backdropBlue * backdropAlpha + PaneManagerContextEditor.SaveLine(67098)) >> PaneManagerContextEditor.SaveLine(67102));
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(67106) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(67110) - sourceAlpha);
					// The three channel expressions share sourceAlpha, backdropAlpha and both
					// complements, and each takes only its own premultiplied channel. They match
					// the per-pixel packed kernel term for term.
					backdropRed = (byte)(((PaneManagerContextEditor.SaveLine(67114) * scaledBackdropRed < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67134) * scaledSourceRed * scaledBackdropRed + scaledSourceRed * inverseBackdropAlpha + scaledBackdropRed * inverseSourceAlpha) : (scaledSourceRed * (PaneManagerContextEditor.SaveLine(67118) + backdropAlpha) + scaledBackdropRed * (PaneManagerContextEditor.SaveLine(67122) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67126) * scaledBackdropRed * scaledSourceRed - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67130))) >> PaneManagerContextEditor.SaveLine(67138));
					backdropGreen = (byte)(((PaneManagerContextEditor.SaveLine(67142) * scaledBackdropGreen < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67162) * scaledSourceGreen * scaledBackdropGreen + scaledSourceGreen * inverseBackdropAlpha + scaledBackdropGreen * inverseSourceAlpha) : (scaledSourceGreen * (PaneManagerContextEditor.SaveLine(67146) + backdropAlpha) + scaledBackdropGreen * (PaneManagerContextEditor.SaveLine(67150) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67154) * scaledBackdropGreen * scaledSourceGreen - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67158))) >> PaneManagerContextEditor.SaveLine(67166));
					backdropBlue = (byte)(((PaneManagerContextEditor.SaveLine(67170) * scaledBackdropBlue < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67190) * scaledSourceBlue * scaledBackdropBlue + scaledSourceBlue * inverseBackdropAlpha + scaledBackdropBlue * inverseSourceAlpha) : (scaledSourceBlue * (PaneManagerContextEditor.SaveLine(67174) + backdropAlpha) + scaledBackdropBlue * (PaneManagerContextEditor.SaveLine(67178) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67182) * scaledBackdropBlue * scaledSourceBlue - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67186))) >> PaneManagerContextEditor.SaveLine(67194));
					// Alpha is combined last because the channel lines above still need the
					// backdrop alpha read from dst, and this line overwrites that local.
					backdropAlpha = (byte)(sourceAlpha + backdropAlpha - ((sourceAlpha * backdropAlpha + PaneManagerContextEditor.SaveLine(67198)) >> PaneManagerContextEditor.SaveLine(67202)));
					// The pixel is packed back into one int with the same field order that was
					// read, replacing the backdrop in place.
					dst[dstOffset + i] = (backdropAlpha << PaneManagerContextEditor.SaveLine(67206)) + (backdropRed << PaneManagerContextEditor.SaveLine(67210)) + (backdropGreen << PaneManagerContextEditor.SaveLine(67214)) + backdropBlue;
				}
			}
		}
	}

	/// <summary>
	/// RGBA kernel over byte arrays. Each pixel's channels in src and dst sit at the offset plus a
	/// SaveLine multiple of i, with red at that base index and green, blue and alpha at further
	/// SaveLine offsets. The mask is indexed at maskOffset + i, without that multiplier.
	/// </summary>
	internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
	{
		// count is measured in pixels rather than bytes, because i is multiplied by the per-pixel
		// multiplier before it indexes src or dst. The last byte touched lies beyond the final
		// pixel's base index by the alpha offset.
		for (int i = PaneManagerContextEditor.SaveLine(67222); i < count; i += PaneManagerContextEditor.SaveLine(67478))
		{
			// Coverage comes from one mask byte per pixel. A pixel at or below this threshold
			// leaves every one of its dst bytes as it was.
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(67226))
			{
				// The channels are read directly as bytes, so no shifting is needed. Alpha is read
				// last, from the largest added offset.
				byte sourceRed = src[srcOffset + PaneManagerContextEditor.SaveLine(67230) * i];
				byte sourceGreen = src[srcOffset + PaneManagerContextEditor.SaveLine(67234) * i + PaneManagerContextEditor.SaveLine(67238)];
				byte sourceBlue = src[srcOffset + PaneManagerContextEditor.SaveLine(67242) * i + PaneManagerContextEditor.SaveLine(67246)];
				byte sourceAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(67250) * i + PaneManagerContextEditor.SaveLine(67254)];
				// Only alpha absorbs partial coverage, as in the packed kernels. The colour bytes
				// are premultiplied afterwards by this reduced alpha.
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(67258))
				{
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67262)) >> PaneManagerContextEditor.SaveLine(67266));
				}
				// An effective alpha at or below this threshold skips the pixel before dst is
				// read.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(67270))
				{
					byte scaledSourceRed = (byte)((sourceRed * sourceAlpha + PaneManagerContextEditor.SaveLine(67274)) >> PaneManagerContextEditor.SaveLine(67278));
					byte scaledSourceGreen = (byte)((sourceGreen * sourceAlpha + PaneManagerContextEditor.SaveLine(67282)) >> PaneManagerContextEditor.SaveLine(67286));
					byte scaledSourceBlue = (byte)((sourceBlue * sourceAlpha + PaneManagerContextEditor.SaveLine(67290)) >> PaneManagerContextEditor.SaveLine(67294));
					// The backdrop channels are read with their own SaveLine arguments, following
					// the same base-plus-offset pattern as the source. Each one is then
					// premultiplied by the stored backdrop alpha.
					byte backdropRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(67298) * i];
					byte backdropGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(67302) * i + PaneManagerContextEditor.SaveLine(67306)];
					byte backdropBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(67310) * i + PaneManagerContextEditor.SaveLine(67314)];
					byte backdropAlpha = dst[dstOffset + PaneManagerContextEditor.SaveLine(67318) * i + PaneManagerContextEditor.SaveLine(67322)];
					byte scaledBackdropRed = (byte)((backdropRed * backdropAlpha + PaneManagerContextEditor.SaveLine(67326)) >> PaneManagerContextEditor.SaveLine(67330));
					byte scaledBackdropGreen = (byte)((backdropGreen * backdropAlpha + PaneManagerContextEditor.SaveLine(67334)) >> PaneManagerContextEditor.SaveLine(67338));
					byte scaledBackdropBlue = (byte)((backdropBlue * backdropAlpha + PaneManagerContextEditor.SaveLine(67342)) >> PaneManagerContextEditor.SaveLine(67346));
					// Both complements are computed as ints and narrowed to byte. They weight the
					// uncovered part of each operand in the channel expressions.
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(67350) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(67354) - sourceAlpha);
					// Same overlay arithmetic as the packed kernels, working on premultiplied
					// operands.
					backdropRed = (byte)(((PaneManagerContextEditor.SaveLine(67358) * scaledBackdropRed < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67378) * scaledSourceRed * scaledBackdropRed + scaledSourceRed * inverseBackdropAlpha + scaledBackdropRed * inverseSourceAlpha) : (scaledSourceRed * (PaneManagerContextEditor.SaveLine(67362) + backdropAlpha) + scaledBackdropRed * (PaneManagerContextEditor.SaveLine(67366) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67370) * scaledBackdropRed * scaledSourceRed - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67374))) >> PaneManagerContextEditor.SaveLine(67382));
					backdropGreen = (byte)(((PaneManagerContextEditor.SaveLine(67386) * scaledBackdropGreen < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67406) * scaledSourceGreen * scaledBackdropGreen + scaledSourceGreen * inverseBackdropAlpha + scaledBackdropGreen * inverseSourceAlpha) : (scaledSourceGreen * (PaneManagerContextEditor.SaveLine(67390) + backdropAlpha) + scaledBackdropGreen * (PaneManagerContextEditor.SaveLine(67394) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67398) * scaledBackdropGreen * scaledSourceGreen - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67402))) >> PaneManagerContextEditor.SaveLine(67410));
					backdropBlue = (byte)(((PaneManagerContextEditor.SaveLine(67414) * scaledBackdropBlue < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67434) * scaledSourceBlue * scaledBackdropBlue + scaledSourceBlue * inverseBackdropAlpha + scaledBackdropBlue * inverseSourceAlpha) : (scaledSourceBlue * (PaneManagerContextEditor.SaveLine(67418) + backdropAlpha) + scaledBackdropBlue * (PaneManagerContextEditor.SaveLine(67422) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67426) * scaledBackdropBlue * scaledSourceBlue - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67430))) >> PaneManagerContextEditor.SaveLine(67438));
					// The new alpha is computed after all three channels, so those lines still see
					// the alpha read from dst.
					backdropAlpha = (byte)(sourceAlpha + backdropAlpha - ((sourceAlpha * backdropAlpha + PaneManagerContextEditor.SaveLine(67442)) >> PaneManagerContextEditor.SaveLine(67446)));
					// The four results are stored one byte at a time, with index expressions built
					// like the reads. Red goes to the pixel's base index and alpha to the final
					// offset.
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67450) * i] = backdropRed;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67454) * i + PaneManagerContextEditor.SaveLine(67458)] = backdropGreen;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67462) * i + PaneManagerContextEditor.SaveLine(67466)] = backdropBlue;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67470) * i + PaneManagerContextEditor.SaveLine(67474)] = backdropAlpha;
				}
			}
		}
	}

	/// <summary>
	/// Solid-colour variant for the four-byte layout. The source colour is a packed int unpacked
	/// with shifts, as in the packed overloads, while dst is addressed byte by byte, as in the
	/// previous kernel. Source and backdrop therefore arrive in different representations.
	/// </summary>
	internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// Only dst and mask positions depend on i. The source colour does not change across the
		// row.
		for (int i = PaneManagerContextEditor.SaveLine(67482); i < count; i += PaneManagerContextEditor.SaveLine(67738))
		{
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(67486))
			{
				// The solid colour is unpacked for each covered pixel, so every pixel starts from
				// the unmasked alpha before coverage scaling overwrites the local.
				byte sourceAlpha = (byte)((color >> PaneManagerContextEditor.SaveLine(67490)) & PaneManagerContextEditor.SaveLine(67494));
				byte sourceRed = (byte)((color >> PaneManagerContextEditor.SaveLine(67498)) & PaneManagerContextEditor.SaveLine(67502));
				byte sourceGreen = (byte)((color >> PaneManagerContextEditor.SaveLine(67506)) & PaneManagerContextEditor.SaveLine(67510));
				byte sourceBlue = (byte)(color & PaneManagerContextEditor.SaveLine(67514));
				// Partial coverage scales alpha only. The colour fields are premultiplied by the
				// result a few lines down.
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(67518))
				{
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67522)) >> PaneManagerContextEditor.SaveLine(67526));
				}
				// Pixels that fail this test keep all of their dst bytes.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(67530))
				{
					byte scaledSourceRed = (byte)((sourceRed * sourceAlpha + PaneManagerContextEditor.SaveLine(67534)) >> PaneManagerContextEditor.SaveLine(67538));
					byte scaledSourceGreen = (byte)((sourceGreen * sourceAlpha + PaneManagerContextEditor.SaveLine(67542)) >> PaneManagerContextEditor.SaveLine(67546));
					byte scaledSourceBlue = (byte)((sourceBlue * sourceAlpha + PaneManagerContextEditor.SaveLine(67550)) >> PaneManagerContextEditor.SaveLine(67554));
					// The backdrop is read as separate bytes only after both tests pass, and each
					// colour byte is premultiplied by its own stored alpha.
					byte backdropRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(67558) * i];
					byte backdropGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(67562) * i + PaneManagerContextEditor.SaveLine(67566)];
					byte backdropBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(67570) * i + PaneManagerContextEditor.SaveLine(67574)];
					byte backdropAlpha = dst[dstOffset + PaneManagerContextEditor.SaveLine(67578) * i + PaneManagerContextEditor.SaveLine(67582)];
					byte scaledBackdropRed = (byte)((backdropRed * backdropAlpha + PaneManagerContextEditor.SaveLine(67586)) >> PaneManagerContextEditor.SaveLine(67590));
					byte scaledBackdropGreen = (byte)((backdropGreen * backdropAlpha + PaneManagerContextEditor.SaveLine(67594)) >> PaneManagerContextEditor.SaveLine(67598));
					byte scaledBackdropBlue = (byte)((backdropBlue * backdropAlpha + PaneManagerContextEditor.SaveLine(67602)) >> PaneManagerContextEditor.SaveLine(67606));
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(67610) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(67614) - sourceAlpha);
					// The channel arithmetic is the same as in the other RGBA kernels. It takes
					// the solid colour's premultiplied channels and this pixel's premultiplied
					// backdrop.
					backdropRed = (byte)(((PaneManagerContextEditor.SaveLine(67618) * scaledBackdropRed < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67638) * scaledSourceRed * scaledBackdropRed + scaledSourceRed * inverseBackdropAlpha + scaledBackdropRed * inverseSourceAlpha) : (scaledSourceRed * (PaneManagerContextEditor.SaveLine(67622) + backdropAlpha) + scaledBackdropRed * (PaneManagerContextEditor.SaveLine(67626) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67630) * scaledBackdropRed * scaledSourceRed - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67634))) >> PaneManagerContextEditor.SaveLine(67642));
					backdropGreen = (byte)(((PaneManagerContextEditor.SaveLine(67646) * scaledBackdropGreen < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67666) * scaledSourceGreen * scaledBackdropGreen + scaledSourceGreen * inverseBackdropAlpha + scaledBackdropGreen * inverseSourceAlpha) : (scaledSourceGreen * (PaneManagerContextEditor.SaveLine(67650) + backdropAlpha) + scaledBackdropGreen * (PaneManagerContextEditor.SaveLine(67654) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67658) * scaledBackdropGreen * scaledSourceGreen - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67662))) >> PaneManagerContextEditor.SaveLine(67670));
					backdropBlue = (byte)(((PaneManagerContextEditor.SaveLine(67674) * scaledBackdropBlue < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67694) * scaledSourceBlue * scaledBackdropBlue + scaledSourceBlue * inverseBackdropAlpha + scaledBackdropBlue * inverseSourceAlpha) : (scaledSourceBlue * (PaneManagerContextEditor.SaveLine(67678) + backdropAlpha) + scaledBackdropBlue * (PaneManagerContextEditor.SaveLine(67682) + sourceAlpha) - PaneManagerContextEditor.SaveLine(67686) * scaledBackdropBlue * scaledSourceBlue - backdropAlpha * sourceAlpha + PaneManagerContextEditor.SaveLine(67690))) >> PaneManagerContextEditor.SaveLine(67698));
					// The combined alpha must come after the channel lines, which use the backdrop
					// alpha read from dst.
					backdropAlpha = (byte)(sourceAlpha + backdropAlpha - ((sourceAlpha * backdropAlpha + PaneManagerContextEditor.SaveLine(67702)) >> PaneManagerContextEditor.SaveLine(67706)));
					// Each channel byte is stored at the index it was read from, using a separate
					// set of SaveLine arguments.
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67710) * i] = backdropRed;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67714) * i + PaneManagerContextEditor.SaveLine(67718)] = backdropGreen;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67722) * i + PaneManagerContextEditor.SaveLine(67726)] = backdropBlue;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67730) * i + PaneManagerContextEditor.SaveLine(67734)] = backdropAlpha;
				}
			}
		}
	}

	/// <summary>
	/// RGB kernel. The backdrop holds three colour bytes per pixel and no alpha, so one
	/// backdropAlpha, set before the loop, serves every pixel, and only colour is written back. The
	/// source still supplies four bytes per pixel, including its own alpha.
	/// </summary>
	internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
	{
		// backdropAlpha comes from a SaveLine call and is never changed inside the loop. Every
		// backdrop pixel is blended as though it had this one alpha, and its colour bytes are used
		// as stored, with no premultiply step.
		byte backdropAlpha = (byte)PaneManagerContextEditor.SaveLine(67742);
		// The loop is bounded by count in pixels. src and dst offsets are multiplied per pixel,
		// and the mask is indexed by i directly.
		for (int i = PaneManagerContextEditor.SaveLine(67746); i < count; i += PaneManagerContextEditor.SaveLine(67930))
		{
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(67750))
			{
				// Four source bytes are read per pixel, with alpha at the largest added offset.
				// The backdrop reads further down use only three channel positions.
				byte sourceRed = src[srcOffset + PaneManagerContextEditor.SaveLine(67754) * i];
				byte sourceGreen = src[srcOffset + PaneManagerContextEditor.SaveLine(67758) * i + PaneManagerContextEditor.SaveLine(67762)];
				byte sourceBlue = src[srcOffset + PaneManagerContextEditor.SaveLine(67766) * i + PaneManagerContextEditor.SaveLine(67770)];
				byte sourceAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(67774) * i + PaneManagerContextEditor.SaveLine(67778)];
				// Premultiplying here, before the coverage test, passes the same SaveLine
				// arguments as the coverage scaling below, so both steps add and shift alike.
				sourceRed = (byte)((sourceRed * sourceAlpha + PaneManagerContextEditor.SaveLine(67786)) >> PaneManagerContextEditor.SaveLine(67790));
				sourceGreen = (byte)((sourceGreen * sourceAlpha + PaneManagerContextEditor.SaveLine(67794)) >> PaneManagerContextEditor.SaveLine(67798));
				sourceBlue = (byte)((sourceBlue * sourceAlpha + PaneManagerContextEditor.SaveLine(67802)) >> PaneManagerContextEditor.SaveLine(67806));
				// The colour is premultiplied by its alpha above. Unlike the alpha-only
				// scaling in BlendRgba, partial coverage here then scales colour and alpha
				// together, so the formula below gets a premultiplied source.
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(67782))
				{
					// Each colour channel, already premultiplied, is scaled by coverage, and alpha
					// is scaled the same way. Colour and alpha stay in proportion for the blend.
					sourceRed = (byte)((sourceRed * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67786)) >> PaneManagerContextEditor.SaveLine(67790));
					sourceGreen = (byte)((sourceGreen * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67794)) >> PaneManagerContextEditor.SaveLine(67798));
					sourceBlue = (byte)((sourceBlue * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67802)) >> PaneManagerContextEditor.SaveLine(67806));
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67810)) >> PaneManagerContextEditor.SaveLine(67814));
				}
				// A pixel whose combined alpha fails this test keeps its three backdrop bytes.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(67818))
				{
					// Backdrop colour bytes are read only after both tests pass, and they are not
					// premultiplied.
					byte backdropRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(67822) * i];
					byte backdropGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(67826) * i + PaneManagerContextEditor.SaveLine(67830)];
					byte backdropBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(67834) * i + PaneManagerContextEditor.SaveLine(67838)];
					// inverseBackdropAlpha depends only on the fixed backdropAlpha, so it has the
					// same value on every pixel. inverseSourceAlpha changes from pixel to pixel.
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(67842) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(67846) - sourceAlpha);
					// alphaProduct is shared by all three channel lines. As an int, the product of
					// two bytes cannot wrap before use.
					int alphaProduct = sourceAlpha * backdropAlpha;
					// The first arm multiplies the source and backdrop channels directly. The
					// second starts from alphaProduct, subtracts a multiple of the product of each
					// operand's distance below its own alpha, and then adds both uncovered-part
					// terms. The backdrop term is the stored byte, not a premultiplied copy.
					backdropRed = (byte)(((PaneManagerContextEditor.SaveLine(67850) * backdropRed < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67862) * sourceRed * backdropRed + sourceRed * inverseBackdropAlpha + backdropRed * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(67854) * (backdropAlpha - backdropRed) * (sourceAlpha - sourceRed) + sourceRed * inverseBackdropAlpha + backdropRed * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(67858))) >> PaneManagerContextEditor.SaveLine(67866));
					backdropGreen = (byte)(((PaneManagerContextEditor.SaveLine(67870) * backdropGreen < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67882) * sourceGreen * backdropGreen + sourceGreen * inverseBackdropAlpha + backdropGreen * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(67874) * (backdropAlpha - backdropGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseBackdropAlpha + backdropGreen * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(67878))) >> PaneManagerContextEditor.SaveLine(67886));
					backdropBlue = (byte)(((PaneManagerContextEditor.SaveLine(67890) * backdropBlue < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(67902) * sourceBlue * backdropBlue + sourceBlue * inverseBackdropAlpha + backdropBlue * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(67894) * (backdropAlpha - backdropBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseBackdropAlpha + backdropBlue * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(67898))) >> PaneManagerContextEditor.SaveLine(67906));
					// Only three bytes per pixel are written. No alpha is stored, because
					// backdropAlpha lives only in the local.
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67910) * i] = backdropRed;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67914) * i + PaneManagerContextEditor.SaveLine(67918)] = backdropGreen;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(67922) * i + PaneManagerContextEditor.SaveLine(67926)] = backdropBlue;
				}
			}
		}
	}

	/// <summary>
	/// Solid-colour RGB kernel. The source colour is unpacked from a packed int, while dst keeps
	/// three colour bytes per pixel and follows the same fixed backdrop alpha rule as the per-pixel
	/// RGB kernel.
	/// </summary>
	internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// Set once from a SaveLine call. Every pixel in the row is blended as though its backdrop
		// had this alpha.
		byte backdropAlpha = (byte)PaneManagerContextEditor.SaveLine(67934);
		for (int i = PaneManagerContextEditor.SaveLine(67938); i < count; i += PaneManagerContextEditor.SaveLine(68122))
		{
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(67942))
			{
				// The colour is unpacked for each covered pixel because the premultiply and
				// coverage steps below overwrite all four locals.
				byte sourceAlpha = (byte)((color >> PaneManagerContextEditor.SaveLine(67946)) & PaneManagerContextEditor.SaveLine(67950));
				byte sourceRed = (byte)((color >> PaneManagerContextEditor.SaveLine(67954)) & PaneManagerContextEditor.SaveLine(67958));
				byte sourceGreen = (byte)((color >> PaneManagerContextEditor.SaveLine(67962)) & PaneManagerContextEditor.SaveLine(67966));
				byte sourceBlue = (byte)(color & PaneManagerContextEditor.SaveLine(67970));
				// The premultiply passes the same SaveLine arguments as the coverage scaling just
				// below, so colour passes through the same add-and-shift twice when coverage is
				// partial.
				sourceRed = (byte)((sourceRed * sourceAlpha + PaneManagerContextEditor.SaveLine(67978)) >> PaneManagerContextEditor.SaveLine(67982));
				sourceGreen = (byte)((sourceGreen * sourceAlpha + PaneManagerContextEditor.SaveLine(67986)) >> PaneManagerContextEditor.SaveLine(67990));
				sourceBlue = (byte)((sourceBlue * sourceAlpha + PaneManagerContextEditor.SaveLine(67994)) >> PaneManagerContextEditor.SaveLine(67998));
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(67974))
				{
					// Coverage scales the premultiplied colour and alpha together.
					sourceRed = (byte)((sourceRed * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67978)) >> PaneManagerContextEditor.SaveLine(67982));
					sourceGreen = (byte)((sourceGreen * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67986)) >> PaneManagerContextEditor.SaveLine(67990));
					sourceBlue = (byte)((sourceBlue * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(67994)) >> PaneManagerContextEditor.SaveLine(67998));
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68002)) >> PaneManagerContextEditor.SaveLine(68006));
				}
				// Pixels at or below this alpha threshold keep their backdrop bytes.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(68010))
				{
					// The three backdrop colour bytes are used exactly as stored.
					byte backdropRed = dst[dstOffset + PaneManagerContextEditor.SaveLine(68014) * i];
					byte backdropGreen = dst[dstOffset + PaneManagerContextEditor.SaveLine(68018) * i + PaneManagerContextEditor.SaveLine(68022)];
					byte backdropBlue = dst[dstOffset + PaneManagerContextEditor.SaveLine(68026) * i + PaneManagerContextEditor.SaveLine(68030)];
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(68034) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(68038) - sourceAlpha);
					int alphaProduct = sourceAlpha * backdropAlpha;
					// This is the same two-arm expression as the per-pixel RGB kernel, fed by the
					// solid colour after premultiply and coverage.
					backdropRed = (byte)(((PaneManagerContextEditor.SaveLine(68042) * backdropRed < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(68054) * sourceRed * backdropRed + sourceRed * inverseBackdropAlpha + backdropRed * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(68046) * (backdropAlpha - backdropRed) * (sourceAlpha - sourceRed) + sourceRed * inverseBackdropAlpha + backdropRed * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(68050))) >> PaneManagerContextEditor.SaveLine(68058));
					backdropGreen = (byte)(((PaneManagerContextEditor.SaveLine(68062) * backdropGreen < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(68074) * sourceGreen * backdropGreen + sourceGreen * inverseBackdropAlpha + backdropGreen * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(68066) * (backdropAlpha - backdropGreen) * (sourceAlpha - sourceGreen) + sourceGreen * inverseBackdropAlpha + backdropGreen * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(68070))) >> PaneManagerContextEditor.SaveLine(68078));
					backdropBlue = (byte)(((PaneManagerContextEditor.SaveLine(68082) * backdropBlue < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(68094) * sourceBlue * backdropBlue + sourceBlue * inverseBackdropAlpha + backdropBlue * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(68086) * (backdropAlpha - backdropBlue) * (sourceAlpha - sourceBlue) + sourceBlue * inverseBackdropAlpha + backdropBlue * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(68090))) >> PaneManagerContextEditor.SaveLine(68098));
					// Three colour bytes are stored back. backdropAlpha is never written.
					dst[dstOffset + PaneManagerContextEditor.SaveLine(68102) * i] = backdropRed;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(68106) * i + PaneManagerContextEditor.SaveLine(68110)] = backdropGreen;
					dst[dstOffset + PaneManagerContextEditor.SaveLine(68114) * i + PaneManagerContextEditor.SaveLine(68118)] = backdropBlue;
				}
			}
		}
	}

	/// <summary>
	/// Greyscale kernel. src holds a grey byte and an alpha byte per pixel, addressed with a
	/// SaveLine multiplier, while dst holds one grey byte per pixel at dstOffset + i and has no
	/// alpha of its own.
	/// </summary>
	internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
	{
		// This fixed backdrop alpha comes from a SaveLine call and applies to the whole row.
		byte backdropAlpha = (byte)PaneManagerContextEditor.SaveLine(68126);
		for (int i = PaneManagerContextEditor.SaveLine(68130); i < count; i += PaneManagerContextEditor.SaveLine(68202))
		{
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(68134))
			{
				// Grey sits at the pixel's base index in src and alpha at an added SaveLine
				// offset.
				byte sourceGray = src[srcOffset + PaneManagerContextEditor.SaveLine(68138) * i];
				byte sourceAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(68142) * i + PaneManagerContextEditor.SaveLine(68146)];
				// Grey is premultiplied with the same SaveLine arguments that the coverage scaling
				// of grey uses below.
				sourceGray = (byte)((sourceGray * sourceAlpha + PaneManagerContextEditor.SaveLine(68154)) >> PaneManagerContextEditor.SaveLine(68158));
				// Grey is premultiplied by its alpha, and coverage scales grey and alpha
				// together, leaving the source premultiplied for the formula.
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(68150))
				{
					// Partial coverage scales grey and alpha by the same mask byte.
					sourceGray = (byte)((sourceGray * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68154)) >> PaneManagerContextEditor.SaveLine(68158));
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68162)) >> PaneManagerContextEditor.SaveLine(68166));
				}
				// An effective alpha at or below this threshold leaves the backdrop byte
				// unchanged.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(68170))
				{
					// The backdrop grey is read as stored and, like the RGB kernels, is blended
					// against the fixed alpha without premultiplying.
					byte backdropGray = dst[dstOffset + i];
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(68174) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(68178) - sourceAlpha);
					// The int product of the two alphas cannot wrap, and the single channel
					// expression uses it.
					int alphaProduct = sourceAlpha * backdropAlpha;
					// The arm test compares a multiple of the backdrop grey with the fixed alpha,
					// so which arm runs depends only on the backdrop grey. The second arm
					// subtracts from alphaProduct as in the RGB kernels.
					backdropGray = (byte)(((PaneManagerContextEditor.SaveLine(68182) * backdropGray < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(68194) * sourceGray * backdropGray + sourceGray * inverseBackdropAlpha + backdropGray * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(68186) * (backdropAlpha - backdropGray) * (sourceAlpha - sourceGray) + sourceGray * inverseBackdropAlpha + backdropGray * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(68190))) >> PaneManagerContextEditor.SaveLine(68198));
					// The result replaces the single grey byte. No alpha is stored.
					dst[dstOffset + i] = backdropGray;
				}
			}
		}
	}

	/// <summary>
	/// Grey backdrop with one solid packed source. Alpha and grey come from separate fields of
	/// color and are re-read per pixel because masking overwrites them.
	/// </summary>
	internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
	{
		// As in the per-pixel grey kernel, the backdrop alpha is one SaveLine value for the whole
		// row.
		byte backdropAlpha = (byte)PaneManagerContextEditor.SaveLine(68206);
		for (int i = PaneManagerContextEditor.SaveLine(68210); i < count; i += PaneManagerContextEditor.SaveLine(68282))
		{
			if (mask[maskOffset + i] > PaneManagerContextEditor.SaveLine(68214))
			{
				// Only two fields of color are read, alpha by shift and mask and grey by mask
				// alone. The rest of the packed word does not affect the result.
				byte sourceAlpha = (byte)((color >> PaneManagerContextEditor.SaveLine(68218)) & PaneManagerContextEditor.SaveLine(68222));
				byte sourceGray = (byte)(color & PaneManagerContextEditor.SaveLine(68226));
				// Grey is premultiplied before coverage is applied, with the same SaveLine
				// arguments as the coverage scaling of grey.
				sourceGray = (byte)((sourceGray * sourceAlpha + PaneManagerContextEditor.SaveLine(68234)) >> PaneManagerContextEditor.SaveLine(68238));
				if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(68230))
				{
					sourceGray = (byte)((sourceGray * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68234)) >> PaneManagerContextEditor.SaveLine(68238));
					sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(68242)) >> PaneManagerContextEditor.SaveLine(68246));
				}
				// Pixels whose scaled alpha fails this test keep their backdrop byte.
				if (sourceAlpha > PaneManagerContextEditor.SaveLine(68250))
				{
					// The backdrop grey is used unpremultiplied against the fixed alpha.
					byte backdropGray = dst[dstOffset + i];
					byte inverseBackdropAlpha = (byte)(PaneManagerContextEditor.SaveLine(68254) - backdropAlpha);
					byte inverseSourceAlpha = (byte)(PaneManagerContextEditor.SaveLine(68258) - sourceAlpha);
					int alphaProduct = sourceAlpha * backdropAlpha;
					// Since backdropAlpha is fixed, each pixel's arm choice rests on its backdrop
					// grey alone. Grey and alpha come from the solid colour after coverage.
					backdropGray = (byte)(((PaneManagerContextEditor.SaveLine(68262) * backdropGray < backdropAlpha) ? (PaneManagerContextEditor.SaveLine(68274) * sourceGray * backdropGray + sourceGray * inverseBackdropAlpha + backdropGray * inverseSourceAlpha) : (alphaProduct - PaneManagerContextEditor.SaveLine(68266) * (backdropAlpha - backdropGray) * (sourceAlpha - sourceGray) + sourceGray * inverseBackdropAlpha + backdropGray * inverseSourceAlpha + PaneManagerContextEditor.SaveLine(68270))) >> PaneManagerContextEditor.SaveLine(68278));
					// The blended grey overwrites the backdrop byte in place.
					dst[dstOffset + i] = backdropGray;
				}
			}
		}
	}
}
