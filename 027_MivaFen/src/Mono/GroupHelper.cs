/*
 * Merges font resources that share a BaseFont name and compare as equal, so that page and nested
 * Resources dictionaries refer to one shared font object. Each SortPane overload builds its page
 * list and passes each page's Resources dictionary, when present, to MergeFonts. One name-to-font
 * map and one visited set are kept for the whole document. The first font met under a name becomes
 * the reference, and later fonts with that name are replaced by it only when AreFontsEqual accepts
 * the pair. AreFontsEqual calls AreEncodingsEqual for dictionary encodings. MergeFonts also
 * recurses through nested XObject Resources.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using System.Collections.Generic;
using System;

namespace MivaFen.Mono
{
	internal class GroupHelper
	{
		internal GroupHelper()
		{
		}

		internal static void SortPane(AddinQueue document)
		{
			Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary pagesRoot = document.FindDisk[PdfNames.Pages] as PdfCosDictionary;
			// OpenAspect is cleared and ConnectAddin receives the Pages root before the loop
			// indexes OpenAspect, so the loop sees the page list as it stands after that call.
			document.OpenAspect.Clear();
			document.ConnectAddin(pagesRoot);
			for (int pageIndex = 0; pageIndex < document.OpenAspect.Count; pageIndex++) {
				PdfCosDictionary resources = document.OpenAspect[pageIndex][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeFonts(resources, fontsByName, visitedForms);
				}
			}
		}

		/// <summary>
		/// Walks document.Pages directly, with the same shared map and visited set as the overload
		/// above.
		/// </summary>
		internal static void SortPane(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
			HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
			for (int pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++)
			{
				PdfCosDictionary resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeFonts(resources, fontsByName, visitedForms);
				}
			}
		}

		/// <summary>
		/// Fonts are handled before XObjects, so fonts in the current dictionary enter the map
		/// ahead of any fonts found in nested resources below it.
		/// </summary>
		private static void MergeFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				foreach (string fontKey in fonts.Keys)
				{
					PdfCosDictionaryContainer font = fonts[fontKey] as PdfCosDictionaryContainer;
					if (font != null)
					{
						string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");
						// Fonts without a BaseFont never join the map and are left unchanged.
						if (baseFont != "")
						{
							if (fontsByName.ContainsKey(baseFont))
							{
								// A same-named font that differs is left in place and is not
								// added, so only the first font under each name can be a merge
								// target. For example, two different fonts named X on page 1 stay
								// separate, and a later third font equal to the first is replaced
								// by it.
								if (AreFontsEqual(fontsByName[baseFont], font))
								{
									fonts[fontKey] = fontsByName[baseFont];
								}
							}
							else
							{
								// Stored as a PdfCosDictionary because AreFontsEqual takes
								// dictionaries.
								fontsByName[baseFont] = (PdfCosDictionary)font;
							}
						}
					}
				}
			}

			PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (string xObjectKey in xObjects.Keys)
				{
					PdfCosDictionaryContainer xObject = xObjects[xObjectKey] as PdfCosDictionaryContainer;
					if (xObject != null)
					{
						// Every container is marked visited before its subtype is checked, so
						// streams of other subtypes are also recorded and skipped when met again.
						if (!visitedForms.Contains(xObject))
						{
							visitedForms.Add(xObject);
							if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == EmulatorEventArgs.EditComponent(14729))
							{
								PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
								if (formResources != null)
								{
									MergeFonts(formResources, fontsByName, visitedForms);
								}
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Returns false at the first difference, checking subtype, encoding, descendant font, font
		/// file presence and lengths, then the width arrays. Only declared values are compared and
		/// embedded font bytes are not read, so two font files with equal Length pass.
		/// </summary>
		private static bool AreFontsEqual(PdfCosDictionary first, PdfCosDictionary second)
		{
			string firstSubtype = first.GetKeyValueAsString(PdfNames.Subtype, "");
			string secondSubtype = second.GetKeyValueAsString(PdfNames.Subtype, "");
			// An empty subtype on both sides counts as unequal, so fonts lacking Subtype are never
			// merged.
			if (firstSubtype != secondSubtype || (firstSubtype == secondSubtype && firstSubtype == ""))
			{
				return false;
			}

			// Encoding can be a name or a dictionary. The name check fails when only one side
			// holds a name; when neither does, the comparison goes on to the dictionary check
			// below.
			PdfCosName firstEncodingName = first[PdfNames.Encoding] as PdfCosName;
			PdfCosName secondEncodingName = second[PdfNames.Encoding] as PdfCosName;
			if (firstEncodingName != null && secondEncodingName != null)
			{
				if (!firstEncodingName.Equals(secondEncodingName))
				{
					return false;
				}
			}
			else if (firstEncodingName != null || secondEncodingName != null)
			{
				return false;
			}

			PdfCosDictionary firstEncoding = first[PdfNames.Encoding] as PdfCosDictionary;
			PdfCosDictionary secondEncoding = second[PdfNames.Encoding] as PdfCosDictionary;
			if (firstEncoding == null && secondEncoding != null || firstEncoding != null && secondEncoding == null)
			{
				return false;
			}
			if (firstEncoding != null && secondEncoding != null)
			{
				if (!AreEncodingsEqual(firstEncoding, secondEncoding))
				{
					return false;
				}
			}

			PdfCosArray firstDescendants = first[PdfNames.DescendantFonts] as PdfCosArray;
			PdfCosArray secondDescendants = second[PdfNames.DescendantFonts] as PdfCosArray;
			if (firstDescendants == null && secondDescendants != null || firstDescendants != null && secondDescendants == null)
			{
				return false;
			}
			// When both fonts have DescendantFonts, the rest of the comparison switches to the
			// first element of each array, so descriptors and widths come from those descendants
			// rather than from the outer fonts.
			if (firstDescendants != null && secondDescendants != null)
			{
				first = firstDescendants[0] as PdfCosDictionary;
				second = secondDescendants[0] as PdfCosDictionary;
			}
			PdfCosDictionary firstDescriptor = first[PdfNames.FontDescriptor] as PdfCosDictionary;
			PdfCosDictionary secondDescriptor = second[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (firstDescriptor == null && secondDescriptor != null || firstDescriptor != null && secondDescriptor == null)
			{
				return false;
			}
			if (firstDescriptor != null && secondDescriptor != null)
			{
				PdfCosDictionary firstFontFile = firstDescriptor[PdfNames.FontFile] as PdfCosDictionary;
				PdfCosDictionary secondFontFile = secondDescriptor[PdfNames.FontFile] as PdfCosDictionary;
				if (firstFontFile == null && secondFontFile != null || firstFontFile != null && secondFontFile == null)
				{
					return false;
				}
				if (firstFontFile != null && secondFontFile != null)
				{
					// A missing Length reads as -1 on either side, so two font files without
					// Length compare equal here.
					int firstLength = firstFontFile.FreeDisk(PdfNames.Length, -1);
					int secondLength = secondFontFile.FreeDisk(PdfNames.Length, -1);
					if (firstLength != secondLength)
					{
						return false;
					}
				}

				PdfCosDictionary firstFontFile2 = firstDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
				PdfCosDictionary secondFontFile2 = secondDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
				if (firstFontFile2 == null && secondFontFile2 != null || firstFontFile2 != null && secondFontFile2 == null)
				{
					return false;
				}
				if (firstFontFile2 != null && secondFontFile2 != null)
				{
					int firstLength = firstFontFile2.FreeDisk(PdfNames.Length, -1);
					int secondLength = secondFontFile2.FreeDisk(PdfNames.Length, -1);
					if (firstLength != secondLength)
					{
						return false;
					}
				}

				PdfCosDictionary firstFontFile3 = firstDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
				PdfCosDictionary secondFontFile3 = secondDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
				if (firstFontFile3 == null && secondFontFile3 != null || firstFontFile3 != null && secondFontFile3 == null)
				{
					return false;
				}
				if (firstFontFile3 != null && secondFontFile3 != null)
				{
					int firstLength = firstFontFile3.FreeDisk(PdfNames.Length, -1);
					int secondLength = secondFontFile3.FreeDisk(PdfNames.Length, -1);
					if (firstLength != secondLength)
					{
						return false;
					}
				}
			}

			// Widths must have equal length and equal numbers at each index.
			PdfCosArray firstWidths = first[PdfNames.Widths] as PdfCosArray;
			PdfCosArray secondWidths = second[PdfNames.Widths] as PdfCosArray;
			if (firstWidths == null && secondWidths != null || firstWidths != null && secondWidths == null)
			{
				return false;
			}
			if (firstWidths != null && secondWidths != null)
			{
				if (firstWidths.Length != secondWidths.Length)
				{
					return false;
				}
				for (int count = firstWidths.Length, index = 0; index < count; index++) {
					if (firstWidths.GetElementAsNumber(index) != secondWidths.GetElementAsNumber(index))
					{
						return false;
					}
				}
			}

			firstWidths = first[PdfNames.W] as PdfCosArray;
			secondWidths = second[PdfNames.W] as PdfCosArray;
			if (firstWidths == null && secondWidths != null || firstWidths != null && secondWidths == null)
			{
				return false;
			}
			if (firstWidths != null && secondWidths != null)
			{
				if (firstWidths.Length != secondWidths.Length)
				{
					return false;
				}
				for (int count = firstWidths.Length, index = 0; index < count; index++)
				{
					// Each W element must have the same object type. Nested arrays are compared
					// number by number and plain numbers directly, while elements of any other
					// type pass without a value check. For example, [1 [500 600]] against [1 [500
					// 650]] fails at the second number of the nested array.
					if (firstWidths[index].Type != secondWidths[index].Type)
					{
						return false;
					}
					if (firstWidths[index].Type == PdfCosObjectType.Array)
					{
						PdfCosArray firstRange = firstWidths[index] as PdfCosArray;
						PdfCosArray secondRange = secondWidths[index] as PdfCosArray;
						if (firstRange.Length != secondRange.Length)
						{
							return false;
						}
						for (int rangeIndex = 0; rangeIndex < firstRange.Length; rangeIndex++)
						{
							if (firstRange.GetElementAsNumber(rangeIndex) != secondRange.GetElementAsNumber(rangeIndex))
							{
								return false;
							}
						}
					}
					else if (firstWidths[index].Type == PdfCosObjectType.Number)
					{
						if (firstWidths.GetElementAsNumber(index) != secondWidths.GetElementAsNumber(index))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Both encodings need the same non-empty BaseEncoding, so dictionaries without one never
		/// match. Differences arrays must be both absent, or of equal length with each element
		/// passing Equals.
		/// </summary>
		private static bool AreEncodingsEqual(PdfCosDictionary first, PdfCosDictionary second)
		{
			string firstBaseEncoding = first.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			string secondBaseEncoding = second.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			if (firstBaseEncoding != secondBaseEncoding || (firstBaseEncoding == secondBaseEncoding && firstBaseEncoding == ""))
			{
				return false;
			}

			PdfCosArray firstDifferences = first[PdfNames.Differences] as PdfCosArray;
			PdfCosArray secondDifferences = second[PdfNames.Differences] as PdfCosArray;
			if (firstDifferences == null && secondDifferences != null || firstDifferences != null && secondDifferences == null)
			{
				return false;
			}
			if (firstDifferences != null && secondDifferences != null)
			{
				if (firstDifferences.Length != secondDifferences.Length)
				{
					return false;
				}
				for (int index = 0; index < firstDifferences.Length; index++)
				{
					if (!firstDifferences[index].Equals(secondDifferences[index]))
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
