using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	// A class for managing resources in a PDF document.
	internal class PathTree
	{
		internal PathTree()
		{
		}

		// Optimizes the resources in a PDF document.
		internal static void ConnectPlugin(WindowOptions document)
		{
			// Create the resource dictionary.
			Dictionary<string, PdfCosObject> _resourcesDictionary = new Dictionary<string, PdfCosObject>();

			// Create the visited set.
			HashSet<PdfCosDictionaryContainer> _visitedResourceContainers = new HashSet<PdfCosDictionaryContainer>();

			// Get the page collection from document catalog
			PdfCosDictionary _pageCollection = document.CloseOptions[PdfNames.Pages] as PdfCosDictionary;

			// The page list is rebuilt from the Pages tree so that every page is visited.
			document.CloseGroup.Clear();
			document.CheckNode(_pageCollection);

			// Iterate over the pages.
			int _pageIndex = 0;
			while (_pageIndex < document.CloseGroup.Count)
			{
				// Get the resource dictionary for the page.
				PdfCosDictionary _resourceDictionary = document.CloseGroup[_pageIndex][PdfNames.Resources] as PdfCosDictionary;
				if (_resourceDictionary != null)
				{
					// Optimize the resources within the dictionary.
					MergeExtGStates(_resourceDictionary, _resourcesDictionary, _visitedResourceContainers);
				}
				++_pageIndex;
			}
		}

		// Shares identical graphics states across the pages of a fixed document.
		internal static void ConnectPlugin(PdfFixedDocument document)
		{
			// Create a dictionary to hold the resources of all pages.
			Dictionary<string, PdfCosObject> _resourcesDictionary = new Dictionary<string, PdfCosObject>();

			// Create a set to hold the visited containers of all pages.
			HashSet<PdfCosDictionaryContainer> _visitedResourcesContainer = new HashSet<PdfCosDictionaryContainer>();

			// Merge the graphics states of each page.
			int _pageIndex = 0;
			while (_pageIndex < document.Pages.Count)
			{
				PdfCosDictionary _resourcesDictionary1 = document.Pages[_pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (_resourcesDictionary1 != null)
				{
					MergeExtGStates(_resourcesDictionary1, _resourcesDictionary, _visitedResourcesContainer);
				}
				++_pageIndex;
			}
		}

		// Replaces graphics states in a resource dictionary with identical ones seen before, recursing into form XObjects.
		private static void MergeExtGStates(PdfCosDictionary resources,
			Dictionary<string, PdfCosObject> knownStates, HashSet<PdfCosDictionaryContainer> visitedContainers)
		{
			// Resolve ExtGStates
			PdfCosDictionary _eGSDictionary = resources[PdfNames.ExtGState] as PdfCosDictionary;

			if (_eGSDictionary != null)
			{
				foreach (string _currentKey in _eGSDictionary.Keys)
				{
					// Every ExtGState entry is compared, whatever its type, and entries may be
					// indirect references.
					PdfCosObject _currentColorSpace = _eGSDictionary[_currentKey];

					// Compare to existing ExtGStates
					bool _colorSpaceCompared = false;

					// The first known state that logically matches replaces this entry; with n
					// distinct states each lookup costs up to n comparisons.
					foreach (KeyValuePair<string, PdfCosObject> _resourceES in knownStates)
					{
						if (AreEqual(_resourceES.Value, _currentColorSpace))
						{
							_eGSDictionary[_currentKey] = _resourceES.Value;

							_colorSpaceCompared = true;
							break;
						}
					}

					if (!_colorSpaceCompared)
					{
						// The key is only a unique label built from Count, so it never overwrites
						// an earlier entry.
						knownStates["Gs" + knownStates.Count.ToString()] = _currentColorSpace;
					}
				}
			}

			// Resolve Form XObject's resource dictionaries
			PdfCosDictionary _xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;

			if (_xObjectDictionary != null)
			{
				foreach (string _currentKey in _xObjectDictionary.Keys)
				{
					PdfCosDictionaryContainer _currentStream = _xObjectDictionary[_currentKey] as PdfCosDictionaryContainer;

					if (_currentStream != null)
					{
						if (_currentStream.GetKeyValueAsString(PdfNames.Subtype, "") == "/Form")
						{
							PdfCosDictionary _resourceDictionary = _currentStream[PdfNames.Resources] as PdfCosDictionary;

							// Each form is processed once, which prevents repeated work and
							// infinite recursion on cyclic form references.
							if (!visitedContainers.Contains(_currentStream))
							{
								bool _added = visitedContainers.Add(_currentStream);

								if (_resourceDictionary != null)
								{
									MergeExtGStates(_resourceDictionary, knownStates, visitedContainers);
								}
							}
						}
					}
				}
			}
		}

		// This is a static method that checks if two PDF Cos objects are equal.
		private static bool AreEqual(PdfCosObject first, PdfCosObject second)
		{
			// Uses structural equality, not reference identity, so separate objects with equal
			// content are merged.
			return first.IsLogicalMatch(second);
		}
	}
}
