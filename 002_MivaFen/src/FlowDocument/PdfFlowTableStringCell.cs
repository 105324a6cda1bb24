/*
 * Lays out, splits and draws single table cells of text, flowing text blocks, and holds the shared
 * state for digital signatures. A string cell measures its height from font, margins and half
 * border widths, caching it by width. When a page break falls inside a cell, it splits into a
 * leading and a trailing cell, one of which may be an empty placeholder. A text block runs
 * LayoutContent to fill three nested boxes and an integer result, and SplitContent and DrawContent
 * both act on that result, so layout must run before drawing. The signature base class reads and
 * writes its metadata through a signature dictionary it is given.
 */
#pragma warning disable CA1009 // Declare event handlers correctly

#region PdfFlowTableStringCell.cs
namespace MivaFen.FlowDocument
{
  /// <summary>
  /// Represents a String Cell of PdfFlowTable.
  /// </summary>
  public class PdfFlowTableStringCell : PdfFlowTableCell
  {
    /// <summary>
    /// Null is tolerated: GetCellHeight treats it like empty and DrawCell skips drawing it.
    /// </summary>
    private string text;
    /// <summary>
    /// Switches height measurement, splitting, clipping and alignment between a single line of font
    /// height and text wrapped to the cell width.
    /// </summary>
    private bool isMultiline;
    private bool wrapLongWords;
    /// <summary>
    /// Only NoOverflow is tested here; it clips single-line text to the area inside the borders.
    /// </summary>
    private PdfFlowTableStringCellOverflowMode overflowMode;
    private MivaFen.Graphics.PdfBrush brush;
    private MivaFen.Graphics.PdfFont font;


    /// <summary>
    /// Initializes a new instance of the PdfFlowTableStringCell class.
    /// </summary>
    public PdfFlowTableStringCell()
      : this("")
    {
    }


    /// <summary>
    /// Initializes a new instance of the PdfFlowTableStringCell class.
    /// </summary>
    /// <param name="content">Cell content.</param>
    public PdfFlowTableStringCell(string content)
      : this(content, false)
    {
    }


    /// <summary>
    /// Initializes a new instance of the PdfFlowTableStringCell class.
    /// </summary>
    /// <param name="content">Cell content.</param>
    /// <param name="multiline">Specifies whether string can overlap box height.</param>
    public PdfFlowTableStringCell(string content, bool multiline)
    {
      // Defaults are 10-point Helvetica in black, with long-word wrapping off and the base cell's
      // alignment and borders.
      text = content;
      isMultiline = multiline;
      overflowMode = PdfFlowTableStringCellOverflowMode.NoOverflow;
      font = new MivaFen.Graphics.PdfStandardFont(MivaFen.Graphics.PdfStandardFontFace.Helvetica, 10.0);
      brush = new MivaFen.Graphics.PdfBrush(MivaFen.Graphics.PdfRgbColor.Black);
    }


    /// <summary>
    /// Initializes a new instance of the PdfFlowTableStringCell class based on source cell.
    /// </summary>
    /// <param name="source">PdfFlowTableStringCell source.</param>
    public PdfFlowTableStringCell(PdfFlowTableStringCell source)
    {
      // Font and brush references are shared with the source, while margins and borders are copied
      // into new objects. SplitCell relies on this when it zeroes one margin on each part without
      // touching the source cell.
      text = source.text;
      isMultiline = source.isMultiline;
      wrapLongWords = source.wrapLongWords;
      overflowMode = source.OverflowMode;
      Background = source.Background;
      brush = source.brush;
      font = source.font;
      InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

      // When the source has no borders, UseCustomBorders keeps this instance's default.
      if (source.Borders != null)
      {
        Borders = new PdfFlowContentBorders(source.Borders);
        UseCustomBorders = source.UseCustomBorders;
      }

      HorizontalAlign = source.HorizontalAlign;
      UseCustomHorizontalAlign = source.UseCustomHorizontalAlign;
      VerticalAlign = source.VerticalAlign;
      UseCustomVerticalAlign = source.UseCustomVerticalAlign;
      ColSpan = source.ColSpan;
      RowSpan = source.RowSpan;
    }


    /// <summary>
    /// Gets or sets text.
    /// </summary>
    public string Content
    {
      get
      {
        return text;
      }
      set
      {
        text = value;
      }
    }


