using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Provides text measuring and wrapping methods.
    /// </summary>
    public class PdfTextEngine
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the PdfTextEngine class.
        /// </summary>
        internal PdfTextEngine()
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns the size of a string as is without layout adjustments.
        /// </summary>
        public static PdfSize MeasureString(string s, PdfFont font)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s cannot be null.");
            }

            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            PdfSize size = new PdfSize();
            // Width is the unwrapped width of the whole string; line breaks in it are not treated
            // as new lines.
            size.Width = font.CalculateTextWidth(s);
            // Height is a single line height regardless of content.
            size.Height = font.LineHeight;

            return size;
        }

        /// <summary>
        /// Breaks the string into the array of lines fitting the specified width.
        /// </summary>
        /// <param name="s">The string to be wrapped.</param>
        /// <param name="font">The font to be used.</param>
        /// <param name="width">The line width.</param>
        /// <returns>The array of lines.</returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
        {
            return PdfTextEngine.WrapString(s, font, width, false);
        }

        /// <summary>
        /// Breaks the string into the array of lines fitting the specified width.
        /// </summary>
        /// <param name="s">The string to be wrapped.</param>
        /// <param name="font">The font to be used.</param>
        /// <param name="width">The line width.</param>
        /// <param name="forceLongWordsWrap">The value indicating whether the long words can be wrapped if not fit the width.</param>
        /// <returns>The array of lines.</returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s cannot be null.");
            }

            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            // A zero or negative width could never fit any text, so it is rejected before layout.
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
            }

            List<PdfTextLine> result = new List<PdfTextLine>();
            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
            layout.Width = width;
            layout.ForceLongWordsWrap = forceLongWordsWrap;

            var lines = TextLayoutHelper.SplitTextIntoLines(s, font, layout);

            for (var i = 0; i < lines.Count; ++i)
            {
                //remove trailing spaces.
                var line = lines[i].TrimEnd(new char[] { ' ', '\r', '\n', '\t' });

                // Each rectangle sits at the origin; the caller positions lines, the width is
                // measured after trimming.
                PdfTextLine textLine = new PdfTextLine(line, new PdfVisualRectangle(0, 0, font.CalculateTextWidth(line), font.LineHeight));
                result.Add(textLine);
            }

            return new PdfTextLineCollection(result);
        }

        /// <summary>
        /// Returns the height of the string wrapped by the specified width.
        /// </summary>
        /// <param name="s">The string to be wrapped.</param>
        /// <param name="font">The font to be used.</param>
        /// <param name="width">The width of the layout.</param>
        /// <returns>The height of the wrapped string.</returns>
        public static double GetStringHeight(string s, PdfFont font, double width)
        {
            return PdfTextEngine.GetStringHeight(s, font, width, false);
        }

        /// <summary>
        /// Returns the height of the string wrapped by the specified width.
        /// </summary>
        /// <param name="s">The string to be wrapped.</param>
        /// <param name="font">The font to be used.</param>
        /// <param name="width">The width of the string.</param>
        /// <param name="forceLongWordsWrap">The value indicating whether long words can be wrapped, if they don't fit in specified width. </param>
        /// <returns>The height of the wrapped string.</returns>
        public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            var lines = PdfTextEngine.WrapString(s, font, width, forceLongWordsWrap);
            // Height is line count times line height, e.g. 3 lines at 12 gives 36; an empty result
            // gives 0.
            return lines.Count * font.LineHeight;
        }

        /// <summary>
        /// Returns the string contents that fits in the specified rectangle.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The font to use for measuring.</param>
        /// <param name="width">The box width.</param>
        /// <param name="height">The box height.</param>
        /// <returns>The subset of the input string that fits in the specified dimensions. The input string itself when it's contents fits in the box or an empty string when no string contents fits the box specified by width and height parameters.</returns>
        public static string GetStringInBox(string s, PdfFont font, double width, double height)
        {
            return PdfTextEngine.GetStringInBox(s, font, width, height, false);
        }

        /// <summary>
        /// Returns the string contents that fits in the specified rectangle.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The font to use for measuring.</param>
        /// <param name="width">The box width.</param>
        /// <param name="height">The box height.</param>
        /// <param name="forceLongWordsWrap">The value indicating whether long words can be wrapped if they don't fit in specified width.</param>
        /// <returns>The subset of the input string that fits in the specified dimensions. The input string itself when it's contents fits in the box or an empty string when no string contents fits the box specified by width and height parameters.</returns>
        public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s cannot be null.");
            }

            if (font == null)
            {
                throw new ArgumentNullException("font cannot be null.");
            }

            // Height is not checked here; the line count computed below handles small or negative
            // values.
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
            }

            PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
            layout.Width = width;
            layout.ForceLongWordsWrap = forceLongWordsWrap;

            var lines = TextLayoutHelper.SplitTextIntoLines(s, font, layout);

            // Only whole lines count: height 30 with line height 12 allows 2 lines. A height under
            // one line gives an empty string; a negative height gives a negative count and the
            // loop adds nothing.
            var count = Math.Min((int)(height / font.LineHeight), lines.Count);

            var sb = new StringBuilder();

            for (var i = 0; i < count; i++)
            {
                // Lines are joined untrimmed and with no separator added, so the result keeps the
                // layout's own whitespace.
                sb.Append(lines[i]);
            }

            return sb.ToString();
        }

        #endregion
    }
}
