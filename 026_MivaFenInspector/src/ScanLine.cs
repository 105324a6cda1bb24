/*
 * Collects one row of coverage for the rasterizer. Reset sizes storage for a horizontal range and
 * ResetSpans starts a row. AddCell and AddSpan write coverage into the target MenuItemTable or
 * into Covers, merging adjacent pixels into spans, and Finish multiplies the row by AlphaMask when
 * one is set. PdfRasterizer.SweepScanLine calls ResetSpans, then the add methods, then Finish for
 * each row it returns.
 */
using System;

namespace MivaFen.Inspector
{
	internal class ScanLine
	{
		private int startX;

		/// <summary>
		/// Number of allocated ScanlineSpan slots; Reset raises it and nothing lowers it.
		/// </summary>
		private int capacity;

		/// <summary>
		/// Last row-relative x written, used to decide whether the next write continues the open
		/// span.
		/// </summary>
		private int lastX;

		private int currentY;

		private int spanCount;

		/// <summary>
		/// Index in Covers that holds the pixel at startX.
		/// </summary>
		private int coverStart;

		/// <summary>
		/// When set, coverage bytes go into this table and Covers receives no writes.
		/// </summary>
		private MenuItemTable target;

		internal bool Aliased;

		internal AlphaMask AlphaMask;

		internal byte[] Covers;

		internal ScanlineSpan[] Spans;

		internal int Color;

		internal ScanLine()
		{
			startX = PaneManagerContextEditor.SaveLine(51641);
			capacity = PaneManagerContextEditor.SaveLine(51645);
			lastX = PaneManagerContextEditor.SaveLine(51649);
			Covers = null;
			Spans = null;
			spanCount = PaneManagerContextEditor.SaveLine(51653);
			coverStart = PaneManagerContextEditor.SaveLine(51657);
		}

		/// <summary>
		/// Prepares the object for rows from minX to maxX. Span storage only grows; Covers exists
		/// only when no target buffer is given.
		/// </summary>
		internal void Reset(int minX, int maxX, MenuItemTable buffer)
		{
			target = buffer;
			coverStart = PaneManagerContextEditor.SaveLine(51517);
			int length = maxX - minX + PaneManagerContextEditor.SaveLine(51521);
			if (length > capacity)
			{
				// Covers is reallocated whenever capacity grows, so earlier coverage is not kept.
				// Spans keeps its existing objects, and only the new slots get fresh ones.
				Covers = buffer != null ? null : new byte[length];
				ScanlineSpan[] spans = new ScanlineSpan[length];
				if (Spans == null)
				{
					Spans = spans;
				}
				else
				{
					Array.Copy(Spans, spans, Spans.Length);
					Spans = spans;
				}
				for (int i = capacity; i < length; i += PaneManagerContextEditor.SaveLine(51525))
				{
					Spans[i] = new ScanlineSpan();
				}
				capacity = length;
			}
			else if (Covers != null ? PaneManagerContextEditor.SaveLine(51529) != 0 : buffer == null)
			{
				// When there is no growth, Covers is recreated at the current capacity if this
				// test passes; with no Covers and no buffer this gives the row a cover array.
				Covers = new byte[capacity];
			}
			lastX = PaneManagerContextEditor.SaveLine(51533);
			startX = minX;
			spanCount = PaneManagerContextEditor.SaveLine(51537);
		}

		/// <summary>
		/// A pixel next to the previous one extends the current span; any other pixel starts a new
		/// span. When Aliased is set, the cover value is replaced by a constant.
		/// </summary>
		internal void AddCell(int x, int cover)
		{
			if (Aliased)
			{
				cover = PaneManagerContextEditor.SaveLine(51541);
			}
			x -= startX;
			if (target != null)
			{
				// x is already relative to startX, so startX is also subtracted from the table's
				// lineAvailable before the offset is computed.
				int offset = target.CopyMethod(x, currentY, target.PublishReference.lineAvailable - startX, target.PublishReference.managerInitialized, target.PublishReference.ReplaceComponent);
				byte[] row = target.DisposeGroup(x, currentY);
				row[offset] = (byte)cover;
			}
			else
			{
				Covers[coverStart + x] = (byte)cover;
			}
			// A pixel one looked-up step past lastX grows the open span; any other position opens
			// the next slot.
			if (x == lastX + PaneManagerContextEditor.SaveLine(51545))
			{
				Spans[spanCount].length += PaneManagerContextEditor.SaveLine(51549);
			}
			else
			{
				// spanCount advances before the slot is written, so it indexes the span being
				// built rather than the next free slot.
				spanCount += PaneManagerContextEditor.SaveLine(51553);
				Spans[spanCount].x = x + startX;
				Spans[spanCount].length = PaneManagerContextEditor.SaveLine(51557);
				Spans[spanCount].coverOffset = x;
			}
			lastX = x;
		}

