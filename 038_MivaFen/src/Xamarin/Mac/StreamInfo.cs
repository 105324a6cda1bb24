/*
 * Static, independent text layout helpers for string drawing. They classify a string's script,
 * choose a rendering mode from a pen and a brush, shift a drawing origin for alignment, wrap text
 * to the layout width, and drop wrapped lines that fall outside the layout height for the vertical
 * alignment. SplitAddin turns the alignment into offsets and passes them through DisposeAssistant
 * to DomainDictionary.BatchBuildMenu.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    class StreamInfo
    {
        #region Methods

        /// <summary>
        /// Returns 0 when every character is at most 255, 1 when any is above it, 3 for a character
        /// in 0x3400–0x9FFF, 2 at the first Hangul character and 4 at the first kana character; 2
        /// and 4 end the scan, so "a漢か" ends at 4.
        /// </summary>
        internal static int BatchBuildMenu(string fontHeader)
        {
            int nodeCollection = 0;
            int containerView = 0;

            while (containerView < fontHeader.Length)
            {
                // Only a 0 is raised to 1, so a later character above 255 never replaces an
                // earlier 3.
                if (fontHeader[containerView] > 255)
                {
                    if (nodeCollection == 0)
                    {
                        nodeCollection = 1;
                    }
                }

                if (fontHeader[containerView] >= 0x1100 && fontHeader[containerView] <= 0x11FF ||
                    fontHeader[containerView] >= 0x3130 && fontHeader[containerView] <= 0x318F ||
                    fontHeader[containerView] >= 0xAC00 && fontHeader[containerView] <= 0xD7A3)
                {
                    nodeCollection = 2;
                    break;
                }

                // There is no break here, so a later Hangul or kana character can still replace
                // the 3.
                if (fontHeader[containerView] >= 0x3400)
                {
                    if (fontHeader[containerView] <= 0x9FFF)
                    {
                        nodeCollection = 3;
                    }
                }

                if (fontHeader[containerView] >= 0x3040)
                {
                    if (fontHeader[containerView] <= 0x30FF)
                    {
                        nodeCollection = 4;
                        break;
                    }
                }

                containerView++;
            }

            return nodeCollection;
        }

        /// <summary>
        /// Both colours give FillAndStrokeText, a coloured pen alone gives StrokeText, a coloured
        /// brush alone gives FillText, and anything else gives NoFillNoStrokeText.
        /// </summary>
        internal static PdfTextRenderingMode ReplaceView(PdfPen fontHeader, PdfBrush reasonPosition)
        {
            PdfTextRenderingMode nodeCollection = PdfTextRenderingMode.NoFillNoStrokeText;

            if (fontHeader != null)
            {
                if (fontHeader.Color != null && reasonPosition != null)
                {
                    if (reasonPosition.Color != null)
                    {
                        nodeCollection = PdfTextRenderingMode.FillAndStrokeText;
                        return nodeCollection;
                    }
                }
            }
            if (fontHeader != null)
            {
                if (fontHeader.Color != null)
                {
                    nodeCollection = PdfTextRenderingMode.StrokeText;
                    return nodeCollection;
                }

            }
            if (reasonPosition != null)
            {
                if (reasonPosition.Color != null)
                {
                    nodeCollection = PdfTextRenderingMode.FillText;
                }
            }

            return nodeCollection;
        }

        /// <summary>
        /// fontHeader acts as the text width and the font's DisableNetwork as the vertical extent;
        /// width 100 with Center, Middle and DisableNetwork 12 gives offsets 50 and 6, so point
        /// (200, 300) is passed on together with the shifted point (150, 306).
        /// </summary>
        internal static void SplitAddin(double fontHeader, PdfFont reasonPosition, PdfStringHorizontalAlign messageToken, PdfStringVerticalAlign outputHeader, ref double dataList, ref double nodeCollection, double variableList)
        {
            double containerView = 0;
            double serverView = 0;

            if (outputHeader == PdfStringVerticalAlign.Top)
            {
                serverView = reasonPosition.DisableNetwork;
            }

            if (outputHeader == PdfStringVerticalAlign.Middle)
            {
                serverView = reasonPosition.DisableNetwork / 2.0;
            }

            if (outputHeader == PdfStringVerticalAlign.Bottom)
            {
                serverView = 0;
            }

            if (messageToken == PdfStringHorizontalAlign.Left)
            {
                containerView = 0;
            }

            if (messageToken == PdfStringHorizontalAlign.Center)
            {
                containerView = fontHeader / 2.0;
            }

            if (messageToken == PdfStringHorizontalAlign.Right)
            {
                containerView = fontHeader;
            }

            DisposeAssistant(ref dataList, ref nodeCollection, containerView, serverView, variableList);
        }

        /// <summary>
        /// The original and shifted coordinates both go to DomainDictionary.BatchBuildMenu, and its
        /// out results overwrite fontHeader and reasonPosition.
        /// </summary>
        internal static void DisposeAssistant(ref double fontHeader, ref double reasonPosition, double messageToken, double outputHeader, double dataList)
        {
            double containerView = fontHeader - messageToken;
            double serverView = reasonPosition + outputHeader;
            DomainDictionary.BatchBuildMenu(fontHeader, reasonPosition, containerView, serverView, dataList, out fontHeader, out reasonPosition);
        }

        /// <summary>
        /// Wraps greedily: each pass asks the font how many leading characters of the remaining
        /// text fit the layout width, cuts them off as a line, and repeats on the rest.
        /// </summary>
        internal static List<string> ToggleServer(string fontHeader, PdfFont reasonPosition, PdfStringLayoutOptions messageToken)
        {
            bool privateDBSharedModel = reasonPosition.Bold;
            bool serverView = reasonPosition.Italic;

            // Bold and Italic are off while measuring, and the saved values are put back after the
            // loop.
            reasonPosition.Bold = false;
            reasonPosition.Italic = false;

            List<string> hintCapabilities = new List<string>();
            int locationOptions = 0;

            StringBuilder containerView = new StringBuilder(fontHeader);
            // Every occurrence of one PaneInfo.ReplaceView string is replaced with another before
            // any measuring.
            containerView.Replace(PaneInfo.ReplaceView(25676), PaneInfo.ReplaceView(18973));
            double containerView1;

            string test = containerView.ToString();

            do
            {
                containerView1 = messageToken.Width;
                locationOptions = reasonPosition.GetFittedTextLength(test, containerView1 + 0.01f, messageToken);

                // Zero means nothing more fits, so the loop ends and any remaining text is left
                // out.
                if (locationOptions == 0)
                {
                    break;
                }

                // A negative count is used as its magnitude, so it still consumes that many
                // characters.
                if (locationOptions < 0)
                {
                    locationOptions = -locationOptions;
                }

                string fingerView = test.Substring(0, locationOptions);
                hintCapabilities.Add(fingerView);

                // Stops once the whole remainder fits; if "hello world" fits 6 and then 5
                // characters, the lines are "hello " and "world".
                if (locationOptions == test.Length)
                {
                    break;
                }

                test = test.Substring(locationOptions);
            } while (true);

            reasonPosition.Bold = privateDBSharedModel;
            reasonPosition.Italic = serverView;

            return hintCapabilities;
        }

        /// <summary>
        /// Keeps the lines that fit the layout height for the vertical alignment and sets
        /// outputHeader to a vertical position for the first kept line; it stays NaN if no branch
        /// sets it. A height of zero or less keeps every line. The step between lines starts at
        /// CleanOptions and becomes CleanOptions plus LineSpacingAdjustment once a line other than
        /// index 0 has been handled.
        /// </summary>
        internal static PdfTextLineCollection QuoteDisk(PdfTextLineCollection fontHeader, PdfStringAppearanceOptions reasonPosition, PdfStringLayoutOptions messageToken, out double outputHeader)
        {
            outputHeader = double.NaN;
            double locationOptions = reasonPosition.Font.CleanOptions;
            bool isRectEmpty = messageToken.Height <= 0;
            List<PdfTextLine> bitView = new List<PdfTextLine>();

            if (messageToken.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                outputHeader = reasonPosition.Font.DisableNetwork;
                double sizeWidth = 0;

                for (int iter = 0; iter < fontHeader.Count; iter++)
                {
                    if (isRectEmpty)
                    {
                        bitView.Add(fontHeader[iter]);
                    }
                    else
                    {
                        // Lines are added while the running height plus the next step stays within
                        // the height plus 0.001; with CleanOptions 10, LineSpacingAdjustment 2 and
                        // height 35, the totals are 10, 20 and 32, and the fourth line (44) stops
                        // the loop.
                        if (sizeWidth + locationOptions - messageToken.Height > 0.001)
                        {
                            iter = fontHeader.Count;
                        }
                        else
                        {
                            bitView.Add(fontHeader[iter]);
                            sizeWidth += locationOptions;

                            if (iter > 0)
                            {
                                locationOptions = reasonPosition.Font.CleanOptions + messageToken.LineSpacingAdjustment;
                            }
                        }
                    }
                }
            }

            if (messageToken.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // The full text height is DisposeNetwork for the first line plus CleanOptions plus
                // LineSpacingAdjustment for each later line; the start offset centres that height
                // and is negative when the text is taller than the rectangle.
                double sizeHeight = reasonPosition.Font.DisableNetwork + ((fontHeader.Count - 1) * (locationOptions + messageToken.LineSpacingAdjustment));
                double sizeWidth = (messageToken.Height - sizeHeight) / 2;
                double sizeWidthTemp = locationOptions;

                for (int iter = 0; iter < fontHeader.Count; iter++)
                {
                    if (iter == 0)
                    {
                        sizeWidthTemp = reasonPosition.Font.DisableNetwork;
                    }
                    else
                    {
                        sizeWidthTemp = locationOptions;
                    }

                    if (isRectEmpty)
                    {
                        if (double.IsNaN(outputHeader))
                        {
                            outputHeader = sizeWidth + reasonPosition.Font.DisableNetwork;
                        }

                        bitView.Add(fontHeader[iter]);
                    }
                    else
                    {
                        // Lines that would still end above the top edge are skipped; with
                        // DisableNetwork 8, CleanOptions 10, three lines and height 20, the start
                        // is -4, the first line is skipped, the second is kept at position 12, and
                        // the third would reach 24, which ends the loop.
                        if (sizeWidth + locationOptions > reasonPosition.Font.DisableNetwork)
                        {

                            if (double.IsNaN(outputHeader))
                            {
                                outputHeader = sizeWidth + reasonPosition.Font.DisableNetwork;
                            }

                            if (sizeWidth + sizeWidthTemp > messageToken.Height)
                            {
                                iter = fontHeader.Count;
                                continue;
                            }
                            bitView.Add(fontHeader[iter]);
                        }

                        sizeWidth += sizeWidthTemp;

                        if (iter > 0)
                        {
                            locationOptions = reasonPosition.Font.CleanOptions + messageToken.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (messageToken.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Walks from the last line upward from the bottom edge and inserts each kept line
                // at the front, so the original order is kept.
                double sizeWidth = messageToken.Height;

                for (int iter = fontHeader.Count - 1; iter >= 0; iter--)
                {
                    if (isRectEmpty)
                    {
                        // With no usable height, every line is kept and outputHeader is the
                        // running value reached at index 0.
                        if (iter == 0)
                        {
                            outputHeader = sizeWidth;
                        }
                        bitView.Insert(0, fontHeader[iter]);
                        sizeWidth -= locationOptions;
                    }
                    else
                    {
                        // A line is kept only while the space left above it exceeds
                        // DisableNetwork; when the walk stops or reaches index 0, outputHeader
                        // becomes the remaining space plus the current step.
                        if (sizeWidth - reasonPosition.Font.DisableNetwork > 0)
                        {
                            bitView.Insert(0, fontHeader[iter]);
                            sizeWidth -= locationOptions;

                            if (iter == 0)
                            {
                                outputHeader = sizeWidth + locationOptions;
                            }
                        }
                        else
                        {
                            outputHeader = sizeWidth + locationOptions;
                            break;
                        }

                        if (iter > 0)
                        {
                            locationOptions = reasonPosition.Font.CleanOptions + messageToken.LineSpacingAdjustment;
                        }
                    }
                }
            }

            return new PdfTextLineCollection(bitView);
        }

        /// <summary>
        /// Counts the occurrences of reasonPosition; a null string gives 0.
        /// </summary>
        internal static int ShowDisk(string fontHeader, char reasonPosition)
        {
            int messageToken = 0;

            if (fontHeader != null)
            {
                for (int serverView = 0; serverView < fontHeader.Length; serverView++)
                {
                    if (fontHeader[serverView] == reasonPosition)
                    {
                        messageToken++;
                    }
                }
            }

            return messageToken;
        }
        #endregion
    }
}
