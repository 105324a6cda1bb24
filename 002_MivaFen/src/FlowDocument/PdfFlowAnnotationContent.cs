/*
 * Lays out a PDF annotation as a block in flowing content and, when drawn, attaches it to the page
 * at the computed position. LayoutContent does the work: it sizes the annotation from its own
 * rectangle or from the set width and height, checks that size against the available space, places
 * it by the alignment settings and fills three nested rectangles. GetContentHeight and
 * SplitContent reset the pass counter, run one layout and reset it again, so each of them sees a
 * first-pass result. The content is never cut: SplitContent either keeps it whole or moves it
 * whole. DrawContent uses the rectangles from a layout, and BuildStructureElement must run before
 * it for the annotation to be linked into the logical structure.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents PDF flow annotation content.
	/// </summary>
	public class PdfFlowAnnotationContent : PdfFlowContent
	{
		#region Fields

		private PdfAnnotation annotation;
		/// <summary>
		/// Result of the latest LayoutContent call: 1 when the annotation is placed, -1 when it did
		/// not fit on a first pass.
		/// </summary>
		private int layoutResult;
		/// <summary>
		/// Incremented on each LayoutContent call and cleared by ResetLayoutState; only a value of
		/// 1 lets LayoutContent report -1.
		/// </summary>
		private int layoutPassCount;
		private bool sizeIsRelativeToAvailableSpace;
		/// <summary>
		/// Zero means the dimension is taken from the annotation's own rectangle (see
		/// LayoutContent); with sizeIsRelativeToAvailableSpace a non-zero value is a percentage,
		/// otherwise PDF points.
		/// </summary>
		private double annotationWidth;
		private double annotationHeight;
		private PdfGraphicAlign horizonalAlign;
		private PdfGraphicAlign verticalAlign;

		#endregion //Fields

		#region Public Constructors

		/// <summary>
		/// Creates a new instance of PdfFlowAnnotationContent class.
		/// </summary>
		/// <param name="annotation"><see cref="PdfAnnotation"/> represend a PDF annotation.</param>
		public PdfFlowAnnotationContent(PdfAnnotation annotation)
			: this(annotation, 0, 0)
		{
		}

		/// <summary>
		/// Creates a new instance of PdfFlowAnnotationContent class.
		/// </summary>
		/// <param name="annotation">><see cref="PdfAnnotation"/> represend a PDF annotation.</param>
		/// <param name="width">PDF annotation width (see Remarks).</param>
		/// <param name="height">PDF annotation height (see Remarks).</param>
		public PdfFlowAnnotationContent(PdfAnnotation annotation, double width, double height)
		{
			if (annotation == null)
			{
				throw new ArgumentNullException("image");
			}

			this.annotation = annotation;
			this.annotationWidth = width;
			this.annotationHeight = height;
			this.layoutPassCount = 0;
			this.sizeIsRelativeToAvailableSpace = false;
			this.horizonalAlign = PdfGraphicAlign.Near;
			this.verticalAlign = PdfGraphicAlign.Near;
		}

		#endregion //Pubic Constructors

		#region Public Poperties

		/// <summary>
		/// Gets or sets whether the PDF annotation size is relative to available space.
		/// True - annotation width/height properties are specified as percentage (relative to available space), False - specified in PDF points.
		/// </summary>
		public bool SizeIsRelativeToAvailableSpace
		{
			get { return this.sizeIsRelativeToAvailableSpace; }
			set { this.sizeIsRelativeToAvailableSpace = value; }
		}


		/// <summary>
		/// Gets or sets the PDF annotation width.
		/// NOTE: If set to 0 actual annotation size will be used.
		/// </summary>
		public double AnnotationWidth
		{
			get { return this.annotationWidth; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("AnnotationWidth");
				}
				this.annotationWidth = value;
			}
		}


		/// <summary>
		/// Gets or sets the PDF annotation height.
		/// NOTE: If set to 0 actual annotation size will be used.
		/// </summary>
		public double AnnotationHeight
		{
			get { return this.annotationHeight; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("AnnotationHeight");
				}
				this.annotationHeight = value;
			}
		}


		/// <summary>
		/// Gets or sets the horizontal PDF annotation align.
		/// </summary>
		public PdfGraphicAlign HorizontalAlign
		{
			get { return this.horizonalAlign; }
			set { this.horizonalAlign = value; }
		}


		/// <summary>
		/// Gets or sets the vertical PDF annotation align.
		/// </summary>
		public PdfGraphicAlign VerticalAlign
		{
			get { return this.verticalAlign; }
			set { this.verticalAlign = value; }
		}

		#endregion //Public Properties

		#region Public Methods

		/// <summary>
		/// Gets the required vertical space for the content.
		/// Calculation is based on the specified width.
		/// </summary>
		/// <param name="width">The width of the space available.</param>
		/// <returns>The calculated required vertical size for the content.</returns>
		public override double GetContentHeight(double width)
		{
			// The height is cached per width in base-class fields, so a repeated call with the
			// same width skips layout.
			if (this.widthForContentHeight != width)
			{
				this.widthForContentHeight = width;

				double vSplit = 0d;

				PdfVisualRectangle[] bounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

				ResetLayoutState();
				// A very large maximum height leaves the width check as the only one that can
				// fail. If the width does not fit, the result is -1, the true size stays zero and
				// the height below comes from the outer top and bottom margins alone.
				int fit = this.LayoutContent(0, 0, width, 999999999d, bounds, ref vSplit);
				this.layoutPassCount = 0;
				// bounds[2] is the outer box, the annotation plus inner and outer margins, which
				// is the space the content takes in the flow.
				this.contentHeight = bounds[2].Height;
			}

			return this.contentHeight;
		}

		#endregion //Public Methods

		#region Internal Methods

		/// <summary>
		/// Returns a two-slot array: the content whole in slot 0 when it fits in the given space,
		/// or whole in slot 1 to be placed elsewhere; the other slot is null.
		/// </summary>
		internal override PdfFlowContent[] SplitContent(double maximumWidth, double maximumHeight)
		{
			PdfFlowContent[] ret = new PdfFlowContent[2];

			double vSplit = 0d;

			PdfVisualRectangle[] bounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

			ResetLayoutState();
			// The reset before and after makes this call a first pass, so a size that does not fit
			// yields -1 and the content moves to slot 1.
			int fit = this.LayoutContent(0, 0, maximumWidth, maximumHeight, bounds, ref vSplit);
			this.layoutPassCount = 0;
			if (fit == 1)
			{
				ret[0] = this;
				ret[1] = null;
			}
			else
			{
				ret[0] = null;
				ret[1] = this;
			}

			return ret;
		}


		internal override void ResetLayoutState()
		{
			this.layoutPassCount = 0;
		}


		internal override int LayoutContent(double originx, double originy, double maximumWidth, double maximumHeight, PdfVisualRectangle[] bounds, ref double vSplit)
		{
			PdfPoint physicalLocation = new PdfPoint();
			PdfSize physicalSize = new PdfSize();

			PdfPoint trueLocation = new PdfPoint();  //calculate the exact content dimensions.
			PdfSize trueSize = new PdfSize();

			vSplit = 0d;

			// layoutPassCount counts the layout attempts since the last reset. Only the first attempt
			// marks content that does not fit with -1.
			this.layoutPassCount++;

			double availableImageWidth = this.annotation.VisualRectangle.Width;
			double availableImageHeight = this.annotation.VisualRectangle.Height;
			// Width-to-height ratio of the annotation's own rectangle, used to derive a dimension
			// left at zero; for a 200 by 100 rectangle it is 2.
			double imageRatio = availableImageWidth / availableImageHeight;

			// Both zero: the annotation keeps the size of its own rectangle.
			if ((this.annotationWidth == 0) && (this.annotationHeight == 0))
			{
				physicalSize.Width = availableImageWidth;
				physicalSize.Height = availableImageHeight;
			}
			else
			{
				if (this.sizeIsRelativeToAvailableSpace)
				{
					// Percent of the available space; for example a width of 50 with maximumWidth
					// 400 gives 200 points.
					physicalSize.Width = (maximumWidth * this.annotationWidth / 100);
					physicalSize.Height = (maximumHeight * this.annotationHeight / 100);
				}
				else
				{
					physicalSize.Width = this.annotationWidth;
					physicalSize.Height = this.annotationHeight;
				}

				// With annotationHeight zero the height follows from the width and the ratio:
				// continuing the example, 200 / 2 gives 100. A zero width is derived from the
				// height the same way.
				if (this.annotationHeight == 0)
				{
					physicalSize.Height = (physicalSize.Width / imageRatio);
				}
				else if (this.annotationWidth == 0)
				{
					physicalSize.Width = (physicalSize.Height * imageRatio);
				}
			}

			this.layoutResult = 1;
			// The width test counts inner and outer margins on both sides, while the height test
			// below counts only the top margins; the height test runs only when the width fits.
			if ((physicalSize.Width + this.InnerMargins.Left + this.InnerMargins.Right + this.OuterMargins.Left + this.OuterMargins.Right) > maximumWidth)
			{
				// On later passes the result stays 1, so content laid out again without a reset is
				// placed even when it is too large.
				if (this.layoutPassCount == 1)
				{
					this.layoutResult = -1;
				}
			}
			else if ((physicalSize.Height + this.InnerMargins.Top + this.OuterMargins.Top) > maximumHeight)
			{
				if (this.layoutPassCount == 1)
				{
					this.layoutResult = -1;
				}
			}

			// After a failed first pass the location and true size stay zero, so bounds[0] sits at
			// the origin with the computed size and bounds[1] and bounds[2] carry only margins.
			if (this.layoutResult == 1)
			{
				trueSize.Width = physicalSize.Width + this.InnerMargins.Left + this.InnerMargins.Right;
				trueSize.Height = physicalSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom;

				switch (this.horizonalAlign)
				{
					case PdfGraphicAlign.Near:
						physicalLocation.X = this.OuterMargins.Left + this.InnerMargins.Left;
						break;

					case PdfGraphicAlign.Center:
						// Centering uses the margins only as a lower bound: with maximumWidth 300
						// and a width of 200, X is 50, raised to the left margins if they are
						// larger.
						physicalLocation.X = (maximumWidth - physicalSize.Width) / 2;
						if ((physicalLocation.X) < (this.InnerMargins.Left + this.OuterMargins.Left))
						{
							physicalLocation.X = (this.InnerMargins.Left + this.OuterMargins.Left);
						}
						break;

					case PdfGraphicAlign.Far:
						// Far alignment puts the right edge of the annotation inside the right
						// inner and outer margins.
						physicalLocation.X = (maximumWidth - physicalSize.Width - this.InnerMargins.Right - this.OuterMargins.Right);
						break;
				}

				switch (this.verticalAlign)
				{
					case PdfGraphicAlign.Near:
						physicalLocation.Y = this.OuterMargins.Top + this.InnerMargins.Top;
						// vSplit is the vertical extent taken up: for Near alignment the
						// annotation and its four vertical margins, for Center and Far the whole
						// maximumHeight.
						vSplit = physicalSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + this.OuterMargins.Top + this.OuterMargins.Bottom;
						break;

					case PdfGraphicAlign.Center:
						physicalLocation.Y = (maximumHeight - physicalSize.Height) / 2;
						if ((physicalLocation.Y) < (this.InnerMargins.Top + this.OuterMargins.Top))
						{
							physicalLocation.Y = (this.InnerMargins.Top + this.OuterMargins.Top);
						}
						vSplit = maximumHeight;
						break;

					case PdfGraphicAlign.Far:
						physicalLocation.Y = (maximumHeight - physicalSize.Height - this.InnerMargins.Bottom - this.OuterMargins.Bottom);
						vSplit = maximumHeight;
						break;
				}

				// The true box starts at the inner-margin edge, so it is the physical location
				// moved back by the inner left and top margins.
				trueLocation.X = physicalLocation.X - this.InnerMargins.Left;
				trueLocation.Y = physicalLocation.Y - this.InnerMargins.Top;
			}

			// bounds[0] is the annotation itself, bounds[1] adds the inner margins and bounds[2]
			// adds the outer margins too; all are offset by the origin.
			bounds[0].Left = originx + physicalLocation.X;
			bounds[0].Top = originy + physicalLocation.Y;
			bounds[0].Width = physicalSize.Width;
			bounds[0].Height = physicalSize.Height;

			bounds[1].Left = originx + trueLocation.X;
			bounds[1].Top = originy + trueLocation.Y;
			bounds[1].Width = trueSize.Width;
			bounds[1].Height = trueSize.Height;

			bounds[2].Left = originx + trueLocation.X - this.OuterMargins.Left;
			bounds[2].Top = originy + trueLocation.Y - this.OuterMargins.Top;
			bounds[2].Width = trueSize.Width + this.OuterMargins.Left + this.OuterMargins.Right;
			bounds[2].Height = trueSize.Height + this.OuterMargins.Top + this.OuterMargins.Bottom;

			return this.layoutResult;
		}


		internal override void DrawContent(PdfGraphics graphics, double originx, double originy, double maximumWidth, double maximumHeight, PdfVisualRectangle[] bounds)
		{
			this.OnBeforeContentDraw((graphics as PdfPageGraphics).Container as PdfPage, bounds);

			if (this.Background != null)
			{
				graphics.BeginArtifactMarkedContent();
				// The background fills bounds[1], the box including inner margins, and is marked
				// as an artifact so it stays out of the logical structure.
				graphics.DrawRectangle(this.Background, bounds[1].Left, bounds[1].Top, bounds[1].Width, bounds[1].Height);
				graphics.EndMarkedContent();
			}

			// Only a page container receives the annotation; on any other container nothing is
			// added or positioned.
			PdfPage page = graphics.Container as PdfPage;
			if (page != null)
			{
				page.Annotations.Add(this.annotation);
				// Text and file-attachment annotations are positioned by their top-left point from
				// bounds[0]; every other kind takes bounds[0] as its full rectangle.
				if (this.annotation is PdfTextAnnotation)
				{
					(this.annotation as PdfTextAnnotation).Location = new PdfPoint(bounds[0].Left, bounds[0].Top);
				}
				else if (this.annotation is PdfFileAttachmentAnnotation)
				{
					(this.annotation as PdfFileAttachmentAnnotation).Location = new PdfPoint(bounds[0].Left, bounds[0].Top);
				}
				else
				{
					this.annotation.VisualRectangle = bounds[0];
				}

				if (this.structureElement != null)
				{
					// The structure element gets an object reference to the annotation's
					// dictionary on this page, tying the tagged element to the annotation.
					PdfObjectReference structObjectRef = new PdfObjectReference();
					structObjectRef.Page = page;
					structObjectRef.Stream = this.annotation.CosDictionary as PdfCosDictionaryContainer;
					this.structureElement.AppendChild(structObjectRef);
				}
			}

			this.OnAfterContentDraw((graphics as PdfPageGraphics).Container as PdfPage, bounds);
		}


		internal override void BuildStructureElement(PdfStructureElement root)
		{
			// The element is created once and reused, but it is appended to the given root on
			// every call.
			if (this.structureElement == null)
			{
				this.structureElement = new PdfStructureElement("Annot");
			}
			root.AppendChild(this.structureElement);
		}

		#endregion //Internal Methods
	}
}