		internal void AddSpan(int x, int length, int cover)
		{
			if (Aliased)
			{
				cover = PaneManagerContextEditor.SaveLine(51561);
			}
			x -= startX;
			if (target != null)
			{
				int offset = target.CopyMethod(x, currentY, target.PublishReference.lineAvailable - startX, target.PublishReference.managerInitialized, target.PublishReference.ReplaceComponent);
				byte[] row = target.DisposeGroup(x, currentY);
				ByteArrayFill.Fill(row, offset, (byte)cover, length);
			}
			else
			{
				ByteArrayFill.Fill(Covers, coverStart + x, (byte)cover, length);
			}
			if (x == lastX + PaneManagerContextEditor.SaveLine(51565))
			{
				Spans[spanCount].length += length;
			}
			else
			{
				spanCount += PaneManagerContextEditor.SaveLine(51569);
				Spans[spanCount].x = x + startX;
				Spans[spanCount].length = length;
				Spans[spanCount].coverOffset = x;
			}
			// lastX becomes the span's last pixel, so the adjacency test works the same after
			// AddCell and after AddSpan.
			lastX = x + length - PaneManagerContextEditor.SaveLine(51573);
		}

		/// <summary>
		/// Stores y and, with a mask, walks the spans and rescales each byte as a lookup plus cover
		/// times mask, shifted right by a lookup. The addition binds tighter than the shift.
		/// </summary>
		internal void Finish(int y)
		{
			currentY = y;
			if (AlphaMask != null)
			{
				if (target != null)
				{
					for (int i = PaneManagerContextEditor.SaveLine(51577); (i > SpanCount() ? 1 : 0) == PaneManagerContextEditor.SaveLine(51601); i += PaneManagerContextEditor.SaveLine(51597))
					{
						// Spans[i].x is absolute here, so the table origin is passed unadjusted,
						// unlike in AddCell.
						int offset = target.CopyMethod(Spans[i].x, y, target.PublishReference.lineAvailable, target.PublishReference.managerInitialized, target.PublishReference.ReplaceComponent);
						byte[] row = target.DisposeGroup(Spans[i].x, y);
						int maskOffset = AlphaMask.GetIndex(Spans[i].x, y);
						byte[] maskRow = AlphaMask.GetLine(y);
						for (int j = PaneManagerContextEditor.SaveLine(51581); j < Spans[i].length; j += PaneManagerContextEditor.SaveLine(51593))
						{
							row[offset + j] = (byte)(PaneManagerContextEditor.SaveLine(51585) + row[offset + j] * maskRow[maskOffset + j] >> PaneManagerContextEditor.SaveLine(51589));
						}
					}
				}
				else
				{
					for (int i = PaneManagerContextEditor.SaveLine(51605); (i > SpanCount() ? 1 : 0) == PaneManagerContextEditor.SaveLine(51629); i += PaneManagerContextEditor.SaveLine(51625))
					{
						int maskOffset = AlphaMask.GetIndex(Spans[i].x, y);
						byte[] maskRow = AlphaMask.GetLine(y);
						for (int j = PaneManagerContextEditor.SaveLine(51609); j < Spans[i].length; j += PaneManagerContextEditor.SaveLine(51621))
						{
							// coverOffset is the row-relative position stored when the span was
							// opened, so it indexes Covers together with coverStart.
							int index = coverStart + Spans[i].coverOffset + j;
							Covers[index] = (byte)(PaneManagerContextEditor.SaveLine(51613) + Covers[index] * maskRow[maskOffset + j] >> PaneManagerContextEditor.SaveLine(51617));
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts a new row without clearing storage; bytes from the previous row stay until they
		/// are overwritten.
		/// </summary>
		internal void ResetSpans(int y)
		{
			lastX = PaneManagerContextEditor.SaveLine(51633);
			spanCount = PaneManagerContextEditor.SaveLine(51637);
			currentY = y;
		}

		internal int Y
		{
			get
			{
				return currentY;
			}
		}

		internal int SpanCount()
		{
			return spanCount;
		}
	}
}
