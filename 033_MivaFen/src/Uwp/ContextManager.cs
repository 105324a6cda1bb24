/*
 * Holds one run of text with its font, a direction and a kind value, and gives empty defaults for
 * the measuring, trimming, layout and writing hooks that subclasses override. A static factory
 * picks the concrete run type from the font. Line-building code reads the kind and the direction
 * through the properties to decide wrapping and ordering.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Uwp
{
    internal class ContextManager
    {
        /// <summary>
        /// Kind of the run, read by SortConfig and by line breaking; it changes only through
        /// BatchBuildBitmap.
        /// </summary>
        protected ViewEventArgs filterSet;
        protected PdfTextDirection nextName;
        protected string nextReason;
        protected PdfFont optionsCache;

        /// <summary>
        /// Direction starts as LeftToRight until SplitCondition is set.
        /// </summary>
        protected ContextManager(string text, PdfFont font)
        {
            nextReason = text;
            optionsCache = font;
            nextName = PdfTextDirection.LeftToRight;
        }

        internal ViewEventArgs BatchBuildBitmap
        {
            get
            {
                return filterSet;
            }

            set
            {
                filterSet = value;
            }
        }

        /// <summary>
        /// True only for the normal and childLock kinds; line building adds these runs without a
        /// width check, and childLock also ends the line.
        /// </summary>
        internal bool SortConfig
        {
            get
            {
                return filterSet == ViewEventArgs.normal || filterSet == ViewEventArgs.childLock;
            }
        }

        internal PdfTextDirection SplitCondition
        {
            get
            {
                return nextName;
            }

            set
            {
                nextName = value;
            }
        }

        internal string RebuildSymbol
        {
            get
            {
                return nextReason;
            }
        }

        internal PdfFont FreeReference
        {
            get
            {
                return optionsCache;
            }
        }

        internal virtual void DetachActivator(char[] trimChars)
        {
        }

        internal virtual void IncreaseStub(char[] trimChars)
        {
        }

        /// <summary>
        /// The base width is 0, so a run type that does not override this adds nothing to line
        /// widths.
        /// </summary>
        internal virtual double AddContext(bool applySpacing)
        {
            return 0;
        }

        internal virtual PdfTextLineCollection OpenDrive(PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual bool BuildTemplate(Stream stream, byte[] firstBuffer, byte[] secondBuffer, double offset)
        {
            return false;
        }

        internal virtual List<ContextManager> RegisterConnection()
        {
            return null;
        }

        /// <summary>
        /// Throws when font is null. Otherwise the font's ViewRegistry flag chooses ActivatorTree,
        /// which gets the direction, or DockingPaneStack, which does not.
        /// </summary>
        internal static ContextManager CleanXmlFile(string text, PdfFont font, PdfTextDirection direction)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            if (GenerateAddin(text, font))
            {
                return new ActivatorTree(text, font, direction);
            }

            return new DockingPaneStack(text, font);
        }


        internal static bool GenerateAddin(string text, PdfFont font)
        {
            return font.ViewRegistry;
        }

        public override string ToString()
        {
            return RebuildSymbol;
        }
    }
}
