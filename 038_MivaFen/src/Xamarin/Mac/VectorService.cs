using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

#if XAMARIN_MAC
using MivaFen.Xamarin.Mac;
#endif

namespace MivaFen.Xamarin.Mac
{
    internal class VectorService
    {
        #region Constructors and Destructors

        public VectorService()
        {
        }

        #endregion

        #region Methods


        internal static int SearchFunction(string text)
        {
            int scriptKind = 0;

            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 0xFF && scriptKind == 0)
                {
                    scriptKind = 1;
                }

                if (text[i] >= 0x1100 && text[i] <= 0x11FF || text[i] >= 0x3130 && text[i] <= 0x318F || text[i] >= 0xAC00 && text[i] <= 0xD7A3)
                {
                    scriptKind = 2;
                    break;
                }
                else if (text[i] >= 0x3400)
                {
                    if (text[i] <= 0x9FFF)
                    {
                        scriptKind = 3;
                    }
                }
                else if (text[i] >= 0x3040 && text[i] <= 0x30FF)
                {
                    scriptKind = 4;
                    break;
                }
            }

            int encodingMode = scriptKind;

            return encodingMode;
        }

        internal static PdfTextRenderingMode InsertToolbox(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode pdfTextRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;

            if (pen != null && pen.Color != null && brush != null &&
                brush.Color != null)
            {
                pdfTextRenderingMode = PdfTextRenderingMode.StrokeFillText;
            }
            else if (pen != null && pen.Color != null)
            {
                pdfTextRenderingMode = PdfTextRenderingMode.StrokeText;
            }
            else if (brush != null && brush.Color != null)
            {
                pdfTextRenderingMode = PdfTextRenderingMode.FillText;
            }

            return pdfTextRenderingMode;
        }

        internal static void BatchBuildSelection(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x,
            ref double y, double rotation)
        {
            double offsetX = 0;
            double offsetY = 0;


            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                offsetY = font.ExitTeltanex;
            }
            else if (verticalAlign == PdfStringVerticalAlign.Middle)
            {
                offsetY = font.ExitTeltanex / 2;
            }
            else if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                offsetY = 0;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Left)
            {
                offsetX = 0;
            }
            else if (horizontalAlign == PdfStringHorizontalAlign.Center)
            {
                offsetX = width / 2;
            }
            else if (horizontalAlign == PdfStringHorizontalAlign.Right)
            {
                offsetX = width;
            }


            PrintStore(ref x, ref y, offsetX, offsetY, rotation);
        }

        internal static void PrintStore(ref double x, ref double y, double offsetX, double offsetY, double rotation)
        {
            double x1 = x - offsetX;
            double y1 = y + offsetY;

            PathHelper.SearchFunction(x, y, x1, y1, rotation, out x, out y);
        }

        internal static List<string> Attach(string inputText, PdfFont font, PdfStringLayoutOptions layoutOptions)
        {
            bool bold = font.Bold;
            bool italic = font.Italic;

            font.Bold = false;
            font.Italic = false;

            var arrayList = new List<string>();
            int fittedTextLength = 0;

            System.Text.StringBuilder sb = new System.Text.StringBuilder(inputText);

            sb.Replace(ActionProvider.InsertToolbox(25360), ActionProvider.InsertToolbox(18657));

            string line = sb.ToString();

            do
            {
                double availableWidth = layoutOptions.Width + 0.01f;

                fittedTextLength = font.GetFittedTextLength(line, availableWidth, layoutOptions);

                if (fittedTextLength == 0)
                {
                    break;
                }

                if (fittedTextLength < 0)
                {
                    fittedTextLength = -fittedTextLength;
                }

                string text = line.Substring(0, fittedTextLength);

                arrayList.Add(text);

                if (fittedTextLength == line.Length)
                {
                    break;
                }

                line = line.Substring(fittedTextLength);
            }
            while (true);

            font.Bold = bold;
            font.Italic = italic;

            return arrayList;
        }

        internal static PdfTextLineCollection UpdateOptions(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline)
        {
            firstBaseline = double.NaN;
            double lineSpacing = appearance.Font.AddSelection;
            bool noSizeBounds = layout.Height <= 0;

            var allowedLines = new List<PdfTextLine>();

            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                firstBaseline = appearance.Font.ExitTeltanex;

                double height = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    if (noSizeBounds)
                    {
                        allowedLines.Add(lines[i]);
                    }
                    else
                    {
                        if (height + lineSpacing - layout.Height > 0.001) // 0.1% tolerance
                        {
                            i = lines.Count;
                        }
                        else
                        {
                            allowedLines.Add(lines[i]);
                            height += lineSpacing;

                            if (i > 0)
                            {
                                lineSpacing = appearance.Font.AddSelection + layout.LineSpacingAdjustment;
                            }
                        }
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                double height = appearance.Font.ExitTeltanex + (lines.Count - 1) * (lineSpacing + layout.LineSpacingAdjustment);

                double y2 = (layout.Height - height) / 2;

                double stepHeight = lineSpacing;

                for (int i = 0; i < lines.Count; i++)
                {
                    stepHeight = i == 0 ? appearance.Font.ExitTeltanex : lineSpacing;

                    if (noSizeBounds)
                    {
                        if (double.IsNaN(firstBaseline))
                        {
                            firstBaseline = y2 + appearance.Font.ExitTeltanex;
                        }
                        allowedLines.Add(lines[i]);
                    }
                    else
                    {
                        if (y2 + lineSpacing > appearance.Font.ExitTeltanex)
                        {
                            if (double.IsNaN(firstBaseline))
                            {
                                firstBaseline = y2 + appearance.Font.ExitTeltanex;
                            }
                            if (y2 + stepHeight > layout.Height)
                            {
                                i = lines.Count;
                                continue;
                            }
                            else
                            {
                                allowedLines.Add(lines[i]);
                            }
                        }

                        y2 += stepHeight;

                        if (i > 0)
                        {
                            lineSpacing = appearance.Font.AddSelection + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                double height = layout.Height;

                for (int i = lines.Count - 1; i >= 0; i--)
                {
                    if (noSizeBounds)
                    {
                        if (i == 0)
                        {
                            firstBaseline = height;
                        }
                        allowedLines.Insert(0, lines[i]);
                        height -= lineSpacing;
                    }
                    else
                    {
                        if (height - appearance.Font.ExitTeltanex > 0)
                        {
                            allowedLines.Insert(0, lines[i]);
                            height -= lineSpacing;

                            if (i == 0)
                            {
                                firstBaseline = height + lineSpacing;
                            }
                        }
                        else
                        {
                            firstBaseline = height + lineSpacing;
                            i = -1;
                            continue;
                        }

                        if (i > 0)
                        {
                            lineSpacing = appearance.Font.AddSelection + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            return new PdfTextLineCollection(allowedLines);
        }

        internal static int SelectProcess(string text, char character)
        {
            int newlineCount = 0;

            if (text != null)
            {
                for (int i = 0; i < text.Length; ++i)
                {
                    if (text[i] == character)
                    {
                        ++newlineCount;
                    }
                }
            }

            return newlineCount;
        }

        #endregion
    }
}
