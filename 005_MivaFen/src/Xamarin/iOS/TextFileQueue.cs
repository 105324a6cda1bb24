/*
 * Base for text parts that hold a string and a font. Its virtual trimming, measuring, wrapping,
 * encoding and splitting members do nothing or return 0, null or false until a subclass overrides
 * them. ChangeResource picks the subclass from the font. Each part also carries a PathTable marker
 * and a text direction that starts as left-to-right.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class TextFileQueue
    {
        protected PathTable renderInstructions;
        protected PdfTextDirection textDirection;
        protected string activeTextPart;
        protected PdfFont activeTextFont;

        protected TextFileQueue (string data, PdfFont font)
        {
            activeTextPart = data;
            activeTextFont = font;
            textDirection = PdfTextDirection.LeftToRight;
        }

        internal PathTable BuildFile
        {
            get { return renderInstructions; }
            set { renderInstructions = value; }
        }

        /// <summary>
        /// True for marker 0, which DriveInvoker.SplitBookmark gives to space parts, or for
        /// PathTable.nextData.
        /// </summary>
        internal bool UpdateGroup { get { return renderInstructions == 0 || renderInstructions == PathTable.nextData; } }

        internal PdfTextDirection ExitGroup
        {
            get { return textDirection; }
            set { textDirection = value; }
        }

        internal string PrintControl { get { return activeTextPart; } }

        internal PdfFont OrderForm { get { return activeTextFont; } }

        internal virtual void ReplaceFile (char [] separators)
        {
        }

        internal virtual void BatchBuildTreeNode (char [] separators)
        {
        }

        internal virtual double UpdateOptions (bool kerning)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection DisableDrive (PdfStringLayoutOptions layoutOptions)
        {
            return null;
        }

        internal virtual bool DisconnectPartition (System.IO.Stream inputStream, byte [] outputBuffer, byte [] swapBuffer, double stretchWidth)
        {
            return false;
        }

        internal virtual List<TextFileQueue> SplitBookmark ()
        {
            return null;
        }

        /// <summary>
        /// A null font throws before anything else. The direction argument reaches only StoreTree,
        /// because DriveInvoker always starts left-to-right.
        /// </summary>
        internal static TextFileQueue ChangeResource (string text, PdfFont font, PdfTextDirection textDirection)
        {
            if (font == null)
                throw new System.ArgumentNullException (SelectionResolver.NavigateProcess (82284));

            if (FreeAddin (text, font))
                return new StoreTree (text, font, textDirection);
            else
                return new DriveInvoker (text, font);
        }

        /// <summary>
        /// The text is never examined; the font's HideTextFile alone decides which subclass is
        /// built.
        /// </summary>
        internal static bool FreeAddin (string text, PdfFont font)
        {
            return font.HideTextFile;
        }

        public override string ToString ()
        {
            return PrintControl;
        }
    }
}
