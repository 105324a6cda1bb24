using MivaFen.Win;
using System;
using System.Text;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Defines static methods to layout and measure text strings
    /// </summary>
    public class PdfTextEngine
    {
        /// <summary>
        /// The constructor is internal and every member is static, so code outside the library
        /// never creates an instance.
        /// </summary>
        internal PdfTextEngine()
        {
        }

        /// <summary>
        /// Measures the width and height of specified string using specified font.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The font.</param>
        /// <returns>string size</returns>
        public static PdfSize MeasureString(string s, PdfFont font)
        {
            // Left-to-right direction is fixed here because this overload takes no layout options.
            PathSite formatter = PathSite.OrderEditor(s, font, PdfTextDirection.LeftToRight);
            // The height is one line's height from the font, whatever the length of the string,
            // since nothing is wrapped.
            PdfSize size = new PdfSize { Width = formatter.FindTemplate((double[])null, false), Height = font.ChangePlugin };
            return size;
        }

        /// <summary>
        /// Splits the string into lines to fit specified width.
        /// </summary>
        /// <param name="s">The input string.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">The width.</param>
        /// <returns>text lines</returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
        {
            // Long words are kept whole unless the four-argument overload is used.
            return WrapString(s, font, width, false);
        }

        /// <summary>
        /// Splits the string into lines to fit specified width.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">maximum width</param>
        /// <param name="forceLongWordsWrap">flag indicating whether long words should be splitted</param>
        /// <returns>string lines</returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            // Only the width and long-word flag are set; every other option keeps the default of a
            // new options object.
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            slo.Width = width;
            slo.ForceLongWordsWrap = forceLongWordsWrap;

            return WrapString(s, font, slo);
        }

        /// <summary>
        /// Splits the string into lines to fit specified width.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <param name="font">The font.</param>
        /// <param name="stringLayoutOptions">The string layout options.</param>
        /// <returns>lines</returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, PdfStringLayoutOptions stringLayoutOptions)
        {
            // This check has to come before TextDirection is read on the next call.
            if (stringLayoutOptions == null)
            {
                throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(81972));
            }

            // The formatter gets the direction from the options, so wrapping follows the caller's
            // text direction.
            PathSite formatter = PathSite.OrderEditor(s, font, stringLayoutOptions.TextDirection);
            PdfTextLineCollection lines = formatter.SelectDisk(stringLayoutOptions);

            return lines;
        }

        /// <summary>
        /// Calculates the amount of vertical space which is required to layout the specified string.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">The width.</param>
        /// <returns>The amount of vertical space the string takes up</returns>
        public static double GetStringHeight(string s, PdfFont font, double width)
        {
            // Long words are kept whole by default.
            return GetStringHeight(s, font, width, false);
        }

        /// <summary>
        /// Calculates the amount of vertical space which is required to layout the specified string.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">The width.</param>
        /// <param name="forceLongWordsWrap">flag indicating whether long words should be splitted</param>
        /// <returns>The amount of vertical space the string takes up</returns>
        public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            // Only the width and long-word flag are set; line spacing stays at its default.
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            slo.Width = width;
            slo.ForceLongWordsWrap = forceLongWordsWrap;

            return GetStringHeight(s, font, slo);
        }

        /// <summary>
        /// Calculates the amount of vertical space which is required to layout the specified string.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="slo">The string layout options.</param>
        /// <returns>The amount of vertical space the string takes up</returns>
        public static double GetStringHeight(string s, PdfFont font, PdfStringLayoutOptions slo)
        {
            // This check has to come before slo is read for the width and spacing.
            if (slo == null)
            {
                throw new System.ArgumentNullException(ActivatorEditor.ConnectActivity(82043));
            }

            // Wrapping here uses only the width and long-word flag of slo, so its other settings
            // do not change the line count.
            PdfTextLineCollection lines = WrapString(s, font, slo.Width, slo.ForceLongWordsWrap);

            // n lines take n line heights plus n - 1 gaps. For example, 3 lines at 12 with spacing
            // 2 give 3*12 + 2*2 = 40.
            return lines.Count * font.ChangePlugin + (lines.Count - 1) * slo.LineSpacingAdjustment;
        }

        /// <summary>
        /// Returns the text from the input string that fits into the specified rectangle.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>text that fits into specified rectangle</returns>
        public static string GetStringInBox(string s, PdfFont font, double width, double height)
        {
            return GetStringInBox(s, font, width, height, false);
        }

        /// <summary>
        /// Returns the text from the input string that fits into the specified rectangle.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="forceLongWordsWrap">flag indicating whether long words should be splitted</param>
        /// <returns>text that fits into specified rectangle</returns>
        public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
        {
            PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
            slo.Width = width;
            slo.Height = height;
            slo.ForceLongWordsWrap = forceLongWordsWrap;

            return GetStringInBox(s, font, slo);
        }

        /// <summary>
        /// Returns the text from the input string that fits into the specified rectangle.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="slo">The string laytout options.</param>
        /// <returns>text that fits into specified rectangle</returns>
        public static string GetStringInBox(string s, PdfFont font, PdfStringLayoutOptions slo)
        {
            var formatter = PathSite.OrderEditor(s, font, slo.TextDirection);
            PdfTextLineCollection lines = formatter.SelectDisk(slo);

            // If no line fits, the count stays zero and the result is an empty string.
            int lineCount = 0;

            // When the whole wrapped text fits the height, every line is kept.
            if (lines.Count * font.ChangePlugin + (lines.Count - 1) * slo.LineSpacingAdjustment <= slo.Height)
            {
                lineCount = lines.Count;
            }
            else
            {
                lineCount = Math.Min((int)((slo.Height + slo.LineSpacingAdjustment) / (font.ChangePlugin + slo.LineSpacingAdjustment)), lines.Count);
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < lineCount; i++)
            {
                // Line texts are joined with nothing in between, so any separator has to be part
                // of each line's Text already.
                sb.Append(lines[i].Text);
            }

            return sb.ToString();
        }
    }
}
