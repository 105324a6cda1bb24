/*
 * Wraps formatted text as a flow-document content object that can measure, split and draw itself.
 * LayoutContent wraps the text to the given width and fills three boxes: index 2 is the whole
 * area, index 1 lies inside the outer margins and index 0 inside the inner margins. It also
 * records in flag whether the text fits (1), fits partly (0) or does not fit (-1). DrawOnPage
 * relies on that flag and on box 0 from the most recent layout. GetContentHeight and Split each
 * reset the layout state, run one layout and then reset layoutingLevel again. layoutingLevel
 * decides whether top margins apply, and splittingLevel counts failed fits.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;

// ReSharper disable once CheckNamespace
namespace MivaFen.FlowDocument
{
    // ************************************************************************
    /// <summary>
    /// Represents a flow document layout object that contains formatted text.
    /// </summary>
    // ************************************************************************
    public class PdfFlowTextContent : PdfFlowContent
    {
        #region Fields
        /// <summary>
        /// Counts layouts that could not fit any text. It is reset only by the constructors and by
        /// Split, and a second failure without a reset between them throws.
        /// </summary>
        private int splittingLevel;
        protected PdfFormattedContent formattedContent;
        /// <summary>
        /// Result of the last LayoutContent call (1, 0 or -1), read by DrawOnPage to choose what to
        /// draw.
        /// </summary>
        private int flag;
        /// <summary>
        /// Counts LayoutContent calls since the last reset. Only the first call reserves the top
        /// margins; later calls lay out continuations at the given y.
        /// </summary>
        private int layoutingLevel;
        #endregion

        #region Constructors

        // ********************************************************************
        /// <summary>
        /// Creates a new instance of the PdfFlowTextContent class.
        /// </summary>
        // ********************************************************************
        public PdfFlowTextContent(PdfFormattedContent formattedContent)
        {
            if (formattedContent == null)
            {
                throw new ArgumentNullException("formattedContent");
            }
            this.formattedContent = formattedContent;
            // Unless the content asks to keep it, any earlier word-wrap state is cleared so this
            // object wraps the text afresh.
            if (!formattedContent.KeepWordWrapState)
            {
                formattedContent.ClearWordWrapState();
            }
            layoutingLevel = 0;
            splittingLevel = 0;
        }


        // ********************************************************************
        /// <summary>
        /// Creates a new instance of the PdfFlowTextContent class.
        /// </summary>
        // ********************************************************************
        public PdfFlowTextContent(string text, PdfFont font) : this(text, font, PdfTextDirection.LeftToRight)
        {
        }


        // ********************************************************************
        /// <summary>
        /// Creates a new instance of the PdfFlowTextContent class.
        /// </summary>
        // ********************************************************************
        public PdfFlowTextContent(string text, PdfFont font, PdfTextDirection textDirection)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            if (text == null)
            {
                // Null text becomes an empty string, so the content always has a first paragraph
                // whose direction can be set.
                text = "";
            }
            formattedContent = new PdfFormattedContent(text, font);
            formattedContent.Paragraphs[0].TextDirection = textDirection;
            layoutingLevel = 0;
            splittingLevel = 0;
        }
        #endregion Constructors

        #region Internal Properties
        internal PdfFormattedContent FormattedContent
        {
            get
            {
                return formattedContent;
            }
        }
        #endregion Internal Properties

        #region Public Methods
        
        public override double GetContentHeight(double width)
        {
            // The height is cached per width, and a new layout runs only when the width changes.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double recordUsage = 0;
                PdfVisualRectangle[] boxes = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
                ResetLayoutState();
                // A very large height lets all the text fit, so box 2 ends up as the full height
                // including margins.
                int ret = LayoutContent(0, 0, width, 999999999, boxes, ref recordUsage);
                layoutingLevel = 0;
                contentHeight = boxes[2].Height;
            }
            return contentHeight;
        }
        #endregion Public Methods

        #region Internal Methods
        internal override PdfFlowContent[] Split(double width, double height)
        {
            PdfFlowContent[] contents = new PdfFlowContent[2] { null, null };
            double recordUsage = 0;
            PdfVisualRectangle[] boxes = new PdfVisualRectangle[3] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            ResetLayoutState();
            splittingLevel = 0;
            // splittingLevel is reset first, so one failed fit in this call returns -1 instead of
            // throwing.
            int ret = LayoutContent(0, 0, width, height, boxes, ref recordUsage);
            layoutingLevel = 0;
            if (ret == 1)
            {
                // Everything fits: this object is the first piece and there is no remainder.
                contents[0] = this;
                contents[1] = null;
            }
            else if (ret == 0)
            {
                PdfFormattedContent formatted = new PdfFormattedContent(formattedContent);
                // The leading part that fits box 0 is split off a copy of the content. That part
                // becomes the first piece and the copy it was split from becomes the second.
                PdfFormattedContent fpart = formatted.SplitByBox(boxes[0].Width, boxes[0].Height, true);
                if (fpart != null)
                {
                    // If the first piece ends on a paragraph boundary, its spacing after is
                    // removed so no gap is added at the bottom of the area.
                    if (fpart.WrappedLines[fpart.WrappedLines.Count - 1].EndsParagraph)
                    {
                        fpart.WrappedLines[fpart.WrappedLines.Count - 1].Paragraph.SpacingAfter = 0;
                    }

                    contents[0] = new PdfFlowTextContent(fpart);
                    contents[0].StructureElement = structureElement;
                    contents[1] = new PdfFlowTextContent(formatted);
                    contents[1].StructureElement = structureElement;
                }
                else
                {
                    // No lines could be split off, so the whole object moves to the next area.
                    contents[0] = null;
                    contents[1] = this;
                }
            }
            else
            {
                contents[0] = null;
                contents[1] = this;
            }
            return contents;
        }

        
        internal override void ResetLayoutState()
        {
            layoutingLevel = 0;
        }

        
        internal override int LayoutContent(double x, double y, double width, double height, PdfVisualRectangle[] boxes, ref double recordUsage)
        {
            layoutingLevel++;
            // recordUsage adds up the vertical space used: outer top (first call only), outer
            // bottom when everything fits, and box 1's height.
            recordUsage = 0;

            boxes[2].Left = x;
            boxes[2].Top = y;
            boxes[2].Width = width;
            boxes[2].Height = height;

            boxes[1].Left = x + OuterMargins.Left;
            boxes[1].Top = y + OuterMargins.Top;
            boxes[1].Width = width;
            boxes[1].Height = height;

            boxes[0].Left = x + OuterMargins.Left + InnerMargins.Left;
            boxes[0].Top = y + OuterMargins.Top + InnerMargins.Top;
            boxes[0].Width = width;
            boxes[0].Height = height;

            double newWidth = width - OuterMargins.Left - OuterMargins.Right;
            boxes[1].Width = newWidth;
            double newHeight = height;

            // The text is wrapped to the inner width, which is also box 0's width: the width minus
            // the outer and inner left and right margins.
            formattedContent.Wrap(newWidth - InnerMargins.Left - InnerMargins.Right);

            boxes[0].Width = newWidth - InnerMargins.Left - InnerMargins.Right;

            double strutHeight = newHeight;
            double restMarginY = 0;
            double inc = 0;

            // Only the first call since a reset reserves the outer and inner top margins. Later
            // calls leave restMarginY and inc at 0.
            if (layoutingLevel == 1)
            {
                newHeight = height - OuterMargins.Top;

                // With no room after the outer top margin, the call returns -1 (or throws on a
                // second failure) without touching flag.
                if (newHeight <= 0)
                {
                    layoutingLevel = 0;
                    splittingLevel++;
                    if (splittingLevel > 1)
                    {
                        throw new PdfInvalidFlowLayoutException("Text layout cannot be performed because it cannot be fitted in the available space.");
                    }
                    return -1;
                }

                inc = OuterMargins.Top;
                boxes[1].Height = newHeight;
                strutHeight = newHeight - InnerMargins.Top;

                if (strutHeight <= 0)
                {
                    layoutingLevel = 0;
                    splittingLevel++;
                    if (splittingLevel > 1)
                    {
                        throw new PdfInvalidFlowLayoutException("Text layout cannot be performed because it cannot be fitted in the available space.");
                    }
                    return -1;
                }

                boxes[0].Height = strutHeight;
                restMarginY = InnerMargins.Top;
                recordUsage = OuterMargins.Top;
            }

            double resultHeight = formattedContent.Height;

            // The 0.001 tolerance treats text that overshoots the space by rounding error as
            // fitting.
            if ((resultHeight <= strutHeight) || (Math.Abs(resultHeight - strutHeight) < 0.001))
            {
                flag = 1;
                boxes[0].Height = resultHeight;
                // Example: height 100, outer top 5, inner top 3 and text height 40 give newHeight
                // 95 and strutHeight 92, so the text fits. With inner and outer bottom margins of
                // 3 and 5, box 1 = 40 + 3 + 3 = 46 and box 2 = 46 + 5 + 5 = 56, each capped at the
                // space available.
                boxes[1].Height = resultHeight + restMarginY + InnerMargins.Bottom;

                if (boxes[1].Height > newHeight)
                {
                    boxes[1].Height = newHeight;
                }

                boxes[2].Height = boxes[1].Height + inc + OuterMargins.Bottom;

                if (boxes[2].Height > height)
                {
                    boxes[2].Height = height;
                }
                recordUsage = recordUsage + OuterMargins.Bottom;
            }
            else
            {
                double calcLayoutheight = 0;
                // Partial fit: box 0 takes the height of the lines that fit, and box 1 takes all
                // the remaining space below the outer top margin.
                if (formattedContent.GetFittingLines(strutHeight, out calcLayoutheight) > 0)
                {
                    boxes[0].Height = calcLayoutheight;
                    boxes[1].Height = strutHeight + restMarginY;
                    flag = 0;
                }
                else
                {
                    // Not even one line fits: the call returns -1, or throws if an earlier failure
                    // has not been cleared.
                    flag = -1;
                    splittingLevel++;
                    if (splittingLevel > 1)
                    {
                        throw new PdfInvalidFlowLayoutException("Text layout cannot be performed because it cannot be fitted in the available space.");
                    }
                    layoutingLevel = 0;
                }
            }

            // On repeated calls the boxes start at y with no top margin offsets.
            if (layoutingLevel > 1)
            {
                boxes[0].Top = y;
                boxes[1].Top = y;
                boxes[2].Top = y;
            }
            recordUsage = recordUsage + boxes[1].Height;
            return flag;
        }


        internal override void DrawOnPage(PdfGraphics graphics, double x, double y, double width, double height, PdfVisualRectangle[] boxes)
        {
            PdfPage page = graphics.Owner as PdfPage;
            // The named destination is placed at the top of the text box, before anything is
            // drawn.
            AddNamedDestination(page, boxes[0].Top);
            OnBeforeContentDraw(page, boxes);
            PdfFormattedContent part = null;
            if (flag == 1)
            {
                part = formattedContent;
            }
            else if (flag == 0)
            {
                // Partial fit: the lines that fit box 0 from the last layout are split off and
                // drawn. When flag is -1, part stays null and only the before and after hooks run.
                part = formattedContent.SplitByBox(boxes[0].Width, boxes[0].Height, true);
            }

            if (part != null)
            {
                if (Background != null)
                {
                    // The background fills box 1 and is marked as an artifact, so it stays out of
                    // the tagged structure.
                    graphics.BeginArtifactMarkedContent();
                    graphics.DrawRectangle(Background, boxes[1].Left, boxes[1].Top, boxes[1].Width, boxes[1].Height);
                    graphics.EndMarkedContent();
                }

                graphics.DrawFormattedContent(part, boxes[0].Left, boxes[0].Top);
            }
            OnAfterContentDraw(page, boxes);
        }

        
        internal override void BuildStructure(PdfStructureElement parent)
        {
            if (structureElement == null)
            {
                // Creates a "Div" only when no structure element has been assigned, then attaches
                // it to the parent on every call.
                structureElement = new PdfStructureElement("Div");
            }
            parent.AppendChild(structureElement);
            for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
            {
                if (formattedContent.Paragraphs[i].StructureElement == null)
                {
                    // Paragraphs without their own element get a "P" with marked-content
                    // generation turned off. Their blocks become "Span", or "Link" when the block
                    // has an action. Blocks that already have an element keep it.
                    PdfStructureElement fp = new PdfStructureElement("P");
                    fp.GenerateMarkedContentSequence = false;
                    formattedContent.Paragraphs[i].StructureElement = fp;

                    PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[i].Blocks;
                    for (int j = 0; j < blocks.Count; j++)
                    {
                        if (blocks[j].StructureElement == null)
                        {
                            if (blocks[j].Action == null)
                            {
                                blocks[j].StructureElement = new PdfStructureElement("Span");
                            }
                            else
                            {
                                blocks[j].StructureElement = new PdfStructureElement("Link");
                            }
                        }
                        fp.AppendChild(blocks[j].StructureElement);
                    }

                    structureElement.AppendChild(fp);
                }
                else
                {
                    // A paragraph that already has an element is attached as it is, and its blocks
                    // are not visited.
                    structureElement.AppendChild(formattedContent.Paragraphs[i].StructureElement);
                }
            }
        }


        public override string ToString()
        {
            return formattedContent.ToString();
        }
        #endregion Internal Methods
    }
}
