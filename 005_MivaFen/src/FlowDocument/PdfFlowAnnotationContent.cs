using System;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Представляет содержимое аннотации PDF документа, которое можно добавить в документ PdfFlowDocument.
	/// </summary>
	public class PdfFlowAnnotationContent : PdfFlowContent
	{
		private PdfAnnotation _annotation;

		/// <summary>
		/// -1 - content too large for available space.
		/// 1 - content fits to available space.
		/// </summary>
		int _draw = 0;
		/// <summary>
		/// Counts DrawElement calls since the last layout reset; the "doesn't fit" result is only
		/// given on the first try.
		/// </summary>
		int _drawedElementsCounter = 0;

		private bool _sizeRelativeToAvailableSpace = false;
		private double _width;
		private double _height;

		private PdfGraphicAlign _hAlign;
		private PdfGraphicAlign _vAlign;

		/// <summary>
		/// Инициализирует новый экземпляр класса PdfFlowAnnotationContent.
		/// </summary>
		/// <param name="annotation">Объект PdfAnnotation для вывода.</param>
		public PdfFlowAnnotationContent(PdfAnnotation annotation)
			:this(annotation, 0, 0)
		{ 
		
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса PdfFlowAnnotationContent с указанными шириной и высотой аннотации PDF документа.
		/// </summary>
		/// <param name="annotation">Объект PdfAnnotation для вывода.</param>
		/// <param name="width">Ширина аннотации PDF документа. Если в свойства width и height указать значение 0, аннотация будет иметь нативные размеры по ширине и высоте.</param>
		/// <param name="height">Высота аннотации PDF документа. Если ширина и высота равны 0, аннотация будет иметь нативные размеры по ширине и высоте.</param>
		public PdfFlowAnnotationContent(PdfAnnotation annotation, double width, double height)
		{
			if (annotation == null)
			{
				throw new ArgumentNullException("annotation");
			}

			this._annotation = annotation;
			this._width = width;
			this._height = height;
			_drawedElementsCounter = 0;
			_sizeRelativeToAvailableSpace = false;
			_hAlign = PdfGraphicAlign.Near;
			_vAlign = PdfGraphicAlign.Near;
		}

		#region properties
		/// <summary>
		/// Возвращает или задает значение, указывающее, равны ли ширина и высота аннотации PDF документа пустому пространству на странице PDF документа.
		/// </summary>
		public bool SizeIsRelativeToAvailableSpace
		{
			get
			{
				return _sizeRelativeToAvailableSpace;
			}
			set
			{
				_sizeRelativeToAvailableSpace = value;
			}
		}

		/// <summary>
		/// Возвращает или задаает ширину аннотации PDF документа.
		/// Если ширина равна 0, аннотация будет иметь нативные размеры по ширине.
		/// </summary>
		public double AnnotationWidth
		{
			get
			{
				return _width;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				_width = value;
			}
		}

		/// <summary>
		/// Возвращает или задает высоту аннотации PDF документа.
		/// Если высота равна 0, аннотация будет иметь нативные размеры по высоте.
		/// </summary>
		public double AnnotationHeight
		{
			get
			{
				return _height;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				_height = value;
			}
		}

		/// <summary>
		/// Возвращает или задает горизонтальное выравнивание аннотации в пустом пространстве на странице.
		/// </summary>
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return _hAlign;
			}
			set
			{
				_hAlign = value;
			}
		}

		/// <summary>
		/// Возвращает или задает вертикальное выравнивание аннотации в пустом пространстве на странице.
		/// </summary>
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return _vAlign;
			}
			set
			{
				_vAlign = value;
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Возвращает высоту аннотации при данной ширине, учитыхая отступы.
		/// </summary>
		/// <param name="width">Ширина.</param>
		/// <returns>Высота.</returns>
		public override double GetContentHeight(double width)
		{
			// Result is cached by width, so a repeat call with the same width skips layout.
			if (widthForContentHeight != width)
			{
				widthForContentHeight = width;

				double fillCanvas = 0;
				PdfVisualRectangle[] box = new PdfVisualRectangle[]
				{
					new PdfVisualRectangle(), 
					new PdfVisualRectangle(), 
					new PdfVisualRectangle()
				};

				OnBeforeContentLayout();
				// Near-unlimited height, so the measurement never fails on height.
				DrawElement(0, 0, width, 999999999, box, ref fillCanvas);
				// Reset so the measuring pass does not count as a draw attempt.
				_drawedElementsCounter = 0;

				contentHeight = box[2].Height; // total size of annotation with outer indents
			}

			return contentHeight;
		}
		#endregion

		#region internal stuff
		internal override PdfFlowContent[] JoinQueue(double width, double height)
		{
			PdfFlowContent[] result = new PdfFlowContent[2];

			double contentHeight = 0;
			PdfVisualRectangle[] contentRectangles = new PdfVisualRectangle[]
			{
				new PdfVisualRectangle(), 
				new PdfVisualRectangle(), 
				new PdfVisualRectangle()
			};

			OnBeforeContentLayout();
			int resultCode = DrawElement(0, 0, width, height, contentRectangles, ref contentHeight);
			_drawedElementsCounter = 0;

			// Return code 1 places the content on this page; any other code pushes the whole
			// annotation to the next slot, since an annotation is never split.
			if (resultCode == 1)
			{ 
				result[0] = this;
				result[1] = null;
			}
			else
			{
				result[0] = null;
				result[1] = this;
			}

			return result;
		}

		internal override void OnBeforeContentLayout()
		{
			_drawedElementsCounter = 0;
		}

		internal override int DrawElement(double drawX, double drawY, double remainderWidth, double remainderHeight,
			PdfVisualRectangle[] contentRectangles, ref double forCurrentY)
		{
			PdfPoint location = new PdfPoint();
			PdfSize size = new PdfSize();

			PdfPoint resultLocation = new PdfPoint();
			PdfSize resultSize = new PdfSize();

			forCurrentY = 0;

			_drawedElementsCounter++;

			double width = _annotation.VisualRectangle.Width;
			double height = _annotation.VisualRectangle.Height;

			// Aspect ratio of the annotation's own size; a zero native height makes this infinite
			// or NaN.
			double ratio = width * 1.0 / height;
			// Both 0 means native size. When SizeIsRelativeToAvailableSpace is set, width and
			// height are percentages of the remaining space: 50 on 400 gives 200.
			if (this._width == 0 && this._height == 0)
			{
				size.Width = width;
				size.Height = height;
			}
			else
			{
				if (_sizeRelativeToAvailableSpace)
				{
					size.Width = remainderWidth * this._width / 100;
					size.Height = remainderHeight * this._height / 100;
				}
				else
				{
					size.Width = this._width;
					size.Height = this._height;
				}

				// One dimension at 0 is filled from the ratio; a 200x100 annotation given width
				// 100 becomes 100x50.
				if (this._height == 0)
				{
					size.Height = size.Width / ratio;
				}
				else if (this._width == 0)
				{
					size.Width = size.Height * ratio;
				}
			}

			_draw = 1;

			// Only the first attempt reports -1; later attempts are still drawn even when they
			// overflow. The height check leaves out the bottom margins, and it is skipped entirely
			// once the width check has failed.
			if (size.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right > remainderWidth) //Check if width is not fit for page width
			{
				if (_drawedElementsCounter == 1)
				{
					_draw = -1;
				}
			}
			else if (size.Height + InnerMargins.Top + OuterMargins.Top > remainderHeight)  //Check if height is not fit for page width
			{
				if (_drawedElementsCounter == 1)
				{
					_draw = -1;
				}
			}

			if (_draw == 1)
			{
				resultSize.Width = size.Width + InnerMargins.Left + InnerMargins.Right;
				resultSize.Height = size.Height + InnerMargins.Top + InnerMargins.Bottom;

				switch (_hAlign)
				{
					case PdfGraphicAlign.Near:
						location.X = OuterMargins.Left + InnerMargins.Left;
						break;
					case PdfGraphicAlign.Center:
						// Center does not subtract the margins; it is only clamped so it never
						// starts inside the left margins.
						location.X = (remainderWidth - size.Width) / 2;
						if (location.X < InnerMargins.Left + OuterMargins.Left)
						{
							location.X = InnerMargins.Left + OuterMargins.Left;
						}
						break;
					case PdfGraphicAlign.Far:
						location.X = remainderWidth - size.Width - InnerMargins.Right - OuterMargins.Right;
						break;
				}

				switch (_vAlign)
				{
					case PdfGraphicAlign.Near:
						location.Y = OuterMargins.Top + InnerMargins.Top;
						// Near advances by the full box height, while Center and Far use up all
						// the remaining height.
						forCurrentY = size.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
						break;
					case PdfGraphicAlign.Center:
						location.Y = (remainderHeight - size.Height) / 2;
						if (location.Y < InnerMargins.Top + OuterMargins.Top)
						{
							location.Y = InnerMargins.Top + OuterMargins.Top;
						}
						forCurrentY = remainderHeight;
						break;
					case PdfGraphicAlign.Far:
						location.Y = remainderHeight - size.Height - InnerMargins.Bottom - OuterMargins.Bottom;
						forCurrentY = remainderHeight;
						break;
				}

				resultLocation.X = location.X - InnerMargins.Left;
				resultLocation.Y = location.Y - InnerMargins.Top;
			}

			// The three rectangles are the annotation area, then that area plus inner margins,
			// then that plus outer margins. When the content does not fit they keep zero location
			// and size.
			contentRectangles[0].Left = drawX + location.X;
			contentRectangles[0].Top = drawY + location.Y;
			contentRectangles[0].Width = size.Width;
			contentRectangles[0].Height = size.Height;

			contentRectangles[1].Left = drawX + resultLocation.X;
			contentRectangles[1].Top = drawY + resultLocation.Y;
			contentRectangles[1].Width = resultSize.Width;
			contentRectangles[1].Height = resultSize.Height;

			contentRectangles[2].Left = drawX + resultLocation.X - OuterMargins.Left;
			contentRectangles[2].Top = drawY + resultLocation.Y - OuterMargins.Top;
			contentRectangles[2].Width = resultSize.Width + OuterMargins.Left + OuterMargins.Right;
			contentRectangles[2].Height = resultSize.Height + OuterMargins.Top + OuterMargins.Bottom;

			return this._draw;
		}

		internal override void FileMapping(PdfGraphics g, double x, double y, double remainderWidth, double remainderHeight,
			double maximumImageToPageSizeRatio, PdfVisualRectangle[] contentRectangles)
		{
			PdfPage page = g.Page as PdfPage;

			AddNamedDestination(page, contentRectangles[0].Top);

			OnBeforeContentDraw(page, contentRectangles);

			if (Background != null)
			{
				g.BeginArtifactMarkedContent();
				g.DrawRectangle(Background, contentRectangles[1].Left, contentRectangles[1].Top,
					contentRectangles[1].Width, contentRectangles[1].Height);
				g.EndMarkedContent();
			}

			if (page != null)
			{
				// The annotation is attached only when drawing onto a PdfPage; its position is set
				// after it has been added.
				page.Annotations.Add(_annotation);

				// Text and file-attachment annotations are positioned by their top-left point
				// only; every other type gets the full laid-out rectangle.
				if (_annotation is PdfTextAnnotation)
				{
					(_annotation as PdfTextAnnotation).Location = new PdfPoint(contentRectangles[0].Left, contentRectangles[0].Top);
				}
				else if (_annotation is PdfFileAttachmentAnnotation)
				{
					(_annotation as PdfFileAttachmentAnnotation).Location = new PdfPoint(contentRectangles[0].Left, contentRectangles[0].Top);
				}
				else
				{
					_annotation.VisualRectangle = contentRectangles[0];
				}

				if (structureElement != null)
				{
					MivaFen.LogicalStructure.PdfObjectReference objectReference
						= new MivaFen.LogicalStructure.PdfObjectReference();

					objectReference.Page = page;
					objectReference.Stream = _annotation.CosDictionary as PdfCosDictionaryContainer;

					structureElement.AppendChild(objectReference);
				}
			}

			// Casts g to PdfPageGraphics with no null check, unlike the page handling above.
			OnAfterContentDraw((g as PdfPageGraphics).Page as PdfPage, contentRectangles);
		}

		internal override void GenerateStructure(MivaFen.LogicalStructure.PdfStructureElement parentElement)
		{
			// The "Figure" element is created once and reused across calls, being appended to
			// whichever parent is passed.
			if (structureElement == null)
			{
				structureElement = new MivaFen.LogicalStructure.PdfStructureElement("Figure");
			}

			parentElement.AppendChild(structureElement);
		}
		#endregion
	}
}
