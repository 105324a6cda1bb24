/*
 * A flow-document block of formatted text that the page layout measures, splits at page boundaries
 * and draws. Split fills three boxes, from outer to inner: [2] the full slot, [1] the area inside
 * the outer margins, which Draw fills with the background, and [0] the text area inside the inner
 * margins. It returns 1 when the rest of the text fits, 0 when only part fits and -1 when nothing
 * fits. The result and the pageSetup call count are kept in fields, so Draw relies on the Split
 * run just before it, and GetContentHeight and SplitByBox reset the count before their own Split
 * runs.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using MivaFen.Core.Exceptions;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTextContent : PdfFlowContent
	{
		/// <summary>
		/// Counts failed placements since it was last zeroed; a second one throws, since the text
		/// cannot fit even after a page break.
		/// </summary>
		int pageBreakCount;
		protected PdfFormattedContent formattedContent;
		/// <summary>
		/// Last value returned by Split; Draw uses it to choose between all the text, the fitting
		/// part or nothing.
		/// </summary>
		int result;
		/// <summary>
		/// Number of Split calls since the last reset; 1 marks the first piece, the only one that
		/// reserves the top margins.
		/// </summary>
		int pageSetup;

		public PdfFlowTextContent(PdfFormattedContent formattedContent)
			: base()
		{
			if (formattedContent == null)
			{
				throw new ArgumentNullException("formattedContent");
			}

			this.formattedContent = formattedContent;
			// Unless SplitBookmark is set on the passed content, its word-wrap state is cleared.
			if (!formattedContent.SplitBookmark)
			{
				formattedContent.ClearWordWrapState();
			}
			this.pageSetup = 0;
			this.pageBreakCount = 0;
		}

		public PdfFlowTextContent(string text, PdfFont font)
			: this(text, font, PdfTextDirection.LeftToRight)
		{
		}

		public PdfFlowTextContent(string text, PdfFont font, PdfTextDirection textDirection)
			: base()
		{
			if (font == null)
			{
				throw new ArgumentNullException("font");
			}

			if (text == null)
			{
				text = "";
			}

			this.formattedContent = new PdfFormattedContent(text, font);
			this.formattedContent.Paragraphs[0].TextDirection = textDirection;

			this.pageSetup = 0;
			this.pageBreakCount = 0;
		}

		internal PdfFormattedContent FormattedContent
		{
			get
			{
				return this.formattedContent;
			}
		}

		/// <summary>
		/// Measures by running Split with a practically unlimited height, so the whole text fits,
		/// and takes the outer box height, margins included. The value is cached per width, and
		/// pageSetup is zeroed afterwards so the next layout starts as a first piece.
		/// </summary>
		public override double GetContentHeight(double width)
		{
			if (this.widthForContentHeight != width)
			{
				this.widthForContentHeight = width;
				double vmaxHeight = 0;
				PdfVisualRectangle[] vresultBox = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
				this.ResetSplitState();

				int vretResult = this.Split(0, 0, width, 999999999, vresultBox, ref vmaxHeight);

				this.pageSetup = 0;

				this.contentHeight = vresultBox[2].Height;
			}
			return this.contentHeight;
		}

		internal override PdfFlowContent[] SplitByBox(double width, double height)
		{
			PdfFlowContent[] vresult = new PdfFlowContent[2];
			double vmaxHeight = 0;
			PdfVisualRectangle[] vresultBox = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

			this.ResetSplitState();

			this.pageBreakCount = 0;

			int vretResult = this.Split(0, 0, width, height, vresultBox, ref vmaxHeight);

			this.pageSetup = 0;

			// 1 means everything fits, so this block itself is the first piece and nothing is left
			// over.
			if (vretResult == 1)
			{
				vresult[0] = this;
				vresult[1] = null;
			}
			else if (vretResult == 0)
			{
				// 0 means a part fits: the fitting part sized to resultBox[0] is split off a new
				// content object, which is then used as the remainder.
				PdfFormattedContent vremainder = new PdfFormattedContent(this.formattedContent);
				PdfFormattedContent vcontent = vremainder.SplitByBox(vresultBox[0].Width, vresultBox[0].Height, true);
				if (vcontent != null)
				{
					// A hard line break ending the first piece loses its spacing-after, so no
					// paragraph spacing is added at the bottom of the page.
					if (vcontent.LineInfos[vcontent.LineInfos.Count - 1].HardLineBreak)
					{
						vcontent.LineInfos[vcontent.LineInfos.Count - 1].ExtendedInfo.SpacingAfter = 0;
					}

					vresult[0] = new PdfFlowTextContent(vcontent);
					vresult[0].StructureElement = structureElement;
					vresult[1] = new PdfFlowTextContent(vremainder);
					vresult[1].StructureElement = structureElement;
				}
				else
				{
					// No part could be split off, so the whole block moves to the next page, as it
					// does for -1 below.
					vresult[0] = null;
					vresult[1] = this;
				}
			}
			else
			{
				vresult[0] = null;
				vresult[1] = this;
			}

			return vresult;
		}

		internal override void ResetSplitState()
		{
			this.pageSetup = 0;
		}

		/// <summary>
		/// Places the text in a slot starting at (x, y); maxHeight receives the vertical space
		/// used. Left and right margins apply on every call, the top margins only on the first call
		/// after a reset, and the bottom margins only when the rest of the text fits.
		/// </summary>
		internal override int Split(double x, double y, double width, double height, PdfVisualRectangle[] resultBox, ref double maxHeight)
		{
			this.pageSetup++;

			maxHeight = 0;

			resultBox[2].Left = x;
			resultBox[2].Top = y;
			resultBox[2].Width = width;
			resultBox[2].Height = height;

			resultBox[1].Left = x + outerMargins.Left;
			resultBox[1].Top = y + outerMargins.Top;
			resultBox[1].Width = width;
			resultBox[1].Height = height;

			resultBox[0].Left = x + outerMargins.Left + innerMargins.Left;
			resultBox[0].Top = y + outerMargins.Top + innerMargins.Top;
			resultBox[0].Width = width;
			resultBox[0].Height = height;

			double hcontentWidth = width - outerMargins.Left - outerMargins.Right;
			resultBox[1].Width = hcontentWidth;

			double vmarginHeight = height;

			// Text wraps to the slot width less the outer and inner left and right margins.
			this.formattedContent.Wrap(hcontentWidth - innerMargins.Left - innerMargins.Right);

			resultBox[0].Width = hcontentWidth - innerMargins.Left - innerMargins.Right;

			double vContentHeight = vmarginHeight;

			double vtopMargin = 0;
			double vcontentOffset = 0;

			// On the first piece, the outer and then the inner top margin are taken from the
			// height; if either leaves no room, -1 is returned and pageSetup is reset so the next
			// page starts over as a first piece.
			if (this.pageSetup == 1)
			{
				vmarginHeight = height - outerMargins.Top;

				if (vmarginHeight <= 0)
				{
					this.pageSetup = 0;
					this.pageBreakCount++;

					if (this.pageBreakCount > 1)
					{
						throw new PdfInvalidFlowLayoutException("Widget is too big to render it to page.");
					}

					return -1;
				}

				vcontentOffset = outerMargins.Top;
				resultBox[1].Height = vmarginHeight;

				vContentHeight = vmarginHeight - innerMargins.Top;
				if (vContentHeight <= 0)
				{
					this.pageSetup = 0;
					this.pageBreakCount++;

					if (this.pageBreakCount > 1)
					{
						throw new PdfInvalidFlowLayoutException("Widget is too big to render it to page.");
					}

					return -1;
				}

				resultBox[0].Height = vContentHeight;
				vtopMargin = innerMargins.Top;
				maxHeight = outerMargins.Top;
			}

			double vfCntentHeight = this.formattedContent.Height;

			// Fits when not taller than the room, within 0.001. Example on a first call: height
			// 100, outer margins 10, inner margins 5 and text 40 give room 85, box1 = 40 + 5 + 5 =
			// 50, box2 = 50 + 10 + 10 = 70 and maxHeight = 10 + 10 + 50 = 70.
			if (vfCntentHeight <= vContentHeight || Math.Abs(vfCntentHeight - vContentHeight) < 0.001)
			{
				this.result = 1;

				resultBox[0].Height = vfCntentHeight;
				resultBox[1].Height = vfCntentHeight + vtopMargin + innerMargins.Bottom;
				if (resultBox[1].Height > vmarginHeight)
				{
					resultBox[1].Height = vmarginHeight;
				}

				resultBox[2].Height = resultBox[1].Height + vcontentOffset + outerMargins.Bottom;
				if (resultBox[2].Height > height)
				{
					resultBox[2].Height = height;
				}

				maxHeight = maxHeight + outerMargins.Bottom;
			}
			else
			{
				double vfc2 = 0;
				// Partial fit: box0 takes the height of the lines that fit and box1 fills all the
				// room, with no bottom margin since the text continues.
				if (this.formattedContent.SplitByHeight(vContentHeight, out vfc2) > 0)
				{
					resultBox[0].Height = vfc2;
					resultBox[1].Height = vContentHeight + vtopMargin;

					this.result = 0;
				}
				else
				{
					// Not even one line fits.
					this.result = -1;

					this.pageBreakCount++;
					if (this.pageBreakCount > 1)
					{
						throw new PdfInvalidFlowLayoutException("Widget is too big to render it to page.");
					}
					this.pageSetup = 0;
				}
			}

			// Continuation pieces start at the top of their slot, since they reserve no top
			// margin.
			if (this.pageSetup > 1)
			{
				resultBox[0].Top = y;
				resultBox[1].Top = y;
				resultBox[2].Top = y;
			}

			maxHeight = maxHeight + resultBox[1].Height;
			return this.result;
		}

		/// <summary>
		/// Draws what the preceding Split decided: all the text for 1, the part fitting boxes[0]
		/// for 0 and nothing for -1; the named destination and the before and after hooks run in
		/// every case.
		/// </summary>
		internal override void Draw(PdfGraphics graphics, double x, double y, double width, double height, PdfVisualRectangle[] boxes)
		{
			PdfPage vpage = graphics.Owner as PdfPage;

			AddNamedDestination(vpage, boxes[0].Top);

			OnBeforeContentDraw(vpage, boxes);

			PdfFormattedContent vcontent = null;

			if (this.result == 1)
			{
				vcontent = this.formattedContent;
			}
			else if (this.result == 0)
			{
				vcontent = this.formattedContent.SplitByBox(boxes[0].Width, boxes[0].Height, true);
			}

			if (vcontent != null)
			{
				if (this.background != null)
				{
					// The background fills boxes[1] and is wrapped as artifact marked content,
					// apart from the tagged text.
					graphics.BeginArtifactMarkedContent();
					graphics.DrawRectangle(this.background, boxes[1].Left, boxes[1].Top, boxes[1].Width, boxes[1].Height);
					graphics.EndMarkedContent();
				}

				graphics.DrawFormattedContent(vcontent, boxes[0].Left, boxes[0].Top);
			}

			OnAfterContentDraw(vpage, boxes);

		}

		/// <summary>
		/// Builds the tag tree: this block's Paragraph under parentElement, one Paragraph per text
		/// paragraph, and per block a Span, or a Link when the block has an Action. A paragraph
		/// that already has an element is appended as it is, without visiting its blocks.
		/// </summary>
		internal override void ExportStructure(PdfStructureElement parentElement)
		{
			if (this.structureElement == null)
			{
				this.structureElement = new PdfStructureElement(PdfStructureElementName.Paragraph);
			}
			parentElement.AppendChild(this.structureElement);

			for (int i = 0; i < this.formattedContent.Paragraphs.Count; i++)
			{
				if (this.formattedContent.Paragraphs[i].StructureElement == null)
				{
					PdfStructureElement vparagrapg = new PdfStructureElement(PdfStructureElementName.Paragraph);
					vparagrapg.GenerateMarkedContentSequence = false;
					this.formattedContent.Paragraphs[i].StructureElement = vparagrapg;
					PdfFormattedBlockCollection vblocks = this.formattedContent.Paragraphs[i].Blocks;
					for (int j = 0; j < vblocks.Count; j++)
					{
						if (vblocks[j].StructureElement == null)
						{
							if (vblocks[j].Action == null)
							{
								vblocks[j].StructureElement = new PdfStructureElement(PdfStructureElementName.Span);
							}
							else
							{
								vblocks[j].StructureElement = new PdfStructureElement(PdfStructureElementName.Link);
							}
						}
						vparagrapg.AppendChild(vblocks[j].StructureElement);
					}
					this.structureElement.AppendChild(vparagrapg);
				}
				else
				{
					this.structureElement.AppendChild(this.formattedContent.Paragraphs[i].StructureElement);
				}
			}
		}

		public override string ToString()
		{
			return this.formattedContent.ToString();
		}
	}
}
