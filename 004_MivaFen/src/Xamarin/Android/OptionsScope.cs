/*
 * Static text-layout helpers for PDF text drawing. They classify a string's script, pick a text
 * rendering mode from pen and brush, and offset an anchor point by alignment. They also split text
 * into lines that fit a width and trim a line collection to a box height. JoinImage turns the
 * alignment into offsets and hands them to ReduceOutline, which shifts the point and lets
 * OutlineEditor.ConnectForm produce the final coordinates. ConnectServer changes the font's Bold
 * and Italic while it measures and restores them before returning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.Android {
	internal class OptionsScope {
		/// <summary>
		/// Scans in order and returns 0 when every character is at most 255, or 1 when some
		/// character exceeds 255 but none falls in the listed ranges. It returns 3 after a
		/// character in 0x3400–0x9FFF, 2 at the first Hangul character and 4 at the first kana. The
		/// last two stop the scan, so whichever comes first wins. Example: "a中あ" stays 0 on 'a',
		/// becomes 1 and then 3 on 中 (0x4E2D), and ends at 4 on あ (0x3042).
		/// </summary>
		internal static int ConnectForm(string versionCache) {
			int codepageType = 0;
			int i = 0;
			while (i < versionCache.Length) {
				// The zero check keeps a later non-CJK character from overwriting a 3 already set.
				if (versionCache[i] > 255 && codepageType == 0) codepageType = 1;
				if ((versionCache[i] >= 0x1100 && versionCache[i] <= 0x11FF) || // hangul jamo
				   (versionCache[i] >= 0x3130 && versionCache[i] <= 0x318F) || // hangul compatibility jamo
				   (versionCache[i] >= 0xAC00 && versionCache[i] <= 0xD7A3)) // hangul syllables
				{
					codepageType = 2;
					break; // no further scan required
				}
				if ((versionCache[i] >= 0x3400 && versionCache[i] <= 0x9FFF)) codepageType = 3;
				if (versionCache[i] >= 0x3040 && versionCache[i] <= 0x30FF) // kana
				{
					codepageType = 4;
					break; // no further scan required
				}
				i++;
			}
			return codepageType;
		}
		/// <summary>
		/// Both colours set gives stroke plus fill, only the pen's gives stroke and only the
		/// brush's gives fill; with neither the result stays NoFillNoStrokeText.
		/// </summary>
		internal static PdfTextRenderingMode ShowDomain(PdfPen versionCache, PdfBrush currentHandler) {
			var renderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
			if ((versionCache != null) && (versionCache.Color != null) && (currentHandler != null) &&
				(currentHandler.Color != null)) renderingMode = PdfTextRenderingMode.StrokeFillText;
			else if ((versionCache != null) && (versionCache.Color != null)) renderingMode = PdfTextRenderingMode.StrokeText;
			else if ((currentHandler != null) && (currentHandler.Color != null)) renderingMode = PdfTextRenderingMode.FillText;
			return renderingMode;
		}
		/// <summary>
		/// Horizontal offset y is 0, half or all of the width versionCache, and vertical offset
		/// stackCache is all, half or none of the font's SortResource; an unmatched value leaves 0.
		/// Example: width 100, Center and Middle with SortResource 10 give 50 and 5, so point (200,
		/// 300) becomes (150, 305) before lastWrapper is applied.
		/// </summary>
		internal static void JoinImage(double versionCache, PdfFont currentHandler, PdfStringHorizontalAlign activeTimer,
			PdfStringVerticalAlign optionsCount,
			ref double sessionSet, ref double nodeCache, double lastWrapper) {
			double y = 0;
			double stackCache = 0;
			if (optionsCount == PdfStringVerticalAlign.Top) stackCache = currentHandler.SortResource;
			if (optionsCount == PdfStringVerticalAlign.Middle) stackCache = currentHandler.SortResource / 2;
			if (optionsCount == PdfStringVerticalAlign.Bottom) stackCache = 0;
			if (activeTimer == PdfStringHorizontalAlign.Left) y = 0;
			if (activeTimer == PdfStringHorizontalAlign.Center) y = versionCache / 2;
			if (activeTimer == PdfStringHorizontalAlign.Right) y = versionCache;
			ReduceOutline(ref sessionSet, ref nodeCache, y, stackCache, lastWrapper);
		}
		/// <summary>
		/// Shifts the point left by activeTimer and up by optionsCount. It passes both the original
		/// and the shifted point, plus sessionSet, to OutlineEditor.ConnectForm, whose out
		/// arguments overwrite the two ref coordinates.
		/// </summary>
		internal static void ReduceOutline(ref double versionCache, ref double currentHandler, double activeTimer, double optionsCount,
			double sessionSet) {
			var tempPointX = versionCache - activeTimer;
			var tempPointY = currentHandler + optionsCount;
			OutlineEditor.ConnectForm(versionCache, currentHandler, tempPointX, tempPointY, sessionSet, out versionCache,
				out currentHandler);
		}
		internal static List<string> ConnectServer(string versionCache, PdfFont currentHandler, PdfStringLayoutOptions activeTimer) {
			var bold = currentHandler.Bold;
			var italic = currentHandler.Italic;
			currentHandler.Bold = false;
			currentHandler.Italic = false;
			var result = new List<string>();
			int fittedTextLength;
			var changeText = new StringBuilder(versionCache);
			// One fixed string is replaced by another before measuring, so the returned lines hold
			// the replacement.
			changeText.Replace(TextFileStack.ShowDomain(25023), TextFileStack.ShowDomain(18305));
			var textString = changeText.ToString();
			double width;
			while (true) {
				width = activeTimer.Width;
				// The font reports how many leading characters fit in the width plus 0.01, a
				// margin for rounding. Example: 25 characters with 10 fitting gives a 10-character
				// line and leaves 15; if all 15 fit, they form the last line.
				fittedTextLength = currentHandler.GetFittedTextLength(textString, width + 0.01f,
					activeTimer);
				// A zero count ends the loop, and any text still left is not added.
				if (fittedTextLength == 0) break;
				// A negative count is used by its magnitude.
				if (fittedTextLength < 0) fittedTextLength = -fittedTextLength;
				var sectionBase = textString.Substring(0, fittedTextLength);
				result.Add(sectionBase);
				if (fittedTextLength == textString.Length) break;
				textString = textString.Substring(fittedTextLength);
			}
			currentHandler.Bold = bold;
			currentHandler.Italic = italic;
			return result;
		}
		/// <summary>
		/// Keeps the lines that fit activeTimer.Height for the vertical alignment, and optionsCount
		/// receives the position computed for the first kept line. A Height of zero or less keeps
		/// every line. An alignment matching no branch returns an empty collection with
		/// optionsCount left NaN.
		/// </summary>
		internal static PdfTextLineCollection ChangePage(PdfTextLineCollection versionCache, PdfStringAppearanceOptions currentHandler, PdfStringLayoutOptions activeTimer, out double optionsCount) {
			optionsCount = double.NaN;
			var lineHeight = currentHandler.Font.CleanMethod;
			var heightNotSpecified = activeTimer.Height <= 0;
			var resultLines = new List<PdfTextLine>();
			if (activeTimer.VerticalAlign == PdfStringVerticalAlign.Top) {
				optionsCount = currentHandler.Font.SortResource;
				var numLines = 0.0;
				// The first two lines count as CleanMethod, because the update below runs only
				// once index is past 0. Later lines add LineSpacingAdjustment. Example: Height 30,
				// CleanMethod 12, adjustment 2: 12 and 24 fit, but 24 + 14 exceeds 30, so two
				// lines stay.
				for (var index = 0; index < versionCache.Count; index++) {
					if (heightNotSpecified) resultLines.Add(versionCache[index]);
					else if (numLines + lineHeight - activeTimer.Height > 0.001) {
						// Setting index to Count ends the loop.
						index = versionCache.Count;
					} else {
						resultLines.Add(versionCache[index]);
						numLines += lineHeight;
						if (index > 0) lineHeight = currentHandler.Font.CleanMethod + activeTimer.LineSpacingAdjustment;
					}
				}
			}
			if (activeTimer.VerticalAlign == PdfStringVerticalAlign.Middle) {
				// The block counts the first line as SortResource and each further line as line
				// height plus adjustment. Half the leftover height is the start, which is negative
				// when the text is taller than the box.
				var totalTextHeight = currentHandler.Font.SortResource +
									(versionCache.Count - 1) * (lineHeight + activeTimer.LineSpacingAdjustment);
				var textHeightStart = (activeTimer.Height - totalTextHeight)/2;
				var increment = lineHeight;
				for (var index = 0; index < versionCache.Count; index++) {
					increment = index == 0 ? currentHandler.Font.SortResource : lineHeight;
					if (heightNotSpecified) {
						// With no height set, textHeightStart never advances, so optionsCount is
						// the initial start plus SortResource.
						if (double.IsNaN(optionsCount)) optionsCount = textHeightStart + currentHandler.Font.SortResource;
						resultLines.Add(versionCache[index]);
					} else {
						if (textHeightStart + lineHeight > currentHandler.Font.SortResource) {
							if (double.IsNaN(optionsCount)) optionsCount = textHeightStart + currentHandler.Font.SortResource;
							if (textHeightStart + increment > activeTimer.Height) {
								index = versionCache.Count;
								continue;
							}
							resultLines.Add(versionCache[index]);
						}
						textHeightStart += increment;
						if (index > 0) lineHeight = currentHandler.Font.CleanMethod + activeTimer.LineSpacingAdjustment;
					}
				}
			}
			if (activeTimer.VerticalAlign == PdfStringVerticalAlign.Bottom) {
				// Walks from the last line upward from Height, inserting each line at the front so
				// the order is kept.
				var topPosition = activeTimer.Height;
				for (var index = versionCache.Count - 1; index >= 0; index--) {
					if (heightNotSpecified) {
						if (index == 0) optionsCount = topPosition;
						resultLines.Insert(0, versionCache[index]);
						topPosition -= lineHeight;
					} else {
						if (topPosition - currentHandler.Font.SortResource > 0) {
							resultLines.Insert(0, versionCache[index]);
							topPosition -= lineHeight;
							if (index == 0) optionsCount = topPosition + lineHeight;
						} else {
							optionsCount = topPosition + lineHeight;
							index = -1;
							continue;
						}
						if (index > 0) lineHeight = currentHandler.Font.CleanMethod + activeTimer.LineSpacingAdjustment;
					}
				}
			}
			return new PdfTextLineCollection(resultLines);
		}
		/// <summary>
		/// Counts the occurrences of the character; a null string gives 0.
		/// </summary>
		internal static int EditComponent(string versionCache, char currentHandler) {
			var count = 0;
			if (versionCache != null) {
				for (var index = 0; index < versionCache.Length; index++) {
					if (versionCache[index] == currentHandler) count++;
				}
			}
			return count;
		}
	}
}
