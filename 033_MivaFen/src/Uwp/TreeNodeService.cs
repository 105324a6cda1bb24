/*
 * Removes duplicate font objects by pointing each resource entry whose font matches an earlier one
 * with the same BaseFont at that earlier dictionary. Either ChangePage overload walks each page's
 * Resources. MergeFonts then descends into form XObject resources, using a shared map from
 * BaseFont to the first font seen and a shared set of visited XObjects, so a form used on many
 * pages is handled once. AreFontsEqual and AreEncodingsEqual decide whether two fonts may be
 * merged, comparing dictionary entries and stream lengths rather than stream bytes.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	internal class TreeNodeService
	{
		internal TreeNodeService()
		{

		}

		internal static void ChangePage(TeltanexContext document)
		{
			// Both collections live for one call, so fonts are shared across all pages but never
			// across calls.
			var fontsByName = new Dictionary<string, PdfCosDictionary>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			var pagesRoot = document.AttachDockingPane[PdfNames.Pages] as PdfCosDictionary;

			// PrintCondition is emptied and DisconnectAspect is given the page tree root before
			// the loop reads PrintCondition, so the loop sees only what that call puts there.
			document.PrintCondition.Clear();
			document.DisconnectAspect(pagesRoot);

			for (int i = 0; i < document.PrintCondition.Count; i++)
			{
				var resources = document.PrintCondition[i][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeFonts(resources, fontsByName, visitedForms);
				}
			}
		}

		internal static void ChangePage(PdfFixedDocument document)
		{
			var fontsByName = new Dictionary<string, PdfCosDictionary>();
			var visitedForms = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				var resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					MergeFonts(resources, fontsByName, visitedForms);
				}
			}
		}

		private static void MergeFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedForms)
		{
			var fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				// The first font seen for a BaseFont becomes the canonical one. A later font with
				// that name replaces its own entry only if AreFontsEqual accepts it, and a
				// rejected font is not recorded, so it is never the target of a merge.
				foreach (string key in fonts.Keys)
				{
					var font = fonts[key] as PdfCosDictionaryContainer;
					
					if(font != null)
					{
						// Fonts without a BaseFont are left as they are.
						string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");
						if (baseFont != "")
						{
							if (fontsByName.ContainsKey(baseFont))
							{
								if (AreFontsEqual(fontsByName[baseFont], font))
								{
									fonts[key] = fontsByName[baseFont];
								}
							}
							else
							{
								fontsByName[baseFont] = font;
							}
						}
					}
				}
			}

			var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					var xObject = xObjects[key] as PdfCosDictionaryContainer;
					if (xObject != null)
					{
						// Every XObject, form or not, is marked on first sight, which also stops a
						// form that lists itself in its own resources from recursing forever.
						if (!visitedForms.Contains(xObject))
						{
							visitedForms.Add(xObject);

							if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
							{
								var formResources = xObject[PdfNames.Resources] as PdfCosDictionary;

								if(formResources != null)
								{
									MergeFonts(formResources, fontsByName, visitedForms);
								}
							}
						}
					}
				}
			}
		}

		private static bool AreFontsEqual(PdfCosDictionary first, PdfCosDictionary second)
		{
			string firstSubtype = first.GetKeyValueAsString(PdfNames.Subtype, "");
			string secondSubtype = second.GetKeyValueAsString(PdfNames.Subtype, "");

			// Both Subtype values must exist and match, so two fonts lacking Subtype are never
			// equal.
			if(firstSubtype != secondSubtype || (firstSubtype == secondSubtype && firstSubtype == ""))
			{
				return false;
			}

			var firstEncodingName = first[PdfNames.Encoding] as PdfCosName;
			var secondEncodingName = second[PdfNames.Encoding] as PdfCosName;

			// An Encoding given as a name must be the same name on both sides; if only one side
			// uses a name, the fonts differ.
			if(firstEncodingName != null && secondEncodingName != null)
			{
				if(firstEncodingName.Equals(secondEncodingName) == false)
				{
					return false;
				}
			}
			else if(firstEncodingName != null || secondEncodingName != null)
			{
				return false;
			}

			var firstEncoding = first[PdfNames.Encoding] as PdfCosDictionary;
			var secondEncoding = second[PdfNames.Encoding] as PdfCosDictionary;

			if((firstEncoding == null && secondEncoding != null) || (firstEncoding != null && secondEncoding == null))
			{
				return false;
			}

			if(firstEncoding != null && secondEncoding != null)
			{
				if (AreEncodingsEqual(firstEncoding, secondEncoding) == false)
				{
					return false;
				}
			}

			var firstDescendants = first[PdfNames.DescendantFonts] as PdfCosArray;
			var secondDescendants = second[PdfNames.DescendantFonts] as PdfCosArray;

			if((firstDescendants == null && secondDescendants != null) || (firstDescendants != null && secondDescendants == null))
			{
				return false;
			}

			// For composite fonts, only the first descendant of each is compared from here on, in
			// place of the top-level dictionaries.
			if(firstDescendants != null && secondDescendants != null)
			{
				first = firstDescendants[0] as PdfCosDictionary;
				second = secondDescendants[0] as PdfCosDictionary;
			}

			var firstDescriptor = first[PdfNames.FontDescriptor] as PdfCosDictionary;
			var secondDescriptor = second[PdfNames.FontDescriptor] as PdfCosDictionary;

			if ((firstDescriptor == null && secondDescriptor != null) || (firstDescriptor != null && secondDescriptor == null))
			{
				return false;
			}

			// Embedded font streams are matched by presence and by their Length entry, with -1 for
			// a missing one. Their bytes are not compared, so two /Arial FontFile2 streams that
			// both have length 40000 pass.
			if (firstDescriptor != null && secondDescriptor != null)
			{
				var firstFontFile = firstDescriptor[PdfNames.FontFile] as PdfCosDictionary;
				var secondFontFile = secondDescriptor[PdfNames.FontFile] as PdfCosDictionary;

				if ((firstFontFile == null && secondFontFile != null) || (firstFontFile != null && secondFontFile == null))
				{
					return false;
				}

				if(firstFontFile != null && secondFontFile != null)
				{
					int firstLength = firstFontFile.ViewStream(PdfNames.Length, -1);
					int secondLength = secondFontFile.ViewStream(PdfNames.Length, -1);

					if(firstLength != secondLength)
					{
						return false;
					}
				}

				var firstFontFile2 = firstDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
				var secondFontFile2 = secondDescriptor[PdfNames.FontFile2] as PdfCosDictionary;

				if((firstFontFile2 == null && secondFontFile2 != null) || (firstFontFile2 != null && secondFontFile2 == null))
				{
					return false;
				}

				if (firstFontFile2 != null && secondFontFile2 != null)
				{
					int firstLength = firstFontFile2.ViewStream(PdfNames.Length, -1);
					int secondLength = secondFontFile2.ViewStream(PdfNames.Length, -1);

					if (firstLength != secondLength)
					{
						return false;
					}
				}

				var firstFontFile3 = firstDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
				var secondFontFile3 = secondDescriptor[PdfNames.FontFile3] as PdfCosDictionary;

				if((firstFontFile3 == null && secondFontFile3 != null) || (firstFontFile3 != null && secondFontFile3 == null))
				{
					return false;
				}

				if (firstFontFile3 != null && secondFontFile3 != null)
				{
					int firstLength = firstFontFile3.ViewStream(PdfNames.Length, -1);
					int secondLength = secondFontFile3.ViewStream(PdfNames.Length, -1);

					if (firstLength != secondLength)
					{
						return false;
					}
				}
			}

			var firstWidths = first[PdfNames.Widths] as PdfCosArray;
			var secondWidths = second[PdfNames.Widths] as PdfCosArray;

			if((firstWidths == null && secondWidths != null) || (firstWidths != null && secondWidths == null))
			{
				return false;
			}

			// Widths must have the same count and equal numbers at each index.
			if(firstWidths != null && secondWidths != null)
			{
				if(firstWidths.Length != secondWidths.Length)
				{
					return false;
				}

				for(int x = firstWidths.Length, i = 0; i < x; i++)
				{
					if(firstWidths.GetElementAsNumber(i) != secondWidths.GetElementAsNumber(i))
					{
						return false;
					}
				}
			}

			return true;
		}

		private static bool AreEncodingsEqual(PdfCosDictionary first, PdfCosDictionary second)
		{
			string firstBase = first.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			string secondBase = second.GetKeyValueAsString(PdfNames.BaseEncoding, "");

			// Encoding dictionaries without a BaseEncoding never match, so fonts using them are
			// never merged.
			if(firstBase != secondBase || (firstBase == secondBase && firstBase == ""))
			{
				return false;
			}

			var firstDifferences = first[PdfNames.Differences] as PdfCosArray;
			var secondDifferences = second[PdfNames.Differences] as PdfCosArray;

			if((firstDifferences == null && secondDifferences != null) || (firstDifferences != null && secondDifferences == null))
			{
				return false;
			}

			// Differences arrays must match element by element with Equals, in the same order.
			if(firstDifferences != null && secondDifferences != null)
			{
				if(firstDifferences.Length != secondDifferences.Length)
				{
					return false;
				}

				for(int i = 0; i < firstDifferences.Length; i++)
				{
					if(firstDifferences[i].Equals(secondDifferences[i]) == false)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
