/*
 * Base for the pieces of a text line: the source text, its font, a writing direction and a
 * WindowToken kind that decides HideSolution. The virtual measure, trim, split and write methods
 * return empty defaults here and are overridden by subclasses. NavigateBuilder is the factory:
 * when the font's RebuildActivity is true it builds a RegistrySettings, which shapes and splits
 * the text, otherwise a WindowOptions.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class ContextEventArgs
    {
        #region Fields

        protected WindowToken syncObjectLength;
        protected PdfTextDirection childName;
        protected string keywordsHandle;
        protected PdfFont rootGenerator;

        #endregion Fields

        #region Constructors

        protected ContextEventArgs(string text, PdfFont font)
        {
            keywordsHandle = text;
            rootGenerator = font;
            // Defaults to left-to-right; subclasses overwrite childName in their constructors.
            childName = PdfTextDirection.LeftToRight;
        }

        #endregion Constructors

        #region Properties

        internal WindowToken CleanServer
        {
            get { return syncObjectLength; }
            set { syncObjectLength = value; }
        }

        internal bool HideSolution
        {
            // True for kind 0 or WindowToken.currentManager; ConditionSettings uses it to skip
            // trailing elements and to place extra spacing.
            get { return (int)syncObjectLength == 0 || syncObjectLength == WindowToken.currentManager; }
        }

        internal PdfTextDirection OpenStream
        {
            get { return childName; }
            set { childName = value; }
        }

        internal string ConnectFile
        {
            get { return keywordsHandle; }
        }

        internal PdfFont HideWindow
        {
            get { return rootGenerator; }
        }

        #endregion Properties

        #region Methods

        internal virtual void SearchGroup(char[] characters)
        {
        }

        internal virtual void HideCommand(char[] characters)
        {
        }

        /// <summary>
        /// Base width is 0, so an element that does not override this adds nothing to line widths.
        /// </summary>
        internal virtual double SplitAddin(bool includeOffsets)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection ShowIcon(PdfStringLayoutOptions options)
        {
            return null;
        }

        /// <summary>
        /// Base writes nothing and reports false.
        /// </summary>
        internal virtual bool ConnectVector(System.IO.Stream stream, byte[] buffer, byte[] scratch, double availableWidth)
        {
            return false;
        }

        internal virtual List<ContextEventArgs> RemoveStream()
        {
            return null;
        }

        internal static ContextEventArgs NavigateBuilder(string text, PdfFont font, PdfTextDirection direction)
        {
            // Only font is checked; text may be null and is passed on unchanged.
            if (font == null)
                throw new ArgumentNullException("ln");

            if (ReduceControl(text, font))
            {
                return new RegistrySettings(text, font, direction);
            }
            else
            {
                return new WindowOptions(text, font);
            }
        }

        internal static bool ReduceControl(string text, PdfFont font)
        {
            // The choice depends on the font alone; text is not read.
            return font.RebuildActivity;
        }

        #endregion Methods

        public override string ToString()
        {
            return ConnectFile;
        }
    }
}
