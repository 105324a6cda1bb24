using System;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Text
{
    /// <summary> A class to represent a text engine. </summary>
    public class PdfTextEngine
	{
	    /// <summary> Default constructor. </summary>
	    internal PdfTextEngine()
		{
		}
        
        /// <summary> Measures an string. </summary>
        ///
        /// <param name="s">	The string to measure. </param>
        /// <param name="font"> The font to use. </param>
        ///
        /// <returns> The width and the height of the measured string in a PdfSize structure. </returns>
        public static PdfSize MeasureString(string s, PdfFont font)
		{
		    // MeasureString always lays the text out left to right, whatever the script, and the
		    // height is the single line height of the font, not a wrapped height.
		    DialogType pdfstring = DialogType.ToggleForm(s, font, PdfTextDirection.LeftToRight);
            // The first argument is null, so no per-item widths are collected; false excludes the
            // trailing advance of each glyph from the measured width.
            double width = pdfstring.ConnectActivity(null, false);
            return new PdfSize() {Width = width, Height = font.EnableMemory};
		}

        /// <summary> Wraps a string. </summary>
        ///
        /// <param name="s">	The string to be wrapped. </param>
        /// <param name="font"> The font to be used. </param>
        /// <param name="width">The width of the line. </param>
        ///
        /// <returns> Wrapped string lines. </returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
		{
			return WrapString(s, font, width, false);
		}

        /// <summary> Wraps a string. </summary>
        ///
        /// <param name="s">					  The string to be wrapped. </param>
        /// <param name="font">				      The font to be used. </param>
        /// <param name="width">				  The width of the line. </param>
        /// <param name="forceLongWordsWrap"> Force long words wrap. </param>
        ///
        /// <returns> Wrapped string lines. </returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            // The remaining layout options keep their defaults here, including text direction and
            // line spacing adjustment.
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.Width = width;
            stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;
            return WrapString(s, font, stringLayoutOptions);
        }

        /// <summary> Wraps a string. </summary>
        ///
        /// <exception cref="ArgumentNullException"> Thrown when one or more required arguments are
        ///                                          null. </exception>
        ///
        /// <param name="s">						The string to be wrapped. </param>
        /// <param name="font">						The font to be used. </param>
        /// <param name="stringLayoutOptions">		Options for controlling the string layout. </param>
        ///
        /// <returns> Wrapped string lines. </returns>
        public static PdfTextLineCollection WrapString(string s, PdfFont font, PdfStringLayoutOptions stringLayoutOptions)
        {
            // A null options object is rejected before the string is built, because the text
            // direction is read from it.
            if (stringLayoutOptions == null)
            {
                throw new ArgumentNullException("stringLayoutOptions");
            }

            DialogType pdfstring = DialogType.ToggleForm(s, font, stringLayoutOptions.TextDirection);
            return pdfstring.ProcessLine(stringLayoutOptions);
        }

        /// <summary> Gets the height of the string when it's wrapped inside the area. </summary>
        ///
        /// <param name="s">	 The string. </param>
        /// <param name="font">	 The font. </param>
        /// <param name="width"> The width. </param>
        ///
        /// <returns> The height of the string. </returns>
        public static double GetStringHeight(string s, PdfFont font, double width)
        {
            return GetStringHeight(s, font, width, false);
        }

        /// <summary> Gets the height of the string when it's wrapped inside the area. </summary>
        ///
        /// <param name="s">					  The string. </param>
        /// <param name="font">				      The font. </param>
        /// <param name="width">				  The width. </param>
        /// <param name="forceLongWordsWrap">     Force long words wrap. </param>
        ///
        /// <returns> The height of the string. </returns>
        public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
        {
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.Width = width;
            stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;
            return GetStringHeight(s, font, stringLayoutOptions);
        }

        /// <summary> Gets the height of the string when it's wrapped inside the area. </summary>
        ///
        /// <exception cref="ArgumentNullException"> Thrown when one or more required arguments are
        ///                                          null. </exception>
        ///
        /// <param name="s">       The string. </param>
        /// <param name="font">    The font. </param>
        /// <param name="slo">     String layout options. </param>
        ///
        /// <returns> The height of the string. </returns>
        public static double GetStringHeight(string s, PdfFont font, PdfStringLayoutOptions slo)
        {
            if (slo == null)
            {
                throw new ArgumentNullException("slo");
            }

            // Only the width and long word flag are passed on, so the text is wrapped with default
            // options; the direction in slo is not used for the wrapping, only its line spacing
            // for the height.
            PdfTextLineCollection lineCollection = WrapString(s, font, slo.Width, slo.ForceLongWordsWrap);
            // Spacing is added between lines only: for 3 lines with a line height of 12 and an
            // adjustment of 2, the height is 3 * 12 + 2 * 2 = 40. An empty collection gives
            // -adjustment.
            return lineCollection.Count * font.EnableMemory + (lineCollection.Count - 1) * slo.LineSpacingAdjustment;
        }

        /// <summary> This method returns what is in the area based on the given width and height.
        ///           As much as it is contained in the area, it will be returned. </summary>
        ///
        /// <param name="s">	 The string to get parts of it in box. </param>
        /// <param name="font">	 The font to use to measure the string. </param>
        /// <param name="width"> The width of the area. </param>
        /// <param name="height">The height of the area. </param>
        ///
        /// <returns> The string in box. </returns>
        public static string GetStringInBox(string s, PdfFont font, double width, double height)
        {
            return GetStringInBox(s, font, width, height, false);
        }

        /// <summary> This method returns what is in the area based on the given width and height.
        ///           As much as it is contained in the area, it will be returned. </summary>
        ///
        /// <param name="s">					  The string to get parts of it in box. </param>
        /// <param name="font">				      The font to be used. </param>
        /// <param name="width">				  The width. </param>
        /// <param name="height">				  The height. </param>
        /// <param name="forceLongWordsWrap">     Force long words wrap. </param>
        ///
        /// <returns> The string in box. </returns>

        public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
        {
            PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
            stringLayoutOptions.Width = width;
            stringLayoutOptions.Height = height;
            stringLayoutOptions.ForceLongWordsWrap = forceLongWordsWrap;
            return GetStringInBox(s, font, stringLayoutOptions);
        }

        /// <summary> This method returns what is in the area based on the given width and height.
        ///           As much as it is contained in the area, it will be returned. </summary>
        ///
        /// <param name="s">       The string to get parts of it in box. </param>
        /// <param name="font">    The font. </param>
        /// <param name="slo">     String layout options. </param>
        /// 
        /// <returns> The string in box. </returns>
        public static string GetStringInBox(string s, PdfFont font, PdfStringLayoutOptions slo)
        {
            PdfTextLineCollection lineCollection = DialogType.ToggleForm(s, font, slo.TextDirection).ProcessLine(slo);
            int stringLineCount = 0;

            // If the full wrapped height fits, every line is kept.
            if (lineCollection.Count * font.EnableMemory + (lineCollection.Count - 1) * slo.LineSpacingAdjustment <= slo.Height)
            {
                stringLineCount = lineCollection.Count;
            }
            else
            {
                // Otherwise each line is counted as line height plus spacing, so the last line's
                // spacing is charged too. A 30 high box with 12 high lines and 2 spacing keeps
                // (int)(30 / 14) = 2 lines. The cast truncates, and a negative height gives zero
                // lines.
                stringLineCount = Math.Min((int)(slo.Height / (font.EnableMemory + slo.LineSpacingAdjustment)), lineCollection.Count);
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int index = 0; index < stringLineCount; index++)
            {
                // Lines are joined with nothing in between, so the break points where the text was
                // wrapped are not marked in the result.
                sb.Append(lineCollection[index].Text);
            }
            return sb.ToString();
        }
	}
}