    /// <summary>
    /// Specifies whether string can overlap box height.
    /// </summary>
    public bool Multiline
    {
      get
      {
        return isMultiline;
      }
      set
      {
        isMultiline = value;
      }
    }


    /// <summary>
    /// Gets or sets a value indicating whether long words should be wrapped.
    /// </summary>
    public bool ForceLongWordsWrap
    {
      get
      {
        return wrapLongWords;
      }
      set
      {
        wrapLongWords = value;
      }
    }


    /// <summary>
    /// Gets or sets OverflowMode.
    /// </summary>
    public PdfFlowTableStringCellOverflowMode OverflowMode
    {
      get
      {
        return overflowMode;
      }
      set
      {
        overflowMode = value;
      }
    }


    /// <summary>
    /// Gets or sets string color.
    /// </summary>
    public MivaFen.Graphics.PdfBrush Color
    {
      get
      {
        return brush;
      }
      set
      {
        brush = value;
      }
    }


    /// <summary>
    /// Gets or sets string font.
    /// </summary>
    public MivaFen.Graphics.PdfFont Font
    {
      get
      {
        return font;
      }
      set
      {
        font = value;
      }
    }


    internal override PdfFlowTableCell Clone()
    {
      return new PdfFlowTableStringCell(this);
    }

    
    internal override PdfFlowTableCell CloneEmpty()
    {
      // Keeps all formatting, spans and borders and drops only the text.
      PdfFlowTableStringCell cell = this.Clone() as PdfFlowTableStringCell;
      cell.text = "";//clear string!

      return cell;
    }    


    internal override double GetCellHeight(double width)
    {
      // The height is cached for the last width asked for. A repeat call with the same width
      // returns cellHeight without measuring again.
      if (widthForCellHeight != width)
      {
        widthForCellHeight = width;
        cellHeight = 0;

        MivaFen.Graphics.PdfPen bt = this.ResolveTopBorder();
        // Only half of each border's width is counted as taking space inside the cell.
        double top = bt != null ? bt.Width / 2 : 0;

        MivaFen.Graphics.PdfPen br = this.ResolveRightBorder();
        double right = br != null ? br.Width / 2 : 0;

        MivaFen.Graphics.PdfPen bb = this.ResolveBottomBorder();
        double bottom = bb != null ? bb.Width / 2 : 0;

        MivaFen.Graphics.PdfPen bl = this.ResolveLeftBorder();
        double left = bl != null ? bl.Width / 2 : 0;

        if (!string.IsNullOrEmpty(text) && font != null)
        {
          // For a single line, margins 2 top and 2 bottom and 1-point borders give 2 + 2 + 0.5 +
          // 0.5 + 10 = 15 with the default 10-point font.
          cellHeight = InnerMargins.Top + InnerMargins.Bottom + top + bottom;

          if (isMultiline)
          {
            // The wrap width is the cell width less both inner margins and half of each side
            // border; width 100 with margins 3 and 1-point borders wraps at 93.
            cellHeight += MivaFen.Graphics.Text.PdfTextEngine.GetStringHeight(text, font, width - InnerMargins.Left - InnerMargins.Right - left - right, wrapLongWords);
          }
          else
          {
            cellHeight += font.Size;
          }
        }
        else
          cellHeight = base.GetCellHeight(width);
      }

      return cellHeight;
    }


