/*
 * Coordinate, resource and text-layout helpers for PDF pages. SymbolConverterAddinService maps
 * points and rectangles between page space and a rotated, top-left-origin space; OpenClient and
 * EditPlugin undo each other for rotations 0, 90, 180 and 270. It also rewrites embedded font
 * entries through a resources tree recursively and merges two resources dictionaries.
 * EditorProviderAddinService classifies text by Unicode range, picks a render hint from a pen and
 * brush, and offsets a position by alignment. It then splits text into lines that fit a width and
 * keeps the lines that fit a height, computing the first baseline.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	internal class SymbolConverterAddinService
	{
		/// <summary>
		/// Measures from the crop box, or from the media box when none is set. For rotation 0 the
		/// origin moves to the upper-left corner and y grows downward: crop box 0,0,612,792 maps
		/// (100,700) to (100,92). Rotation values outside the listed cases leave the result at
		/// (0,0).
		/// </summary>
		internal static PdfPoint OpenClient(PdfPoint point, PdfPage page)
		{
			double x = 0;
			double y = 0;
			int rotation = page.Rotation;
			PdfStandardRectangle cropBox = page.CropBox ?? page.MediaBox;
			double pageLLX = cropBox.LLX;
			double pageLLY = cropBox.LLY;
			double pageURX = cropBox.URX;
			double pageURY = cropBox.URY;
			switch (rotation)
			{
				case 0:
					{
						x = point.X - pageLLX;
						y = pageURY - point.Y;
						break;
					}
				case 90:
				case -270:
					{
						x = point.Y - pageLLY;
						y = point.X - pageLLX;
						break;
					}
				case 180:
				case -180:
					{
						x = pageURX - point.X;
						y = point.Y - pageLLY;
						break;
					}
				case 270:
				case -90:
					{
						x = pageURY - point.Y;
						y = pageURX - point.X;
						break;
					}
			}
			var result = new PdfPoint(x, y);
			return result;
		}
		/// <summary>
		/// Inverse of OpenClient for each handled rotation. With rotation 90, OpenClient sends
		/// (X,Y) to (Y-LLY, X-LLX), and this adds LLX to the second and LLY to the first coordinate
		/// to recover (X,Y). Unlisted rotations give (0,0).
		/// </summary>
		internal static PdfPoint EditPlugin(PdfPoint point, PdfPage page)
		{
			double x = 0;
			double y = 0;
			PdfStandardRectangle cropBox = page.CropBox ?? page.MediaBox;
			double pageLLX = cropBox.LLX;
			double pageLLY = cropBox.LLY;
			double pageURX = cropBox.URX;
			double pageURY = cropBox.URY;
			int rotation = page.Rotation;
			switch (rotation)
			{
				case 0:
					{
						x = pageLLX + point.X;
						y = pageURY - point.Y;
						break;
					}
				case 90:
				case -270:
					{
						x = pageLLX + point.Y;
						y = pageLLY + point.X;
						break;
					}
				case 180:
				case -180:
					{
						x = pageURX - point.X;
						y = pageLLY + point.Y;
						break;
					}
				case 270:
				case -90:
					{
						x = pageURX - point.Y;
						y = pageURY - point.X;
						break;
					}
			}
			var result = new PdfPoint(x, y);
			return result;
		}
		/// <summary>
		/// Both corners are converted separately and then normalised with Min and Abs, because
		/// rotation can swap or flip them. With rotation 0, crop box 0,0,612,792 and rect
		/// (100,100)-(200,300), LL becomes (100,692) and UR becomes (200,492), giving x 100, y 492,
		/// width 100, height 200.
		/// </summary>
		internal static PdfVisualRectangle QuoteMenu(PdfStandardRectangle rect, PdfPage page)
		{
			PdfPoint convertedLLPoint = OpenClient(rect.LL, page);
			PdfPoint convertedURPoint = OpenClient(rect.UR, page);
			double x = Math.Min(convertedLLPoint.X, convertedURPoint.X);
			double y = Math.Min(convertedLLPoint.Y, convertedURPoint.Y);
			double width = Math.Abs(convertedURPoint.X - convertedLLPoint.X);
			double height = Math.Abs(convertedURPoint.Y - convertedLLPoint.Y);
			var rectangle = new PdfVisualRectangle(x, y, width, height);
			return rectangle;
		}
		/// <summary>
		/// Maps the top-left and opposite corners back through EditPlugin and passes them on
		/// without reordering. Continuing the example above, (100,492) and (200,692) become
		/// (100,300) and (200,100).
		/// </summary>
		internal static PdfStandardRectangle DisconnectForm(PdfVisualRectangle rect, PdfPage page)
		{
			PdfPoint convertedLLPoint = EditPlugin(new PdfPoint(rect.Left, rect.Top), page);
			PdfPoint convertedURPoint = EditPlugin(new PdfPoint(rect.Left + rect.Width, rect.Top + rect.Height), page);
			var rectangle = new PdfStandardRectangle(convertedLLPoint.X, convertedLLPoint.Y, convertedURPoint.X, convertedURPoint.Y);
			return rectangle;
		}
        /// <summary>
        /// The dictionary is tagged under a looked-up key on entry and skipped if it already
        /// carries the tag. This way a dictionary reached again through nested XObjects during the
        /// same pass is handled once.
        /// </summary>
        internal static void AddAddin(PdfCosDictionary resources)
		{
            if (resources[VectorSiteAddinService.EditPlugin(267918)] != null) {
				return;
			}
            resources[VectorSiteAddinService.EditPlugin(267918)] = new PdfCosBoolean(true);
			var fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				foreach (string fontKey in fonts.Keys)
				{
					PdfCosName key = PdfNames.GetMatchingName(fontKey);
					var font = fonts[key] as PdfCosDictionary;
					if (font != null)
					{
						// Only fonts whose looked-up entry is a StreamListAddinService are
						// rewritten; other fonts are left as they are.
						var stream = font[VectorSiteAddinService.EditPlugin(256118)] as StreamListAddinService;
						if (stream != null)
						{
							var data = stream.SearchDirectory as MemoryInfoAddinService;
                        	string subtype = font.OpenDrive(VectorSiteAddinService.EditPlugin(135204), "");
                        	if (subtype == VectorSiteAddinService.EditPlugin(106756))
							{
								font[VectorSiteAddinService.EditPlugin(140595)] = data.SortMethod();
							}
							// subset becomes the new FontFile2 content and widths the CIDSet
							// content below; isSubset decides whether the base font name is
							// changed.
							TreeNodeLoaderAddinService subset = data.GenerateProject();
							bool isSubset = data.UnregisterEditor;
							TreeNodeLoaderAddinService widths = data.ReplaceAction;
						    string baseFont = font.OpenDrive(VectorSiteAddinService.EditPlugin(133138), "");
							if (!isSubset)
							{
							    // When the name contains the looked-up string, its first eight
							    // characters are replaced by another looked-up prefix and the
							    // result is written back as BaseFont. The same name is later
							    // stored as FontName.
							    if (baseFont.IndexOf(VectorSiteAddinService.EditPlugin(120438)) != -1)
								{
									baseFont = VectorSiteAddinService.EditPlugin(340) + baseFont.Substring(8);
									font[PdfNames.BaseFont] = new PdfCosName(baseFont);
								}
							}
							var fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
							// If the font itself has no descriptor, the first DescendantFonts
							// entry is used instead, and font then refers to that descendant.
							if (fontDescriptor == null)
							{
								var descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
								if (descendantFonts != null)
								{
									font = descendantFonts[0] as PdfCosDictionary;
									if (font != null)
									{
										fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
									}
								}
							}
							if (fontDescriptor != null)
							{
								fontDescriptor[PdfNames.FontName] = new PdfCosName(baseFont);
								// FontFile2 is rebuilt from subset through
								// TextFileStackAddinService.EditNetwork, marked FlateDecode, with
								// Length1 set to subset.Length. A CIDSet stream built the same way
								// from widths is added only when the descriptor already has an
								// entry under the looked-up key.
								var fontFile2 = new PdfCosStream();
                                fontFile2.InternalStream = TextFileStackAddinService.EditNetwork(subset);
                                fontFile2[PdfNames.Filter] = PdfNames.FlateDecode;
                                fontFile2[PdfNames.Length1] = new PdfCosNumber(subset.Length);
								fontDescriptor[PdfNames.FontFile2] = fontFile2;
                                if (fontDescriptor[VectorSiteAddinService.EditPlugin(133822)] != null)
								{
									var cidset = new PdfCosStream();
                                    cidset.InternalStream = TextFileStackAddinService.EditNetwork(widths);
                                    cidset[PdfNames.Filter] = PdfNames.FlateDecode;
									fontDescriptor[PdfNames.CIDSet] = cidset;
								}
							}
						}
					}
				}
			}
			// XObjects passing the same subtype comparison used in BookmarkHelperAddinService have
			// their own Resources processed recursively.
			var xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xobjects != null)
			{
				string[] keys = xobjects.Keys;
				PdfCosName key3 = null;
				for (int i = 0; i < keys.Length; i++)	
				{
					key3 = PdfNames.GetMatchingName(keys[i]);
					var xobject = xobjects[key3] as PdfCosDictionary;
					if (xobject != null)
					{
                    	string subtype = xobject.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
                    	if (subtype == VectorSiteAddinService.EditPlugin(1206)) {
							var xobjectResources = xobject[PdfNames.Resources] as PdfCosDictionary;
							if (xobjectResources != null)
							{
								AddAddin(xobjectResources);
							}
						}
					}
				}
			}
            // The tag is passed to SplitDeployment only after fonts and nested XObjects are done,
            // so the guard holds for the whole recursion.
            resources.SplitDeployment(VectorSiteAddinService.EditPlugin(267918));
			resources.HideRegistry = false;
		}
		/// <summary>
		/// Builds a fresh dictionary by copying seven looked-up resource categories from
		/// firstResources, then from secondResources. On a duplicate key inside a category, the
		/// second dictionary's entry wins. A new four-name array is then stored under another
		/// looked-up key.
		/// </summary>
		internal static PdfCosDictionary ConnectPane(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
		{
			var resources = new PdfCosDictionary();
            ConnectPane(VectorSiteAddinService.EditPlugin(135679), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(141662), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(135292), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(139835), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(138412), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(138867), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(108609), resources, firstResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(135679), resources, secondResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(141662), resources, secondResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(135292), resources, secondResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(139835), resources, secondResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(138412), resources, secondResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(138867), resources, secondResources);
            ConnectPane(VectorSiteAddinService.EditPlugin(108609), resources, secondResources);
			var procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(VectorSiteAddinService.EditPlugin(267953)));
            procSet.Add(new PdfCosName(VectorSiteAddinService.EditPlugin(792)));
            procSet.Add(new PdfCosName(VectorSiteAddinService.EditPlugin(3953)));
            procSet.Add(new PdfCosName(VectorSiteAddinService.EditPlugin(3968)));
            resources[VectorSiteAddinService.EditPlugin(138831)] = procSet;
			return resources;
		}
		/// <summary>
		/// Does nothing when the source is null or lacks the category. Otherwise the target
		/// sub-dictionary is reused or created first, so it exists even when the source entry is
		/// not a dictionary. Each source key is then assigned into it, overwriting any existing
		/// key.
		/// </summary>
		private static void ConnectPane(string resourceType, PdfCosDictionary targetResources, PdfCosDictionary sourceResources)
		{
			if (sourceResources == null || sourceResources[resourceType] == null)
				return;
			PdfCosName key = PdfNames.GetMatchingName(resourceType);
			var ntg = targetResources[key] as PdfCosDictionary;
			if (ntg == null)
			{
				ntg = new PdfCosDictionary();
				targetResources[resourceType] = ntg;
			}
			sourceResources = sourceResources[key] as PdfCosDictionary;
			if (sourceResources != null)
			{
				string[] keys = sourceResources.Keys;
			    foreach (string resKey in keys)
			    {
			        ntg[resKey] = sourceResources[resKey];
			    }
			}
		}
	}

	internal class EditorProviderAddinService
	{
		/// <summary>
		/// Returns 0 when every char is at most 255, including an empty string. It returns 1 when
		/// some char exceeds 255 but none hits the ranges below, and 3 for a char in 0x3400-0x9FFF.
		/// It stops at once with 2 for the Hangul Jamo, compatibility Jamo or syllable ranges, or
		/// with 4 for 0x3040-0x30FF (Hiragana, Katakana). A later 3 overwrites 1, but 1 never
		/// overwrites 3, so "a漢" returns 3.
		/// </summary>
		internal static int OpenClient(string text)
		{
			int textFlags = 0;
			int i = 0;
			while (i < text.Length)
			{
				if (text[i] > 255)
				{
					if (textFlags == 0)
					{
						textFlags = 1;
					}
				}
				if ((text[i] >= 0x1100 && text[i] <= 0x11FF) || (text[i] >= 0x3130 && text[i] <= 0x318F) || (text[i] >= 0xAC00 && text[i] <= 0xD7A3))
				{
					textFlags = 2;
					break;
				}
				else if (text[i] >= 0x3400)
				{
					if (text[i] <= 0x9FFF)
					{
						textFlags = 3;
					}
				}
				else if (text[i] >= 0x3040)
				{
					if (text[i] <= 0x30FF)
					{
						textFlags = 4;
						break;
					}
				}
				i++;
			}
			return textFlags;
		}
		/// <summary>
		/// Returns 2 when both pen and brush carry a colour, 1 for the pen only, 0 for the brush
		/// only and 3 when neither does; a null object and a null Color count the same.
		/// </summary>
		internal static int EditPlugin(PdfPen pen, PdfBrush brush)
		{
			int renderHint = 3;
			if (pen != null && pen.Color != null && brush != null && brush.Color != null)
			{
				renderHint = 2;
			}
			else if (pen != null && pen.Color != null)
			{
				renderHint = 1;
			}
			else if (brush != null && brush.Color != null)
			{
				renderHint = 0;
			}
			return renderHint;
		}
		/// <summary>
		/// Measures the text with font.AllocateVector and hands the width to the overload below.
		/// </summary>
		internal static void QuoteMenu(string text, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double locY, ref double maxWordWidth, double size)
		{
			double lineWidth = font.AllocateVector(text);
			QuoteMenu(lineWidth, font, horizontalAlign, verticalAlign, ref locY, ref maxWordWidth, size);
		}
		/// <summary>
		/// x is 0, half or all of lineWidth for left, center or right, and y is the font's
		/// ExtractQueue, half of it, or 0 for top, middle or bottom. Unmatched values stay 0;
		/// center with width 100 and middle with ExtractQueue 10 give x 50, y 5. locY and
		/// maxWordWidth go to DisconnectForm as w and h.
		/// </summary>
		internal static void QuoteMenu(double lineWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double locY, ref double maxWordWidth, double size)
		{
			double x = 0;
			double y = 0;
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				y = font.ExtractQueue;
			}
			if (verticalAlign == PdfStringVerticalAlign.Middle)
			{
				y = font.ExtractQueue / 2;
			}
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				y = 0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Left)
			{
				x = 0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Center)
			{
				x = lineWidth / 2;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Right)
			{
				x = lineWidth;
			}
			DisconnectForm(ref locY, ref maxWordWidth, x, y, size);
		}
		/// <summary>
		/// Subtracts dx from w and adds dy to h, then StoreTreeAddinService.OpenClient overwrites w
		/// and h. The original values are also passed by value, so the call still sees them. For
		/// example, w 200, h 300, dx 50 and dy 5 pass 150 and 305 as the third and fourth
		/// arguments.
		/// </summary>
		internal static void DisconnectForm(ref double w, ref double h, double dx, double dy, double size)
		{
			double actualX = w - dx;
			double actualY = h + dy;
			StoreTreeAddinService.OpenClient(w, h, actualX, actualY, size, out w, out h);
		}
		internal static List<string> AddAddin(string text, PdfFont font, PdfStringLayoutOptions options)
		{
			List<string> RawText = new List<string>();
			int length = 0;
			double lineWidth = options.Width;
			var sb = new System.Text.StringBuilder(text);
			// Three looked-up substrings are replaced before measuring, the last two by the same
			// string.
			sb.Replace(VectorSiteAddinService.EditPlugin(253067), VectorSiteAddinService.EditPlugin(258342));
			sb.Replace(VectorSiteAddinService.EditPlugin(4828), VectorSiteAddinService.EditPlugin(253059));
			sb.Replace(VectorSiteAddinService.EditPlugin(1925), VectorSiteAddinService.EditPlugin(253059));
			string tempText = sb.ToString();
			// Each pass takes the prefix that GetFittedTextLength reports as fitting within Width
			// plus a 0.01 tolerance, using a negative result as its absolute length. The loop
			// stops when the prefix is all remaining text; a 0 result ends it and drops whatever
			// remains.
			while ((length = font.GetFittedTextLength(tempText, lineWidth + 0.01f, options)) != 0)
			{
				if (length < 0)
				{
					length = -length;
				}
				string str = tempText.Substring(0, length);
				RawText.Add(str);
				if (length == tempText.Length)
				{
					break;
				}
				tempText = tempText.Substring(length);
			}
			return RawText;
		}
		internal static List<string> ConnectPane(List<string> lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions options, out double firstLineY)
		{
			firstLineY = double.NaN;
			var Lines = new List<string>();
			double lineHeight = appearance.Font.IncreaseStore;
			bool noHeight = options.Height <= 0;
			if (options.VerticalAlign == PdfStringVerticalAlign.Top)
			{
				firstLineY = appearance.Font.ExtractQueue;
				double h = 0;
				for (int i = 0; i < lines.Count; i++)
				{
					if (noHeight)
					{
						Lines.Add(lines[i]);
						continue;
					}
					if (h + lineHeight > options.Height)
					{
						i = lines.Count;
						break;
					}
					Lines.Add(lines[i]);
					h += lineHeight;
					// The spacing adjustment starts only after the second line is counted. With
					// IncreaseStore 12, adjustment 2 and Height 40, heights run 12, 24 and 38, and
					// the fourth line (52) is dropped.
					if (i > 0)
					{
						lineHeight = appearance.Font.IncreaseStore + options.LineSpacingAdjustment;
					}
				}
			}

			if (options.VerticalAlign == PdfStringVerticalAlign.Middle)
			{
				// Centres the whole block. With ExtractQueue 10, IncreaseStore 12, no adjustment,
				// Height 50 and three lines, actualHeight is 34 and the start is 8. Lines are
				// skipped while currentY + lineHeight stays at or below ExtractQueue, and the
				// first kept line sets firstLineY (here 18).
				double actualHeight = appearance.Font.ExtractQueue + (lines.Count - 1) * (lineHeight + options.LineSpacingAdjustment);
				double currentY = (options.Height - actualHeight) / 2;
				for (int i = 0; i < lines.Count; i++)
				{
					if (noHeight)
					{
						if (double.IsNaN(firstLineY))
						{
							firstLineY = currentY + appearance.Font.ExtractQueue;
						}
						Lines.Add(lines[i]);
						continue;
					}
					if (currentY + lineHeight > appearance.Font.ExtractQueue)
					{
						if (double.IsNaN(firstLineY))
						{
							firstLineY = currentY + appearance.Font.ExtractQueue;
						}
						if (currentY + lineHeight > options.Height)
						{
							// When the first line already overflows, it is still kept if its
							// baseline currentY + ExtractQueue fits within Height; either way the
							// loop stops.
							if (i == 0)
							{
								if (currentY + appearance.Font.ExtractQueue <= options.Height)
								{
									Lines.Add(lines[i]);
								}
							}
							i = lines.Count;
							break;
						}
						Lines.Add(lines[i]);
					}
					currentY += lineHeight;
					if (i > 0)
					{
						lineHeight = appearance.Font.IncreaseStore + options.LineSpacingAdjustment;
					}
				}
			}
			if (options.VerticalAlign == PdfStringVerticalAlign.Bottom)
			{
				// Fills upward from the last line, inserting at index 0 so kept lines keep their
				// order. A line is kept while currentY minus ExtractQueue stays above 0.
				double currentY = options.Height;
				for (int i = lines.Count - 1; i >= 0; i--)
				{
					if (noHeight)
					{
						if (i == 0)
						{
							firstLineY = currentY;
						}
						Lines.Insert(0, lines[i]);
						currentY -= lineHeight;
						continue;
					}
					if (currentY - appearance.Font.ExtractQueue > 0)
					{
						Lines.Insert(0, lines[i]);
						currentY -= lineHeight;
						if (i == 0)
						{
							firstLineY = currentY + lineHeight;
						}
					}
					else
					{
						// On the first line that no longer fits, firstLineY becomes currentY +
						// lineHeight and i = -1 ends the loop.
						firstLineY = currentY + lineHeight;
						i = -1;
						continue;
					}
					if (i > 0)
					{
						lineHeight = appearance.Font.IncreaseStore + options.LineSpacingAdjustment;
					}
				}
			}
			return Lines;
		}
		/// <summary>
		/// Counts occurrences of character in text; null text gives 0.
		/// </summary>
		internal static int FormatConfig(string text, char character)
		{
			int count = 0;
			if (text != null)
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == character)
					{
						count++;
					}
				}
			}
			return count;
		}
	}
}
