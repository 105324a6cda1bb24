/*
 * Implements the TextFileQueue text part that ChangeResource builds when the font's HideTextFile
 * is false. It trims its string, measures it with the font's CopyPartition, wraps it through
 * ActionAttribute.EditAspect, writes encoded bytes to a stream, and splits it into word, space and
 * newline parts. Each new instance starts with the PathTable.childId marker, and SplitBookmark
 * relabels its one-character separator parts.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class DriveInvoker : TextFileQueue
    {
        internal DriveInvoker (string data, PdfFont font) : base (data, font)
        {
            // This is the default marker for a run of ordinary characters; SplitBookmark replaces
            // it only for single space or newline parts.
            renderInstructions = PathTable.childId;
        }

        internal override void ReplaceFile (char [] separators)
        {
            activeTextPart = activeTextPart.TrimStart (separators);
        }

        internal override void BatchBuildTreeNode (char [] separators)
        {
            activeTextPart = activeTextPart.TrimEnd (separators);
        }

        /// <summary>
        /// The kerning flag is ignored here, and the font measures the whole current string in one
        /// call.
        /// </summary>
        internal override double UpdateOptions (bool kerning)
        {
            return activeTextFont.CopyPartition (activeTextPart);
        }

        internal override PdfTextLineCollection DisableDrive (PdfStringLayoutOptions layoutOptions)
        {
            // Null options or a width of zero or less throw before any wrapping starts. Each
            // string returned by the wrapper becomes one line, as wide as the font measures it and
            // as tall as the font's FreeAddin.
            if (layoutOptions == null)
                throw new System.ArgumentNullException (SelectionResolver.NavigateProcess (82350));

            if (layoutOptions.Width <= 0)
                throw new System.ArgumentOutOfRangeException (SelectionResolver.NavigateProcess (82409));

            List<PdfTextLine> lines = new List<PdfTextLine> ();

            List<string> lineStrings = ActionAttribute.EditAspect (activeTextPart, activeTextFont, layoutOptions);

            for (int i = 0; i < lineStrings.Count; ++i)
            {
                PdfTextLine line = new WindowOptions (lineStrings [i], activeTextFont, new PdfVisualRectangle (0, 0, activeTextFont.CopyPartition (lineStrings [i]), activeTextFont.FreeAddin));

                lines.Add (line);
            }

            return new PdfTextLineCollection (lines);
        }

        internal override bool DisconnectPartition (System.IO.Stream inputStream, byte [] outputBuffer, byte [] swapBuffer, double stretchWidth)
        {
            byte [] encodedData = null;

            // Only trailing whitespace is dropped, so leading spaces still reach the encoded
            // output.
            string tempStr = activeTextPart.TrimEnd ();

            // A positive stretchWidth selects InsertWindow with that width, and zero or a negative
            // value selects NavigateForm. Either way the method returns false.
            if (stretchWidth > 0)
                encodedData = activeTextFont.InsertWindow (tempStr, stretchWidth, activeTextFont.ViewTreeNode);
            else
                encodedData = activeTextFont.NavigateForm (tempStr, activeTextFont.ViewTreeNode);

            FileManager.TestPackage (inputStream, encodedData);

            return false;
        }

        /// <summary>
        /// Runs of non-separator characters are gathered through startIndex and length, and each
        /// space or newline becomes its own part. For "ab c\n" it yields "ab" (childId), " "
        /// (marker 0), "c" (childId) and "\n" (marker 1). Two separators in a row give two separate
        /// one-character parts.
        /// </summary>
        internal override List<TextFileQueue> SplitBookmark ()
        {
            List<TextFileQueue> parts = new List<TextFileQueue> ();

            DriveInvoker textPart;

            int startIndex = 0;
            int length = 0;

            for (int i = 0; i < activeTextPart.Length; i++)
            {
                if (activeTextPart [i] == ' ' || activeTextPart [i] == '\n')
                {
                    if (length > 0)
                    {
                        textPart = new DriveInvoker (activeTextPart.Substring (startIndex, length), activeTextFont);
                        textPart.BuildFile = PathTable.childId;
                        parts.Add (textPart);
                        length = 0;
                    }

                    textPart = new DriveInvoker (activeTextPart.Substring (i, 1), activeTextFont);
                    textPart.BuildFile = activeTextPart [i] == ' ' ? (PathTable)0 : (PathTable)1;

                    parts.Add (textPart);
                }
                else
                {
                    if (length == 0)
                        startIndex = i;

                    length++;
                }
            }

            // Flushes the last word when the string does not end with a separator; an empty string
            // yields an empty list.
            if (length > 0)
            {
                textPart = new DriveInvoker (activeTextPart.Substring (startIndex, length), activeTextFont);
                textPart.BuildFile = PathTable.childId;
                parts.Add (textPart);
            }

            return parts;
        }
    }
}
