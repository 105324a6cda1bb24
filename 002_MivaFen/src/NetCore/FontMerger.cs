using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Merges font dictionaries that share a BaseFont name and pass a field-by-field comparison, so
	/// that equal fonts across pages and nested forms point at one shared dictionary.
	/// </summary>
	internal class FontMerger
	{
		internal FontMerger()
		{
		}

		internal static void MergeFonts(PdfFixedDocument document)
		{
			var fontsByBaseFont = new Dictionary<string, PdfCosDictionary>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int index = 0; index < document.Pages.Count; index++)
			{
				var page = document.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (page != null)
				{
					MergeResourceFonts(page, fontsByBaseFont, visitedForms);
				}
			}
		}

		/// <summary>
		/// Dedupes the Font entries of one resource dictionary, then recurses into the resources of
		/// each unvisited Form XObject. Fonts in nested forms are checked against the same map as
		/// page fonts.
		/// </summary>
		private static void MergeResourceFonts(PdfCosDictionary resourceDictionary, Dictionary<string, PdfCosDictionary> fontsByBaseFont, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			var fonts = resourceDictionary[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				foreach (var fontKey in fonts.Keys)
				{
					var font = fonts[fontKey] as PdfCosDictionaryContainer;
					if (font != null)
					{
						string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");
						// Fonts without a BaseFont have no key to group on and are left as they
						// are.
						if (baseFont != "")
						{
							if (fontsByBaseFont.ContainsKey(baseFont))
							{
								// A name match alone is not enough; if the comparison fails, this
								// font keeps its own dictionary and the first one stays in the
								// map.
								if (CanMerge(fontsByBaseFont[baseFont], font))
								{
									fonts[fontKey] = fontsByBaseFont[baseFont];
								}
							}
							else
							{
								fontsByBaseFont[baseFont] = font;
							}
						}
					}
				}
			}


			var xObjects = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (var xObjectKey in xObjects.Keys)
				{
					var xObject = xObjects[xObjectKey] as PdfCosDictionaryContainer;
					if (xObject != null && !visitedForms.Contains(xObject))
					{
						bool res = visitedForms.Add(xObject);

						if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
						{
							var resources = xObject[PdfNames.Resources] as PdfCosDictionary;

							if (resources != null)
							{
								MergeResourceFonts(resources, fontsByBaseFont, visitedForms);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when every compared field agrees. Each optional entry must be present
		/// in both or absent in both. An empty Subtype never matches, so untyped fonts are never
		/// merged.
		/// </summary>
		private static bool CanMerge(PdfCosDictionary font, PdfCosDictionary lastFont)
		{
			string subtype = font.GetKeyValueAsString(PdfNames.Subtype, "");
			string lastSubtype = lastFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype != lastSubtype || subtype == lastSubtype && subtype == "")
			{
				return false;
			}

			// Encoding may be a name or a dictionary; each form is checked in its own step. Two
			// names must be equal.
			var encoding = font[PdfNames.Encoding] as PdfCosName;
			var lastEncoding = lastFont[PdfNames.Encoding] as PdfCosName;
			if (encoding != null && lastEncoding != null)
			{
				if (!encoding.Equals(lastEncoding))
				{
					return false;
				}
			}
			else if (encoding != null || lastEncoding != null)
			{
				return false;
			}

			var cmapEncoding = font[PdfNames.Encoding] as PdfCosDictionary;
			var lastCmapEncoding = lastFont[PdfNames.Encoding] as PdfCosDictionary;
			if ((cmapEncoding == null && lastCmapEncoding != null) || (cmapEncoding != null && lastCmapEncoding == null))
			{
				return false;
			}

			if (cmapEncoding != null && lastCmapEncoding != null)
			{
				if (!AreEncodingsEqual(cmapEncoding, lastCmapEncoding))
				{
					return false;
				}
			}

			var cidsystem = font[PdfNames.DescendantFonts] as PdfCosArray;
			var lastCidsystem = lastFont[PdfNames.DescendantFonts] as PdfCosArray;
			if (cidsystem == null && lastCidsystem != null || cidsystem != null && lastCidsystem == null)
			{
				return false;
			}

			// For composite fonts only the first descendant is compared from here on, so the
			// descriptor and W checks below apply to it.
			if (cidsystem != null && lastCidsystem != null)
			{
				font = cidsystem[0] as PdfCosDictionary;
				lastFont = lastCidsystem[0] as PdfCosDictionary;
			}

			var fontFamily = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			var lastFontFamily = lastFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontFamily == null && lastFontFamily != null || fontFamily != null && lastFontFamily == null)
			{
				return false;
			}

			if (fontFamily != null && lastFontFamily != null)
			{
				var fontFile = fontFamily[PdfNames.FontFile] as PdfCosDictionary;
				var lastFontFile = lastFontFamily[PdfNames.FontFile] as PdfCosDictionary;
				if (fontFile == null && lastFontFile != null || fontFile != null && lastFontFile == null)
				{
					return false;
				}

				if (fontFile != null && lastFontFile != null)
				{
					// Embedded font programs are compared only by their Length entry, with -1 when
					// it is missing. Two streams of the same length count as equal.
					int fontFileLength = fontFile.GetKeyValueAsInteger(PdfNames.Length, -1);
					int lastFontFileLength = lastFontFile.GetKeyValueAsInteger(PdfNames.Length, -1);
					if (fontFileLength != lastFontFileLength)
					{
						return false;
					}
				}

				var fontFile2 = fontFamily[PdfNames.FontFile2] as PdfCosDictionary;
				var lastFontFile2 = lastFontFamily[PdfNames.FontFile2] as PdfCosDictionary;

				if (fontFile2 == null && lastFontFile2 != null || fontFile2 != null && lastFontFile2 == null)
				{
					return false;
				}

				if (fontFile2 != null && lastFontFile2 != null)
				{
					int fontFile2Length = fontFile2.GetKeyValueAsInteger(PdfNames.Length, -1);
					int lastFontFile2Length = lastFontFile2.GetKeyValueAsInteger(PdfNames.Length, -1);
					if (fontFile2Length != lastFontFile2Length)
					{
						return false;
					}
				}


				var fontFile3 = fontFamily[PdfNames.FontFile3] as PdfCosDictionary;
				var lastFontFile3 = lastFontFamily[PdfNames.FontFile3] as PdfCosDictionary;
				if (fontFile3 == null && lastFontFile3 != null || fontFile3 != null && lastFontFile3 == null)
				{
					return false;
				}

				if (fontFile3 != null && lastFontFile3 != null)
				{
					int fontFile3Length = fontFile3.GetKeyValueAsInteger(PdfNames.Length, -1);
					int lastFontFile3Length = lastFontFile3.GetKeyValueAsInteger(PdfNames.Length, -1);
					if (fontFile3Length != lastFontFile3Length)
					{
						return false;
					}
				}
			}


			var widths = font[PdfNames.Widths] as PdfCosArray;
			var lastWidths = lastFont[PdfNames.Widths] as PdfCosArray;
			if (widths == null && lastWidths != null || widths != null && lastWidths == null)
			{
				return false;
			}

			if (widths != null && lastWidths != null)
			{
				if (widths.Length != lastWidths.Length)
				{
					return false;
				}

				int length = widths.Length;
				for (int index = 0; index < length; index++)
				{
					if (widths.GetElementAsNumber(index) != lastWidths.GetElementAsNumber(index))
					{
						return false;
					}
				}
			}

			widths = font[PdfNames.W] as PdfCosArray;
			lastWidths = lastFont[PdfNames.W] as PdfCosArray;
			if (widths == null && lastWidths != null || widths != null && lastWidths == null)
			{
				return false;
			}

			if (widths != null && lastWidths != null)
			{
				if (widths.Length != lastWidths.Length)
				{
					return false;
				}

				int length = widths.Length;
				for (int index = 0; index < length; index++)
				{
					// W entries mix numbers and arrays, so the kinds must match position by
					// position before the values are compared.
					if (widths[index].Type != lastWidths[index].Type)
					{
						return false;
					}

					if (widths[index].Type == PdfCosObjectType.Array)
					{
						var obj = widths[index] as PdfCosArray;
						var lastObj = lastWidths[index] as PdfCosArray;

						if (obj.Length != lastObj.Length)
						{
							return false;
						}

						for (int index2 = 0; index2 < obj.Length; index2++)
						{
							if (obj.GetElementAsNumber(index2) != lastObj.GetElementAsNumber(index2))
							{
								return false;
							}
						}
					}
					else if (widths[index].Type == PdfCosObjectType.Number)
					{
						if (widths.GetElementAsNumber(index) != lastWidths.GetElementAsNumber(index))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Compares encoding dictionaries. BaseEncoding must be present and equal; a missing one on
		/// both sides counts as a mismatch. Differences must match element by element.
		/// </summary>
		private static bool AreEncodingsEqual(PdfCosDictionary encodingDictionary, PdfCosDictionary lastEncodingDictionary)
		{
			string encoding = encodingDictionary.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			string lastEncoding = lastEncodingDictionary.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			if (encoding != lastEncoding || (encoding == lastEncoding && encoding == ""))
			{
				return false;
			}

			var differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
			var lastDifferences = lastEncodingDictionary[PdfNames.Differences] as PdfCosArray;

			if (differences == null && lastDifferences != null || differences != null && lastDifferences == null)
			{
				return false;
			}

			if (differences != null && lastDifferences != null)
			{
				if (differences.Length != lastDifferences.Length)
				{
					return false;
				}

				for (int index = 0; index < differences.Length; index++)
				{
					if (!differences[index].Equals(lastDifferences[index]))
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