    /// <summary>
    /// Returns two cells: the first goes into the space of the given height, and the second goes
    /// after the break. Either one may be an empty placeholder that only keeps the cell's
    /// formatting and spans in place.
    /// </summary>
    internal override PdfFlowTableCell[] SplitCell(double width, double height)
    {
      PdfFlowTableStringCell part1 = null;
      PdfFlowTableStringCell part2 = this;

      if (isMultiline)
      {
        MivaFen.Graphics.PdfPen bt = this.ResolveTopBorder();
        double top = bt != null ? bt.Width / 2 : 0;

        MivaFen.Graphics.PdfPen bl = this.ResolveLeftBorder();
        double left = bl != null ? bl.Width / 2 : 0;

        MivaFen.Graphics.PdfPen br = this.ResolveRightBorder();
        double right = br != null ? br.Width / 2 : 0;

        // The box height leaves out the bottom margin and bottom border because part1 gets a
        // bottom margin of zero.
        string partText = MivaFen.Graphics.Text.PdfTextEngine.GetStringInBox(
          text, font, width - InnerMargins.Left - InnerMargins.Right - left - right, height - InnerMargins.Top - top, wrapLongWords
          );

        // A non-empty result is treated as a leading piece of text, and part2 takes the remaining
        // characters by its length.
        if (partText != "")
        {
          part1 = new PdfFlowTableStringCell(this);
          part1.text = partText;
          part1.InnerMargins.Bottom = 0;
          part1.ColSpan = ColSpan;
          part1.RowSpan = RowSpan;

          part2 = new PdfFlowTableStringCell(this);
          part2.text = text.Substring(partText.Length);
          part2.InnerMargins.Top = 0;
          part2.ColSpan = ColSpan;
          part2.RowSpan = RowSpan;
        }
        else
        {
          // No line fits, so part1 is an empty placeholder and part2 keeps the full text with its
          // top margin removed.
          part1 = new PdfFlowTableStringCell(this);
          part1.text = "";
          part1.InnerMargins.Bottom = 0;
          part1.ColSpan = ColSpan;
          part1.RowSpan = RowSpan;
          part1.IsPlaceholder = true;

          part2 = new PdfFlowTableStringCell(this);
          part2.InnerMargins.Top = 0;
          part2.ColSpan = ColSpan;
          part2.RowSpan = RowSpan;
        }
      }
      else if (this.GetCellHeight(width) < height && cellHeight > 0)
      {
        // The whole single-line cell fits, so it goes first and the part after the break is an
        // empty placeholder.
        part1 = new PdfFlowTableStringCell(this);
        part1.InnerMargins.Bottom = 0;
        part1.ColSpan = ColSpan;
        part1.RowSpan = RowSpan;

        part2 = new PdfFlowTableStringCell(this);
        part2.text = "";
        part2.InnerMargins.Top = 0;
        part2.ColSpan = ColSpan;
        part2.RowSpan = RowSpan;
        part2.IsPlaceholder = true;
      }
      else
      {
        // Single-line text cannot be split, so the whole cell moves past the break and an empty
        // placeholder stands in its place.
        part1 = new PdfFlowTableStringCell(this);
        part1.text = "";
        part1.InnerMargins.Bottom = 0;
        part1.ColSpan = ColSpan;
        part1.RowSpan = RowSpan;
        part1.IsPlaceholder = true;

        part2 = new PdfFlowTableStringCell(this);
        part2.InnerMargins.Top = 0;
        part2.ColSpan = ColSpan;
        part2.RowSpan = RowSpan;
      }

      if (part1 != null)
      {
        // Both parts carry the source cell's structure element, so text drawn from either part is
        // appended under the same parent.
        part1.StructureElement = structureElement;
      }

      if (part2 != null)
      {
        part2.StructureElement = structureElement;
      }

      return new PdfFlowTableCell[] { part1, part2 };
    }


