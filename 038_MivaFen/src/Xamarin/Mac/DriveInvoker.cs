/*
 * Collects font dictionaries from every page of a document and chooses them by whether their
 * descriptor points to an embedded font file. GeneratePlugin loops over the pages, DetachQueue
 * starts from each page's Resources, and ExtractWindow walks those resources plus the resources of
 * nested XObjects using an explicit stack. JoinPlugin checks for the font file. queryHeader
 * selects fonts that have a file and currentCategory selects those that do not, so setting both
 * collects every font dictionary found. All results go into one shared set, which drops repeats
 * across pages.
 */
namespace MivaFen.Xamarin.Mac
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System.Collections.Generic;
	
	internal class DriveInvoker
	{
		public DriveInvoker()
		{
		}

        internal static HashSet<PdfCosDictionary> GeneratePlugin(PdfFixedDocument addressInstance, bool queryHeader, bool currentCategory)
		{
			HashSet<PdfCosDictionary> retVal = new HashSet<PdfCosDictionary>();

			for(int i = 0; i < addressInstance.Pages.Count; ++i)
			{
				// Results build up in retVal, which is passed in as urlHandle; the returned set is
				// that same instance, so the local is not needed.
				HashSet<PdfCosDictionary> fontResources = DetachQueue(addressInstance.Pages[i], queryHeader, currentCategory, retVal);
			}

			return retVal;
		}

        internal static HashSet<PdfCosDictionary> DetachQueue(PdfPage addressInstance, bool queryHeader, bool currentCategory, HashSet<PdfCosDictionary> urlHandle)
		{
			PdfCosDictionary cosResources = addressInstance.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

			if(cosResources != null)
			{
				ExtractWindow(cosResources, queryHeader, currentCategory, urlHandle);
			}

			return urlHandle;
		}

		private static void ExtractWindow(PdfCosDictionary addressInstance, bool queryHeader, bool currentCategory, HashSet<PdfCosDictionary> urlHandle)
		{
			// The visited set is created anew for each page, so resources shared between pages are
			// walked again, but the result set still holds each font once.
			HashSet<PdfCosDictionary> visitedResources = new HashSet<PdfCosDictionary>();
			Stack<PdfCosDictionary> pendingResources = new Stack<PdfCosDictionary>();
			pendingResources.Push(addressInstance);

			while(pendingResources.Count > 0)
			{
				PdfCosDictionary currentResources = pendingResources.Pop();

				// Add returns false for a dictionary already walked, which stops loops where
				// XObject resources lead back to an earlier one.
				if(!visitedResources.Add(currentResources))
				{
					continue;
				}

				PdfCosDictionary fonts = currentResources[PdfNames.Font] as PdfCosDictionary;

				if(fonts != null)
				{
					foreach(string key in fonts.Keys)
					{
						PdfCosDictionary cosFont = fonts[key] as PdfCosDictionary;

						if(cosFont != null)
						{
							bool subsetted = JoinPlugin(cosFont);

							// For example, a font with a file is added only when queryHeader is
							// true, and a font without one only when currentCategory is true; with
							// both false, nothing is added.
							if(!subsetted && currentCategory)
							{
								bool added = urlHandle.Add(cosFont);                            
							}

							if(subsetted && queryHeader)
							{
								bool added = urlHandle.Add(cosFont);
							}
						}
					}
				}

				PdfCosDictionary xObjects = currentResources[PdfNames.XObject] as PdfCosDictionary;

				if(xObjects != null)
				{
					foreach (string key in xObjects.Keys)
					{
						PdfCosDictionary xObject = xObjects[key] as PdfCosDictionary;

						if(xObject != null)
						{
							PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;

							// This check only avoids obvious re-pushes; the visited check after
							// Pop still catches a dictionary pushed twice before it was first
							// walked.
							if(resources != null && !visitedResources.Contains(resources))
							{
								pendingResources.Push(resources);
							}
						}
					}
				}
			}
		}

		private static bool JoinPlugin(PdfCosDictionary addressInstance)
		{
			bool retVal = false;

			PdfCosDictionary fontDescriptor = addressInstance[PdfNames.FontDescriptor] as PdfCosDictionary;

			if(fontDescriptor == null)
			{
				// A font with no descriptor of its own is looked up through its DescendantFonts
				// array, and only the first element is checked.
				PdfCosArray descendantFonts = addressInstance[PdfNames.DescendantFonts] as PdfCosArray;

				if(descendantFonts != null)
				{
					addressInstance = descendantFonts[0] as PdfCosDictionary;					

					if(addressInstance != null)
					{
						fontDescriptor = addressInstance[PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}

			if(fontDescriptor != null)
			{
				// Any one of FontFile, FontFile2 or FontFile3 counts; a font whose descriptor
				// cannot be reached returns false.
				retVal = fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null;
			}

			return retVal;
		}
	}
}
