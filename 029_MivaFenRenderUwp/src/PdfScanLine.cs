/*
 * Collects the coverage of one raster row as runs of adjacent pixels. The coverage bytes go into
 * Covers, indexed from Reset's minx, or into a mask surface when one is given. Reset sizes the
 * buffers and starts the row, AddCell and AddSpan add pixels and merge runs that touch, and Finish
 * records the row and scales coverage by AlphaMask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class PdfScanLine
	{
		/// <summary>
		/// Lies far from any real x, so the first cell after a reset never joins a run, and adding
		/// 1 to it stays within int range.
		/// </summary>
		private const int _nolastx = 0x7FFFFFF0;

		private int _minx;
		private int _capacity;
		private int _lastx;
		private int _y;
		private int _spanindex;
		private int _coveroffset;
		private IMaskRenderingSurface _mask;

		internal bool Aliased;
		internal PdfAlphaMask AlphaMask;
		internal byte[] Covers;
		internal PdfScanSpan[] Spans;
		internal int Color;

		internal PdfScanLine()
		{
			_minx = 0;
			_capacity = 0;
			_lastx = _nolastx;
			Covers = null;
			Spans = null;
			_spanindex = 0;
			_coveroffset = 0;
		}

		internal void Reset(int minx, int maxx, IMaskRenderingSurface mask)
		{
			_mask = mask;
			_coveroffset = 0;

			// One slot per pixel from minx to maxx, plus one more because span slot 0 is never
			// used.
			int length = maxx - minx + 2;
			if (length > _capacity)
			{
				Covers = mask != null ? null : new byte[length];

				PdfScanSpan[] spans = new PdfScanSpan[length];
				if (Spans != null)
				{
					// Existing span objects are kept, and only the new slots get fresh ones.
					Array.Copy(Spans, spans, Spans.Length);
				}
				Spans = spans;

				for (int i = _capacity; i < length; i++)
				{
					Spans[i] = new PdfScanSpan();
				}
				_capacity = length;
			}
			else if (Covers == null && mask == null)
			{
				Covers = new byte[_capacity];
			}

			_lastx = _nolastx;
			_minx = minx;
			_spanindex = 0;
		}

		internal void AddCell(int x, int cover)
		{
			if (Aliased)
			{
				cover = 0xFF;
			}

			x -= _minx;
			if (_mask != null)
			{
				// Mask writes use the row last set by Finish or ResetSpans.
				int index = _mask.GetIndexForPixel(x, _y, _mask.MaskBounds.X1 - _minx, _mask.MaskBounds.Y1, _mask.MaskBounds.Width);
				_mask.GetMaskLine(x, _y)[index] = (byte)cover;
			}
			else
			{
				Covers[_coveroffset + x] = (byte)cover;
			}

			// Merges with the previous run only when x comes right after it. For example, with
			// minx 5, cells at 10 and 11 give one span with X 10, CoverIndex 5 and Length 2.
			if (x == _lastx + 1)
			{
				Spans[_spanindex].Length++;
			}
			else
			{
				_spanindex++;
				Spans[_spanindex].X = x + _minx;
				Spans[_spanindex].Length = 1;
				Spans[_spanindex].CoverIndex = x;
			}
			_lastx = x;
		}

		internal void AddSpan(int x, int length, int cover)
		{
			if (Aliased)
			{
				cover = 0xFF;
			}

			x -= _minx;
			if (_mask != null)
			{
				int index = _mask.GetIndexForPixel(x, _y, _mask.MaskBounds.X1 - _minx, _mask.MaskBounds.Y1, _mask.MaskBounds.Width);
				PdfArrayHelper.Fill(_mask.GetMaskLine(x, _y), index, (byte)cover, length);
			}
			else
			{
				PdfArrayHelper.Fill(Covers, _coveroffset + x, (byte)cover, length);
			}

			if (x == _lastx + 1)
			{
				Spans[_spanindex].Length += length;
			}
			else
			{
				_spanindex++;
				Spans[_spanindex].X = x + _minx;
				Spans[_spanindex].Length = length;
				Spans[_spanindex].CoverIndex = x;
			}
			_lastx = x + length - 1;
		}

		internal void Finish(int y)
		{
			_y = y;
			if (AlphaMask == null)
			{
				return;
			}

			if (_mask != null)
			{
				for (int i = 1; i <= SpanCount(); i++)
				{
					int maskindex = _mask.GetIndexForPixel(Spans[i].X, y, _mask.MaskBounds.X1, _mask.MaskBounds.Y1, _mask.MaskBounds.Width);
					byte[] maskline = _mask.GetMaskLine(Spans[i].X, y);
					int alphaindex = AlphaMask.GetIndex(Spans[i].X, y);
					byte[] alphaline = AlphaMask.GetLine(y);
					for (int j = 0; j < Spans[i].Length; j++)
					{
						// (255 + c * a) >> 8 approximates c * a / 255, so c 255 with a 255 gives
						// 255, and c 128 with a 128 gives 64.
						maskline[maskindex + j] = (byte)((0xFF + maskline[maskindex + j] * alphaline[alphaindex + j]) >> 8);
					}
				}
				return;
			}

			for (int i = 1; i <= SpanCount(); i++)
			{
				int alphaindex = AlphaMask.GetIndex(Spans[i].X, y);
				byte[] alphaline = AlphaMask.GetLine(y);
				for (int j = 0; j < Spans[i].Length; j++)
				{
					int coverindex = _coveroffset + Spans[i].CoverIndex + j;
					Covers[coverindex] = (byte)((0xFF + Covers[coverindex] * alphaline[alphaindex + j]) >> 8);
				}
			}
		}

		internal void ResetSpans(int y)
		{
			_lastx = _nolastx;
			_spanindex = 0;
			_y = y;
		}

		internal int Y
		{
			get
			{
				return _y;
			}
		}

		internal int SpanCount()
		{
			return _spanindex;
		}
	}
}
