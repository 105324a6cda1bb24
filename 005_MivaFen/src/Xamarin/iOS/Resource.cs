/*
 * Stateless helpers for drawing strings: classify text by the character ranges it contains, pick a
 * text rendering mode from a pen and a brush, move an anchor point for alignment and angle, break
 * text into lines that fit the layout width, and trim a line collection to the layout height while
 * working out the first baseline. DisconnectWindow is the only helper that changes an argument,
 * the font's Bold and Italic flags, and it restores them before it returns. The outputs of
 * DisconnectWindow and TestIcon are meant to feed one another, since both depend on the same font
 * and layout options.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
  internal class Resource
  {
    internal static Int32 ConnectComponent(String text)
    {
      Int32 scriptType = 0;
      for (Int32 i = 0; i < text.Length; i++)
      {
        if (text[i] > 255 && scriptType == 0)
        {
          scriptType = 1;
        }
        if ((text[i] >= 0x1100 && text[i] <= 0x11FF) || (text[i] >= 0x3130 && text[i] <= 0x318F) || (text[i] >= 0xAC00 && text[i] <= 0xD7A3))
        {
          scriptType = 2;
          break;
        }
        if (text[i] >= 0x3400)
        {
          if (text[i] <= 0x9FFF)
          {
            scriptType = 3;
          }
        }
        if (text[i] >= 0x3040)
        {
          if (text[i] <= 0x30FF)
          {
            scriptType = 4;
            break;
          }
        }
      }
      return scriptType;
    }

    internal static PdfTextRenderingMode TestLine(PdfPen pen, PdfBrush brush)
    {
      // Each color needs both the object and its Color to be non-null; with neither, the text is
      // drawn invisibly.
      PdfTextRenderingMode renderingMode = PdfTextRenderingMode.NoFillNoStrokeText;

      if (pen != null && pen.Color != null && brush != null && brush.Color != null)
      {
        renderingMode = PdfTextRenderingMode.FillStrokeText;
      }
      else if (pen != null && pen.Color != null)
      {
        renderingMode = PdfTextRenderingMode.StrokeText;
      }
      else if (brush != null && brush.Color != null)
      {
        renderingMode = PdfTextRenderingMode.FillText;
      }
      return renderingMode;
    }

    /// <summary>
    /// Turns the alignment into offsets from the anchor. Example: Center with width 100 gives
    /// offsetX 50, so x 200 becomes a shifted x of 150; Middle uses half of font.CheckTextFile.
    /// </summary>
    internal static void CheckVector(Double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref Double x, ref Double y, Double angle)
    {
      Double offsetX = 0;
      Double offsetY = 0;

      if (verticalAlign == PdfStringVerticalAlign.Top)
      {
        offsetY = font.CheckTextFile;
      }
      if (verticalAlign == PdfStringVerticalAlign.Middle)
      {
        offsetY = font.CheckTextFile / 2;
      }
      if (verticalAlign == PdfStringVerticalAlign.Bottom)
      {
        offsetY = 0;
      }

      if (horizontalAlign == PdfStringHorizontalAlign.Left)
      {
        offsetX = 0;
      }
      if (horizontalAlign == PdfStringHorizontalAlign.Center)
      {
        offsetX = width / 2;
      }
      if (horizontalAlign == PdfStringHorizontalAlign.Right)
      {
        offsetX = width;
      }

      CopyPackage(ref x, ref y, offsetX, offsetY, angle);
    }

    internal static void CopyPackage(ref Double x, ref Double y, Double offsetX, Double offsetY, Double angle)
    {
      // X moves left by the horizontal offset and Y is increased by the vertical one;
      // PluginEventArgs.ConnectComponent gets both the original and the shifted point plus the
      // angle, and its out values replace x and y.
      Double shiftedX = x - offsetX;
      Double shiftedY = y + offsetY;

      PluginEventArgs.ConnectComponent(x, y, shiftedX, shiftedY, angle, out x, out y);
    }

    internal static List<String> DisconnectWindow(String text, PdfFont font, PdfStringLayoutOptions layout)
    {
      // Measures with Bold and Italic switched off, so line breaks are computed on the plain font;
      // the saved flags are put back after the loop.
      Boolean bold = font.Bold;
      Boolean italic = font.Italic;
      font.Bold = false;
      font.Italic = false;

      List<String> lines = new List<String>();
      Int32 fittedLength = 0;

      System.Text.StringBuilder builder = new System.Text.StringBuilder(text);

      builder.Replace(SolutionQueue.TestLine(25676), SolutionQueue.TestLine(18973));

      Double width;
      String remaining = builder.ToString();
      while (true)
      {
        width = layout.Width;
        // The 0.01 margin lets a run whose width equals the layout width still fit in spite of
        // rounding.
        fittedLength = font.GetFittedTextLength(remaining, width + 0.01, layout);
        if (fittedLength == 0)
        {
          break;
        }

        // Only the magnitude of a negative length is used as the split point.
        if (fittedLength < 0)
        {
          fittedLength = -fittedLength;
        }

        String line = remaining.Substring(0, fittedLength);
        lines.Add(line);

        // Stops once the whole remainder fits; otherwise it repeats on the rest. Example: 25
        // characters with 10 fitting per line give lines of 10, 10 and 5.
        if (fittedLength == remaining.Length)
        {
          break;
        }
        remaining = remaining.Substring(fittedLength);
      }

      font.Bold = bold;
      font.Italic = italic;
      return lines;
    }

    /// <summary>
    /// Keeps the lines that fit the layout height for the chosen vertical alignment and reports the
    /// first kept line's baseline through firstBaseline, which stays NaN if no branch sets it.
    /// </summary>
    internal static PdfTextLineCollection TestIcon(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out Double firstBaseline)
    {
      firstBaseline = Double.NaN;
      Double lineHeight = appearance.Font.SearchActivity;

      // A height of zero or less means no limit, and every line is kept.
      Boolean unlimitedHeight = layout.Height <= 0;
      List<PdfTextLine> visibleLines = new List<PdfTextLine>();

      if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
      {
        firstBaseline = appearance.Font.CheckTextFile;
        Double usedHeight = 0;
        for (Int32 i = 0; i < lines.Count; i++)
        {
          if (unlimitedHeight)
          {
            visibleLines.Add(lines[i]);
          }
          else
          {
            // The spacing adjustment is only applied after the second line is added. Example:
            // SearchActivity 12, adjustment 2, height 40: used height goes 12, 24, 38, then 52
            // exceeds 40 and three lines are kept.
            if (usedHeight + lineHeight - layout.Height > 0.001)
            {
              i = lines.Count;
            }
            else
            {
              visibleLines.Add(lines[i]);
              usedHeight += lineHeight;
              if (i > 0)
              {
                lineHeight = appearance.Font.SearchActivity + layout.LineSpacingAdjustment;
              }
            }
          }
        }
      }

      if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
      {
        // Total height counts one CheckTextFile for the first line and a spaced line height for
        // each further line; y starts at half of the space left over, which is negative when the
        // text is taller than the box.
        Double textHeight = appearance.Font.CheckTextFile + ((lines.Count - 1) * (lineHeight + layout.LineSpacingAdjustment));
        Double y = (layout.Height - textHeight) / 2;

        Double currentHeight = lineHeight;
        for (Int32 i = 0; i < lines.Count; i++)
        {
          if (i == 0)
          {
            currentHeight = appearance.Font.CheckTextFile;
          }
          else
          {
            currentHeight = lineHeight;
          }
          if (unlimitedHeight)
          {
            if (Double.IsNaN(firstBaseline))
            {
              firstBaseline = y + appearance.Font.CheckTextFile;
            }
            visibleLines.Add(lines[i]);
          }
          else
          {
            // Lines whose bottom would not pass CheckTextFile are skipped but still advance y, so
            // text that overflows loses lines from the top.
            if (y + lineHeight > appearance.Font.CheckTextFile)
            {
              if (Double.IsNaN(firstBaseline))
              {
                firstBaseline = y + appearance.Font.CheckTextFile;
              }
              if (y + currentHeight > layout.Height)
              {
                i = lines.Count;
                continue;
              }
              else
              {
                visibleLines.Add(lines[i]);
              }
            }
            y += currentHeight;
            if (i > 0)
            {
              lineHeight = appearance.Font.SearchActivity + layout.LineSpacingAdjustment;
            }
          }
        }
      }

      if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
      {
        // Walks from the last line upward from the bottom edge, inserting each kept line at the
        // front to keep the original order.
        Double y = layout.Height;

        for (Int32 i = lines.Count - 1; i >= 0; i--)
        {
          if (unlimitedHeight)
          {
            if (i == 0)
            {
              firstBaseline = y;
            }
            visibleLines.Insert(0, lines[i]);
            y -= lineHeight;
          }
          else
          {
            // A line is kept only while its top stays above zero; the first one that does not fit
            // ends the walk, and firstBaseline is set to the last line kept.
            if (y - appearance.Font.CheckTextFile > 0)
            {
              visibleLines.Insert(0, lines[i]);
              y -= lineHeight;

              if (i == 0)
              {
                firstBaseline = y + lineHeight;
              }
            }
            else
            {
              firstBaseline = y + lineHeight;
              i = -1;
              continue;
            }

            if (i > 0)
            {
              lineHeight = appearance.Font.SearchActivity + layout.LineSpacingAdjustment;
            }
          }
        }
      }
      return new PdfTextLineCollection(visibleLines);
    }

    /// <summary>
    /// A null string counts as zero occurrences.
    /// </summary>
    internal static Int32 OpenPlugin(String text, Char character)
    {
      Int32 count = 0;
      if (text != null)
      {
        for (Int32 i = 0; i < text.Length; i++)
        {
          if (text[i] == character)
          {
            count++;
          }
        }
      }
      return count;
    }
  }
}