    internal override void DrawCell(MivaFen.Graphics.PdfGraphics graphics, int cellIndex, double x, double y, double width, double height)
    {
      DrawCellBackground(graphics, cellIndex, x, y, width, height);

      MivaFen.Graphics.PdfPen bt = this.ResolveTopBorder();
      double top = bt != null ? bt.Width / 2 : 0;

      MivaFen.Graphics.PdfPen br = this.ResolveRightBorder();
      double right = br != null ? br.Width / 2 : 0;

      MivaFen.Graphics.PdfPen bb = this.ResolveBottomBorder();
      double bottom = bb != null ? bb.Width / 2 : 0;

      MivaFen.Graphics.PdfPen bl = this.ResolveLeftBorder();
      double left = bl != null ? bl.Width / 2 : 0;

      DrawCellBorders(graphics, bt, br, bb, bl, x, y, width, height);


      // The clip is pushed inside saved graphics state. The matching restore at the end runs under
      // the same condition, so the state stack stays balanced.
      if (overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow && !isMultiline)
      {
        graphics.SaveGraphicsState();

        MivaFen.Graphics.PdfPath path = new MivaFen.Graphics.PdfPath();
        path.AddRectangle(x + left, y + top, width - left - right, height - top - bottom);

        graphics.SetClip(path);
      }


      if (text != null && font != null && brush != null)
      {
        MivaFen.Graphics.PdfStringAppearanceOptions stringOptions = new MivaFen.Graphics.PdfStringAppearanceOptions();

        stringOptions.Brush = brush;
        stringOptions.Font = font;

        MivaFen.Graphics.PdfStringLayoutOptions layoutOptions = new MivaFen.Graphics.PdfStringLayoutOptions();

        // By default the string starts at the top-left corner inside margins and half borders.
        layoutOptions.X = x + InnerMargins.Left + left;
        layoutOptions.Y = y + InnerMargins.Top + top;

        MivaFen.Graphics.PdfGraphicAlign ha = this.GetHorizontalAlign(cellIndex);

        switch (ha)
        {
          case MivaFen.Graphics.PdfGraphicAlign.Near:
            layoutOptions.HorizontalAlign = MivaFen.Graphics.PdfStringHorizontalAlign.Left;
            break;
          case MivaFen.Graphics.PdfGraphicAlign.Center:
            layoutOptions.HorizontalAlign = MivaFen.Graphics.PdfStringHorizontalAlign.Center;
            // A centered single line is anchored at the cell's horizontal middle and ignores the
            // side margins.
            if (!isMultiline) layoutOptions.X = x + width / 2;
            break;
          case MivaFen.Graphics.PdfGraphicAlign.Far:
            layoutOptions.HorizontalAlign = MivaFen.Graphics.PdfStringHorizontalAlign.Right;
            // A right-aligned single line is anchored at the right inner edge; x 50, width 100,
            // right margin 3 and a 1-point border give 146.5.
            if (!isMultiline) layoutOptions.X = x + width - InnerMargins.Right - right;
            break;
        }

        MivaFen.Graphics.PdfGraphicAlign va = this.GetVerticalAlign(cellIndex);

        switch (va)
        {
          case MivaFen.Graphics.PdfGraphicAlign.Near:
            layoutOptions.VerticalAlign = MivaFen.Graphics.PdfStringVerticalAlign.Top;
            break;
          case MivaFen.Graphics.PdfGraphicAlign.Center:
            layoutOptions.VerticalAlign = MivaFen.Graphics.PdfStringVerticalAlign.Middle;
            // The same anchoring applies vertically: middle of the cell for Center, and bottom
            // inner edge for Far.
            if (!isMultiline) layoutOptions.Y = y + height / 2;
            break;
          case MivaFen.Graphics.PdfGraphicAlign.Far:
            layoutOptions.VerticalAlign = MivaFen.Graphics.PdfStringVerticalAlign.Bottom;
            if (!isMultiline) layoutOptions.Y = y + height - InnerMargins.Bottom - bottom;
            break;
        }

        if (isMultiline)
        {
          // Multiline text keeps the top-left anchor and gets the inner box size, so alignment
          // happens inside that box rather than by moving the anchor.
          layoutOptions.Width = width - InnerMargins.Left - InnerMargins.Right - left - right;
          layoutOptions.Height = height - InnerMargins.Top - InnerMargins.Bottom - top - bottom;
          layoutOptions.ForceLongWordsWrap = wrapLongWords;
        }

        MivaFen.LogicalStructure.PdfStructureElement logicalStructureElement = null;

        if (structureElement != null)
        {
          // Each draw adds a new "P" child under the cell's structure element.
          logicalStructureElement = new MivaFen.LogicalStructure.PdfStructureElement("P");
          structureElement.AppendChild(logicalStructureElement);
        }

        graphics.DrawString(text, stringOptions, layoutOptions, logicalStructureElement);
      }

      if (overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow && !isMultiline)
      {
        graphics.RestoreGraphicsState();
      }
    }

  }
}
#endregion


#region PdfFlowTextContent.cs
namespace MivaFen.FlowDocument
{
  /// <summary>
  /// Represents text content of regular PdfFlowDocument.
  /// </summary>
  public class PdfFlowTextContent : PdfFlowContent
  {
    /// <summary>
    /// Formatted content.
    /// </summary>
    protected MivaFen.Graphics.FormattedContent.PdfFormattedContent formattedContent;

    /// <summary>
    /// Holds the result of the last LayoutContent call: 1 when all text fits, 0 when split, and -1
    /// when nothing fits. DrawContent reads it to decide what to draw.
    /// </summary>
    private int splitResult;
    /// <summary>
    /// Counts LayoutContent calls since the last reset. Only the first pass reserves the top outer
    /// and inner margins, and later passes place content at y.
    /// </summary>
    private int passCount;


