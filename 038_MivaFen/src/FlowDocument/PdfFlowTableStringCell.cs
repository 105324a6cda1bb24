/*
 * A table cell that holds one string with its own font, brush, wrapping and overflow settings,
 * which the table layout measures, splits across page breaks and draws. GetMinimumHeight caches
 * its result per width in widthForCellHeight and cellHeight, adding the inner margins and half of
 * each border pen width to the text height. SplitByBox returns a pair of copies made by the copy
 * constructor: the part that fits the box and the remainder. A part with nothing left to show gets
 * DeletionMark set. Draw paints the background and borders, then places the string inside the
 * margins, clipping single-line text when the overflow mode is Clip.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Mac;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a table cell that holds a string.
	/// </summary>
	public class PdfFlowTableStringCell : PdfFlowTableCell
	{
		/// <summary>
		/// Initializes an instance of the PdfFlowTableStringCell class.
		/// </summary>
		public PdfFlowTableStringCell()
			: this("")
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfFlowTableStringCell class.
		/// </summary>
		/// <param name="content">The cell content.</param>
		public PdfFlowTableStringCell(string content)
			: this(content, false)
		{
		}


		/// <summary>
		/// Initializes an instance of the PdfFlowTableStringCell class.
		/// </summary>
		/// <param name="content">The cell content.</param>
		/// <param name="multiline">Whether the content is laid out on multiple lines.</param>
		public PdfFlowTableStringCell(string content, bool multiline)
		{
			// With only content given, the cell still has a usable font (10-point Helvetica) and a
			// black brush, so it can be measured and drawn without further setup.
			m_content = content;
			m_multiline = multiline;
			m_overflow = PdfFlowTableStringCellOverflowMode.NoOverflow;
			m_font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			m_brush = new PdfBrush(PdfRgbColor.Black);
		}

		/// <summary>
		/// Initializes an instance of the PdfFlowTableStringCell class.
		/// </summary>
		/// <param name="source">The source PdfFlowTableStringCell object.</param>
		public PdfFlowTableStringCell(PdfFlowTableStringCell source)
		{
			// Copy constructor used by CreateCopy and SplitByBox. Font and brush references are
			// shared with the source. Inner margins go through a new PdfFlowContentMargins, so
			// SplitByBox can zero Top or Bottom on a copy without touching the source.
			m_content = source.m_content;
			m_multiline = source.m_multiline;
			m_forceLongWordsWrap = source.m_forceLongWordsWrap;
			m_overflow = source.OverflowMode;
			Background = source.Background;
			m_brush = source.m_brush;
			m_font = source.m_font;
			InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
			// QuoteNode is taken from the source only when the source has borders.
			if (source.Borders != null)
			{
				Borders = new PdfFlowContentBorders(source.Borders);
				QuoteNode = source.QuoteNode;
			}
			HorizontalAlign = source.HorizontalAlign;
			RebuildIcon = source.RebuildIcon;
			VerticalAlign = source.VerticalAlign;
			EnablePartition = source.EnablePartition;
			ColSpan = source.ColSpan;
			RowSpan = source.RowSpan;
			structureElement = source.structureElement;
			m_textDirection = source.m_textDirection;
		}

		/// <summary>
		/// Gets or sets a string that represents the cell content.
		/// </summary>
		public string Content
		{
			get
			{
				return m_content;
			}
			set
			{
				m_content = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the string is measured by a single line or multiple lines.
		/// </summary>
		public bool Multiline
		{
			get
			{
				return m_multiline;
			}
			set
			{
				m_multiline = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether long words should be wrapped.
		/// </summary>
		public bool ForceLongWordsWrap
		{
			get
			{
				return m_forceLongWordsWrap;
			}
			set
			{
				m_forceLongWordsWrap = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the action taken when the string metrics exceed the cell.
		/// </summary>
		public PdfFlowTableStringCellOverflowMode OverflowMode
		{
			get
			{
				return m_overflow;
			}
			set
			{
				m_overflow = value;
			}
		}


		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		public PdfTextDirection TextDirection
		{
			get
			{
				return m_textDirection;
			}
			set
			{
				m_textDirection = value;
			}
		}
		/// <summary>
		/// Gets or sets the font brush for this cell.
		/// </summary>
		public PdfBrush Color
		{
			get
			{
				return m_brush;
			}
			set
			{
				m_brush = value;
			}
		}

		/// <summary>
		/// Gets or sets the font of the string.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return m_font;
			}
			set
			{
				m_font = value;
			}
		}

		internal override PdfFlowTableCell CreateCopy()
		{
			return new PdfFlowTableStringCell(this);
		}

		/// <summary>
		/// Keeps all formatting of the copy but clears its text.
		/// </summary>
		internal override PdfFlowTableCell CreateEmptyCopy()
		{
			var copy = CreateCopy() as PdfFlowTableStringCell;
			copy.m_content = "";
			return copy;
		}


		/// <summary>
		/// Example of a single-line cell: top and bottom margins of 2, with 1-point top and bottom
		/// pens. The result is 2 + 2 + 0.5 + 0.5 + 10 for a 10-point font, which is 15.
		/// </summary>
		internal override double GetMinimumHeight(double width)
		{
			// The height is recomputed only when the width differs from the last measured width;
			// otherwise the cached cellHeight is returned.
			if (widthForCellHeight != width)
			{
				widthForCellHeight = width;
				cellHeight = 0;

				PdfPen lp = GetLeftBorderPen();
				// Only half of each border pen width is counted inside the cell. A missing pen
				// adds nothing.
				double lbw = lp != null ? lp.Width / 2 : 0;
				PdfPen rp = GetRightBorderPen();
				double rbw = rp != null ? rp.Width / 2 : 0;

				PdfPen tp = GetTopBorderPen();
				double tbw = tp != null ? tp.Width / 2 : 0;
				PdfPen bp = GetBottomBorderPen();
				double bbw = bp != null ? bp.Width / 2 : 0;

				// Null or empty content, or no font, falls back to the base cell height.
				if (!String.IsNullOrEmpty(m_content) && m_font != null)
				{

					cellHeight = InnerMargins.Top + InnerMargins.Bottom + tbw + bbw;

					if (m_multiline)
					{
						PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
						slo.Width = width - InnerMargins.Left - InnerMargins.Right - lbw - rbw;
						slo.ForceLongWordsWrap = m_forceLongWordsWrap;
						slo.TextDirection = m_textDirection;
						cellHeight += PdfTextEngine.GetStringHeight(m_content, m_font, slo);
					}
					else
					{
						// Single-line text is measured as exactly one font size high, whatever its
						// length.
						cellHeight += m_font.Size;
					}
				}
				else
				{
					cellHeight = base.GetMinimumHeight(width);
				}
			}
			return cellHeight;
		}

		/// <summary>
		/// Returns { part that fits in width x height, remainder }, both as new cells carrying the
		/// same spans and structure element.
		/// </summary>
		internal override PdfFlowTableCell[] SplitByBox(double width, double height)
		{
			PdfFlowTableCell c = null;
			PdfFlowTableCell nc = this;

			if (m_multiline)
			{
				PdfPen lp = GetLeftBorderPen();
				double lbw = lp != null ? lp.Width / 2 : 0;
				PdfPen rp = GetRightBorderPen();
				double rbw = rp != null ? rp.Width / 2 : 0;

				PdfPen tp = GetTopBorderPen();
				double tbw = tp != null ? tp.Width / 2 : 0;

				PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
				slo.Width = width - InnerMargins.Left - InnerMargins.Right - lbw - rbw;
				// The text height allows only for the top margin and half the top border, because
				// the first part's bottom margin is forced to zero below.
				slo.Height = height - InnerMargins.Top - tbw;
				slo.ForceLongWordsWrap = m_forceLongWordsWrap;
				slo.TextDirection = m_textDirection;
				// dc is the leading part of the content that the text engine fits in the box. The
				// remainder is taken as the content after dc's length.
				string dc = PdfTextEngine.GetStringInBox(m_content, m_font, slo);

				if (dc != "")
				{

					c = new PdfFlowTableStringCell(this);
					((PdfFlowTableStringCell)c).m_content = dc;
					// Force zero margin.
					c.InnerMargins.Bottom = 0;
					c.ColSpan = ColSpan;
					c.RowSpan = RowSpan;
					nc = new PdfFlowTableStringCell(this);
					((PdfFlowTableStringCell)nc).m_content = m_content.Substring(dc.Length);
					// Force zero margin.
					nc.InnerMargins.Top = 0;
					nc.ColSpan = ColSpan;
					nc.RowSpan = RowSpan;
				}
				else
				{
					// No text fits: the first part is empty and marked for deletion, and the whole
					// content moves on to the remainder.
					c = new PdfFlowTableStringCell(this);
					((PdfFlowTableStringCell)c).m_content = "";
					// Force zero margin.
					c.InnerMargins.Bottom = 0;
					c.ColSpan = ColSpan;
					c.RowSpan = RowSpan;
					c.DeletionMark = true;
					nc = new PdfFlowTableStringCell(this);
					// Force zero margin.
					nc.InnerMargins.Top = 0;
					nc.ColSpan = ColSpan;
					nc.RowSpan = RowSpan;
				}
			}
			else if (GetMinimumHeight(width) < height && cellHeight > 0)
			{
				// A single-line cell that fits entirely keeps all its text in the first part; the
				// empty remainder is marked for deletion. Equal heights do not count as fitting,
				// and a zero cellHeight never counts as fitting.
				c = new PdfFlowTableStringCell(this);
				// Force zero margin.
				c.InnerMargins.Bottom = 0;
				c.ColSpan = ColSpan;
				c.RowSpan = RowSpan;
				nc = new PdfFlowTableStringCell(this);
				((PdfFlowTableStringCell)nc).m_content = "";
				// Force zero margin.
				nc.InnerMargins.Top = 0;
				nc.ColSpan = ColSpan;
				nc.RowSpan = RowSpan;
				nc.DeletionMark = true;
			}
			else
			{
				// A single-line cell that does not fit moves whole to the remainder, leaving an
				// empty first part marked for deletion.
				c = new PdfFlowTableStringCell(this);
				((PdfFlowTableStringCell)c).m_content = "";
				// Force zero margin.
				c.InnerMargins.Bottom = 0;
				c.ColSpan = ColSpan;
				c.RowSpan = RowSpan;
				c.DeletionMark = true;
				nc = new PdfFlowTableStringCell(this);
				// Force zero margin.
				nc.InnerMargins.Top = 0;
				nc.ColSpan = ColSpan;
				nc.RowSpan = RowSpan;
			}

			if (c != null)
			{
				c.StructureElement = structureElement;
			}
			if (nc != null)
			{
				nc.StructureElement = structureElement;
			}
			return new PdfFlowTableCell[] { c, nc };
		}

		/// <summary>
		/// Background and borders are drawn before the text, so text paints over them.
		/// </summary>
		internal override void Draw(PdfGraphics g, int alignment, double x, double y, double width, double height, bool renderContent)
		{
			DrawBackground(g, alignment, x, y, width, height);

			PdfPen lp = GetLeftBorderPen();
			double lbw = lp != null ? lp.Width / 2 : 0;
			PdfPen rp = GetRightBorderPen();
			double rbw = rp != null ? rp.Width / 2 : 0;

			PdfPen tp = GetTopBorderPen();
			double tbw = tp != null ? tp.Width / 2 : 0;
			PdfPen bp = GetBottomBorderPen();
			double bbw = bp != null ? bp.Width / 2 : 0;

			DrawBorders(g, tp, rp, bp, lp, x, y, width, height);
			// Clipping applies only to single-line text in Clip mode. The graphics state saved
			// here must be restored by the matching check at the end of Draw.
			if (m_overflow == PdfFlowTableStringCellOverflowMode.Clip && !m_multiline)
			{
				g.SaveGraphicsState();
				PdfPath cliPath = new PdfPath();
				// The clip rectangle excludes half the border widths but not the inner margins, so
				// text may run into the margins.
				cliPath.AddRectangle(x + lbw, y + tbw, width - lbw - rbw, height - tbw - bbw);
				g.SetClip(cliPath);
			}
			// Without content, font or brush, only the background and borders are drawn.
			if (m_content != null && m_font != null && m_brush != null)
			{
				PdfStringAppearanceOptions ao = new PdfStringAppearanceOptions();
				ao.Brush = m_brush;
				ao.Font = m_font;
				PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
				slo.X = x + InnerMargins.Left + lbw;
				slo.Y = y + InnerMargins.Top + tbw;
				slo.TextDirection = m_textDirection;

				switch (GetHorizontalAlign(alignment))
				{
					case PdfGraphicAlign.Near:
						slo.HorizontalAlign = PdfStringHorizontalAlign.Left;
						break;
					case PdfGraphicAlign.Center:
						slo.HorizontalAlign = PdfStringHorizontalAlign.Center;
						if (!m_multiline)
						{
							// Single-line centred text is anchored at the cell's middle. For
							// example, x = 100 and width = 80 give X = 140; margins are not
							// considered here.
							slo.X = x + width / 2;
						}
						break;
					case PdfGraphicAlign.Far:
						slo.HorizontalAlign = PdfStringHorizontalAlign.Right;
						if (!m_multiline)
						{
							// Single-line right-aligned text is anchored at the right edge, minus
							// the right margin and half the right border.
							slo.X = x + width - InnerMargins.Right - rbw;
						}
						break;
				}

				switch (GetVerticalAlign(alignment))
				{
					case PdfGraphicAlign.Near:
						slo.VerticalAlign = PdfStringVerticalAlign.Top;
						break;
					case PdfGraphicAlign.Center:
						slo.VerticalAlign = PdfStringVerticalAlign.Middle;
						if (!m_multiline)
						{
							slo.Y = y + height / 2;
						}
						break;
					case PdfGraphicAlign.Far:
						slo.VerticalAlign = PdfStringVerticalAlign.Bottom;
						if (!m_multiline)
						{
							slo.Y = y + height - InnerMargins.Bottom - bbw;
						}
						break;
				}

				if (m_multiline)
				{
					// Multiline text gets a full layout box so the engine wraps and aligns it
					// inside the margins and borders.
					slo.Width = width - InnerMargins.Left - InnerMargins.Right - lbw - rbw;
					slo.Height = height - InnerMargins.Top - InnerMargins.Bottom - tbw - bbw;
					slo.ForceLongWordsWrap = m_forceLongWordsWrap;
				}
				PdfStructureElement strse = null;
				// Each draw call adds a new Span child under the cell's structure element.
				if (structureElement != null)
				{
					strse = new PdfStructureElement(PdfTags.Span);
					structureElement.AppendChild(strse);
				}

				g.DrawString(m_content, ao, slo, strse);
			}
			if (m_overflow == PdfFlowTableStringCellOverflowMode.Clip && !m_multiline)
			{
				g.RestoreGraphicsState();
			}
		}

		private string m_content;
		private bool m_multiline;
		private bool m_forceLongWordsWrap;
		private PdfFlowTableStringCellOverflowMode m_overflow;
		private PdfTextDirection m_textDirection;
		private PdfBrush m_brush;
		private PdfFont m_font;
	}
}
