/*
 * Integer colour arithmetic for a software renderer sits beside a set of numeric constants and a
 * class that turns drawing events into render commands. DirectoryStream works on channels in
 * 0..255 with 8-bit fixed-point weights and holds separable blend kernels plus luminosity and
 * saturation transfers using luma weights 77/151/28. AspectInfo, on each drawing or state
 * callback, copies the needed parts of PdfRenderingGraphicsState into the managerHeader node and
 * passes it with the stored settings to PdfTileRenderer.ResolveAction. With the base PrepareNode
 * the same node object is reused for every command, so fields an override does not assign keep the
 * previous command's values. Flags bits: 1 is the caller's mark, depth or apply flag, 2 even-odd
 * fill, 4 background fill, 8 stroke pattern, 16 image, and bits 24..31 carry a clip depth.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Stateless helpers; channel inputs are expected in 0..255 and weights in 0..256, where a
	/// right shift by 8 stands for division by 256.
	/// </summary>
	internal class DirectoryStream
	{
		/// <summary>Expands a value in the range 0..255 to the range 0..256.</summary>
		internal static int ToScale256(int value)
		{
			// Values 0..127 gain 0 and 128..255 gain 1, so 0 stays 0, 128 becomes 129 and 255
			// becomes 256, which lets a full weight pass a value through a >>8 multiply unchanged.
			return value + (value >> 7);
		}

		/// <summary>Multiplies two values and divides the result by 256.</summary>
		internal static int MultiplyScaled(int value, int factor)
		{
			// Example: 200 with factor 256 gives 200, with factor 128 gives 100; for negative
			// products the arithmetic shift rounds toward negative infinity.
			return (value * factor) >> 8;
		}

		/// <summary>Sums two products, each divided by 256.</summary>
		internal static int MultiplyAdd(int value1, int factor1, int value2, int factor2)
		{
			// Each product is truncated on its own, so the sum can be up to 2 below the exact
			// value; 255 with 128 plus 255 with 128 gives 127 + 127 = 254.
			return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
		}

		/// <summary>Mixes two packed 32-bit colors channel by channel with the given weights.</summary>
		internal static int InterpolateArgb(int color1, int weight1, int color2, int weight2)
		{
			// Each channel is extracted by shift and mask, weighted and summed; the byte cast
			// keeps only the low 8 bits, so weights summing above 256 can wrap a channel. Example:
			// channel 255 weighted 128 and channel 0 weighted 128 gives 127.
			byte high = (byte)(((((color1 >> 24) & 255) * weight1) >> 8)
			+ ((((color2 >> 24) & 255) * weight2) >> 8));
			byte upper = (byte)(((((color1 >> 16) & 255) * weight1) >> 8)
			+ ((((color2 >> 16) & 255) * weight2) >> 8));
			byte lower = (byte)(((((color1 >> 8) & 255) * weight1) >> 8)
			+ ((((color2 >> 8) & 255) * weight2) >> 8));
			byte low = (byte)((((color1 & 255) * weight1) >> 8)
			+ (((color2 & 255) * weight2) >> 8));
			// The four bytes occupy separate bit ranges, so the additions act as bitwise OR; an
			// alpha byte of 128 or more makes the packed int negative, which only affects its
			// sign, not the bits.
			return (high << 24) + (upper << 16) + (lower << 8) + low;
		}

		/// <summary>Mixes two packed 32-bit colors channel by channel with the given weights.</summary>
		internal static int MixArgb(int color1, int weight1, int color2, int weight2)
		{
			// Same per-channel arithmetic and wrap behaviour as InterpolateArgb.
			byte high = (byte)(((((color1 >> 24) & 255) * weight1) >> 8)
			+ ((((color2 >> 24) & 255) * weight2) >> 8));
			byte upper = (byte)(((((color1 >> 16) & 255) * weight1) >> 8)
			+ ((((color2 >> 16) & 255) * weight2) >> 8));
			byte lower = (byte)(((((color1 >> 8) & 255) * weight1) >> 8)
			+ ((((color2 >> 8) & 255) * weight2) >> 8));
			byte low = (byte)((((color1 & 255) * weight1) >> 8)
			+ (((color2 & 255) * weight2) >> 8));
			return (high << 24) + (upper << 16) + (lower << 8) + low;
		}

		/// <summary>Linear interpolation between two values with a factor in the range 0..256.</summary>
		internal static int Lerp(int value1, int value2, int factor)
		{
			// Computes value2 + (value1 - value2) * factor / 256: factor 256 yields value1 and 0
			// yields value2. Example 200, 100, 64: (100*64 + 25600) >> 8 = 125.
			return ((value1 - value2) * factor + (value2 << 8)) >> 8;
		}

		/// <summary>Multiplies two values in the range 0..255 with rounding.</summary>
		internal static int Multiply(int backdrop, int source)
		{
			// Approximates backdrop * source / 255 rounded; adding 128 and then the high byte
			// replaces the division by 255.
			int product = backdrop * source + 128;
			// Example 255, 255: product 65153, 65153 >> 8 = 254, (65153 + 254) >> 8 = 255; 128,
			// 128 gives 64.
			return (product + (product >> 8)) >> 8;
		}

		/// <summary>Screen blend of two values.</summary>
		internal static int Screen(int backdrop, int source)
		{
			// a + b - a*b/255; a source of 255 always yields 255 and 0 yields the backdrop.
			return backdrop + source - Multiply(backdrop, source);
		}

		/// <summary>Hard light blend of two values.</summary>
		internal static int HardLight(int backdrop, int source)
		{
			// The doubled source selects multiply for the dark half and screen for the light half;
			// for source 200 the screen input is 400 - 255 = 145, for 127 the multiply input is
			// 254.
			int doubled = source << 1;
			if (source <= 127)
			{
				return Multiply(backdrop, doubled);
			}
			return Screen(backdrop, doubled - 255);
		}

		/// <summary>Color dodge blend of two values.</summary>
		internal static int ColorDodge(int backdrop, int source)
		{
			// The inverted source is the divisor; backdrop 0 returns 0 first, and the >= test
			// catches source 255 (inverted 0) before any division by zero.
			source = 255 - source;
			if (backdrop == 0)
			{
				return 0;
			}
			else if (backdrop >= source)
			{
				return 255;
			}
			else
			{
				// Rounded 255 * backdrop / invertedSource. Example backdrop 100, source 55:
				// inverted 200, (51000 + 200) / 400 = 128.
				return (510 * backdrop + source) / (source << 1);
			}
		}

		/// <summary>Color burn blend of two values.</summary>
		internal static int ColorBurn(int backdrop, int source)
		{
			// Mirror of ColorDodge on the inverted backdrop: backdrop 255 yields 255, and source 0
			// falls into the >= branch, so the division never sees a zero divisor.
			backdrop = 255 - backdrop;
			if (backdrop == 0)
			{
				return 255;
			}
			else if (backdrop >= source)
			{
				return 0;
			}
			else
			{
				// Example backdrop 155 (inverted 100), source 200: (51000 + 200) / 400 = 128,
				// result 127.
				return 255 - (510 * backdrop + source) / (source << 1);
			}
		}

		/// <summary>Soft light blend of two values.</summary>
		internal static int SoftLight(int backdrop, int source)
		{
			// Dark sources darken: the backdrop loses backdrop*(255-2s)/255*(255-backdrop)/255.
			// Example backdrop 128, source 0: 128 - 64 = 64.
			if (source < 128)
			{
				return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
			}

			int curve;
			if (backdrop < 64)
			{
				// Scaled form of ((16x - 12)x + 4)x for x = backdrop/255; the inner term is
				// negative here and Multiply floors it. Example backdrop 32: -2548*32 gives -320,
				// plus 1020 is 700, times 32 gives curve 88.
				curve = Multiply(Multiply((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
			}
			else
			{
				// Above the threshold the curve is 255*sqrt(backdrop/255), truncated; backdrop 64
				// gives sqrt(16320) = 127.
				curve = (int)Math.Sqrt(255d * backdrop);
			}
			// Moves the backdrop toward the curve by (2*source - 255)/255; source 255 reaches the
			// curve, source 128 barely moves.
			return backdrop + Multiply((source << 1) - 255, curve - backdrop);
		}

		/// <summary>Takes the color of the second triple and the luminosity of the first triple.</summary>
		internal static void ApplyLuminosity(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
		{
			// Argument order is swapped so the second triple is the colour being adjusted and the
			// first supplies the target luminosity.
			SetLuminosity(red2, green2, blue2, red1, green1, blue1, out red, out green, out blue);
		}

		/// <summary>Takes the luminosity and saturation of the first triple applied to the second triple.</summary>
		internal static void ApplyLuminositySaturation(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
		{
			int tempRed, tempGreen, tempBlue;
			// Luminosity is applied first and saturation is then taken from the first triple while
			// SetSaturation preserves the luminosity just set.
			SetLuminosity(red2, green2, blue2, red1, green1, blue1, out tempRed, out tempGreen, out tempBlue);
			SetSaturation(tempRed, tempGreen, tempBlue, red1, green1, blue1, out red, out green, out blue);
		}

		/// <summary>Gives a color the luminosity of another color and clips it into range.</summary>
		internal static void SetLuminosity(int red, int green, int blue,
			int lumRed, int lumGreen, int lumBlue,
			out int outRed, out int outGreen, out int outBlue)
		{
			// Luma difference with weights 77+151+28 = 256 and +128 for rounding. Example: black
			// adjusted to white's luminosity gives delta 255.
			int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;
			int scale;
			int r = red + delta;
			int g = green + delta;
			int b = blue + delta;

			// For reachable values -255..510 bit 8 is set exactly when a channel is below 0 or
			// above 255, so one test detects any out-of-range channel.
			if (((r | g | b) & 256) != 0)
			{
				// With 0..255 inputs a positive delta can only overshoot 255 and a negative one
				// only undershoot 0, so one side's extreme fixes the scale; the divisor is nonzero
				// because that extreme lies beyond lum.
				int lum = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;
				if (delta > 0)
				{
					int max = Math.Max(r, Math.Max(g, b));
					scale = ((255 - lum) << 16) / (max - lum);
				}
				else
				{
					int min = Math.Min(r, Math.Min(g, b));
					scale = (lum << 16) / (lum - min);
				}
				// Channels are pulled toward lum in 16.16 fixed point with +32768 rounding.
				// Example: red (255,0,0) given white's luminosity: delta 178, channels
				// 433,178,178, scale 0, result 255,255,255.
				r = lum + (((r - lum) * scale + 32768) >> 16);
				g = lum + (((g - lum) * scale + 32768) >> 16);
				b = lum + (((b - lum) * scale + 32768) >> 16);
			}

			outRed = r;
			outGreen = g;
			outBlue = b;
		}

		/// <summary>Gives a color the saturation of another color, keeping its luminosity.</summary>
		internal static void SetSaturation(int red, int green, int blue,
			int satRed, int satGreen, int satBlue,
			out int outRed, out int outGreen, out int outBlue)
		{
			int min = Math.Min(red, Math.Min(green, blue));
			int max = Math.Max(red, Math.Max(green, blue));
			// A grey input has no spread to scale; returning it unchanged also keeps max - min out
			// of the divisor.
			if (min == max)
			{
				outRed = green;
				outGreen = green;
				outBlue = green;
				return;
			}

			int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
			// Ratio of the target spread to the current spread in 16.16 fixed point. Example:
			// current 100,50,50 (spread 50), target spread 100, scale 131072, i.e. 2.0.
			int scale = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMin) << 16) / (max - min);
			// Channels are stretched around the colour's own luminosity so it stays close to
			// unchanged. Continuing: lum 65, red 135, green and blue 35 (the -29.5 offset floors
			// to -30).
			int lum = (red * 77 + green * 151 + blue * 28 + 128) >> 8;
			int r = lum + (((red - lum) * scale + 32768) >> 16);
			int g = lum + (((green - lum) * scale + 32768) >> 16);
			int b = lum + (((blue - lum) * scale + 32768) >> 16);

			// Unlike SetLuminosity both ends can overflow here, so separate factors bring the
			// minimum to 0 and the maximum to 255; 65536 means no change, and the smaller factor
			// satisfies both.
			if (((r | g | b) & 256) != 0)
			{
				int lowScale, highScale;
				int newMin = Math.Min(r, Math.Min(g, b));
				int newMax = Math.Max(r, Math.Max(g, b));
				if (newMin < 0)
				{
					lowScale = (lum << 16) / (lum - newMin);
				}
				else
				{
					lowScale = 65536;
				}
				if (newMax > 255)
				{
					highScale = ((255 - lum) << 16) / (newMax - lum);
				}
				else
				{
					highScale = 65536;
				}
				scale = Math.Min(lowScale, highScale);
				r = lum + (((r - lum) * scale + 32768) >> 16);
				g = lum + (((g - lum) * scale + 32768) >> 16);
				b = lum + (((b - lum) * scale + 32768) >> 16);
			}

			outRed = r;
			outGreen = g;
			outBlue = b;
		}
	}

	/// <summary>
	/// Shared numeric constants; TableSize is 1 &lt;&lt; TableBits and TableMask is TableSize - 1,
	/// and MaxLevel is LevelCount - 1.
	/// </summary>
	internal class ReferenceCollection
	{
		/// <summary>
		/// FixedMin and FixedMax are -2^20 and 2^20.
		/// </summary>
		internal const int FixedMin = -1048576;
		internal const int FixedMax = 1048576;
		/// <summary>
		/// Epsilon equals double machine epsilon, 2^-52.
		/// </summary>
		internal const double Epsilon = 2.220446049250313e-16;
		internal const double Sqrt2 = 1.4142135623730951;
		internal const int BitsPerInt = 32;
		internal const float Pi = 3.1415927f;
		internal const int PrecisionBits = 17;
		internal const int SubPrecisionBits = 15;
		internal const int AlphaScale = 256;
		internal const int ByteBits = 8;
		internal const int LevelCount = 256;
		internal const int MaxLevel = 255;
		internal const int TableBits = 12;
		internal const int TableSize = 4096;
		internal const int TableMask = 4095;
	}

	/// <summary>
	/// Graphics-state callback sink that encodes each operation as a PdfRenderNode and forwards it
	/// to one PdfTileRenderer.
	/// </summary>
	internal class AspectInfo : OutlineList
	{
		/// <summary>
		/// Passed unchanged with every node to the tile renderer.
		/// </summary>
		private PdfRendererSettings renderSettings;
		private PdfTileRenderer tileRenderer;

		internal AspectInfo(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			tileRenderer = renderer;
			renderSettings = settings;
			// Created once; the stroke methods clear and refill this context instead of
			// allocating, so it is reused across stroke commands.
			managerHeader.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer Renderer
		{
			get { return tileRenderer; }
		}

		/// <summary>
		/// Sets only the command and returns the shared node without resetting other fields, so
		/// each caller assigns Flags and every field its command needs.
		/// </summary>
		internal virtual PdfRenderNode PrepareNode(PdfRenderCommand command)
		{
			managerHeader.Command = command;
			return managerHeader;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchToolbox(PdfRenderingGraphicsState state)
		{
			// Save and restore (ListActivity) send the same snapshot of stroke colour data, blend
			// mode and soft mask, differing only in command.
			managerHeader = PrepareNode(PdfRenderCommand.SaveGraphicsState);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = state.DetachPlugin;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.ColorSpace = state.StrokeColorSpace;
			managerHeader.Color = state.StrokeColor;
			managerHeader.Alpha = state.StrokeAlpha;
			managerHeader.Pattern = state.StrokePattern;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListActivity(PdfRenderingGraphicsState state)
		{
			managerHeader = PrepareNode(PdfRenderCommand.RestoreGraphicsState);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = state.DetachPlugin;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.ColorSpace = state.StrokeColorSpace;
			managerHeader.Color = state.StrokeColor;
			managerHeader.Alpha = state.StrokeAlpha;
			managerHeader.Pattern = state.StrokePattern;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectToolbox(PdfRenderingGraphicsState state)
		{
			// Only CTM and blend mode are set; the other fields keep the previous command's
			// values.
			managerHeader = PrepareNode(PdfRenderCommand.SetBlendMode);
			managerHeader.Flags = 0u;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.BlendMode = state.BlendMode;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool markFlag)
		{
			managerHeader = PrepareNode(PdfRenderCommand.StrokePath);
			managerHeader.Flags = 0u;
			// Fills the user-space bounding box through ref parameters, then widens it by half the
			// line width, since a stroke reaches that far on each side; width 4 adds 2 per side.
			path.ListActivity(ref managerHeader.LLX, ref managerHeader.LLY, ref managerHeader.URX, ref managerHeader.URY);
			double halfWidth = state.LineWidth / 2d;
			managerHeader.LLX -= halfWidth;
			managerHeader.LLY -= halfWidth;
			managerHeader.URX += halfWidth;
			managerHeader.URY += halfWidth;
			double x1, y1;
			// All four corners are transformed because a rotated or skewed CTM can make any corner
			// the extreme; their min and max give the axis-aligned device box.
			state.CTM.TransformPoint(managerHeader.LLX, managerHeader.LLY,
			out x1, out y1);
			double x2, y2;
			state.CTM.TransformPoint(managerHeader.URX, managerHeader.URY,
			out x2, out y2);
			double x3, y3;
			state.CTM.TransformPoint(managerHeader.LLX, managerHeader.URY,
			out x3, out y3);
			double x4, y4;
			state.CTM.TransformPoint(managerHeader.URX, managerHeader.LLY,
			out x4, out y4);
			managerHeader.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			managerHeader.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			managerHeader.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			managerHeader.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			managerHeader.DisplayItem = path;
			managerHeader.CTM.UpdateFrom(state.CTM);
			if (markFlag)
				managerHeader.Flags = 1u;
			managerHeader.ColorSpace = state.StrokeColorSpace;
			managerHeader.Color = state.StrokeColor;
			managerHeader.Alpha = state.StrokeAlpha;
			managerHeader.Pattern = state.StrokePattern;
			// Beg, Seg, the counters and dash progress are reset so no state from an earlier
			// stroke on the reused context carries into this one.
			Array.Clear(managerHeader.StrokeCtx.Beg, 0, managerHeader.StrokeCtx.Beg.Length);
			Array.Clear(managerHeader.StrokeCtx.Seg, 0, managerHeader.StrokeCtx.Seg.Length);
			managerHeader.StrokeCtx.LineJoin = state.LineJoin;
			managerHeader.StrokeCtx.LineCap = state.LineCap;
			managerHeader.StrokeCtx.LineWidth = state.LineWidth;
			managerHeader.StrokeCtx.MiterLimit = state.MiterLimit;
			managerHeader.StrokeCtx.Sn = 0;
			managerHeader.StrokeCtx.Bn = 0;
			managerHeader.StrokeCtx.IsDot = false;
			managerHeader.StrokeCtx.DashPattern = state.DashPattern;
			managerHeader.StrokeCtx.DashPhase = state.DashPhase;
			managerHeader.StrokeCtx.Toggle = false;
			managerHeader.StrokeCtx.Offset = 0;
			managerHeader.StrokeCtx.Phase = 0d;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool applyFlag)
		{
			managerHeader = PrepareNode(PdfRenderCommand.FillPath);
			managerHeader.Flags = 0u;
			// Same bounds transform as for strokes but without line-width padding.
			path.ListActivity(ref managerHeader.LLX, ref managerHeader.LLY, ref managerHeader.URX, ref managerHeader.URY);
			double x1, y1;
			state.CTM.TransformPoint(managerHeader.LLX, managerHeader.LLY,
			out x1, out y1);
			double x2, y2;
			state.CTM.TransformPoint(managerHeader.URX, managerHeader.URY,
			out x2, out y2);
			double x3, y3;
			state.CTM.TransformPoint(managerHeader.LLX, managerHeader.URY,
			out x3, out y3);
			double x4, y4;
			state.CTM.TransformPoint(managerHeader.URX, managerHeader.LLY,
			out x4, out y4);
			managerHeader.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			managerHeader.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			managerHeader.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			managerHeader.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			managerHeader.DisplayItem = path;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.ColorSpace = state.FillColorSpace;
			managerHeader.Color = state.FillColor;
			managerHeader.Alpha = state.FillAlpha;
			managerHeader.Pattern = state.FillPattern;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			// Flags is rebuilt here: bit 0 from applyFlag, bit 1 for even-odd (Alternate) filling.
			// Example: both set gives 3.
			managerHeader.Flags = 0u;
			if (applyFlag)
				managerHeader.Flags++;
			if (fillMode == PdfFillMode.Alternate)
				managerHeader.Flags += 2u;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool withDepth)
		{
			// ClipDepth is raised before the node is sent; no bounds are computed for clips.
			state.ClipDepth = state.ClipDepth + 1;
			managerHeader = PrepareNode(PdfRenderCommand.ClipPath);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = path;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.ColorSpace = state.FillColorSpace;
			managerHeader.Color = state.FillColor;
			managerHeader.Alpha = state.FillAlpha;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			managerHeader.Flags = 0u;
			if (fillMode == PdfFillMode.Alternate)
				managerHeader.Flags += 2u;
			if (withDepth)
			{
				managerHeader.Flags++;
				// Only the low byte of ExitDockingPane fits in bits 24..31. Example: Alternate,
				// withDepth and a value of 3 give 0x03000003; a value of 300 is stored as 44.
				uint depth = (uint)(state.ExitDockingPane & 255);
				managerHeader.Flags += depth << 24;
			}
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopyPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke-shaped clip: raises ClipDepth like ResolveAction and resets the shared stroke
			// context as FindConnection does, without bounds.
			state.ClipDepth = state.ClipDepth + 1;
			managerHeader = PrepareNode(PdfRenderCommand.ClipStrokePath);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = path;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.ColorSpace = state.StrokeColorSpace;
			managerHeader.Color = state.StrokeColor;
			managerHeader.Alpha = state.StrokeAlpha;
			Array.Clear(managerHeader.StrokeCtx.Beg, 0, managerHeader.StrokeCtx.Beg.Length);
			Array.Clear(managerHeader.StrokeCtx.Seg, 0, managerHeader.StrokeCtx.Seg.Length);
			managerHeader.StrokeCtx.LineJoin = state.LineJoin;
			managerHeader.StrokeCtx.LineCap = state.LineCap;
			managerHeader.StrokeCtx.LineWidth = state.LineWidth;
			managerHeader.StrokeCtx.MiterLimit = state.MiterLimit;
			managerHeader.StrokeCtx.Sn = 0;
			managerHeader.StrokeCtx.Bn = 0;
			managerHeader.StrokeCtx.IsDot = false;
			managerHeader.StrokeCtx.DashPattern = state.DashPattern;
			managerHeader.StrokeCtx.DashPhase = state.DashPhase;
			managerHeader.StrokeCtx.Toggle = false;
			managerHeader.StrokeCtx.Offset = 0;
			managerHeader.StrokeCtx.Phase = 0d;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseEmulator(GraphicShading shading, PdfRenderingGraphicsState state, bool fillBackground, bool isStroke)
		{
			managerHeader = PrepareNode(PdfRenderCommand.FillShading);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = shading;
			managerHeader.CTM.UpdateFrom(state.CTM);
			// Shadings carry no colour of their own, so only alpha is chosen, from the stroke or
			// fill side by isStroke; bit 2 marks background filling.
			managerHeader.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			if (fillBackground)
				managerHeader.Flags += 4u;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckCommand(GraphicImage image, PdfRenderingGraphicsState state)
		{
			managerHeader = PrepareNode(PdfRenderCommand.FillImage);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = image;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.Alpha = state.FillAlpha;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			// Flags was just zeroed, so this leaves exactly 16, the image marker.
			managerHeader.Flags = managerHeader.Flags | 16u;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckSelection(GraphicImage image, PdfRenderingGraphicsState state)
		{
			managerHeader = PrepareNode(PdfRenderCommand.FillImageMask);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = image;
			managerHeader.CTM.UpdateFrom(state.CTM);
			// Unlike a plain image, a mask is painted with the fill colour space, colour and
			// pattern, so those are copied.
			managerHeader.ColorSpace = state.FillColorSpace;
			managerHeader.Color = state.FillColor;
			managerHeader.Alpha = state.FillAlpha;
			managerHeader.Pattern = state.FillPattern;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveDatabase(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			managerHeader = PrepareNode(PdfRenderCommand.BeginPatternTile);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = pattern;
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachDialog(GraphicPattern pattern)
		{
			managerHeader = PrepareNode(PdfRenderCommand.EndPatternTile);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = pattern;
			// Replaces the node's CTM object with a new PdfMatrix instead of copying state, so
			// later UpdateFrom calls write into this new instance.
			managerHeader.CTM = new PdfMatrix();
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitLine(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			managerHeader = PrepareNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array of the path and the stroke or fill pattern; Flags
			// is assigned directly, with 8 marking the stroke side.
			managerHeader.DisplayItem = new object[] { path, isStroke ? state.StrokePattern : state.FillPattern };
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.Flags = isStroke ? 8u : 0u;
			managerHeader.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneAspect(double[] values, PdfRenderingGraphicsState state)
		{
			// Begin and end soft-mask nodes are sent only when a mask is set; DisplayItem pairs
			// the mask with the values array.
			if (state.EditDisk != null)
			{
				managerHeader = PrepareNode(PdfRenderCommand.BeginSoftMask);
				managerHeader.Flags = 0u;
				managerHeader.DisplayItem = new object[] { state.EditDisk, values };
				managerHeader.SoftMask = state.EditDisk;
				managerHeader.CTM.UpdateFrom(state.CTM);
				tileRenderer.ResolveAction(managerHeader, renderSettings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildTemplate(PdfRenderingGraphicsState state)
		{
			if (state.EditDisk != null)
			{
				managerHeader = PrepareNode(PdfRenderCommand.EndSoftMask);
				managerHeader.Flags = 0u;
				managerHeader.DisplayItem = state.EditDisk;
				managerHeader.SoftMask = state.EditDisk;
				managerHeader.CTM.UpdateFrom(state.CTM);
				tileRenderer.ResolveAction(managerHeader, renderSettings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertStore(PdfRenderingGraphicsState state)
		{
			// Sent even when EditDisk is null, in which case DisplayItem and SoftMask are null.
			managerHeader = PrepareNode(PdfRenderCommand.SetSoftMask);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = state.EditDisk;
			managerHeader.SoftMask = state.EditDisk;
			managerHeader.CTM.UpdateFrom(state.CTM);
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessRegistry(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			managerHeader = PrepareNode(PdfRenderCommand.BeginTransparencyGroup);
			managerHeader.Flags = 0u;
			// Array order is group, secondValues, firstValues, reversed from the parameter order.
			managerHeader.DisplayItem = new object[] { group, secondValues, firstValues };
			managerHeader.CTM.UpdateFrom(state.CTM);
			managerHeader.Alpha = state.FillAlpha;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			// The outer alpha, blend mode and mask are captured on the node first, then neutral
			// values are written into state so commands inside the group carry alpha 1, Normal and
			// no mask; reversing these steps would send the neutral values.
			state.FillAlpha = 1d;
			state.StrokeAlpha = 1d;
			state.BlendMode = PdfBlendMode.Normal;
			state.EditDisk = null;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectSolution(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			managerHeader = PrepareNode(PdfRenderCommand.EndTransparencyGroup);
			managerHeader.Flags = 0u;
			managerHeader.DisplayItem = group;
			// Alpha, blend mode and mask are read from state as it stands when the group ends.
			managerHeader.CTM = new PdfMatrix();
			managerHeader.Alpha = state.FillAlpha;
			managerHeader.BlendMode = state.BlendMode;
			managerHeader.SoftMask = state.EditDisk;
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateNode()
		{
			// Builds a new node instead of using PrepareNode; it replaces managerHeader, so any
			// later PrepareNode call would reuse this node.
			managerHeader = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			tileRenderer.ResolveAction(managerHeader, renderSettings);
		}
	}
}