    /// <summary>
    /// Initializes a new instance of the PdfFlowTextContent class.
    /// </summary>
    /// <param name="formattedContent">PdfFormattedContent.</param>
    public PdfFlowTextContent(MivaFen.Graphics.FormattedContent.PdfFormattedContent formattedContent)
    {
      if (formattedContent == null)
      {
        throw new System.ArgumentNullException("formattedContent");
      }

      this.formattedContent = formattedContent;

      // Wrap state is kept for content that came from an earlier split and is cleared otherwise.
      if (!formattedContent.IsSplitedContent)
      {
        formattedContent.ClearWordWrapState();
      }

      passCount = 0;
    }


    internal MivaFen.Graphics.FormattedContent.PdfFormattedContent FormattedContent
    {
      get
      {
        return formattedContent;
      }
    }


    /// <summary>
    /// Gets height of formatted text based on regular wordwrap algorithm. This method does not take into account OuterMargins.
    /// </summary>
    /// <param name="width">Width of target formatted box. The box is adjacent to content box margins. For example, to get the whole text height specify 1E+9 for width.</param>
    public override double GetContentHeight(double width)
    {
      // Cached by width, so a repeat call with the same width does not lay the text out again.
      if (widthForContentHeight != width)
      {
        widthForContentHeight = width;

        double y = 0; // don't care
        MivaFen.Graphics.PdfVisualRectangle[] measuredContent = new MivaFen.Graphics.PdfVisualRectangle[3] { new MivaFen.Graphics.PdfVisualRectangle(), new MivaFen.Graphics.PdfVisualRectangle(), new MivaFen.Graphics.PdfVisualRectangle() };

        this.ResetLayoutState();
        // The height limit is large enough that normal text fits, so the result is the full
        // height. It is read from boxes[2], which on the first pass also includes the top and
        // bottom outer margins.
        this.LayoutContent(0, 0, width, 9.99999999E+8, measuredContent, ref y);

        // Resetting the count makes the next real layout a first pass again.
        passCount = 0;

        contentHeight = measuredContent[2].Height;
      }

      return contentHeight;
    }


    internal override PdfFlowContent[] SplitContent(double width, double height)
    {
      PdfFlowContent[] part = new PdfFlowContent[2];
      double y = 0;// don't care
      MivaFen.Graphics.PdfVisualRectangle[] measuredContent = new MivaFen.Graphics.PdfVisualRectangle[3] { new MivaFen.Graphics.PdfVisualRectangle(), new MivaFen.Graphics.PdfVisualRectangle(), new MivaFen.Graphics.PdfVisualRectangle() };

      this.ResetLayoutState();
      // A fresh first pass; measuredContent[0] gets the text box size used for the split.
      int res = this.LayoutContent(0, 0, width, height, measuredContent, ref y);
      passCount = 0;

      if (res == 1)
      {
        part[0] = this;
        part[1] = null;
      }
      else if (res == 0)
      {
        // fc1 is a copy, so the content of this object is never changed by the split.
        MivaFen.Graphics.FormattedContent.PdfFormattedContent fc1 = new MivaFen.Graphics.FormattedContent.PdfFormattedContent(formattedContent);
        // fc2 is the part that fits the measured text box and becomes the first part, while fc1,
        // on which SplitByBox was called, becomes the part after the break.
        MivaFen.Graphics.FormattedContent.PdfFormattedContent fc2 = fc1.SplitByBox(measuredContent[0].Width, measuredContent[0].Height, true);

        if (fc2 != null)
        {
          //manual intervention
          if (fc2.Lines[fc2.Lines.Count - 1].ContainsParagraphEnd)
          {
            // When the first part ends a paragraph, its space after is set to zero so no trailing
            // gap is left at the bottom of the page.
            fc2.Lines[fc2.Lines.Count - 1].ParagraphOwner.SpacingAfter = 0;
          }
          
          part[0] = new PdfFlowTextContent(fc2);
          part[0].StructureElement = structureElement;
          part[1] = new PdfFlowTextContent(fc1);
          part[1].StructureElement = structureElement;
        }
        else
        {
          part[0] = null;
          // With no lines split off, or with nothing fitting, this content moves after the break
          // whole.
          part[1] = this;
        }
      }
      else
      {
        part[0] = null;
        part[1] = this;
      }

      return part;
    }


    internal override void ResetLayoutState()
    {
      passCount = 0;
    }


