/*
 * Draws a raster image into a PdfRenderingSurface under an affine matrix, and computes
 * device-space bounding boxes of graphic paths. UnregisterDevice clips the transformed unit square
 * to a clip box and turns the inverted matrix into 16.16 fixed-point start positions and steps. It
 * then picks one of six row routines through a NetworkDesigner delegate and calls it once per
 * target row. Each row routine maps every target pixel back into the source, skips pixels that
 * fall outside it, and blends nearest or bilinear samples into the target using an opacity or a
 * mask colour. BitmapService grows a min/max rectangle over the transformed points of a linked
 * path list, and can widen it for stroking.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds only static fill routines; an instance carries no state.
	/// </summary>
	internal class CommandOptions
	{
		public CommandOptions()
		{
		}

		#region FillComposition

		/// <summary>
		/// Linear interpolation with a 16-bit fraction: the result moves from fontCache toward
		/// lastHandler by pathList/65536 of the gap. Example: 100, 200 and 32768 give 100 +
		/// ((100*32768) &gt;&gt; 16) = 150. A fraction of 0 returns fontCache exactly.
		/// </summary>
		private static int ResolveClient(int fontCache, int lastHandler, int pathList)
		{
			return fontCache + (((lastHandler - fontCache)*pathList) >> 16);
		}

		/// <summary>
		/// Bilinear interpolation of four corner values. The first two (top pair) and the next two
		/// (bottom pair) are each blended by the horizontal fraction versionHandle, then the two
		/// results are blended by the vertical fraction generatorSet. Both fractions are the low 16
		/// bits of fixed-point positions, so they lie in 0..65535.
		/// </summary>
		private static int QuoteStub(int fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet)
		{
			return ResolveClient(ResolveClient(fontCache, lastHandler, versionHandle), ResolveClient(pathList, variable, versionHandle), generatorSet);
		}

		/// <summary>
		/// Writes the sample at offset 0 of outputAvailable.
		/// </summary>
		private static void AllocateToolbox(PdfRenderingSurface fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet, byte[] outputAvailable)
		{
			AllocateToolbox(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, 0);
		}

		/// <summary>
		/// Reads one source pixel with edge clamping. Coordinates below zero become 0, and
		/// coordinates at or past the width or height become the last column or row, so the +1
		/// neighbours used by the bilinear routines repeat the edge pixel at the right and bottom
		/// edges. The pixel index is row*lastHandler + column, and the bytes land in
		/// outputAvailable from reasonSet on.
		/// </summary>
		private static void AllocateToolbox(PdfRenderingSurface fontCache, int lastHandler, int pathList, int variable, int versionHandle, int generatorSet, byte[] outputAvailable, int reasonSet)
		{
			if (versionHandle < 0)
			{
				versionHandle = 0;
			}

			if (generatorSet < 0)
			{
				generatorSet = 0;
			}

			if (versionHandle >= lastHandler)
			{
				versionHandle = lastHandler - 1;
			}

			if (generatorSet >= pathList)
			{
				generatorSet = pathList - 1;
			}

			fontCache.GetNthPixel((generatorSet*lastHandler) + versionHandle, outputAvailable, reasonSet);
		}

		/// <summary>
		/// One row of a bilinear draw at partial opacity (FormatDisk uses it for lastContainer
		/// 1..254). lastHandler and pathList give the device pixel where the row starts.
		/// versionHandle and generatorSet are source coordinates in 16.16 fixed point,
		/// outputAvailable and reasonSet are their steps per target pixel, and lockHeader is the
		/// pixel count. The last channel is treated as alpha.
		/// </summary>
		private static void QuoteTreeNode(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, bool variableLength)
		{
			int x, i;
			// The channel count comes from the target, and all five buffers are sized to it, so
			// source pixels are read into buffers of the target's width.
			int channels = fontCache.CloseOptions;

			var loResult = new byte[channels];
			var hiResult = new byte[channels];
			var loResultPlus = new byte[channels];
			var hiResultPlus = new byte[channels];
			var result = new byte[channels];

			// Linear index of the first target pixel, relative to the surface's own origin.
			// Example: a surface at X=10, Y=20 with Width 100 gives index 2*100 + 5 = 205 for
			// device pixel (15, 22).
			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v, u_, v_;
			int e00, e01;

			int m00, m01;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			// The post-decrement runs the body lockHeader times; a count of 0 or below draws
			// nothing. Each pass handles one target pixel.
			while (lockHeader-- > 0)
			{
				u_ = versionHandle >> 16;
				v_ = generatorSet >> 16;

				// A source position whose integer part lies outside the image leaves the target
				// pixel unchanged. The coordinates and the target index still advance, so the
				// pixels after it stay aligned. The next three checks work the same way for the
				// other edges.
				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}
							
				// The target pixel is read first because every channel is mixed with the existing
				// contents.
				fontCache.GetNthPixel(offsetFillPixel, result, 0);
			
				u = u_;
				v = v_;

				// The low 16 bits give the fractional position between this sample and its right
				// or lower neighbour, and serve as the bilinear weights.
				m00 = versionHandle & 0xFFFF;
				m01 = generatorSet & 0xFFFF;

				// These are the four neighbours; a u+1 or v+1 past the last column or row is
				// clamped to the edge by AllocateToolbox.
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+0, v+0, loResult);
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+1, v+0, hiResult);
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+0, v+1, loResultPlus);
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+1, v+1, hiResultPlus);

				// This is the interpolated alpha from the last channel. e01 is the target's
				// weight: 255 minus that alpha after it has been combined with lastContainer
				// through BuilderSettings.RegisterResource.
				e00 = QuoteStub(loResult[channels-1], hiResult[channels-1], loResultPlus[channels-1], hiResultPlus[channels-1], m00, m01);

				e01 = 255 - BuilderSettings.RegisterResource(e00, lastContainer);

				for (i = 0; i < channels; i++)
				{
					// Each channel, alpha included, is interpolated and combined with
					// lastContainer, then added to the target value combined with e01. The cast
					// truncates the sum to a byte.
					x = QuoteStub(loResult[i], hiResult[i], loResultPlus[i], hiResultPlus[i], m00, m01);

					result[i] = (byte)(BuilderSettings.RegisterResource(x, lastContainer) + BuilderSettings.RegisterResource(result[i], e01));
				}

				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Bilinear draw of a two-channel source (grey, then alpha) into a four-channel target at
		/// partial opacity; ConnectBuilder calls it for lastContainer 1..254. The source samples
		/// are read into two-byte buffers.
		/// </summary>
		private static void PublishDeployment(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, bool variableLength)
		{
			int x;
			int channels = fontCache.CloseOptions;

			var o00 = new byte[2];
			var o10 = new byte[2];
			var o01 = new byte[2];
			var o11 = new byte[2];

			var result = new byte[channels];
		
			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v, u_, v_;
			int e00, e01;

			int m00, m01;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u_ = (int)(versionHandle >> 16);
				v_ = (int)(generatorSet >> 16);

				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}
			
				u = (int)u_;
				v = (int)v_;

				m00 = (int)(versionHandle&0xFFFF);
				m01 = (int)(generatorSet&0xFFFF);

				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+0, v+0, o00);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+1, v+0, o10);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+0, v+1, o01);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+1, v+1, o11);

				// Index 1 of each sample is alpha and index 0 is grey; both are interpolated with
				// the same fractions.
				e00 = QuoteStub(o00[1], o10[1], o01[1], o11[1], m00, m01);
				e01 = 255 - BuilderSettings.RegisterResource(e00, lastContainer);

				x = QuoteStub(o00[0], o10[0], o01[0], o11[0], m00, m01);
				x = BuilderSettings.RegisterResource(x, lastContainer);

				// result is refreshed from the target here, so the blend mixes with the
				// surface contents.
				fontCache.GetNthPixel(offsetFillPixel, result, 0);
				// The scaled grey goes into the first three target channels, and channel 3 gets
				// the scaled alpha.
				result[0] = (byte)(x + BuilderSettings.RegisterResource(result[0], e01));
				result[1] = (byte)(x + BuilderSettings.RegisterResource(result[1], e01));
				result[2] = (byte)(x + BuilderSettings.RegisterResource(result[2], e01));
				result[3] = (byte)(BuilderSettings.RegisterResource(e00, lastContainer) + BuilderSettings.RegisterResource(result[3], e01));
				
				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Nearest-pixel draw at partial opacity with a matching channel layout (QuoteDialog,
		/// lastContainer 1..254). Unlike the other partial-opacity routines, it blends in floating
		/// point using a coverage fraction.
		/// </summary>
		private static void DeployMenuItem(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, bool variableLength)
		{
			int i;
			int channels = fontCache.CloseOptions;

			var r00 = new byte[channels];

			var result = new byte[channels];
		
			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u = (int)(versionHandle >> 16);
				v = (int)(generatorSet >> 16);

				if (u < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}
				
				fontCache.GetNthPixel(offsetFillPixel, result, 0);

				// A nearest sample uses only the integer parts, at index v*width + u, and needs no
				// neighbours.
				variable.GetNthPixel((int)(v * sourceWidth + u), r00, 0);

				// A source alpha of zero leaves the target pixel unchanged; the coordinates and
				// index still advance.
				if (r00[channels - 1] <= 0)
				{
					offsetFillPixel++;
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					continue;
				}

				// Coverage combines opacity and source alpha. The integer division by 255 happens
				// first, then the division by 255d gives a value in 0..1. Example: lastContainer
				// 128 and alpha 255 give 128*255/255 = 128, then 128/255 ≈ 0.502, so each channel
				// becomes roughly half source and half target.
				double cov = lastContainer * r00[channels - 1] / 255 / 255d;
				
				for (i = 0; i < channels; i++)
				{
					// Every channel, alpha included, uses the same linear mix, and the cast
					// truncates toward zero.
					result[i] = (byte)(r00[i] * cov + result[i] * (1 - cov));
				}

				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Nearest-pixel grey-plus-alpha draw at partial opacity. As in the smooth variant, result
		/// is read from the target first.
		/// </summary>
		private static void RegisterResource(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, bool variableLength)
		{
			var o00 = new byte[2];

			var result = new byte[4];

			// The target index is computed as in the other routines; result is fixed at four bytes
			// for the four-channel target.
			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v;

			int a, ea;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u = (int)(versionHandle >> 16);
				v = (int)(generatorSet >> 16);

				if (u < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}
				
				fontCache.GetNthPixel(offsetFillPixel, result, 0);

				variable.GetNthPixel((int)(v * sourceWidth + u), o00, 0);
			
				// ea is the target's weight: 255 minus the source alpha after it has been combined
				// with lastContainer. a is the grey combined the same way and is reused for all
				// three colour channels.
				ea = 255 - BuilderSettings.RegisterResource(o00[1], lastContainer);
				a = BuilderSettings.RegisterResource(o00[0], lastContainer);

				result[0] = (byte)(a + BuilderSettings.RegisterResource(result[0], ea));
				result[1] = (byte)(a + BuilderSettings.RegisterResource(result[1], ea));
				result[2] = (byte)(a + BuilderSettings.RegisterResource(result[2], ea));
				// The alpha channel adds the scaled source alpha to the weighted target alpha.
				result[3] = (byte)(BuilderSettings.RegisterResource(o00[1], lastContainer) + BuilderSettings.RegisterResource(result[3], ea));

				fontCache.SetNthPixel(offsetFillPixel, result, 0);

				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Bilinear draw at full opacity with a matching layout (FormatDisk, lastContainer 255).
		/// Stepping and edge handling are the same as in QuoteTreeNode, but the interpolated source
		/// values are added without an opacity factor.
		/// </summary>
		private static void ReduceSymbol(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, bool lastContainer)
		{
			int x, i;
			int channels = fontCache.CloseOptions;

			var loResult = new byte[channels];
			var hiResult = new byte[channels];
			var loResultPlus = new byte[channels];
			var hiResultPlus = new byte[channels];
			var result = new byte[channels];

			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v, u_, v_;
			int e00, e01;

			int m00, m01;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u_ = (int)(versionHandle >> 16);
				v_ = (int)(generatorSet >> 16);

				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				fontCache.GetNthPixel(offsetFillPixel, result, 0);
			
				u = u_;
				v = v_;

				m00 = versionHandle&0xFFFF ;
				m01 = generatorSet&0xFFFF;

				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+0, v+0, loResult);
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+1, v+0, hiResult);
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+0, v+1, loResultPlus);
				AllocateToolbox(variable, sourceWidth, sourceHeight, channels, u+1, v+1, hiResultPlus);

				e00 = QuoteStub(loResult[channels-1], hiResult[channels-1], loResultPlus[channels-1], hiResultPlus[channels-1], m00, m01);
				// The target's weight is 255 minus the interpolated alpha, so an interpolated
				// alpha of 255 gives the target a weight of 0.
				e01 = 255 - e00;

				for (i = 0; i < channels; i++)
				{
					x = QuoteStub(loResult[i], hiResult[i], loResultPlus[i], hiResultPlus[i], m00, m01);

					result[i] = (byte)(x + BuilderSettings.RegisterResource(result[i], e01));
				}

				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Bilinear grey-plus-alpha draw into a four-channel target at full opacity
		/// (ConnectBuilder, lastContainer 255). Here m10 and m11 hold the interpolated grey and
		/// alpha.
		/// </summary>
		private static void RebuildView(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, bool lastContainer)
		{
			var o00 = new byte[2];
			var o10 = new byte[2];
			var o01 = new byte[2];
			var o11 = new byte[2];
			
			var result = new byte[4];
		
			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v, u_, v_;

			int ea;

			int m00, m01, m10, m11;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u_ = (int)(versionHandle >> 16);
				v_ = (int)(generatorSet >> 16);

				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				fontCache.GetNthPixel(offsetFillPixel, result, 0);
			
				u = u_;
				v = v_;

				m00 = versionHandle&0xFFFF;
				m01 = generatorSet&0xFFFF;

				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+0, v+0, o00);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+1, v+0, o10);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+0, v+1, o01);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 2, u+1, v+1, o11);

				// Alpha is interpolated first, because the target weight ea depends on it.
				m11 = QuoteStub(o00[1], o10[1], o01[1], o11[1], m00, m01);
				ea = 255 - m11;
				m10 = QuoteStub(o00[0], o10[0], o01[0], o11[0], m00, m01);

				result[0] = (byte)(m10 + BuilderSettings.RegisterResource(result[0], ea));
				result[1] = (byte)(m10 + BuilderSettings.RegisterResource(result[1], ea));
				result[2] = (byte)(m10 + BuilderSettings.RegisterResource(result[2], ea));
				result[3] = (byte)(m11 + BuilderSettings.RegisterResource(result[3], ea));

				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Nearest-pixel draw at full opacity with a matching layout (QuoteDialog, lastContainer
		/// 255). It fetches the whole row into dst with GetSpan, composes in that buffer and writes
		/// it back with one SetSpan. Skipped pixels are therefore written back with their original
		/// bytes.
		/// </summary>
		private static void DisableDockingPane(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, bool lastContainer)
		{
			int i;
			int channels = fontCache.CloseOptions;

			// src00 is sized by the source's channel count, while the copy and the blend loop use
			// the target's count.
			byte[] src00 = new byte[variable.CloseOptions];
			byte[] dst = new byte[channels * lockHeader];
			int iDst = 0;

			// GetSpan takes surface-relative x and y and a pixel count; dst holds channels bytes
			// per pixel.
			fontCache.GetSpan(lastHandler - fontCache.X, pathList - fontCache.Y, lockHeader, dst, 0);

			int u, v;
			int u_, v_;

			int adjustmentFactor;

			int remaining = lockHeader;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			int value = 0;

			while (remaining-- > 0)
			{
				u_ = (int)(versionHandle >> 16);
				v_ = (int)(generatorSet >> 16);

				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					// This routine tracks its position with iDst, advancing by one pixel's bytes
					// instead of a pixel index.
					iDst += channels;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}

				u = (int)u_;
				v = (int)v_;

				variable.GetNthPixel((int)(v * sourceWidth + u), src00, 0);

				// adjustmentFactor is the target's weight: 0 for an opaque source pixel and 255
				// for a transparent one.
				adjustmentFactor = 255 - src00[channels - 1];

				// An opaque source replaces the target bytes outright. A fully transparent source
				// runs neither branch, so the target is kept. Anything in between adds the source
				// to the target weighted by adjustmentFactor.
				if (adjustmentFactor == 0)
					System.Array.Copy(src00, 0, dst, iDst, channels);
				else if (adjustmentFactor < 255)
				{
					for (i = 0; i < channels; i++)
					{
						value = src00[i] + BuilderSettings.RegisterResource(dst[iDst + i], adjustmentFactor);
						dst[iDst + i] = (byte)value;
					}
				}
				
				iDst += channels;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}

			fontCache.SetSpan(lastHandler - fontCache.X, pathList - fontCache.Y, lockHeader, dst, 0);
		}

		/// <summary>
		/// Nearest-pixel grey-plus-alpha draw at full opacity. result is read from the target
		/// first.
		/// </summary>
		private static void CloseDisk(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, bool lastContainer)
		{
			var s00 = new byte[2];

			var result = new byte[4];
		
			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v;

			int a;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u = (int)(versionHandle >> 16);
				v = (int)(generatorSet >> 16);

				if (u < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}
				
				fontCache.GetNthPixel(offsetFillPixel, result, 0);

				variable.GetNthPixel((int)(v * sourceWidth + u), s00, 0);
			
				// a is the weight left for the target, 255 minus the source alpha. Grey is added
				// unscaled to channels 0 to 2, and alpha to channel 3.
				a = 255 - s00[1];

				result[0] = (byte)(s00[0] + BuilderSettings.RegisterResource(result[0], a));
				result[1] = (byte)(s00[0] + BuilderSettings.RegisterResource(result[1], a));
				result[2] = (byte)(s00[0] + BuilderSettings.RegisterResource(result[2], a));
				result[3] = (byte)(s00[1] + BuilderSettings.RegisterResource(result[3], a));

				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Bilinear draw of a one-channel mask in a solid colour (DisableAddin). lastContainer
		/// holds the colour bytes starting at index variableLength, one byte per target channel,
		/// and the colour's last byte is its alpha. DisableAddin passes no opacity to it.
		/// </summary>
		private static void RemoveStore(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, byte[] lastContainer, int variableLength, bool lastGenerator)
		{
			int i;
			int channels = fontCache.CloseOptions;

			// rlc is the colour's alpha; it is read once, outside the loop.
			int rlc = lastContainer[variableLength + channels - 1];

			// i00 holds the four one-byte mask samples side by side: offsets 0 and 1 are the top
			// pair, 2 and 3 the bottom pair, matching QuoteStub's argument order.
			var i00 = new byte[4];

			var result = new byte[channels];

			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u, v, u_, v_;
			int e00, e01;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			while (lockHeader-- > 0)
			{
				u_ = (int)(versionHandle >> 16);
				v_ = (int)(generatorSet >> 16);

				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					offsetFillPixel++;
					continue;
				}

				fontCache.GetNthPixel(offsetFillPixel, result, 0);

				u = u_;
				v = v_;

				AllocateToolbox(variable, sourceWidth, sourceHeight, 1, u+0, v+0, i00, 0);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 1, u+1, v+0, i00, 1);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 1, u+0, v+1, i00, 2);
				AllocateToolbox(variable, sourceWidth, sourceHeight, 1, u+1, v+1, i00, 3);

				// This is the interpolated mask coverage, using the fractional parts directly as
				// weights.
				e00 = QuoteStub(i00[0], i00[1], i00[2], i00[3], versionHandle & 0xFFFF, generatorSet & 0xFFFF);

				// e01 combines the coverage with the colour's alpha through BuilderSettings
				// helpers. It is the one weight passed to the DeployMenuItem call for every
				// channel.
				e01 = BuilderSettings.QuoteStub(BuilderSettings.ResolveClient(e00), rlc);

				// Each channel except the last blends the colour byte with the target byte.
				for (i = 0; i < channels-1; i++)
				{
					result[i] = (byte)BuilderSettings.DeployMenuItem(lastContainer[variableLength + i], result[i], e01);
				}

				// After the loop, i equals channels-1, so this writes the alpha channel, blending
				// 255 instead of the colour's own alpha byte.
				result[i] = (byte)BuilderSettings.DeployMenuItem(255, result[i], e01);

				fontCache.SetNthPixel(offsetFillPixel, result, 0);
				
				offsetFillPixel++;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}
		}

		/// <summary>
		/// Nearest-pixel mask draw in a solid colour (BatchBuildDatabase). It reads the whole row
		/// once with GetNthPixels, blends inside dst and writes everything back in one call.
		/// </summary>
		private static void SaveRegistry(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, byte[] lastContainer, int variableLength, bool lastGenerator)
		{
			int i;
			int channels = fontCache.CloseOptions;

			int rlc = lastContainer[variableLength + channels - 1];

			// src0 is sized to the target's channels, but only byte 0, the mask value, is read.
			var src0 = new byte[channels];
			var dst = new byte[channels * lockHeader];
			int iDst = 0;

			int offsetFillPixel = (pathList - fontCache.Y)*fontCache.Width + lastHandler - fontCache.X;

			int u_, v_;
			int e00, e01;

			int sourceWidth = variable.Width;
			int sourceHeight = variable.Height;

			// This read must come before the loop, because the loop counts lockHeader down.
			fontCache.GetNthPixels(offsetFillPixel, lockHeader, dst, 0);

			while (lockHeader-- > 0)
			{
				u_ = (int)(versionHandle >> 16);
				v_ = (int)(generatorSet >> 16);

				if (u_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}

				if (u_ >= sourceWidth)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}

				if (v_ < 0)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}

				if (v_ >= sourceHeight)
				{
					versionHandle += outputAvailable;
					generatorSet += reasonSet;
					iDst += channels;
					continue;
				}
				
				variable.GetNthPixel((int)(v_ * sourceWidth + u_), src0, 0);
			
				// The nearest mask value serves directly as coverage, with no interpolation.
				e00 = src0[0];

				e01 = BuilderSettings.QuoteStub(BuilderSettings.ResolveClient(e00), rlc);

				for (i = 0; i < channels - 1; i++)
				{
					dst[iDst + i] = (byte)BuilderSettings.DeployMenuItem(lastContainer[variableLength + i], dst[iDst + i], e01);
				}

				// Here i equals channels-1, so the alpha channel is blended with 255.
				dst[iDst+i] = (byte)BuilderSettings.DeployMenuItem(255, dst[iDst + i], e01);
				
				iDst += channels;
				versionHandle += outputAvailable;
				generatorSet += reasonSet;
			}

			// By now the loop has counted lockHeader down to -1, so the pixel count is recovered
			// from the buffer length. Example: 40 pixels × 4 channels is 160 bytes, and 160 / 4
			// gives 40.
			fontCache.SetNthPixels(offsetFillPixel, dst.Length / channels, dst, 0);
		}

		/// <summary>
		/// Dispatches same-channel bilinear draws by opacity. A value of 255 takes ReduceSymbol,
		/// 1..254 takes QuoteTreeNode, and 0 or less draws nothing. The colour arguments are not
		/// passed on.
		/// </summary>
		private static void FormatDisk(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, byte[] variableLength, int lastGenerator, bool queryLength)
		{
			if (lastContainer == 255)
			{
				ReduceSymbol(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, queryLength);
				return;
			}
			
			if (lastContainer > 0)
			{
				QuoteTreeNode(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, lastContainer, queryLength);
			}
		}

		/// <summary>
		/// Applies the same opacity dispatch to grey-plus-alpha bilinear draws: RebuildView at 255
		/// and PublishDeployment for 1..254.
		/// </summary>
		private static void ConnectBuilder(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, byte[] variableLength, int lastGenerator, bool queryLength)
		{
			if (lastContainer == 255)
			{
				RebuildView(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, queryLength);
				return;
			}
			
			if (lastContainer > 0)
			{
				PublishDeployment(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, lastContainer, queryLength);
			}
		}

		/// <summary>
		/// Nearest-pixel same-channel dispatch: DisableDockingPane at 255 and DeployMenuItem for
		/// 1..254.
		/// </summary>
		private static void QuoteDialog(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, byte[] variableLength, int lastGenerator, bool queryLength)
		{
			if (lastContainer == 255)
			{
				DisableDockingPane(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, queryLength);
				return;
			}
			
			if (lastContainer > 0)
			{
				DeployMenuItem(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, lastContainer, queryLength);
			}
		}

		/// <summary>
		/// Nearest-pixel grey-plus-alpha dispatch: CloseDisk at 255 and RegisterResource for
		/// 1..254.
		/// </summary>
		private static void JoinTemplate(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, byte[] variableLength, int lastGenerator, bool queryLength)
		{
			if (lastContainer == 255)
			{
				CloseDisk(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, queryLength);
				return;
			}
			
			if (lastContainer > 0)
			{
				RegisterResource(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, lastContainer, queryLength);
			}
		}

		/// <summary>
		/// Passes the colour bytes and offset to the bilinear mask routine whatever the opacity
		/// value is.
		/// </summary>
		private static void DisableAddin(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, byte[] variableLength, int lastGenerator, bool queryLength)
		{
			RemoveStore(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, variableLength, lastGenerator, queryLength);
		}

		/// <summary>
		/// Passes the colour bytes and offset to the nearest-pixel mask routine.
		/// </summary>
		private static void BatchBuildDatabase(PdfRenderingSurface fontCache, int lastHandler, int pathList, PdfRenderingSurface variable, int versionHandle, int generatorSet, int outputAvailable, int reasonSet, int lockHeader, int lastContainer, byte[] variableLength, int lastGenerator, bool queryLength)
		{
			SaveRegistry(fontCache, lastHandler, pathList, variable, versionHandle, generatorSet, outputAvailable, reasonSet, lockHeader, variableLength, lastGenerator, queryLength);
		}

		/// <summary>
		/// Draws fontCache's image into the target lastHandler under the matrix variable, clipped
		/// to pathList. A non-null versionHandle supplies colour bytes and selects the mask
		/// routines, with generatorSet as the offset into them. outputAvailable is the opacity,
		/// passed unchanged to every row call.
		/// </summary>
		internal static void UnregisterDevice(GraphicImage fontCache, PdfRenderingSurface lastHandler, BoundingBox pathList, PdfMatrix variable, byte[] versionHandle, int generatorSet, int outputAvailable)
		{
			// fix rounding errors
			if (VectorConverter.QuoteStub(variable))
			{
				// When VectorConverter.QuoteStub accepts the matrix, scale and shear entries are
				// rounded away from zero and the translation is floored. Example: 99.6 becomes
				// 100, -0.4 becomes -1 and TX 12.7 becomes 12. Zero entries stay zero, so the
				// rectilinear test below is unaffected.
				variable.M11 = variable.M11 < 0d ? Math.Floor(variable.M11) : Math.Ceiling(variable.M11);
				variable.M12 = variable.M12 < 0d ? Math.Floor(variable.M12) : Math.Ceiling(variable.M12);

				variable.M21 = variable.M21 < 0d ? Math.Floor(variable.M21) : Math.Ceiling(variable.M21);
				variable.M22 = variable.M22 < 0d ? Math.Floor(variable.M22) : Math.Ceiling(variable.M22);

				variable.TX = Math.Floor(variable.TX);
				variable.TY = Math.Floor(variable.TY);
			}			

			// Rectilinear means only the diagonal entries are nonzero, with no rotation or shear.
			// The flag goes to every row routine as its last argument.
			bool isRectilinear = (variable.M11 != 0 && variable.M12 == 0 && variable.M21 == 0 && variable.M22 != 0);

			bool interpolate = false;

			if (!VectorConverter.QuoteStub(variable))
				interpolate = true;

			// These are the device lengths of the image's transformed unit edges. Interpolation is
			// switched on when either one is larger than the image's pixel size.
			double scaleX = Math.Sqrt(variable.M11 * variable.M11 + variable.M12 * variable.M12);
			double scaleY = Math.Sqrt(variable.M21 * variable.M21 + variable.M22 * variable.M22);

			if (scaleX > fontCache.Image.Width)
				interpolate = true;

			if (scaleY > fontCache.Image.Height)
				interpolate = true;

			// When the image does not ask for interpolation, enlarging it beyond twice its size
			// turns interpolation off again. Example: a 100-pixel-wide image drawn 250 wide is
			// switched on by 250 > 100, then off by 250 > 200; drawn 150 wide, it stays on.
			if (!fontCache.Interpolate)
			{
				if (scaleX > fontCache.Image.Width * 2)
					interpolate = false;

				if (scaleY > fontCache.Image.Height * 2)
					interpolate = false;
			}

			// The matrix maps the image's unit square into device space. Intersecting its bounds
			// with the clip box gives the device pixel rectangle to fill.
			double[] tbounds = variable.TransformRectangle(0, 0, 1, 1);
			
			BoundingBox tBoundingBox = new BoundingBox(tbounds[0], tbounds[1], tbounds[2], tbounds[3]);

			tBoundingBox = BoundingBox.Intersect(tBoundingBox, pathList);

			int px1 = tBoundingBox.X1;
			int py1 = tBoundingBox.Y1;

			// width is the pixel count per row and height is the number of rows.
			int width = tBoundingBox.X2 - tBoundingBox.X1;
			int height = tBoundingBox.Y2 - tBoundingBox.Y1;

			// Source coordinates use 16.16 fixed point: the integer part in the high bits and the
			// fraction in the low 16.
			const double scaleFactor = 65536.0;

			PdfMatrix m_ = new PdfMatrix();
			m_.Scale((1d / fontCache.Image.Width), -1d / fontCache.Image.Height); // make target coordinates relative and also flip vertical coordinates
			m_.Multiply(new PdfMatrix(1, 0, 0, 1, 0, 1), true); // move origin to left bottom corner
			m_.Multiply(variable, true); // use given together with image coordinates

			// After inversion, m_ maps a device pixel to image pixel coordinates, which the row
			// routines need to walk backward from target to source.
			m_.Invert();

			// These are per-device-pixel steps in source space: m00 and m01 move u and v one pixel
			// right, and m10 and m11 move them one row down.
			int m00 = (int)(m_.M11*scaleFactor);
			int m01 = (int)(m_.M12*scaleFactor);

			int m10 = (int)(m_.M21*scaleFactor);
			int m11 = (int)(m_.M22*scaleFactor);

			// This is the start position for (px1, py1), plus half of each step, so the sample
			// lands at the centre of the device pixel. Example: with m00 = 32768 (half a source
			// pixel per device pixel) and m10 = 0, the x offset is 16384.
			int m1x = (int)(m00 * px1 + m10 * py1 + m_.TX*scaleFactor + ((m00 + m10) >> 1)); // offset to have sample in "middle" 'x'
			int m1y = (int)(m01 * px1 + m11 * py1 + m_.TY*scaleFactor + ((m01 + m11) >> 1)); // offset to have sample in "middle" 'y'

			NetworkDesigner m_currPipe = null;

			// A four-channel target with a two-channel image selects the grey-plus-alpha routines.
			// Otherwise, colour bytes select the mask routines, and their absence selects the
			// same-channel routines.
			if (lastHandler.CloseOptions == 4 && fontCache.Image.CloseOptions == 2)
				m_currPipe = interpolate ? new NetworkDesigner(ConnectBuilder) : new NetworkDesigner(JoinTemplate);
			else
			{
				if (interpolate)
				{
					m_currPipe = versionHandle != null ? new NetworkDesigner(DisableAddin) : new NetworkDesigner(FormatDisk);
				}
				else
				{
					m_currPipe = versionHandle != null ? new NetworkDesigner(BatchBuildDatabase) : new NetworkDesigner(QuoteDialog);
				}
			}

			PdfRenderingSurface desc = fontCache.Image;

			// One delegate call per row. After each row, py1 advances and the start position moves
			// by the row step m10/m11, while px1 and width stay fixed.
			for (; height-- > 0; py1++, m1x += m10, m1y += m11)
			{
				m_currPipe(lastHandler, px1, py1, desc, m1x, m1y, m00, m01, width, outputAvailable, versionHandle, generatorSet, isRectilinear);
			}		
		}

		#endregion
	}
	
	/// <summary>
	/// Static helpers that compute device-space bounding boxes of paths.
	/// </summary>
	internal class BitmapService
	{
		public BitmapService()
		{
		}

		#region BoundingBox

		/// <summary>
		/// Takes the matrix, line width and miter limit from the graphics state; pathList decides
		/// widening, and the origin is never included.
		/// </summary>
		internal static double[] ResolveClient(GraphicPathItem fontCache, PdfGraphicsState lastHandler, bool pathList)
		{
			return ResolveClient(fontCache, lastHandler.CTM, lastHandler.LineWidth, lastHandler.MiterLimit, pathList, false);
		}

		/// <summary>
		/// Returns [minX, minY, maxX, maxY] of the path's points transformed by lastHandler,
		/// following the list through Next. pathList is the line width, variable the miter limit,
		/// versionHandle requests widening, and generatorSet also includes the transformed origin.
		/// A null path yields an all-zero box, or the box with the origin added.
		/// </summary>
		internal static double[] ResolveClient(GraphicPathItem fontCache, PdfMatrix lastHandler, double pathList, double variable, bool versionHandle, bool generatorSet)
		{
			var rct = new double[4];

			PdfPoint m_temp = new PdfPoint();

			// The box is seeded from the first item's first point, so the min/max comparisons
			// start from a real point rather than from zero.
			if (fontCache != null) // first point up, must exist !!!
			{
				m_temp.X = fontCache.Points[0];
				m_temp.Y = fontCache.Points[1];
				m_temp = lastHandler.TransformPoint(m_temp);

				rct[0] = rct[2] = m_temp.X;
				rct[1] = rct[3] = m_temp.Y;
			}

			if (generatorSet)
			{
				m_temp.X = 0;
				m_temp.Y = 0;
				m_temp = lastHandler.TransformPoint(m_temp);
				rct = QuoteStub(rct, m_temp);
			}
			
			// Curve control points are included, so the box encloses the control polygon and can
			// be larger than the curve itself. Items with any other command add no points.
			while (fontCache != null)
			{
				switch (fontCache.ItemCommand)
				{
					case PdfGraphicPathFlags.MoveTo:
					case PdfGraphicPathFlags.LineTo:
						m_temp.X = fontCache.Points[0];
						m_temp.Y = fontCache.Points[1];
						m_temp = lastHandler.TransformPoint(m_temp);
						rct = QuoteStub(rct, m_temp);
						break;
					case PdfGraphicPathFlags.CurveTo:
						m_temp.X = fontCache.Points[0];
						m_temp.Y = fontCache.Points[1];
						m_temp = lastHandler.TransformPoint(m_temp);
						rct = QuoteStub(rct, m_temp);
						m_temp.X = fontCache.Points[2];
						m_temp.Y = fontCache.Points[3];
						m_temp = lastHandler.TransformPoint(m_temp);
						rct = QuoteStub(rct, m_temp);
						m_temp.X = fontCache.Points[4];
						m_temp.Y = fontCache.Points[5];
						m_temp = lastHandler.TransformPoint(m_temp);
						rct = QuoteStub(rct, m_temp);
						break;
					// These curve forms carry two stored points, so only two are added.
					case PdfGraphicPathFlags.CurveTo_InitialPointReplicated:
					case PdfGraphicPathFlags.CurveTo_FinalPointReplicated:
						m_temp.X = fontCache.Points[0];
						m_temp.Y = fontCache.Points[1];
						m_temp = lastHandler.TransformPoint(m_temp);
						rct = QuoteStub(rct, m_temp);
						m_temp.X = fontCache.Points[2];
						m_temp.Y = fontCache.Points[3];
						m_temp = lastHandler.TransformPoint(m_temp);
						rct = QuoteStub(rct, m_temp);
						break;
				}

				fontCache = fontCache.Next;
			}

			// Widening adds half of max(sin(miterLimit/2), lineWidth) to every side of the already
			// transformed box. Example: lineWidth 2 and miterLimit 10 give sin(5) ≈ -0.96, so the
			// max is 2 and each side grows by 1.
			if (versionHandle)
			{
				double sin_ = Math.Sin(variable*0.5);
				double t_ = Math.Max(sin_, pathList) *0.5;
				
				rct[0] -= t_;
				rct[1] -= t_;
				rct[2] += t_;
				rct[3] += t_;
			}
			
			return rct;
		}

		/// <summary>
		/// Grows the rectangle in place to include the point and returns the same array, so callers
		/// can reassign it.
		/// </summary>
		private static double[] QuoteStub(double[] fontCache, PdfPoint lastHandler)
		{
			if (lastHandler.X < fontCache[0])
				fontCache[0] = lastHandler.X;

			if (lastHandler.Y < fontCache[1])
				fontCache[1] = lastHandler.Y;

			if (lastHandler.X > fontCache[2])
				fontCache[2] = lastHandler.X;

			if (lastHandler.Y > fontCache[3])
				fontCache[3] = lastHandler.Y;

			return fontCache;
		}

		#endregion
	}

	/// <summary>
	/// Carries two doubles and a 32-entry double array allocated per instance, with no behaviour of
	/// its own.
	/// </summary>
	internal class MenuItemDictionary
	{
		internal double fontCache;
		internal double lastHandler;

		internal double[] pathList = new double[32];

		internal MenuItemDictionary()
		{
		}
	}
}
