using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.iOS;
using System;
using System.Text;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Text engine.
    /// </summary>
    public class PdfTextEngine
    {
        internal PdfTextEngine()
        {
        }

        /// <summary>
        /// Calculates and returns the optimum size of a string if it is drawn with the specified font.
        /// </summary>
        /// <returns>Optimum size.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        public static PdfSize MeasureString(string s, PdfFont font)
        {
            // Width comes from the generic text-file layout for left-to-right direction; passing
            // no positioning array and false excludes trailing word spacing from the measured
            // length.
            double width = TextFileOptions.UpdateGroup(s, font, PdfTextDirection.LeftToRight).SplitBookmark(null, false);
            PdfSize ns = new PdfSize();
            ns.Width = width;
            // Height is one line of the font's line height, regardless of the string's content;
            // multi-line text needs GetStringHeight.
            ns.Height = font.FreeAddin;
            return ns;
        }

        /// <summary>
        /// Wraps string into text lines based on width constraint.
        /// </summary>
        /// <returns>The text lines.</returns>
        /// <param name="s">String to wrap.</param>
        /// <param name="font">Font.</param>
        /// <param name="width">Wrap width constraint.</param>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
        {
            return WrapString(s, font, width, false);
        }


        /// <summary>
        /// Wraps string into text lines based on width constraint.
        /// </summary>
        /// <returns>The text lines.</returns>
        /// <param name="s">String to wrap.</param>
        /// <param name="font">Font.</param>
        /// <param name="width">Wrap width constraint.</param>
        /// <param name="forceLongWordsWrap">Will force letter by letter wrap for long words which do not fit in single line of specified width. Otherwise words will be wrapped across multiple lines of specified width.</param>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.Width = width;
            stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;
            return WrapString(s, font, stringLayoutOptions);
        }



        /// <summary>
        /// Wraps string into text lines based on widh constraint.
        /// </summary>
        /// <returns>The text lines.</returns>
        /// <param name="s">String to wrap.</param>
        /// <param name="font">Font.</param>
        /// <param name="stringLayoutOptions">String layout options.</param>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, PdfStringLayoutOptions stringLayoutOptions)
        {
            if (stringLayoutOptions == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(82174));

            // Layout is chosen per string: complex-script strings go through the bidi word layout,
            // others through a plain layout, and each does its own wrapping.
            return TextFileOptions.UpdateGroup(s, font, stringLayoutOptions.TextDirection).ReplaceFile(stringLayoutOptions);
        }





        /// <summary>
        /// Gets the height of a string if it is drawn with the specified font and specified width.
        /// </summary>
        /// <returns>The string height.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        /// <param name="width">Wrap width constraint.</param>
        public static double GetStringHeight(string s, PdfFont font, double width)
        {
            return GetStringHeight(s, font, width, false);
        }


        /// <summary>
        /// Gets the height of a string if it is drawn with the specified font and specified width.
        /// </summary>
        /// <returns>The string height.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        /// <param name="width">Wrap width constraint.</param>
        /// <param name="forceLongWordsWrap">Will force letter by letter wrap for long words which do not fit in single line of specified width. Otherwise words will be wrapped across multiple lines of specified width.</param>
        public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.Width = width;
            stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;
            return GetStringHeight(s, font, stringLayoutOptions);
        }

        /// <summary>
        /// Gets the height of a string if it is drawn with the specified font and specified width.
        /// </summary>
        /// <returns>The string height.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        /// <param name="slo">String layout options.</param>
        public static double GetStringHeight(string s, PdfFont font, PdfStringLayoutOptions slo)
        {
            if (slo == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(82245));

            // The full layout options are forwarded, so wrapping uses the text direction set in slo.
            PdfTextLineCollection lines = WrapString(s, font, slo);
            // Line spacing is added only between lines. Example: line height 12, spacing 2, three
            // lines gives 12*3 + 2*2 = 40. With zero lines the result is -spacing.
            return font.FreeAddin * lines.Count + slo.LineSpacingAdjustment * (lines.Count - 1);
        }

        /// <summary>
        /// Gets part of the specified string which can be drawn inside specified box.
        /// </summary>
        /// <returns>Part of string.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        /// <param name="width">Width constraint.</param>
        /// <param name="height">Height constraint.</param>
        public static string GetStringInBox(string s, PdfFont font, double width, double height)
        {
            return GetStringInBox(s, font, width, height, false);
        }

        /// <summary>
        /// Gets part of the specified string which can be drawn inside specified box.
        /// </summary>
        /// <returns>Part of string.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        /// <param name="width">Width constraint.</param>
        /// <param name="height">Height constraint.</param>
        /// <param name="forceLongWordsWrap">Will force letter by letter wrap for long words which do not fit in single line of specified width. Otherwise words will be wrapped across multiple lines of specified width.</param>
        public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
        {
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.Width = width;
            stringLayoutOptions.Height = height;
            stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;
            return GetStringInBox(s, font, stringLayoutOptions);
        }

        /// <summary>
        /// Gets part of the specified string which can be drawn inside specified box.
        /// </summary>
        /// <returns>Part of string.</returns>
        /// <param name="s">String to measure.</param>
        /// <param name="font">Font.</param>
        /// <param name="slo">String layout options.</param>
        public static string GetStringInBox(string s, PdfFont font, PdfStringLayoutOptions slo)
        {
            // Unlike WrapString, this overload has no null check; a null slo throws
            // NullReferenceException here.
            PdfTextLineCollection lines = TextFileOptions.UpdateGroup(s, font, slo.TextDirection).ReplaceFile(slo);
            int linesToDraw = 0;
            // If every line fits including the inter-line gaps, all lines are taken.
            if (font.FreeAddin * lines.Count + slo.LineSpacingAdjustment * (lines.Count - 1) <= slo.Height)
            {
                linesToDraw = lines.Count;
            }
            else
            {
                // Otherwise each line is counted as height plus spacing, with one extra gap allowed
                // since the last line needs none. Example: height 26, line 12, spacing 2 gives
                // (int)(28/14) = 2 lines.
                linesToDraw = Math.Min((int)((slo.Height + slo.LineSpacingAdjustment) / (font.FreeAddin + slo.LineSpacingAdjustment)), lines.Count);
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < linesToDraw; i++)
            {
                // Line texts are joined with no separator, so any break characters must already be
                // part of each line's text.
                sb.Append(lines[i].Text);
            }

            return sb.ToString();
        }
    }
}