    //returns: 1 - content fits, 0 - content has to be split, -1 - nothing fits
    internal override int LayoutContent(double x, double y, double width, double height, MivaFen.Graphics.PdfVisualRectangle[] boxes, ref double usedHeight)
    {
      // Callers reset the count through ResetLayoutState before a first pass; a pass that returns
      // -1 resets it too.
      this.passCount++;

      usedHeight = 0;

      // boxes[2] is the outer box, boxes[1] is inside the outer margins and boxes[0] is the text
      // box inside the inner margins as well.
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

      double innerWidth = width - OuterMargins.Left - OuterMargins.Right;

      boxes[1].Width = innerWidth;

      double innerHeight = height;

      // Text is wrapped to the text box width before its height is read, so
      // formattedContent.Height matches innerWidth less the inner margins.
      formattedContent.Wrap(innerWidth - InnerMargins.Left - InnerMargins.Right);

      boxes[0].Width = innerWidth - InnerMargins.Left - InnerMargins.Right;

      double oh = innerHeight; //helper

      //COMPUTE OUTER HEIGHT in first pass
      double outerHeightOffset = 0;
      double innerHeightOffset = 0;
      if (this.passCount == 1)
      {
        // Example: height 100, outer top 10 and inner top 5 leave innerHeight 90 and a text height
        // limit oh of 85.
        innerHeight = height - OuterMargins.Top;

        if (innerHeight <= 0)
        {
          this.passCount = 0;
          return -1;
        }

        outerHeightOffset = OuterMargins.Top;
        boxes[1].Height = innerHeight;

        oh = innerHeight - InnerMargins.Top;

        if (oh <= 0)
        {
          this.passCount = 0;
          return -1;
        }

        boxes[0].Height = oh;

        innerHeightOffset = InnerMargins.Top;
        usedHeight = OuterMargins.Top;
      }


      double formattedHeight = formattedContent.Height;

      //Если всё нормально и текст сразу вставляется
      if (formattedHeight <= oh || System.Math.Abs(formattedHeight - oh) < 0.001)
      {
        this.splitResult = 1;

        boxes[0].Height = formattedHeight;
        // Continuing the example with text height 60 and bottom margins of 10 outer and 5 inner:
        // boxes[1] is 60 + 5 + 5 = 70, boxes[2] is 70 + 10 + 10 = 90, and usedHeight ends at 10 +
        // 10 + 70 = 90. Both heights are capped at what is available.
        boxes[1].Height = formattedHeight + innerHeightOffset + InnerMargins.Bottom;

        if (boxes[1].Height > innerHeight)
        {
          boxes[1].Height = innerHeight;
        }


        boxes[2].Height = boxes[1].Height + outerHeightOffset + OuterMargins.Bottom;

        if (boxes[2].Height > height)
        {
          boxes[2].Height = height;
        }

        usedHeight += OuterMargins.Bottom;
      }
      else //в противном случае разбиваем его... the part of a formattedContent can't be placed in the specified area
      {
        double localFormattedHeight = 0;
        // Some lines fit: the text box takes their height, and boxes[1] takes all the space left
        // without a bottom margin, since the content goes on past the break.
        if (formattedContent.GetLineCountByHeight(oh, out localFormattedHeight) > 0)
        {
          boxes[0].Height = localFormattedHeight;
          boxes[1].Height = oh + innerHeightOffset;

          this.splitResult = 0;
        }
        else
        {
          this.splitResult = -1;
          this.passCount = 0;
        }
      }


      //Если вторая итерация and more -- корректировка TOP после первой попытки вставки
      if (this.passCount > 1) //Because on first pass height is already corrected by outer top margin
      {
        // On later passes no top margins were reserved, so all three boxes start at y.
        boxes[0].Top = y;
        boxes[1].Top = y;
        boxes[2].Top = y;
      }

      // usedHeight tells the caller how much vertical space this pass used, including the top
      // outer margin on the first pass.
      usedHeight += boxes[1].Height;

      return this.splitResult;
    }


