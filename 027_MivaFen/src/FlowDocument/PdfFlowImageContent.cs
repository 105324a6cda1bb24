/*
 * Places a single image in flow layout. SplitSymbol works out the image size and position inside a
 * given area, fills three rectangles (image, inner box, outer box) and returns 1 if it fits or -1
 * if not. GetContentHeight and SaveMenu both run SplitSymbol after IncreasePackage resets the pass
 * counter. DisconnectToolbar then draws into the rectangles that SplitSymbol produced. The image
 * is never split: it is placed whole or deferred whole.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
public class PdfFlowImageContent : PdfFlowContent
	{
	private PdfImage image;

	private int layoutResult;

	/// <summary>
	/// Counts SplitSymbol calls since the last IncreasePackage. A -1 result is only possible on the
	/// first of these calls.
	/// </summary>
	private int layoutPassCount;

	private bool sizeIsRelative;

	private double imageWidth;

	private double imageHeight;

	private PdfGraphicAlign horizontalAlign;

	private PdfGraphicAlign verticalAlign;

	/// <summary>
	/// A width and height of 0 make SplitSymbol fit the image to the available space.
	/// </summary>
	public PdfFlowImageContent(PdfImage image) : this(image, 0, 0)
	{
	}

	public PdfFlowImageContent(PdfImage image, double imageWidth, double imageHeight)
	{
		if (image == null)
		{
			throw new ArgumentNullException(Mono.ClientSettings.CloneDirectory(74005));
		}
		this.image = image;
		this.imageWidth = imageWidth;
		this.imageHeight = imageHeight;
		layoutPassCount = 0;
		sizeIsRelative = false;
		horizontalAlign = PdfGraphicAlign.Near;
		verticalAlign = PdfGraphicAlign.Near;
	}

	public bool SizeIsRelativeToAvailableSpace
	{
		get
		{
			return sizeIsRelative;
		}
		set
		{
			sizeIsRelative = value;
		}
	}

	public double ImageWidth
	{
		get
		{
			return imageWidth;
		}
		set
		{
			if (value < 0)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(13075));
			}
			imageWidth = value;
		}
	}

	public double ImageHeight
	{
		get
		{
			return imageHeight;
		}
		set
		{
			if (value < 0)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(13086));
			}
			imageHeight = value;
		}
	}

	public PdfGraphicAlign HorizontalAlign
	{
		get
		{
			return horizontalAlign;
		}
		set
		{
			horizontalAlign = value;
		}
	}

	public PdfGraphicAlign VerticalAlign
	{
		get
		{
			return verticalAlign;
		}
		set
		{
			verticalAlign = value;
		}
	}

	public override double GetContentHeight(double width)
	{
		// Cached by width only, so calling again with the same width returns the stored height
		// without running layout.
		if (widthForContentHeight != width)
		{
			widthForContentHeight = width;
			double usedHeight = 0;
			PdfVisualRectangle[] rectangles = new PdfVisualRectangle[]
			{
				new PdfVisualRectangle(),
				new PdfVisualRectangle(),
				new PdfVisualRectangle()
			};
			IncreasePackage();
			// Passing a very large height means the vertical check cannot fail. The height
			// reported is the outer rectangle's height, which includes both inner and outer
			// margins.
			int result = SplitSymbol(0, 0, width, 9.99999999e+08, rectangles, ref usedHeight);
			layoutPassCount = 0;
			contentHeight = rectangles[2].Height;
		}
		return contentHeight;
	}

	internal override PdfGraphicAlign ClearControl()
	{
		return horizontalAlign;
	}

	/// <summary>
	/// parts[0] holds what fits in the given width and height, and parts[1] holds what is left. The
	/// whole image goes into one slot or the other.
	/// </summary>
	internal override PdfFlowContent[] SaveMenu(double width, double height)
	{
		PdfFlowContent[] parts = new PdfFlowContent[2];
		double usedHeight = 0;
		PdfVisualRectangle[] rectangles = new PdfVisualRectangle[]
		{
			new PdfVisualRectangle(),
			new PdfVisualRectangle(),
			new PdfVisualRectangle()
		};
		IncreasePackage();
		int result = SplitSymbol(0, 0, width, height, rectangles, ref usedHeight);
		layoutPassCount = 0;
		if (result == 1)
		{
			parts[0] = this;
			parts[1] = null;
		}
		else
		{
			parts[0] = null;
			parts[1] = this;
		}
		return parts;
	}

	internal override void IncreasePackage()
	{
		layoutPassCount = 0;
	}

	internal override int SplitSymbol(double left, double top, double width, double height, PdfVisualRectangle[] rectangles, ref double usedHeight)
	{
		PdfPoint imagePosition = new PdfPoint();
		PdfSize imageSize = new PdfSize();
		PdfPoint boxPosition = new PdfPoint();
		PdfSize boxSize = new PdfSize();
		usedHeight = 0;
		layoutPassCount++;
		// For example, an 800 by 600 image gives a ratio of about 1.333.
		double aspectRatio = (image.Width * 1.0) / image.Height;
		// Auto-fit first fills the available width, then shrinks to the height if the result is
		// too tall. For example, a 500 by 300 area with no margins and a ratio of 4/3 gives a
		// scaled height of 375, which is more than 300, so the size becomes 400 by 300.
		if (imageWidth == 0 && imageHeight == 0)
		{
			double availableWidth = width - InnerMargins.Left - InnerMargins.Right - OuterMargins.Left - OuterMargins.Right;
			double availableHeight = height - InnerMargins.Top - InnerMargins.Bottom - OuterMargins.Top - OuterMargins.Bottom;
			imageSize.Width = availableWidth;
			imageSize.Height = availableHeight;
			double scaledHeight = availableWidth / aspectRatio;
			if (scaledHeight > availableHeight)
			{
				imageSize.Width = availableHeight * aspectRatio;
			}
			else
			{
				imageSize.Height = scaledHeight;
			}
		}
		else
		{
			// In relative mode, imageWidth and imageHeight are percentages of the area. For
			// example, a width of 500 with imageWidth 50 gives 250.
			if (sizeIsRelative)
			{
				imageSize.Width = (width * imageWidth) / 100;
				imageSize.Height = (height * imageHeight) / 100;
			}
			else
			{
				imageSize.Width = imageWidth;
				imageSize.Height = imageHeight;
			}
			// If one dimension is zero, it is derived from the other through the aspect ratio. In
			// relative mode, the derivation uses the already scaled value.
			if (imageHeight == 0)
			{
				imageSize.Height = imageSize.Width / aspectRatio;
			}
			else if (imageWidth == 0)
			{
				imageSize.Width = imageSize.Height * aspectRatio;
			}
		}
		layoutResult = 1;
		// The horizontal check counts all margins, while the vertical check counts only the top
		// margins. A second call without IncreasePackage returns 1 even when the image overflows.
		if (imageSize.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right > width)
		{
			if (layoutPassCount == 1)
			{
				layoutResult = -1;
			}
		}
		else if (imageSize.Height + InnerMargins.Top + OuterMargins.Top > height && layoutPassCount == 1)
		{
			layoutResult = -1;
		}
		boxSize.Width = imageSize.Width + InnerMargins.Left + InnerMargins.Right;
		boxSize.Height = imageSize.Height + InnerMargins.Top + InnerMargins.Bottom;
		// Center is clamped so the image never starts left of the combined left margins.
		switch (horizontalAlign)
		{
		case PdfGraphicAlign.Near:
			imagePosition.X = OuterMargins.Left + InnerMargins.Left;
			break;
		case PdfGraphicAlign.Center:
			imagePosition.X = (width - imageSize.Width) / 2;
			if (imagePosition.X < InnerMargins.Left + OuterMargins.Left)
			{
				imagePosition.X = InnerMargins.Left + OuterMargins.Left;
			}
			break;
		case PdfGraphicAlign.Far:
			imagePosition.X = width - imageSize.Width - InnerMargins.Right - OuterMargins.Right;
			break;
		}
		switch (verticalAlign)
		{
		// Near reports only the space the image box actually takes. Center and Far report the
		// whole given height as used.
		case PdfGraphicAlign.Near:
			imagePosition.Y = OuterMargins.Top + InnerMargins.Top;
			usedHeight = imageSize.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
			break;
		case PdfGraphicAlign.Center:
			imagePosition.Y = (height - imageSize.Height) / 2;
			if (imagePosition.Y < InnerMargins.Top + OuterMargins.Top)
			{
				imagePosition.Y = InnerMargins.Top + OuterMargins.Top;
			}
			usedHeight = height;
			break;
		case PdfGraphicAlign.Far:
			imagePosition.Y = height - imageSize.Height - InnerMargins.Bottom - OuterMargins.Bottom;
			usedHeight = height;
			break;
		}
		boxPosition.X = imagePosition.X - InnerMargins.Left;
		boxPosition.Y = imagePosition.Y - InnerMargins.Top;
		// rectangles[0] is the image, [1] is the image plus inner margins (used for the
		// background), and [2] adds the outer margins. All three are offset by left and top.
		rectangles[0].Left = left + imagePosition.X;
		rectangles[0].Top = top + imagePosition.Y;
		rectangles[0].Width = imageSize.Width;
		rectangles[0].Height = imageSize.Height;
		rectangles[1].Left = left + boxPosition.X;
		rectangles[1].Top = top + boxPosition.Y;
		rectangles[1].Width = boxSize.Width;
		rectangles[1].Height = boxSize.Height;
		rectangles[2].Left = left + boxPosition.X - OuterMargins.Left;
		rectangles[2].Top = top + boxPosition.Y - OuterMargins.Top;
		rectangles[2].Width = boxSize.Width + OuterMargins.Left + OuterMargins.Right;
		rectangles[2].Height = boxSize.Height + OuterMargins.Top + OuterMargins.Bottom;
		return layoutResult;
	}

	internal override void DisconnectToolbar(PdfGraphics graphics, double left, double top, double width, double height, PdfVisualRectangle[] rectangles)
	{
		PdfPage page = graphics.DisposeMethod as PdfPage;
		// The named destination is anchored at the image's top edge.
		AddNamedDestination(page, rectangles[0].Top);
		OnBeforeContentDraw(page, rectangles);
		if (Background != null)
		{
			graphics.BeginArtifactMarkedContent();
			graphics.DrawRectangle(Background, rectangles[1].Left, rectangles[1].Top, rectangles[1].Width, rectangles[1].Height);
			graphics.EndMarkedContent();
		}
		if (structureElement != null)
		{
			if (structureElement.GenerateMarkedContentSequence)
			{
				graphics.BeginStructureElement(structureElement);
			}
			// When the element's Children is a PdfObjectReference, the image is mapped to the
			// element in the document's structure tree and the reference is tied to the current
			// page.
			PdfObjectReference objectReference = structureElement.Children as PdfObjectReference;
			if (objectReference != null)
			{
				(graphics.DisposeMethod as PdfPage).Document.StructureTree.MapObjectReference(image, structureElement);
				objectReference.Page = graphics.DisposeMethod as PdfPage;
			}
		}
		PdfSize drawnSize = graphics.DrawImage(image, rectangles[0].Left, rectangles[0].Top, rectangles[0].Width, rectangles[0].Height);
		if (structureElement != null)
		{
			if (structureElement.GenerateMarkedContentSequence)
			{
				graphics.EndStructureElement();
			}
		}
		OnAfterContentDraw(page, rectangles);
	}

	internal override void HideQueue(PdfStructureElement parent)
	{
		// The element is chosen in order: the one already set, then the image's own, then a new
		// one. If the chosen element is not the image's own, the image's element is nested under
		// it.
		if (structureElement == null)
		{
			structureElement = image.StructureElement;
		}
		if (structureElement == null)
		{
			structureElement = new PdfStructureElement(Mono.ClientSettings.CloneDirectory(138619));
		}
		if (structureElement != image.StructureElement && image.StructureElement != null)
		{
			structureElement.AppendChild(image.StructureElement);
		}
		parent.AppendChild(structureElement);
	}
}
}
