/*
 * Sizes, places, draws and tags one image in a flow document. ResolveTemplate works out the size
 * (fitted to the space, fixed, or a percentage of it) and checks it against the space. It then
 * aligns the image and fills three nested rectangles: the image, the box with inner margins, and
 * the box with outer margins too. GetContentHeight and RebuildAction reset the attempt counter and
 * call ResolveTemplate. QuoteMenuItem draws from those rectangles, and BuildStore tags the image
 * as a Figure or with its own element.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	// PdfFlowImageContent
	//
	public class PdfFlowImageContent : PdfFlowContent
	{
		public PdfFlowImageContent(PdfImage image)
			: this(image, 0, 0)
		{
		}

		public PdfFlowImageContent(PdfImage image, double imageWidth, double imageHeight)
		{
			if (image == null)
				throw new ArgumentNullException("image");

			m_Image = image;
			m_ImageWidth = imageWidth;
			m_ImageHeight = imageHeight;
			m_AbsoluteWidthRefreshCount = 0;
			m_SizeIsRelativeToAvailableSpace = false;
			m_HorizontalAlign = PdfGraphicAlign.Near;
			m_VerticalAlign = PdfGraphicAlign.Near;
		}

		public bool SizeIsRelativeToAvailableSpace
		{
			get
			{
				return m_SizeIsRelativeToAvailableSpace;
			}
			set
			{
				m_SizeIsRelativeToAvailableSpace = value;
			}
		}

		public double ImageWidth
		{
			get
			{
				return m_ImageWidth;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("Width");
				m_ImageWidth = value;
			}
		}

		public double ImageHeight
		{
			get
			{
				return m_ImageHeight;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("Height");
				m_ImageHeight = value;
			}
		}

		public MivaFen.Graphics.PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return m_HorizontalAlign;
			}
			set
			{
				m_HorizontalAlign = value;
			}
		}

		public MivaFen.Graphics.PdfGraphicAlign VerticalAlign
		{
			get
			{
				return m_VerticalAlign;
			}
			set
			{
				m_VerticalAlign = value;
			}
		}

		// GetContentHeight
		//
		public override double GetContentHeight(double width)
		{
			// Recomputes only when the width differs from the last call; otherwise it returns the
			// cached height.
			if (widthForContentHeight != width)
			{
				widthForContentHeight = width;
				double availableHeightUsed = 0;
				PdfVisualRectangle[] rects = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
				IncreaseAssistant();
				// A height of 999999999 leaves only the width as a limit; the result is the height
				// of rects[2], the box that includes all margins.
				m_FitOneResult = ResolveTemplate(0, 0, width, 999999999, rects, ref availableHeightUsed);
				m_AbsoluteWidthRefreshCount = 0;
				contentHeight = rects[2].Height;
			}
			return contentHeight;
		}

		// QueryHorizontalAlign
		//
		internal override PdfGraphicAlign NavigateNode()
		{
			return m_HorizontalAlign;
		}

		// FitBlock
		//
		internal override PdfFlowContent[] RebuildAction(double availableWidth, double availableHeight)
		{
			// Slot 0 holds this item when it fits, and slot 1 holds it when it does not; the image
			// is never split, so one slot is always null.
			PdfFlowContent[] content = new PdfFlowContent[2];

			double availableHeightUsed = 0;
			PdfVisualRectangle[] rects = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			IncreaseAssistant();
			m_FitOneResult = ResolveTemplate(0, 0, availableWidth, availableHeight, rects, ref availableHeightUsed);
			m_AbsoluteWidthRefreshCount = 0;

			if (m_FitOneResult == 1)
			{
				content[0] = this;
				content[1] = null;
			}
			else
			{
				content[0] = null;
				content[1] = this;
			}

			return content;
		}

		// ResetFitAttempts
		//
		internal override void IncreaseAssistant()
		{
			m_AbsoluteWidthRefreshCount = 0;
		}

		// FitArea
		//
		internal override int ResolveTemplate(double x, double y, double availableWidth, double availableHeight, PdfVisualRectangle[] rects, ref double availableHeightUsed)
		{
			PdfPoint outerBox = new PdfPoint();
			PdfSize outerSize = new PdfSize();

			PdfPoint innerBox = new PdfPoint();
			PdfSize innerSize = new PdfSize();

			availableHeightUsed = 0;

			// Counts attempts since the last reset. Only the first attempt can return -1, so later
			// attempts return 1 even if the image does not fit.
			m_AbsoluteWidthRefreshCount++;

			double ratio = (double)m_Image.Width / (double)m_Image.Height;

			if (m_ImageWidth == 0 && m_ImageHeight == 0)
			{
				// With both sizes 0, the image is fitted inside the space left after all margins,
				// keeping its ratio. E.g. a 200 by 100 image has ratio 2; with no margins and a
				// 500 by 300 space, 500 / 2 = 250 fits under 300, so the image is 500 by 250. In a
				// 500 by 200 space, 250 exceeds 200, so the image is 400 by 200.
				double maxContentsWidth = availableWidth - InnerMargins.Left - InnerMargins.Right - OuterMargins.Left - OuterMargins.Right;
				double maxContentsHeight = availableHeight - InnerMargins.Top - InnerMargins.Bottom - OuterMargins.Top - OuterMargins.Bottom;
				innerSize.Width = maxContentsWidth;
				innerSize.Height = maxContentsHeight;

				double width = maxContentsWidth / ratio;

				if (width > maxContentsHeight)
				{
					innerSize.Width = maxContentsHeight * ratio;
				}
				else
				{
					innerSize.Height = width;
				}
			}
			else
			{
				if (m_SizeIsRelativeToAvailableSpace)
				{
					// Percent of the full available space, before margins, e.g. ImageWidth 50 of
					// 400 gives 200.
					innerSize.Width = availableWidth * m_ImageWidth / 100;
					innerSize.Height = availableHeight * m_ImageHeight / 100;
				}
				else
				{
					innerSize.Width = m_ImageWidth;
					innerSize.Height = m_ImageHeight;
				}
				// A zero side is derived from the other through the ratio, e.g. width 200 with
				// ratio 2 gives height 100.
				if (m_ImageHeight == 0)
					innerSize.Height = innerSize.Width / ratio;
				else if (m_ImageWidth == 0)
					innerSize.Width = innerSize.Height * ratio;
			}

			m_FitOneResult = 1; // ok true

			// The width check counts all four horizontal margins; the height check counts only the
			// top inner and outer margins.
			if ((innerSize.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right) > availableWidth)
			{
				if (m_AbsoluteWidthRefreshCount == 1)
					m_FitOneResult = -1; // too wide
			}
			else if (innerSize.Height + InnerMargins.Top + OuterMargins.Top > availableHeight)
			{
				if (m_AbsoluteWidthRefreshCount == 1)
					m_FitOneResult = -1; // too high
			}

			outerSize.Width = innerSize.Width + InnerMargins.Left + InnerMargins.Right;
			outerSize.Height = innerSize.Height + InnerMargins.Top + InnerMargins.Bottom;

			// Sets the image's left edge; Center is clamped so the image never starts inside the
			// left margins.
			switch (m_HorizontalAlign)
			{
				case PdfGraphicAlign.Near:
					outerBox.X = OuterMargins.Left + InnerMargins.Left;
					break;
				case PdfGraphicAlign.Center:
					outerBox.X = (availableWidth - innerSize.Width) / 2;
					if (outerBox.X < InnerMargins.Left + OuterMargins.Left)
					{
						outerBox.X = InnerMargins.Left + OuterMargins.Left;
					}
					break;
				case PdfGraphicAlign.Far:
					outerBox.X = availableWidth - innerSize.Width - InnerMargins.Right - OuterMargins.Right;
					break;
			}

			// Near uses only the image box with its margins; Center and Far use the whole
			// available height.
			switch (m_VerticalAlign)
			{
				case PdfGraphicAlign.Near:
					outerBox.Y = OuterMargins.Top + InnerMargins.Top;
					availableHeightUsed = innerSize.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
					break;
				case PdfGraphicAlign.Center:
					outerBox.Y = (availableHeight - innerSize.Height) / 2;
					if (outerBox.Y < InnerMargins.Top + OuterMargins.Top)
					{
						outerBox.Y = InnerMargins.Top + OuterMargins.Top;
					}
					availableHeightUsed = availableHeight;
					break;
				case PdfGraphicAlign.Far:
					outerBox.Y = availableHeight - innerSize.Height - InnerMargins.Bottom - OuterMargins.Bottom;
					availableHeightUsed = availableHeight;
					break;
			}

			// Steps back by the inner margins to the corner of the background box. rects[0] is the
			// image, rects[1] adds the inner margins, and rects[2] adds the outer margins; all
			// three are offset by x and y.
			innerBox.X = outerBox.X - InnerMargins.Left;
			innerBox.Y = outerBox.Y - InnerMargins.Top;

			// prepare results

			rects[0].Left = x + outerBox.X;
			rects[0].Top = y + outerBox.Y;
			rects[0].Width = innerSize.Width;
			rects[0].Height = innerSize.Height;

			rects[1].Left = x + innerBox.X;
			rects[1].Top = y + innerBox.Y;
			rects[1].Width = outerSize.Width;
			rects[1].Height = outerSize.Height;

			rects[2].Left = x + innerBox.X - OuterMargins.Left;
			rects[2].Top = y + innerBox.Y - OuterMargins.Top;
			rects[2].Width = outerSize.Width + OuterMargins.Left + OuterMargins.Right;
			rects[2].Height = outerSize.Height + OuterMargins.Top + OuterMargins.Bottom;

			return m_FitOneResult;
		}

		// DrawContent
		//
		internal override void QuoteMenuItem(PdfGraphics graphics, double x, double y, double availableWidth, double availableHeight, PdfVisualRectangle[] rects)
		{
			PdfPage page = graphics.ExtractResource as PdfPage;

			AddNamedDestination(page, rects[0].Top);

			OnBeforeContentDraw(page, rects);

			// The background is drawn inside artifact marked content, so it stays out of the
			// tagged structure. It is drawn before the image, which therefore sits on top.
			if (Background != null)
			{
				graphics.BeginArtifactMarkedContent();
				graphics.DrawRectangle(this.Background, rects[1].Left, rects[1].Top, rects[1].Width, rects[1].Height);
				graphics.EndMarkedContent();
			}

			if (structureElement != null)
			{
				if (structureElement.GenerateMarkedContentSequence)
				{
					graphics.BeginStructureElement(this.structureElement);
				}
				// If the element's children are a PdfObjectReference, the image is mapped to the
				// element in the structure tree and the reference gets this page.
				PdfObjectReference objReference = structureElement.Children as PdfObjectReference;
				if (objReference != null)
				{
					(graphics.ExtractResource as PdfPage).Document.StructureTree.MapObjectReference(m_Image, structureElement);
					objReference.Page = graphics.ExtractResource as PdfPage;
				}
			}

			graphics.DrawImage(m_Image, rects[0].Left, rects[0].Top, rects[0].Width, rects[0].Height);

			if (structureElement != null)
			{
				if (structureElement.GenerateMarkedContentSequence)
				{
					graphics.EndStructureElement();
				}
			}

			OnAfterContentDraw(page, rects);
		}

		// BuildStructureTree
		//
		internal override void BuildStore(PdfStructureElement structureParent)
		{
			// Prefers an element that is already set, then the image's own element, then a new
			// Figure. When the two elements differ, the image's element is nested under this one.
			if (structureElement == null)
				structureElement = m_Image.StructureElement;
			if (structureElement == null)
				structureElement = new PdfStructureElement("Figure");
			if (structureElement != m_Image.StructureElement && m_Image.StructureElement != null)
				structureElement.AppendChild(m_Image.StructureElement);
			structureParent.AppendChild(structureElement);
		}

		// fields
		//
		private PdfImage m_Image;
		private int m_AbsoluteWidthRefreshCount;
		private int m_FitOneResult;
		private bool m_SizeIsRelativeToAvailableSpace;
		private double m_ImageWidth;
		private double m_ImageHeight;
		private MivaFen.Graphics.PdfGraphicAlign m_HorizontalAlign;
		private MivaFen.Graphics.PdfGraphicAlign m_VerticalAlign;
	}
}
