/*
 * Base type for text items that carry a string, a PdfFont, a text direction and a ConnectionList
 * value. The static FormatMemory factory chooses the concrete subclass from the font, and the
 * virtual members supply do-nothing defaults for subclasses to override.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class TemplateStack
    {
        protected ConnectionList handler;
        protected PdfTextDirection nodeMap;
        protected string wrapperAvailable;
        protected PdfFont childGenerator;

        /// <summary>
        /// The constructor is protected, so instances come from subclasses or FormatMemory. The
        /// direction starts as LeftToRight until IncreaseXmlFile changes it.
        /// </summary>
        protected TemplateStack(string text, PdfFont font)
        {
            wrapperAvailable = text;
            childGenerator = font;
            nodeMap = PdfTextDirection.LeftToRight;
        }

        internal ConnectionList DeleteGroup
        {
            get
            {
                return handler;
            }
            set
            {
                handler = value;
            }
        }

        /// <summary>
        /// True when handler has never been set or equals ConnectionList.idInitialized; any other
        /// value gives false.
        /// </summary>
        internal bool RegisterOutline => handler == default(ConnectionList) || handler == ConnectionList.idInitialized;

        internal PdfTextDirection IncreaseXmlFile
        {
            get
            {
                return nodeMap;
            }
            set
            {
                nodeMap = value;
            }
        }

        internal string InsertActivity
        {
            get
            {
                return wrapperAvailable;
            }
        }

        internal PdfFont CopyDevice
        {
            get
            {
                return childGenerator;
            }
        }

        internal virtual void PrintActivity(char[] characters)
        {
        }

        internal virtual void ViewSelection(char[] characters)
        {
        }

        /// <summary>
        /// These defaults return 0.0, null or false, so callers get those values from any subclass
        /// that does not override them.
        /// </summary>
        internal virtual double CopyAction(bool flag)
        {
            return 0.0;
        }

        internal virtual PdfTextLineCollection ProcessCondition(PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual bool FormatBitmap(Stream stream, byte[] data, byte[] buffer, double value)
        {
            return false;
        }

        internal virtual List<TemplateStack> ShowCommand()
        {
            return null;
        }

        /// <summary>
        /// Checks the font first because EnableControl reads it. If the font's QuoteMemory is true,
        /// the result is an XmlFileDictionary built with the given direction; otherwise it is a
        /// TeltanexService built without the direction argument.
        /// </summary>
        internal static TemplateStack FormatMemory(string text, PdfFont font, PdfTextDirection direction)
        {
            TemplateStack result;

            if (font == null)
            {
                throw new System.ArgumentNullException("font cannot be null.");
            }

            if (TemplateStack.EnableControl(text, font))
            {
                result = new XmlFileDictionary(text, font, direction);
            }
            else
            {
                result = new TeltanexService(text, font);
            }

            return result;
        }

        internal static bool EnableControl(string text, PdfFont font)
        {
            return font.QuoteMemory;
        }

        /// <summary>
        /// Returns the text given at construction.
        /// </summary>
        public override string ToString()
        {
            return this.InsertActivity;
        }
    }
}
