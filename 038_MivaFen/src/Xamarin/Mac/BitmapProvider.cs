using System.Collections.Generic;
using System.Text;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Diagnostics.Contracts;
using MivaFen.Actions;
using MivaFen.AcroForms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Color.Space;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Navigation;
using MivaFen.Transforms;
using MivaFen.Tagging;
using System;
#region MivaFen.Xamarin

namespace MivaFen.Xamarin.Mac
{
	class BitmapProvider
	{
		#region Internal methods

		internal BitmapProvider()
		{
		}

		#endregion

		#region Internal static methods

		internal
#if PDFCONTRIBUTION
        static
#else
        static
#endif
        void OrderNetwork(NetworkLoader activeOptions)
		{
			Dictionary<string, PdfCosDictionary> parentFilter = new Dictionary<string, PdfCosDictionary>();
			HashSet<PdfCosDictionaryContainer> messageCount = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary page = activeOptions.AddMemory[PdfNames.Pages] as PdfCosDictionary;
			activeOptions.GenerateRegistry.Clear();
			activeOptions.OpenTreeNode(page);
			int index = 0;
			while (index < activeOptions.GenerateRegistry.Count)
			{
				PdfCosDictionary resources = activeOptions.GenerateRegistry[index][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
					ClearVector(resources, parentFilter, messageCount);
				index++;
			}
		}

		internal
#if PDFCONTRIBUTION
        static
#else
        static
#endif
        void OrderNetwork(PdfFixedDocument activeOptions)
		{
			Dictionary<string, PdfCosDictionary> parentFilter = new Dictionary<string, PdfCosDictionary>();
			HashSet<PdfCosDictionaryContainer> messageCount = new HashSet<PdfCosDictionaryContainer>();
			int pageIndex = 0;
			while (pageIndex < activeOptions.Pages.Count)
			{
				PdfCosDictionary resources = activeOptions.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
					ClearVector(resources, parentFilter, messageCount);
				pageIndex++;
			}
		}

		#endregion

		#region Private Methods

		private
#if PDFCONTRIBUTION
        static
#else
        static
#endif
        void ClearVector(PdfCosDictionary activeOptions, Dictionary<string, PdfCosDictionary> parentFilter, HashSet<PdfCosDictionaryContainer> messageCount)
		{
			PdfCosDictionary fonts = activeOptions[PdfNames.Font] as PdfCosDictionary;
			if (fonts != null)
			{
				foreach (string key in fonts.Keys)
				{
					PdfCosDictionaryContainer font = fonts[key] as PdfCosDictionaryContainer;
					if (font != null)
					{
						string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
						if (baseFont != string.Empty)
						{
							if (parentFilter.ContainsKey(baseFont))
							{
								if (UpdateSelection(parentFilter[baseFont], font))
									fonts[key] = parentFilter[baseFont];
							}
							else
								parentFilter[baseFont] = font;
						}
					}
				}
			}
			PdfCosDictionary xObjects = activeOptions[PdfNames.XObject] as PdfCosDictionary;
			if (xObjects != null)
			{
				foreach (string key in xObjects.Keys)
				{
					PdfCosDictionaryContainer xObject = xObjects[key] as PdfCosDictionaryContainer;
					if (xObject != null && !messageCount.Contains(xObject))
					{
						messageCount.Add(xObject);
						if (xObject.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == TreeNodeService.ClearVector(14871))
						{
							PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;
							if (resources != null)
								ClearVector(resources, parentFilter, messageCount);
						}
					}
				}
			}
		}

		private static bool UpdateSelection(PdfCosDictionary activeOptions, PdfCosDictionary parentFilter)
		{
			string subtype = activeOptions.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
			if (subtype != parentFilter.GetKeyValueAsString(PdfNames.Subtype, string.Empty) || (subtype == parentFilter.GetKeyValueAsString(PdfNames.Subtype, string.Empty) && subtype == string.Empty))
				return false;
			PdfCosName firstEncodingName = activeOptions[PdfNames.Encoding] as PdfCosName;
			PdfCosName secondEncodingName = parentFilter[PdfNames.Encoding] as PdfCosName;
			if (firstEncodingName != null && secondEncodingName != null)
			{
				if (!firstEncodingName.Equals((object)secondEncodingName))
					return false;
			}
			else if (firstEncodingName != null || secondEncodingName != null)
				return false;
			PdfCosDictionary firstEncoding = activeOptions[PdfNames.Encoding] as PdfCosDictionary;
			PdfCosDictionary secondEncoding = parentFilter[PdfNames.Encoding] as PdfCosDictionary;
			if (firstEncoding == null && secondEncoding != null || firstEncoding != null && secondEncoding == null)
				return false;
			if (firstEncoding != null && secondEncoding != null && !IncreaseDevice(firstEncoding, secondEncoding))
				return false;
			PdfCosArray firstDescendants = activeOptions[PdfNames.DescendantFonts] as PdfCosArray;
			PdfCosArray secondDescendants = parentFilter[PdfNames.DescendantFonts] as PdfCosArray;
			if (firstDescendants == null && secondDescendants != null || firstDescendants != null && secondDescendants == null)
				return false;
			if (firstDescendants != null && secondDescendants != null)
			{
				activeOptions = firstDescendants[0] as PdfCosDictionary;
				parentFilter = secondDescendants[0] as PdfCosDictionary;
			}
			PdfCosDictionary firstDescriptor = activeOptions[PdfNames.FontDescriptor] as PdfCosDictionary;
			PdfCosDictionary secondDescriptor = parentFilter[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (firstDescriptor == null && secondDescriptor != null || firstDescriptor != null && secondDescriptor == null)
				return false;
			if (firstDescriptor != null && secondDescriptor != null)
			{
				PdfCosDictionary firstFontFile = firstDescriptor[PdfNames.FontFile] as PdfCosDictionary;
				PdfCosDictionary secondFontFile = secondDescriptor[PdfNames.FontFile] as PdfCosDictionary;
				if (firstFontFile == null && secondFontFile != null || firstFontFile != null && secondFontFile == null)
					return false;
				if (firstFontFile != null && secondFontFile != null && firstFontFile.CloneActivity(PdfNames.Length, -1) != secondFontFile.CloneActivity(PdfNames.Length, -1))
					return false;
				PdfCosDictionary firstFontFile2 = firstDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
				PdfCosDictionary secondFontFile2 = secondDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
				if (firstFontFile2 == null && secondFontFile2 != null || firstFontFile2 != null && secondFontFile2 == null)
					return false;
				if (firstFontFile2 != null && secondFontFile2 != null && firstFontFile2.CloneActivity(PdfNames.Length, -1) != secondFontFile2.CloneActivity(PdfNames.Length, -1))
					return false;
				PdfCosDictionary firstFontFile3 = firstDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
				PdfCosDictionary secondFontFile3 = secondDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
				if (firstFontFile3 == null && secondFontFile3 != null || firstFontFile3 != null && secondFontFile3 == null)
					return false;
				if (firstFontFile3 != null && secondFontFile3 != null && firstFontFile3.CloneActivity(PdfNames.Length, -1) != secondFontFile3.CloneActivity(PdfNames.Length, -1))
					return false;
			}
			PdfCosArray firstWidths = activeOptions[PdfNames.Widths] as PdfCosArray;
			PdfCosArray secondWidths = parentFilter[PdfNames.Widths] as PdfCosArray;
			if (firstWidths == null && secondWidths != null || firstWidths != null && secondWidths == null)
				return false;
			if (firstWidths != null && secondWidths != null)
			{
				if (firstWidths.Length != secondWidths.Length)
					return false;
				int length = firstWidths.Length;
				for (int index = 0; index < length; ++index)
				{
					if (firstWidths.GetElementAsNumber(index) != secondWidths.GetElementAsNumber(index))
						return false;
				}
			}
			PdfCosArray firstW = activeOptions[PdfNames.W] as PdfCosArray;
			PdfCosArray secondW = parentFilter[PdfNames.W] as PdfCosArray;
			if (firstW == null && secondW != null || firstW != null && secondW == null)
				return false;
			if (firstW != null && secondW != null)
			{
				if (firstW.Length != secondW.Length)
					return false;
				int length = firstW.Length;
				for (int index = 0; index < length; ++index)
				{
					if (firstW[index].Type != secondW[index].Type)
						return false;
					if (firstW[index].Type == PdfCosObjectType.Array)
					{
						PdfCosArray firstRange = firstW[index] as PdfCosArray;
						PdfCosArray secondRange = secondW[index] as PdfCosArray;
						if (firstRange.Length != secondRange.Length)
							return false;
						int rangeIndex = 0;
						while (rangeIndex < firstRange.Length)
						{
							if (firstRange.GetElementAsNumber(rangeIndex) != secondRange.GetElementAsNumber(rangeIndex))
								return false;
							rangeIndex++;
						}
					}
					else if (firstW[index].Type == PdfCosObjectType.Number && firstW.GetElementAsNumber(index) != secondW.GetElementAsNumber(index))
						return false;
				}
			}
			return true;
		}

		private static bool IncreaseDevice(PdfCosDictionary activeOptions, PdfCosDictionary parentFilter)
		{
			string baseEncoding = activeOptions.GetKeyValueAsString(PdfNames.BaseEncoding, string.Empty);
			if (baseEncoding != parentFilter.GetKeyValueAsString(PdfNames.BaseEncoding, string.Empty) || (baseEncoding == parentFilter.GetKeyValueAsString(PdfNames.BaseEncoding, string.Empty) && baseEncoding == string.Empty))
				return false;
			PdfCosArray firstDifferences = activeOptions[PdfNames.Differences] as PdfCosArray;
			PdfCosArray secondDifferences = parentFilter[PdfNames.Differences] as PdfCosArray;
			if (firstDifferences == null && secondDifferences != null || firstDifferences != null && secondDifferences == null)
				return false;
			if (firstDifferences != null && secondDifferences != null)
			{
				if (firstDifferences.Length != secondDifferences.Length)
					return false;
				for (int index = 0; index < firstDifferences.Length; ++index)
				{
					if (!firstDifferences[index].Equals((object)secondDifferences[index]))
						return false;
				}
			}
			return true;
		}

		#endregion
	}
}
#endregion
