/*
 * Plans how PDF text is drawn: it classifies a string's script, picks a text rendering mode from a
 * pen and brush, and works out anchor offsets for horizontal and vertical alignment. It also
 * splits text into lines that fit a width and keeps only the lines that fit a height.
 * GenerateServer produces the width-fitted pieces, ExitAssembly then filters wrapped lines by
 * vertical alignment, and ResolveSymbol passes its offsets through CheckLine to
 * ToolboxQueue.ConnectPlugin. The members are static and share no state; the only side effect is
 * GenerateServer's temporary change to the font's Bold and Italic flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Primitives;

namespace MivaFen.Uwp
{
    class MethodCollection
    {
        internal static int ConnectPlugin(string keywordsToken)
        {
            // Result codes: 0 means Latin-1 only (also for an empty string), 1 other non-Latin, 2
            // Korean, 3 CJK ideographs, 4 Japanese kana.
            int pathInput = 0;
            // Determine the script of the text.
            for (int i = 0; i < keywordsToken.Length; i++)
            {
                // Any character beyond Latin-1 marks the text as non-Latin.
                if (keywordsToken[i] > 0x00FF && pathInput == 0)
                {
                    pathInput = 1;
                }

                // Korean
                if (keywordsToken[i] >= 0x1100 && keywordsToken[i] <= 0x11FF
                    || keywordsToken[i] >= 0x3130 && keywordsToken[i] <= 0x318F
                    || keywordsToken[i] >= 0xAC00 && keywordsToken[i] <= 0xD7A3)
                {
                    // Korean and kana stop the scan at once, so "漢한" gives 2, while a CJK
                    // ideograph keeps scanning and can still be overridden.
                    pathInput = 2;
                    break;
                }

                // CJK Unified Ideographs Extension A and CJK Unified Ideographs Range: 3400–9FFF
                if (keywordsToken[i] >= 0x3400 && keywordsToken[i] <= 0x9FFF)
                {
                    pathInput = 3;
                }

                // Japanese.
                if (keywordsToken[i] >= 0x3040 && keywordsToken[i] <= 0x30FF)
                {
                    pathInput = 4;
                    break;
                }
            }

            return pathInput;
        }
        internal static PdfTextRenderingMode Disable(PdfPen keywordsToken, PdfBrush idInitialized)
        {
            // A pen or brush only counts when both it and its Color are non-null; with neither,
            // the text is invisible.
            PdfTextRenderingMode pathAvailable = PdfTextRenderingMode.NoFillNoStrokeText;

            if (keywordsToken != null && keywordsToken.Color != null && idInitialized != null && idInitialized.Color != null)
            {
                pathAvailable = PdfTextRenderingMode.FillThenStrokeText;
            }
            else if (keywordsToken != null && keywordsToken.Color != null)
            {
                pathAvailable = PdfTextRenderingMode.StrokeText;
            }
            else if (idInitialized != null && idInitialized.Color != null)
            {
                pathAvailable = PdfTextRenderingMode.FillText;
            }

            return pathAvailable;
        }
        internal static void ResolveSymbol(double keywordsToken, Graphics.PdfFont idInitialized, Graphics.PdfStringHorizontalAlign pathAvailable, Graphics.PdfStringVerticalAlign handler, ref double nodeMap, ref double wrapperAvailable, double childGenerator)
        {
            // num is the horizontal shift and num2 the vertical shift; an alignment value not
            // matched below leaves its shift at 0.
            double num = 0d;
            double num2 = 0d;

            if (handler == Graphics.PdfStringVerticalAlign.Top)
            {
                num2 = idInitialized.InsertActivity;
            }
            if (handler == Graphics.PdfStringVerticalAlign.Middle)
            {
                num2 = (idInitialized.InsertActivity / 2d);
            }
            if (handler == Graphics.PdfStringVerticalAlign.Bottom)
            {
                num2 = 0d;
            }

            if (pathAvailable == Graphics.PdfStringHorizontalAlign.Left)
            {
                num = 0;
            }
            if (pathAvailable == Graphics.PdfStringHorizontalAlign.Center)
            {
                // Example: width 100 with Center gives num = 50, so CheckLine moves an x of 200
                // back to 150.
                num = keywordsToken / 2;
            }
            if (pathAvailable == Graphics.PdfStringHorizontalAlign.Right)
            {
                num = keywordsToken;
            }

            // childGenerator is not used here and is only passed on as the last argument of
            // ToolboxQueue.ConnectPlugin.
            CheckLine(ref nodeMap, ref wrapperAvailable, num, num2, childGenerator);
        }
        internal static void CheckLine(ref double keywordsToken, ref double idInitialized, double pathAvailable, double handler, double nodeMap)
        {
            // The horizontal shift is subtracted and the vertical shift is added, so both moves
            // use the coordinate direction that ToolboxQueue.ConnectPlugin expects.
            double adjustedHorizontal = keywordsToken - pathAvailable;
            double adjustedVertical = idInitialized + handler;

            // Both ref values are read for the input and then overwritten through the out
            // parameters.
            ToolboxQueue.ConnectPlugin(keywordsToken, idInitialized, adjustedHorizontal, adjustedVertical, nodeMap, out keywordsToken, out idInitialized);
        }
        internal static List<String> GenerateServer(string keywordsToken, Graphics.PdfFont idInitialized, Graphics.PdfStringLayoutOptions pathAvailable)
        {
            // Bold and Italic are saved and cleared so that width is measured on the plain font;
            // they are restored after the loop.
            bool childInput = idInitialized.Bold;
            bool childGenerator = idInitialized.Italic;

            idInitialized.Bold = false;
            idInitialized.Italic = false;

            List<string> startCommand = new List<string>();

            int nodeMap = 0;

            StringBuilder stringBuilder = new StringBuilder(keywordsToken);
            // Each tab becomes a single space before measuring, so every tab takes up the width of
            // one space.
            stringBuilder.Replace("\t", " ");
            var wrapperAvailable = stringBuilder.ToString();

            while (true)
            {
                var actualMaxWidth = pathAvailable.Width;
                // The width gets 0.01 extra so that text whose width equals the limit is still
                // taken as fitting.
                nodeMap = idInitialized.GetFittedTextLength(wrapperAvailable, actualMaxWidth + 0.01f, pathAvailable);

                if (nodeMap == 0)
                {
                    break;
                }
                else
                {
                    // A negative fitted length is used by its absolute value, so it still counts
                    // as a valid piece length.
                    if (nodeMap < 0)
                    {
                        nodeMap = -nodeMap;
                    }

                    string text = wrapperAvailable.Substring(0, nodeMap);

                    startCommand.Add(text);

                    // The loop ends when the remainder fits whole or when nothing more fits; each
                    // pass cuts the fitted prefix off the text.
                    if (nodeMap == wrapperAvailable.Length)
                    {
                        break;
                    }
                    wrapperAvailable = wrapperAvailable.Substring(nodeMap);
                }
            }

            idInitialized.Bold = childInput;
            idInitialized.Italic = childGenerator;

            return startCommand;
        }
        internal static Graphics.Text.PdfTextLineCollection ExitAssembly(Graphics.Text.PdfTextLineCollection keywordsToken, Graphics.PdfStringAppearanceOptions idInitialized, Graphics.PdfStringLayoutOptions pathAvailable, out double handler)
        {
            // handler returns a vertical position for the first kept line; it stays NaN if no
            // branch sets it.
            handler = double.NaN;

            double nodeMap = idInitialized.Font.CopyDevice;
            // A height of 0 or less means there is no vertical limit, and every line is kept.
            bool wrapperAvailable = pathAvailable.Height <= 0;

            List<PdfTextLine> childGenerator = new List<PdfTextLine>();

            // Top.
            if (pathAvailable.VerticalAlign == Graphics.PdfStringVerticalAlign.Top)
            {
                handler = idInitialized.Font.InsertActivity;

                double currentOverlay = 0;

                for (int i = 0; (i < keywordsToken.Count); i++)
                {
                    if (wrapperAvailable)
                    {
                        childGenerator.Add(keywordsToken[i]);
                    }
                    else
                    {
                        double currentOverlayCopy = currentOverlay + nodeMap;

                        if (currentOverlayCopy - pathAvailable.Height > 0.001d)
                        {
                            i = keywordsToken.Count;
                            break;
                        }
                        else
                        {
                            childGenerator.Add(keywordsToken[i]);
                            currentOverlay += nodeMap;
                        }

                        if (i > 0)
                        {
                            nodeMap = idInitialized.Font.CopyDevice + pathAvailable.LineSpacingAdjustment;
                        }
                    }
                }
            }

            // Middle.
            if (pathAvailable.VerticalAlign == Graphics.PdfStringVerticalAlign.Middle)
            {
                // The block height is the first line's InsertActivity plus one step per further
                // line, and it is centred in the box. Example: Height 100, InsertActivity 12,
                // CopyDevice 14, no adjustment, 3 lines: expected 40, offset 30, handler 42.
                double expectedHeight = idInitialized.Font.InsertActivity + (keywordsToken.Count - 1) * (nodeMap + pathAvailable.LineSpacingAdjustment);
                double verticalOffset = (pathAvailable.Height - expectedHeight) / 2.0d;

                double currentOverlay = nodeMap;

                for (int i = 0; (i < keywordsToken.Count); i++)
                {
                    if (i == 0)
                    {
                        currentOverlay = idInitialized.Font.InsertActivity;
                    }
                    else
                    {
                        currentOverlay = nodeMap;
                    }

                    if (wrapperAvailable)
                    {
                        if (double.IsNaN(handler))
                        {
                            handler = verticalOffset + idInitialized.Font.InsertActivity;
                        }

                        childGenerator.Add(keywordsToken[i]);
                    }
                    else
                    {
                        // A line is kept only once the running offset has moved below the top
                        // edge; the scan stops at the first line that would cross Height.
                        if (verticalOffset + nodeMap > idInitialized.Font.InsertActivity)
                        {
                            if (double.IsNaN(handler))
                            {
                                handler = verticalOffset + idInitialized.Font.InsertActivity;
                            }

                            if (verticalOffset + currentOverlay > pathAvailable.Height)
                            {
                                i = keywordsToken.Count;
                                break;
                            }
                            else
                            {
                                childGenerator.Add(keywordsToken[i]);
                            }
                        }

                        verticalOffset += currentOverlay;

                        if (i > 0)
                        {
                            nodeMap = idInitialized.Font.CopyDevice + pathAvailable.LineSpacingAdjustment;
                        }
                    }
                }
            }

            // Bottom.
            if (pathAvailable.VerticalAlign == Graphics.PdfStringVerticalAlign.Bottom)
            {
                double verticalOffset = pathAvailable.Height;

                // Lines are walked from last to first and inserted at index 0, so the kept lines
                // stay in their original order.
                for (int i = keywordsToken.Count - 1; (i >= 0); i--)
                {
                    if (wrapperAvailable)
                    {
                        if (i == 0)
                        {
                            handler = verticalOffset;
                        }

                        childGenerator.Insert(0, keywordsToken[i]);
                        // With no height limit, lines are stacked upward from Height, and handler
                        // is the offset reached when the first line is placed.
                        verticalOffset -= nodeMap;
                    }
                    else
                    {
                        // A line is kept while its InsertActivity still fits above the current
                        // offset; at the first line that does not fit, handler is set back one
                        // step and the scan stops.
                        if (verticalOffset - idInitialized.Font.InsertActivity > 0)
                        {
                            childGenerator.Insert(0, keywordsToken[i]);

                            verticalOffset -= nodeMap;

                            if (i == 0)
                            {
                                handler = verticalOffset + nodeMap;
                            }

                            if (i > 0)
                            {
                                nodeMap = idInitialized.Font.CopyDevice + pathAvailable.LineSpacingAdjustment;
                            }
                        }
                        else
                        {
                            handler = verticalOffset + nodeMap;
                            break;
                        }
                    }
                }
            }

            return new PdfTextLineCollection(childGenerator);
        }
        internal static int PublishFile(string keywordsToken, char idInitialized)
        {
            // Counts how often the character occurs; a null or empty string gives 0.
            int pathAvailable = 0;

            if (keywordsToken != null)
            {
                for (int i = 0; i < keywordsToken.Length; i++)
                {
                    if (keywordsToken[i] == idInitialized)
                    {
                        pathAvailable++;
                    }
                }
            }

            return pathAvailable;
        }
    }
}