    internal override void DrawContent(MivaFen.Graphics.PdfGraphics graphics, double x, double y, double width, double height, MivaFen.Graphics.PdfVisualRectangle[] boxes)
    {
      MivaFen.Graphics.FormattedContent.PdfFormattedContent c1 = null;

      // DrawContent expects page graphics, because the cast is used to get the page passed to the
      // draw handlers.
      OnBeforeContentDraw((graphics as MivaFen.Graphics.PdfPageGraphics).Container as PdfPage, boxes);

      // A result of -1 draws nothing but still fires the before and after handlers.
      if (this.splitResult == 1)
      {
        c1 = formattedContent;
      }
      else if (this.splitResult == 0)
      {
        // Draws only the part that fits, taken by the same box size that LayoutContent measured,
        // so it depends on splitResult from that call.
        c1 = formattedContent.SplitByBox(boxes[0].Width, boxes[0].Height, true);
      }

      if (c1 != null)
      {
        if (Background != null)
        {
          // The background fills boxes[1] and is marked as an artifact, so it stays out of the
          // logical structure.
          graphics.BeginArtifactMarkedContent();
          graphics.DrawRectangle(Background, boxes[1].Left, boxes[1].Top, boxes[1].Width, boxes[1].Height);
          graphics.EndMarkedContent();
        }

        graphics.DrawFormattedContent(c1, boxes[0].Left, boxes[0].Top);

      }

      OnAfterContentDraw((graphics as MivaFen.Graphics.PdfPageGraphics).Container as PdfPage, boxes);
    }


    /// <summary>
    /// Adds one "Div" element for this content to the parent. Each paragraph without an element
    /// gets a new "P" element, and its blocks get "Span" elements, or "Link" elements when they
    /// have an action. Paragraphs that already have an element, for example from a split part, are
    /// attached as they are.
    /// </summary>
    internal override void BuildStructureElement(MivaFen.LogicalStructure.PdfStructureElement parentElement)
    {
      if (structureElement == null)
      {
        structureElement = new MivaFen.LogicalStructure.PdfStructureElement("Div");
      }

      parentElement.AppendChild(structureElement);

      for (int i = 0; i < formattedContent.Paragraphs.Count; i++)
      {
        if (formattedContent.Paragraphs[i].StructureElement == null)
        {
          MivaFen.LogicalStructure.PdfStructureElement structureElement1 = new MivaFen.LogicalStructure.PdfStructureElement("P");
          // The paragraph element only groups its block elements and produces no marked content of
          // its own.
          structureElement1.GenerateMarkedContentSequence = false;
          
          formattedContent.Paragraphs[i].StructureElement = structureElement1;

          MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[i].Blocks;

          for (int j = 0; j < blocks.Count; j++)
          {
            if (blocks[j].StructureElement == null)
            {
              if (blocks[j].Action == null)
              {
                blocks[j].StructureElement = new MivaFen.LogicalStructure.PdfStructureElement("Span"); // span for Text or such
              }
              else
              {
                blocks[j].StructureElement = new MivaFen.LogicalStructure.PdfStructureElement("Link");
              }
            }

            structureElement1.AppendChild(blocks[j].StructureElement);
          }

          structureElement.AppendChild(structureElement1);
        }
        else
        {
          structureElement.AppendChild(formattedContent.Paragraphs[i].StructureElement);
        }
      }


    }


    /// <summary>
    /// Gets string that represents the formatted content.
    /// </summary>
    public override string ToString()
    {
      return formattedContent.ToString();
    }

  }
}
#endregion


#region PdfDigitalSignatureLtv.cs
namespace MivaFen.DigitalSignatures
{
  public abstract class PdfBaseDigitalSignature
  {
    /// <summary>
    /// Every metadata property reads or writes this dictionary, and the offset properties read
    /// positions recorded on it.
    /// </summary>
    private MivaFen.NetCore.PdfSignatureDictionary signatureDictionary;
    protected System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
    protected PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

    /// <summary>
    /// Holds reserved signature space in bytes; it is written through ContentsLength.
    /// </summary>
    protected int contentsLength = 4;


    /// <summary>
    /// Initializes the PdfBaseDigitalSignature class.
    /// </summary>
    protected PdfBaseDigitalSignature()
    {
    }

    internal MivaFen.NetCore.PdfSignatureDictionary InternalSignatureDictionary
    {
      get
      {
        return signatureDictionary;
      }

      set
      {
        signatureDictionary = value;
      }
    }


    /// <summary>
    /// Gets signature dictionary.
    /// </summary>
    public MivaFen.Core.Cos.PdfCosDictionary SignatureDictionary
    {
      get
      {
        return signatureDictionary;
      }
    }


