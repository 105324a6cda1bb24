/*
 * Flow-layout block that wraps a PdfFormattedContent and lays it out, splits it between pages,
 * draws it and adds it to the structure tree. SplitSymbol fills three nested boxes: index 2 is the
 * whole region, index 1 is inside the outer margins and holds the background, index 0 is inside
 * the inner margins and holds the text. _layoutPass counts SplitSymbol calls since IncreasePackage
 * reset it; only the first pass reserves top margins. SplitSymbol's result is kept in
 * _layoutStatus, which DisconnectToolbar reads, so drawing relies on the preceding layout call. A
 * second failed layout throws instead of returning -1.
 */
using System;
using System.Linq;

using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.LogicalStructure;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.FlowDocument
{
    /// <summary>Represents text content of a Pdf flow layout.</summary>
    public class PdfFlowTextContent : PdfFlowContent
    {
        /// <summary>
        /// Failed layouts since construction or the last SaveMenu call; the second failure throws
        /// PdfInvalidFlowLayoutException.
        /// </summary>
        private int _failedLayoutCount = 0;

        /// <summary>The content to be drawn.</summary>
        protected PdfFormattedContent formattedContent;
        /// <summary>
        /// Result of the last SplitSymbol: 1 all text fits, 0 only part fits, -1 nothing fits.
        /// </summary>
        private int _layoutStatus;
        /// <summary>
        /// Number of SplitSymbol calls since the last reset. Pass 1 reserves the top margins; later
        /// passes place the text at the region's top.
        /// </summary>
        private int _layoutPass;

        /// <summary>Initializes new instance of PdfFlowTextContent class copying properties from the specified PdfFormattedContent object.</summary>
        /// <param name="formattedContent">The PdfFormattedContent object to copy properties from.</param>
        /// <exception cref="System.ArgumentNullException">If formattedContent parameter is null.</exception>
        public PdfFlowTextContent(PdfFormattedContent formattedContent)
        {
            if (formattedContent == null)
            {
                throw new ArgumentNullException(Properties.Resources.Param);
            }
            this.formattedContent = formattedContent;
            // Word-wrap state is cleared only when the wrapped content's DisposeMethod flag is
            // false.
            if (!formattedContent.DisposeMethod)
                formattedContent.ClearWordWrapState();
            _layoutPass = 0;
            _failedLayoutCount = 0;
        }

        /// <summary>Initializes new instance of the PdfFlowTextContent class.</summary>
        /// <param name="text">Text to be included into flow layout.</param>
        /// <param name="font">The PdfFont object to render text with.</param>
        /// <exception cref="System.ArgumentNullException">If <b>font</b> parameter is null.</exception>
        public PdfFlowTextContent(string text, PdfFont font)
            : this(text, font, PdfTextDirection.LeftToRight)
        {
        }

        /// <summary>Initializes new instance of the PdfFlowTextContent class.</summary>
        /// <param name="text">Text to be included into flow layout.</param>
        /// <param name="font">The PdfFont object to render text with.</param>
        /// <param name="textDirection">Text direction of the text.</param>
        /// <exception cref="System.ArgumentNullException">If <b>font</b> parameter is null.</exception>
        public PdfFlowTextContent(string text, PdfFont font, PdfTextDirection textDirection)
        {
            // A null font throws; null text becomes an empty string instead.
            if (font == null)
            {
                throw new ArgumentNullException(Properties.Resources.FileName);
            }
            if (text == null)
            {
                text = "";
            }
            this.formattedContent = new PdfFormattedContent(text, font);
            // Constructing from text leaves at least one paragraph, so index 0 is valid here.
            this.formattedContent.Paragraphs[0].TextDirection = textDirection;
            _layoutPass = 0;
            _failedLayoutCount = 0;
        }

        internal PdfFormattedContent DeleteDevice
        {
            get
            {
                return formattedContent;
            }
        }

        /// <summary>Gets height of the flow layout with regard to the specified width.</summary>
        /// <param name="width">Fixed width according to which calculation of the element height are performed.</param>
        /// <returns>The height of the flow layout element.</returns>
        public override double GetContentHeight(double width)
        {
            // Cached per width. Layout uses a huge height so all text fits, and the result is the
            // outer box. Example: outer margins 5 and 5, inner 2 and 2, text 40 tall gives box 1 =
            // 40 + 2 + 2 = 44 and box 2 = 44 + 5 + 5 = 54.
            if (widthForContentHeight != width)
            {
                widthForContentHeight = width;
                double usedHeight = 0;
                PdfVisualRectangle[] boxes = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
                // Resets the pass count so this measurement counts as a first pass and includes
                // the top margins.
                this.IncreasePackage();
                int ret = SplitSymbol(0, 0, width, 999999999, boxes, ref usedHeight);
                _layoutPass = 0;
                contentHeight = boxes[2].Height;
            }
            return contentHeight;
        }

        /// <summary>
        /// Returns [part for this area, remainder]: [this, null] when everything fits, [null, this]
        /// when nothing fits, and two new blocks sharing this structure element on a partial fit.
        /// </summary>
        internal override PdfFlowContent[] SaveMenu(double width, double height)
        {
            PdfFlowContent[] result = new PdfFlowContent[2];
            double h = 0;
            PdfVisualRectangle[] boxes = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            this.IncreasePackage();
            // Each split attempt starts with a clean failure count, so one failed attempt here
            // returns [null, this] and does not throw.
            _failedLayoutCount = 0;
            int status = SplitSymbol(0, 0, width, height, boxes, ref h);
            _layoutPass = 0;
            if (status == 1)
            {
                result[0] = this;
                result[1] = null;
            }
            else if (status == 0)
            {
                // Works on a copy so this block is unchanged; SplitByBox returns the part fitting
                // the inner box, and content2 is then used as the remainder.
                PdfFormattedContent content2 = new PdfFormattedContent(formattedContent);
                PdfFormattedContent content1 = content2.SplitByBox(boxes[0].Width, boxes[0].Height, true);

                if (content1 != null)
                {
                    if (content1.ListPage[content1.ListPage.Count - 1].ExitActivity)
                    {
                        content1.ListPage[content1.ListPage.Count - 1].CloneReference.SpacingAfter = 0;
                    }

                    result[0] = new PdfFlowTextContent(content1);
                    result[0].StructureElement = structureElement;
                    result[1] = new PdfFlowTextContent(content2);
                    result[1].StructureElement = structureElement;
                }
                else
                {
                    // SplitByBox found nothing to split off, so the whole block moves on.
                    result[0] = null;
                    result[1] = this;
                }
            }
            else
            {
                result[0] = null;
                result[1] = this;
            }
            return result;
        }

        internal override void IncreasePackage()
        {
            _layoutPass = 0;
        }

        /// <summary>
        /// Lays the text into the region at (x, y) of the given size and fills the three boxes. The
        /// text is wrapped to the width minus both outer and both inner side margins. Example:
        /// width 200, outer 10 and 10, inner 5 and 5 wraps at 170.
        /// </summary>
        internal override int SplitSymbol(double x, double y, double width, double height, PdfVisualRectangle[] boxes, ref double usedHeight)
        {
            _layoutPass++;
            usedHeight = 0;
            boxes[2].Left = x;
            boxes[2].Top = y;
            boxes[2].Width = width;
            boxes[2].Height = height;

            boxes[1].Left = x + OuterMargins.Left;
            boxes[1].Top = y + OuterMargins.Top;
            boxes[1].Width = width;
            boxes[1].Height = height;

            boxes[0].Left = x + OuterMargins.Left + this.InnerMargins.Left;
            boxes[0].Top = y + OuterMargins.Top + this.InnerMargins.Top;
            boxes[0].Width = width;
            boxes[0].Height = height;

            double leftMarginWidth = width - OuterMargins.Left - OuterMargins.Right;

            boxes[1].Width = leftMarginWidth;

            double sourceHeight = height;

            formattedContent.Wrap(leftMarginWidth - this.InnerMargins.Left - this.InnerMargins.Right);

            boxes[0].Width = leftMarginWidth - this.InnerMargins.Left - this.InnerMargins.Right;

            double height0 = sourceHeight;
            double min = 0;
            double top = 0;
            // First pass only: the outer and then the inner top margin are subtracted. If either
            // leaves no height, -1 is returned and the pass count resets.
            if (_layoutPass == 1)
            {
                sourceHeight = height - OuterMargins.Top;
                if (sourceHeight <= 0)
                {
                    _layoutPass = 0;
                    _failedLayoutCount++;
                    if (_failedLayoutCount > 1)
                        throw new MivaFen.Core.Exceptions.PdfInvalidFlowLayoutException(Properties.Resources.LibName);
                    return -1;
                }
                top = OuterMargins.Top;
                boxes[1].Height = sourceHeight;
                height0 = sourceHeight - this.InnerMargins.Top;
                if (height0 <= 0)
                {
                    _layoutPass = 0;
                    _failedLayoutCount++;
                    if (_failedLayoutCount > 1)
                        throw new MivaFen.Core.Exceptions.PdfInvalidFlowLayoutException(Properties.Resources.LibName);
                    return -1;
                }
                boxes[0].Height = height0;
                min = InnerMargins.Top;
                usedHeight = OuterMargins.Top;
            }

            double contentHeight = formattedContent.Height;

            // Fits, with a 0.001 tolerance for rounding. Box 1 adds the top and bottom inner
            // margins to the text height and box 2 the outer margins, each capped at the space it
            // was given.
            if (contentHeight <= height0 || Math.Abs(contentHeight - height0) < 0.001)
            {
                _layoutStatus = 1;
                boxes[0].Height = contentHeight;
                boxes[1].Height = contentHeight + min + this.InnerMargins.Bottom;
                if (boxes[1].Height > sourceHeight)
                    boxes[1].Height = sourceHeight;
                boxes[2].Height = boxes[1].Height + top + OuterMargins.Bottom;
                if (boxes[2].Height > height)
                    boxes[2].Height = height;
                // Bottom outer margin is counted as used only when all text fits.
                usedHeight += OuterMargins.Bottom;
            }
            else
            {
                double _contentHeight = 0;
                // A positive result means some text fits, with its height in _contentHeight. Box 1
                // then fills all remaining space, since height0 + min equals sourceHeight.
                if (formattedContent.CloneTextFile(height0, out _contentHeight) > 0)
                {
                    boxes[0].Height = _contentHeight;
                    boxes[1].Height = height0 + min;
                    _layoutStatus = 0;
                }
                else
                {
                    // Nothing fits: counts a failure, throwing on the second, and resets the pass
                    // count.
                    _layoutStatus = -1;
                    _failedLayoutCount++;
                    if (_failedLayoutCount > 1)
                        throw new MivaFen.Core.Exceptions.PdfInvalidFlowLayoutException(Properties.Resources.LibName);
                    _layoutPass = 0;
                }
            }

            // Continuation passes drop the margin offsets and start every box at y.
            if (_layoutPass > 1)
            {
                boxes[0].Top = y;
                boxes[1].Top = y;
                boxes[2].Top = y;
            }

            // usedHeight is the middle box, plus the top outer margin on pass 1 and the bottom
            // outer margin on a full fit.
            usedHeight += boxes[1].Height;
            return _layoutStatus;
        }

        /// <summary>
        /// Draws using the status and boxes from the last SplitSymbol. On a partial fit SplitByBox
        /// is called on formattedContent itself, not on a copy as in SaveMenu. With status -1
        /// nothing is drawn, but the before and after draw hooks still run.
        /// </summary>
        internal override void DisconnectToolbar(PdfGraphics graphics, double x, double y, double width, double height, PdfVisualRectangle[] boxes)
        {
            PdfPage pdfPage = graphics.DisposeMethod as PdfPage;
            this.AddNamedDestination(pdfPage, boxes[0].Top);

            this.OnBeforeContentDraw(pdfPage, boxes);
            PdfFormattedContent content2 = null;
            if (_layoutStatus == 1)
            {
                content2 = formattedContent;
            }
            else if (_layoutStatus == 0)
            {
                content2 = formattedContent.SplitByBox(boxes[0].Width, boxes[0].Height, true);
            }
            if (content2 != null)
            {
                if (Background != null)
                {
                    // The background fills the middle box and is marked as an artifact, so it
                    // stays out of the logical structure.
                    graphics.BeginArtifactMarkedContent();
                    graphics.DrawRectangle(Background, boxes[1].Left, boxes[1].Top, boxes[1].Width, boxes[1].Height);
                    graphics.EndMarkedContent();
                }
                graphics.DrawFormattedContent(content2, boxes[0].Left, boxes[0].Top);
            }
            this.OnAfterContentDraw(pdfPage, boxes);
        }

        /// <summary>
        /// Adds this block's element to the parent, creating it if needed. Each paragraph without
        /// an element gets a new one, and each of its untagged blocks gets one whose kind depends
        /// on whether the block has an Action. Paragraphs that already have an element are appended
        /// as they are, without touching their blocks.
        /// </summary>
        internal override void HideQueue(PdfStructureElement parentElement)
        {
            if (structureElement == null)
                structureElement = new PdfStructureElement(Properties.Resources.ParamName);
            parentElement.AppendChild(structureElement);

            for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
            {
                if (formattedContent.Paragraphs[i].StructureElement == null)
                {
                    PdfStructureElement parStructureElement = new PdfStructureElement(Properties.Resources.Param);
                    parStructureElement.GenerateMarkedContentSequence = false;
                    formattedContent.Paragraphs[i].StructureElement = parStructureElement;
                    PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[i].Blocks;
                    for (int j = 0; j < blocks.Count; j++)
                    {
                        if (blocks[j].StructureElement == null)
                        {
                            if (blocks[j].Action == null)
                            {
                                blocks[j].StructureElement = new PdfStructureElement(Properties.Resources.ValueError);
                            }
                            else
                            {
                                blocks[j].StructureElement = new PdfStructureElement(Properties.Resources.FileName1);
                            }
                        }
                        parStructureElement.AppendChild(blocks[j].StructureElement);
                    }
                    structureElement.AppendChild(parStructureElement);
                }
                else
                {
                    structureElement.AppendChild(formattedContent.Paragraphs[i].StructureElement);
                }
            }
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return formattedContent.ToString();
        }
    }
}
