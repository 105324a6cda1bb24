/*
 * Lays out a form XObject as one block that cannot be split. The size comes from explicit values,
 * percentages or the form's natural dimensions; the form is checked against the container,
 * aligned, and its content, inner and outer bounds are written. GetContentHeight and SplitContent
 * both run LayoutContent at the origin after ResetLayout and then zero the attempt counter, so a
 * real layout pass afterwards still counts as a first attempt. DrawContent uses those bounds to
 * add the named destination, raise the draw events, paint the background and draw the form inside
 * structure marks. BuildStructureElement links the form's element into the document tree.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument {
    /// <summary>
    /// Represents PDF flow content based on form XObject.
    /// </summary>
    public class PdfFlowFormXObjectContent : PdfFlowContent {
        private PdfFormXObject       _formXObject;

        /// <summary>
        /// Holds 1 when the last LayoutContent call placed the form and -1 when the first attempt
        /// after a reset did not fit; LayoutContent returns it.
        /// </summary>
        private int          _drawnLineCount;
        /// <summary>
        /// Counts LayoutContent calls since the last reset; only a call with count 1 can report
        /// that the form does not fit.
        /// </summary>
        private int          _lineCount;
        /// <summary>
        /// When true, _width and _height are percentages of containerWidth and containerBottom
        /// instead of absolute sizes.
        /// </summary>
        private bool         _sizeIsRelativeToAvailableSpace;
        /// <summary>
        /// 0 means not given. With both sizes at 0 the form's own size is used; with one at 0 it is
        /// derived from the other through the aspect ratio.
        /// </summary>
        private double       _width;
        private double       _height;
        private PdfGraphicAlign _horizontalAlign;
        private PdfGraphicAlign _verticalAlign;


        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        /// <param name="formXObject">Specfies a form XObject.</param>
        public PdfFlowFormXObjectContent(PdfFormXObject formXObject)
            : this(formXObject, 0, 0) {
        }

        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        /// <param name="formXObject">Specifies form XObject.</param>
        /// <param name="width">Specifies width of the XObject.</param>
        /// <param name="height">Specifies heigth of the XObject.</param>
        public PdfFlowFormXObjectContent(PdfFormXObject formXObject, double width, double height) {
            if (formXObject == null) {
                throw new ArgumentNullException("formXObject");
            }

            this._formXObject = formXObject;

            this._width = width;
            this._height = height;

            this._lineCount = 0;
            this._sizeIsRelativeToAvailableSpace = false;

            this._horizontalAlign = PdfGraphicAlign.Near;
            // Both alignments default to Near, which places the form at the top left inside its
            // margins.
            this._verticalAlign = PdfGraphicAlign.Near;
        }

        /// <summary>
        /// Gets or sets whether the size (width and height) are relative (in percents) to the available space.
        /// </summary>
        public bool SizeIsRelativeToAvailableSpace {
            get {
                return this._sizeIsRelativeToAvailableSpace;
            }

            set {
                this._sizeIsRelativeToAvailableSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets XObject width. If the value is set to 0 original form XObject width will be considered.
        /// </summary>
        public double FormXObjectWidth {
            get {
                return this._width;
            }
            set {
                // Negative sizes are rejected; 0 is allowed and means derive the width or use the
                // form's own width.
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value");
                }

                this._width = value;
            }
        }

        /// <summary>
        /// Gets or sets XObject height. If the value is set to 0 original form XObject height will be considered.
        /// </summary>
        public double FormXObjectHeight {
            get {
                return this._height;
            }
            set {
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("value");
                }

                this._height = value;
            }
        }

        /// <summary>
        /// Gets or sets horizontal alignment.
        /// </summary>
        public PdfGraphicAlign HorizontalAlign {
            get {
                return this._horizontalAlign;
            }
            set {
                this._horizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets vertical alignment.
        /// </summary>
        public PdfGraphicAlign VerticalAlign {
            get {
                return this._verticalAlign;
            }
            set {
                this._verticalAlign = value;
            }
        }

        /// <summary>
        /// Gets height of the flow content.
        /// </summary>
        /// <param name="width">The available width of the content.</param>
        /// <returns>The height of the flow content.</returns>
        public override double GetContentHeight(double width) {
            // Cached by width: the layout runs again only when the width differs from the last one
            // measured.
            if (widthForContentHeight != width) {
                widthForContentHeight = width;
                double nextLineTop = 0;
                PdfVisualRectangle[] contentBounds = new PdfVisualRectangle[3]{new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle()};

                this.ResetLayout();

                // A very large bottom keeps the vertical fit check from rejecting the form, so the
                // measured height reflects its full size.
                this.LayoutContent(0, 0, width, 999999999, contentBounds, ref nextLineTop);

                // Zeroed so the next layout pass is again treated as a first attempt.
                this._lineCount = 0;
                // This is the height of the outer bounds. Example: a form 150 high with inner
                // margins of 5 and outer margins of 10 gives 150 + 10 + 20 = 180.
                this.contentHeight = contentBounds[2].Height;
            }

            return this.contentHeight;
        }

        /// <summary>
        /// The form cannot be cut, so the result is all or nothing. When it fits, element 0 is this
        /// content and element 1 is null; otherwise element 0 is null and the whole content moves
        /// to element 1.
        /// </summary>
        internal override PdfFlowContent[] SplitContent(double containerWidth, double containerBottom) {
            PdfFlowContent[] brokenFlowContent = new PdfFlowContent[2];
            double nextLineTop = 0;
            PdfVisualRectangle[] contentBounds = new PdfVisualRectangle[3]{new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle()};

            this.ResetLayout();

            // Layout runs at the origin, so containerBottom acts as the height available to the
            // block.
            int layoutResult = this.LayoutContent(0, 0, containerWidth, containerBottom, contentBounds, ref nextLineTop);

            this._lineCount = 0;
            if (layoutResult == 1) {
                brokenFlowContent[0] = this;
                brokenFlowContent[1] = null;
            }
            else {
                brokenFlowContent[0] = null;
                brokenFlowContent[1] = this;
            }

            return brokenFlowContent;
        }

        internal override void ResetLayout() {
            this._lineCount = 0;
        }

        internal override int LayoutContent(double currentX, double currentY, double containerWidth, double containerBottom, PdfVisualRectangle[] outputList,
                                                  ref double nextTop) {
            PdfPoint formTopLeft = new PdfPoint();
            PdfSize formSize = new PdfSize();

            PdfPoint outerTopLeft = new PdfPoint();
            PdfSize outerSize = new PdfSize();

            // nextTop stays 0 when the form does not fit.
            nextTop = 0;
            this._lineCount++;

            // Width-to-height ratio used to derive a missing dimension. Example: a 400 by 300 form
            // gives 1.333, so a width of 200 with height 0 yields 200 / 1.333 = 150.
            double aspectRatio = this._formXObject.Width * 1.0 / this._formXObject.Height;

            if (this._width == 0 && this._height == 0) {
                formSize.Width = this._formXObject.Width;
                formSize.Height = this._formXObject.Height;
            }
            else {
                // Percentage example: containerWidth 500 with _width 50 gives 250; the height
                // percentage applies to containerBottom.
                if (this._sizeIsRelativeToAvailableSpace) {
                    formSize.Width = containerWidth * this._width / 100.0;
                    formSize.Height = containerBottom * this._height / 100.0;
                }
                else {
                    formSize.Width = this._width;
                    formSize.Height = this._height;
                }

                // Only one of the two sizes can be 0 here, since the case where both are 0 was
                // handled above.
                if (this._height == 0) {
                    formSize.Height = formSize.Width / aspectRatio;
                }
                else if (this._width == 0) {
                    formSize.Width = formSize.Height * aspectRatio;
                }
            }

            // Assume the form fits. The checks below can turn this to -1, but only on the first
            // call after a reset, so later calls place the form even when it overflows.
            this._drawnLineCount = 1;

            // The horizontal check adds all four horizontal margins. The vertical check runs only
            // when the width fits, and it adds only the inner and outer top margins to the form
            // height.
            if (formSize.Width + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right > containerWidth) {
                if (this._lineCount == 1) {
                    this._drawnLineCount = -1;
                }
            }
            else if (formSize.Height + this.InnerMargins.Top + this.OuterMargins.Top > containerBottom) {
                if (this._lineCount == 1) {
                    this._drawnLineCount = -1;
                }
            }

            // When the form was rejected, the positions and outer size keep their freshly
            // constructed values, yet the three bounds below are still written from them.
            if (this._drawnLineCount == 1) {
                outerSize.Width = formSize.Width + this.InnerMargins.Left + this.InnerMargins.Right;
                outerSize.Height = formSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom;

                switch (_horizontalAlign) {
                    case PdfGraphicAlign.Near: {
                            formTopLeft.X = this.OuterMargins.Left + this.InnerMargins.Left;
                            break;
                        }
                    case PdfGraphicAlign.Center: {
                            // Centered across the full container width, then clamped so it never
                            // starts left of the combined left margins. Example: a container of
                            // 500 and a form of 200 give 150.
                            formTopLeft.X = ((containerWidth - formSize.Width) / 2);
                            if (formTopLeft.X < this.InnerMargins.Left + this.OuterMargins.Left) {
                                formTopLeft.X = this.InnerMargins.Left + this.OuterMargins.Left;
                            }

                            break;
                        }
                    case PdfGraphicAlign.Far: {
                            // Places the form's right edge inside the inner and outer right
                            // margins.
                            formTopLeft.X = containerWidth - formSize.Width - this.InnerMargins.Right - this.OuterMargins.Right;
                            break;
                        }
                }

                switch (_verticalAlign) {
                    case PdfGraphicAlign.Near: {
                            formTopLeft.Y = this.OuterMargins.Top + this.InnerMargins.Top;
                            // Near alignment uses only the block's own height, including all
                            // vertical margins, so the next content starts right below it.
                            nextTop = formSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + this.OuterMargins.Top + this.OuterMargins.Bottom;
                            break;
                        }
                    case PdfGraphicAlign.Center: {
                            formTopLeft.Y = ((containerBottom - formSize.Height) / 2);
                            if (formTopLeft.Y < this.InnerMargins.Top + this.OuterMargins.Top) {
                                formTopLeft.Y = this.InnerMargins.Top + this.OuterMargins.Top;
                            }

                            // Center and Far alignment claim the whole space down to
                            // containerBottom.
                            nextTop = containerBottom;
                            break;
                        }
                    case PdfGraphicAlign.Far: {
                            // Far alignment puts the form's bottom inside the inner and outer
                            // bottom margins.
                            formTopLeft.Y = containerBottom - formSize.Height - this.InnerMargins.Bottom - this.OuterMargins.Bottom;
                            nextTop = containerBottom;
                            break;
                        }
                }

                // The inner bounds start at the form position minus the inner margins.
                outerTopLeft.X = formTopLeft.X - this.InnerMargins.Left;
                outerTopLeft.Y = formTopLeft.Y - this.InnerMargins.Top;
            }

            // Index 0 is the form box, index 1 adds the inner margins and index 2 also adds the
            // outer margins. All three are shifted by currentX and currentY from local to
            // container coordinates.
            outputList[0].Left = currentX + formTopLeft.X;
            outputList[0].Top = currentY + formTopLeft.Y;
            outputList[0].Width = formSize.Width;
            outputList[0].Height = formSize.Height;

            outputList[1].Left = currentX + outerTopLeft.X;
            outputList[1].Top = currentY + outerTopLeft.Y;
            outputList[1].Width = outerSize.Width;
            outputList[1].Height = outerSize.Height;

            outputList[2].Left = currentX + outerTopLeft.X - this.OuterMargins.Left;
            outputList[2].Top = currentY + outerTopLeft.Y - this.OuterMargins.Top;
            outputList[2].Width = outerSize.Width + this.OuterMargins.Left + this.OuterMargins.Right;
            outputList[2].Height = outerSize.Height + this.OuterMargins.Top + this.OuterMargins.Bottom;

            return this._drawnLineCount;
        }

        internal override void DrawContent(PdfGraphics graphics, double currentX, double currentY, double containerWidth, double containerHeight, PdfVisualRectangle[] contentBounds) {
            // The page comes from the graphics' RebuildToolbar; the destination, the events and
            // the structure mapping all use it.
            PdfPage currentPage = graphics.RebuildToolbar as PdfPage;

            // The named destination points at the top of the form box.
            AddNamedDestination(currentPage, contentBounds[0].Top);
            OnBeforeContentDraw(currentPage, contentBounds);
            // The background fills index 1, the form plus its inner margins. It is wrapped in
            // artifact marked content so it stays out of the logical structure.
            if (Background != null) {
                graphics.BeginArtifactMarkedContent();
                graphics.DrawRectangle(Background, contentBounds[1].Left, contentBounds[1].Top, contentBounds[1].Width, contentBounds[1].Height);
                graphics.EndMarkedContent();
            }
            if (this.structureElement != null) {
                // Begin and end are guarded by the same flag, so they always pair around the form
                // drawing.
                if (this.structureElement.GenerateMarkedContentSequence) {
                    graphics.BeginStructureElement(structureElement);
                }
                // When the element's Children is an object reference, the form XObject is mapped
                // to the structure element in the document's structure tree, and the reference is
                // bound to this page.
                MivaFen.LogicalStructure.PdfObjectReference objectReference = structureElement.Children as MivaFen.LogicalStructure.PdfObjectReference;
                if (objectReference != null) {
                    (graphics.RebuildToolbar as PdfPage).Document.StructureTree.MapObjectReference(this._formXObject, this.structureElement);
                    objectReference.Page = graphics.RebuildToolbar as PdfPage;
                }
            }
            // Draws the form scaled into the box computed by LayoutContent.
            graphics.DrawFormXObject(this._formXObject, contentBounds[0].Left, contentBounds[0].Top, contentBounds[0].Width, contentBounds[0].Height);
            if (this.structureElement != null) {
                if (this.structureElement.GenerateMarkedContentSequence) {
                    graphics.EndStructureElement();
                }
            }
            OnAfterContentDraw((graphics as PdfPageGraphics).RebuildToolbar as PdfPage, contentBounds);
        }

        /// <summary>
        /// Picks the structure element: the one already set, else the form's own, else a new Figure
        /// element. If the chosen element is not the form's own and the form has one, the form's
        /// element becomes its child. The result is appended to parentStructureElement, which must
        /// not be null.
        /// </summary>
        internal override void BuildStructureElement(MivaFen.LogicalStructure.PdfStructureElement parentStructureElement) {
            if (this.structureElement == null) {
                this.structureElement = this._formXObject.StructureElement;
            }
            if (this.structureElement == null) {
                this.structureElement = new MivaFen.LogicalStructure.PdfStructureElement("Figure");
            }
            // Compared as object references, so only the very same instance counts as equal.
            if ((object)this.structureElement != (object)this._formXObject.StructureElement) {
                if (this._formXObject.StructureElement != null) {
                    this.structureElement.AppendChild(this._formXObject.StructureElement);
                }
            }
            parentStructureElement.AppendChild(this.structureElement);
        }
    }
}
