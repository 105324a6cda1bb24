/*
 * Implements TextFileOptions for a string held in nextData and drawn with the font childId. It
 * trims, appends the text of DriveInvoker parts, and measures width either from the font alone or
 * with per-glyph advances. It also wraps text into lines or builds a single line, and writes
 * encoded bytes to a stream. The bytes are written either alone or with the font resource name,
 * size, rendering mode, spacing, scaling and offsets.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class FormCollection : TextFileOptions
    {
        internal FormCollection (string text, PdfFont font) : base (text, font)
        {
        }

        internal override void EditAspect (char[] separators)
        {
            nextData = nextData.TrimStart (separators);
        }

        internal override void DeleteAddin (char[] separators)
        {
            nextData = nextData.TrimEnd (separators);
        }

        /// <summary>
        /// Only DriveInvoker parts are appended; any other TextFileQueue is ignored without error.
        /// </summary>
        internal override void BuildPage (TextFileQueue part)
        {
            DriveInvoker textPart = part as DriveInvoker;

            if (textPart != null)
                nextData += textPart.PrintControl;
        }

        internal override double SplitBookmark (double[] glyphAdvances, bool kerning)
        {
            double width = 0;

            // With no advances the font measures the whole string at once.
            if (glyphAdvances == null || glyphAdvances.Length == 0)
                width = childId.CopyPartition (nextData);
            else
            {
                // Each character adds Size times GetCharWidth divided by 1000. From the second
                // character on, while advances remain, the gap between this advance and the
                // previous one, less the character's width, is added too. For example, Size 10,
                // glyph widths 500 and advances [0, 6] give 5 + 5 + (6 - 0 - 5) = 11. A NaN
                // advance is replaced by the previous advance plus the character's width, so it
                // adds nothing extra. Characters past the end of the advances add only their own
                // width.
                double prevAdvance = glyphAdvances [0];

                for (int i = 0; i < nextData.Length; i++)
                {
                    double charWidth = (childId.Size * childId.GetCharWidth (nextData [i]) / 1000);

                    width += charWidth;

                    if (i > 0 && i < glyphAdvances.Length)
                    {
                        double kerningValue = glyphAdvances [i];

                        if (double.IsNaN (kerningValue))
                            kerningValue = prevAdvance + charWidth;

                        width += (kerningValue - prevAdvance - charWidth);

                        prevAdvance = kerningValue;
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Null options or a width of zero or less throw. Every wrapped string becomes a line sized
        /// by the font, as in DriveInvoker.
        /// </summary>
        internal override PdfTextLineCollection ReplaceFile (PdfStringLayoutOptions layoutOptions)
        {
            if (layoutOptions == null)
                throw new System.ArgumentNullException (SelectionResolver.NavigateProcess (82350));

            if (layoutOptions.Width <= 0)
                throw new System.ArgumentOutOfRangeException (SelectionResolver.NavigateProcess (82409));

            List<PdfTextLine> lines = new List<PdfTextLine> ();

            List<string> lineStrings = ActionAttribute.EditAspect (nextData, childId, layoutOptions);

            for (int i = 0; i < lineStrings.Count; ++i)
            {
                PdfTextLine line = new WindowOptions (lineStrings [i], childId, new PdfVisualRectangle (0, 0, childId.CopyPartition (lineStrings [i]), childId.FreeAddin));

                lines.Add (line);
            }

            return new PdfTextLineCollection (lines);
        }

        /// <summary>
        /// Builds one unwrapped line from the whole string, sized the same way as the wrapped
        /// lines.
        /// </summary>
        internal override PdfTextLine BatchBuildTreeNode ()
        {
            return new WindowOptions (nextData, childId, new PdfVisualRectangle (0, 0, childId.CopyPartition (nextData), childId.FreeAddin));
        }

        internal override bool UpdateOptions (System.IO.Stream inputStream, byte [] outputBuffer, byte [] swapBuffer, double stretchWidth)
        {
            byte [] encodedData = null;

            // Unlike DriveInvoker, this trims both ends before encoding.
            string tempStr = nextData.Trim ();

            if (stretchWidth > 0)
                encodedData = childId.InsertWindow (tempStr, stretchWidth, childId.ViewTreeNode);
            else
                encodedData = childId.NavigateForm (tempStr, childId.ViewTreeNode);

            FileManager.TestPackage (inputStream, encodedData);

            return false;
        }

        internal override void DisableDrive (System.IO.Stream stream, byte [] outputBuffer, byte [] swapBuffer, string fontResourceName, PdfTextRenderingMode renderingMode, double wordSpacing, double [] glyphAdvances, double offsetX, double offsetY)
        {
            // DisposeServer receives the raw text before encoding. The encoder gets the
            // ImageInfo.ReduceOutline encoding, the glyph advances and the font's ViewTreeNode.
            childId.DisposeServer (nextData);

            byte [] encodedText = childId.NavigateForm ((PdfEncoding)ImageInfo.ReduceOutline, nextData, glyphAdvances, childId.ViewTreeNode);

            FileManager.UncheckGroup (stream, encodedText, fontResourceName, childId.Size, (int)renderingMode, childId.CharacterSpacing, childId.HorizontalScaling, wordSpacing, offsetX, offsetY);
        }
    }
}