    /// <summary>
    /// Location where the document was signed.
    /// </summary>
    public string Location
    {
      get
      {
        // A missing entry reads as an empty string, and a null value is stored as a null entry.
        return signatureDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.Location, "");
      }
      set
      {
        signatureDictionary[MivaFen.Core.PdfNames.Location] = value != null ? new MivaFen.Core.Cos.PdfCosString(value) : null;
      }
    }


    /// <summary>
    /// Reason for signing (e.g. 'I agree ...').
    /// </summary>
    public string Reason
    {
      get
      {
        return signatureDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.Reason, "");
      }
      set
      {
        signatureDictionary[MivaFen.Core.PdfNames.Reason] = value != null ? new MivaFen.Core.Cos.PdfCosString(value) : null;
      }
    }


    /// <summary>
    /// Name(signer certificate common name).
    /// </summary>
    public string Name
    {
      get
      {
        return signatureDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.Name, "");
      }
      set
      {
        signatureDictionary[MivaFen.Core.PdfNames.Name] = value != null ? new MivaFen.Core.Cos.PdfCosString(value) : null;
      }
    }


    /// <summary>
    /// Contact information (e-mail ...).
    /// </summary>
    public string ContactInfo
    {
      get
      {
        return signatureDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.ContactInfo, "");
      }
      set
      {
        signatureDictionary[MivaFen.Core.PdfNames.ContactInfo] = value != null ? new MivaFen.Core.Cos.PdfCosString(value) : null;
      }
    }


    /// <summary>
    /// Signature creation date.
    /// </summary>
    public System.DateTime SignatureDate
    {
      get
      {
        // A missing date entry reads as DateTime.MinValue.
        string dn = signatureDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.M, null);
        if (dn != null)
          return MivaFen.NetCore.PdfStreamLiteralValue.ParsePdfDate(dn);

        return System.DateTime.MinValue;
      }
      set
      {
        // DateTime.MinValue written here stores the current local time instead, so MinValue cannot
        // round-trip.
        string valueString = MivaFen.NetCore.PdfStreamLiteralValue.ToPdfDateString(value == System.DateTime.MinValue ? System.DateTime.Now : value); // if value == DateTime.MinValue - set current date
        signatureDictionary[MivaFen.Core.PdfNames.M] = new MivaFen.Core.Cos.PdfCosString(valueString);
      }
    }


    /// <summary>
    /// Certificate related to digital signature.
    /// </summary>
    public virtual System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
    {
      get
      {
        return certificate;
      }
      set
      {
        // Setting a certificate also sets Name to the certificate's simple name; setting null
        // leaves Name as it was.
        certificate = value;

        if (certificate != null)
        {
          // Set the name of signer(certificate subject).
          Name = certificate.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false);
        }
      }
    }


    /// <summary>
    /// Gets or sets digest (hash) algorithm that will be used by signature.
    /// </summary>
    public virtual PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
    {
      get
      {
        return digestAlgorithm;
      }
      set
      {
        // Unknown is rejected, so the field never becomes Unknown through this setter.
        if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
        {
          throw new System.ArgumentOutOfRangeException("SignatureDigestAlgorithm cannot be Unknown.");
        }

        digestAlgorithm = value;
      }
    }


    /// <summary>
    /// Specifies how much space to reserve for signature. This space is reserved in bytes and converted to hex(2 hex chars per byte) after signing.
    /// </summary>
    internal int ContentsLength
    {
      get
      {
        return contentsLength;
      }

      set
      {
        contentsLength = value;
      }
    }


    internal long ContentsOffset
    {
      get
      {
        // Positions of the Contents and ByteRange values come from the signature dictionary.
        return signatureDictionary.ContentsStart;
      }
    }


    internal long ContentsEndOffset
    {
      get
      {
        return signatureDictionary.ContentsEnd;
      }
    }


    internal long ByteRangeOffset
    {
      get
      {
        return signatureDictionary.ByteRangeStart;
      }
    }


    //nullable
    internal virtual byte[] CreateSignatureContents(MivaFen.NetCore.SignedRangeStream converter)
    {
      // The base class produces no signature bytes, and derived signature types override this to
      // sign the ranges the stream gives.
      return null;
    }


    internal virtual int GetSignatureContentsLength()
    {
      // Base default for the size of the signature contents; derived types may override it.
      return 4096;
    }

  }
}
#endregion
