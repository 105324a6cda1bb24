/*
 * Wraps a PdfFormattedContent as a flow-document block that the layout engine measures, allocates
 * on pages, splits and draws. Allocate fills three rectangles: index 2 is the full box, index 1
 * lies inside the outer margins (background), and index 0 is the text area inside the inner
 * margins. It returns 1 when all text fits, 0 when part fits and -1 when none fits.
 * m_processingPageNumber counts Allocate calls since Begin, so top margins apply only on the first
 * call. m_part keeps the last result for Draw. m_lines counts placements with no room, and a
 * second one throws PdfInvalidFlowLayoutException.
 */
using System;
using System.Diagnostics;

using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using MivaFen.Internal;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Mac;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents text content for PdfFlowDocument.
	/// </summary>
	public class PdfFlowTextContent : PdfFlowContent
	{
		#region Ctors

		/// <summary>
		/// Initializes an instance of the PdfFlowTextContent class.
		/// </summary>
		/// <param name="formattedContent">The PdfFormattedContent to initialize.</param>
		/// <remarks>Note that the passed PdfFormattedContent instance is used as is, i.e. it is not clonned. 
		/// You are responsible for not using the given formatted content afterwards.</remarks>
		public PdfFlowTextContent(PdfFormattedContent formattedContent)
		{
			if (formattedContent == null)
				throw new ArgumentNullException("formattedContent");
			this.formattedContent = formattedContent;
			// The word-wrap state is cleared unless the content's Reflush flag is set.
			if (!formattedContent.Reflush)
			{
				formattedContent.ClearWordWrapState();
			}
			m_processingPageNumber = 0;
			m_lines = 0;
		}

		/// <summary>
		/// Initializes an instance of the PdfFlowTextContent class with the given text and font.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="font">Text font.</param>
		public PdfFlowTextContent(string text, PdfFont font)
			: this(text, font, PdfTextDirection.LeftToRight)
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfFlowTextContent class with the given parameters.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="font">Text font.</param>
		/// <param name="textDirection">Text direction.</param>
		public PdfFlowTextContent(string text, PdfFont font, PdfTextDirection textDirection)
		{
			if (font == null)
				throw new ArgumentNullException("font");
			// A null text becomes an empty string, and the text direction is set only on the first
			// paragraph.
			if (text == null)
				text = "";

			formattedContent = new PdfFormattedContent(text, font);
			formattedContent.Paragraphs[0].TextDirection = textDirection;
			m_processingPageNumber = 0;
			m_lines = 0;
		}

		#endregion Ctors

		#region Properties

		internal Graphics.FormattedContent.PdfFormattedContent FormattedContent { get { return formattedContent; } }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Gets the height of this PdfFlowContent calculated within the given width.
		/// </summary>
		/// <param name="width">Width of the content.</param>
		/// <returns>The height of this PdfFlowContent calculated within the given width.</returns>
		public override double GetContentHeight(double width)
		{
			// The height is recomputed only for a new width.
			if (widthForContentHeight != width)
			{
				widthForContentHeight = width;
				double dh = 0;
				PdfVisualRectangle[] vr = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
				Begin();
				// A very large height lets Allocate fit everything. Example: outer margins of 5,
				// inner margins of 3 and 100 of text give a rectangle 1 of 106 and a rectangle 2
				// of 116.
				Allocate(0, 0, width, 999999999, vr, ref dh);
				// Resetting the counter lets the next real layout pass start on its "first page"
				// again.
				m_processingPageNumber = 0;
				contentHeight = vr[2].Height;
			}
			return contentHeight;
		}

		internal override PdfFlowContent[] Split(double width, double height)
		{
			PdfFlowContent[] vc = new PdfFlowContent[2];
			double dh = 0;
			PdfVisualRectangle[] vr = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			Begin();
			// The no-room counter restarts for each split, so one earlier failure does not make
			// this split throw.
			m_lines = 0;
			int r = Allocate(0, 0, width, height, vr, ref dh);
			m_processingPageNumber = 0;
			if (r == 1)
			{
				vc[0] = this;
				vc[1] = null;
			}
			else if (r == 0)
			{
				// Splitting works on a copy so this instance stays intact. nfc, cut to the text
				// box found by Allocate, becomes the first part, and fc after the call becomes the
				// remainder.
				PdfFormattedContent fc = new PdfFormattedContent(formattedContent);
				PdfFormattedContent nfc = fc.SplitByBox(vr[0].Width, vr[0].Height, true);
				if (nfc != null)
				{
					if (nfc.InternalLines[nfc.InternalLines.Count - 1].Overflow)
					{
						// Force last line spacing to 0.
						nfc.InternalLines[nfc.InternalLines.Count - 1].Paragraph.SpacingAfter = 0;
					}
					vc[0] = new PdfFlowTextContent(nfc);
					vc[0].StructureElement = structureElement;

					vc[1] = new PdfFlowTextContent(fc);
					vc[1].StructureElement = structureElement;
				}
				else
				{
					// Nothing could be cut off, so the whole content moves on.
					vc[0] = null;
					vc[1] = this;
				}
			}
			else
			{
				vc[0] = null;
				vc[1] = this;
			}
			return vc;
		}

		internal override void Begin()
		{
			// Must run before the first Allocate of a layout pass, or top margins are skipped.
			m_processingPageNumber = 0;
		}

		internal override int Allocate(
			double x,
			double y,
			double width,
			double height,
			PdfVisualRectangle[] visualRectangles,
			ref double usedHeight)
		{

			m_processingPageNumber++;
			usedHeight = 0;
			visualRectangles[2].Left = x;
			visualRectangles[2].Top = y;
			visualRectangles[2].Width = width;
			visualRectangles[2].Height = height;

			visualRectangles[1].Left = x + OuterMargins.Left;
			visualRectangles[1].Top = y + OuterMargins.Top;
			visualRectangles[1].Width = width;
			visualRectangles[1].Height = height;

			visualRectangles[0].Left = x + OuterMargins.Left + InnerMargins.Left;
			visualRectangles[0].Top = y + OuterMargins.Top + InnerMargins.Top;
			visualRectangles[0].Width = width;
			visualRectangles[0].Height = height;

			// fw is the width inside the outer margins. For example, a width of 500 with outer
			// margins of 10 and inner margins of 5 gives fw = 480 and a wrap width of 470.
			double fw = width - OuterMargins.Left - OuterMargins.Right;
			visualRectangles[1].Width = fw;
			double fh = height;

			formattedContent.Wrap(fw - InnerMargins.Left - InnerMargins.Right);

			visualRectangles[0].Width = fw - InnerMargins.Left - InnerMargins.Right;
			double rmh = fh;
			double label = 0;
			double potentialContentHeight = 0;

			// Only the first call consumes the outer and inner top margins; on later calls fh and
			// rmh keep the full height.
			if (m_processingPageNumber == 1)
			{
				fh = height - OuterMargins.Top;
				// No room even for the top margin returns -1 so the content moves to the next
				// page. A second such failure throws.
				if (fh <= 0)
				{
					m_processingPageNumber = 0;
					m_lines++;
					if (m_lines > 1)
					{
						throw new PdfInvalidFlowLayoutException(PdfResourceManager.GetString("InvalidFlowLayoutException_NotEnoughSpace"));
					}
					return -1;
				}
				potentialContentHeight = OuterMargins.Top;
				visualRectangles[1].Height = fh;
				rmh = fh - InnerMargins.Top;
				if (rmh <= 0)
				{
					m_processingPageNumber = 0;
					m_lines++;
					if (m_lines > 1)
					{
						throw new PdfInvalidFlowLayoutException(PdfResourceManager.GetString("InvalidFlowLayoutException_NotEnoughSpace"));
					}
					return -1;
				}
				visualRectangles[0].Height = rmh;
				label = InnerMargins.Top;
				usedHeight = OuterMargins.Top;
			}

			double oh = formattedContent.Height;

			// The 0.001 tolerance lets content whose height equals the space up to floating-point
			// error count as fitting.
			if (oh <= rmh || Math.Abs(oh - rmh) < 0.001)
			{
				m_part = 1;
				visualRectangles[0].Height = oh;
				// label is the inner top margin on the first call only. The background height is
				// capped to the available frame height fh.
				visualRectangles[1].Height = oh + label + InnerMargins.Bottom;
				if (visualRectangles[1].Height > fh)
				{
					visualRectangles[1].Height = fh;
				}
				visualRectangles[2].Height = visualRectangles[1].Height + potentialContentHeight + OuterMargins.Bottom;
				if (visualRectangles[2].Height > height)
				{
					visualRectangles[2].Height = height;
				}
				// The outer bottom margin is counted only when the content ends here.
				usedHeight = usedHeight + OuterMargins.Bottom;
			}
			else
			{
				double fitHeight = 0;
				// A positive split point means at least one line fits, and fitHeight is the height
				// of those lines.
				int sp = formattedContent.GetSplitPointByBox(rmh, out fitHeight);
				if (sp > 0)
				{
					visualRectangles[0].Height = fitHeight;
					// When the text is cut, the background fills all remaining height, not just
					// the fitted lines.
					visualRectangles[1].Height = rmh + label;
					m_part = 0;
				}
				else
				{
					m_part = -1;
					m_lines++;
					if (m_lines > 1)
					{
						throw new PdfInvalidFlowLayoutException(PdfResourceManager.GetString("InvalidFlowLayoutException_NotEnoughSpace"));
					}
					// Resetting the counter makes the retry on the next page act as a first page,
					// with top margins applied.
					m_processingPageNumber = 0;
				}
			}
			if (m_processingPageNumber > 1)
			{
				// Continuation pages start all rectangles at y, because no top margin precedes
				// them.
				visualRectangles[0].Top = y;
				visualRectangles[1].Top = y;
				visualRectangles[2].Top = y;
			}
			// Example: outer top 5, outer bottom 5 and rectangle 1 of 106, all fitting on the
			// first call, give usedHeight = 116.
			usedHeight = usedHeight + visualRectangles[1].Height;
			return m_part;
		}

		internal override void Draw(PdfGraphics g,
			double x,
			double y,
			double width,
			double height,
			PdfVisualRectangle[] visualRectangles)
		{
			// Draw relies on m_part from the preceding Allocate, so it must follow that call. When
			// m_part is -1 only the callbacks run.
			PdfPage p = g.Activity as PdfPage;
			AddNamedDestination(p, visualRectangles[0].Top);
			OnBeforeContentDraw(p, visualRectangles);

			PdfFormattedContent fc = null;
			if (m_part == 1)
			{
				fc = formattedContent;
			}
			else if (m_part == 0)
			{
				fc = formattedContent.SplitByBox(visualRectangles[0].Width, visualRectangles[0].Height, true);
			}
			if (fc != null)
			{
				if (Background != null)
				{
					// The background is wrapped as artifact marked content, keeping it out of the
					// logical structure.
					g.BeginArtifactMarkedContent();
					g.DrawRectangle(Background, visualRectangles[1].Left, visualRectangles[1].Top, visualRectangles[1].Width, visualRectangles[1].Height);
					g.EndMarkedContent();
				}

				g.DrawFormattedContent(fc, visualRectangles[0].Left, visualRectangles[0].Top);
			}

			OnAfterContentDraw(p, visualRectangles);
		}

		/// <summary>
		/// Builds TextBox &gt; Span per paragraph &gt; TextRun or Link per block, where Link is
		/// used when the block has an Action. Existing elements are reused rather than replaced.
		/// </summary>
		internal override void CreateStructureTree(PdfStructureElement parent)
		{
			if (structureElement == null)
			{
				structureElement = new PdfStructureElement(PdfTags.TextBox);
			}
			parent.AppendChild(structureElement);

			for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
			{
				if (formattedContent.Paragraphs[i].StructureElement == null)
				{
					PdfStructureElement pse = new PdfStructureElement(PdfTags.Span);
					// The paragraph Span is a grouping node only; its blocks carry the marked
					// content.
					pse.GenerateMarkedContentSequence = false;
					formattedContent.Paragraphs[i].StructureElement = pse;
					PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[i].Blocks;

					for (int j = 0; j < blocks.Count; j++)
					{
						if (blocks[j].StructureElement == null)
						{
							if (blocks[j].Action == null)
							{
								blocks[j].StructureElement = new PdfStructureElement(PdfTags.TextRun);
							}
							else
							{
								blocks[j].StructureElement = new PdfStructureElement(PdfTags.Link);
							}
						}
						pse.AppendChild(blocks[j].StructureElement);
					}
					structureElement.AppendChild(pse);
				}
				else
				{
					// A paragraph that already has a structure element is attached as is, and its
					// blocks are not visited.
					structureElement.AppendChild(formattedContent.Paragraphs[i].StructureElement);
				}
			}
		}

		/// <summary>
		/// Returns a String that represents the current object.
		/// </summary>
		/// <returns>The text content.</returns>
		public override string ToString()
		{
			return formattedContent.ToString();
		}
		#endregion Methods

		#region Fields

		private int m_lines;
		/// <summary>
		/// The formatted content.
		/// </summary>
		protected PdfFormattedContent formattedContent;
		private int m_part;
		private int m_processingPageNumber;

		#endregion Fields
	}
}
