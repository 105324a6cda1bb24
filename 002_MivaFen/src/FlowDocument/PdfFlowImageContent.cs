/*
 * Places one image in flow layout, either fitted to the available space or at a fixed or
 * percentage size. LayoutContent computes three nested boxes (the image, a background that adds
 * the inner margins, and an outer box that adds the outer margins) and reports 1 for placed or -1
 * for not fitting. GetContentHeight and SplitContent reset the pass counter, run LayoutContent
 * once and reset the counter again, so every measurement counts as a first pass. DrawContent draws
 * the boxes that LayoutContent produced.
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
    /// Counts LayoutContent calls since the last reset; a size that does not fit is reported as -1
    /// only on the first pass, and later passes report 1.
    /// </summary>
    private int layoutPassCount;
    private bool sizeIsRelativeToAvailableSpace;
    private double width;
    private double height;
    private PdfGraphicAlign horizontalAlign;
    private PdfGraphicAlign verticalAlign;

    /// <summary>
    /// Zero width and height select fit-to-space sizing in LayoutContent.
    /// </summary>
    public PdfFlowImageContent(PdfImage image)
      : this(image, 0, 0)
    {
    }

    public PdfFlowImageContent(PdfImage image, double imageWidth, double imageHeight)
      : base()
    {
      if (image == null)
      {
        throw new ArgumentNullException("image");
      }

      this.image = image;
      width = imageWidth;
      height = imageHeight;

      layoutPassCount = 0;
      sizeIsRelativeToAvailableSpace = false;
      horizontalAlign = PdfGraphicAlign.Near;
      verticalAlign = PdfGraphicAlign.Near;
    }


    public bool SizeIsRelativeToAvailableSpace
    {
      get
      {
        return sizeIsRelativeToAvailableSpace;
      }
      set
      {
        sizeIsRelativeToAvailableSpace = value;
      }
    }

    public double ImageWidth
    {
      get
      {
        return width;
      }
      set
      {
        if (value < 0)
        {
          throw new ArgumentOutOfRangeException("Width");
        }

        width = value;
      }
    }

    public double ImageHeight
    {
      get
      {
        return height;
      }
      set
      {
        if (value < 0)
        {
          throw new ArgumentOutOfRangeException("Height");
        }

        height = value;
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
      // The result is cached per width in widthForContentHeight and contentHeight, so a repeated
      // call with the same width skips layout.
      if (widthForContentHeight != width)
      {
        widthForContentHeight = width;

        double usedWidth = 0;
        PdfVisualRectangle[] rectangles = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
        //Reset
        ResetLayoutState();

        // The very large height keeps the vertical check from failing, so the result is the
        // image's natural height. Example: a 400x200 image sized automatically with zero margins
        // at width 500 becomes 500x250, giving 250.
        LayoutContent(0, 0, width, 999999999, rectangles, ref usedWidth);

        //Reset
        layoutPassCount = 0;

        // rectangles[2] is the outer box, so the height includes the inner and outer margins.
        contentHeight = rectangles[2].Height;
      }

      return contentHeight;
    }

    internal override PdfGraphicAlign GetContentAlign()
    {
      return horizontalAlign;
    }

    internal override PdfFlowContent[] SplitContent(double width, double height)
    {
      PdfFlowContent[] parts = new PdfFlowContent[2];

      double usedWidth = 0;
      PdfVisualRectangle[] rectangles = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

      //Reset
      ResetLayoutState();

      // The image is never divided: when it fits, it is the first part with nothing left over;
      // otherwise the first part is null and the whole image moves to the second part.
      int status = LayoutContent(0, 0, width, height, rectangles, ref usedWidth);

      //Reset
      layoutPassCount = 0;

      if (status == 1)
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

    internal override void ResetLayoutState()
    {
      layoutPassCount = 0;
    }

    internal override int LayoutContent(double left, double top, double width, double height, PdfVisualRectangle[] rectangles, ref double usedWidth)
    {
      PdfPoint imagePosition = new PdfPoint();
      PdfSize imageSize = new PdfSize();

      PdfPoint backgroundPosition = new PdfPoint();
      PdfSize backgroundSize = new PdfSize();

      usedWidth = 0;

      layoutPassCount++;

      // Source width over height, used to keep proportions whenever a dimension is derived.
      double imageRatio = (double)image.Width / image.Height;

      if ((this.width == 0) && (this.height == 0))
      {
        // Automatic size: fit inside the space left after all margins while keeping the ratio.
        // Example: ratio 2 and 300x100 available; the width-based height of 150 is over 100, so
        // the size becomes 200x100.
        double availableWidth = width - InnerMargins.Left - InnerMargins.Right - OuterMargins.Left - OuterMargins.Right;
        double availableHeight = height - InnerMargins.Top - InnerMargins.Bottom - OuterMargins.Top - OuterMargins.Bottom;

        imageSize.Width = availableWidth;
        imageSize.Height = availableHeight;

        double heighByBestFitWidth = availableWidth / imageRatio;
        if (heighByBestFitWidth > availableHeight)
        {
          imageSize.Width = availableHeight * imageRatio;
        }
        else
        {
          imageSize.Height = heighByBestFitWidth;
        }
      }
      else
      {
        // When SizeIsRelativeToAvailableSpace is set, the stored values are percentages of the
        // given box, so 50 with width 400 gives 200; otherwise they are absolute. A zero dimension
        // is then derived from the other through the ratio.
        imageSize.Width = (sizeIsRelativeToAvailableSpace ? width * this.width / 100 : this.width);
        imageSize.Height = (sizeIsRelativeToAvailableSpace ? height * this.height / 100 : this.height);

        if (this.height == 0)
        {
          imageSize.Height = imageSize.Width / imageRatio;
        }
        else if (this.width == 0)
        {
          imageSize.Width = imageSize.Height * imageRatio;
        }
      }

      layoutResult = 1;
      // The width check adds all four horizontal margins; the height is checked only when the
      // width fits, and only the top margins are added to it.
      if ((imageSize.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right) > width)
      {
        if (layoutPassCount == 1)
        {
          layoutResult = -1;
        }
      }
      else if ((imageSize.Height + InnerMargins.Top + OuterMargins.Top) > height)
      {
        if (layoutPassCount == 1)
        {
          layoutResult = -1;
        }
      }

      // On failure the positions and sizes stay zero, so the rectangles below hold only the left
      // and top offsets and the outer margins.
      if (layoutResult == 1)
      {
        backgroundSize.Width = imageSize.Width + InnerMargins.Left + InnerMargins.Right;
        backgroundSize.Height = imageSize.Height + InnerMargins.Top + InnerMargins.Bottom;

        switch (horizontalAlign)
        {
          case PdfGraphicAlign.Near:
            imagePosition.X = OuterMargins.Left + InnerMargins.Left;
            break;
          case PdfGraphicAlign.Center:
            // Centred in the full width, then moved right so it never starts inside the left
            // margins.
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

        // usedWidth receives the vertical space taken: the image plus all vertical margins for
        // Near, and the whole given height for Center and Far.
        switch (verticalAlign)
        {
          case PdfGraphicAlign.Near:
            imagePosition.Y = OuterMargins.Top + InnerMargins.Top;
            usedWidth = imageSize.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
            break;
          case PdfGraphicAlign.Center:
            imagePosition.Y = (height - imageSize.Height) / 2;
            if (imagePosition.Y < InnerMargins.Top + OuterMargins.Top)
            {
              imagePosition.Y = InnerMargins.Top + OuterMargins.Top;
            }
            usedWidth = height;
            break;
          case PdfGraphicAlign.Far:
            imagePosition.Y = height - imageSize.Height - InnerMargins.Bottom - OuterMargins.Bottom;
            usedWidth = height;
            break;
        }

        // The background extends the image by the inner margins, and the outer box below extends
        // the background by the outer margins, so the three boxes nest.
        backgroundPosition.X = imagePosition.X - InnerMargins.Left;
        backgroundPosition.Y = imagePosition.Y - InnerMargins.Top;
      }

      //Image rect
      rectangles[0].Left = left + imagePosition.X;
      rectangles[0].Top = top + imagePosition.Y;
      rectangles[0].Width = imageSize.Width;
      rectangles[0].Height = imageSize.Height;

      //Background rec
      rectangles[1].Left = left + backgroundPosition.X;
      rectangles[1].Top = top + backgroundPosition.Y;
      rectangles[1].Width = backgroundSize.Width;
      rectangles[1].Height = backgroundSize.Height;

      //General rect 
      rectangles[2].Left = left + backgroundPosition.X - OuterMargins.Left;
      rectangles[2].Top = top + backgroundPosition.Y - OuterMargins.Top;
      rectangles[2].Width = backgroundSize.Width + OuterMargins.Left + OuterMargins.Right;
      rectangles[2].Height = backgroundSize.Height + OuterMargins.Top + OuterMargins.Bottom;

      return layoutResult;
    }

    internal override void DrawContent(PdfGraphics graphics, double availableX, double availableY, double availableWidth, double availableHeight, PdfVisualRectangle[] rectangles)
    {
      OnBeforeContentDraw((graphics as PdfPageGraphics).Container as PdfPage, rectangles);

      if (Background != null)
      {
        // The background is drawn as artifact marked content, which keeps it out of the tagged
        // structure.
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

        // When the element's child is an object reference, the image is mapped to the element in
        // the document's structure tree and the reference is tied to the current page.
        PdfObjectReference objectReference = structureElement.Children as PdfObjectReference;
        if (objectReference != null)
        {
          (graphics.Container as PdfPage).Document.StructureTree.MapObjectReference(image, structureElement);
          objectReference.Page = graphics.Container as PdfPage;
        }
      }

      PdfSize imageSize = graphics.DrawImage(image,
        rectangles[0].Left,
        rectangles[0].Top,
        rectangles[0].Width,
        rectangles[0].Height);

      if (structureElement != null)
      {
        if (structureElement.GenerateMarkedContentSequence)
        {
          graphics.EndStructureElement();
        }
      }

      OnAfterContentDraw((graphics as PdfPageGraphics).Container as PdfPage, rectangles);
    }

    internal override void BuildStructureElement(PdfStructureElement parentElement)
    {
      // The image's own structure element is used first, and a new Figure only when neither
      // exists. When a separate element is used, the image's element, if any, is nested under it.
      if (structureElement == null)
      {
        structureElement = image.StructureElement;
      }

      if (structureElement == null)
      {
        structureElement = new PdfStructureElement("Figure");
      }

      if (structureElement != image.StructureElement)
      {
        if (image.StructureElement != null)
        {
          structureElement.AppendChild(image.StructureElement);
        }
      }

      parentElement.AppendChild(structureElement);
    }
  }
}
